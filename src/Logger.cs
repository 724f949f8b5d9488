/*
 * Collects log lines in one static list, each stored with a trailing newline; Info returns that
 * list itself, so readers see later additions.
 */
using System.Collections.Generic;

//运行日志，LogView显示
public static class Logger
{
    private static List<string> info = new List<string>();

    public static List<string> Info
    {
        get { return info; }
    }

    public static void Add(string text)
    {
        info.Add(text + "\n");
    }
}
