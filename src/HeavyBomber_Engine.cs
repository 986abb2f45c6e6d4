/*
 * Runs one bomber pass each time the object is enabled. The bombers are added to the radar and red
 * smoke flares are thrown at the smoke markers. The bomber group then moves forward to local z 20,
 * where each bomber starts dropping its bombs and the flares are stopped. The group goes on at
 * half speed to z 300, and then the object disables itself. OnDisable puts the group back at its
 * start and takes the bombers off the radar, while a separate countdown drains the ability fill
 * over TimeBeforeDrop seconds.
 */
using UnityEngine;
using System.Collections;

public class HeavyBomber_Engine : MonoBehaviour {
    public Amunation_Manager amunation;
    public Ability_countdown abilitycd;

    [Header("Property: ")]
    public float MoveSpeed;
    public float UpdateRate; //Game Refresh Rate

    public Vector2 BombRandomRange; //Scater of throwed bomb

    public Vector2 BombDropRate;

    public int NumOfBombEach;
    public int BombDamage;
    public int BombRange;

    public int TimeBeforeDrop;

    //Components
    Transform Bombers;
    Transform RedSmoke;

    /// <summary>
    /// Holds the flare ids returned by ThrowRedSmokeFlare, so that MoveProcess can pass them to
    /// StopRedSmokeFlare.
    /// </summary>
    int[] smokeindex; //Index of each smoke flare

    void Awake()
    {
        Bombers = transform.GetChild(0);

        RedSmoke = transform.GetChild(1);
    }

    void OnEnable()
    {
        StartCoroutine(MoveProcess());

        for (int x = 0; x < Bombers.childCount; x++)
            UIRadar_Engine.Instance.AddFighterObject(Bombers.GetChild(x));

        smokeindex = new int[RedSmoke.childCount];
        for (int x = 0; x < RedSmoke.childCount; x++)
        {
            smokeindex[x] = amunation.ThrowRedSmokeFlare(RedSmoke.GetChild(x).position, transform.eulerAngles);
        }

        StartCoroutine(CountTimeProc());
    }

    void OnDisable()
    {
        // Puts the group back at its start point, so the next enable flies the same path.
        Bombers.localPosition = new Vector3(0, 100, -500);
        for(int x = 0; x < Bombers.childCount; x++)
        UIRadar_Engine.Instance.RemoveFighterObject(Bombers.GetChild(x));
    }

    #region Coroutines

    IEnumerator MoveProcess()
    {
        WaitForSeconds wfs = new WaitForSeconds(UpdateRate);

        //Move the parent
        while (Bombers.localPosition.z < 20)
        {
            // With MoveSpeed 10, a start at z -500 reaches 20 after 52 steps, that is 52 ×
            // UpdateRate seconds.
            Bombers.localPosition += Vector3.forward * MoveSpeed;

            yield return wfs;
        }

        for (int x = 0; x < Bombers.childCount; x++)
            StartCoroutine(MemberDropBomb(Bombers.GetChild(x)));

        for (int x = 0; x < smokeindex.Length; x++)
            amunation.StopRedSmokeFlare(smokeindex[x]);

        //After drop the bomb, keep moving
        while (Bombers.localPosition.z < 300)
        {
            Bombers.localPosition += Vector3.forward * MoveSpeed / 2;

            yield return wfs;
        }

        gameObject.SetActive(false);
    }

    IEnumerator CountTimeProc()
    {
        float t = TimeBeforeDrop;
        WaitForSeconds wfs = new WaitForSeconds(0.05f);
        while (t > 0)
        {
            // Fill runs from 1 toward 0; t is a float, so the division is not integer division.
            abilitycd.UpdateFillAmount(t / TimeBeforeDrop);
            yield return wfs;
            t -= 0.05f;
        }
        abilitycd.Recover();
    }

    IEnumerator MemberDropBomb(Transform bomber)
    {
        int times = NumOfBombEach;
        while (times > 0)
        {
            // The x and z offsets are drawn separately from the same range, so the bombs scatter
            // in a square around the bomber.
            amunation.DropBomb(bomber.position + new Vector3(Random.Range(BombRandomRange.x, BombRandomRange.y), 0, Random.Range(BombRandomRange.x, BombRandomRange.y)),
            Quaternion.Euler(90, 0, 0), BombDamage, BombRange, AIType.Ally_Enemy, BombType.Normal);

            yield return new WaitForSeconds(Random.Range(BombDropRate.x, BombDropRate.y));
            times--;
        }
    }
    #endregion
}
