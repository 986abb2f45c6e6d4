using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Touch joystick. The drag offset from the centre of Background, over half its size, gives the
/// axes from -1 to 1; the knob follows it and recentres on release.
/// </summary>
public class JoyStick_Manager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [SerializeField] RectTransform Background;
    [SerializeField] RectTransform Knob;
    public bool Holding;
    Vector2 input = Vector2.zero;

    public float Horizontal()
    {
        return input.x;
    }

    public float Vertical()
    {
        return input.y;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Holding = true;
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 radius = Background.sizeDelta / 2;
        Vector2 offset = eventData.position - (Vector2)Background.position;
        input = new Vector2(offset.x / radius.x, offset.y / radius.y);
        input = Vector2.ClampMagnitude(input, 1);
        Knob.anchoredPosition = new Vector2(input.x * radius.x, input.y * radius.y);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Holding = false;
        input = Vector2.zero;
        Knob.anchoredPosition = Vector2.zero;
    }
}
