/*
 * Opens a parachute once the ground comes within range while the object falls, and closes it on
 * landing. When enabled, a coroutine polls the ground with a raycast; on a hit it shows the
 * parachute and raises the rigidbody drag. A collision with the "Ground" layer then closes the
 * parachute and shows the drop effect. Disabling resets this state so the next enable starts a
 * fresh drop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParachuteDrop_Engine : MonoBehaviour
{
    public float OpenParachuteDistance;

    public GameObject Parachute;

    public LayerMask GroundCheck;
    public GameObject DropEffect;

    bool finishDrop;

    public Rigidbody rb;
    void OnEnable()
    {
        StartCoroutine(CheckLoop());
    }

    IEnumerator CheckLoop()
    {


        // Subtracting Vector3.down moves the origin 5 units up, so ground is found only within
        // OpenParachuteDistance minus 5 below the object; with a distance of 20, the ground must
        // be within 15 units.
        while (!Physics.Raycast(transform.position - Vector3.down * 5, Vector3.down, OpenParachuteDistance, GroundCheck))
        {
            yield return new WaitForSeconds(0.2f);
        }

        Parachute.SetActive(true);
        // A drag of 1 slows the fall once the canopy is shown.
        rb.drag = 1;
    }

    void OnCollisionEnter(Collision collision)
    {
        // This guard stops later ground contacts from closing the parachute again.
        if (finishDrop) return;

        if (collision.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            Parachute.GetComponent<Parachute_Behaviour>().CloseTheParachute();
            if (DropEffect) { DropEffect.SetActive(true); }

            finishDrop = true;
        }
    }
    private void OnDisable()
    {
        finishDrop = false;
        Parachute.SetActive(false);
        if (DropEffect) { DropEffect.SetActive(false); }

        // Clears any offset the parachute picked up, so it starts at its attach point on the next
        // drop.
        Parachute.transform.localPosition = Vector3.zero;
        Parachute.transform.localEulerAngles = Vector3.zero;
    }
}
