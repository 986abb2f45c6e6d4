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
    }

    /// <summary>The start scene and the loader scene: SaveLoadSystem, SceneLoader with its progress bar.</summary>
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
    }
}
