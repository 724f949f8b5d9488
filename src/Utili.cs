/*
 * Helpers for files, save encryption, dates and time text. Config files come from Resources and
 * JSON files from persistentDataPath, and both readers return an empty string when the file is
 * absent. EncryptDES and DecryptDES undo each other: UTF-8 bytes, DES with a fixed key and IV,
 * then Base64, and the reverse. Dates become yyyyMMdd integers that compare in calendar order, and
 * ConvertInt2ShortTime writes seconds with the localized unit words.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

//工具类
public static class Utili
{
    //存档加密的密钥
    private static readonly byte[] desKey = Encoding.ASCII.GetBytes("cpush#01");
    /// <summary>
    /// DES takes an 8-byte key and an 8-byte IV.
    /// </summary>
    private static readonly byte[] desIV = Encoding.ASCII.GetBytes("cpush#iv");

    //读取Resources下的配置文件
    public static string ReadConfigFile(string name, string folder)
    {
        TextAsset asset = Resources.Load(folder + "/" + name) as TextAsset;
        return asset != null ? asset.text : string.Empty;
    }

    //读取persistentDataPath下的文件
    public static string ReadJsonFile(string folder, string name)
    {
        // The file is read from persistentDataPath/folder/name.json.
        string path = Path.Combine(Application.persistentDataPath, folder, name + ".json");
        return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
    }

    public static void SaveJsonFile(string folder, string name, string text)
    {
        string directory = Path.Combine(Application.persistentDataPath, folder);
        // CreateDirectory does nothing when the folder already exists, so saving needs no separate
        // check.
        Directory.CreateDirectory(directory);
        File.WriteAllText(Path.Combine(directory, name + ".json"), text);
    }

    public static string EncryptDES(string text)
    {
        using (DES des = DES.Create())
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(des.CreateEncryptor(desKey, desIV).TransformFinalBlock(data, 0, data.Length));
        }
    }

    public static string DecryptDES(string text)
    {
        using (DES des = DES.Create())
        {
            byte[] data = Convert.FromBase64String(text);
            // Text that is not Base64 throws FormatException, and text not made by EncryptDES
            // fails inside the decryptor.
            return Encoding.UTF8.GetString(des.CreateDecryptor(desKey, desIV).TransformFinalBlock(data, 0, data.Length));
        }
    }

    //每次调用都是一个新的guid
    public static string GetGuid()
    {
        return Guid.NewGuid().ToString();
    }

    //日期的数字形式（yyyyMMdd），可以比较先后
    public static int GetToday()
    {
        return ConvertDate2Int(DateTime.Now);
    }

    public static int GetYesterday()
    {
        return ConvertDate2Int(DateTime.Now.AddDays(-1));
    }

    private static int ConvertDate2Int(DateTime date)
    {
        // Year Y, month 3, day 5 gives Y * 10000 + 305.
        return date.Year * 10000 + date.Month * 100 + date.Day;
    }

    //Unix时间（秒）
    public static long ConvertDateTime2Long(DateTime time)
    {
        // A local or unspecified DateTime is taken at the machine's local offset.
        return new DateTimeOffset(time).ToUnixTimeSeconds();
    }

    public static string ConvertInt2ShortTime(int seconds)
    {
        // 3725 seconds gives 1 hour and 2 minutes with the seconds dropped, 125 gives 2 minutes 5
        // seconds, and 45 gives 45 seconds.
        int hour = seconds / 3600;
        int minute = seconds % 3600 / 60;
        int second = seconds % 60;
        if (hour > 0)
        {
            return hour + Config.L_HOUR + minute + Config.L_MINUTE;
        }
        if (minute > 0)
        {
            return minute + Config.L_MINUTE + second + Config.L_SECOND;
        }
        return second + Config.L_SECOND;
    }

    public static TimeSpan ConvertInt2TimeSpan(int seconds)
    {
        return TimeSpan.FromSeconds(seconds);
    }

    public static bool InArray(string value, string[] array)
    {
        return Array.IndexOf(array, value) >= 0;
    }
}
