/*
 * Asset holding build indices for menu, loader, tutorial, start and test scenes, plus per-map
 * day/night entries.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Scene Index")]
public class SceneIndex : ScriptableObject
{
    public int MainmenuIndexDay;
    public int MainmenuIndexNight;
    public int SceneLoaderIndex;
    public int TutorialIndex;
    public int StartGameSceneIndex;
    public int TestModeIndex;

    public MapDayNightIndex[] DayNightScene;
}
