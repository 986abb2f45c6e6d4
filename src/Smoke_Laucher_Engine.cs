/*
 * Launches smoke grenades from a set of launch points. InstallSmoke adds a pair of child
 * transforms for each formation angle, one at the right position and one at the left with its y
 * angle negated. Each enable throws one grenade per child, Step seconds apart, then disables the
 * object. The children are never removed, so each InstallSmoke call adds to the set; three angles
 * give six children and six throws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Smoke_Laucher_Engine : MonoBehaviour
{
    public Amunation_Manager amunation;

    public float Step;

    public void InstallSmoke(Vector3[] Formation, Vector3 LeftPos, Vector3 RightPos)
    {
        for (int i = 0; i < Formation.Length; i++)
        {
            CreateSmokeMember(RightPos, Formation[i]);
            // The left launcher mirrors the right one by negating the y rotation.
            CreateSmokeMember(LeftPos, new Vector3(Formation[i].x, -Formation[i].y, Formation[i].z));
        }
    }

    void CreateSmokeMember(Vector3 pos,Vector3 angle)
    {
        var newSMR = new GameObject();
        newSMR.transform.parent = transform;
        newSMR.transform.localPosition = pos;
        newSMR.transform.localEulerAngles = angle;
    }

    void OnEnable()
    {
        StartCoroutine(LauchProgress());
    }

    IEnumerator LauchProgress()
    {
        // The delay is read once, so changing Step during a launch has no effect until the next
        // one.
        WaitForSeconds wfs = new WaitForSeconds(Step);

        for(int i = 0; i < transform.childCount; i++)
        {
            amunation.ThrowSmokeGrenade(transform.GetChild(i));

            yield return wfs;
        }

        gameObject.SetActive(false);
    }
}
