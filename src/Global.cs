/*
 * Holds static state shared across the whole game: the resource loader, player data, cameras, UI
 * manager, game state, tutorial progress, order fields, and popup and cover objects. In Global
 * only tips has an initializer, so every other field stays null, zero or false until other code
 * assigns it.
 */
using System;
using LitJson;
using UnityEngine;

//转换销售类型
public static class CostType
{
    public const string DOLLAR = "dollar";
    public const string COIN = "coin";
}
//全局数据类
public static class Global {

    public static ResourceLoader loader;
    //加载游戏的所有预知
    public static GameObject resource;
    //玩家的游戏数据
    public static UserModel UserData;
    //主相机
    public static Camera MainCamera;
    public static Camera GUICamera;
    //界面管理
    public static UIManager UIManager;
    //游戏全局状态
    public static GameState.State GameState;
    //教程的步骤
    public static int TutorialStep;
    public static bool TutorialShoot;
    public static string buyKey;
    public static string orderId;
    public static string orderTime;
    //加载的动画
    public static LoadingView loading;
    public static bool debuger;
    public static bool isNotReturn;
    public static bool isMonsterIntroduce;
    public static UIPopView ui_Alert;
    public static GameObject tutorialTip;
    //暂停刷怪界面
    public static GameObject ui_Cover;

    public static Version version;

    public static string gameVersion;

    /// <summary>
    /// Eight fixed tip sentences, so any index used to pick one must stay between 0 and 7.
    /// </summary>
    public static string[] tips = new string[]{"您知道吗？在东方帝国有一位着名的月光女神，她从天上来到地上，把月光布洒遍人间。","您知道吗？如果事先知道障碍物之间的间隔，可以使用您的计算结果找出所需的角度。","您知道吗？为弥补过去的失误，您可以在指定关卡使用渔具来进行补救。","您知道吗？一个4星级敌人若击杀后不能恢复原形，则会型态反转。","您知道吗？游戏时间一长，边缘地区会冻结住，但不会结冰。","您知道吗？在少数几个关卡中，或许有方法让您避免攻击僵持不下的僚挠。", "您知道吗？您手上的双色涡轮可在瞬间停止或反转颜色。", "您知道吗？击杀量达4倍您的等级数后，波次将增加。"};

    public static bool noCoinTip;

}
