/*
 * Holds the game's shared names and tuning values in one static class. These cover object, UI and
 * effect names, resource paths, sound clip names and Chinese display text, plus numbers for the
 * wall, pusher, belt, arena, weapon, slot, coin supply and physics. The strings are const and
 * fixed at compile time, while the numbers are public static fields that any code can read or
 * change at run time. Other code reads these by name; for example, Entrance builds its tip list
 * from L_TIP1 to L_TIP5.
 */
using UnityEngine;

public static class Config
{
    //Object Name
    public const string SLOT = "slot";
    public const string ARENA = "arena";
    public const string PUSHER = "pusher";
    public const string WEAPON = "weapon";

    //UI Name
    public const string UI_MENU = "ui_menu";
    /// <summary>
    /// Each name is compared as an exact string, so spelling and case, as in ui_confrim, must stay
    /// as they are for lookups to keep matching.
    /// </summary>
    public const string UI_FULL_BAR = "ui_full_bar";
    public const string UI_TOP = "ui_top";
    public const string UI_RIGHT = "ui_right";
    public const string UI_RELOAD = "ui_reload";
    public const string UI_ALERT = "ui_alert";
    public const string UI_CONFRIM = "ui_confrim";
    public const string UI_LOADING = "ui_loading";
    public const string UI_DAILY_BONUS = "ui_daily_bonus";

    //Effect Name
    public const string COIN = "coin";
    public const string COIN_SLIVER = "coin_sliver";
    public const string COIN_FLASH = "coin_flash";
    public const string COIN_FLASH_LEFT = "coin_flash_left";
    public const string COIN_FLASH_RIGHT = "coin_flash_right";
    public const string SLOT_EFFECT = "slot_effect";
    public const string ITEM_LOST = "item_lost";
    public const string PULL_CENTER = "pull_center";
    public const string PULL_LIGHT = "pull_light";

    //Jackpot UI Name
    public const string UI_JACKPOT = "ui_jackpot";
    public const string UI_JACKPOT_OVER = "ui_jackpot_over";

    //Menu UI Name
    public const string LEVEL_UP = "level_up";
    public const string UI_SHOP = "ui_shop";
    public const string UI_COLLECTION = "ui_collection";
    public const string UI_CODEX = "ui_codex";
    public const string UI_CHECKLIST = "ui_checklist";
    public const string UI_SETTING = "ui_setting";
    public const string UI_HELP = "ui_help";
    public const string UI_ABOUT = "ui_about";
    public const string UI_ABOUT_BAIDU = "ui_about_baidu";
    public const string UI_ABOUT_VALDEDOR = "ui_about_valdedor";
    public const string UI_ABOUT_CTAYX = "UI_about_ctayx";
    public const string UI_ABOUT_TENCENT = "UI_about_tencent";

    //Tutorial UI Name
    public const string UI_SPIDER = "tutorial_spider";
    /// <summary>
    /// tutorial_Wall keeps its capital W, and string comparison is case-sensitive.
    /// </summary>
    public const string UI_WALL = "tutorial_Wall";
    public const string UI_TUTORIAL_TIP = "tutorial_tip_nwe";

    //Path
    public const string MAIN_CAMERA_PATH = "Prefab/General/Camera/MainCamera";
    /// <summary>
    /// ITEM_PATH and ITEM_2D_PATH end in a slash and SLOT_ITEM_PATH ends in Slot_, so a name or
    /// number is appended to form a full path. The other paths each name one prefab, in the same
    /// form as the Resources.Load paths used in Entrance.
    /// </summary>
    public const string ITEM_PATH = "Prefab/Item/";
    public const string ITEM_2D_PATH = "Prefab/Item2D/";
    public const string BACKGROUND_PATH = "Prefab/General/background";
    public const string SLOT_ANIMATION_PATH = "Prefab/General/SlotAnimation";
    public const string SLOT_ITEM_PATH = "Prefab/SlotItem/Slot_";

    //Sound Effect
    public const string SOUND_MAIN1 = "0726-BGM_music_01";
    /// <summary>
    /// Clip names are kept exactly as written, spaces included, as in 17_extra bonus.
    /// </summary>
    public const string SOUND_MAIN2 = "0726-BGM_music_02";
    public const string SOUND_CLICK = "1_Click";
    public const string SOUND_CLOSE = "2_close";
    public const string SOUND_GOT_COIN = "3_coin_collect";
    public const string SOUND_SLOT_SPINNING = "4_slot_spinning";
    public const string SOUND_SLOT_STOP = "5_slot_stop";
    public const string SOUND_SLOT_COINS = "6_coin_collect_many";
    public const string SOUND_SLOT_ITEM = "7_item_win";
    public const string SOUND_SLOT_777 = "8_777_bigwin";
    public const string SOUND_WALL_UP = "9_wallup";
    public const string SOUND_SHOOT = "10_Shoot_1";
    public const string SOUND_HIT = "11_hit";
    public const string SOUND_FALL_COIN = "12_coin_reward";
    public const string SOUND_LEVELUP = "13_levelup";
    public const string SOUND_LOST_COIN = "14_coin_lost";
    public const string SOUND_MONSTER_ATTACKED = "15_monster_hit";
    public const string SOUND_MONSTER_DEAD = "16_monster_death";
    public const string SOUND_BONUS = "17_extra bonus";
    public const string SOUND_MONSTER_EAT = "18_slot_monster_eat";
    public const string SOUND_GOT_ITEM = "19_item front";
    public const string SOUND_LOSE_ITEM = "20_item side";
    public const string SOUND_JACKPOT_START = "21_demon roar";
    public const string SOUND_UI_OPEN = "22_open";
    public const string SOUND_FULL_POINT = "24_full point";
    public const string SOUND_JACKPOT_SPIN = "25_Jackpot spin";
    public const string SOUND_5_COINS = "26_5-coins";
    public const string SOUND_10_COINS = "27_10-coins";
    public const string SOUND_25_COINS = "28_25-coins";
    public const string SOUND_MONSTER_DEAD_123 = "29_monster1-2-3";
    public const string SOUND_MONSTER_DEAD_45 = "30_monster4-5";
    public const string SOUND_MONSTER_DEAD_6 = "31_monster6";
    public const string SOUND_MONSTER_DEAD_7 = "32_monster7";
    public const string SOUND_MONSTER_DEAD_8 = "33_monster8";
    public const string SOUND_MONSTER_DEAD_9 = "34_monster9";

    //Language String
    public const string L_OUT_OF_COINS = "金币用光啦！我们赠送你额外的50个金币！祝你好运！";
    /// <summary>
    /// %num% is a placeholder for a number to be swapped in before the text is shown;
    /// L_LEVEL_UNLOCK uses the same token.
    /// </summary>
    public const string L_GAINED_COINS = "线下仍然能够得到%num%金币的馈赠！哦耶";
    public const string L_PURCHASE_SUCCESS = "购买成功！";
    public const string L_NOT_ENOUGH_COINS = "你没有足够的金币！";
    public const string L_TRANSACTION_FAILED = "交易失败，请重试！";
    public const string L_NETWORK_NOT_CONNECT = "无法连接网络！";
    public const string L_CONFRIM_OUT_OF_COINS = "金币用光啦！进入商店购买更多金币吧！";
    public const string L_CONFRIM_EXIT_APP = "确定真的要退出游戏吗？";
    public const string L_CONFRIM_RETURN_MAIN = "确定真的要返回到主菜单吗？";
    public const string L_CONFRIM_ALREADY_HAVE = "你已经拥有此道具。";

    public const string L_MUSIC = "音乐";
    public const string L_SOUND = "音效";

    public const string L_LEVEL_UNLOCK = "等级%num%解锁！";
    public const string L_SECOND = "秒";
    public const string L_MINUTE = "分";
    public const string L_HOUR = "小时";

    public const string L_TIPS = "提示:";
    public const string L_TIP1 = "瞄准目标点击射击!";
    /// <summary>
    /// L_TIP2 and L_TIP3 hold the same text, so Entrance's random pick among the five tips shows it
    /// with a chance of 2 in 5. The 30 in that text is written in literally and does not follow
    /// COIN_MAX_PROVIDE.
    /// </summary>
    public const string L_TIP2 = "金币回复上限:30金币";
    public const string L_TIP3 = "金币回复上限:30金币";
    public const string L_TIP4 = "按住屏幕可持续射击!";
    public const string L_TIP5 = "手指在屏幕上滑动可以同时射出多只箭矢!";

    public const string L_SET = "组";
    public const string L_LV = "等级";
    public const string L_ADD = "增加";
    public const string L_WALL = "墙";


    //Slot Config///

    //Wall Pos
    public static float COIN_DROP_HEIGHT = ( -8f / 20 );

    //Pusher Config//

    public static Vector3 WALL_MOVE_MAX = new Vector3(0, 16f / 50, 0);
    /// <summary>
    /// The fractions evaluate to y = 0.32 for MAX and -0.32 for MIN, while WALL_MOVE_IDLE sits at y
    /// = -3, well below both.
    /// </summary>
    public static Vector3 WALL_MOVE_MIN = new Vector3(0, - 16f / 50, 0);
    public static Vector3 WALL_MOVE_IDLE = new Vector3(0, -3, 0);

    /// <summary>
    /// MIN has the larger z, 1.2, and MAX the smaller, 0.4. Both keep y at 1.44, so the two differ
    /// by 0.8 along z only.
    /// </summary>
    public static Vector3 PUSHER_MOVE_MIN = new Vector3(0, 1.44f, 1.2f);
    public static Vector3 PUSHER_MOVE_MAX = new Vector3(0, 1.44f, 0.4f);

    public static float PUSHER_MOVE_FULL = 2f;
    public static float PUSHER_VELOCITY = 0.3f;
    public static float PUSHER_MOVE_TIME = 2f;
    public static float PUSHER_MOVE_FULL_TIME = 3f;

    //Cur Use The Time
    public static float WALL_TIME = 15f;

    public static float WALL_MOVE_TIME = 1.5f;
    public static float PUSHER_SKOCK_TIME = 1f;
    /// <summary>
    /// PUSHER_SKOCK_TIME and PUSHER_SHOCK_ANGLE are spelled differently, and code must use each
    /// name exactly as written.
    /// </summary>
    public static float PUSHER_SHOCK_ANGLE = -7f;

    //Monster Eat Go Item Range
    public static float PUSHER_GET_RANGE =  - 5f;

    //Belt Config
    public static float BELT_VELOCITY = 6f / 5;
    /// <summary>
    /// BELT_VELOCITY is 6/5 = 1.2, and the belt's start position is offset only on x.
    /// </summary>
    public static Vector3 BELT_INIT_POSITION = new Vector3(-8.37f, 0, 0);

    //Arena Config//

    //Each session create number
    public static int ARENA_MONSTER_NUMBER = 10;
    /// <summary>
    /// 6f / 5 is float division and gives 1.2; written without the f, 6 / 5 would be integer
    /// division and give 1. The same holds for every fraction in this class.
    /// </summary>
    public static float ARENA_MONSTER_CREATE_VELOCITY = 6f / 5;

    //The MonsterBehaviour .idle .wait diff Time
    public static int MONSTER_IDLE_TIMES = 1;
    /// <summary>
    /// MONSTER_IDLE_TIMES is an int count, while the wait time is a float of 2.5.
    /// </summary>
    public static float MONSTER_IDLE_WAIT_TIME = 2.5f;

    //Weapon Config//

    //Weapon Rotate
    public static float WEAPON_ROTATE_VELOCITY = 6f / 5;
    /// <summary>
    /// This evaluates to 0.8, and WEAPON_ROTATE_VELOCITY above it to 1.2.
    /// </summary>
    public static float WEAPON_ROTATE_ANGLE = 4f / 5;

    //Bullet Move
    public static float BULLET_VELOCITY = 4f/4;

    //Create Bullet Time
    public static float RULLET_TIME = 1f / 10;

    //Max Bullet Number
    public static int MAX_BULLET_NUMBER = 4;

    //Slot 777
    public static float SLOT_777_BASE_RATE = 1f / 10;
    /// <summary>
    /// The base rates evaluate to 0.1 and 0.02, and the add steps just below to 0.05 and 0.003.
    /// </summary>
    public static float SLOT_FULL_777_BASE_RATE = 2f / 100;

    public static float SLOT_777_ADD_STEP = 5f / 100;
    public static float SLOT_FULL_777_ADD_STEP = 3f / 1000;

    //Provide Config//

    //Offline Revive
    public static int COIN_ONLINE_INTERVAL = 30; //seconds
    /// <summary>
    /// Only COIN_ONLINE_INTERVAL is marked as seconds. The offline interval's number, 360, is 12
    /// times the online one.
    /// </summary>
    public static int COIN_OFFLINE_INTERVAL = 360;
    /// <summary>
    /// COIN_MAX_PROVIDE and COIN_OFFLINE_MAX_PROVIDE are both 30 but are separate fields, so each
    /// can be tuned on its own.
    /// </summary>
    public static int COIN_MAX_PROVIDE = 30;
    public static int COIN_OFFLINE_MAX_PROVIDE = 30;

    //Max Full
    public static int MAX_FULL = 100;

    //Max Newer Help Times
    public static int MAX_NEWER_HELP_TIMES = 1;

    //对新手玩家开放新手帮助礼包的最高等级
    public static int MAX_NEWER_HELP_LEVEL = 5;

    //评价 URL
    public static string RATE_US_URL = "https://play.google.com/store/apps/details?id=com.renlavik.CoinBlast&feature";

    //评价赠送金币个数
    public static int RATE_US_REWARD_COINS = 50;


    //小游戏配置
    public static float MINI_GAME_MONSTER_SPEED = 20f;
    public static float MINI_GAME_COIN_SPEED = 10f;

    //满盘道具的高度
    public static float FULL_BAR_ANIM_SHOW = 100f;

    //金币的Mass，drag，angulardrag
    public static float COIN_MASS = 50000f;
    /// <summary>
    /// Coin mass is ten times COLLECTION_MASS, while both sets use drag 0.7 and angular drag 0.
    /// </summary>
    public static float COIN_DRAG = 0.7f;
    public static float COIN_ANGULARDRAG = 0f;

    //集卡Mass、drag，angulardrag
    public static float COLLECTION_MASS = 5000f;
    public static float COLLECTION_DRAG = 0.7f;
    public static float COLLECTION_ANGULARDRAG = 0f;

    //新手引导总的步骤
    public static int TUTORIAL_TOTAL_STEP = 12;
}
