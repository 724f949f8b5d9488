/*
 * Drives a booted game through scripted commands (move, wait, tap, click) to check how the pusher
 * board settles coins and cards, how xp leads to a level-up with its timed rewards, and what the
 * periodic save keeps. Each test builds a level-2 player with 40 coins through Player and seeds
 * board coins and cards. It then pushes objects past the front or the sides. Finally it reads
 * Global.UserData, the children of container_coin and container_item, and the save file under the
 * harness data directory. Game state is global, so each assertion depends on the Run steps before
 * it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The pusher (wins, losses, level up), save and restore, and notices.
public class PusherTests
{
    /// <summary>
    /// Writes a save of the base player, letting the caller add to or override fields first. It
    /// then boots and runs one second so the board and GUI exist before the test acts. The caller
    /// disposes the returned harness.
    /// </summary>
    static GameHarness Player(Action<UserModel> change)
    {
        var game = new GameHarness();
        game.SavePlayer(u => { u.level = 2; u.coin = 40; u.unlockMonsters = "1"; change(u); });
        game.Boot();
        game.Run("wait 1");
        return game;
    }

    /// <summary>
    /// A board coin at horizontal position x; y 1.1 and z -3 put it on the pusher surface, the same
    /// spot the cards use.
    /// </summary>
    static PusherCoinModel Coin(double x) => new PusherCoinModel { p_x = x, p_y = 1.1, p_z = -3 };

    /// <summary>
    /// A card with an item id at x; r_y and r_z give the lying orientation the board restores.
    /// </summary>
    static PusherItemModel Card(int id, double x) => new PusherItemModel { id = id, p_x = x, p_y = 1.1, p_z = -3, r_y = 180, r_z = 270 };

    /// <summary>
    /// childCount counts every child, active or not.
    /// </summary>
    static int Count(string container) => GameObject.Find(container).transform.childCount;

    /// <summary>
    /// The game writes its save here and loads from here. Tests read it raw to see whether a save
    /// has happened yet.
    /// </summary>
    static string SaveFile(GameHarness game) => Path.Combine(game.DataDir, "user", "data.json");

    [Fact]
    public void CoinsAndCardsOffTheFrontAreWonAndOffTheSidesLost()
    {
        using var game = Player(u =>
        {
            u.userPusherCoins.AddRange(new[] { Coin(0), Coin(1) });
            u.userPusherItems.AddRange(new[] { Card(3000, 0), Card(3000, 0.5), Card(3001, 1) });
        });
        // Moving a coin to z -6 drops it off the front (won), and to x 2 off a side (lost). The
        // waits let the triggers fire. Trace: 40 + 1 won = 41 coins, 1 xp, 1 earned, 1 lost.
        game.Run("move container_coin/coin 0 -1 -6", "wait 0.3", "move container_coin/coin 2 -1 -3", "wait 0.3");
        var user = Global.UserData;
        Assert.Equal((41, 1, 1, 1), (user.coin, user.xp, user.earnCoins, user.loseCoins));

        // The two 3000 cards won stack into one userItems entry of count 2, while the 3001 card
        // moved to x -2 falls off the side.
        game.Run("move container_item/3000(Clone) 0 -1 -6", "wait 0.2", "move container_item/3000(Clone) 0 -1 -6",
            "wait 0.2", "move container_item/3001(Clone) -2 -1 -3", "wait 0.2");
        var card = Assert.Single(user.userItems);
        Assert.Equal((3000, 2), (card.itemId, card.count));
        Assert.Equal((2, 1), (user.earnItems, user.loseItems));

        // An xp coin gives xp only.
        EngineHost.FindPath("Model/pusher").GetComponent<Pusher>().CreateSpecialCoin(7003, 1);
        // Coins stay at 41 while xp goes from 1 to 6, so the 7003 coin added 5 xp and no coin.
        game.Run("wait 0.2", "move container_coin/coin_7003(Clone) 0 -1 -6", "wait 0.3");
        Assert.Equal((41, 6), (user.coin, user.xp));
    }

    [Fact]
    public void LevelUpGivesWallTimeCoinsAndAMonsterWhosePopupPausesTheGameAndThenNotices()
    {
        using var game = Player(u =>
        {
            // At level 3 with 89 xp, the one won coin tips the player over: level 4, xp reset to
            // 0, coins 41.
            u.level = 3; u.xp = 89; u.unlockMonsters = "1,2,4";
            u.userPusherCoins.Add(Coin(0));
        });
        game.Run("move container_coin/coin 0 -1 -6", "wait 0.3");
        Assert.Equal((4, 0, 41), (Global.UserData.level, Global.UserData.xp, Global.UserData.coin));
        Assert.NotNull(EngineHost.FindPath("Model/level_up"));

        // The rewards arrive in time order: wall time by 2.5 s, then 30 coins on the board by 7.5
        // s.
        game.Run("wait 2.5");
        Assert.True(Global.UserData.leftWallTime > 0);
        game.Run("wait 5");
        Assert.Equal(30, Count("container_coin"));

        // At 9 s: monster 3 with its codex popup; the game waits, and so do the notices.
        game.Run("wait 2");
        Assert.Equal("1,2,4,3", Global.UserData.unlockMonsters);
        Assert.Equal("蘑菇怪", EngineHost.FindPath("ui_codex_pop(Clone)/content/name").GetComponent<SpriteText>().Text);
        Assert.Equal(GameState.State.GamePause, Global.GameState);
        // A tap while paused fires nothing, so the coins stay at 41.
        game.Run("tap 512 300");
        Assert.Equal(41, Global.UserData.coin);
        Assert.Null(GameObject.Find("ui_notify(Clone)"));
        // The file still starts like the text written before boot, so no save has replaced it yet.
        Assert.StartsWith("{", File.ReadAllText(SaveFile(game)));

        // The popup takes a click after 1 s; then the check's notice, then the monster's.
        game.Run("wait 0.5", "click ui_codex_pop(Clone)/content/bg", "wait 1.2");
        Assert.Equal(GameState.State.GameStart, Global.GameState);
        Assert.Null(GameObject.Find("ui_codex_pop(Clone)"));
        Assert.Equal("解锁怪兽：蘑菇怪", GameObject.Find("ui_notify(Clone)").GetComponent<SpriteText>().Text);
        Assert.True(Appears("ui_notify_monster(Clone)/pic/3(Clone)", 4));

        // The level-up's own save, 14 s after it.
        game.Run("wait 2");
        // Reloads from disk, so these values come from the file that the level-up's save wrote,
        // not from memory.
        UnityFactory.LoadData();
        Assert.Equal((4, "1,2,4,3"), (Global.UserData.level, Global.UserData.unlockMonsters));
    }

    /// <summary>
    /// Steps up to seconds*30 frames and returns as soon as the path exists. For 4 s that is 120
    /// checks, the first before any step.
    /// </summary>
    static bool Appears(string path, float seconds)
    {
        for (int frame = 0; frame < seconds * 30; frame++)
        {
            if (EngineHost.FindPath(path) != null) return true;
            EngineHost.Step();
        }
        return false;
    }

    [Fact]
    public void TheAutoSaveKeepsLevelCoinsAndBoardForTheNextStart()
    {
        string saved;
        using (var game = Player(u =>
        {
            // The coin at x 0 is pushed off the front; the two at -0.6 and 0.6 stay and must come
            // back after the restart.
            u.userPusherCoins.AddRange(new[] { Coin(0), Coin(-0.6), Coin(0.6) });
            u.userPusherItems.Add(Card(3002, 0.5));
        }))
        {
            // 118 s after the move the file is still the pre-boot text; by 120 s the auto-save has
            // replaced it.
            game.Run("move container_coin/coin 0 -1 -6", "wait 118");
            Assert.StartsWith("{", File.ReadAllText(SaveFile(game)));
            game.Run("wait 2");
            saved = File.ReadAllText(SaveFile(game));
        }
        // The auto-save text is encrypted, so field names do not appear in it.
        Assert.DoesNotContain("userPusherCoins", saved);

        using var again = new GameHarness();
        // The user folder is created first so WriteAllText does not fail on a missing directory.
        Directory.CreateDirectory(Path.GetDirectoryName(SaveFile(again)));
        File.WriteAllText(SaveFile(again), saved);
        again.Boot();
        again.Run("wait 1");
        Assert.Equal((2, 41), (Global.UserData.level, Global.UserData.coin));
        // The restored coins come back as children in saved order, -0.6 then 0.6.
        Assert.Equal(new[] { -0.6f, 0.6f }, GameObject.Find("container_coin").transform.Cast<Transform>().Select(t => t.position.x));
        Transform card = EngineHost.FindPath("container_item/3002(Clone)").transform;
        Assert.Equal((0.5f, -3f), (card.position.x, card.position.z));
    }
}
