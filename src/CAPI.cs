/*
 * Exposes the game's server calls through one MonoBehaviour: saving the user record, reporting a
 * purchase, confirming an order and fetching debug data. Each public call follows the same order.
 * It sets apiKey to the uppercase hex MD5 of gameId and secret, builds the form through the base
 * CreateForm so the form carries that key, installs the caller's callback as returnDelegate and a
 * private forwarder as doneDelegate, then starts GetInfo as a coroutine. The forwarder passes the
 * APIInfo to returnDelegate unchanged, so callers see a timeout as code -1.
 */
using System.Text;
using System.IO;
using System;
using UnityEngine;
using LitJson;
using System.Security.Cryptography;

public class CAPI : API
{
    /// <summary>
    /// Set in Start to the CAPI component on this object, so it stays null until that object has
    /// run Start.
    /// </summary>
    public static CAPI instance;

    // Use this for initialization
    void Start()
    {
        instance = this.gameObject.GetComponent<CAPI>();
    }

    /// <summary>
    /// Each field of UserModel is copied into UserAPIModel, whose member names become the JSON
    /// keys; a few differ from the source names, such as isRate being sent as discussion. userItems
    /// is serialized on its own first, so it travels as a JSON string inside the outer JSON.
    /// </summary>
    public void SaveUserInfo(API.ReturnDelegate del, UserModel user)
    {
        // 创建一个MD5算法对象
        var md5 = MD5.Create();
        // 创建出一个散列值（hash value）
        var s = md5.ComputeHash(Encoding.UTF8.GetBytes(gameId + secret));
        // 使用for循环，遍历数组，拼接数组中的元素
        string key = String.Empty;
        for (int i = 0; i < s.Length; i++)
        {
            // 使用字符串的格式化语法（大写的X是大写的16进制）
            key += s[i].ToString("X");
        }

        //赋值API Key
        apiKey = key;

        //创建具体参数
        var parameter = new UserAPIModel()
        {
            level = user.level,
            coin = user.coin,
            xp = user.xp,
            earnCoins = user.earnCoins,
            loseCoins = user.loseCoins,
            earnItems = user.earnItems,
            loseItems = user.loseItems,
            unlockMonsters = user.unlockMonsters,
            unlockAchievements = user.unlockAchievements,
            leftSlotTimes = user.leftSlotTimes,
            lastAddCoinTime = user.lastAddCoinTime,
            fullPoints = user.fullPoints,
            openMainMusic = user.openMainMusic,
            openSoundEffect = user.openSoundEffect,
            leftWallTime = user.leftWallTime,
            left777Time = user.left777Time,
            completeCheckList = user.completeChecklist,
            completeJackpot = user.completeJackpot,
            completePrize = user.completePrize,
            currentMissBullet = user.currentMissBullet,
            totalMissBullet = user.totalMissBullet,
            totalBullet = user.totalBullet,
            continuousShooting = user.continuousShooting,
            freeShooting = user.freeShooting,
            holdShooting = user.holdShooting,
            skillSpiderTimes = user.skillSpiderTimes,
            skillShockTimes = user.skillShockTimes,
            loginTimes = user.loginTimes,
            totalOnlineTime = user.totalOnlineTime,
            lastTotalOnlineTime = user.lastTotalOnlineTime,
            continuousLoginDay = user.continuousLoginDay,
            lastBonusDay = user.lastBonusDay,
            tutorialCompleteStep = user.tutorialCompleteStep,
            collection9setTimes = user.collection9setTimes,
            userMode = user.userMode,
            userItems = JsonMapper.ToJson(user.userItems),
            userVersion = user.userVersion,
            discussion = user.isRate,
            firstPlayTime = user.firstPlayTIme,
            isActivateFail = user.isActivateFail,
        };
        object form = CreateForm(user.uid, "user", "saveUserInfo", JsonMapper.ToJson(parameter));

        // The callbacks are installed only after the form is built. Replacing them drops any
        // callback left from an earlier call.
        InitReturnDelegate(del);
        InitDoneDelegate(SaveUserInfoDel);

        // The coroutine runs on this MonoBehaviour, so the request stops if its GameObject is
        // deactivated or the component is destroyed.
        StartCoroutine(GetInfo(form));
    }

    private void SaveUserInfoDel(APIInfo info)
    {
        if (returnDelegate != null)
        {
            returnDelegate(info);
        }
    }

    public void BuyItemReportAndroid(API.ReturnDelegate del, string uId, int itemId, float price, string userInfo)
    {
        // 创建一个MD5算法对象
        var md5 = MD5.Create();
        // 创建出一个散列值（hash value）
        var s = md5.ComputeHash(Encoding.UTF8.GetBytes(gameId + secret));
        // 使用for循环，遍历数组，拼接数组中的元素
        string key = String.Empty;
        for (int i = 0; i < s.Length; i++)
        {
            // 使用字符串的格式化语法（大写的X是大写的16进制）
            key += s[i].ToString("X");
        }

        //赋值API Key
        apiKey = key;
        var parameter = new JsonData();
        parameter["itemId"] = itemId;
        parameter["price"] = price;
        // price goes out as a float in the JSON, and platformType is always 1 for this call.
        parameter["platformType"] = 1;
        parameter["userInfo"] = userInfo;
        // The JsonData overload serializes these four entries into the data field, with uId passed
        // separately as the uid field.
        object form = CreateForm(uId, "payment", "buyItemReportAndroid", parameter);

        InitReturnDelegate(del);
        InitDoneDelegate(BuyItemReportAndroidDel);

        StartCoroutine(GetInfo(form));
    }

    private void BuyItemReportAndroidDel(APIInfo info)
    {
        if (returnDelegate != null)
        {
            returnDelegate(info);
        }
    }

    public void ConfirmedByFEAndroid(API.ReturnDelegate del, string uId, string nonce, string orderId, string orderTime)
    {
        // 创建一个MD5算法对象
        var md5 = MD5.Create();
        // 创建出一个散列值（hash value）
        var s = md5.ComputeHash(Encoding.UTF8.GetBytes(gameId + secret));
        // 使用for循环，遍历数组，拼接数组中的元素
        string key = String.Empty;
        for (int i = 0; i < s.Length; i++)
        {
            // 使用字符串的格式化语法（大写的X是大写的16进制）
            key += s[i].ToString("X");
        }

        //赋值API Key
        apiKey = key;
        var parameter = new JsonData();
        parameter["nonce"] = nonce;
        parameter["orderId"] = orderId;
        parameter["orderTime"] = orderTime;
        // nonce, orderId and orderTime are sent as strings exactly as passed in.
        object form = CreateForm(uId, "payment", "confirmedByFEAndroid", parameter);

        InitReturnDelegate(del);
        InitDoneDelegate(ConfirmedByFEAndroidDel);

        StartCoroutine(GetInfo(form));
    }

    private void ConfirmedByFEAndroidDel(APIInfo info)
    {
        if (returnDelegate != null)
        {
            returnDelegate(info);
        }
    }

    /**
     * 拉取debug数据
     */
    public void DebugUser(API.ReturnDelegate del, string uId)
    {
        // 创建一个MD5算法对象
        var md5 = MD5.Create();
        // 创建出一个散列值（hash value）
        var s = md5.ComputeHash(Encoding.UTF8.GetBytes(gameId + secret));
        // 使用for循环，遍历数组，拼接数组中的元素
        string key = String.Empty;
        for (int i = 0; i < s.Length; i++)
        {
            // 使用字符串的格式化语法（大写的X是大写的16进制）
            key += s[i].ToString("X");
        }

        //赋值API Key
        apiKey = key;
        var parameter = new JsonData();
        // No entries are added, so the request identifies the user only through the uid and key
        // fields.
        object form = CreateForm(uId, "debug", "debugUser", parameter);

        InitReturnDelegate(del);
        InitDoneDelegate(DebugUserDel);

        StartCoroutine(GetInfo(form));
    }

    /// <summary>
    /// This is public, unlike the other forwarders, but does the same thing: it hands the result to
    /// returnDelegate if one is set.
    /// </summary>
    public void DebugUserDel(APIInfo info)
    {
        if (returnDelegate != null)
        {
            returnDelegate(info);
        }
    }

    void LoadUserAccount(JsonData data)
    {

    }
}
