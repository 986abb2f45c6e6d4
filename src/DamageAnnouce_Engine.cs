/*
 * A popup that shows a number or a message passed to Annouce and hides itself about five seconds
 * after each enable, by counting fifty 0.1 s waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DamageAnnouce_Engine : MonoBehaviour
{
    public Text text;

    void OnEnable()
    {
        StartCoroutine(Process());
    }

    public void Annouce(float valueip)
    {
        text.text = valueip.ToString();
    }

    public void Annouce(string textip)
    {
        text.text = textip;
    }

    IEnumerator Process()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.1f);

        float timepassed = 0;

        while (true)
        {
            yield return wfs;

            timepassed += 0.1f;
            if (timepassed >= 5f)
            { break; }
        }
        gameObject.SetActive(false);
    }
}
