using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Skills, the daily bonus and free coins, for a player past the tutorial.
public class BonusTests
{
    /// <summary>
    /// Level 3 and 100 coins are set before change runs, so a test can override either. The
    /// four-second wait lets boot settle before the test acts, and the caller owns and disposes the
    /// returned harness.
    /// </summary>
    static GameHarness Player(Action<UserModel> change, bool online = false)
    {
        var game = new GameHarness();
        game.SavePlayer(u => { u.level = 3; u.coin = 100; change(u); });
        game.Boot(online: online);
        game.Run("wait 4");
        return game;
    }

    /// <summary>
    /// An object counts as open only while parented under Model. A missing object or one without a
    /// parent yields null, which never equals "Model", so the answer is false.
    /// </summary>
    static bool IsOpen(string name) => GameObject.Find(name)?.transform.parent?.name == "Model";

    /// <summary>
    /// Gives the current time in the units the save's lastAddCoinTime holds, so subtracting 3600
    /// puts the last grant an hour back, as the offline-coin tests expect.
    /// </summary>
    static int Now() => (int)Utili.ConvertDateTime2Long(DateTime.Now);

    [Fact]
    public void TheSpiderCarriesATappedCoinToTheFrontEdgeWhereItIsWon()
    {
        // One coin is saved on the board at this spot for the spider to carry.
        using var game = Player(u => u.userPusherCoins.Add(new PusherCoinModel { p_y = 1.1, p_z = -3.7 }));
        game.Run("click ui_right/skill_content/skill_spider", "wait 0.2");
        // The click alone spends the spider use, before any tap.
        Assert.Equal(0, Global.UserData.skillSpiderTimes);
        game.Run("tap 512 145", "wait 9");
        Assert.Equal(100, Global.UserData.coin);   // the tap shot nothing
        var coin = GameObject.Find("coin");
        Assert.Null(coin.transform.parent);         // let go by the spider
        // The spider sets the coin down at z -5.4 (checked to two decimals) rather than scoring
        // it, so the coin is moved over the edge. The count going from 100 to 101 shows it was
        // won, not shot.
        Assert.Equal(-5.4f, coin.transform.position.z, 2);
        game.Run("move coin 0 -1 -5.4", "wait 0.5");
        Assert.Equal(101, Global.UserData.coin);
    }

    [Fact]
    public void ShockShakesTheBoardAndButtonsWithNothingLeftOpenTheShopsItemsPage()
    {
        // Spiders are zeroed here and shock is spent by the first click, so the loop below expects
        // every skill button to open the shop.
        using var game = Player(u => u.skillSpiderTimes = 0);
        var box = EngineHost.FindPath("pusher/box").transform;
        game.Run("click ui_right/skill_content/skill_shock", "wait 0.3");
        Assert.Equal(0, Global.UserData.skillShockTimes);
        // At 0.3 s the box is tilted, and a second later it is back at identity; no shop opened,
        // because shock still had a use.
        Assert.NotEqual(Quaternion.identity, box.rotation);
        game.Run("wait 1");
        Assert.Equal(Quaternion.identity, box.rotation);
        Assert.False(IsOpen("ui_shop"));

        foreach (string button in new[] { "skill_shock", "skill_spider", "skill_777", "skill_wall", "skill_continuous_shooting" })
        {
            game.Run("click ui_right/skill_content/" + button, "wait 1");
            // The button name is the failure message, so a failing case names its skill. Each
            // button opens the items page (view3, not view1) and pauses the game.
            Assert.True(IsOpen("ui_shop"), button);
            Assert.NotNull(EngineHost.FindPath("ui_shop/content/ui_shop_content(Clone)/view3"));
            Assert.Null(EngineHost.FindPath("ui_shop/content/ui_shop_content(Clone)/view1"));
            Assert.Equal(GameState.State.GamePause, Global.GameState);
            game.Run("click ui_shop/close", "wait 1");
            Assert.False(IsOpen("ui_shop"), button);
        }
    }

    [Fact]
    public void TheDailyBonusDropsTheDaysPrizeAndCountsTheStreakOncePerDay()
    {
        // A claim yesterday and a 9-day streak make today day 10. The test runs online because the
        // offline button only shows an alert.
        using var game = Player(u => { u.lastBonusDay = Utili.GetYesterday(); u.continuousLoginDay = 9; }, online: true);
        game.Run("click ui_top/dailybonus/daily_bonus", "wait 1");
        Assert.True(IsOpen("ui_daily_bonus"));
        game.Run("click ui_daily_bonus/content/btn", "wait 1");
        Assert.False(IsOpen("ui_daily_bonus"));
        Assert.Equal(10, Global.UserData.continuousLoginDay);
        Assert.Equal(Utili.GetToday(), Global.UserData.lastBonusDay);

        // The 10-day prize, off the front edge: 100 coins, a 777 (four cards), 2 spiders, 2 shocks.
        game.Run("move container_item/9004(Clone) 0 -1 -5.5", "wait 1");
        Assert.Equal(200, Global.UserData.coin);
        Assert.Equal(3, Global.UserData.skillSpiderTimes);
        Assert.Equal(3, Global.UserData.skillShockTimes);
        // Children whose names start with "30" are the 777 cards dropped into container_item.
        Assert.Equal(4, GameObject.Find("container_item").transform.Cast<Transform>().Count(t => t.name.StartsWith("30")));

        // A second click on the same day opens nothing and leaves the streak at 10.
        game.Run("click ui_top/dailybonus/daily_bonus", "wait 1");
        Assert.False(IsOpen("ui_daily_bonus"));
        Assert.Equal(10, Global.UserData.continuousLoginDay);
    }

    [Fact]
    public void AMissedDayStartsTheStreakAgainARestartOnTheClaimedDayKeepsItAndOfflineNothingIsClaimed()
    {
        // Offline, with today already claimed, boot keeps the streak.
        using (var game = Player(u => { u.lastBonusDay = Utili.GetToday(); u.continuousLoginDay = 5; }))
            Assert.Equal(5, Global.UserData.continuousLoginDay);
        // A long-past last claim breaks the streak, so claiming resets it to 1 and drops prize
        // 9000.
        using (var game = Player(u => { u.lastBonusDay = 20200101; u.continuousLoginDay = 6; }, online: true))
        {
            game.Run("click ui_top/dailybonus/daily_bonus", "wait 1", "click ui_daily_bonus/content/btn", "wait 1");
            Assert.Equal(1, Global.UserData.continuousLoginDay);
            Assert.NotNull(EngineHost.FindPath("container_item/9000(Clone)"));
        }
        // With the same save offline, the button shows an alert instead of the bonus and leaves
        // lastBonusDay untouched.
        using (var game = Player(u => { u.lastBonusDay = 20200101; u.continuousLoginDay = 6; }))
        {
            game.Run("click ui_top/dailybonus/daily_bonus", "wait 1");
            Assert.False(IsOpen("ui_daily_bonus"));
            Assert.True(IsOpen("ui_alert"));
            Assert.Equal(20200101, Global.UserData.lastBonusDay);
        }
    }

    [Fact]
    public void UnderThirtyCoinsTheOfflineCoinsComeWithANoticeThenOneEachThirtySeconds()
    {
        using var game = new GameHarness();
        // The save is built by hand, not through Player, so the coin count stays at 10; the last
        // grant was an hour ago.
        game.SavePlayer(u => { u.coin = 10; u.lastAddCoinTime = Now() - 3600; });
        game.Boot();
        game.Run("wait 2");
        Assert.Equal(10 + 3600 / Config.COIN_OFFLINE_INTERVAL, Global.UserData.coin);
        // The notice reports 10 coins gained for the hour away, and the countdown runs because the
        // player holds fewer than thirty.
        Assert.Equal(Config.L_GAINED_COINS.Replace("%num%", "10"), GameObject.Find("ui_notify(Clone)").GetComponent<SpriteText>().Text);
        Assert.NotEqual("", EngineHost.FindPath("ui_top/content/count_countdown").GetComponent<SpriteText>().Text);
        // 2 + 28.1 s after boot crosses one thirty-second tick: 10 + 10 offline + 1 = 21.
        game.Run("wait 28.1");
        Assert.Equal(21, Global.UserData.coin);
    }

    [Fact]
    public void OfflineCoinsStopAtTheirMostAndNoneComeAtThirtyCoins()
    {
        // A day away would earn more than the cap, so only COIN_OFFLINE_MAX_PROVIDE is added.
        using var game = Player(u => { u.coin = 25; u.lastAddCoinTime = Now() - 86400; });
        Assert.Equal(25 + Config.COIN_OFFLINE_MAX_PROVIDE, Global.UserData.coin);
        // Through a full 31 s the total stays at 55, which is past thirty, so no tick adds a coin
        // and the countdown text is blank.
        game.Run("wait 31");
        Assert.Equal(55, Global.UserData.coin);
        Assert.Equal("", EngineHost.FindPath("ui_top/content/count_countdown").GetComponent<SpriteText>().Text);
    }
}
