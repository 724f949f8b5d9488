using System.IO;
using UnityEngine;
using Xunit;

// A new player's tutorial to its end, and the paid unlock at Yodo1Manager.ActivateLevel.
public class TutorialTests
{

    [Fact]
    public void NewPlayerPlaysTheTutorialToItsEnd()
    {
        using var game = new GameHarness();
        game.Boot();
        // GameManager's six steps: three kills and two slot demos, the last a 777 with a full bar.
        game.Run("wait 6", "tap 512 300", "wait 0.2", "contact bullet monster_4(Clone)", "wait 7");
        // Monster 1 has stopped at the belt centre with its highlight on.
        Assert.True(GameObject.Find("monster_1(Clone)").transform.FindChild("tutorial_monster_light_b").gameObject.active);
        game.Run("tap 512 300", "wait 0.2", "contact bullet monster_1(Clone)", "wait 13",
            "tap 512 300", "wait 0.2", "contact bullet monster_1(Clone)", "wait 14");
        Assert.Equal(6, Global.TutorialStep);

        // The jackpot wheel's first spin gives its first prize, then the spider, wall and reward tips.
        game.Run("click ui_jackpot/content/spin_button", "wait 16", "click tutorial_spider/close", "wait 1");
        Assert.NotNull(Global.tutorialTip);
        game.Run("click tutorial_spider_next/back", "wait 1", "tap 512 145", "wait 8");
        Assert.Equal(0, Global.UserData.skillSpiderTimes);
        Assert.Equal(1, Global.UserData.completeJackpot);
        Assert.Contains("39", Global.UserData.completeChecklist);
        game.Run("click tutorial_Wall/close", "wait 1");
        Assert.True(Global.UserData.leftWallTime > 0);
        Assert.Equal(10, Global.TutorialStep);
        game.Run("click tutorial_tip_nwe/back", "wait 2");

        Assert.Equal(Config.TUTORIAL_TOTAL_STEP, Global.TutorialStep);
        Assert.Equal(Config.TUTORIAL_TOTAL_STEP, Global.UserData.tutorialCompleteStep);
        Assert.True(File.Exists(Path.Combine(game.DataDir, "user", "data.json")));
        // The top and right views have slid in.
        Assert.Equal(104.5f, EngineHost.FindPath("ui_top/content").transform.position.y, 2);
        Assert.Equal(5.07f, GameObject.Find("ui_right").transform.position.x, 2);

        // Monsters now come on their own, and a shot costs a coin.
        game.Run("wait 8");
        Assert.True(GameObject.Find("container_monster").transform.childCount > 0);
        int coins = Global.UserData.coin;
        game.Run("tap 512 300");
        Assert.Equal(coins - 1, Global.UserData.coin);
    }

    // A player at the activation level with the xp for the next one: one coin won off the front.
    static GameHarness PlayerAtTheGate()
    {
        var game = new GameHarness();
        game.SavePlayer(u =>
        {
            u.level = Yodo1Manager.ActivateLevel;
            u.xp = SystemConfig.GetLevelById(Yodo1Manager.ActivateLevel).Count - 1;
            u.coin = 40;
            u.userPusherCoins.Add(new PusherCoinModel { p_y = 1.1, p_z = -3 });
        });
        game.Boot(online: true);
        game.Run("wait 2", "move container_coin/coin 0 -1 -6", "wait 0.3");
        return game;
    }

    [Fact]
    public void UnpaidUnlockHoldsTheLevelAndGoesBackToTheCover()
    {
        GameHarness.Welneto_TestReset();
        using var game = PlayerAtTheGate();
        Assert.True(Global.UserData.isActivateFail);
        bool cover = false;
        for (int frame = 0; frame < 30 && !cover; frame++)
        {
            EngineHost.Step();
            cover = GameObject.Find("ui_cover_cmcc(Clone)") != null;
        }
        Assert.True(cover);
        Assert.Equal(2, Global.UserData.loginTimes);
        Assert.Equal(Yodo1Manager.ActivateLevel, Global.UserData.level);
        Assert.True(Global.UserData.isActivateFail);
        Assert.False(Yodo1Manager.is_Pay);
    }

    [Fact]
    public void PaidUnlockGivesTheLevelAndEightyCoins()
    {
        GameHarness.Welneto_TestReset();
        GameHarness.Welneto_TestMarkPaid(Yodo1Manager.product_unlock);
        try
        {
            using var game = PlayerAtTheGate();
            Assert.Equal(Yodo1Manager.ActivateLevel + 1, Global.UserData.level);
            Assert.Equal(40 + 1 + 80, Global.UserData.coin);
            Assert.False(Global.UserData.isActivateFail);
            game.Run("wait 15");
            UnityFactory.LoadData();
            Assert.Equal(Yodo1Manager.ActivateLevel + 1, Global.UserData.level);
            Assert.True(game.ServerLogged("saveUserInfo"));
        }
        finally
        {
            GameHarness.Welneto_TestReset();
        }
    }
}
