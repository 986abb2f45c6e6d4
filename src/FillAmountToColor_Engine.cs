/*
 * Polls an Image's fill amount every UpdateRate seconds and tints it by the band the fill falls
 * in, keeping the image's current alpha.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public partial class FillAmountToColor_Engine : MonoBehaviour
{
    public Image TargetTexture;
    public float UpdateRate;

    [Header("Range 1:")]
    public float Range1LowerThan;
    public Color Range1Color;

    [Header("Range 2:")]
    public float Range2LowerThan;
    public Color Range2Color;

    [Header("Range 3:")]
    public float Range3LowerThan;
    public Color Range3Color;

    public void OnEnable()
    {
        StartCoroutine(Proc());
    }

    IEnumerator Proc()
    {
        // UpdateRate is read once per enable, so a new rate takes effect only after re-enabling.
        WaitForSeconds wfs = new WaitForSeconds(UpdateRate);
        while(true)
        {
            // if in range 3
            if(TargetTexture.fillAmount <= Range3LowerThan)
            {
                // Range 3 is tested first, so the thresholds work as Range3 < Range2 < Range1:
                // with 0.25, 0.5 and 1, a fill of 0.4 gets Range2Color, and above Range1LowerThan
                // the color stays as it was.
                Range3Color.a = TargetTexture.color.a;
                TargetTexture.color = Range3Color;
            }
            // if not in range 3 and in range 2
            else if(TargetTexture.fillAmount <= Range2LowerThan)
            {
                Range2Color.a = TargetTexture.color.a;
                TargetTexture.color = Range2Color;
            }
            // if not in range 2 and in range 1
            else if(TargetTexture.fillAmount <= Range1LowerThan)
            {
                Range1Color.a = TargetTexture.color.a;
                TargetTexture.color = Range1Color;
            }
            yield return wfs;
        }
    }
}
