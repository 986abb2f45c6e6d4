// The game's data assets (ScriptableObjects) in their plainest form; art is blank.
using UnityEngine;

public static partial class Assets
{
    /// <summary>
    /// The scene indices that Reset builds; no other code here assigns it, so it stays null until
    /// Reset has run.
    /// </summary>
    public static SceneIndex SceneIndex { get; private set; }

    /// <summary>
    /// Builds every asset again from the start: the scene index first, then the menu assets, then
    /// the battle assets, each call replacing the objects of the last one.
    /// </summary>
    public static void Reset()
    {
        SceneIndex = ScriptableObject.CreateInstance<SceneIndex>();
        SceneIndex.StartGameSceneIndex = Scenes.StartGame;
        SceneIndex.SceneLoaderIndex = Scenes.Loader;
        SceneIndex.MainmenuIndexDay = Scenes.MenuDay;
        SceneIndex.MainmenuIndexNight = Scenes.MenuNight;
        SceneIndex.TutorialIndex = Scenes.Tutorial;
        SceneIndex.TestModeIndex = Scenes.TestMode;
        // One entry per row of Scenes.Maps: column 0 holds the day scene and column 1 the night
        // scene.
        SceneIndex.DayNightScene = new MapDayNightIndex[Scenes.Maps.GetLength(0)];
        for (int i = 0; i < SceneIndex.DayNightScene.Length; i++)
            SceneIndex.DayNightScene[i] = new MapDayNightIndex { Day = Scenes.Maps[i, 0], Night = Scenes.Maps[i, 1] };
        MenuAssets();
        BattleAssets();
    }
}
