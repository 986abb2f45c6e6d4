/*
 * Keeps per-battle combat statistics in static fields that any code updates through the Add
 * methods and reads through the getters. Enabling the component resets them all and starts a loop
 * that shows the penetration pop-up. Accuracy, effectiveness and points are computed on request
 * from the raw counters.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CombatRecord_System : MonoBehaviour
{
    private static int shot = 0;
    private static int hit;
    private static int destroyed;
    private static int assist;
    private static int CoinsCollected;
    private static int coinRepair;
    private static float damdeal;
    private static float damrecieve;
    private static int PenAmount;
    public GameObject PenUI;
    public Text PenText;

    private void OnEnable()
    {
        shot = 0;
        hit = 0;
        destroyed = 0;
        assist = 0;
        damdeal = 0;
        damrecieve = 0;
        CoinsCollected = 0;
        coinRepair = 0;
        PenAmount = 0;
        StartCoroutine(PenetrateAnnouceProc());
    }

    private IEnumerator PenetrateAnnouceProc()
    {
        float ActiveTime = 2f;
        while (true)
        {
            // Polls every 0.2 seconds. A value above 20 shows the pop-up and restarts its roughly
            // two-second timer. The pop-up hides after about ten polls with no new value above 20.
            if (PenAmount > 20)
            {
                PenText.text = PenAmount.ToString();
                PenUI.SetActive(true);
                PenAmount = 0;
                ActiveTime = 2f;
            }

            if (ActiveTime <= 0f)
                PenUI.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            ActiveTime -= 0.2f;
        }
    }

    public static void AddShot()
    {
        shot++;
    }

    public static void AddHit()
    {
        hit++;
    }

    public static void AddDestroyed()
    {
        destroyed++;
    }

    public static void AddAssist()
    {
        assist++;
    }

    public static void AddDamageDeal(float amount)
    {
        damdeal += amount;
        // Keeps only the latest truncated amount for the pop-up check, while damdeal accumulates.
        PenAmount = (int)amount;
    }

    public static void AddDamageReceive(float amount)
    {
        damrecieve += amount;
    }

    public static void AddRepairCoin(int amount)
    {
        coinRepair += amount;
    }

    public static double GetAccuracy()
    {
        if (shot == 0)
            return 0f;
        // 7 hits from 9 shots gives 77.8 percent.
        return System.Math.Round((float)hit / (float)shot * 100f, 1);
    }

    public static float GetEffective()
    {
        // With nothing received, damdeal is used alone, so 30 dealt reads as 3000.
        if (damrecieve == 0)
            return (float)System.Math.Round(damdeal * 100f, 1);
        return (float)System.Math.Round(damdeal / damrecieve * 100f, 1);
    }

    public static int GetCoinCollected()
    {
        return CoinsCollected;
    }

    public static int GetCoinRepair()
    {
        return coinRepair;
    }

    public static int GetPoint()
    {
        // 2 kills, 1 assist, 5000 dealt and 1000 received give 100 + 20 + 40 = 160. The damage
        // part is held to 0–1000 and the total to 0–2000.
        return Mathf.Clamp(
            Mathf.RoundToInt(destroyed * 50 + assist * 20 +
                                     Mathf.Clamp((damdeal - damrecieve) / 100, 0, 1000)), 0, 2000);
    }

    public static int GetDestroyed()
    {
        return destroyed;
    }

    public static int GetAssist()
    {
        return assist;
    }

    public static float GetDamdeal()
    {
        return damdeal;
    }

    public static float GetDamrecieve()
    {
        return damrecieve;
    }


    public static int GetShotMake()
    {
        return shot;
    }

    public static int GetShotHit()
    {
        return hit;
    }
}
