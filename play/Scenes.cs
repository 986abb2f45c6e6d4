// The game's scenes by build index, as the SceneIndex asset lists them; each registered set-up builds in code what the
// scene file would hold.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    public const int StartGame = 0, Loader = 1, MenuDay = 2, MenuNight = 3, Tutorial = 4, TestMode = 5, Mission1 = 10;
    /// <summary>Battle maps by day and night, in the order that the menu's map choice uses.</summary>
    public static readonly int[,] Maps = { { 6, 7 }, { 8, 9 }, { Mission1, Mission1 } };

    public static void Register()
    {
        Assets.Reset();
        SceneManager.RegisterScene(StartGame, "StartGame", () => LoaderScene(true));
        SceneManager.RegisterScene(Loader, "SceneLoader", () => LoaderScene(false));
        SceneManager.RegisterScene(MenuDay, "MainMenuDay", MainMenu);
        SceneManager.RegisterScene(MenuNight, "MainMenuNight", MainMenu);
        SceneManager.RegisterScene(Tutorial, "Tutorial", TutorialScene);
        SceneManager.RegisterScene(TestMode, "TestMode", () => Battle(false, true));
        SceneManager.RegisterScene(Maps[0, 0], "Map0Day", () => Battle(false, false));
        SceneManager.RegisterScene(Maps[0, 1], "Map0Night", () => Battle(true, false));
        SceneManager.RegisterScene(Maps[1, 0], "Map1Day", () => Battle(false, false));
        SceneManager.RegisterScene(Maps[1, 1], "Map1Night", () => Battle(true, false));
        SceneManager.RegisterScene(Mission1, "Mission1", MissionScene);
    }

    /// <summary>The start scene and the loader scene: SaveLoadSystem, SceneLoader with its progress bar; the start scene's Adsmanager.</summary>
    static void LoaderScene(bool isStart)
    {
        var system = Build.Obj("SaveLoadSystem");
        system.AddComponent<SaveLoadSystem>();
        var canvas = Build.Ui("Canvas");
        var loader = Build.Obj("SceneLoader").AddComponent<SceneLoader>();
        loader.progressbar = Build.Add<Slider>("ProgressBar", canvas.transform);
        loader.TapToContinue = Build.Text("TapToContinue", canvas.transform, "Tap to continue").gameObject;
        loader.TapToContinue.SetActive(false);
        loader.LoadingIcon = Build.Ui("LoadingIcon", canvas.transform).transform;
        loader.IsInGameStartScene = isStart;
        loader.Sindex = Assets.SceneIndex;
        if (!isStart) return;

        // The start scene also holds the ads manager, which keeps itself across scenes (AdverManager.Start), with its board.
        var ads = Build.Obj("Adsmanager").AddComponent<AdverManager>();
        ads.Coinperad = 25;
        ads.SPECperad = 5;
        var noAds = Build.Ui("NoAdsAvailableBoard", Build.Ui("AdsCanvas", ads.transform).transform, false);
        Build.Text("NoAdsAvailableNote", noAds.transform, "No ads available, try again later");
        Build.Button("CloseNoAds", noAds.transform, () => noAds.SetActive(false));
        ads.NoAdsAvailableBoard = noAds;
    }
}
