/*
 * Every 0.02 seconds, sets a uniform scale from the camera's field of view times its distance to
 * this object, and copies the main camera's rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HormingAutoLookAt : MonoBehaviour {
    public float OriScale;
    public float MaxScale;

    void Start() {
        // Unset zero fields fall back to defaults.
        if (OriScale == 0) {
            OriScale = 0.0006f;
        }
        if (MaxScale == 0) {
            MaxScale = 1f;
        }
        StartCoroutine(Process());
    }
    IEnumerator Process() {
        var wait = new WaitForSeconds(0.02f);
        float NewScale;
        while (true) {
            if (!Camera.main) {
                yield return wait;
                continue;
            }
            // Example: field of view 60, distance 10 and OriScale 0.0006 give 0.36, which is then
            // clamped to 0..MaxScale.
            NewScale = Mathf.Clamp(Camera.main.fieldOfView * OriScale * Vector3.Distance(Camera.main.transform.position, transform.position), 0, MaxScale);
            transform.localScale = Vector3.one * NewScale;
            transform.eulerAngles = Camera.main.transform.eulerAngles;
            yield return wait;
        }
    }
	
}
