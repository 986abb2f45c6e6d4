/*----------------
 * This script handling the health back in the game play
 ----------------*/

using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HealthBar_Engine : MonoBehaviour
{
    [Header("General")]
    public Image FillImage;
    public Image RepairFill;
    public Text RepairText;

    [Header("Annouce Damage")]
    public RawImage BG;
    public Text DM;
    /// <summary>
    /// Fraction of the bar that the fill image eases toward; ChangeHealthBar and PerformRepair both
    /// set it, and a running Process reads it again on every step, so a new value just redirects
    /// the easing already under way.
    /// </summary>
    float targetamount = 0;
    float RepairAmount = 0;
    /// <summary>
    /// Set while Process runs, so that only one easing coroutine is started at a time.
    /// </summary>
    bool processcing = false;
    public float MaxHealth;
    bool waitinggreen = false;
    float lastdam = 0;
    bool b_DamageAnnouceProcess = false;

    /// <summary>
    /// Damage-label countdown in 0.1 s steps: 30 steps give about a 3 s fade, and AnnouceDamage
    /// puts it back to 30 to restart the fade while it is still showing.
    /// </summary>
    float annoucetime = 30;

	#region unity build in function
	void OnEnable()
	{
		// Deactivating the object stops the coroutines before they clear their flags.
		processcing = false;
		waitinggreen = false;
		b_DamageAnnouceProcess = false;
	}
    #endregion
    #region Init

    public void SetUpHealthBar(float value, float maxvalue)
    {
        MaxHealth = maxvalue;

        FillImage.fillAmount = value / maxvalue;
    }

    public void ChangeHealthBar(float value, float maxvalue)
    {
        targetamount = value / maxvalue;

        if (!processcing)
        {
			if(enabled)
            StartCoroutine(Process());
        }
    }
    public void PerformRepair(float value, float maxvalue, float added)
    {
        targetamount = value / maxvalue;

        if (!processcing)
        {
            StartCoroutine(Process());
        }

        if (RepairFill)
        {
            RepairFill.gameObject.SetActive(true);
            RepairFill.fillAmount = (value) / maxvalue;

            if (RepairText) RepairText.text = "+" + added.ToString();

            if (!waitinggreen)
            {
                StartCoroutine(WaitTheGreen());
            }
        }
    }

    IEnumerator WaitTheGreen()
    {
        waitinggreen = true;
        yield return new WaitForSeconds(3f);
        RepairFill.gameObject.SetActive(false);
        waitinggreen = false;
    }

    IEnumerator Process()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.02f);

        processcing = true;
        // Each step closes 5% of the remaining gap, and the loop ends within 0.01 of the target.
        // For example, easing from 1.0 to 0.5 takes 77 steps (0.5 × 0.95^77 < 0.01), which is
        // about 1.5 s at 0.02 s per step.
        while (Mathf.Abs(FillImage.fillAmount - targetamount) > 0.01f)
        {
            FillImage.fillAmount = Mathf.Lerp(FillImage.fillAmount, targetamount, .05f);
            yield return wfs;
        }
        processcing = false;
    }
    #endregion

    public void AnnouceDamage(float dam)
    {
        // Hits add up until the fade ends, so 20 and then 15 damage show as "-35".
        lastdam += dam;

        if (lastdam > 0)
        {
            if (!b_DamageAnnouceProcess)
            {
                StartCoroutine(DamageAnnouceProcess());
            }
            else
            {
                annoucetime = 30;
                DM.text = string.Format("-{0}", lastdam);
            }
        }
    }

    IEnumerator DamageAnnouceProcess()
    {
        BG.gameObject.SetActive(true);
        b_DamageAnnouceProcess = true;
        annoucetime = 30;

        DM.text = string.Format("-{0}", lastdam);
        WaitForSeconds wfs = new WaitForSeconds(.1f);
        while (annoucetime > 0f)
        {
            // Alpha falls from 1 toward 0 as the countdown runs down; at 15 steps left it is 0.5.
            float v = annoucetime / 30f;

            DM.color = new Color(1f, 0.2f, 0.2f, v);

            BG.color = new Color(1f, 1f, 1f, v);

            yield return wfs;

            annoucetime -= 1f;
        }

        b_DamageAnnouceProcess = false;

        // Cleared only after the fade, so the next hit starts a fresh total.
        lastdam = 0;

        BG.gameObject.SetActive(false);
    }
}
