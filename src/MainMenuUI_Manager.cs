/*
 * Runs the main menu's panels, using Animator bools to slide them in and out and delayed calls to
 * activate or deactivate their objects. Most close paths clear the panel's bool, wait, then
 * disable the panel and set "AllButtonOut" on the main button animator. The arcade flow loads
 * stored difficulty, time of day, map and flags into the detail panel through RefreshArcadeDetail.
 * BattleButtonClick writes those choices back to PlayerPrefs, counts the battle in the saved
 * profile and asks the menu manager to enter the map. Operation and ability panels are filled from
 * data assets by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MainMenuUI_Manager : MonoBehaviour
{
    /// <summary>
    /// Its Nation array is searched by Name to find the ally and enemy flag textures.
    /// </summary>
    public National_Manager nationmanager;
    public Animator NormalButton;
    public Animator ShopAnimator;
    public GameObject GameplayBoard;
    public Transform MainCamera;
    public MainMenu_Manager mainmenumanager;
    public GamplayChoose_Handler_Engine victorypointchoose;
    /// <summary>
    /// Selector value 0 means MEDIUM, 1 HARD and 2 EASY, matching the strings stored under
    /// ARCADE_DIFFICULTY.
    /// </summary>
    public SmoothChoose_Engine arcadedifficulty;
    /// <summary>
    /// Selector value 0 means AUTO, 1 NIGHT and 2 DAY, matching the strings stored under
    /// ARCADE_TIMECONDITION.
    /// </summary>
    public SmoothChoose_Engine arcadetimecondition;
    public GameObject CloseToMapListButton;
    /// <summary>
    /// Shared by both camera coroutines: each sets it on start and also tests it in its loop, so
    /// starting one stops the other.
    /// </summary>
    public bool InFocusing;

    [Header("Battle Option :")]
    public Animator BattleOptionAnimator;
    public Animator ArcadeDetailAnimator;
    public Animator OperationDetailAnimator;
    /// <summary>
    /// Delay used only by the battle option and achievement panels; armory and arcade detail use a
    /// fixed one second.
    /// </summary>
    public float TimeWaitToDisable;
    /// <summary>
    /// Indexed by the map index given to RefreshArcadeDetail, so it needs an entry for every map
    /// button.
    /// </summary>
    public Texture[] MapReviewTexture;
    public RawImage MapReview;
    public RawImage AllyFlag;
    public RawImage EnemyFlag;
    public FocusUI_Engine FocusUI;
    public RectTransform TutorialMapButton;
    public GameObject TutorialAsk;
    public GameObject BattleOption;
    /// <summary>
    /// Set by RefreshArcadeDetail and read by BattleButtonClick, which saves it as CURRENT_MAP and
    /// passes it to EnterScene.
    /// </summary>
    public int CurrentMapIndex;

    [Header("Operation Components: ")]
    public RawImage OperationMap;
    public Text OperationReward;
    public Transform Objective;
    public Image[] Stars;
    /// <summary>
    /// Indexed by RefreshOperationDetail; each entry supplies one operation's map, reward,
    /// objectives and stars.
    /// </summary>
    public OperationDetail_Data[] OperationData;

    [Header("Achievement")]
    public Animator AchievementAni;

    [Header("Knowledge Abilities: ")]
    public Transform AbilitiesLayout;
    public TankDetailDisplay_Data InitiateData;
    public Transform InititateDetailButton;
    /// <summary>
    /// Moved to a chosen ability button by ChangeAbilityFocusLineTo.
    /// </summary>
    public Transform FocusLine;

    public void NormalButtonIn()
    {
        NormalButton.SetBool("AllButtonOut", false);
    }

    public void NormalButtonOut()
    {
        NormalButton.SetBool("AllButtonOut", true);
    }

    /// <summary>
    /// The coroutine lets the main button animation run for one second before the panel appears.
    /// </summary>
    public void CloseAllAndActive(GameObject panel)
    {
        StartCoroutine(WaitForOpening(panel));
    }

    /// <summary>
    /// Panels that close on a delay end here: the panel object is switched off and "AllButtonOut"
    /// is set to true.
    /// </summary>
    public void DeactiveateAndShowAll(GameObject panel)
    {
        panel.SetActive(false);
        NormalButtonOut();
    }

    IEnumerator WaitForOpening(GameObject panel)
    {
        NormalButtonIn();
        yield return new WaitForSeconds(1f);
        panel.SetActive(true);
    }

    /// <summary>
    /// Armory function manage
    /// </summary>
    #region Armory 
    public void OpenArmory()
    {
        ShopAnimator.SetBool("ArmoryOpen", true);
        // Camera.main finds the camera tagged MainCamera; CloseArmory puts its local position back
        // to zero.
        Camera.main.transform.localPosition = new Vector3(-5f, -0.6f, 0.6f);
    }

    public void CloseArmory()
    {
        ShopAnimator.SetBool("ArmoryOpen", false);
        // Invoke by name delays the deactivation one second so the close animation can play, while
        // the camera snaps back at once.
        Invoke("WaitForClosingShop", 1f);
        Camera.main.transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    public void WaitForClosingShop()
    {
        DeactiveateAndShowAll(ShopAnimator.gameObject);
    }
    #endregion

    /// <summary>
    /// Focus functions handler
    /// </summary>
    #region FocusFunction

    IEnumerator FocusCamera()
    {
        // One wait object is reused for every step instead of allocating a new one each loop.
        WaitForSeconds Wfs = new WaitForSeconds(0.02f);
        // At 0.5 units every 0.02 seconds the camera moves about 25 units per second; going from z
        // 0 to 100 takes 200 steps, about four seconds.
        Vector3 Speed = new Vector3(0f, 0f, 0.5f);
        InFocusing = true;
        while (MainCamera.transform.position.z < 100f && InFocusing)
        {
            MainCamera.transform.position += Speed;
            yield return Wfs;
        }
    }

    IEnumerator UnFocusCamera()
    {
        WaitForSeconds Wfs = new WaitForSeconds(0.02f);
        Vector3 Speed = new Vector3(0f, 0f, 0.5f);
        // Clearing the flag ends a running FocusCamera loop, which needs InFocusing true to keep
        // moving.
        InFocusing = false;
        while (MainCamera.transform.position.z > 210f && !InFocusing)
        {
            MainCamera.transform.position -= Speed;
            yield return Wfs;
        }
    }
    #endregion

    /// <summary>
    /// Battle option handle
    /// </summary>
    #region BattleOption

    public void OpenBattleOption()
    {
        BattleOptionAnimator.SetBool("Open", true);

        // The tutorial check runs two seconds after the open animation starts.
        Invoke("CheckTutorial", 2f);
    }

    public void CloseBattleOption()
    {
        BattleOptionAnimator.SetBool("Open", false);
        Invoke("WaitForClosingBattle", TimeWaitToDisable);
    }

    void WaitForClosingBattle()
    {
        DeactiveateAndShowAll(BattleOptionAnimator.gameObject);
    }

    void CheckTutorial()
    {
        // The profile is loaded again on each check; only a profile with FinishTutorial false
        // highlights the tutorial map and shows the prompt.
        ProfileData pf = SaveLoadSystem.LoadProfileData();
        if(!pf.FinishTutorial)
        {
            FocusUI.FocusOn(TutorialMapButton);
            TutorialAsk.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the same tutorial highlight and prompt as CheckTutorial, without checking the profile.
    /// </summary>
    public void GoTutorialVerify()
    {
        FocusUI.FocusOn(TutorialMapButton);
        TutorialAsk.SetActive(true);
    }

    #region Arcade Detail
    /// <summary>
    /// Selectors are loaded from PlayerPrefs before the panel opens; an index outside
    /// MapReviewTexture throws after the panel is already open and before CurrentMapIndex is
    /// stored.
    /// </summary>
    public void RefreshArcadeDetail(int mapindex)
    {
        RefreshDifficulty();
        RefreshTimeCondition();
        CloseToMapListButton.SetActive(true);
        OpenArcadeDetail();
        MapReview.texture = MapReviewTexture[mapindex];
        CurrentMapIndex = mapindex;
        RefreshAllyEnemyFlag();
    }
    public void OpenArcadeDetail()
    {
        ArcadeDetailAnimator.gameObject.SetActive(true);
        ArcadeDetailAnimator.SetBool("Open", true);
        // GetInt returns 0 for a missing key, so the battle options object is shown on the very
        // first open only; the flag set to 1 skips it afterwards.
        if (PlayerPrefs.GetInt("BATTLE_OPTION_FIRST_OPEN") == 0)
        {
            BattleOption.SetActive(true);
            PlayerPrefs.SetInt("BATTLE_OPTION_FIRST_OPEN", 1);
        }
    }

    public void CloseArcadeDetail()
    {
        ArcadeDetailAnimator.SetBool("Open", false);
        Invoke("ArcadeDetailCloseBuffer", 1f);
    }

    void ArcadeDetailCloseBuffer()
    {
        ArcadeDetailAnimator.gameObject.SetActive(false);
    }

    public void BattleButtonClick()
    {
        // The map index and both selections are written to PlayerPrefs before EnterScene is
        // called.
        PlayerPrefs.SetInt("CURRENT_MAP", CurrentMapIndex);
        CheckTimeCondition();
        CheckDifficulty();
        ProfileData pf = SaveLoadSystem.LoadProfileData();
        // The battle count is loaded, incremented and saved back in one step, so each click adds
        // exactly one.
        pf.NumOfBattle++;
        SaveLoadSystem.SaveProfileData(pf);
        mainmenumanager.EnterScene(CurrentMapIndex);
    }

    void RefreshDifficulty()
    {
        // GetString returns an empty string for a missing key, which counts as MEDIUM; any other
        // unknown string leaves the selector value unchanged.
        string storagevalue = PlayerPrefs.GetString("ARCADE_DIFFICULTY");
        if (storagevalue == string.Empty || storagevalue == "MEDIUM")
        {
            arcadedifficulty.Value = 0;
        }
        else if (storagevalue == "HARD")
        {
            arcadedifficulty.Value = 1;
        }
        else if (storagevalue == "EASY")
        {
            arcadedifficulty.Value = 2;
        }
    }

    void RefreshTimeCondition()
    {
        // A missing key gives an empty string and selects AUTO; any other unrecognized string
        // leaves the selector where it was.
        string storagevalue = PlayerPrefs.GetString("ARCADE_TIMECONDITION");
        if (storagevalue == string.Empty || storagevalue == "AUTO")
        {
            arcadetimecondition.Value = 0;
        }
        else if (storagevalue == "NIGHT")
        {
            arcadetimecondition.Value = 1;
        }
        else if (storagevalue == "DAY")
        {
            arcadetimecondition.Value = 2;
        }
    }

    /// <summary>
    /// Inverse of RefreshDifficulty; a selector value outside 0 to 2 writes nothing and keeps the
    /// old stored string.
    /// </summary>
    public void CheckDifficulty()
    {
        if (arcadedifficulty.Value == 0)
        {
            PlayerPrefs.SetString("ARCADE_DIFFICULTY", "MEDIUM");
        }
        else if (arcadedifficulty.Value == 1)
        {
            PlayerPrefs.SetString("ARCADE_DIFFICULTY", "HARD");
        }
        else if (arcadedifficulty.Value == 2)
        {
            PlayerPrefs.SetString("ARCADE_DIFFICULTY", "EASY");
        }
    }

    public void CheckTimeCondition()
    {
        if (arcadetimecondition.Value == 0)
        {
            PlayerPrefs.SetString("ARCADE_TIMECONDITION", "AUTO");
        }
        else if (arcadetimecondition.Value == 1)
        {
            PlayerPrefs.SetString("ARCADE_TIMECONDITION", "NIGHT");
        }
        else if (arcadetimecondition.Value == 2)
        {
            PlayerPrefs.SetString("ARCADE_TIMECONDITION", "DAY");
        }
    }

    /// <summary>
    /// Linear search with break, so the first nation whose Name matches wins; with no match the
    /// flag keeps its previous texture.
    /// </summary>
    public void RefreshAllyEnemyFlag()
    {
        string nationname = PlayerPrefs.GetString("NATION_NAME");
        for (int i = 0; i < nationmanager.Nation.Length; i++)
        {
            if (nationmanager.Nation[i].Name == nationname)
            {
                AllyFlag.texture = nationmanager.Nation[i].Flag;
                break;
            }
        }

        nationname = PlayerPrefs.GetString("NATION_NAME_ENEMY");
        for (int i = 0; i < nationmanager.Nation.Length; i++)
        {
            if (nationmanager.Nation[i].Name == nationname)
            {
                EnemyFlag.texture = nationmanager.Nation[i].Flag;
                break;
            }
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Operation handler
    /// </summary>
    #region General Interface

    public void RefreshOperationDetail(int index)
    {
        // Opens the panel first, then fills it; an index outside OperationData throws partway
        // through.
        OpenOperationDetail();

        OperationMap.texture = OperationData[index].Map;
        OperationReward.text = OperationData[index].Reward.ToString();

        // Each Objective child must carry a Text. Extra children are blanked, and objectives
        // beyond the child count are not shown.
        for (int i = 0; i < Objective.childCount; i++)
        {
            if (i < OperationData[index].Objective.Length)
            {
                Objective.GetChild(i).GetComponent<Text>().text = OperationData[index].Objective[i];
            }
            else
            {
                Objective.GetChild(i).GetComponent<Text>().text = string.Empty;
            }
        }

        // Both stars share RGB 0.2; the three-argument Color has alpha 1, so the only difference
        // is 0.2 versus full opacity.
        Color BlurStar = new Color(0.2f, 0.2f, 0.2f, 0.2f);
        Color UnBlurStar = new Color(0.2f, 0.2f, 0.2f);
        // With stars set to 2 and three images, images 0 and 1 are opaque and image 2 is faint.
        for (int i = 0; i < Stars.Length; i++)
        {
            if (i < OperationData[index].stars)
            {
                Stars[i].color = UnBlurStar;
            }
            else
            {
                Stars[i].color = BlurStar;
            }
        }
    }

    public void OpenOperationDetail()
    {
        OperationDetailAnimator.gameObject.SetActive(true);
        OperationDetailAnimator.SetBool("Open", true);
    }

    public void CloseOperationDetail()
    {
        // Only the animator bool is cleared here; the panel object stays active.
        OperationDetailAnimator.SetBool("Open", false);
    }
    #endregion

    /// <summary>
    /// Achievement handle
    /// </summary>
    #region Achievement
    public void OpenAchievement()
    {
        AchievementAni.SetBool("Open", true);
    }

    public void CloseAchievement()
    {
        AchievementAni.SetBool("Open", false);
        Invoke("WaitForClosingAchievement", TimeWaitToDisable);
    }

    void WaitForClosingAchievement()
    {
        DeactiveateAndShowAll(AchievementAni.gameObject);
    }
    #endregion

    /// <summary>
    /// Others function
    /// </summary>
    #region Others
    public void ExitClick()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }
    #endregion

    /// <summary>
    /// Knowledge function manage
    /// </summary>
    #region Knowledge 
    public void CheckInitiateData()
    {
        // activeInHierarchy is also false when a parent is inactive, so the default ability data
        // is shown whenever the layout is not visible.
        if (!AbilitiesLayout.gameObject.activeInHierarchy)
        {
            AbilitiesLayout.gameObject.SetActive(true);
            DisplayAbilityDetail(InitiateData);
            ChangeAbilityFocusLineTo(InititateDetailButton);
        }
    }

    public void DisplayAbilityDetail(TankDetailDisplay_Data data)
    {
        // Filling stops at the first child index past AbilityAvarta's length, leaving later
        // children as they were; AbilityName and AbilityDetail use the same index and need as many
        // entries.
        for (int i = 0; i < AbilitiesLayout.childCount; i++)
        {
            if (i < data.AbilityAvarta.Length)
            {
                Transform Child = AbilitiesLayout.GetChild(i);
                // Within each child, the last child holds the RawImage avatar, the second-to-last
                // the name Text and the third-to-last the detail Text.
                Child.GetChild(Child.childCount - 1).GetComponent<RawImage>().texture = data.AbilityAvarta[i];
                Child.GetChild(Child.childCount - 2).GetComponent<Text>().text = data.AbilityName[i];
                Child.GetChild(Child.childCount - 3).GetComponent<Text>().text = data.AbilityDetail[i];
            }
            else
            {
                break;
            }
        }
    }

    public void ChangeAbilityFocusLineTo(Transform parent)
    {
        // The line is parented to the target to zero its position, then returned to its old
        // parent; setting parent keeps world position, so it stays on the target.
        Transform parenttransform = FocusLine.parent;
        FocusLine.parent = parent;
        FocusLine.localPosition = Vector3.zero;
        FocusLine.parent = parenttransform;
        // Being first among its siblings, the line is drawn behind the buttons.
        FocusLine.SetAsFirstSibling();
        if (!FocusLine.gameObject.activeInHierarchy)
        {
            FocusLine.gameObject.SetActive(true);
        }
    }
    #endregion
}
