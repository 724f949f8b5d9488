/*
 * Holds one player's saved state and fills in first-run defaults in its constructor. The
 * constructor takes a uid from Utili.GetGuid, zeroes the counters, turns sound, free and hold
 * shooting on, and records the device model. Unless Yodo1Manager.isCtays is set, it also records
 * the first resolved local address. It then builds the unlocked-monster list from the monsters
 * whose unlock level is 1. GetUserCollection filters the owned items down to those whose item type
 * is "Collection".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public class UserModel
{
    public string uid;

    public int level;

    public int coin;

    public int xp;

    public int earnCoins;

    public int loseCoins;

    public int earnItems;

    public int loseItems;

    /// <summary>
    /// Comma-separated monster ids such as "1,2"; the constructor fills it from the level-1
    /// monsters.
    /// </summary>
    public string unlockMonsters;

    public string unlockAchievements;

    public int leftSlotTimes;

    public int lastAddCoinTime;

    public int fullPoints;

    public bool openMainMusic;

    public bool openSoundEffect;

    public int leftWallTime;

    public int left777Time;

    public string completeChecklist;

    /// <summary>
    /// 已经完成的收集品列表（彩池：弱怪÷2）
    /// </summary>
    public int completeJackpot;

    public int completePrize;

    public int totalBullet;

    /// <summary>
    /// 当前全屏攻击未中奖子弹数
    /// </summary>
    public int currentMissBullet;

    /// <summary>
    /// 全屏攻击未中奖子弹总数
    /// </summary>
    public int totalMissBullet;

    /// <summary>
    /// 1 Yes 0 No
    /// </summary>
    public bool continuousShooting;

    /// <summary>
    /// 1 Yes 0 No
    /// </summary>
    public bool freeShooting;

    /// <summary>
    /// 1 Yes 0 No
    /// </summary>
    public bool holdShooting;

    public int skillSpiderTimes;

    public int skillShockTimes;

    public int loginTimes;

    /// <summary>
    /// 单次游戏时间统计
    /// </summary>
    public int totalOnlineTime;

    public int lastTotalOnlineTime;

    public int continuousLoginDay;

    /// <summary>
    /// 根据领取奖励的最大天数判断可以领取奖励的天数
    /// </summary>
    public int lastBonusDay;

    /// <summary>
    /// 0为未完成 N为完成的步骤
    /// </summary>
    public int tutorialCompleteStep;

    public int collection9setTimes;

    public string userMode;

    /// <summary>
    /// 用户IP
    /// </summary>
    public string userIP;

    /// <summary>
    /// 是否第一次启动游戏出现三位成就帮助说明
    /// </summary>
    public int newerHelp;

    /// <summary>
    /// 用户游戏版本
    /// </summary>
    public string userVersion;

    /// <summary>
    /// 0普通用户 1好评用户 2好评提示日志
    /// </summary>
    public int isRate;

    /// <summary>
    /// 用户第一次游戏时间
    /// </summary>
    public int firstPlayTIme;

    /// <summary>
    /// 是否通知解除怪物限制 默认是
    /// </summary>
    public bool isNotify;

    /// <summary>
    /// 新下载大礼包购买次数
    /// </summary>
    public int buyNewPacks;

    /// <summary>
    /// 是否激活失败 false激活成功 true激活失败
    /// </summary>
    public bool isActivateFail;

    /// <summary>
    /// The constructor creates this and both pusher lists empty, so they are never null on a new
    /// instance.
    /// </summary>
    public List<UserItemModel> userItems;

    public List<PusherCoinModel> userPusherCoins;

    public List<PusherItemModel> userPusherItems;

    public UserModel()
    {
        this.uid = Utili.GetGuid();
        this.level = 1;
        this.coin = 0;
        this.xp = 0;
        this.earnCoins = 0;
        this.loseCoins = 0;
        this.earnItems = 0;
        this.loseItems = 0;
        this.unlockAchievements = string.Empty;
        this.leftSlotTimes = 0;
        this.fullPoints = 0;
        this.openMainMusic = true;
        this.openSoundEffect = true;
        this.lastAddCoinTime = 0;
        this.leftWallTime = 0;
        this.left777Time = 0;
        this.completeChecklist = string.Empty;
        this.completeJackpot = 0;
        this.completePrize = 0;
        this.totalBullet = 0;
        this.totalMissBullet = 0;
        this.currentMissBullet = 0;
        this.continuousShooting = false;
        // Free and hold shooting start enabled while continuous shooting starts disabled.
        this.freeShooting = true;
        this.holdShooting = true;
        // Each of the two skills starts with one use.
        this.skillSpiderTimes = 1;
        this.skillShockTimes = 1;
        this.userItems = new List<UserItemModel>();
        this.userPusherCoins = new List<PusherCoinModel>();
        this.userPusherItems = new List<PusherItemModel>();
        this.loginTimes = 0;
        this.totalOnlineTime = 0;
        this.lastTotalOnlineTime = 0;
        this.continuousLoginDay = 0;
        this.lastBonusDay = 0;
        this.tutorialCompleteStep = 0;
        this.collection9setTimes = 0;
        // userMode is filled from SystemInfo.deviceModel, the running device's model name.
        this.userMode = SystemInfo.deviceModel;

        // With Yodo1Manager.isCtays true the lookup is skipped entirely and userIP stays null.
        if (!Yodo1Manager.isCtays)
        {
            // Takes the first address resolved for the local host name; with none, userIP stays
            // unset.
            try
            {
                // GetValue(0) throws IndexOutOfRangeException on an empty result and the resolver
                // can throw SocketException; only those two are caught, and other exceptions
                // propagate.
                this.userIP = Dns.GetHostAddresses(Dns.GetHostName()).GetValue(0).ToString();
            }
            catch (Exception e) when (e is SocketException || e is IndexOutOfRangeException)
            {
            }
        }

        this.newerHelp = 0;
        this.userVersion = string.Empty;
        this.isRate = 0;
        this.isNotify = true;
        this.buyNewPacks = 0;

        this.isActivateFail = false;

        // unlockMonsters is still null here, so level-1 ids 1, 2, 3 build "1", then "1,2", then
        // "1,2,3", in the order returned; with none it stays null.
        IEnumerable<MonsterModel> monsters = SystemConfig.GetMonstersByUnlockLevel(1);
        foreach (MonsterModel model in monsters)
        {
            if (string.IsNullOrEmpty(this.unlockMonsters))
            {
                this.unlockMonsters = model.Id.ToString();
            }
            else
            {
                this.unlockMonsters = unlockMonsters + "," + model.Id;
            }
        }

    }

    /// <summary>
    /// Builds a new list each call and calls GetItemModel on every owned item, so each item must
    /// resolve to a model.
    /// </summary>
    public IList<UserItemModel> GetUserCollection()
    {
        return this.userItems.Where(item => {
            return item.GetItemModel().Type == "Collection";
        }).ToList();
    }
}
