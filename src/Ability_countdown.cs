using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown on an ability button. The ability's engine drives it: UpdateFillAmount while the
/// ability runs, which takes the button out of Prepared so its call does nothing, and Recover when
/// the ability ends.
/// </summary>
public class Ability_countdown : MonoBehaviour
{
    public enum WeaponState { Prepared, Processing }
    public WeaponState state;
    public Image CountdownImage;

    /// <summary>
    /// amount is a fraction from 0 to 1, shown as the fill of CountdownImage.
    /// </summary>
    public void UpdateFillAmount(float amount)
    {
        state = WeaponState.Processing;
        if (CountdownImage)
            CountdownImage.fillAmount = amount;
    }

    public void Recover()
    {
        state = WeaponState.Prepared;
        if (CountdownImage)
            CountdownImage.fillAmount = 0;
    }
}
