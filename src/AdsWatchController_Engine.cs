using UnityEngine;
using UnityEngine.UI;

using System;


/// <summary>
/// Caps reward ads per day. The day comes from the online time, and the count is kept in
/// PlayerPrefs.
/// </summary>
public class AdsWatchController_Engine : MonoBehaviour {

    public Image remainingUI;
    public Text remainingText;

    public Button showAdsButton;
    public GameObject noInternetUI;
    public GameObject tomorrowUI;

    private int adsperday = 70;

    void Start() {

        DateTime onlineDate = new DateTime();
        if(SaveLoadSystem.GetOnlineTime(ref onlineDate)) {

            // The month of the date, counted from year 0.
            int thisMonth = onlineDate.Year * 12 + onlineDate.Month;

            if(PlayerPrefs.HasKey("ADSWATCH_REMAINING") && PlayerPrefs.HasKey("ADSWATCH_LASTDAY")) {

                int lastDay = PlayerPrefs.GetInt("ADSWATCH_LASTDAY");
                // The month of the last day; a save without it counts as this month.
                int lastMonth = PlayerPrefs.GetInt("ADSWATCH_LASTMONTH", thisMonth);

                int remaining = PlayerPrefs.GetInt("ADSWATCH_REMAINING");

                // A new day resets the count. For example, last day 14 and today 15 gives 70
                // again, and so does the 14th of a later month.
                if(onlineDate.Day != lastDay || thisMonth != lastMonth) {

                    remaining = adsperday;
                    PlayerPrefs.SetInt("ADSWATCH_LASTDAY",onlineDate.Day);
                    PlayerPrefs.SetInt("ADSWATCH_LASTMONTH",thisMonth);
                    PlayerPrefs.SetInt("ADSWATCH_REMAINING",remaining);

                } else { // 같은 날

                    // No ads available
                    if(remaining <= 0) {

                        showAdsButton.interactable = false;
                    }
                   
                }

                SetAdsAvailable(remaining);

            } else { // 첫 플레이

                // First play starts with the full daily allowance.
                PlayerPrefs.SetInt("ADSWATCH_REMAINING",adsperday);
                PlayerPrefs.SetInt("ADSWATCH_LASTDAY",onlineDate.Day);
                PlayerPrefs.SetInt("ADSWATCH_LASTMONTH",thisMonth);

                SetAdsAvailable(adsperday);

            }


        } else { // No internet

            // Without an online time, the button is disabled and the saved counters are left
            // untouched.
            noInternetUI.SetActive(true);

            showAdsButton.interactable = false;
            remainingUI.gameObject.SetActive(false);
            remainingText.gameObject.SetActive(false);

        }



    }

    /// <summary>
    /// Green while ads remain. Red, plus the tomorrow notice, at zero or below.
    /// </summary>
    private void SetAdsAvailable(int remaining) {

        remainingText.text = String.Format("Available: {0}",remaining); 

        if(remaining > 0) {

            remainingUI.color = new Color(0.2f,0.8f,0.2f,1.0f);

        } else { // No more ads

            remainingUI.color = new Color(1.0f,0.2f,0.2f,1.0f);
            
            tomorrowUI.SetActive(true);

        }

    }

    /// <summary>
    /// Call once per watched ad. Going from 1 to 0 disables the button.
    /// </summary>
    public void AdjustAdsRemaining() {

        int remaining = PlayerPrefs.GetInt("ADSWATCH_REMAINING");
        remaining = remaining - 1;
        
        PlayerPrefs.SetInt("ADSWATCH_REMAINING",remaining);

        SetAdsAvailable(remaining);

        if(remaining <= 0) {

            showAdsButton.interactable = false;

        }

    }

}
