/*
 * Holds static switches and product id strings shared across the game; UserModel, for one, skips
 * its local address lookup when isCtays is true. All fields are mutable statics, so a change made
 * anywhere is seen everywhere.
 */
using UnityEngine;

public class Yodo1Manager : MonoBehaviour
{
    /// <summary>
    /// Never assigned here, so it starts as false.
    /// </summary>
    public static bool is_Pay;

    /// <summary>
    /// true开启日志
    /// </summary>
    public static bool isDebug = Application.platform == RuntimePlatform.WindowsEditor ? true : false;

    /// <summary>
    /// Starts false, like the channel flags below except isUnicom, which starts true.
    /// </summary>
    public static bool isSlotDebug = false;
    /// <summary>
    /// 激活此版本场次,测试前[为0]
    /// </summary>
    public static int ActivateLevel = 5;
    /// <summary>
    /// 是否第一次运行SE恢复激活机制
    /// </summary>
    public static bool isFirstRunSE = true;
    /// <summary>
    /// 是否第一次运行MM恢复激活机制
    /// </summary>
    public static bool isFirstRunMM = true;

    /// <summary>
    /// 是否第一次运行SE恢复激活机制(付费墙修改)
    /// </summary>
    public static bool isFirstRun_SE = true;
    /// <summary>
    /// 是否第一次运行MM恢复激活机制(付费墙修改)
    /// </summary>
    public static bool isFirstRun_MM = true;

    /// <summary>
    /// true百度渠道
    /// </summary>
    public static bool isCmcc_Baidu = false;

    /// <summary>
    /// true发行商渠道
    /// </summary>
    public static bool isCmcc_Valdedor = false;

    /// <summary>
    /// true天翼渠道
    /// </summary>
    public static bool isCtays = false;

    /// <summary>
    /// true应用宝渠道
    /// </summary>
    public static bool isTencent = false;

    /// <summary>
    /// true联通
    /// </summary>
    public static bool isUnicom = true;

    /// <summary>
    /// Each product id equals its own field name. These fields are static but not readonly, so code
    /// can reassign them at run time.
    /// </summary>
    public static string product_unlock = "product_unlock";
    public static string product_money80 = "product_money80";
    public static string product_money100 = "product_money100";
    public static string product_money200 = "product_money200";
    public static string product_money300 = "product_money300";
    public static string product_money500 = "product_money500";
    public static string product_spider = "product_spider";
    public static string product_earthquake = "product_earthquake";
    public static string product_lucky_777 = "product_lucky_777";
    public static string product_succession = "product_succession";
    public static string product_hulan = "product_hulan";
    public static string product_special = "product_special";
}
