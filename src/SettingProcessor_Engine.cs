/*
 * Loads the saved settings on Awake, or whenever the static ApplySetting is called, and applies
 * them. Low, Medium and High map to quality levels 1, 2 and 3. Automatic leaves the current level
 * unchanged. The music flag is copied into Music_Processor.IsOn.
 */
using UnityEngine;

public class SettingProcessor_Engine : MonoBehaviour
{
	private void Awake()
	{
        ApplySetting();
    }

	public static void ApplySetting()
	{
        var saved = SaveLoadSystem.LoadSetting();
        if (saved.Quality != QualitySave.Automatic)
        {
            if (saved.Quality == QualitySave.Low)
            {
                QualitySettings.SetQualityLevel(1);
            }
            else if (saved.Quality == QualitySave.Medium)
            {
                QualitySettings.SetQualityLevel(2);
            }
            else if (saved.Quality == QualitySave.High)
            {
                QualitySettings.SetQualityLevel(3);
            }
        }
        Music_Processor.IsOn = saved.Music;
    }
}
