using UnityEngine;
using System.Collections;

public class TreeFallingInteract_Engine : MonoBehaviour
{
    public float FallSpeed;
    private void OnCollisionEnter(Collision collision){
        ForceFalling(collision.transform);
    }

    private void OnTriggerEnter(Collider other){
        ForceFalling(other.transform);
    }

    /// <summary>
    /// Parents the tree under a new pivot at its base, turned to the source's heading. The pivot
    /// then tips FallSpeed degrees about x every 0.02 s until it has tipped 90. Destroying the pivot
    /// also destroys the tree, its child.
    /// </summary>
    IEnumerator process(Transform angle){
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        GameObject meobj = new GameObject();
        meobj.transform.position = transform.position;
        transform.parent = meobj.transform;
        Vector3 meAng = new Vector3(FallSpeed,0);
        meobj.transform.eulerAngles = new Vector3(0, angle.eulerAngles.y);
        for(float fallen = 0; fallen < 90; fallen += FallSpeed){
            meobj.transform.eulerAngles += meAng;
            yield return wfs;
        }
        Destroy(meobj);
    }

    public void ForceFalling(Transform SourceDirection){
        BoxCollider collider = GetComponent<BoxCollider>();
        // Disabling the BoxCollider keeps later hits from starting a second fall.
        collider.enabled = false;
        transform.Rotate(SourceDirection.position - transform.position);
        StartCoroutine(process(SourceDirection.transform));
    }
}
