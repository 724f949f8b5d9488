/*
 * Loads every config table once through SystemConfig.LoadingConfigs inside a GameHarness, then
 * checks sample values from each table through SystemConfig's lookups and lists and the Config and
 * Global statics the load fills; each trailing comment names the table a check reads.
 */
using System.Linq;
using Xunit;

public class SystemConfigTests
{
    [Fact]
    public void LoadingConfigsReadsEveryShippedTable()
    {
        using var game = new GameHarness();
        // Zeroing these statics first means the later equality checks can only pass if
        // LoadingConfigs itself wrote the values.
        Config.COIN_ONLINE_INTERVAL = 0;
        Config.WALL_MOVE_TIME = 0;

        SystemConfig.LoadingConfigs();

        Assert.True(SystemConfig.Loaded);
        Assert.Equal(30, Config.COIN_ONLINE_INTERVAL);                 // config
        Assert.Equal(1.5f, Config.WALL_MOVE_TIME);
        Assert.Equal("1.0.1", Global.gameVersion);                     // game_version: the last row
        Assert.Equal("Coin", SystemConfig.GetItemById(1000).Type);      // item
        Assert.Equal(20, SystemConfig.GetItemsByType("Collection").Count);
        Assert.Equal(1, SystemConfig.GetBulletById(1).Damage);          // bullet
        Assert.Equal(3003, SystemConfig.GetCollectionById(1).Item4);    // collection
        Assert.Equal(9, SystemConfig.GetCollectionListsByCollectionId(5).Count); // collection_level
        Assert.Equal(30, SystemConfig.GetLevelById(1).Count);           // leveling
        // A request past the table, here 150, still returns a row, and that row has Id 99.
        Assert.Equal(99, SystemConfig.GetLevelById(150).Id);
        var bear = SystemConfig.GetMonsterById(4);                      // monster
        Assert.Equal((2, false, 5), (bear.Hp, bear.IsSlot, bear.FullPoints));
        Assert.Contains(SystemConfig.GetMonstersByUnlockLevel(1), m => m.Id == 1);
        Assert.Equal(2001, SystemConfig.GetSlotById(1).ItemId);         // slot: 1 is 777
        Assert.Equal(7, SystemConfig.SlotList.Max(s => s.Id));
        Assert.Equal(67, SystemConfig.CheckList.Count);                 // checklist: every row
        Assert.Equal("完成小游戏500次", SystemConfig.GetCheckById(67).Description);
        // Ids run 0 to 7 in order, so index 7 below is the row with Id 7.
        Assert.Equal(Enumerable.Range(0, 8), SystemConfig.JackpotList.Select(j => j.Id)); // jackpot
        Assert.Equal(0.03, SystemConfig.JackpotList[7].Rate);
        Assert.Equal(7000, SystemConfig.GetSpecialCoinByItemId(7000).ItemId); // special_coin
        Assert.NotEmpty(SystemConfig.helpList);                          // help
        var bonus = SystemConfig.GetBonusByItemId(9004);                 // daily_bonus
        Assert.Equal((10, "1000,100|2001,1|8000,2|8001,2"), (bonus.day, bonus.reward));
    }
}
