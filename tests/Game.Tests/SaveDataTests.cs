/*
 * Calls UnityFactory.SaveData and LoadData directly, without booting, to check the save format. It
 * covers the encrypted round trip, two-decimal rounding of board positions, the tutorial gate on
 * saving, loading plain JSON, and a fresh player when no file exists. Each test starts from
 * NewGame, which loads the config tables a new UserModel relies on.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
    // A new player (UserModel) needs the tables, as in the game.
    static GameHarness NewGame()
    {
        var game = new GameHarness();
        SystemConfig.LoadingConfigs();
        return game;
    }

    static string SaveFile(GameHarness game) => Path.Combine(game.DataDir, "user", "data.json");

    [Fact]
    public void SaveDataWritesAnEncryptedSaveThatLoadDataReadsBack()
    {
        using var game = NewGame();
        Global.TutorialStep = Config.TUTORIAL_TOTAL_STEP;
        // lastTotalOnlineTime 1200 must come back as totalOnlineTime 1200 after loading.
        Global.UserData = new UserModel { coin = 123, level = 4, lastTotalOnlineTime = 1200 };
        string uid = Global.UserData.uid;
        var coinObject = new GameObject("coin");
        coinObject.AddComponent<Rigidbody>();
        var coin = coinObject.AddComponent<CoinView>();
        coin.transform.position = new Vector3(1.234f, 2f, -3.456f);
        var item = new GameObject("card").AddComponent<ItemView>();
        item.itemId = 3001;
        item.transform.position = new Vector3(0.5f, 1f, 2f);

        // The coin list holds a null; the load finds a single coin, so the null entry is skipped.
        Assert.True(UnityFactory.SaveData(new List<CoinView> { coin, null }, new List<ItemView> { item }));

        string text = File.ReadAllText(SaveFile(game));
        // The word "coin" is absent and the text does not parse as JSON, which shows the file is
        // encrypted.
        Assert.DoesNotContain("coin", text);
        Assert.ThrowsAny<JsonException>(() => JsonMapper.ToObject(text));

        Global.UserData = null;
        // LoadData stamps the current gameVersion into userVersion, so "9.9" is expected back.
        Global.gameVersion = "9.9";
        UnityFactory.LoadData();

        var user = Global.UserData;
        Assert.Equal((uid, 123, 4, 1200, "9.9"), (user.uid, user.coin, user.level, user.totalOnlineTime, user.userVersion));
        var savedCoin = Assert.Single(user.userPusherCoins);
        // Positions are rounded to two decimals: 1.234 becomes 1.23 and -3.456 becomes -3.46.
        Assert.Equal((1.23, 2.0, -3.46), (savedCoin.p_x, savedCoin.p_y, savedCoin.p_z));
        var savedItem = Assert.Single(user.userPusherItems);
        Assert.Equal((3001, 0.5, 2.0), (savedItem.id, savedItem.p_x, savedItem.p_z));
    }

    [Fact]
    public void SaveDataWritesNothingBeforeTheTutorialEnds()
    {
        using var game = NewGame();
        Directory.CreateDirectory(Path.GetDirectoryName(SaveFile(game)));
        File.WriteAllText(SaveFile(game), "earlier save");
        // One step short of the tutorial's end: SaveData returns false and leaves the earlier file
        // as it was.
        Global.TutorialStep = Config.TUTORIAL_TOTAL_STEP - 1;
        Global.UserData = new UserModel { coin = 5 };

        Assert.False(UnityFactory.SaveData(new List<CoinView>(), new List<ItemView>()));
        Assert.Equal("earlier save", File.ReadAllText(SaveFile(game)));
    }

    [Fact]
    public void LoadDataAcceptsPlainJsonAndStartsAFreshPlayerWithoutASave()
    {
        using var game = NewGame();
        Directory.CreateDirectory(Path.GetDirectoryName(SaveFile(game)));
        File.WriteAllText(SaveFile(game), JsonMapper.ToJson(new UserModel { uid = "plain", coin = 77 }));

        UnityFactory.LoadData();
        Assert.Equal(("plain", 77), (Global.UserData.uid, Global.UserData.coin));

        // With no file, LoadData makes a new player: a new uid, level 1 and 0 coins.
        File.Delete(SaveFile(game));
        UnityFactory.LoadData();
        Assert.NotEqual("plain", Global.UserData.uid);
        Assert.Equal((1, 0), (Global.UserData.level, Global.UserData.coin));
    }
}
