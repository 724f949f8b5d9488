using UnityEngine;

/// <summary>
/// Event names used as keys. Listeners match the string value, not the constant name. LOSE_COIN is
/// "lost_coin" and NO_COIN_ANIM_MONEY is "no_coin_anim_x", so renaming a constant is harmless but
/// changing a value splits senders from listeners. Values must stay unique. Game_PAUSE uses
/// different casing from its neighbours but is otherwise the same kind of key. Per its own note,
/// SLOT_COINS must also be followed by the slot end event.
/// </summary>
public class Events{

    //======================Game Event====================//

    //事件 - 游戏资源加载完毕开始游戏
    public const string GAME_START = "game_start";

    //事件 - 游戏暂停
    public const string Game_PAUSE = "game_pause";

    //事件 - 游戏继续
    public const string GAME_CONTINUE = "game_continue";

    //事件 - 退出游戏
    public const string GAME_EXIT = "game_exit";

    //事件 - 确定真的要退出
    public const string GAME_EXIT_TRUE = "game_exit_true";


    //======================Slot  Event====================//

    //事件 - 老虎机开始
    public const string SLOT_START = "slot_start";

    //事件 - 老虎机停止
    public const string SLOT_STOP = "slot_stop";

    //事件 - 老虎机结束-获得金币
    //注意这个事件产生也必须产生老虎机结束
    //注意和墙面结束的区别
    public const string SLOT_COINS = "slot_coins";

    //事件 - 老虎机获取道具
    public const string SLOT_ITEM = "slot_item";

    //事件 - 老虎机中777
    public const string SLOT_777 = "slot_777";

    //事件 - 老虎机777时的奖励产生
    //比如掉落金币或者道具、召唤反弹板或者延长反弹板时间
    public const string SLOT_AWARDS = "slot_awards";

    //进入结束动画时，吃怪兽
    public const string SLOT_EAT_MONSTER = "slot_eat_monster";

    //======================Coin Event====================//

    //事件 - 获得金币
    public const string GOT_COIN = "got_coin";

    //事件 - 获得道具
    public const string GOT_ITEM = "got_item";

    //事件 - 失去金币
    public const string LOSE_COIN = "lost_coin";

    //事件 - 失去道具
    public const string LOSE_ITEM = "lose_item";

    //事件 - 墙将要开始向上抬起
    public const string WALL_UP = "wall_up";


    //======================Add Time Event====================//

    //事件 - 添加金币
    public const string ADD_COIN = "add_coin";

    //事件 - 添加道具
    public const string ADD_ITEM = "add_item";

    //事件 - 墙停留时间增加
    public const string ADD_WALL_TIME = "add_wall_time";

    //事件 - 反弹板满进度时间
    public const string ADD_FULL_PUSH_TIME = "add_full_push_time";

    //事件 - 777时间
    public const string ADD_777_TIME = "add_777_time";


    //======================Shot  Event====================//

    //事件 - 射击
    public const string SHOT = "shot";

    //事件 - 射击打中
    public const string HIT = "hit";

    //事件 - 射击时有金币掉落
    public const string FALL_COIN = "fall_coin";

    //事件 - 怪兽被打中，减少血量
    public const string MONSTER_ATTACKED = "monster_attacked";

    //事件 - 怪兽死亡
    public const string MONSTER_DEAD = "monster_dead";


    //======================GUI Event====================//

    //事件 - GUI 初始化开始
    public const string GUI_INIT = "gui_init";

    //事件 - GUI 初始化完毕
    public const string GUI_INIT_COMPLETE = "gui_init_complete";

    //事件 - GUI 点击
    public const string GUI_CLICK = "gui_click";

    //事件 - GUI 关闭
    public const string GUI_CLOSE = "gui_close";

    //事件 - GUI 打开主菜单面板
    public const string GUI_OPEN_MENU = "gui_open_menu";

    //事件 - 用户等级增加
    public const string USER_LEVEL_UP = "user_level_up";



    //======================Collection Event====================//

    //事件 - 创建道具
    public const string CREATE_ITEM = "create_item";

    //事件 - 创建的道具添加至集卡
    public const string COLLECTION = "collection";


    //======================Jackpot UI Event====================//

    //事件 - Jackpot 开始
    public const string JACKPOT_START = "jackpot_start";

    //事件 - Jackpot 开始的奖励
    public const string JACKPOT_REWARD = "jackpot_reward";

    //事件 - Jackpot 道具奖励
    public const string JACKPOT_COINS = "jackpot_coins";


    //======================Update User Info Event====================//

    //事件 - 更新用户数据
    public const string UPDATE_USER_INFO = "update_user_info";

    //事件 - 进入结束动画
    public const string SLOT_ENTER_END = "slot_enter_end";


    //======================Setting Event====================//

    //设置 - 连续射击
    public const string SET_CONTINUOUS_SHOOTING = "set_continuous_shooting";

    //设置 - 直射击
    public const string SET_FREE_SHOOTING = "set_free_shooting";

    //设置 - 长按射击
    public const string SET_HOLD_SHOOTING = "set_hold_shooting";

    //设置 - 音乐
    public const string SET_MUSIC = "set_music";

    //设置 - 音效
    public const string SET_SOUND = "set_sound";

    //====================== User  Skill  Event====================//

    //使用技能
    public const string USE_SKILL = "use_skill";

    
    //======================Notify Event========================//

    /**
     * 该事件用于显示通知，会弹出一个文本的UI
     */
    public const string NOTIFY_NORMAL = "notify_normal";

    public const string NOTIFY_CHECK = "notify_check";

    public const string NOTIFY_MONSTER = "notify_monster";

    //显示UI界面或显示数据
    public const string UI_SHOW = "ui_show";

    //完成赠送道具引导
    public const string COMPLETE_TUTORIAL = "complete_tutorial";

    //完成打金币活动
    public const string DAILY_BONUS_REWARD = "daily_bonus_reward";

    //开始游戏该用于关闭封面
    public const string START_GAME = "start_game";

    /**
     *由ui 派送ui 打开的事件 
     */
    public const string UI_OPEN = "ui_open";

    /**
     * 该事件处理满点（100%）以后的函数
     */
    public const string FULL_POINT = "full_point";

    //事件 - 购买商品成功
    public const string BUY_ITEM_SUCCESS = "buy_item_success";

    //事件 - 解锁怪兽
    public const string UNLOCK_MONSTER = "unlock_monster";

    //事件 -  + 金币的金色气泡文字
    public const string ADD_COIN_ANIM = "add_coin_anim";

    //事件 -  + 金币的吃紫色气泡文字
    public const string NO_COIN_ANIM = "no_coin_anim";
    //事件 -  * 纯数字的吃紫气泡文字
    public const string NO_COIN_ANIM_MONEY = "no_coin_anim_x";

    //事件 - 没有击中
    public const string SHOT_MISS = "shot_miss";


    //事件 - 调试代码
    public const string OPEN_DEBUG_MODE = "open_debug_mode";

    //事件  当玩家点击upgrade后，对sendData进行修改升级
    public const string ADD_LEVEL = "add_level";

    //事件 Jackpot 处理事件后，开始转
    public const string JACKPOT_SPIN = "jackpot_spin";

    //事件 rate us
    public const string RATE_US = "rate_us";
}
