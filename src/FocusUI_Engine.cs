/*
 * Places a highlight frame behind a target UI element and fades its images in. FocusOn snaps the
 * frame to the target and sets its scale. Enabling the object starts a coroutine that keeps easing
 * the alpha of its own RawImage and of each direct child's RawImage toward FocusColorMaxAlpha.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class FocusUI_Engine : MonoBehaviour
{
    private RectTransform rectt;
    private RawImage[] FocusUIImage;

    public float FocusColorMaxAlpha = 0.8f;
    public float FocusColorFadeInSpeed = 0.05f;

    private float currentAlpha;

    /// <summary>
    /// Invoke before set parent
    /// </summary>
    private void Awake()
    {
        rectt = gameObject.GetComponent<RectTransform>(); 
        FocusUIImage = new RawImage[transform.childCount + 1]; //+1 represent the main focus object.
        FocusUIImage[0] = GetComponent<RawImage>();

        for (int i = 0; i < FocusUIImage.Length - 1; i++)
        {
            FocusUIImage[i + 1] = transform.GetChild(i).GetComponent<RawImage>();
        }
    }

    /// <summary>
    /// call before set parent
    /// </summary>
    /// <param name="ObjectPosition"></param>
    public void FocusOn(RectTransform ObjectPosition)
    {
        FocusPosition(ObjectPosition);

        // Scale is the target's larger side divided by 1000, so a 200 by 150 target gives 0.2 on x
        // and y.
        float size = Mathf.Max(ObjectPosition.sizeDelta.x, ObjectPosition.sizeDelta.y) / 1000;
        transform.localScale = new Vector3(size, size);
        currentAlpha = 0;
    }

    /// <summary>
    /// call before set parent
    /// </summary>
    /// <param name="ObjectPostion"></param>
    /// <param name="Scale"></param>
    public void FocusOn(RectTransform ObjectPostion , Vector3 Scale)
    {
        FocusPosition(ObjectPostion);

       transform.localScale = Scale;
        currentAlpha = 0;
    }

    private void OnEnable()
    {
        StartCoroutine(FadeInFocusProcess());
    }

    private void FocusPosition(RectTransform ObjectPosition)
    {
        // The frame is parented to the target and its anchored position is zeroed so it sits on
        // the target, then it returns to the old parent. Assigning Transform.parent keeps world
        // position, so the frame stays over the target, and first-sibling order draws it behind
        // its siblings.
        Transform lastparent = transform.parent;

        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);

        transform.parent = ObjectPosition.transform;
        rectt.anchoredPosition = Vector3.zero;
        rectt.parent = lastparent;
        rectt.SetAsFirstSibling();
    }

    private IEnumerator FadeInFocusProcess ()
    {
        WaitForSeconds WS = new WaitForSeconds(0.02f);

        while (true)
        {
            RawImage[] TargetImageFade = FocusUIImage;

            for (int i = 0; i < TargetImageFade.Length;i++)
            {
                RawImage t = TargetImageFade[i];
                t.color = new Color(1, 1, 1, currentAlpha); 
            }

            // Lerp with t 0.05 closes 5% of the remaining gap each tick, for example 0, 0.04,
            // 0.078 toward 0.8. The alpha approaches the maximum without a fixed end.
            currentAlpha = Mathf.Lerp(currentAlpha, FocusColorMaxAlpha, FocusColorFadeInSpeed);
            yield return WS;
        }
    }
}
