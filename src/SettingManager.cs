/*
 * Backs the settings and profile panels. It keeps a SettingDatabase and ProfileData loaded through
 * SaveLoadSystem, copies their values into the graphics, control, profile and audio widgets, and
 * writes widget changes back into them. Changes stay in memory until SaveSetting writes both;
 * OnDisable writes the settings alone. The Setup methods reload from storage, which drops unsaved
 * edits. ApplyChange passes the stored sensitivity to the touch controls when they are assigned.
 */
using UnityEngine;
using UnityEngine.UI;


public class SettingManager : MonoBehaviour
{
    [SerializeField]
    private National_Manager nationmanager;
    private SettingDatabase settingdb;
    [SerializeField]
    private Dropdown QualityChoose;
    [SerializeField]
    private Slider ControlSensitive;
    [SerializeField]
    private Text SensitiveValue;
    [SerializeField]
    private Image TouchControl;
    [SerializeField]
    private Image GravityControl;
    [SerializeField]
    private TouchScreenControl_Engine tse;

    [SerializeField]
    private RawImage NationFlag;
    [SerializeField]
    private InputField Nickname;
    [SerializeField]
    private Toggle Music;

    ProfileData pd;

    private void OnEnable()
    {
        pd = SaveLoadSystem.LoadProfileData();
        settingdb = SaveLoadSystem.LoadSetting();
        ApplyChange();
    }
    private void OnDisable()
    {
        // Closing the panel saves settingdb but not the profile; nickname changes need
        // SaveSetting.
        SaveLoadSystem.SaveSetting(settingdb);
        ApplyChange();
    }
    public void SaveSetting()
    {
        SaveLoadSystem.SaveSetting(settingdb);
        SaveLoadSystem.SaveProfileData(pd);
    }
    public void CancelCurrentSetting()
    {
        // Resets the in-memory settings to the stored ones; the widgets keep showing the edited
        // values until a Setup method runs again.
        settingdb = SaveLoadSystem.LoadSetting();
    }
    public void SetupGraphicSetting()
    {
        settingdb = SaveLoadSystem.LoadSetting();
        // The dropdown index is the QualitySave value cast to int; a stored value outside these
        // four leaves the dropdown unchanged.
        if (settingdb.Quality == QualitySave.Automatic)
        {
            QualityChoose.value = (int)QualitySave.Automatic;
        }
        else if (settingdb.Quality == QualitySave.Low)
        {
            QualityChoose.value = (int)QualitySave.Low;
        }
        else if (settingdb.Quality == QualitySave.Medium)
        {
            QualityChoose.value = (int)QualitySave.Medium;
        }
        else if (settingdb.Quality == QualitySave.High)
        {
            QualityChoose.value = (int)QualitySave.High;
        }
    }
    public void DefaultGraphic()
    {
        // Takes the defaults from a fresh SettingDatabase and changes only the dropdown, not
        // settingdb.
        SettingDatabase sdb = new SettingDatabase();
        if (sdb.Quality == QualitySave.Automatic)
        {
            QualityChoose.value = (int)QualitySave.Automatic;
        }
        else if (sdb.Quality == QualitySave.Low)
        {
            QualityChoose.value = (int)QualitySave.Low;
        }
        else if (sdb.Quality == QualitySave.Medium)
        {
            QualityChoose.value = (int)QualitySave.Medium;
        }
        else if (sdb.Quality == QualitySave.High)
        {
            QualityChoose.value = (int)QualitySave.High;
        }
    }
    public void ChangeGraphicQuality()
    {
        if (QualityChoose.value == (int)QualitySave.Automatic)
        {
            settingdb.Quality = QualitySave.Automatic;
        }
        else if (QualityChoose.value == (int)QualitySave.Low)
        {
            settingdb.Quality = QualitySave.Low;
        }
        else if (QualityChoose.value == (int)QualitySave.Medium)
        {
            settingdb.Quality = QualitySave.Medium;
        }
        else if (QualityChoose.value == (int)QualitySave.High)
        {
            settingdb.Quality = QualitySave.High;
        }
    }

    public void SetupControlSetting()
    {
        // ControlType 0 is touch and 1 is gravity; the chosen button is drawn fully opaque and the
        // other at 45% alpha.
        if (settingdb.ControlType == 0)
        {
            TouchControl.color = new Color(1, 1, 1, 1);
            GravityControl.color = new Color(1, 1, 1, 0.45f);
        }
        else if (settingdb.ControlType == 1)
        {
            TouchControl.color = new Color(1, 1, 1, 0.45f);
            GravityControl.color = new Color(1, 1, 1, 1);
        }
        // Stored sensitivity is the slider value divided by 10000, so 0.005 shows as 50 on the
        // slider and 50% in the label.
        ControlSensitive.value = settingdb.Controlsensitive * 10000;
        SensitiveValue.text = string.Format("{0}%",Mathf.RoundToInt(ControlSensitive.value));
    }
    public void ChangeControlToTouch()
    {
        TouchControl.color = new Color(1, 1, 1, 1);
        GravityControl.color = new Color(1, 1, 1, 0.45f);
        settingdb.ControlType = 0;
    }
    public void ChangeControlToGravity()
    {
        GravityControl.color = new Color(1, 1, 1, 1);
        TouchControl.color = new Color(1, 1, 1, 0.45f);
        settingdb.ControlType = 1;
    }
    public void ChangeControlSensitive()
    {
        settingdb.Controlsensitive = ControlSensitive.value / 10000;
        SensitiveValue.text = string.Format("{0}%", Mathf.RoundToInt(ControlSensitive.value));
    }
    public void DefaultControl()
    {
        SettingDatabase sdb = new SettingDatabase();
        if (sdb.ControlType == 0)
        {
            TouchControl.color = new Color(1, 1, 1, 1);
            GravityControl.color = new Color(1, 1, 1, 0.45f);
        }
        else if (sdb.ControlType == 1)
        {
            TouchControl.color = new Color(1, 1, 1, 0.45f);
            GravityControl.color = new Color(1, 1, 1, 1);
        }
        // Only the control type goes into settingdb here; the default sensitivity is written to
        // the slider.
        settingdb.ControlType = sdb.ControlType;
        ControlSensitive.value = sdb.Controlsensitive * 10000;
    }
    
    public void SetupProfile()
    {
        settingdb = SaveLoadSystem.LoadSetting();
        pd = SaveLoadSystem.LoadProfileData();
 
        RefreshNationFlag();
        Nickname.text = pd.NickName;
    }
    public void RefreshNationFlag()
    {
        // Does a linear search for the NATION_NAME saved by the nation chooser. With no match, the
        // flag keeps its previous texture; with duplicates, the first match wins.
        string CurrentNation = PlayerPrefs.GetString("NATION_NAME");
        for (int i = 0; i < nationmanager.Nation.Length; i++)
        {
            if (nationmanager.Nation[i].Name == CurrentNation)
            {
                NationFlag.texture = nationmanager.Nation[i].Flag;
                break;
            }
        }
    }
    public void ChangeNickname()
    {
        // Edits only the in-memory profile; SaveSetting stores it.
        pd.NickName = Nickname.text;
    }
    public void SetupAudio()
    {
        settingdb = SaveLoadSystem.LoadSetting();
        if(settingdb.Music == true)
        {
            Music.isOn = true;
        }
        else
        {
            Music.isOn = false;
        }
    }
    public void ChangeMusicState()
    {
        if(Music.isOn == true)
        {
            settingdb.Music = true;
        }
        else
        {
            settingdb.Music = false;
        }
    }
    public void ApplyChange()
    {
        // tse may be unassigned; Unity's object test skips the sensitivity update then.
        if (tse)
        {
            tse.ResetSensitive(settingdb.Controlsensitive);
        }
    }
    public void SetUpAndApplySetting()
    {
        settingdb = SaveLoadSystem.LoadSetting();
        ApplyChange();
    }
}
