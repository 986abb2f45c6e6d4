/*
 * Animates a parachute canopy by scaling it open and closed in steps of 0.02 seconds. Enabling the
 * object collapses its height to zero and starts the opening coroutine. Closing detaches the
 * spring joint, freezes the rigidbody and shrinks the height until the object disables itself. The
 * shared Opening flag lets a close stop a running open, and an open stop a running close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpringJoint))]
public class Parachute_Behaviour : MonoBehaviour
{
    public float Size;

    public float OpenSpeed;
    public float CloseSpeed;

    public float DownSpeed;

    public float MaxCloseTime;

    bool Opening;

    SpringJoint sprjoint;
    Rigidbody rb;

    /// <summary>
    /// CloseTheParachute needs these references, so Start must have run before it is called.
    /// </summary>
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        sprjoint = GetComponent<SpringJoint>();
    }

    void OnEnable()
    {
        // Height starts at zero and the opening coroutine grows it.
        transform.localScale = new Vector3(Size, 0, Size);

        OpenTheParachute();
    }

    public void OpenTheParachute()
    {
        StartCoroutine(OpenProcess());
    }
    public void CloseTheParachute()
    {
        StartCoroutine(CloseProcess());
        // The canopy is detached and made kinematic so that it stays in place while it shrinks.
        sprjoint.connectedBody = null;
        rb.isKinematic = true;
    }

    IEnumerator OpenProcess()
    {
        Opening = true;

        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        // Height grows by twice OpenSpeed per tick: with Size 1 and OpenSpeed 0.1, it takes 5
        // ticks, about 0.1 seconds. It can overshoot Size by up to one step.
        Vector3 Force = new Vector3(0, OpenSpeed * 2);

        while (Opening && transform.localScale.y < Size)
        {
            transform.localScale += Force;

            yield return wfs;
        }

        Force.Set(OpenSpeed, 0, 0);

        while (Opening && transform.localScale.x < Size)
        {
            transform.localScale += Force;

            yield return wfs;
        }
    }

    IEnumerator RotateProcess()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.02f);

        while (enabled)
        {
            transform.Rotate(Vector3.up, 0.5f);
            yield return wfs;
        }
    }

    IEnumerator CloseProcess()
    {
        Opening = false;

        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        Vector3 Force = new Vector3(0, CloseSpeed);

        // Stops early if OpenProcess sets Opening back to true.
        while (!Opening && transform.localScale.y > 0)
        {
            transform.localScale -= Force;

            yield return wfs;
        }

        // Disabling is what ends the close.
        gameObject.SetActive(false);
    }
}
