using System;
using System.Linq;
using UnityEngine;
using Xunit;

// A tap fires for a coin from a magazine of four; hits and kills pay; misses are counted; a
// beginner out of coins gets 50 once.
public class ShootingTests
{
    static GameHarness Player(Action<UserModel> change = null)
    {
        var game = new GameHarness();
        game.SavePlayer(u => { u.level = 2; u.coin = 40; u.unlockMonsters = "1"; change?.Invoke(u); });
        game.Boot();
        game.Run("wait 1");
        return game;
    }

    static int Loaded() =>
        Enumerable.Range(1, 4).Count(i => EngineHost.FindPath("ui_reload/btn" + i).GetComponent<UIStateToggleBtn>().StateNum == 1);

    static int Count(string container, string name) =>
        GameObject.Find(container).transform.Cast<Transform>().Count(t => t.name == name && t.gameObject.activeInHierarchy);

    static int Coins() => GameObject.Find("container_coin").transform.childCount;

    // Waits for a monster of that id on the belt and returns its path.
    static string Monster(GameHarness game, int id)
    {
        string name = "monster_" + id + "(Clone)";
        for (int i = 0; i < 20 && Count("container_monster", name) == 0; i++) game.Run("wait 0.5");
        return "container_monster/" + name;
    }

    [Fact]
    public void ATapFiresForACoinFromAMagazineOfFourThatReloads()
    {
        using var game = Player();
        Assert.Equal(4, Loaded());
        for (int i = 0; i < 6; i++) game.Run("tap 512 300", "wait 0.1");
        Assert.Equal((36, 4), (Global.UserData.coin, Global.UserData.totalBullet));
        Assert.Equal(0, Loaded());

        game.Run("wait 4.5");
        Assert.Equal(4, Loaded());
        game.Run("tap 512 300");
        Assert.Equal(35, Global.UserData.coin);
    }

    [Fact]
    public void HitsPayACoinAndKillsPaySilverCoinsFullPointsAndASpinFromSlotMonsters()
    {
        // Monster 4: two hits, no slot; monster 1: one hit, a slot spin.
        using var game = Player(u => u.unlockMonsters = "4");
        string bear = Monster(game, 4);
        game.Run("tap 512 300", "contact bullet " + bear);
        Assert.Equal((1, 0), (Count("container_coin", "coin"), Count("container_coin", "coin_sliver")));
        Assert.Equal(0, Global.UserData.fullPoints);

        game.Run("wait 0.2", "tap 512 300", "contact bullet " + bear, "wait 0.5");
        Assert.Equal((2, 4), (Count("container_coin", "coin"), Count("container_coin", "coin_sliver")));
        Assert.Equal(5, Global.UserData.fullPoints);
        Assert.Null(EngineHost.FindPath("Model/slot/pCube2/SlotAnimation(Clone)"));

        // A kill may turn a board coin into a special one: count them all (1 hit coin, 3 silver).
        GameObject.Find("arena").GetComponent<Arena>().availableMonster = "1";
        string frog = Monster(game, 1);
        game.Run("wait 0.2", "tap 512 300", "contact bullet " + frog, "wait 0.5");
        Assert.Equal(6 + 1 + 3, Coins());
        Assert.Equal(5 + 2, Global.UserData.fullPoints);
        Assert.NotNull(EngineHost.FindPath("Model/slot/pCube2/SlotAnimation(Clone)"));
    }

    [Fact]
    public void MissesAreCountedAndAHitEndsTheRun()
    {
        using var game = Player();
        game.Run("tap 512 300", "contact bullet arena/arena_back", "wait 0.1", "tap 512 300", "contact bullet arena/arena_back");
        Assert.Equal((2, 2), (Global.UserData.currentMissBullet, Global.UserData.totalMissBullet));

        game.Run("wait 0.1", "tap 512 300", "contact bullet " + Monster(game, 1));
        Assert.Equal((0, 2), (Global.UserData.currentMissBullet, Global.UserData.totalMissBullet));
    }

    [Fact]
    public void ABeginnerOutOfCoinsGetsFiftyOnceWithItsAlert()
    {
        using var game = Player(u => u.coin = 0);
        game.Run("tap 512 300");
        Assert.Equal((50, 1), (Global.UserData.coin, Global.UserData.newerHelp));
        Assert.Equal("金币用光啦！我们赠送你额外的50个金币！祝你好运！", EngineHost.FindPath("Model/ui_alert/content/txt").GetComponent<SpriteText>().Text);
        Assert.Equal("+50", EngineHost.FindPath("ui_top/coin_anim").GetComponent<SpriteText>().Text);

        // The open alert blocks shots; closed, a shot costs a coin.
        game.Run("wait 0.2", "tap 512 300");
        Assert.Equal(50, Global.UserData.coin);
        game.Run("click ui_alert/content/close", "wait 0.5", "tap 512 300");
        Assert.Equal(49, Global.UserData.coin);

        // Out of coins again: no second help, the empty-purse animation instead.
        Global.UserData.coin = 0;
        game.Run("wait 0.2", "tap 512 300");
        Assert.Equal(0, Global.UserData.coin);
        Assert.NotNull(EngineHost.FindPath("ui_top/content/coin_mid"));
        Assert.NotNull(EngineHost.FindPath("ui_top/content/coin_anim_x"));

        // Above the help level a first-time player gets no help either.
        Global.UserData.newerHelp = 0;
        Global.UserData.level = Config.MAX_NEWER_HELP_LEVEL + 1;
        game.Run("wait 0.2", "tap 512 300");
        Assert.Equal(0, Global.UserData.coin);
    }
}
