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
    IEnumerator process(Transform source){
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        GameObject pivot = new GameObject();
        pivot.transform.position = transform.position;
        transform.parent = pivot.transform;
        Vector3 tipStep = new Vector3(FallSpeed,0);
        pivot.transform.eulerAngles = new Vector3(0, source.eulerAngles.y);
        for(float fallen = 0; fallen < 90; fallen += FallSpeed){
            pivot.transform.eulerAngles += tipStep;
            yield return wfs;
        }
        Destroy(pivot);
    }

    public void ForceFalling(Transform SourceDirection){
        BoxCollider collider = GetComponent<BoxCollider>();
        // Disabling the BoxCollider keeps later hits from starting a second fall.
        collider.enabled = false;
        transform.Rotate(SourceDirection.position - transform.position);
        StartCoroutine(process(SourceDirection.transform));
    }
}
