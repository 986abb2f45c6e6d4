/*
 * Handles the end of a match: victory, defeat, a one-time respawn offer, a slow-motion death
 * sequence, reward calculation and saving, and scene changes through a loader scene. A
 * non-tutorial defeat through LooseTheGame(bool) runs SlowmoDestroy and then CheckRemainingProc.
 * The first time, that shows the respawn board. The next time, or on refusal, it goes through
 * RespawnDenied and LooseProcess to SaveAndShowEverything. GameEnded is shared by the end paths
 * and guards against running them twice. Time.timeScale is changed here and restored by
 * StopSlowMo.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public partial class GamePlay_Manager : MonoBehaviour
{
    /// <summary>
    /// Assigned in OnEnable, so whichever manager was enabled last is the one other code reaches.
    /// </summary>
    public static GamePlay_Manager Instance;

    [Header("World Components: ")]
    public Amunation_Manager amunation;
    public Transform Player;
    public AnnouceSystem_Engine AnnouceSystem;

    public GameObject MainCanvas;
    public GameObject StatBoard;
    public GameObject SceneCurtain;
    public GameObject Menu;
    public GameObject Victory;
    public GameObject Defeated;
    public GameObject GameEndBoard;

    public Tutorial_Engine tutorial;
    [SerializeField] private bool isTutorial;

    [Header("UI")]
    [Space()]
    public Text Coins_Destruction;
    public Text Coins_Collect;
    public Text Coins_Bonus;
    public Text Coins_Repair;
    public Text ShotsText;
    public Text HitsText;
    public Text DamDealText;
    public Text DamRecText;
    public Text DestroyedText;
    public Text AssistText;
    public Text AccuracyText;
    public Text EffectiveText;
    public Text CoinCollectedText;
    public Text PointCollectedText;

    public GameObject RespawnCheckBoard;
    public Image RespawnCheckTime;
    public GameObject NoInternet;
    public GameObject NoAdAvailable;

    [Header("Processing Extension: ")]
    public SceneIndex sceneindex;

    [HideInInspector] public bool EnemySpawnDone = true;
    /// <summary>
    /// Position and rotation handed to the player's RespawnProc whenever a respawn is accepted.
    /// </summary>
    [HideInInspector] public Vector3 InitiatePosition, InitiateEuler;
    private int currentgroup;
    private int currentAllygroup;

    /// <summary>
    /// Set once a match end has begun; WinTheGame, both LooseTheGame overloads and RespawnDenied
    /// return early once it is true.
    /// </summary>
    public bool GameEnded = false;
    /// <summary>
    /// When true, SaveAndShowEverything writes nothing to storage and shows zero rewards.
    /// </summary>
    public bool TestMode = false;
    /// <summary>
    /// The first loss through CheckRemainingProc sets this and offers a respawn; any later loss
    /// goes straight to defeat.
    /// </summary>
    private bool secondchance_used = false;
    /// <summary>
    /// Set by a coin-paid respawn; SaveAndShowEverything then takes 30 off the repair coins.
    /// </summary>
    private bool UseCoinRespawned = false;

    private void OnEnable()
    {
        this.amunation.ClearAll();
        GamePlay_Manager.Instance = this;
    }

    public void WinTheGame()
    {
        if (GameEnded) return;
        GameEnded = true;
        StatBoard.SetActive(true);
        MainCanvas.SetActive(false);
        Menu.SetActive(false);
        Victory.SetActive(true);
        Defeated.SetActive(false);
        SaveAndShowEverything(true);
    }

    private bool InSlowMotion = false;

    public void LooseTheGame(bool ByDestroyed)
    {
        if (GameEnded) return;
        // The tutorial never ends on a loss: the player is respawned at once, no coin charge, and
        // GameEnded stays false.
        if (isTutorial)
        {
            RespawnAccepted(false);
            return;
        }
        MainCanvas.SetActive(false);
        // GameEnded is not set here, so the match stays open during the slow motion and the
        // respawn offer.
        StartCoroutine(SlowmoDestroy());
    }

    private IEnumerator SlowmoDestroy()
    {
        Menu.SetActive(false);
        // Speed ramps up from slow: scale 0.1 held for 1.0 s, then 0.2 for 0.9 s, and so on.
        // Realtime waits are needed because scaled time is being slowed.
        for (float i = 0.1f; i < 1f; i += 0.1f)
        {
            PerformSlowMo(i);
            yield return new WaitForSecondsRealtime(1.1f - i);
        }
        StopSlowMo();
        CheckRemainingProc();
    }

    public void ShowAds2()
    {
        // Looked up by name each call; if no such object exists, nothing happens. The ad manager
        // gets a reference to this manager before the video with code 4 is requested.
        var obj = GameObject.Find("Adsmanager");
        if (obj)
        {
            var secondmanager = obj.GetComponent<AdverManager>();
            secondmanager.gpmanager = this;
            secondmanager.ShowRewardedVideo(4);
        }
    }

    public void ShowAds()
    {
        var obj = GameObject.Find("Adsmanager");
        if (obj)
        {
            // Same as ShowAds2 except the rewarded video is requested with code 2.
            var secondmanager = obj.GetComponent<AdverManager>();
            secondmanager.gpmanager = this;
            secondmanager.ShowRewardedVideo(2);
        }
    }

    public void RespawnAccepted(bool UseCoin)
    {
        Menu.SetActive(true);
        if (UseCoin) UseCoinRespawned = true;
        RespawnCheckBoard.SetActive(false);
        var data = Player.GetComponent<TankData>();
        // The coroutine is started on the TankData component, so it runs on the player's object
        // instead of on this manager.
        data.StartCoroutine(data.RespawnProc(InitiatePosition, InitiateEuler));
    }

    /// <summary>
    /// Parameterless form, so Invoke in RespawnAcceptedByAds can call it by name.
    /// </summary>
    public void RespawnAccepted()
    {
        RespawnAccepted(false);
    }

    public void RespawnAcceptedByAds()
    {
        RespawnCheckBoard.SetActive(false);
        // Invoke uses scaled time, so the 0.5 s delay stretches if the game is in slow motion.
        Invoke("RespawnAccepted", 0.5f);
    }

    public void RespawnDenied()
    {
        if (GameEnded) return;
        RespawnCheckBoard.SetActive(false);
        GameEnded = true;
        StartCoroutine(LooseProcess());
    }

    public void LooseTheGame()
    {
        if (GameEnded) return;

        GameEnded = true;
        MainCanvas.SetActive(false);
        Menu.SetActive(false);
        StatBoard.SetActive(true);
        Defeated.SetActive(true);
        Victory.SetActive(false);
        SaveAndShowEverything(false);
    }

    public void ProcessAndBackToMainMenu()
    {
        StartCoroutine(EndProcess());
    }

    public void SaveAndShowEverything(bool win)
    {
        GameEndBoard.SetActive(true);

        // The stored coin balance; this match's rewards are added to it and saved.
        int CoinCollected = SaveLoadSystem.LoadCoinCollected();
        // The match's points are added to the stored total, so MaxPoint accumulates across
        // matches.
        int MaxPoint = SaveLoadSystem.LoadMaxpoint() + CombatRecord_System.GetPoint();
        ProfileData profile = SaveLoadSystem.LoadProfileData();
        profile.DamCause += CombatRecord_System.GetDamdeal();
        profile.DamRecieve += CombatRecord_System.GetDamrecieve();
        profile.Killed += CombatRecord_System.GetDestroyed();
        profile.ShotMade += CombatRecord_System.GetShotMake();
        profile.ShotHit += CombatRecord_System.GetShotHit();

        int destroyedcount = CombatRecord_System.GetDestroyed();
        int assistcount = CombatRecord_System.GetAssist();
        int shotscount = CombatRecord_System.GetShotMake();
        int hitscount = CombatRecord_System.GetShotHit();
        float damdeal = CombatRecord_System.GetDamdeal();
        float damrecieve = CombatRecord_System.GetDamrecieve();

        // Example: 3 destroyed, 1 assist, 4000 damage gives 4000/1500 ≈ 2.67, rounded to 3 (damage
        // term kept in 1..50). Then 6+1+3 = 10, with the result kept in 3..50.
        int FromDestruction = Mathf.Clamp((destroyedcount * 2) + assistcount + Mathf.Clamp(Mathf.RoundToInt(damdeal / 1500f), 1, 50), 3, 50);
        int FromBonus = 0;

        int FromCollectible = CombatRecord_System.GetCoinCollected();
        int FromRepair = CombatRecord_System.GetCoinRepair();

        // Bonus only on a win: 20% of destruction coins on Medium and 50% on Hard, rounded (10
        // becomes 2 or 5). Other difficulties get none.
        if (win)
        {
            if (CombatManager_System.Difficulty == GameplayDifficulty.Medium)
            {
                FromBonus += Mathf.RoundToInt(FromDestruction * 0.20f);
            }
            else if (CombatManager_System.Difficulty == GameplayDifficulty.Hard)
            {
                FromBonus += Mathf.RoundToInt(FromDestruction * 0.50f);
            }
        }

        if (UseCoinRespawned)
        {
            // Can make FromRepair negative, which then lowers the saved balance.
            FromRepair = FromRepair - 30;
        }

        // Collectible coins are not part of this saved sum; they appear only in the displayed
        // total below.
        CoinCollected = CoinCollected + FromDestruction + FromBonus + FromRepair;
        if (!win) profile.Death++;
        if (!TestMode)
        {
            SaveLoadSystem.SaveProfileData(profile);
            SaveLoadSystem.SaveCoinCollected(CoinCollected);
            SaveLoadSystem.SaveMaxPoint(MaxPoint);
        }

        DestroyedText.text = destroyedcount.ToString();
        AssistText.text = assistcount.ToString();
        DamDealText.text = damdeal.ToString();
        DamRecText.text = damrecieve.ToString();
        HitsText.text = hitscount.ToString();
        ShotsText.text = shotscount.ToString();
        Coins_Repair.text = FromRepair.ToString();

        AccuracyText.text = CombatRecord_System.GetAccuracy().ToString() + "%";
        EffectiveText.text = CombatRecord_System.GetEffective().ToString() + "%";

        if (!TestMode)
        {
            Coins_Destruction.text = "+" + FromDestruction.ToString();
            Coins_Repair.text = FromRepair.ToString();
            Coins_Bonus.text = "+" + FromBonus.ToString();

            int TotalCoinCollected = FromDestruction + FromCollectible + FromBonus + FromRepair;
            // A total of zero or less is shown without a plus sign and in red.
            if (TotalCoinCollected > 0) CoinCollectedText.text = "+" + TotalCoinCollected.ToString();
            else
            {
                CoinCollectedText.text = TotalCoinCollected.ToString();
                CoinCollectedText.color = new Color(1f, 0f, 0f);
            }

            PointCollectedText.text = "+" + CombatRecord_System.GetPoint().ToString();
        }
        else
        {
            Coins_Destruction.text = "+0";
            Coins_Repair.text = "-0";
            Coins_Bonus.text = "+0";
            CoinCollectedText.text = "+0";
            PointCollectedText.text = "+0";
        }
    }

    private void CheckRemainingProc()
    {
        if (secondchance_used)
        {
            RespawnDenied();
        }
        else
        {
            secondchance_used = true;
            RespawnCheckBoard.SetActive(true);
        }
    }

    private IEnumerator EndProcess()
    {
        SceneCurtain.GetComponent<FadeOutBlack>().IsFadeOut = false;
        SceneCurtain.SetActive(true);
        // Local hours 6 through 17 inclusive pick the day menu; for example 17:59 is day and 18:00
        // is night.
        int time = System.DateTime.Now.Hour;
        if (time >= 6 && time <= 17)
        {
            SaveLoadSystem.SaveSceneLoadDB(sceneindex.MainmenuIndexDay);
        }
        else
        {
            SaveLoadSystem.SaveSceneLoadDB(sceneindex.MainmenuIndexNight);
        }
        // WaitForSeconds uses scaled time, so the 2 s wait for the curtain lasts longer if the
        // game is slowed.
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene(sceneindex.SceneLoaderIndex);
    }

    public void RestartTheGame()
    {
        StartCoroutine(RestartProcess());
    }

    public void QuitTheGame()
    {
        // Same day/night choice as EndProcess, but the scene loads at once without the curtain.
        int time = System.DateTime.Now.Hour;
        if (time >= 6 && time <= 17)
        {
            SaveLoadSystem.SaveSceneLoadDB(sceneindex.MainmenuIndexDay);
        }
        else
        {
            SaveLoadSystem.SaveSceneLoadDB(sceneindex.MainmenuIndexNight);
        }
        SceneManager.LoadScene(sceneindex.SceneLoaderIndex);
    }

    private IEnumerator RestartProcess()
    {
        SceneCurtain.GetComponent<FadeOutBlack>().IsFadeOut = false;
        SceneCurtain.SetActive(true);
        // Stores the current scene's build index before the loader scene is opened, so the same
        // level is the one recorded for loading.
        SaveLoadSystem.SaveSceneLoadDB(SceneManager.GetActiveScene().buildIndex);
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene(sceneindex.SceneLoaderIndex);
    }

    private IEnumerator LooseProcess()
    {
        // Reached after StopSlowMo, so this second runs at normal speed.
        yield return new WaitForSeconds(1f);
        StatBoard.SetActive(true);
        Defeated.SetActive(true);
        Victory.SetActive(false);
        SaveAndShowEverything(false);
    }

    private void PerformSlowMo(float timescale)
    {
        Time.timeScale = timescale;
        // The physics step is scaled with the time scale, from 0.02 at full speed; at 0.1 the step
        // is 0.002, so physics keeps the same number of steps per real second.
        Time.fixedDeltaTime = timescale * 0.02f;
    }

    private void StopSlowMo()
    {
        InSlowMotion = false;
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
    }

    public void SmoothResume()
    {
        StartCoroutine(SmoothResumeProcess());
    }

    private IEnumerator SmoothResumeProcess()
    {
        // Holds the game at a tenth of normal speed for 3 real seconds, then restores full speed
        // in one jump.
        PerformSlowMo(0.1f);
        yield return new WaitForSecondsRealtime(3f);
        StopSlowMo();
    }

}
