/*
 * Builds the list of nations from National_Manager and stores the player's or the enemy's choice
 * in PlayerPrefs. Start fills the list and slides it into view. Each list item forwards its clicks
 * to ChooseThisNation with its own transform, and the sibling index of that transform maps back to
 * a nation. OpenForEnemyFlag decides which key the choice is saved under. SetActiveForEnemyFlag
 * sets the flag before showing the panel, and OnDisable clears it, so an opening without that call
 * records the player's nation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NationChoose_Engine : MonoBehaviour
{
    public National_Manager nationmanager;
    public MainMenuUI_Manager uimanager;
    public Transform NationContent;
    public GameObject NationItem;
    public StartUpBoard_Engine startupboard;
    public MainMenu_Manager mainmanumanager;
    public SettingManager settingmanager;
    public RectTransform Content;
    public GameObject NationConfirmBoard;
    public Text ConfirmNationText;
    public RawImage NationFlag;
    private bool OpenForEnemyFlag;

    public bool IgnoreNationCheck;
    void Start()
    {
        InstallNational();
        StartCoroutine(TransitionEffect());
    }
    private void OnDisable()
    {
        OpenForEnemyFlag = false;
    }
    /// <summary>
    /// Child 0 is the item already in the list and is reused; the others are cloned from
    /// NationItem.
    /// </summary>
    public void InstallNational()
    {
        // Items are added in Nation order after the reused first child, so sibling index i matches
        // Nation[i]. This needs Nation to be non-empty and each item to have the name Text at
        // child 0 and the flag RawImage at child 1.
        Transform cur = NationContent.GetChild(0);
        cur.GetChild(0).GetComponent<Text>().text = nationmanager.Nation[0].Name;
        cur.GetChild(1).GetComponent<RawImage>().texture = nationmanager.Nation[0].Flag;
        for (int i = 1; i < nationmanager.Nation.Length; i++)
        {
            cur = Instantiate(NationItem, NationContent).transform;
            cur.GetChild(0).GetComponent<Text>().text = nationmanager.Nation[i].Name;
            cur.GetChild(1).GetComponent<RawImage>().texture = nationmanager.Nation[i].Flag;
        }
    }
    public void ChooseThisNation(Transform nation)
    {
        int index = nation.GetSiblingIndex();
        var flag = nationmanager.Nation[index].Flag;
        NationFlag.texture = flag;
        // Sizes the preview to the texture's pixel dimensions, so a 256x128 flag gives a 256x128
        // rect.
        NationFlag.GetComponent<RectTransform>().sizeDelta = new Vector2(flag.width, flag.height);
        if (!OpenForEnemyFlag)
        {
            // With IgnoreNationCheck set, the panel closes at once instead of asking for
            // confirmation. The nation is saved right away in both cases.
            if (!IgnoreNationCheck)
            {
                NationConfirmBoard.SetActive(true);
                ConfirmNationText.text = string.Format("You're from {0}?",nationmanager.Nation[index].Name);
            }
            else
            {
                gameObject.SetActive(false);
            }
            PlayerPrefs.SetString("NATION_NAME", nationmanager.Nation[index].Name);
            settingmanager.RefreshNationFlag();
            mainmanumanager.InstallFlag();
        }
        else
        {
            PlayerPrefs.SetString("NATION_NAME_ENEMY", nationmanager.Nation[index].Name);
            gameObject.SetActive(false);
        }
        // uimanager may be unassigned; Unity's object test skips the refresh then.
        if (uimanager)
        {
            uimanager.RefreshAllyEnemyFlag();
        }
    }
    IEnumerator TransitionEffect()
    {
        // Starts 5000 units to the left and moves 200 per 0.02 s of real time. It reaches 0 after
        // 25 steps, about half a second, whatever Time.timeScale is.
        Content.anchoredPosition = new Vector2(-5000, Content.anchoredPosition.y);
        var wfs = new WaitForSecondsRealtime(0.02f);
        while (Content.anchoredPosition.x < 0)
        {
            Content.anchoredPosition += Vector2.right * 200;
            yield return wfs;
        }
        Content.anchoredPosition = new Vector2(0, Content.anchoredPosition.y);
    }
    public void SetActiveForEnemyFlag()
    {
        OpenForEnemyFlag = true;
        gameObject.SetActive(true);
    }
}
