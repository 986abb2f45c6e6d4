/*
 * Flies a support aircraft in a straight line over a target point and back out, stepping it along
 * its forward axis every 0.02 seconds. GetTargetPosition places and aims it, then activates it.
 * Activation makes OnEnable start the Process coroutine and add the aircraft to the radar. Process
 * drops mines at the target when the drop type is Mine, flies on until far from the player, turns
 * around, and deactivates itself, which removes it from the radar.
 */
using System.Collections;
using UnityEngine;


public partial class AirDrop_Support : MonoBehaviour
{
    public Amunation_Manager amunation;
    public float MoveSpeed;
    public float TurnAroundDistance;
    public Vector2Int RandomRange;
    public int DropAmount;

    public int ValueOfDrop;
    public Transform Player;
    public DropType TypeDrop;
    public Vector3 TargetPos;

    public void OnEnable()
    {
        StartCoroutine(Process());
        UIRadar_Engine.Instance.AddFighterObject(transform);
    }
    public void OnDisable()
    {
        UIRadar_Engine.Instance.RemoveFighterObject(transform);
    }

    IEnumerator Process()
    {
        var wait = new WaitForSeconds(0.02f);
        int id = 0;
        
        if(TypeDrop == DropType.Mine)
        {
            id = amunation.ThrowGreenSmokeFlare(TargetPos, Vector3.zero);            
        }
        // Distances are squared and horizontal only, so 200 and 5 correspond to about 14.1 and
        // 2.24 units.
        while (Vector2.SqrMagnitude(new Vector2(TargetPos.x - transform.position.x, TargetPos.z - transform.position.z)) > 200)
        {
            transform.position += transform.forward * MoveSpeed;
            yield return wait;
        }
        while (Vector2.SqrMagnitude(new Vector2(TargetPos.x - transform.position.x, TargetPos.z - transform.position.z)) > 5)
        {
            transform.position += transform.forward * MoveSpeed;
            yield return wait;
        }

        //Reach Drop Position
        if (TypeDrop == DropType.Mine) {

            amunation.StopGreenSmokeFlare(id);
            for (int i = 0; i < DropAmount; i++)
            {
                // The int overload of Random.Range excludes the maximum: with RandomRange (-5, 5),
                // x and z offsets fall in -5..4 and height in 0..9.
                amunation.CreateMineParachute(transform.position + new Vector3(Random.Range(RandomRange.x, RandomRange.y), Random.Range(0, RandomRange.y * 2), Random.Range(RandomRange.x, RandomRange.y)));
            }
        }



        while (Vector2.SqrMagnitude(new Vector2(Player.position.x - transform.position.x, Player.position.z - transform.position.z)) < TurnAroundDistance * TurnAroundDistance)
        {
            transform.position += transform.forward * MoveSpeed;
            yield return wait;
        }

        transform.eulerAngles += new Vector3(0, 180);

        // The squared limit times 1.5 means the aircraft leaves at about 1.22 times
        // TurnAroundDistance from the player.
        while(Vector2.SqrMagnitude(new Vector2(Player.position.x - transform.position.x, Player.position.z - transform.position.z)) < TurnAroundDistance * TurnAroundDistance * 1.5f)
        {
            transform.position += transform.forward * MoveSpeed;
            yield return wait;
        }
        gameObject.SetActive(false);
    }

    public void GetTargetPosition(Vector3 pos, float Direction)
    {
        pos.y = transform.position.y;
        TargetPos = pos;
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, Direction, transform.eulerAngles.z);
        // Starts TurnAroundDistance back along the new heading, so the approach covers that length
        // before reaching the target.
        transform.position = TargetPos - TurnAroundDistance * transform.forward;
        gameObject.SetActive(true);
    }

}
