using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using UnityEngine;

// One game per test, as play runs it: a fresh data dir, the game's static state reset, and (when
// online) the game-server stand-in as a child process on a free 127.0.0.1 port.
//   using var game = new GameHarness();  game.Boot(online: true);  game.Run("wait 5", "state");
public sealed class GameHarness : IDisposable
{
    // The game's classes whose static fields carry over from one run to the next.
    static readonly Type[] StaticState =
    {
        typeof(Global), typeof(Config), typeof(SystemConfig), typeof(Yodo1Manager), typeof(EventManager),
        typeof(GUIManager), typeof(CAPI), typeof(Logger),
    };

    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    public string ApiUrl { get; private set; } = "http://127.0.0.1:9/";
    public readonly StringBuilder ServerLog = new StringBuilder();
    Process server;

    // Before Boot, the engine is clear and persistentDataPath is the fresh data dir: enough for
    // tests that call the game's code directly.
    public GameHarness()
    {
        Directory.CreateDirectory(DataDir);
        foreach (var (field, value) in FirstValues) field.SetValue(null, Copy(value));
        EngineHost.PersistentDataPath = DataDir;
        EngineHost.Offline = false;
        EngineHost.Reset();
    }

    // Start.Boot as play does; online points API at a new GameServer stand-in.
    public void Boot(bool online = false, int seed = 1, string debugUid = null)
    {
        if (online) StartServer(debugUid);
        Start.Boot(ApiUrl, DataDir, seed, !online);
    }

    // A plain-JSON save of a player past the tutorial, as `change` leaves it, for the next Boot.
    public void SavePlayer(Action<UserModel> change = null)
    {
        SystemConfig.LoadingConfigs();
        var user = new UserModel { tutorialCompleteStep = Config.TUTORIAL_TOTAL_STEP };
        change?.Invoke(user);
        Directory.CreateDirectory(Path.Combine(DataDir, "user"));
        File.WriteAllText(Path.Combine(DataDir, "user", "data.json"), LitJson.JsonMapper.ToJson(user));
    }

    // The SMS-pay stand-in's exports for tests: mark a product paid, forget every mark.
    [DllImport("welneto_4_game")] public static extern int Welneto_TestMarkPaid(string productId);
    [DllImport("welneto_4_game")] public static extern void Welneto_TestReset();

    // Runs play's commands, one a line, and returns what they print.
    public string Run(params string[] lines) => string.Concat(lines.Select(Program.Command));

    void StartServer(string debugUid)
    {
        string dll = Path.Combine(AppContext.BaseDirectory, "GameServer", "GameServer.dll");
        for (int attempt = 0; ; attempt++)
        {
            int port = FreePort();
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            foreach (string a in new[] { dll, "--port", port.ToString() }) info.ArgumentList.Add(a);
            if (debugUid != null) { info.ArgumentList.Add("--debug-uid"); info.ArgumentList.Add(debugUid); }

            var ready = new ManualResetEventSlim();
            server = new Process { StartInfo = info };
            server.OutputDataReceived += (_, e) => { Log(e.Data); if (e.Data?.Contains("stand-in on") == true) ready.Set(); };
            server.ErrorDataReceived += (_, e) => Log(e.Data);
            server.Exited += (_, _) => ready.Set();
            server.EnableRaisingEvents = true;
            server.Start();
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            if (ready.Wait(TimeSpan.FromSeconds(60)) && !server.HasExited)
            {
                ApiUrl = $"http://127.0.0.1:{port}/";
                return;
            }
            StopServer();
            if (attempt == 2) throw new InvalidOperationException("the GameServer stand-in did not start:\n" + ServerLog);
        }
    }

    void Log(string line)
    {
        lock (ServerLog) { ServerLog.AppendLine(line); Monitor.PulseAll(ServerLog); }
    }

    // Whether the server logs a line holding `text` within a few seconds: its output is read on
    // another thread, so a line written before its answer may still be on the way.
    public bool ServerLogged(string text)
    {
        lock (ServerLog)
        {
            for (var end = DateTime.UtcNow.AddSeconds(5); !ServerLog.ToString().Contains(text); Monitor.Wait(ServerLog, 100))
                if (DateTime.UtcNow > end) return false;
            return true;
        }
    }

    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // The static fields' first values, taken before any game code runs (collections copied).
    static readonly List<(FieldInfo Field, object Value)> FirstValues = StaticState
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, Copy(f.GetValue(null)))).ToList();

    static object Copy(object value) => value switch
    {
        Array array => array.Clone(),
        ICollection collection => Activator.CreateInstance(value.GetType(), collection),
        _ => value,
    };

    void StopServer()
    {
        if (server == null) return;
        try { if (!server.HasExited) { server.Kill(true); server.WaitForExit(5000); } } catch (InvalidOperationException) { }
        server.Dispose();
        server = null;
    }

    public void Dispose()
    {
        EngineHost.Reset();
        StopServer();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
