/*
 * Shows objective text on a banner and swaps it with one of two coroutine animations: fading the
 * text's alpha out and back in, or flashing the attached Image's alpha up and down, with the
 * string replaced at the midpoint of either. _instance is set in Start, so callers can reach it
 * only after this object's Start has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_UpdateText_Engine : MonoBehaviour
{
    public static UI_UpdateText_Engine _instance;
    Text ContentText;
    Image ImageEffect;
    /// <summary>
    /// The text fade uses twice this, 0.1 per 0.02 s step, so about 10 steps each way; the image
    /// flash uses 0.05, about 20 steps each way.
    /// </summary>
    float stepSpeed = 0.05f;
    // Start is called before the first frame update
    void Start()
    {
        _instance = this;
        ImageEffect = GetComponent<Image>();
        ContentText = transform.GetComponentInChildren<Text>();
    }

    public void UpdateText(string newText, bool onlyUpdateValue)
    {
        // A newer text replaces one still fading, so two fades never pull the alpha against each other.
        StopAllCoroutines();
        StartCoroutine(UpdateNewTextProc(newText, onlyUpdateValue));
    }

    IEnumerator UpdateNewTextProc(string newText, bool onlyUpdateValue)
    {
        yield return new WaitForSeconds(0.02f);
        if (!onlyUpdateValue)
        {
            Color tempColor;
            // The loop ends once alpha is at or below 0, and the fade-in starts from that value.
            while (ContentText.color.a > 0)
            {
                tempColor = ContentText.color;
                tempColor.a -= stepSpeed * 2;
                ContentText.color = tempColor;
                yield return new WaitForSeconds(0.02f);
            }
            // The string changes while the text is invisible.
            ContentText.text = newText;
            while (ContentText.color.a < 1)
            {
                tempColor = ContentText.color;
                tempColor.a += stepSpeed * 2;
                ContentText.color = tempColor;
                yield return new WaitForSeconds(0.02f);
            }
        }
        else
        {
            Color tempColor;

            // The image is brought to full alpha before the string changes, so the swap happens
            // under the flash.
            while (ImageEffect.color.a < 1)
            {
                tempColor = ImageEffect.color;
                tempColor.a += stepSpeed;
                ImageEffect.color = tempColor;
                yield return new WaitForSeconds(0.02f);
            }
            ContentText.text = newText;
            while (ImageEffect.color.a > 0)
            {
                tempColor = ImageEffect.color;
                tempColor.a -= stepSpeed;
                ImageEffect.color = tempColor;
                yield return new WaitForSeconds(0.02f);
            }
        }
    }
}
