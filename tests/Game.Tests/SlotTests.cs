using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The slot, the jackpot wheel and the mini game, for a player past the tutorial. The seeds
// are ones whose first spin gives the result named (Slot draws its results with Random).
public class SlotTests
{
    static GameHarness Player(int seed, int fullPoints = 0)
    {
        var game = new GameHarness();
        game.SavePlayer(u => { u.level = 3; u.coin = 100; u.fullPoints = fullPoints; });
        game.Boot(seed: seed);
        return game;
    }

    const string Kill = "contact bullet container_monster/monster_1(Clone)";

    static int Coins() => GameObject.Find("container_coin").transform.Cast<Transform>().Count(t => t.name == "coin");
    static int Cards() => GameObject.Find("container_item").transform.Cast<Transform>().Count(t => t.name.StartsWith("30"));

    // A pooled screen is open while it hangs under Model, closed when back in the Resource cache.
    static bool IsOpen(string name) => GameObject.Find(name)?.transform.parent?.name == "Model";

    static bool Spinning() => EngineHost.FindPath("slot/pCube2/SlotAnimation(Clone)") != null;

    static string[] Reels() => new[] { "pCube4", "pCube3", "pCube2" }
        .Select(c => EngineHost.FindPath("slot/" + c).transform.Cast<Transform>()
            .Select(t => t.name).FirstOrDefault(n => n.StartsWith("Slot_"))).ToArray();

    [Fact]
    public void KillingASlotMonsterSpinsTheSlotAndThreeEqualSymbolsPay()
    {
        using var game = Player(seed: 1);
        game.Run("wait 5", "tap 512 300", Kill, "wait 1");
        Assert.True(Spinning());
        Assert.Equal(0, Global.UserData.leftSlotTimes);   // the kill's spin is taken at once
        game.Run("wait 3.5");
        Assert.Equal(Enumerable.Repeat("Slot_2(Clone)", 3), Reels());
        game.Run("wait 2");
        // Slot 2 drops 5 coins, beside the coin of the hit.
        Assert.Equal(1 + 5, Coins());
    }

    [Fact]
    public void OnlyThreeEqualSymbolsOnTheLastReelPayAndA777NeedsAFullBarForTheWheel()
    {
        using var game = Player(seed: 1, fullPoints: 50);
        game.Run("wait 5");
        var slot = GameObject.Find("slot").GetComponent<Slot>();
        slot.stopSlotDel("3,3,2", 3);
        slot.stopSlotDel("3,3,3", 2);
        game.Run("wait 1.5");
        Assert.Equal(0, Coins());
        slot.stopSlotDel("3,3,3", 3);
        slot.stopSlotDel("4,4,4", 3);
        game.Run("wait 1.5");
        Assert.Equal(10, Coins());
        Assert.Equal(1, Cards());

        // A 777 under a full bar: four cards, the bar kept, no wheel.
        slot.stopSlotDel("1,1,1", 3);
        game.Run("wait 7");
        Assert.Equal(5, Cards());
        Assert.Equal(50, Global.UserData.fullPoints);
        Assert.False(IsOpen("ui_jackpot"));

        // A monster that is no slot monster gives full points but no spin.
        GameObject.Find("arena").GetComponent<Arena>().monsterDeadDel(SystemConfig.MonsterList.First(m => m.Id == 4));
        game.Run("wait 1");
        Assert.Equal(55, Global.UserData.fullPoints);
        Assert.False(Spinning());
    }

    [Fact]
    public void A777WithAFullBarBringsTheWheelAndItsPrizeComesOntoTheBoard()
    {
        using var game = Player(seed: 45, fullPoints: Config.MAX_FULL);
        game.Run("wait 5", "tap 512 300", Kill, "wait 5");
        Assert.Equal(0, Global.UserData.fullPoints);
        Assert.NotNull(EngineHost.FindPath("ui_full_bar/full_state_empty"));
        Assert.Equal(4, Cards());   // the 777's cards
        Assert.False(IsOpen("ui_jackpot"));
        game.Run("wait 6");
        Assert.True(IsOpen("ui_jackpot"));

        int coins = Coins();
        EngineHost.Seed(9);   // the wheel stops on its second slot, 50 coins
        game.Run("click ui_jackpot/content/spin_button", "wait 15");
        Assert.False(IsOpen("ui_jackpot"));
        Assert.Equal(1, Global.UserData.completeJackpot);
        game.Run("wait 10");
        Assert.Equal(coins + 50, Coins());
    }

    class Prizes : IEventListener
    {
        public List<int> Coins = new List<int>();
        public bool HandleEvent(IEvent evt) { Coins.Add((int)evt.GetEventInfo()); return false; }
    }

    [Fact]
    public void TheWheelsAngleGivesItsSlotAndTheSlotPaysWhatTheTableNames()
    {
        using var game = Player(seed: 1);
        game.Run("wait 5");
        var prizes = new Prizes();
        EventManager.Instance.AddListener(prizes, "jackpot_coins");
        EventManager.Instance.SendEvent(new GameEvent("slot_enter_end"));
        var wheel = GameObject.Find("ui_jackpot").GetComponent<JackpotView>();
        var expected = new List<int>();
        for (int i = 0; i < 8; i++)
        {
            if (i == 4) continue;   // the mini game's slot
            // Where the spin's tween leaves the wheel for slot i.
            wheel.transform.Find("content/main").rotation = Quaternion.Euler(0, 0, -(1800 + (8 - i) * 45));
            wheel.Stop();
            game.Run("wait 1.1");
            expected.Add(int.Parse(new string(SystemConfig.JackpotList[i].Name.TakeWhile(char.IsDigit).ToArray())));
        }
        Assert.Equal(expected, prizes.Coins);
    }

    [Fact]
    public void TheMiniGameSlotOpensTheTiltGameAndItsCaughtCoinsAreThePlayers()
    {
        using var game = Player(seed: 45, fullPoints: Config.MAX_FULL);
        game.Run("wait 5", "tap 512 300", Kill, "wait 11");
        EngineHost.Seed(1);   // the wheel stops on the mini game's slot
        game.Run("click ui_jackpot/content/spin_button", "wait 8.5");
        var mini = GameObject.Find("ui_mini_game");
        Assert.NotNull(mini);

        game.Run("wait 4", "tilt 1 0 0", "wait 0.5", "tilt 0 0 0");
        Assert.Equal(2.9f, mini.transform.Find("monster").localPosition.x, 2);
        var coin = mini.transform.Cast<Transform>().First(t => t.name.StartsWith("mini_coin")).gameObject;
        int worth = coin.GetComponent<MiniGameCoinView>().coins, before = Global.UserData.coin;
        EngineHost.Contact(coin, mini.transform.Find("monster").gameObject);
        game.Run("wait 0.1");
        Assert.Equal(worth.ToString(), EngineHost.FindPath("ui_mini_game/top/txt_got_number").GetComponent<SpriteText>().Text);
        Assert.Equal(before, Global.UserData.coin);

        game.Run("wait 29");   // its 30 s from the first coin, then a second for the last ones
        Assert.NotNull(GameObject.Find("ui_mini_game"));
        game.Run("wait 2");
        Assert.Null(GameObject.Find("ui_mini_game"));
        Assert.False(IsOpen("ui_jackpot"));
        Assert.Equal(before + worth, Global.UserData.coin);
        Assert.Equal(1, Global.UserData.completePrize);
    }
}
