using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu and its screens, the return to the main menu and the debug user, driven as a player
// past the tutorial.
public class MenuTests
{
    /// <summary>
    /// The names follow icon order: icon1 opens ui_shop, and so on through icon6, which opens
    /// ui_help.
    /// </summary>
    static readonly string[] Screens = { "ui_shop", "ui_collection", "ui_codex", "ui_checklist", "ui_setting", "ui_help" };

    static GameHarness Boot(Action<UserModel> change = null, bool online = false, string debugUid = null)
    {
        var game = new GameHarness();
        game.SavePlayer(u => { u.coin = 100; change?.Invoke(u); });
        game.Boot(online, debugUid: debugUid);
        game.Run("wait 5");
        return game;
    }

    // Under Model while open; the cache (Resource) holds it when closed.
    static bool IsOpen(string name) => GameObject.Find(name)?.transform.parent.name == "Model";

    static bool Has(string path) => EngineHost.FindPath(path) != null;

    /// <summary>
    /// This is the x of the menu content: 15 while a screen is open over it and 0 once it slides
    /// back.
    /// </summary>
    static float MenuX => EngineHost.FindPath("ui_menu/content").transform.position.x;

    static string Text(string path) => EngineHost.FindPath(path).GetComponent<SpriteText>().Text;

    [Fact]
    public void MenuOpensEachScreenAndPausesTheGame()
    {
        using var game = Boot();
        game.Run("click ui_top/menu/menu", "wait 1");
        Assert.True(IsOpen("ui_menu"));
        Assert.Equal(GameState.State.GamePause, Global.GameState);
        for (int i = 1; i <= 6; i++)
        {
            string screen = Screens[i - 1];
            game.Run("click ui_menu/content/icon" + i, "wait 1");
            Assert.True(IsOpen(screen), screen);
            Assert.Equal(15, MenuX);
            game.Run("click " + screen + "/close", "wait 1");
            Assert.False(IsOpen(screen), screen);
            Assert.Equal(0, MenuX);
            // Closing a screen leaves the menu up, so the game stays paused.
            Assert.Equal(GameState.State.GamePause, Global.GameState);
        }
        // A tap on the menu button while the menu slides out is ignored.
        game.Run("click ui_menu/content/close", "click ui_top/menu/menu", "wait 1");
        Assert.False(IsOpen("ui_menu"));
        Assert.Equal(GameState.State.GameStart, Global.GameState);

        // The play button opens the shop directly and pauses the game until the shop closes.
        game.Run("click ui_top/play", "wait 1");
        Assert.True(IsOpen("ui_shop"));
        Assert.Equal(GameState.State.GamePause, Global.GameState);
        game.Run("click ui_shop/close", "wait 1");
        Assert.Equal(GameState.State.GameStart, Global.GameState);
    }

    [Fact]
    public void CodexChecklistAndHelpShowThePlayersData()
    {
        // Monsters 1 and 4 are unlocked, and checklist items 1 and 3 are complete.
        using var game = Boot(u => { u.unlockMonsters = "1,4"; u.completeChecklist = "1,3"; });
        game.Run("click ui_top/menu/menu", "wait 1", "click ui_menu/content/icon3", "wait 1");
        var names = EngineHost.FindPath("ui_codex/content/scrolllist").transform.Cast<Transform>()
            .Select(row => row.Find("name").GetComponent<SpriteText>().Text).ToList();
        foreach (MonsterModel m in SystemConfig.MonsterList)
            Assert.Contains(m.Id == 1 || m.Id == 4 ? m.Name : "等级" + m.UnlockLevel + "解锁！", names);
        // The path finds the first codex row, which the next line expects to be monster 1.
        game.Run("click ui_codex/content/scrolllist/ui_codex_item(Clone)/btn", "wait 1");
        Assert.Equal(SystemConfig.MonsterList.First(m => m.Id == 1).Name, Text("ui_codex_pop(Clone)/content/name"));
        game.Run("click ui_codex_pop(Clone)/content/bg", "wait 1", "click ui_codex/close", "wait 1");
        Assert.False(Has("ui_codex_pop(Clone)"));

        game.Run("click ui_menu/content/icon4", "wait 1");
        // A row is marked when icon_yes sits in front of icon_no, at a lower z. The ids are sorted
        // because row order is not checked.
        var marked = EngineHost.FindPath("ui_checklist/content/scrolllist").transform.Cast<Transform>()
            .Where(row => row.Find("icon_yes").localPosition.z < row.Find("icon_no").localPosition.z)
            .Select(row => row.GetComponent<UICheckItemVIew>().checkModel.Id);
        Assert.Equal(new[] { 1, 3 }, marked.OrderBy(id => id));
        game.Run("click ui_checklist/close", "wait 1", "click ui_menu/content/icon6", "wait 1");
        // Help shows one row for each entry with an Id above zero.
        Assert.Equal(SystemConfig.helpList.Count(h => h.Id > 0), EngineHost.FindPath("ui_help/content/scrolllist").transform.childCount);
    }

    [Fact]
    public void ReturnToMainMenuConfirmsSavesAndReloadsFromTheSave()
    {
        using var game = Boot();
        // The tap spends one coin before the menu opens, which is why the reloaded save has 99.
        game.Run("tap 512 300", "wait 1", "click ui_top/menu/menu", "wait 1", "click ui_menu/content/return_main_menu", "wait 1");
        Assert.True(IsOpen("ui_confrim"));
        game.Run("click ui_confrim/content/close", "wait 1");
        Assert.False(IsOpen("ui_confrim"));
        Assert.True(IsOpen("ui_menu"));
        Assert.Equal(GameState.State.GamePause, Global.GameState);

        // The cover is kept so the test can show that the reload replaces it.
        GameObject cover = Global.ui_Cover;
        int logins = Global.UserData.loginTimes;
        game.Run("click ui_menu/content/return_main_menu", "wait 1", "click ui_confrim/content/ok", "wait 2");
        Assert.NotSame(cover, Global.ui_Cover);
        // == here goes through UnityEngine.Object's equality, which reports a destroyed object as
        // null; Assert.Null would only check the reference.
        Assert.True(Global.ui_Cover == null);
        // The reload counts as one more login, and the coin spent before saving carries through
        // it.
        Assert.Equal(logins + 1, Global.UserData.loginTimes);
        Assert.Equal(99, Global.UserData.coin);
        Assert.False(IsOpen("ui_menu"));
        Assert.True(Has("ui_top/menu/menu"));
    }

    [Fact]
    public void LogButtonOpensTheLogAndAddLevelOnlyForADebugUser()
    {
        using (var game = Boot(u => { u.uid = "tester"; u.level = 5; }, online: true, debugUid: "tester"))
        {
            game.Run("click ui_top/menu/menu", "wait 1", "click ui_menu/content/log", "wait 1");
            string info = Text("ui_log/content/log_child(Clone)/info");
            Assert.Contains("Total Bullets : 0", info);
            Assert.Contains("Check Debuger : 1", info);
            // set_level raises the level from 5 to 6, and the log, closed earlier, is gone.
            game.Run("click ui_log/close", "click ui_menu/content/close", "wait 1", "click ui_top/content/set_level", "wait 1");
            Assert.Equal(6, Global.UserData.level);
            Assert.False(Has("ui_log"));
        }
        // Another uid is listed, so the flag is 0: the log button opens nothing and no set_level
        // button exists.
        using (var game = Boot(u => u.uid = "tester", online: true, debugUid: "someone-else"))
        {
            game.Run("click ui_top/menu/menu", "wait 1", "click ui_menu/content/log", "wait 1");
            Assert.False(Has("ui_log"));
            Assert.False(Has("ui_top/content/set_level"));
        }
    }
}
