using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One support signal on the radar, reused by UIRadar_Engine: shown with the size and colour of the
/// support it marks, hidden when the support ends.
/// </summary>
public class SupportSignalRadar_Engine : MonoBehaviour
{
    public Image SignalImage;

    public void EnableSupportSignal(float scale, Color color)
    {
        gameObject.SetActive(true);
        transform.localScale = new Vector3(scale, scale, scale);
        SignalImage.color = color;
    }

    public void DisableSupportSignal()
    {
        gameObject.SetActive(false);
    }
}
