using UnityEngine;

/// <summary>
/// High-explosive area damage component; its trigger handler is empty, so entering a trigger does
/// nothing here.
/// </summary>
public class HE_Engine : MonoBehaviour
{
    public float Damage;
    public float Range;
    [SerializeField]
    private Amunation_Manager amunation;
    [SerializeField]
    private LayerMask TargetMask;
    [SerializeField]
    private LayerMask CheckMask;

    public bool EffectPlayer;

    public bool HasBombPit;
    [Space, Header("Bomb Pit Property: ")]
    public bool IsIncendinary;
    public Transform BombPitPos;
    public int BombPitMinSize;
    public int BombPitMaxSize;

    public bool IsPlayerShot;
    RaycastHit hit = new RaycastHit();
    Ray ray = new Ray();

    private void OnTriggerEnter(Collider collider)
    {
    }
}
