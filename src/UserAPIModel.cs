/// <summary>
/// Flat copy of saved user fields, mostly matching UserModel by name. userItems is a string here,
/// and it lacks uid, userIP, newerHelp, isRate, isNotify, buyNewPacks and the pusher lists but adds
/// discussion. completeCheckList and firstPlayTime differ in capitalisation from UserModel's
/// completeChecklist and firstPlayTIme.
/// </summary>
public class UserAPIModel
{
    public int level;

    public int coin;

    public int xp;

    public int earnCoins;

    public int loseCoins;

    public int earnItems;

    public int loseItems;

    public string unlockMonsters;

    public string unlockAchievements;

    public int leftSlotTimes;

    public int lastAddCoinTime;

    public int fullPoints;

    public bool openMainMusic;

    public bool openSoundEffect;

    public int leftWallTime;

    public int left777Time;

    public string completeCheckList;

    public int completeJackpot;

    public int completePrize;

    public int currentMissBullet;

    public int totalMissBullet;

    public int totalBullet;

    public bool continuousShooting;

    public bool freeShooting;

    public bool holdShooting;

    public int skillSpiderTimes;

    public int skillShockTimes;

    public int loginTimes;

    public int totalOnlineTime;

    public int lastTotalOnlineTime;

    public int continuousLoginDay;

    public int lastBonusDay;

    public int tutorialCompleteStep;

    public int collection9setTimes;

    public string userMode;

    public string userItems;

    public string userVersion;

    public int discussion;

    public int firstPlayTime;

    public bool isActivateFail;
}
