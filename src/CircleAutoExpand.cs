/*
 * Grows this object's uniform scale from minscale toward maxscale each time it is enabled, in
 * fixed steps every 0.02 seconds.
 */
using UnityEngine;
using System.Collections;

public class CircleAutoExpand : MonoBehaviour
{

    public float minscale = 0;
    public float maxscale;
    public float scalespeed = 0;

    void OnEnable()
    {
        // Splits the range into 30 equal steps, so growth takes about 0.6 s. For example, min 0
        // and max 3 give 0.1 per step.
        scalespeed = (maxscale - minscale) / 30f;
        StartCoroutine(Process());
    }

    IEnumerator Process()
    {
        transform.localScale = new Vector3(minscale, minscale, minscale);
        WaitForSeconds wfs = new WaitForSeconds(0.02f);

        // The loop stops once x reaches maxscale and may overshoot slightly. If maxscale is not
        // above minscale, it never grows.
        while (transform.localScale.x < maxscale)
        {
            transform.localScale += new Vector3(scalespeed, scalespeed, scalespeed);
            yield return wfs;
        }
    }

}
