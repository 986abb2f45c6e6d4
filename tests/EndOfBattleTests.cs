/*
 * Plays whole battles to check how they end: the slow-motion death with one ad-paid respawn, the
 * defeat screen with its coin and profile saves, the coin sums on victory, the pause interstitial,
 * and resume, quit and restart. Each test starts a scene with CaptureVictoryTests.Battle or
 * Run.Map0, advances time with Wait, and presses buttons by name with Run, where an empty result
 * means the click went through. It then reads shown Text, saved data and the active scene index.
 * Each wait is timed to land just before or after a timed change the test observes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EndOfBattleTests
{
    /// <summary>
    /// GameObject.Find skips inactive objects, so this throws unless the named object is present
    /// and active; tests use it only where the text must be showing.
    /// </summary>
    static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>A hit that destroys the player's tank.</summary>
    static void FatalHit(TankData td) { td.TakeDamage(td.Health + 1, Vector3.forward); }

    [Fact]
    public void DeathOffersOneRespawnTheAdRespawnsThenDefeatIsSavedAndTheMenuFollows()
    {
        // The later check of 1003 coins after a +3 defeat shows this battle starts with 1000 saved
        // coins.
        var player = CaptureVictoryTests.Battle("end-of-battle", 500, "MEDIUM");
        player.Wait(4.5f);   // after "BATTLE !"
        var gm = GamePlay_Manager.Instance;
        var td = gm.Player.GetComponent<TankData>();
        var start = td.transform.position;
        // Moves the tank 20 units on x and z, so the later return to the start position proves the
        // respawn moved it.
        td.transform.position += new Vector3(20, 0, 20);
        FatalHit(td);
        player.Wait(0.1f);
        // A tenth of a second after the fatal hit, time runs below half speed and the main canvas
        // is hidden.
        Assert.True(Time.timeScale < 0.5f);
        Assert.Null(GameObject.Find("MainCanvas"));
        // About 2.3 seconds after the hit the slow motion has ended and the respawn ad can be
        // clicked.
        player.Wait(2.2f);
        Assert.Equal(1f, Time.timeScale);
        // The ad respawns the tank at its start position with full health, brings the canvas back
        // and restarts the battle music.
        Assert.Equal("", player.Run("click RespawnAd"));
        player.Wait(1f);
        Assert.Equal(start, td.transform.position);
        Assert.Equal(td.MaxHealth, td.Health);
        Assert.NotNull(GameObject.Find("MainCanvas"));
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.Equal("Battle 1", music.clip.name);
        Assert.True(music.isPlaying);

        // The second death offers no respawn: the board never appears and the defeat screen shows
        // within 3.5 seconds.
        FatalHit(td);
        player.Wait(3.5f);
        Assert.Null(GameObject.Find("RespawnBoard"));
        Assert.Equal("Defeated", Shown("Defeated"));
        Assert.Equal("+3", Shown("CoinsCollected"));
        // The defeat adds its 3 coins to the saved 1000 and counts one death in the profile.
        Assert.Equal(1003, SaveLoadSystem.LoadCoinCollected());
        Assert.Equal(1f, SaveLoadSystem.LoadProfileData().Death);
        // Jumping the playhead to the clip's end lets the test watch the track switch without
        // waiting out the track.
        music.time = music.clip.length;   // the battle track plays to its end
        player.Wait(2f);
        Assert.Equal("Victory", music.clip.name);

        Assert.Equal("", player.Run("click BackToMenu"));
        // 1.9 seconds after BackToMenu the curtain is almost opaque; 1.5 seconds later the day or
        // night menu is active and shows the saved coins.
        player.Wait(1.9f);
        Assert.InRange(GameObject.Find("Curtain").GetComponent<Image>().color.a, 0.9f, 1f);
        player.Wait(1.5f);
        Assert.Contains(SceneManager.GetActiveScene().buildIndex, new[] { Scenes.MenuDay, Scenes.MenuNight });
        Assert.Equal("1003", Shown("Coin"));
    }

    /// <summary>The player's wreck leaves the allies' list: killed by the spawn, the ad's respawn still comes there; killed
    /// on a point all but ours, the wreck does not take it.</summary>
    [Fact]
    public void ADeadPlayersTankNeitherBlocksItsOwnRespawnNorCaptures()
    {
        var player = Run.Map0("dead-player");
        var gm = GamePlay_Manager.Instance;
        var td = gm.Player.GetComponent<TankData>();
        var start = td.transform.position;
        td.transform.position += new Vector3(2, 0, 2);   // a few metres on from the spawn
        FatalHit(td);
        // 2.3 seconds covers the death slow motion, after which the respawn ad can be clicked.
        player.Wait(2.3f);
        Assert.Equal("", player.Run("click RespawnAd"));
        player.Wait(1f);
        // The wreck lay only a few metres from the spawn, yet the respawn still lands exactly on
        // the start position.
        Assert.Equal(start, td.transform.position);
        Assert.True(gm.MainCanvas.activeSelf);
        // Away from the base, the respawned tank takes plain damage (its repair ended with its first life), and turned
        // over it takes one upside-down hit a check (the check of its first life is gone).
        td.transform.position += new Vector3(0, 0, -Mathf.Sign(start.z) * 150);
        // The move above goes 150 units along z, away from the side the spawn lies on, taking the
        // tank out of its base area before the hits.
        player.Wait(0.5f);
        td.TakeDamage(100, Vector3.forward);
        // No reduction applies: 100 damage takes exactly 100 health.
        Assert.Equal(td.MaxHealth - 100, td.Health);
        var upright = td.transform.rotation;
        // Turns the tank upside down by applying a 180-degree turn about x on top of its upright
        // rotation.
        td.transform.rotation = Quaternion.Euler(180, 0, 0) * upright;
        player.Wait(2.1f);
        // After 2.1 seconds upside down the tank has lost one tenth of its maximum once; for a
        // maximum of 1200 that is 1200 × 0.9 − 100 = 980, compared to one decimal place.
        Assert.Equal(td.MaxHealth * 0.9f - 100, td.Health, 1);
        td.transform.rotation = upright;

        var pointB = Object.FindObjectOfType<VictoryPoint_Manager>().World_Capture_Point[1];
        td.transform.position = new Vector3(pointB.transform.position.x, start.y, pointB.transform.position.z);
        // Sets the point one step short of full, so any capture progress from the wreck would
        // complete it.
        pointB.CurrentPoint = pointB.MaxPoint - 1;
        FatalHit(td);
        player.Wait(3.5f);
        // State None after 3.5 seconds shows the dead tank added no capture progress.
        Assert.Equal(CapturePointState.None, pointB.state);
    }

    [Fact]
    public void VictoryCoinsAddTheDifficultyBonusAndACoinRespawnCostsThirty()
    {
        var player = CaptureVictoryTests.Battle("victory-coins", 500, "HARD");
        player.Wait(4.5f);
        var gm = GamePlay_Manager.Instance;
        // Two kills, an assist and 4500 damage: 4 + 1 + 3 = 8 coins from destruction.
        CombatRecord_System.AddDestroyed();
        CombatRecord_System.AddDestroyed();
        CombatRecord_System.AddAssist();
        CombatRecord_System.AddDamageDeal(4500);
        // Accepting a coin respawn charges 30 at the end of the battle, shown as the repair cost.
        gm.RespawnAccepted(true);
        gm.WinTheGame();
        Assert.Equal("+8", Shown("CoinsDestruction"));
        // A Hard win adds 4 bonus coins.
        Assert.Equal("+4", Shown("CoinsBonus"));
        Assert.Equal("-30", Shown("CoinsRepair"));
        // 8 + 4 − 30 = −18, so the saved coins fall from 1000 to 982.
        Assert.Equal("-18", Shown("CoinsCollected"));
        Assert.Equal(982, SaveLoadSystem.LoadCoinCollected());

        // Each tuple sets difficulty and result: Medium wins give +2, Easy wins +0, and a Hard
        // loss gets no bonus.
        foreach (var (difficulty, win, bonus) in new[] { (GameplayDifficulty.Medium, true, "+2"), (GameplayDifficulty.Easy, true, "+0"), (GameplayDifficulty.Hard, false, "+0") })
        {
            CombatManager_System.Difficulty = difficulty;
            // SaveAndShowEverything redraws the end screen for the set difficulty and result
            // without another battle.
            gm.SaveAndShowEverything(win);
            Assert.Equal(bonus, Shown("CoinsBonus"));
        }
    }

    [Fact]
    public void AfterThePauseInterstitialClosesANewOneIsLoadedForTheNextPause()
    {
        var player = Run.Map0("pause-interstitial");
        var handler = Object.FindObjectOfType<AdmobVideo_Handler>();
        // The interstitial field is private, so reflection is used to read the ad object itself.
        var interstitial = typeof(AdmobVideo_Handler).GetField("interstitial", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.Equal("", player.Run("click PauseButton"));
        Assert.Equal("", player.Run("click Resume"));
        // After Resume the field holds an ad that reports loaded, ready for the next pause.
        Assert.True(((GoogleMobileAds.Api.InterstitialAd)interstitial.GetValue(handler)).IsLoaded());
    }

    [Fact]
    public void PauseResumesOrQuitsAndRestartBeginsTheRecordsAgain()
    {
        var player = CaptureVictoryTests.Battle("pause-restart", 500, "MEDIUM");
        player.Wait(4.5f);
        Assert.Equal("", player.Run("click PauseButton"));
        // Pause stops time almost completely.
        Assert.True(Time.timeScale < 0.001f);
        Assert.Equal("", player.Run("click Resume"));
        Assert.Equal(1f, Time.timeScale);
        // One recorded shot gives the restart something to clear.
        CombatRecord_System.AddShot();
        player.Run("click PauseButton");
        // Quitting from the pause menu ends the battle as a defeat.
        Assert.Equal("", player.Run("click QuitBattle"));
        Assert.Equal("Defeated", Shown("Defeated"));

        Assert.Equal("", player.Run("click Restart"));
        // 2.05 seconds after Restart the loader scene is active.
        player.Wait(2.05f);
        Assert.Equal(Scenes.Loader, SceneManager.GetActiveScene().buildIndex);
        CombatRecord_System.AddDamageDeal(250);   // a hit recorded after the old battle's last pop-up check
        player.Wait(1f);
        // A second later the first map is loaded, the shot counter is back at zero and PenUI is
        // hidden, so the damage recorded in between did not reach the new battle.
        Assert.Equal(Scenes.Maps[0, 0], SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, CombatRecord_System.GetShotMake());
        Assert.False(Object.FindObjectOfType<CombatRecord_System>().PenUI.activeSelf);
    }
}
