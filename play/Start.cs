using System;
using System.Runtime.InteropServices;
using UnityEngine;

// The start of the game: scene 0 as the engine loaded it, and the SMS-pay SDK's hook into the
// engine. play's commands and the tests start the game through here.
public static class Start
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void SendMessageFunction(IntPtr objectName, IntPtr methodName, IntPtr message);

    [DllImport("welneto_4_game")]
    static extern void Welneto_SetUnitySendMessage(SendMessageFunction function);

    // Kept alive for as long as the SDK may call it.
    static readonly SendMessageFunction sendMessage = (o, m, s) =>
        EngineHost.UnitySendMessage(Marshal.PtrToStringUTF8(o), Marshal.PtrToStringUTF8(m), Marshal.PtrToStringUTF8(s));

    public static void Boot(string apiUrl, string dataDirectory, int? seed, bool offline)
    {
        API.baseUrl = apiUrl;
        EngineHost.PersistentDataPath = dataDirectory;
        EngineHost.Offline = offline;
        if (seed.HasValue) EngineHost.Seed(seed.Value);
        EngineHost.Reset();
        EngineHost.SceneLoader = LoadScene;
        Welneto_SetUnitySendMessage(sendMessage);
        EngineHost.LoadScene(0);
    }

    // Scene 0: the board's parent, the cache of scene objects, and the entrance with the GUI camera.
    public static void LoadScene(int index)
    {
        new GameObject("Model");

        var resource = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Resource"));
        resource.name = "Resource";
        resource.AddComponent<ResourceLoader>();

        var entrance = new GameObject("Entrance");
        entrance.transform.position = new Vector3(0, 100, 0);
        entrance.AddComponent<Camera>();
        var uiManager = new GameObject("UI Manager");
        uiManager.transform.parent = entrance.transform;
        uiManager.AddComponent<UIManager>();
        entrance.AddComponent<Entrance>();
    }
}
