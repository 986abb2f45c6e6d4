/*
 * Fades a full-screen black Image out (alpha 1 to 0, then deactivates its object) or in (alpha 0
 * to 1, then stays), as chosen by IsFadeOut each time the object is enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public partial class FadeOutBlack : MonoBehaviour
{
    public bool IsFadeOut = false;
    public float Duration = 2F;
    private Color ProcessColor;

    private void Start()
    {
        // This is the per-tick alpha step, and ticks are 0.02 s apart, so a fade spans about
        // Duration seconds. With Duration 2 the step is 0.01, and 100 ticks take 2 s.
        ProcessColor = new Color(0, 0, 0, 0.02F / Duration );
    }

    private void OnEnable()
    {
        if(IsFadeOut)
        StartCoroutine(ProcessFadeOut());
        else
        StartCoroutine(ProcessFadeIn());
    }

    private IEnumerator ProcessFadeOut()
    {
        Image img = GetComponent<Image>();
        img.color = new Color(0, 0, 0, 1);

        WaitForSeconds wait = new WaitForSeconds(0.02F);

        while (true)
        {
            img.color -= ProcessColor;
            if (img.color.a <= 0)
                break;
            yield return wait;
        }

        gameObject.SetActive(false);
    }

    private IEnumerator ProcessFadeIn()
    {
        Image img = GetComponent<Image>();
        img.color = new Color(0, 0, 0, 0);

        WaitForSeconds wait = new WaitForSeconds(0.02F);

        while (true)
        {
            img.color += ProcessColor;
            // Ends at full black; the curtain stays on to cover the scene swap.
            if (img.color.a >= 1)
                yield break;
            yield return wait;
        }
    }

}
