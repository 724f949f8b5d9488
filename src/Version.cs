/*
 * Asks the server for the game's current version. VersionCheck sets apiKey to the MD5 of gameId
 * plus secret in hex, builds a "system" / "getVersion" request carrying Global.gameVersion,
 * registers the caller's delegate and VersionCheck_Done, then runs GetInfo as a coroutine. When
 * the reply arrives, progress is set to 1, the progress callback runs, and the caller's delegate
 * receives the APIInfo.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using LitJson;

//游戏版本检测
public class Version : API
{
    public delegate void UpdateProgressDelegate();
    public UpdateProgressDelegate updateProgressDel;

    public float checkingProgress;

    public void VersionCheck(ReturnDelegate del)
    {
        // The "X" format drops a byte's leading zero, so 0x0A adds "A" rather than "0A".
        apiKey = string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(gameId + secret)).Select(b => b.ToString("X")));

        var parameter = new JsonData();
        // A null version is sent as an empty string.
        parameter["version"] = Global.gameVersion ?? string.Empty;
        object form = CreateForm(string.Empty, "system", "getVersion", parameter);

        // Both delegates are set before the coroutine starts, so the reply always finds them.
        InitReturnDelegate(del);
        InitDoneDelegate(VersionCheck_Done);

        StartCoroutine(GetInfo(form));
    }

    private void VersionCheck_Done(APIInfo info)
    {
        checkingProgress = 1;
        if (updateProgressDel != null)
        {
            updateProgressDel();
        }
        if (returnDelegate != null)
        {
            returnDelegate(info);
        }
    }
}
