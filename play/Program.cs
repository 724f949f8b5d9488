/*
 * Reads the command-line options, boots the game through Start.Boot, then runs one command per
 * line of standard input until input ends or a line reads "quit". Command splits a line into words
 * and maps the first word to an EngineHost call, a direct TAP on an EZ GUI control, a transform
 * move, a hierarchy dump or the user data as JSON, returning any text to print. Find turns a path
 * into an active object or throws ArgumentException, which Main catches along with format and
 * index errors and prints as a "? " line so the session goes on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;

// The start: `dotnet run --project play -- [--api URL] [--data DIR] [--seed N] [--offline]`, then
// one command a line on standard input (see the README).
public static class Program
{
    /// <summary>
    /// Returns 2 on an unknown option before anything boots, and 0 once input ends or "quit" is
    /// read.
    /// </summary>
    public static int Main(string[] args)
    {
        string api = "http://127.0.0.1:8080/";
        string data = Path.Combine(Path.GetTempPath(), "coinpusher-data");
        int? seed = null;
        bool offline = false;
        // An option that takes a value reads the next argument through ++i, so "--seed 5" moves i
        // past the 5.
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--api": api = args[++i]; break;
                case "--data": data = args[++i]; break;
                case "--seed": seed = int.Parse(args[++i]); break;
                case "--offline": offline = true; break;
                default: Console.Error.WriteLine("usage: play [--api URL] [--data DIR] [--seed N] [--offline]"); return 2;
            }
        }

        // Booting comes before the loop, so scene 0 exists by the first command.
        Start.Boot(api, data, seed, offline);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The line is trimmed first, so " quit " also ends the loop, while "quit now" goes on
            // to Command and is reported as unknown.
            if (line.Trim() == "quit") break;
            try
            {
                // Command returns text with its own trailing newline, or an empty string for
                // commands that only act on the game.
                Console.Write(Command(line));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
        return 0;
    }

    // Runs one command and returns what it prints.
    public static string Command(string line)
    {
        // RemoveEmptyEntries keeps runs of spaces or tabs from making empty words; a blank line
        // gives no words and prints nothing.
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return string.Empty;
        switch (w[0])
        {
            case "wait":
                EngineHost.Run(Number(w[1]));
                return string.Empty;
            case "tap":
                // A missing coordinate makes w[2] throw IndexOutOfRangeException, which Main
                // prints as a "? " line.
                EngineHost.Tap(Number(w[1]), Number(w[2]));
                EngineHost.Step();
                EngineHost.Step();
                return string.Empty;
            case "key":
                // Enum.Parse is case-sensitive here and throws ArgumentException for a name
                // KeyCode lacks, which Main reports.
                EngineHost.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                EngineHost.Step();
                return string.Empty;
            case "tilt":
                EngineHost.Tilt(new Vector3(Number(w[1]), Number(w[2]), Number(w[3])));
                return string.Empty;
            case "click":
                var control = Find(w[1]).GetComponent<AutoSpriteControlBase>();
                if (control == null) return "? no control at " + w[1] + "\n";
                // The TAP goes straight into OnInput, as a touch on the control would, with no hit
                // test against the screen.
                var tap = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP };
                control.OnInput(ref tap);
                EngineHost.Step();
                return string.Empty;
            case "contact":
                EngineHost.Contact(Find(w[1]), Find(w[2]));
                EngineHost.Step();
                return string.Empty;
            case "move":
                // No step runs after the move, so its effects show only after a later wait, tap or
                // key.
                Find(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
                return string.Empty;
            case "dump":
                var text = new StringBuilder();
                // With a path only that object's subtree is dumped; without one, every root is.
                foreach (GameObject root in w.Length > 1 ? new[] { Find(w[1]) } : EngineHost.Roots())
                    Dump(root.transform, 0, text);
                return text.ToString();
            case "state":
                return JsonMapper.ToJson(Global.UserData) + "\n";
            default:
                return "? unknown command " + w[0] + "\n";
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static GameObject Find(string path)
    {
        GameObject go = EngineHost.FindPath(path);
        if (go == null) throw new ArgumentException("no active object " + path);
        return go;
    }

    static void Dump(Transform t, int depth, StringBuilder text)
    {
        // Returning here also skips every child, so an inactive parent hides its whole subtree.
        if (!t.gameObject.activeInHierarchy) return;
        Vector3 p = t.position;
        // Each level indents two spaces and positions round to two decimals, e.g. "  Coin (1.5, 0,
        // -2.25)".
        text.Append(' ', depth * 2).Append(t.name).Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
        var toggle = t.gameObject.GetComponents<UIStateToggleBtn>().FirstOrDefault();
        var slider = t.gameObject.GetComponents<UISlider>().FirstOrDefault();
        var label = t.gameObject.GetComponents<SpriteText>().FirstOrDefault();
        var control = t.gameObject.GetComponents<AutoSpriteControlBase>().FirstOrDefault();
        // A SpriteText label wins over the control's own text, and its newlines become "\n" so
        // each object stays on one output line.
        if (label != null && label.Text.Length > 0) text.Append(" \"").Append(label.Text.Replace("\n", "\\n")).Append('"');
        else if (control != null && control.Text.Length > 0) text.Append(" \"").Append(control.Text).Append('"');
        if (toggle != null) text.Append(" state ").Append(toggle.StateNum);
        if (slider != null) text.Append(" value ").Append(slider.Value.ToString("0.##", CultureInfo.InvariantCulture));
        text.Append('\n');
        foreach (Transform child in t) Dump(child, depth + 1, text);
    }
}
