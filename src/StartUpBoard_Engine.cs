/*
 * Runs the first-start flow of the main menu. It seeds default PlayerPrefs and skips straight to
 * the menu when a nation is already saved; otherwise it asks for a nickname, then a nation.
 * ConfirmStartUpInfor stores the nickname in the profile, shows the waiting objects and destroys
 * the board.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartUpBoard_Engine : MonoBehaviour
{
    public InputField NickName;
    public GameObject NicknameLine;
    public GameObject ChooseNationBoard;
    public GameObject NationConfirmBoard;
    public MainMenu_Manager mainmenumanager;
    public GameObject[] ObjectWaitForStartup;
    public Text ConfirmNationText;

    void Start()
    {
        CheckProfileStatus();
    }
    public void CheckProfileStatus()
    {
        // GetInt returns 0 for a missing key, so both a fresh install and a zero balance get 500.
        if (PlayerPrefs.GetInt("TACTICAL_POINT") == 0)
        {
            PlayerPrefs.SetInt("TACTICAL_POINT", 500);
        }
        if (PlayerPrefs.GetString("NATION_NAME_ENEMY") == string.Empty)
        {
            PlayerPrefs.SetString("NATION_NAME_ENEMY", "random");
        }
        // A saved nation marks setup as done; NationChoose_Engine stores that value.
        if(PlayerPrefs.GetString("NATION_NAME") != string.Empty)
        {
            gameObject.SetActive(false);
            foreach(GameObject go in ObjectWaitForStartup)
            {
                go.SetActive(true);
            }
        }
        else
        {
            NicknameLine.SetActive(true);
            NickName.Select();
        }
    }
    public void MoveToNationChoose()
    {
        NicknameLine.SetActive(false);
        ChooseNationBoard.SetActive(true);
    }
    public void ConfirmStartUpInfor()
    {
        ProfileData pd = SaveLoadSystem.LoadProfileData();
        pd.NickName = NickName.text;
        SaveLoadSystem.SaveProfileData(pd);
        foreach (GameObject go in ObjectWaitForStartup)
        {
            go.SetActive(true);
        }
        Destroy(gameObject);
    }
}
