/*
 * Lets the player cycle a tactical-point setting among 250, 500 and 1000, saves the choice in
 * PlayerPrefs under TACTICAL_POINT and animates three text labels to show it. OnEnable restores
 * the saved value once per component lifetime. Each switch method updates PlayStyle and starts
 * ShrinkAndExpandProcess, which shrinks the labels, moves them into the left, centre and right
 * slots with matching colours, then grows them to their target scales. LeftClick and RightClick
 * step through the values in opposite directions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamplayChoose_Handler_Engine : MonoBehaviour
{
    /// <summary>
    /// The three selectable values; GetTacticalPoint maps each member back to its number.
    /// </summary>
    public enum ArcadePlayStyle
    {
        C_250,C_500,C_1000
    }
    /*Scale and Pos Store*/
    public RectTransform poscen, posleft, posright;
    /// <summary>
    /// Labels for the three values; each needs a Text component, which SwitchPosAndColor recolours.
    /// </summary>
    public RectTransform C_250, C_500, C_1000;
    /// <summary>
    /// ProcessSpeed is the wait in seconds between animation steps; ScalePerFrame is the Lerp
    /// fraction per step, so at 0.2 a label at scale 1 shrinks to 0.8 in one step.
    /// </summary>
    public float ProcessSpeed, ScalePerFrame;
    public ArcadePlayStyle PlayStyle;
    /// <summary>
    /// Changed limits OnEnable to restoring the saved value on its first run; Shrinking steers the
    /// two phases of ShrinkAndExpandProcess.
    /// </summary>
    private bool Changed, Shrinking;
    private void OnEnable()
    {
        if (!Changed)
        {
            int savedPoint = PlayerPrefs.GetInt("TACTICAL_POINT");
            // GetInt returns 0 when the key was never saved, so a first run starts at 500; any
            // other unmatched value leaves PlayStyle and the labels as they are.
            if (savedPoint == 0)
            {
                savedPoint = 500;
            }
            if (savedPoint == 500)
            {
                SwitchToC_500();
            }
            else if (savedPoint == 1000)
            {
                SwitchToC_1000();
            }
            else if (savedPoint == 250)
            {
                SwitchToC_250();
            }
            Changed = true;
        }
    }
    public void SwitchToC_250()
    {
        // Choosing the value PlayStyle already holds does nothing, so the save and the animation
        // run only on a real change; the other two switch methods behave the same way.
        if (PlayStyle != ArcadePlayStyle.C_250)
        {
            PlayerPrefs.SetInt("TACTICAL_POINT", 250);
            PlayStyle = ArcadePlayStyle.C_250;

            Vector3 scale = new Vector3(.6f, .6f, .6f);
            // The arguments are target scales for C_250, C_500 and C_1000 in that order, followed
            // by the left, centre and right slots. The chosen value gets full scale in the centre
            // and the others get 0.6. A switch still running is stopped first, so only this one
            // lays the labels out and grows them.
            StopAllCoroutines();
            StartCoroutine(ShrinkAndExpandProcess(Vector3.one, scale, scale, C_500, C_250, C_1000));
        }
    }

    public void SwitchToC_500()
    {
        if (PlayStyle != ArcadePlayStyle.C_500)
        {
            PlayerPrefs.SetInt("TACTICAL_POINT", 500);
            PlayStyle = ArcadePlayStyle.C_500;

            Vector3 scale = new Vector3(.6f, .6f, .6f);
            StopAllCoroutines();
            // Here C_500 goes to the centre at full scale, with C_1000 on the left and C_250 on
            // the right.
            StartCoroutine(ShrinkAndExpandProcess(scale, Vector3.one, scale, C_1000, C_500, C_250));
        }
    }

    public void SwitchToC_1000()
    {
        if (PlayStyle != ArcadePlayStyle.C_1000)
        {
            PlayerPrefs.SetInt("TACTICAL_POINT", 1000);
            PlayStyle = ArcadePlayStyle.C_1000;

            Vector3 scale = new Vector3(.6f, .6f, .6f);
            StopAllCoroutines();
            StartCoroutine(ShrinkAndExpandProcess(scale, scale, Vector3.one, C_250, C_1000, C_500));
        }
    }

    /// <summary>
    /// Moves the labels onto the stored slot positions, then gives the centre one opaque dark grey
    /// and the side ones the same grey at 0.3 alpha.
    /// </summary>
    public void SwitchPosAndColor(RectTransform left, RectTransform cen, RectTransform right)
    {
        left.anchoredPosition = posleft.anchoredPosition;
        cen.anchoredPosition = poscen.anchoredPosition;
        right.anchoredPosition = posright.anchoredPosition;

        cen.GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f, 1f);
        left.GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f, 0.3f);
        right.GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f, 0.3f);
    }

    /// <summary>
    /// LeftClick steps 250 to 500 to 1000 and back to 250.
    /// </summary>
    public void LeftClick()
    {
        switch (PlayStyle)
        {
            case ArcadePlayStyle.C_250:
                SwitchToC_500();
                break;
            case ArcadePlayStyle.C_500:
                SwitchToC_1000();
                break;
            case ArcadePlayStyle.C_1000:
                SwitchToC_250();
                break;
        }
    }

    /// <summary>
    /// RightClick steps the opposite way: 250 to 1000 to 500 and back to 250.
    /// </summary>
    public void RightClick()
    {
        switch (PlayStyle)
        {
            case ArcadePlayStyle.C_250:
                SwitchToC_1000();
                break;
            case ArcadePlayStyle.C_500:
                SwitchToC_250();
                break;
            case ArcadePlayStyle.C_1000:
                SwitchToC_500();
                break;
        }
    }

    /// <summary>
    /// Reads PlayStyle rather than PlayerPrefs; anything other than C_250 or C_500 yields 1000.
    /// </summary>
    public int GetTacticalPoint()
    {
        switch (PlayStyle)
        {
            case ArcadePlayStyle.C_250:
                return 250;
            case ArcadePlayStyle.C_500:
                return 500;
            default:
                return 1000;
        }
    }

    /// <summary>
    /// Runs two phases, one step every ProcessSpeed seconds. The shrink phase ends once all three
    /// labels are at or below 0.05 on x. The labels are then placed in their slots, and the grow
    /// phase ends once all three are within 0.05 of their targets. Only x is tested, because every
    /// target scale is uniform.
    /// </summary>
    IEnumerator ShrinkAndExpandProcess(Vector3 scale250, Vector3 scale500, Vector3 scale1000, RectTransform left, RectTransform cen, RectTransform right)
    {
        int completed;
        Shrinking = true;
        WaitForSeconds wfs = new WaitForSeconds(ProcessSpeed);

        while (Shrinking)
        {
            completed = 0;
            // Lerp toward zero closes only a fraction of the gap per step, so a threshold ends the
            // loop: with ScalePerFrame 0.5, scale 1 goes 0.5, 0.25, 0.125, 0.0625 and passes 0.05
            // on the fifth step at 0.03125.
            if (C_250.localScale.x > 0.05f)
            {
                C_250.localScale = Vector3.Lerp(C_250.localScale, Vector3.zero, ScalePerFrame);
            }
            else
            {
                ++completed;
            }
            if (C_500.localScale.x > 0.05f)
            {
                C_500.localScale = Vector3.Lerp(C_500.localScale, Vector3.zero, ScalePerFrame);
            }
            else
            {
                ++completed;
            }
            if (C_1000.localScale.x > 0.05f)
            {
                C_1000.localScale = Vector3.Lerp(C_1000.localScale, Vector3.zero, ScalePerFrame);
            }
            else
            {
                ++completed;
            }
            // Breaking before the yield avoids one extra wait once every label is small.
            if (completed >= 3)
            {
                break;
            }
            yield return wfs;
        }

        //Switch Position
        SwitchPosAndColor(left, cen, right);

        //Expand
        Shrinking = false;
        // Shrinking is not set again inside this loop, so it ends only through the break.
        while (!Shrinking)
        {
            completed = 0;
            // Growth stops 0.05 short of the target: with target 0.6 and ScalePerFrame 0.5, a
            // label at 0.05 goes to 0.325, 0.4625, 0.53125, then 0.565625 and counts as done.
            if (C_250.localScale.x < scale250.x - 0.05f)
            {
                C_250.localScale = Vector3.LerpUnclamped(C_250.localScale, scale250, ScalePerFrame);
            }
            else
            {
                ++completed;
            }
            if (C_500.localScale.x < scale500.x - 0.05f)
            {
                C_500.localScale = Vector3.LerpUnclamped(C_500.localScale, scale500, ScalePerFrame);
            }
            else
            {
                ++completed;
            }
            if (C_1000.localScale.x < scale1000.x - 0.05f)
            {
                C_1000.localScale = Vector3.LerpUnclamped(C_1000.localScale, scale1000, ScalePerFrame);
            }
            else
            {
                ++completed;
            }
            if (completed >= 3)
            {
                break;
            }
            yield return wfs;
        }
    }
}
