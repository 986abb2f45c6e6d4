/*
 * Flies a support aircraft over a ground target, marks the target with a green smoke flare, drops
 * repair crates, then flies on, turns back and deactivates itself. GetTargetPosition places the
 * aircraft and activates it; activation runs OnEnable, which starts the Process coroutine and adds
 * the aircraft to the radar, while OnDisable removes it. Each step moves it by MoveSpeed along its
 * facing, every 0.02 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AirDropRepair_Support : MonoBehaviour
{
    public Amunation_Manager amunation;

    public float MoveSpeed; // 공수부대가 접근할 때 이동속도
    public float TurnAroundDistance;    // 좌표를 지나친 다음 되돌아가기 까지의 거리
    public float RepairAmount;  // 투하할 상자에 들어갈 수리량

    public Transform[] DropOrigin; // 드롭이 나오는 출발점들
    public Transform Player;
    public Vector3 TargetPos; // 드롭 목표지점
    public GameObject RepairDrop;   // 드롭

    public UIRadar_Engine radar;

    public void OnEnable()
    {
        StartCoroutine(Process());
        radar.AddFighterObject(transform);
    }

    public void OnDisable()
    {
        radar.RemoveFighterObject(transform);
    }

    IEnumerator Process()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.02f);

        // The flare index is kept so that the same flare can be stopped once the aircraft is over
        // the target.
        int index = amunation.ThrowGreenSmokeFlare(TargetPos + new Vector3(0, 10f, 0), Vector3.zero);

        // Distances use only X and Z, squared, so a threshold of 200 means within about 14.1 units
        // and 5 means within about 2.24.
        while(Vector2.SqrMagnitude(new Vector2(TargetPos.x - transform.position.x, TargetPos.z - transform.position.z)) > 200)
        {
            transform.position += transform.forward * MoveSpeed;

            yield return wfs;
        }

        while (Vector2.SqrMagnitude(new Vector2(TargetPos.x - transform.position.x, TargetPos.z - transform.position.z)) > 5)
        {
            transform.position += transform.forward * MoveSpeed;

            yield return wfs;
        }

        amunation.StopGreenSmokeFlare(index);

        for (int i = 0; i < DropOrigin.Length; i++)
        {
            // Child 0 of each spawned crate must hold a RepairCore_Engine, which gets RepairAmount
            // as a fixed amount.
            Instantiate(RepairDrop, DropOrigin[i].position, RepairDrop.transform.rotation).transform.GetChild(0).GetComponent<RepairCore_Engine>().SetUpRepair(RepairAmount, RepairCore_Engine.RepairType.Amount);
        }

        // The aircraft flies on until it is TurnAroundDistance from the Player, not from the
        // target.
        while (Vector2.SqrMagnitude(new Vector2(Player.position.x - transform.position.x, Player.position.z - transform.position.z)) < TurnAroundDistance * TurnAroundDistance)
        {
            transform.position += transform.forward * MoveSpeed;

            yield return wfs;
        }

        transform.eulerAngles += new Vector3(0, 180);

        // Squared limit times 1.5: with TurnAroundDistance 100, it leaves at about 122 units.
        while (Vector2.SqrMagnitude(new Vector2(Player.position.x - transform.position.x, Player.position.z - transform.position.z)) < TurnAroundDistance * TurnAroundDistance * 1.5f)
        {
            transform.position += transform.forward * MoveSpeed;

            yield return wfs;
        }

        gameObject.SetActive(false);
    }

    public void GetTargetPosition(Vector3 pos, float Direction)
    {
        pos.y = transform.position.y;
        TargetPos = pos;

        // Rotation is set before the position because the next line depends on transform.forward.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, Direction, transform.eulerAngles.z);
        // With TurnAroundDistance 50 and Direction 0, the start point is 50 units along -Z from
        // the target.
        transform.position = TargetPos - TurnAroundDistance * transform.forward;

        gameObject.SetActive(true);
    }
}
