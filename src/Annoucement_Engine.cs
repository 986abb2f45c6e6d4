/*
 * Drives the main-menu pop-up boards. Most public methods just activate one board, while a few run
 * timed or saved-data logic. Start shows an update notice once per application version, then one
 * of two prompts based on the saved battle count, each gated by a PlayerPrefs flag so it appears
 * once. The promotion board scales in and out through two coroutines that share the InAnnPromote
 * flag. A SPEC purchase needs SetupPrice and ConfirmSPECBuy to store the price and amount before
 * ConfirmBuySPEC spends coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Annoucement_Engine : MonoBehaviour
{
    [SerializeField] private MainMenu_Manager mainmenumanager;

    [Header("Promotion: ")] [SerializeField]
    private Transform PromoteBoard;

    [SerializeField] private GameObject PromotePlacement;
    [SerializeField] private Image RankAvarta;
    [SerializeField] private Text RankName;
    private bool InAnnPromote;

    [Header("Buy Confirm")] [SerializeField]
    private GameObject OwnedThisTankBoard;

    [SerializeField] private GameObject BuyConfirmBoard;
    [SerializeField] private GameObject NotEnoughCoinBoard;

    [Header("Clear Data Verified")] public GameObject ClearDataCheckBoard;

    [Header("Enter Test Mode")] public GameObject TestModeVerifyBoard;

    [Header("Annouce Update")] public GameObject NormalButton;
    public GameObject UpdateAnnouceBoard;

    [Header("Purchase")] public GameObject PurchaseSuccessAnnouce;
    public Text PurchaseAmount;

    [Header("Ads")] public GameObject NoInternetConnection;
    public GameObject NoAdsBoard;

    [Header("Others")] public Text JoinCommunityNote;
    public GameObject AnnouceJoinCommunityUI;

    public GameObject AnnouceRateTheGameUI;

    public GameObject ConfirmBuySPECBoard;
    public Text SPECPrice;
    private int specamount;
    private int specprice;

    // Use this for initialization
    private void Start()
    {
        // Saving the current version right after starting the fetch means each new build shows the
        // notice once and later launches of that build skip it.
        if (PlayerPrefs.GetString("UPDATE_KEY") != Application.version)
        {
            StartCoroutine(UpdateAnnouceFetch());
            PlayerPrefs.SetString("UPDATE_KEY", Application.version);
        }

        CheckForJoinCommunity();
    }

    private IEnumerator UpdateAnnouceFetch()
    {
        // Polls every half second until NormalButton is active in the hierarchy, then shows the
        // update board and ends, so the notice waits for the normal menu.
        while (true)
        {
            if (NormalButton.activeInHierarchy)
            {
                UpdateAnnouceBoard.SetActive(true);
                break;
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    public void CheckEnterTestMode()
    {
        TestModeVerifyBoard.SetActive(true);
    }

    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    public void CheckForJoinCommunity()
    {
        ProfileData theProfile = SaveLoadSystem.LoadProfileData();
        // The community prompt takes priority: with more than 3 battles it shows first, and the
        // rating prompt needs more than 7 battles and a later call, once the community flag is
        // set. With 9 battles and neither flag set, only the community prompt shows.
        if (theProfile.NumOfBattle > 3 && PlayerPrefs.GetInt("ANNOUCE_JOIN_COMMUNITY") == 0)
        {
            // Fills the {0} placeholder in the note's own text with the nickname.
            JoinCommunityNote.text = string.Format(JoinCommunityNote.text, theProfile.NickName);
            AnnouceJoinCommunityUI.SetActive(true);
            PlayerPrefs.SetInt("ANNOUCE_JOIN_COMMUNITY", 1);
        }
        else
        {
            if (theProfile.NumOfBattle > 7 && PlayerPrefs.GetInt("ANNOUCE_RATTING") == 0)
            {
                AnnouceRateTheGameUI.SetActive(true);
                PlayerPrefs.SetInt("ANNOUCE_RATTING", 1);
            }
        }
    }

    public void AnnoucePromote(Sprite avarta, string rankname)
    {
        // Setting this before the grow loop starts lets AnnoucePromoteClose stop that loop midway.
        InAnnPromote = true;
        RankAvarta.sprite = avarta;
        RankName.text = rankname;
        StartCoroutine(PromoteAnnouceProcess());
    }

    public void AnnoucePromoteClose()
    {
        InAnnPromote = false;
        StartCoroutine(ClosePromoteAnnouceProcess());
    }

    private IEnumerator PromoteAnnouceProcess()
    {
        var wait = new WaitForSeconds(0.02f);
        PromotePlacement.SetActive(true);
        PromoteBoard.localScale = Vector3.zero;
        // Grows by 0.1 every 0.02 seconds from zero, so full size takes about ten steps, or 0.2
        // seconds.
        while (PromoteBoard.localScale.x < 1 && InAnnPromote)
        {
            PromoteBoard.localScale += new Vector3(0.1f, 0.1f);
            yield return wait;
        }
    }

    private IEnumerator ClosePromoteAnnouceProcess()
    {
        var wait = new WaitForSeconds(0.02f);
        // Shrinks in the same steps from whatever scale was reached, then hides the placement.
        while (PromoteBoard.localScale.x > 0)
        {
            PromoteBoard.localScale -= new Vector3(0.1f, 0.1f);
            yield return wait;
        }

        PromotePlacement.SetActive(false);
    }

    public void AnnouceBuyConfirm()
    {
        BuyConfirmBoard.SetActive(true);
    }

    public void AnnouceOwnedThisTank()
    {
        OwnedThisTankBoard.SetActive(true);
    }

    public void AnnouceNotEnoughCoins()
    {
        NotEnoughCoinBoard.SetActive(true);
    }

    public void AnnouceClearDataConfirm()
    {
        ClearDataCheckBoard.SetActive(true);
    }

    public void AnnoucePurchaseSuccess(int amount)
    {
        PurchaseSuccessAnnouce.SetActive(true);
        PurchaseAmount.text = string.Format("+{0}", amount);
    }

    public void AnnouceNoAdAvailable()
    {
        NoAdsBoard.SetActive(true);
    }

    public void ConfirmSPECBuy(int Amount)
    {
        // The price comes separately from SetupPrice, so both calls must happen before
        // ConfirmBuySPEC.
        specamount = Amount;
        ConfirmBuySPECBoard.SetActive(true);
    }

    public void SetupPrice(int price)
    {
        specprice = price;
        SPECPrice.text = price.ToString();
    }

    public void ConfirmBuySPEC()
    {
        int cointHaved = SaveLoadSystem.LoadCoinCollected();
        int specHave = SaveLoadSystem.LoadSPEC();
        // With 500 coins and a price of 300, 200 remain, so the SPEC is added and 200 saved. A
        // price of 600 gives -100 and only opens the not-enough-coins board. An exact balance
        // gives 0 and still buys.
        int sub = cointHaved - specprice;
        if (sub >= 0)
        {
            specHave += specamount;
            SaveLoadSystem.SaveSPEC(specHave);
            SaveLoadSystem.SaveCoinCollected(sub);
            mainmenumanager.RefreshSPECAmount();
            mainmenumanager.RefreshCoinCollected();
        }
        else
        {
            AnnouceNotEnoughCoins();
        }
    }
}
