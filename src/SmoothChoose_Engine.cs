/*
 * A three-way picker for UI Text labels that keeps the chosen one centered at full size and dark,
 * with the other two at the side slots, smaller and faded. Value holds the chosen index. LeftClick
 * and RightClick step it and call a SwitchToOption method, which restarts the
 * ShrinkAndExpandProcess coroutine. That coroutine shrinks all three labels, calls
 * SwitchPosAndColor to move and recolor them while they are tiny, then grows them to their target
 * scales.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SmoothChoose_Engine : MonoBehaviour
{

    public RectTransform poscen;
    public RectTransform posleft;
    public RectTransform posright;
    public RectTransform Option0;
    public RectTransform Option1;
    public RectTransform Option2;
    public float ProcessSpeed;
    public float ScalePerFrame;
    /// <summary>
    /// Index of the centered option, 0 to 2; for any other value OnEnable starts nothing and both
    /// click handlers do nothing.
    /// </summary>
    public int Value;
    /// <summary>
    /// True during the shrink phase and false during the grow phase; only the coroutine sets or
    /// reads it.
    /// </summary>
    bool Shrinking;

    private void OnEnable()
    {
        // Replays the layout for the current Value with the same arguments as the matching
        // SwitchToOption method, but does not change Value or stop running coroutines.
        if (Value == 0)
        {
            Vector3 scale = new Vector3(0.6f, 0.6f, 0.6f);
            StartCoroutine(ShrinkAndExpandProcess(Vector3.one, scale, scale, Option1, Option0, Option2));
        }
        else if (Value == 1)
        {
            Vector3 scale = new Vector3(0.6f, 0.6f, 0.6f);
            StartCoroutine(ShrinkAndExpandProcess(scale, Vector3.one, scale, Option2, Option1, Option0));
        }
        else if (Value == 2)
        {
            Vector3 scale = new Vector3(0.6f, 0.6f, 0.6f);
            StartCoroutine(ShrinkAndExpandProcess(scale, scale, Vector3.one, Option0, Option2, Option1));
        }


    }

    public void SwitchToOption0()
    {
        // Picking the current option does not replay the animation. A switch still running is
        // stopped first, so only the latest one lays the labels out and grows them.
        if(Value != 0)
        {
            Value = 0;
            Vector3 scale = new Vector3(0.6f, 0.6f, 0.6f);
            StopAllCoroutines();
            StartCoroutine(ShrinkAndExpandProcess(Vector3.one, scale, scale, Option1, Option0, Option2));
        }
    }

    public void SwitchToOption1()
    {
        if (Value != 1)
        {
            Value = 1;
            Vector3 scale = new Vector3(0.6f, 0.6f, 0.6f);
            StopAllCoroutines();
            StartCoroutine(ShrinkAndExpandProcess(scale, Vector3.one, scale, Option2, Option1, Option0));
        }

    }

    public void SwitchToOption2()
    {

        if (Value != 2)
        {
            Value = 2;
            Vector3 scale = new Vector3(0.6f, 0.6f, 0.6f);
            StopAllCoroutines();
            StartCoroutine(ShrinkAndExpandProcess(scale, scale, Vector3.one, Option0, Option2, Option1));
        }

    }

    public void SwitchPosAndColor(RectTransform left, RectTransform cen, RectTransform right)
    {
        left.anchoredPosition = posleft.anchoredPosition;
        cen.anchoredPosition = poscen.anchoredPosition;
        right.anchoredPosition = posright.anchoredPosition;
        // The center label gets an opaque dark gray and the side labels the same gray at 0.3
        // alpha; each option needs a Text component or these calls throw.
        cen.GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f, 1f);
        left.GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f, 0.3f);
        right.GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f, 0.3f);
    }


    /// <summary>
    /// Picks whichever label sits in the left slot: with Value 0 the left slot holds Option1, so
    /// the choice moves to 1, then 2, then back to 0.
    /// </summary>
    public  void LeftClick()
    {

        switch (Value)
        {

            case 0:
                SwitchToOption1();
                break;
            case 1:
                SwitchToOption2();
                break;
            case 2:
                SwitchToOption0();
                break;

        }

    }

    /// <summary>
    /// Mirrors LeftClick by picking the label in the right slot, so the order runs 0, 2, 1, 0.
    /// </summary>
    public  void RightClick()
    {

        switch (Value)
        {

            case 0:
                SwitchToOption2();
                break;
            case 1:
                SwitchToOption0();
                break;
            case 2:
                SwitchToOption1();
                break;

        }
    }

    /// <summary>
    /// Target scales scale0, scale1 and scale2 apply to Option0, Option1 and Option2 in that order, while
    /// left, cen and right say which option takes each slot. Each step lerps by ScalePerFrame once
    /// every ProcessSpeed seconds, so ScalePerFrame must be above 0 or neither loop ends.
    /// </summary>
    IEnumerator ShrinkAndExpandProcess(Vector3 scale0, Vector3 scale1, Vector3 scale2, RectTransform left, RectTransform cen, RectTransform right)
    {

        Shrinking = true;
        int completed = 0;
        // ProcessSpeed is read once here, so changing it mid-animation takes effect only on the
        // next switch.
        var wfs = new WaitForSeconds(ProcessSpeed);

        while (Shrinking)
        {
            completed = 0;
            // A lerp toward zero never reaches zero, so a label counts as shrunk once its x scale
            // is 0.05 or less; with ScalePerFrame 0.2, a scale of 1 drops to 0.8, 0.64 and so on,
            // passing 0.05 after 14 steps.
            if (Option0.localScale.x > 0.05f)
            {
                Option0.localScale = Vector3.Lerp(Option0.localScale, Vector3.zero, ScalePerFrame);
            }
            else { completed++; }
            if (Option1.localScale.x > 0.05f)
            {
                Option1.localScale = Vector3.Lerp(Option1.localScale, Vector3.zero, ScalePerFrame);
            }
            else { completed++; }
            if (Option2.localScale.x > 0.05f)
            {
                Option2.localScale = Vector3.Lerp(Option2.localScale, Vector3.zero, ScalePerFrame);
            }
            else { completed++; }

            // The phase ends only when all three labels are small in the same pass.
            if (completed >= 3) { break; }
            yield return wfs;
        }

        // Moving and recoloring here, while the labels are nearly invisible, hides their jump
        // between slots.
        SwitchPosAndColor(left, cen, right);
        Shrinking = false;
          
        while (!Shrinking)
        {
            completed = 0;
            // Growth stops once x is within 0.05 below the target, so a label aimed at 0.6 can
            // settle anywhere from 0.55 upward rather than exactly at 0.6.
            if (Option0.localScale.x < scale0.x - 0.05)
            {
                Option0.localScale = Vector3.LerpUnclamped(Option0.localScale, scale0, ScalePerFrame);
            } else
            {
                completed++;
            }


            if (Option1.localScale.x < scale1.x - 0.05)
            {
                Option1.localScale = Vector3.LerpUnclamped(Option1.localScale, scale1, ScalePerFrame);
            }
            else
            {
                completed++;
            }

            if (Option2.localScale.x < scale2.x - 0.05)
            {
                Option2.localScale = Vector3.LerpUnclamped(Option2.localScale, scale2, ScalePerFrame);
            } else
            {
                completed++;
            }

            // After this break the coroutine ends with Shrinking left false.
            if (completed >= 3) { break; }
            yield return wfs;
        }



    }


}
