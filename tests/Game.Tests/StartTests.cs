/*
 * Checks start-up and early play by booting a harness and reading scene objects by path. The
 * startup checks cover the cover with its tip and loading bar, the version request when online,
 * the board and GUI, and the music that starts later. Other tests follow a new player's tutorial
 * kill and which sound objects appear for each event. Player writes a save with 40 coins and
 * monster 1 unlocked and boots without waiting, so each test controls timing from the first frame.
 * Heard samples container_audio around an action, since each sound's object lasts only about a
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The start, a new player's first kill, and sounds by event.
public class StartTests
{
    /// <summary>
    /// online is passed to Boot; offline starts make no version request.
    /// </summary>
    static GameHarness Player(Action<UserModel> change = null, bool online = false)
    {
        var game = new GameHarness();
        game.SavePlayer(u => { u.coin = 40; u.unlockMonsters = "1"; change?.Invoke(u); });
        game.Boot(online);
        return game;
    }

    static string Text(string path) => EngineHost.FindPath(path).GetComponent<SpriteText>().Text;

    [Fact]
    public void StartShowsTheCoverThenLoadsTheSaveTheBoardAndTheGuiAndMusicAfterThreeSeconds()
    {
        using var game = Player(u => { u.level = 3; u.coin = 77; u.fullPoints = 50; }, online: true);
        // One frame is enough for the cover to show a tip and a full loading bar.
        EngineHost.Step();
        // The tip shown is one of Global.tips with the L_TIPS prefix.
        Assert.Contains(Text("ui_cover_cmcc(Clone)/tips"), Global.tips.Select(tip => Config.L_TIPS + tip));
        Assert.Equal(1f, EngineHost.FindPath("ui_cover_cmcc(Clone)/bar").GetComponent<UISlider>().Value);
        // ServerLogged confirms the harness server received the version request.
        Assert.True(game.ServerLogged("system/getVersion"));

        game.Run("wait 2");
        Assert.Null(GameObject.Find("ui_cover_cmcc(Clone)"));
        // loginTimes 1 shows the save was loaded and this start was counted.
        Assert.Equal((3, 1), (Global.UserData.level, Global.UserData.loginTimes));
        Assert.Equal(("3", "77"), (Text("ui_top/content/count_level"), Text("ui_top/content/count_coin")));
        // The bar maps points as 0.86*points/100+0.04, so 50 points gives 0.43 + 0.04 = 0.47.
        Assert.Equal(0.47f, EngineHost.FindPath("ui_full_bar/slider").GetComponent<UISlider>().Value, 2);
        Assert.NotNull(EngineHost.FindPath("Model/pusher/wall"));
        Assert.NotNull(EngineHost.FindPath("Model/arena/belt"));
        Assert.Equal(GameState.State.GameStart, Global.GameState);
        // Music is not yet playing at 2 s; it starts by 3.5 s.
        Assert.Null(EngineHost.FindPath("container_audio/main"));

        game.Run("wait 1.5");
        Assert.NotNull(EngineHost.FindPath("container_audio/main"));
    }

    [Fact]
    public void OfflineStartSkipsTheVersionCheck()
    {
        // The API points at a closed port: a check would never answer and the cover would stay.
        using var game = Player();
        game.Run("wait 1");
        Assert.Null(GameObject.Find("ui_cover_cmcc(Clone)"));
        Assert.Equal(GameState.State.GameStart, Global.GameState);
    }

    [Fact]
    public void OnlineStartWithNoServerAnsweringGoesOnAfterTheFailedVersionCheck()
    {
        using var game = new GameHarness();
        game.SavePlayer(u => u.coin = 40);
        // Boots online against the harness URL with no server answering; the failed version check
        // must still let the game start.
        Start.Boot(game.ApiUrl, game.DataDir, 1, false);
        game.Run("wait 1");
        Assert.Null(GameObject.Find("ui_cover_cmcc(Clone)"));
        Assert.Equal(GameState.State.GameStart, Global.GameState);
    }

    [Fact]
    public void NewPlayerSeesTheBoardAndTutorialMonsterAndItsFirstKillMovesTheTutorialOn()
    {
        using var game = new GameHarness();
        game.Boot();
        EngineHost.Step();
        Assert.StartsWith(Config.L_TIPS, Text("ui_cover_cmcc(Clone)/tips"));
        game.Run("wait 1");
        // A new player starts with 25 coins on the board and the tutorial's monster 4.
        Assert.Equal(25, GameObject.Find("container_coin").transform.childCount);
        Assert.NotNull(GameObject.Find("monster_4(Clone)"));
        Assert.Equal(0, Global.TutorialStep);

        // No shot before the tap hint; then a tap fires for free.
        game.Run("tap 512 300");
        // Before the tap hint, a tap fires no bullet.
        Assert.Null(GameObject.Find("bullet"));
        game.Run("wait 3");
        // After 3 s the bar shows 99 points: 0.86*99/100+0.04 = 0.8914.
        Assert.Equal(0.86f * 99 / 100 + 0.04f, EngineHost.FindPath("ui_full_bar/slider").GetComponent<UISlider>().Value, 3);
        int coins = Global.UserData.coin;
        game.Run("tap 512 300");
        Assert.NotNull(GameObject.Find("bullet"));
        // The tutorial shot leaves the coin count unchanged.
        Assert.Equal(coins, Global.UserData.coin);

        game.Run("contact bullet monster_4(Clone)", "wait 0.2");
        Assert.Null(GameObject.Find("monster_4(Clone)"));
        Assert.Equal(1, Global.TutorialStep);
        Assert.NotNull(GameObject.Find("tutorial_nice_shot"));
        // After the nice-shot message the tutorial reaches step 2 and monster 1 appears.
        game.Run("wait 3.5");
        Assert.Equal(2, Global.TutorialStep);
        Assert.NotNull(GameObject.Find("monster_1(Clone)"));
    }

    // The sounds made under container_audio while `act` runs and the frames after it (each lives
    // about a frame: its clip ends as soon as it starts).
    static List<string> Heard(Action act, int frames = 2)
    {
        var heard = new List<string>();
        // Adds the names of all children present at this moment. It is called after act and after
        // each frame, so a sound is caught if it lived through one of those frames.
        void Listen()
        {
            GameObject audio = GameObject.Find("container_audio");
            if (audio != null) heard.AddRange(audio.transform.Cast<Transform>().Select(t => t.name));
        }
        act();
        Listen();
        for (int i = 0; i < frames; i++) { EngineHost.Step(); Listen(); }
        return heard;
    }

    [Fact]
    public void EachEventPlaysItsSound()
    {
        using var game = new GameHarness();
        game.SavePlayer(u =>
        {
            // xp 29 puts the player one won coin from a level-up, so the front win below also
            // plays 13_levelup.
            u.coin = 40; u.xp = 29; u.fullPoints = 99; u.unlockMonsters = "1";
            // Two board coins, so one can be won and the other lost.
            u.userPusherCoins.Add(new PusherCoinModel { p_y = 1.1, p_z = -3 });
            u.userPusherCoins.Add(new PusherCoinModel { p_y = 1.1, p_z = -3 });
        });
        // Booting with board coins makes the 20_item side sound within five frames.
        Assert.Contains("20_item side", Heard(() => game.Boot(), 5));
        game.Run("wait 2");
        Assert.Contains("10_Shoot_1", Heard(() => EngineHost.Tap(512, 300)));
        var kill = Heard(() => EngineHost.Contact(GameObject.Find("bullet"), EngineHost.FindPath("container_monster/monster_1(Clone)")));
        Assert.Contains("11_hit", kill);
        Assert.Contains("29_monster1-2-3", kill);
        // Eight frames give the moved coin time to reach the front trigger.
        var win = Heard(() => game.Run("move container_coin/coin 0 -1 -6"), 8);
        Assert.Contains("3_coin_collect", win);
        Assert.Contains("13_levelup", win);
        Assert.Contains("14_coin_lost", Heard(() => game.Run("move container_coin/coin 2 -1 -3"), 8));
    }

    [Fact]
    public void AKillThatFillsTheBarShowsItFullAndPlaysTheFullPointSound()
    {
        // A kill of monster 1 adds two points and changes no coins (no update_user_info).
        using var game = Player(u => u.fullPoints = 98);
        // The bullet is fired first so the kill can happen inside Heard.
        game.Run("wait 2", "tap 512 300", "wait 0.1");
        var kill = Heard(() => EngineHost.Contact(GameObject.Find("bullet"), EngineHost.FindPath("container_monster/monster_1(Clone)")));
        Assert.Equal(Config.MAX_FULL, Global.UserData.fullPoints);
        // 98 plus the kill's 2 points reaches MAX_FULL, and the full-point sound plays once.
        Assert.Equal(1, kill.Count(sound => sound == "24_full point"));
        // By the bar's mapping, 0.86*100/100+0.04 = 0.9.
        Assert.Equal(0.9f, EngineHost.FindPath("ui_full_bar/slider").GetComponent<UISlider>().Value, 3);
        Assert.NotNull(EngineHost.FindPath("ui_full_bar/full_state_full"));
        Assert.Null(EngineHost.FindPath("ui_full_bar/full_state_empty"));
    }

    [Fact]
    public void NoSoundOrMusicWhenTheSaveTurnsThemOff()
    {
        using var game = Player(u => { u.openSoundEffect = false; u.openMainMusic = false; });
        game.Run("wait 4");
        // With both turned off the tap makes no sound object, yet it still fires and costs 1 of
        // the 40 coins.
        Assert.Empty(Heard(() => EngineHost.Tap(512, 300)));
        Assert.Equal(39, Global.UserData.coin);
    }
}
