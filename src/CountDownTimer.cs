/*
 * Shows a countdown from duration as "0:SS" on the required Text each time the object is enabled,
 * stepping once per second, then deactivates the object when it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class CountDownTimer : MonoBehaviour
{
    public int duration;
    private int current;

    Text text;

    void Awake ()
    {
        text = GetComponent<Text>();
    }

    void OnEnable ()
    {
        StartCoroutine(Process());
    }

    IEnumerator Process()
    {
        current = duration;
        var wfs = new WaitForSeconds(1);
        while (current > 0)
        {
            // Single digits get a leading zero, so 7 shows as 0:07 and 12 as 0:12.
            if (current > 9)
                text.text = "0:" + current.ToString();
            else
                text.text = "0:0" + current.ToString();
            yield return wfs;
            current--;
        }
        gameObject.SetActive(false);
    }
}
