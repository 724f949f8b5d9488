/*
 * Boots a player with 100 coins, then drives the shop, collection and settings screens by clicking
 * scene paths. It checks Global.UserData and the decrypted save file. Whether a product counts as
 * paid is set through GameHarness.Welneto_TestMarkPaid and cleared with Welneto_TestReset. Tests
 * that mark products reset them in finally, so the next test starts with nothing paid. Screens are
 * pooled, so a screen counts as open by its parent, not by whether it exists.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The shop (SMS pay), collection exchange and settings, driven as a player past the tutorial.
public class ShopTests
{

    /// <summary>
    /// Prefix of the shop content. Tabs t1 to t3 sit under title/, and buy buttons under view1 to
    /// view3.
    /// </summary>
    const string Shop = "ui_shop/content/ui_shop_content(Clone)/";
    /// <summary>
    /// The first row of the collection list, with its exchange button and item number labels.
    /// </summary>
    const string Row = "ui_collection/content/scrolllist/ui_collection_content(Clone)/";
    /// <summary>
    /// The exchange popup, with its set buttons and ok button.
    /// </summary>
    const string Pop = "ui_collection_pop(Clone)/content/";
    /// <summary>
    /// Toggle for the music on the settings list. After switching off, StateNum reads 1 and the
    /// save holds the setting off.
    /// </summary>
    const string Music = "ui_setting/content/scrolllist/ui_setting_content_1(Clone)/main_music";
    /// <summary>
    /// Toggle for sound effects, checked the same way as music.
    /// </summary>
    const string Sound = "ui_setting/content/scrolllist/ui_setting_content_2(Clone)/sound_effect";

    /// <summary>
    /// Writes a save with 100 coins plus the caller's changes, boots, and waits 5 s so menus can be
    /// clicked.
    /// </summary>
    static GameHarness Boot(Action<UserModel> change = null)
    {
        var game = new GameHarness();
        game.SavePlayer(u => { u.coin = 100; change?.Invoke(u); });
        game.Boot();
        game.Run("wait 5");
        return game;
    }

    // Under Model while open; the cache (Resource) holds it when closed.
    static bool IsOpen(string name) => GameObject.Find(name)?.transform.parent.name == "Model";

    /// <summary>
    /// Reads the save as the game writes it, DES-decrypted and parsed as UserModel, so asserts see
    /// what the next start would load.
    /// </summary>
    static UserModel SavedPlayer(GameHarness game) => LitJson.JsonMapper.ToObject<UserModel>(
        Utili.DecryptDES(File.ReadAllText(Path.Combine(game.DataDir, "user", "data.json"))));

    // Every buy button of the three pages.
    static readonly string[] Buttons =
    {
        "t1", "view1/Special1", "t2", "view2/Coin1", "view2/Coin2", "view2/Coin3", "view2/Item6",
        "t3", "view3/Item1", "view3/Item2", "view3/Item3", "view3/Item4", "view3/Item5",
    };

    /// <summary>
    /// Every holding a buy could change, in one string, so a before-and-after comparison catches a
    /// change to any of them.
    /// </summary>
    static string Holdings(UserModel u) =>
        $"{u.coin} {u.buyNewPacks} {u.skillSpiderTimes} {u.skillShockTimes} {u.continuousShooting} {u.left777Time} {u.leftWallTime}";

    /// <summary>
    /// Tab names start with t and sit under title/. Each tab is clicked before its page's buttons,
    /// with 0.2 s between clicks.
    /// </summary>
    static void BuyAll(GameHarness game)
    {
        foreach (string b in Buttons)
            game.Run("click " + Shop + (b.StartsWith("t") ? "title/" + b : b), "wait 0.2");
    }

    [Fact]
    public void UnpaidShopGivesNothing()
    {
        using var game = Boot();
        string before = Holdings(Global.UserData);
        game.Run("click ui_top/play", "wait 1");
        Assert.True(IsOpen("ui_shop"));
        BuyAll(game);
        Assert.Equal(before, Holdings(Global.UserData));
        // No alert either: an unpaid buy shows no success message.
        Assert.False(IsOpen("ui_alert"));
    }

    [Fact]
    public void PaidProductGivesItsItemAlertsAndSaves()
    {
        using var game = Boot();
        try
        {
            // Exactly one product is marked paid. Asserting the return of 1 makes a failed mark
            // show here rather than as a wrong coin count.
            Assert.Equal(1, GameHarness.Welneto_TestMarkPaid("product_money100"));
            game.Run("click ui_top/menu/menu", "wait 1", "click ui_menu/content/icon1", "wait 1",
                "click " + Shop + "title/t2", "click " + Shop + "view2/Coin1", "wait 0.5");
            // The starting 100 plus 100 from product_money100 makes 200. The save read back shows
            // the same, so the buy also saved.
            Assert.Equal(200, Global.UserData.coin);
            Assert.True(IsOpen("ui_alert"));
            Assert.Equal(Config.L_PURCHASE_SUCCESS, GameObject.Find("ui_alert").transform.Find("content/txt").GetComponent<SpriteText>().Text);
            Assert.Equal(200, SavedPlayer(game).coin);
        }
        finally { GameHarness.Welneto_TestReset(); }
    }

    // What each product holds (GUIManager.BuyItem), every product paid but product_money200: its
    // button (Item6) gives item 6001, the 300-coin one (a slip in UIShopNewView, reported).
    [Fact]
    public void EachPaidButtonGivesWhatItsItemHolds()
    {
        // Both skill counts start at 0 so the sums below are exact.
        using var game = Boot(u => { u.skillSpiderTimes = 0; u.skillShockTimes = 0; });
        try
        {
            foreach (string p in new[] { "product_special", "product_money100", "product_money300", "product_money500",
                "product_succession", "product_lucky_777", "product_hulan", "product_spider", "product_earthquake" })
                GameHarness.Welneto_TestMarkPaid(p);
            game.Run("click ui_top/play", "wait 1");
            BuyAll(game);
            var u = Global.UserData;
            // The starting 100 plus the coin grants the buttons give: 100 + 200 + 100 + 300 + 500
            // = 1200.
            Assert.Equal(100 + 200 + 100 + 300 + 500, u.coin);
            Assert.Equal(1, u.buyNewPacks);
            Assert.Equal((3 + 5, 3 + 5), (u.skillSpiderTimes, u.skillShockTimes));
            Assert.True(u.continuousShooting);
            Assert.True(u.left777Time > 0 && u.leftWallTime > 0);
        }
        finally { GameHarness.Welneto_TestReset(); }
    }

    /// <summary>
    /// First throws if the player has no entry for that card, so every card checked must be in the
    /// save.
    /// </summary>
    static int Count(int card) => Global.UserData.userItems.First(i => i.itemId == card).count;

    [Fact]
    public void CollectionExchangeTakesASetAndGivesItsReward()
    {
        // An exchange takes two of each card in the set: 2, 2, 3, 2 leaves 0, 0, 1, 0, and the
        // reward raises coins from 100 to 200.
        using var game = Boot(u => u.userItems = new() { new(3000, 2), new(3001, 2), new(3002, 3), new(3003, 2) });
        game.Run("click ui_top/menu/menu", "wait 1", "click ui_menu/content/icon2", "wait 1", "click " + Row + "btn", "wait 1",
            "click " + Pop + "buttons/button_3", "wait 0.5");
        // With these counts button_3 brings up no ok button, while button_2 does.
        Assert.Null(EngineHost.FindPath(Pop + "ok"));
        game.Run("click " + Pop + "buttons/button_2", "wait 0.5", "click " + Pop + "ok", "wait 1");
        Assert.Equal(200, Global.UserData.coin);
        Assert.Equal(new[] { 0, 0, 1, 0 }, new[] { 3000, 3001, 3002, 3003 }.Select(Count));
        // The row's number labels are refreshed to the new counts.
        Assert.Equal("0 0 1 0", string.Join(" ", Enumerable.Range(1, 4).Select(i =>
            EngineHost.FindPath(Row + "items/item" + i + "/number").GetComponent<SpriteText>().Text)));
        Assert.Null(GameObject.Find("ui_collection_pop(Clone)"));
        Assert.Equal(200, SavedPlayer(game).coin);
    }

    // GUIManager's exchange rule, through the collection screen's delegate.
    [Fact]
    public void ExchangeNeedsTheSetOfEveryCardAndSetNineGivesItsItems()
    {
        using var game = Boot(u => u.userItems = new() { new(3000, 5), new(3001, 5), new(3002, 5), new(3003, 1),
            new(3004, 9), new(3005, 9), new(3006, 9), new(3007, 10) });
        game.Run("click ui_top/menu/menu", "wait 1", "click ui_menu/content/icon2", "wait 1");
        // colDel is the exchange callback the collection screen holds; calling it skips the popup.
        var exchange = GameObject.Find("ui_collection").GetComponent<UICollectionView>().colDel;
        var u = Global.UserData;

        // Asking for 2 of set 0 fails because card 3003 has only 1, and no card is taken although
        // the others hold 5.
        Assert.False(exchange(SystemConfig.CollectionList[0], 2));
        Assert.Equal(new[] { 5, 5, 5, 1 }, new[] { 3000, 3001, 3002, 3003 }.Select(Count));

        int spiders = u.skillSpiderTimes;
        // Set 1 at 9: cards 3004 to 3006 go from 9 to 0 and 3007 from 10 to 1. The reward is 3
        // spider uses and no coins.
        Assert.True(exchange(SystemConfig.CollectionList[1], 9));
        Assert.Equal(new[] { 0, 0, 0, 1 }, new[] { 3004, 3005, 3006, 3007 }.Select(Count));
        Assert.Equal(1, u.collection9setTimes);
        Assert.Equal(spiders + 3, u.skillSpiderTimes);
        Assert.Equal(100, u.coin);
    }

    static bool Has(string path) => EngineHost.FindPath(path) != null;

    /// <summary>
    /// Sends the click event and reports whether the click sound object appears under
    /// container_audio.
    /// </summary>
    static bool ClickMakesSound()
    {
        EventManager.Instance.SendEvent(new GameEvent("gui_click"));
        return GameObject.Find("container_audio").transform.Find("1_Click") != null;
    }

    [Fact]
    public void SettingsSwitchMusicAndSoundAndTheSaveKeepsThem()
    {
        using var game = Boot();
        Assert.True(Has("container_audio/main"));
        game.Run("click ui_top/menu/menu", "wait 1", "click ui_menu/content/icon5", "wait 1",
            "click " + Music, "click " + Sound, "wait 0.5");
        Assert.False(Has("container_audio/main"));
        Assert.False(ClickMakesSound());
        Assert.All(new[] { Music, Sound }, t => Assert.Equal(1, EngineHost.FindPath(t).GetComponent<UIStateToggleBtn>().StateNum));
        // Waiting 121 s lets the periodic save run, so the saved flags can be checked.
        game.Run("wait 121");
        var saved = SavedPlayer(game);
        Assert.False(saved.openMainMusic || saved.openSoundEffect);

        // A second click on each toggle turns music and sound back on.
        game.Run("click " + Music, "click " + Sound, "wait 0.5");
        Assert.True(Has("container_audio/main"));
        Assert.True(ClickMakesSound());
        Assert.True(Global.UserData.openMainMusic && Global.UserData.openSoundEffect);
    }
}
