/*
 * Drives the main menu of a tank game: it shows coin, special-currency and best-score counters,
 * the player's rank and combat record, and lets the player browse, buy and trial tanks before
 * loading a battle scene. Most actions reload the saved profile from SaveLoadSystem, change it,
 * save it back and then redraw the affected UI, so no profile is held between calls. Start must
 * run CalculateOveralNumber first, because the stat bars divide each tank's scores by the maxima
 * it computes. Rank and trial state live in PlayerPrefs, and scene changes go through a loader
 * scene after the target index is saved.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu_Manager : MonoBehaviour
{
    [Header("Menu Components: ")]
    public Text[] Coin;
    public Text[] Points;
    public Text[] SPEC;
    public Text TrialUIText;
    public Button TrialButtonUI;
    public Text Health;
    public Text MaxSpeed;
    public Text ReloadTime;
    public Text[] Price;
    public Transform BuyButtonPack;
    public Text Damage;

    public GameObject[] AllTanks;
    public Transform TankPackParent;
    public GameObject LeftControl;
    public GameObject RightControl;
    public FullDetailGenerator_Engine fulldetail;
    public National_Manager nationmanager;

    [Header("Rank Components: ")]
    [Space]
    public Annoucement_Engine annoucement;
    public Ranking_System RankingSystem;
    public Image RankAvarta;
    public Text RankName;
    public Text ReloadPerc;
    public Text ManeuverPerc;
    public Text ProtectionPerc;
    public Text FirepowerPerc;
    public Image VeteranceProcess;

    [Header("Achievement Components: ")]
    [Space]
    public Text Kill;
    public Text Death;
    public Text DCause;
    public Text DRecieve;
    public Text DCauReciRation;
    public Image ProfileRankAvarta;
    public Text ProfileRankName;
    public Text Accuracy;
    public Text NumOfBattle;

    [Header("Overal Board: ")]
    [SerializeField]
    [Space]
    private Image[] ManueverFill;
    [SerializeField]
    private Image[] ProtectionFill;
    [SerializeField]
    private Image[] FirepowerFill;
    [SerializeField]
    private float MaxManueverPoint;
    [SerializeField]
    private float MaxProtectionPoint;
    [SerializeField]
    private float MaxFirepowerPoint;
    [SerializeField]
    private float OveralChangeRPF;
    [SerializeField]
    private float OveralChangeMaxDuration;

    [SerializeField]
    [Header("Tank Ability Board: ")]
    private RawImage[] AbilityAvarta;
    [SerializeField]
    private Text[] AbilityName;
    [SerializeField]
    private Text[] AbilityDetail;

    public int TankChose;
    [Space]
    [SerializeField]
    [Header("Scene Components: ")]
    private SceneIndex sceneindex;

    public WavySprite[] Flags;
    public GameObject ViewingTank;
    /// <summary>
    /// Target scores for the tank being shown. ChangeOveralBoard writes them, and the running
    /// coroutine reads them on each tick.
    /// </summary>
    private float MPoint;
    private float PPoint;
    private float FPoint;
    /// <summary>
    /// Set once the bar coroutine starts and never cleared, so one coroutine serves every later
    /// tank change.
    /// </summary>
    private bool ProcessingOverboard;

    private void Start()
    {
        // Has to come before anything that calls ChangeOveralBoard, which divides by these maxima.
        CalculateOveralNumber();
        ProfileData Pd = new ProfileData();
        RefreshCoinCollected();
        RefreshSPECAmount();
        foreach (Text t in Points)
        {
            t.text = SaveLoadSystem.LoadMaxpoint().ToString();
        }
        SetUpTheCurrentTank();
        // Runs before RefreshAchievement because it may update LAST_RANK, which RefreshAchievement
        // reads.
        CheckRankAndPromotion();
        RefreshAchievement();
        InstallFlag();
    }

    public void ShowCoinAd()
    {
        // If no object named "Adsmanager" exists, the call does nothing. Otherwise the ad manager
        // gets a reference back to this menu and plays rewarded video 0; ShowSPECAd plays video 1.
        GameObject obj = GameObject.Find("Adsmanager");
        if (obj != null)
        {
            AdverManager h = obj.GetComponent<AdverManager>();
            h.mainmanumanager = this;
            h.ShowRewardedVideo(0);
        }
    }
    public void ShowSPECAd()
    {
        GameObject obj = GameObject.Find("Adsmanager");
        if (obj != null)
        {
            AdverManager h = obj.GetComponent<AdverManager>();
            h.mainmanumanager = this;
            h.ShowRewardedVideo(1);
        }
    }

    public void InstallFlag()
    {
        // The saved nation name is matched against each entry's Name. The first match sets the
        // texture on every flag, and with no match the flags keep their current texture.
        string National = PlayerPrefs.GetString("NATION_NAME");
        for (int i = 0; i < nationmanager.Nation.Length; i++)
        {
            if (nationmanager.Nation[i].Name == National)
            {
                foreach (WavySprite ws in Flags)
                {
                    ws.texture = nationmanager.Nation[i].Flag;
                }
                break;
            }
        }
    }

    public void SetUpTheDetailByCurrent()
    {
        fulldetail.SetUpTheDetail(ViewingTank.GetComponent<TankDatabase>().data);
    }

    public void SetUpTheCurrentTank()
    {
        // If the saved current tank is not unlocked, the first unlocked tank is shown. This
        // fallback is not saved and needs at least one unlocked tank.
        ProfileData Pd = SaveLoadSystem.LoadProfileData();
        if (!Pd.TankUnlocked.Contains(Pd.CurrentTank))
        {
            Pd.CurrentTank = Pd.TankUnlocked[0];
        }
        // Only the tank whose VerifyName matches stays active, and it becomes ViewingTank.
        foreach (GameObject go in AllTanks)
        {
            if (go.GetComponent<TankDatabase>().data.VerifyName == Pd.CurrentTank)
            {
                ViewingTank = go;
                go.SetActive(true);
            }
            else
                go.SetActive(false);
        }
        RefreshLeftRightDisplay(Pd);
    }
    public void ChangeToNextTank()
    {
        ProfileData Pd = SaveLoadSystem.LoadProfileData();
        // IndexOf gives -1 when the current tank is not in the list, so "next" moves to index 0.
        // At the last index nothing changes, but the profile is still saved and redrawn.
        int Curr = Pd.TankUnlocked.IndexOf(Pd.CurrentTank);
        if (Curr < Pd.TankUnlocked.Count - 1)
        {
            Pd.CurrentTank = Pd.TankUnlocked[Curr + 1];
        }
        SaveLoadSystem.SaveProfileData(Pd);
        SetUpTheCurrentTank();
    }
    public void ChangeToPreviousTank()
    {
        ProfileData Pd = SaveLoadSystem.LoadProfileData();
        int Curr = Pd.TankUnlocked.IndexOf(Pd.CurrentTank);
        if (Curr > 0)
        {
            Pd.CurrentTank = Pd.TankUnlocked[Curr - 1];
        }
        SaveLoadSystem.SaveProfileData(Pd);
        SetUpTheCurrentTank();
    }
    void RefreshLeftRightDisplay(ProfileData pd)
    {
        // Hides the arrow that would step past either end of the unlocked list. When only one tank
        // is unlocked, both arrows are hidden.
        if (pd.TankUnlocked.Count == 1)
        {
            LeftControl.SetActive(false);
            RightControl.SetActive(false);
        }
        else
        {
            int index = pd.TankUnlocked.IndexOf(pd.CurrentTank);
            if (index == 0)
            {
                LeftControl.SetActive(false);
                RightControl.SetActive(true);
                return;
            }
            if (index == pd.TankUnlocked.Count - 1)
            {
                LeftControl.SetActive(true);
                RightControl.SetActive(false);
            }
            else
            {
                LeftControl.SetActive(true);
                RightControl.SetActive(true);
            }
        }
    }

    public void SetUpTankToBuy(GameObject go)
    {
        ProfileData Pd = SaveLoadSystem.LoadProfileData();
        TankInstallerData tdb = go.GetComponent<TankDatabase>().data;
        // Choosing a tank the player already owns in the shop also makes it the current tank. A
        // tank not yet owned is only previewed.
        if (Pd.TankUnlocked.Contains(tdb.VerifyName))
        {
            Pd.CurrentTank = tdb.VerifyName;
            SaveLoadSystem.SaveProfileData(Pd);
        }
        // Every sibling under TankPackParent is hidden first, so only the chosen tank model stays
        // visible.
        for (int i = 0; i < TankPackParent.childCount; i++)
        {
            TankPackParent.GetChild(i).gameObject.SetActive(false);
        }
        go.gameObject.SetActive(true);
        CheckTrialLeft(tdb.VerifyName, TrialUIText, TrialButtonUI);
        ViewingTank = go;
        RefreshShopDisplay(go.GetComponent<TankDatabase>().data);
    }

    void RefreshShopDisplay(TankInstallerData tdb)
    {
        Health.text = tdb.MaxHealth.ToString();
        MaxSpeed.text = tdb.EngineEquip[0].MaxSpeed.ToString() + " km/h";
        ReloadTime.text = tdb.MainGunEquip[0].ReloadTime.ToString() + "s";
        // A non-empty IAP_Button_Name means the tank is sold through a store button. The child
        // with that name is shown, and every other child before or after it is hidden.
        if (tdb.IAP_Button_Name != string.Empty)
        {
            bool get = false;
            for (int i = 0; i < BuyButtonPack.childCount; i++)
            {
                GameObject child = BuyButtonPack.GetChild(i).gameObject;
                if (get)
                {
                    if (child.activeInHierarchy)
                        child.SetActive(false);
                    continue;
                }
                if (child.name == tdb.IAP_Button_Name)
                {
                    get = true;
                    if (!child.activeInHierarchy)
                        child.SetActive(true);

                    // The store button stays visible but cannot be pressed once the tank is owned.
                    if (SaveLoadSystem.LoadProfileData().TankUnlocked.Contains(tdb.VerifyName))
                    {
                        child.GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        child.GetComponent<Button>().interactable = true;
                    }
                    continue;
                }
                if (child.activeInHierarchy)
                    child.SetActive(false);
            }
        }
        else
        {
            // Tanks without a store button use the first child, the coin purchase button. All
            // other children are hidden and the coin price is written to every price label.
            BuyButtonPack.GetChild(0).gameObject.SetActive(true);
            for (int j = 1; j < BuyButtonPack.childCount; j++)
            {
                BuyButtonPack.GetChild(j).gameObject.SetActive(false);
            }
            foreach (Text t in Price)
                t.text = tdb.Display_Price.ToString();
        }

        Damage.text = tdb.MainGunEquip[0].AP_Damage.ToString();

        ProfileData pd = SaveLoadSystem.LoadProfileData();

        // The owned badge is refreshed on every tank, not just the viewed one, so it matches the
        // profile after a purchase.
        for (int i = 0; i < AllTanks.Length; i++)
        {
            TankDatabase td = AllTanks[i].GetComponent<TankDatabase>();
            if (pd.TankUnlocked.Contains(td.data.VerifyName))
            {
                td.OwnedStatus.SetActive(true);
            }
            else
                td.OwnedStatus.SetActive(false);
        }

        // The length comes from the tank's own ability list, so the three UI arrays need at least
        // that many slots.
        int Length = tdb.DisplayData.AbilityAvarta.Length;
        for (int i = 0; i < Length; i++)
        {
            AbilityAvarta[i].texture = tdb.DisplayData.AbilityAvarta[i];
            AbilityName[i].text = tdb.DisplayData.AbilityName[i];
            AbilityDetail[i].text = tdb.DisplayData.AbilityDetail[i];
        }

        ChangeOveralBoard(tdb);


    }
    public void SetUpTheStoreByCurrentTank()
    {
        // Rebuilds the shop for whichever tank models are active, normally the single model left
        // on by SetUpTankToBuy.
        for (int i = 0; i < TankPackParent.childCount; i++)
        {
            if (TankPackParent.GetChild(i).gameObject.activeInHierarchy)
            {
                SetUpTankToBuy(TankPackParent.GetChild(i).gameObject);
            }
        }
    }

    public void CheckTankToBuy()
    {
        ProfileData Pd = SaveLoadSystem.LoadProfileData();
        TankInstallerData tdb = ViewingTank.GetComponent<TankDatabase>().data;
        if (Pd.TankUnlocked.Contains(tdb.VerifyName))
        {
            annoucement.AnnouceOwnedThisTank();
            return;
        }
        annoucement.AnnouceBuyConfirm();

    }

    public void BuyCurrentTank()
    {
        ProfileData Pd = SaveLoadSystem.LoadProfileData();
        TankInstallerData tdb = ViewingTank.GetComponent<TankDatabase>().data;
        // A purchase takes coins only when the tank is not owned and the balance covers
        // Display_Price. For example, 5000 coins and a price of 3500 leaves 1500, and the tank
        // becomes current. The UI is refreshed after either outcome.
        if (!Pd.TankUnlocked.Contains(tdb.VerifyName))
        {
            int Coin = SaveLoadSystem.LoadCoinCollected();
            int Price = tdb.Display_Price;
            if (Coin >= Price)
            {
                Coin -= Price;
                Pd.TankUnlocked.Add(tdb.VerifyName);
                Pd.CurrentTank = tdb.VerifyName;
                ViewingTank.GetComponent<TankDatabase>().OwnedStatus.SetActive(true);
                SaveLoadSystem.SaveCoinCollected(Coin);
                SaveLoadSystem.SaveProfileData(Pd);
            }
            else
            {
                //Thông báo không đủ xu
                annoucement.AnnouceNotEnoughCoins();
            }
        }
        RefreshCoinCollected();
        RefreshLeftRightDisplay(Pd);
        RefreshShopDisplay(tdb);
    }

    public void RefreshCoinCollected()
    {
        string Coin = SaveLoadSystem.LoadCoinCollected().ToString();
        foreach (Text t in this.Coin)
            t.text = Coin;
    }
    public void RefreshSPECAmount()
    {
        string SPE = SaveLoadSystem.LoadSPEC().ToString();
        foreach (Text t in SPEC)
            t.text = SPE;
    }

    public void EnterTutorial()
    {
        // The tutorial's index is stored as the target, and the loader scene is opened.
        SaveLoadSystem.SaveSceneLoadDB(sceneindex.TutorialIndex);
        SceneManager.LoadScene(sceneindex.SceneLoaderIndex);

        ProfileData Pd = SaveLoadSystem.LoadProfileData();
        Pd.FinishTutorial = true;
        SaveLoadSystem.SaveProfileData(Pd);
    }

    public void IgnoreTutorial()
    {
        ProfileData Pd = SaveLoadSystem.LoadProfileData();
        Pd.FinishTutorial = true;
        SaveLoadSystem.SaveProfileData(Pd);
    }

    public void CheckTrialLeft(string tankVerifiedName, Text TrialUIText, Button trialButton)
    {
        // Trial counts are kept per tank under the key "TCT" plus the tank's name. A tank seen for
        // the first time is given one trial.
        if (PlayerPrefs.HasKey("TCT" + tankVerifiedName))/*Tank Current Trial*/
        {
            int a = PlayerPrefs.GetInt("TCT" + tankVerifiedName);
            if (a > 0)
            {
                // TEST_CURRENT_TANK is written only when a trial remains, so EnterTestMode charges
                // the last tank that had trials available.
                PlayerPrefs.SetString("TEST_CURRENT_TANK", tankVerifiedName);
                trialButton.interactable = true;
                TrialUIText.text = string.Format("Trial ({0})", a);
            }
            else
            {
                trialButton.interactable = false;
                TrialUIText.text = "Out of trial!";
            }
        }
        else
        {
            PlayerPrefs.SetString("TEST_CURRENT_TANK", tankVerifiedName);
            PlayerPrefs.SetInt("TCT" + tankVerifiedName, 1);
            TrialUIText.text = string.Format("Trial ({0})", 1);
            trialButton.interactable = true;
        }
    }

    public void TrialButtonClick()
    {
        annoucement.CheckEnterTestMode();
    }
    public void EnterTestMode()
    {
        // Uses up one trial for the stored test tank, then loads test mode through the loader
        // scene.
        int a = PlayerPrefs.GetInt("TCT" + PlayerPrefs.GetString("TEST_CURRENT_TANK"));
        a--;
        PlayerPrefs.SetInt("TCT" + PlayerPrefs.GetString("TEST_CURRENT_TANK"), a);
        SaveLoadSystem.SaveSceneLoadDB(sceneindex.TestModeIndex);
        SceneManager.LoadScene(sceneindex.SceneLoaderIndex);
    }

    public void EnterScene(int index)
    {
        // "AUTO" picks the day variant from hour 6 through hour 17 of local time and the night
        // variant otherwise, so 17:59 is day and 18:00 is night. If the stored value is none of
        // the three, no target is saved, and the loader opens whatever target was saved before.
        string Time = PlayerPrefs.GetString("ARCADE_TIMECONDITION");
        if (Time == "AUTO")
        {
            int CurrentHour = System.DateTime.Now.Hour;
            if (CurrentHour >= 6 && CurrentHour <= 17)
            {
                SaveLoadSystem.SaveSceneLoadDB(sceneindex.DayNightScene[index].Day);
            }
            else
                SaveLoadSystem.SaveSceneLoadDB(sceneindex.DayNightScene[index].Night);
        }
        else
          if (Time == "DAY")
        {
            SaveLoadSystem.SaveSceneLoadDB(sceneindex.DayNightScene[index].Day);
        }
        else
          if (Time == "NIGHT")
        {
            SaveLoadSystem.SaveSceneLoadDB(sceneindex.DayNightScene[index].Night);
        }
        SceneManager.LoadScene(sceneindex.SceneLoaderIndex);
    }

    public void CheckRankAndPromotion()
    {
        // GetInt gives 0 when the key is missing, so a new player starts at rank 0 with no
        // promotion pending.
        int Last_rank = PlayerPrefs.GetInt("LAST_RANK");
        int Max_Point = SaveLoadSystem.LoadMaxpoint();

        // Checks ranks from highest to lowest and takes the first one whose XP requirement the
        // best score meets.
        for (int i = RankingSystem.RankAvartaPack.Length - 1; i >= 0; i--)
        {
            if (Max_Point >= RankingSystem.XPRequire[i])
            {
                RankAvarta.sprite = RankingSystem.RankAvartaPack[i];
                RankName.text = RankingSystem.RankNamePack[i];
                ReloadPerc.text = string.Format("-{0}%", RankingSystem.ReloadTimePercent[i].ToString());
                ManeuverPerc.text = string.Format("+{0}%", RankingSystem.ManeuverPercent[i].ToString());
                ProtectionPerc.text = string.Format("+{0}%", RankingSystem.ProtectionPercent[i].ToString());
                FirepowerPerc.text = string.Format("+{0}%", RankingSystem.FirePowerPercent[i].ToString());
                // Any rank different from the stored one triggers the announcement and is then
                // stored, so each change is announced only once.
                if (i != Last_rank)
                {
                    annoucement.AnnoucePromote(RankingSystem.RankAvartaPack[i], RankingSystem.RankNamePack[i]);
                    PlayerPrefs.SetInt("LAST_RANK", i);
                }

                if (i == RankingSystem.RankAvartaPack.Length - 1)
                {
                    VeteranceProcess.fillAmount = 1;
                }
                else
                    VeteranceProcess.fillAmount = (float)(Max_Point - RankingSystem.XPRequire[i])
                    / (float)(RankingSystem.XPRequire[i + 1] - RankingSystem.XPRequire[i]);

                return;
            }
        }
        // Reached only when the score is below XPRequire[0]. Rank 0 is shown, and the fill
        // measures progress toward XPRequire[1].
        RankAvarta.sprite = RankingSystem.RankAvartaPack[0];
        RankName.text = RankingSystem.RankNamePack[0];
        ReloadPerc.text = string.Format("-{0}%", RankingSystem.ReloadTimePercent[0].ToString());
        ManeuverPerc.text = string.Format("+{0}%", RankingSystem.ManeuverPercent[0].ToString());
        ProtectionPerc.text = string.Format("+{0}%", RankingSystem.ProtectionPercent[0].ToString());
        FirepowerPerc.text = string.Format("+{0}%", RankingSystem.FirePowerPercent[0].ToString());
        VeteranceProcess.fillAmount = (float)Max_Point / (float)RankingSystem.XPRequire[1];
    }

    public void RefreshAchievement()
    {
        // A US number format with a space as the group separator, so "N0" turns 1234567 into "1
        // 234 567".
        NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
        nfi.NumberGroupSeparator = " ";

        ProfileData Pd = SaveLoadSystem.LoadProfileData();
        int Last_rank = PlayerPrefs.GetInt("LAST_RANK");
        Kill.text = Pd.Killed.ToString();
        Death.text = Pd.Death.ToString();
        DCause.text = Pd.DamCause.ToString("N0", nfi);
        DRecieve.text = Pd.DamRecieve.ToString("N0", nfi);
        NumOfBattle.text = Pd.NumOfBattle.ToString();
        if (Pd.ShotMade > 0)
            Accuracy.text = (System.Math.Round((float)Pd.ShotHit / (float)Pd.ShotMade, 2) * 100) + "%";
        else
            Accuracy.text = "0%";
        if (Pd.DamRecieve > 0)
            DCauReciRation.text = System.Math.Round(Pd.DamCause / Pd.DamRecieve, 2).ToString();
        else
            DCauReciRation.text = Pd.DamCause.ToString();

        // Uses the stored rank, so this depends on CheckRankAndPromotion having run first.
        ProfileRankAvarta.sprite = RankingSystem.RankAvartaPack[Last_rank];
        ProfileRankName.text = RankingSystem.RankNamePack[Last_rank];
    }

    public void ChangeOveralBoard(TankInstallerData data)
    {
        // The coroutine is started only once. Later calls just replace the target scores below,
        // and the running loop moves the bars toward them.
        if (!ProcessingOverboard)
            StartCoroutine(OveralBoardChangeProcess(data));
        // Mobility score. For example, a top speed of 60, engine power of 500 and acceleration of
        // 0.05 give 60 + 50 + 50 = 160.
        MPoint = data.EngineEquip[0].MaxSpeed
               + data.EngineEquip[0].EnginePower / 10
               + data.EngineEquip[0].Accelerate * 1000;

        // Protection score: the six armour thicknesses summed, times 5, plus max health.
        PPoint = (data.Thickness_BodyFront
               + data.Thickness_BodySide
               + data.Thickness_BodyRear
               + data.Thickness_TurretFront
               + data.Thickness_TurretSide
               + data.Thickness_TurretRear) * 5
               + data.MaxHealth;

        // Firepower score: damage per reload scaled to a minute, plus penetration. For example,
        // 300 damage with a 6 s reload gives 3000, and 150 penetration makes 3150.
        FPoint = data.MainGunEquip[0].AP_Damage / data.MainGunEquip[0].ReloadTime * 60
               + data.MainGunEquip[0].AP_Pen;
    }

    IEnumerator OveralBoardChangeProcess(TankInstallerData data)
    {
        ProcessingOverboard = true;
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        // Every 0.02 s each bar eases toward its score divided by the matching maximum, so bars
        // glide rather than jump when the tank changes.
        while (ProcessingOverboard)
        {
            for (int i = 0; i < ManueverFill.Length; i++)
            {
                ManueverFill[i].fillAmount = Mathf.Lerp(ManueverFill[i].fillAmount,
                MPoint / MaxManueverPoint, OveralChangeRPF);
            }
            for (int i = 0; i < ManueverFill.Length; i++)
            {
                ProtectionFill[i].fillAmount = Mathf.Lerp(ProtectionFill[i].fillAmount,
                PPoint / MaxProtectionPoint, OveralChangeRPF);
            }
            for (int i = 0; i < ManueverFill.Length; i++)
            {
                FirepowerFill[i].fillAmount = Mathf.Lerp(FirepowerFill[i].fillAmount,
                FPoint / MaxFirepowerPoint, OveralChangeRPF);
            }
            yield return wfs;
        }
    }

    void CalculateOveralNumber()
    {
        TankInstallerData data = new TankInstallerData();
        // Uses the same three formulas as ChangeOveralBoard to find the highest score of each kind
        // across all tanks.
        for (int i = 0; i < AllTanks.Length; i++)
        {
            data = AllTanks[i].GetComponent<TankDatabase>().data;

            float t = 0;

            t = data.MainGunEquip[0].AP_Damage / data.MainGunEquip[0].ReloadTime * 60
                + data.MainGunEquip[0].AP_Pen;
            if (t > MaxFirepowerPoint)
            {
                MaxFirepowerPoint = t;
            }

            t = (data.Thickness_BodyFront
           + data.Thickness_BodySide
           + data.Thickness_BodyRear
           + data.Thickness_TurretFront
           + data.Thickness_TurretSide
           + data.Thickness_TurretRear) * 5
           + data.MaxHealth;
            if (t > MaxProtectionPoint)
            {
                MaxProtectionPoint = t;
            }

            t = data.EngineEquip[0].MaxSpeed
                + data.EngineEquip[0].EnginePower / 10
                + data.EngineEquip[0].Accelerate * 1000;
            if (t > MaxManueverPoint)
            {
                MaxManueverPoint = t;
            }
        }
        // Leaves headroom, so the strongest tank fills about 83% of its bar (1 / 1.2). Calling
        // this again would scale the maxima a second time.
        MaxFirepowerPoint *= 1.2f;
        MaxProtectionPoint *= 1.2f;
        MaxManueverPoint *= 1.2f;
    }
}
