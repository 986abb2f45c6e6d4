/*
 * An on-screen damage indicator that turns to show where damage came from relative to the camera,
 * displays the accumulated amount and then fades out. ResetProperty must run before the first
 * Update, because WorkWithDirection reads Cameraplacement every frame. AddDam adds to the shown
 * total, and OnEnable starts the fade that finally deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DamDirection_Engine : MonoBehaviour
{
    private Transform Cameraplacement;
    public Color StepColor = new Color(0, 0, 0, 0.01f);
    public float Duration;
    private RectTransform rectt;
    private RectTransform textrect;
    private Vector2 FromDirection;
    private int Value;
    public RawImage Background;
    public Text text;
    private float angle;

    private void Start()
    {
        rectt = GetComponent<RectTransform>();
        textrect = text.GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        StartCoroutine(FadeOutProcess());
    }

    private void OnDisable()
    {
        Value = 0;
    }

    private void Update()
    {
        WorkWithDirection();
    }

    public IEnumerator FadeOutProcess()
    {
        transform.localScale = Vector3.one;
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        yield return new WaitForSeconds(Duration);
        // After Duration, StepColor is subtracted every 0.02 s. The background starts fading only
        // once the text alpha is down to 0.8, so with the default 0.01 step the background, which
        // starts at 0.8, falls alongside the text to about 0.05.
        while (text.color.a > 0.05f)
        {
            if (text.color.a > 0.8f)
            {
                text.color -= StepColor;
            }
            else
            {
                text.color -= StepColor;
                Background.color -= StepColor;
            }
            yield return wfs;
        }

        gameObject.SetActive(false);
    }

    public void ResetProperty(int val, Vector2 direction, Transform camplacement)
    {
        Value = val;
        FromDirection = direction;
        Cameraplacement = camplacement;
        text.text = Mathf.Abs(Value).ToString();
        ResetColor();
    }

    public void AddDam(int val)
    {
        Value += val;
        text.text = Mathf.Abs(Value).ToString();
    }

    public float CalculateDirectionAngleWith(Vector2 other)
    {
        return Vector2.Angle(FromDirection, other);
    }

    public void ResetColor()
    {
        text.color = Color.white;
        // Positive values get a red background and zero or negative values a white one; the text
        // shows the absolute value in both cases.
        if (Value > 0)
        {
            Background.color = new Color(1f, 0, 0, 0.8f);
        }
        else if (Value <= 0)
        {
            Background.color = new Color(1f, 1f, 1f, 0.8f);
        }
    }

    void WorkWithDirection()
    {
        // For example, damage from straight ahead, where FromDirection matches the camera's
        // flattened forward, gives angle 90 and a z rotation of −90.
        angle = Vector2.SignedAngle(FromDirection, new Vector2(Cameraplacement.forward.x, Cameraplacement.forward.z)) + 90;
        rectt.eulerAngles = new Vector3(0, 0, -angle);

        // Resetting the text's world rotation every frame keeps the number upright while its
        // parent turns.
        textrect.eulerAngles = Vector3.zero;
    }
}
