/*
 * Asset holding a tank's display name, images, ability text arrays and armour-point positions,
 * which the detail panel reads by child index.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Tank Display Data")]
[System.Serializable]
public class TankDetailDisplay_Data : ScriptableObject
{
    // Name and avarta
    public string TankName;
    public Texture2D TankAvarta;
    public Texture2D[] AbilityAvarta;
    public string[] AbilityName;
    public string[] AbilityDetail;
    public Vector3[] ArmourPointPosition;
}
