using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StrikeTests
{
    static void Click(Player player, string name) { Assert.Equal("", player.Run("click " + name)); }

    /// <summary>The M1A1's trial battle (standing enemy targets 150 to 250 ahead of the player), once the banner is done.</summary>
    static Player TestBattle(string name)
    {
        var player = Run.Start(name);
        PlayerPrefs.SetString("NATION_NAME", "USA");
        player.Wait(1f);
        Click(player, "Store");
        player.Wait(1f);
        Click(player, "Trial");
        Click(player, "ConfirmTestMode");
        player.Wait(10f);
        return player;
    }

    static TankData Tank(string name) { return GameObject.Find(name).GetComponentInChildren<TankData>(); }

    /// <summary>An AI tank of that side standing (and holding fire) where it is put.</summary>
    static TankData Standing(string side, Vector3 position)
    {
        var t = Assets.Standing(side + "Standing", null, side, position);
        t.MainBody.GetComponent<AI_Weapon_Engine>().ViewDistance = 0;
        t.gameObject.SetActive(true);
        return t.MainBody.GetComponent<TankData>();
    }

    [Fact]
    public void HEBarrageFallsWhereTheAimStickPutsItAndHurtsTheEnemyThere()
    {
        var player = TestBattle("strike-barrage");
        TankData me = Tank("PlayerTank"), near = Tank("TestTarget0(Clone)"), there = Tank("TestTarget1(Clone)");
        float nearHealth = near.Health, thereHealth = there.Health;

        Assert.Equal("", player.Run("drag BarrageAim 0 50"));
        Assert.InRange(GameObject.Find("FocusPoint").transform.position.z, -5f, 5f);
        Assert.Equal("", player.Run("drag BarrageAim 0 100"));
        Assert.InRange(GameObject.Find("FocusPoint").transform.position.z, 95f, 105f);
        Click(player, "HEBarrageButton");
        player.Wait(8f);

        Assert.True(there.Health < thereHealth);
        Assert.Equal(nearHealth, near.Health);
        Assert.Equal(me.MaxHealth, me.Health);
    }

    /// <summary>The phosphoric areas of the next battle come from a pool of their own: the scene change empties the pool of
    /// the areas that went with the first battle (in Unity, reading one of those throws), and an area whose burning is over
    /// is used again.</summary>
    [Fact]
    public void PhosphoricAreaIsPooledAgainInTheNextBattle()
    {
        var player = TestBattle("strike-phosphoric");
        Click(player, "PhosphoricDropButton");
        player.Wait(4f);
        Assert.NotNull(GameObject.Find("PhosphoricArea(Clone)"));

        SaveLoadSystem.SaveSceneLoadDB(Scenes.Maps[0, 0]);
        SceneManager.LoadScene(Scenes.Loader);
        player.Wait(1f);
        Run.Until(player, () => GamePlay_Manager.Instance.MainCanvas.activeSelf, 8f);
        Click(player, "PhosphoricDropButton");
        player.Wait(4f);
        var area = GameObject.Find("PhosphoricArea(Clone)");
        area.SetActive(false);   // as at the end of its burning
        Assets.Amunation.CreatePhosphoricArea(Vector3.zero, 60, 15, 8);
        Assert.Same(area, GameObject.Find("PhosphoricArea(Clone)"));
    }

    /// <summary>A burning area (an incendiary shell's) goes on hurting the tank in it every second after a smoke grenade
    /// falls into it.</summary>
    [Fact]
    public void BurningAreaGoesOnHurtingAfterAGrenadeFallsIn()
    {
        var player = TestBattle("strike-burning");
        var enemy = Tank("TestTarget0(Clone)");
        var at = enemy.transform.position - Vector3.up;
        Assets.Amunation.CreateIncendinaryArea(at, 2, 3);
        player.Wait(1.5f);
        Assets.Amunation.ThrowSmokeGrenade(at + Vector3.up * 3, Vector3.zero);
        player.Wait(2f);
        float health = enemy.Health;
        player.Wait(2f);
        Assert.True(enemy.Health < health);
    }

    [Fact]
    public void TomahawksStrikeTheEnemyTheCameraLooksAt()
    {
        var player = TestBattle("strike-tomahawk");
        var there = Tank("TestTarget1(Clone)");
        there.transform.position = new Vector3(0, Assets.TankHeight, 66);
        float health = there.Health;
        // Raising the view from the ground just in front to the enemy 166 ahead.
        for (int i = 0; i < 6; i++) { player.Run("drag TouchScreen 0 2"); player.Wait(0.5f); }

        Click(player, "TomahawkButton");
        Assert.InRange(Vector3.Distance(GameObject.Find("Tomahawk").transform.position, there.transform.position), 0f, 6f);
        player.Wait(7f);
        Assert.True(there.Health < health);
    }

    [Fact]
    public void MineSparesThePlayerAndHurtsOthersLessTheFartherTheyAre()
    {
        var player = TestBattle("strike-mine");
        var me = Tank("PlayerTank");
        Assets.Amunation.Mine.transform.Find("MineCore").GetComponent<Mine_Engine>().LifeTime = 4;   // 60 in the battle
        Click(player, "MineButton");
        player.Wait(1f);
        // The mine lies 5 behind the player at ground level, (0, 0, -105); the player's hull touches it.
        var ally = Standing("ally", new Vector3(-6, Assets.TankHeight, -105));
        var enemy = Tank("TestTarget0(Clone)");
        float allyHealth = ally.Health, enemyHealth = enemy.Health;
        player.Wait(1f);
        Assert.Equal(allyHealth, ally.Health);

        enemy.transform.position = new Vector3(3, Assets.TankHeight, -105);
        player.Wait(0.5f);
        // 300 × (1 − distance / 8): the enemy that drove on it 3.16 away, the ally 6.08 away.
        Assert.Equal(enemyHealth - 300 * (1 - Mathf.Sqrt(10) / 8), enemy.Health, 1);
        Assert.Equal(allyHealth - 300 * (1 - Mathf.Sqrt(37) / 8), ally.Health, 1);
        Assert.Equal(me.MaxHealth, me.Health);
        Assert.Null(GameObject.Find("MineCore"));

        // The blown mine's time runs out where the ally still stands: nothing blows again.
        allyHealth = ally.Health;
        player.Wait(2f);
        Assert.Equal(allyHealth, ally.Health);
    }

    [Fact]
    public void EmpHitsOnlyTheEnemiesAroundThePlayer()
    {
        var player = TestBattle("strike-emp");
        var me = Tank("PlayerTank");
        var ally = Standing("ally", new Vector3(20, Assets.TankHeight, -100));
        TankData enemy = Tank("TestTarget0(Clone)"), far = Tank("TestTarget1(Clone)");
        player.Wait(1f);
        enemy.transform.position = new Vector3(-20, Assets.TankHeight, -60);
        float allyHealth = ally.Health, enemyHealth = enemy.Health, farHealth = far.Health;

        Click(player, "EMPButton");
        player.Wait(3f);
        Assert.Equal(enemyHealth - 150, enemy.Health);
        Assert.Equal(farHealth, far.Health);
        Assert.Equal(allyHealth, ally.Health);
        Assert.Equal(me.MaxHealth, me.Health);
    }

    [Fact]
    public void ZeroingArtilleryHoldsItsButtonUntilItsTimeIsUp()
    {
        var player = TestBattle("strike-zeroing");
        Click(player, "ZeroingArtilleryButton");
        var support = GameObject.Find("ZeroingArtillery");
        var cd = GameObject.Find("ZeroingArtilleryButton").GetComponent<Ability_countdown>();
        var at = support.transform.position;
        var enemy = Tank("TestTarget0(Clone)");
        enemy.transform.position = at + new Vector3(10, Assets.TankHeight, 0);
        player.Wait(1f);
        Assert.Equal(Ability_countdown.WeaponState.Processing, cd.state);
        Assert.InRange(cd.CountdownImage.fillAmount, 0.8f, 0.95f);

        player.Run("drag TouchScreen 0 5");
        Click(player, "ZeroingArtilleryButton");
        Assert.Equal(at, support.transform.position);
        // Its 12 s run in 0.05 s steps of whole frames.
        player.Wait(14f);
        Assert.Equal(Ability_countdown.WeaponState.Prepared, cd.state);
        Assert.False(support.activeSelf);

        // Called again, it fires once more at the enemy that it fired at before.
        float health = enemy.Health;
        Assert.True(health < enemy.MaxHealth);
        Click(player, "ZeroingArtilleryButton");
        player.Wait(8f);
        Assert.True(enemy.Health < health);
    }
}
