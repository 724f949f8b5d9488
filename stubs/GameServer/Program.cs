// Stand-in for the game's server (the coinpusher.php behind API.baseUrl). It answers the form
// that API.CreateForm posts (mod, act, uid, key, data, needKey) with the envelope API.GetInfo
// reads: {"code":0,"data":{...},"systemTime":<unix s>,"version":"...","msg":"..."}.
// Everything is kept in memory and lost when the program ends.
//
//   dotnet run --project stubs/GameServer -- [--port N] [--debug-uid UID]... [--version V]
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;

int port = 8080;
string version = "1.0";
var debugUids = new HashSet<string>();
for (int i = 0; i < args.Length; i++)
{
    string? value = i + 1 < args.Length ? args[i + 1] : null;
    switch (args[i])
    {
        case "--port" when int.TryParse(value, out port) && port > 0 && port < 65536: i++; break;
        case "--debug-uid" when !string.IsNullOrEmpty(value): debugUids.Add(value); i++; break;
        case "--version" when !string.IsNullOrEmpty(value): version = value; i++; break;
        default:
            Console.Error.WriteLine($"bad option '{args[i]}'. Options: --port N, --debug-uid UID (repeatable), --version V");
            return 2;
    }
}

// The key CAPI sends: MD5 of gameId + secret (both "1" in API.cs), each byte written with
// ToString("X"): upper case and without a leading zero (0x0B gives "B"), so it may be shorter
// than 32 characters. GetInfo's later re-key adds APIInfo.newKey, which nothing sets, so the
// key stays the same.
const string GameId = "1", Secret = "1";
string expectedKey = string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(GameId + Secret)).Select(b => b.ToString("X")));

var users = new Dictionary<string, JsonObject>();        // uid -> last saved user data
var reports = new List<JsonObject>();                      // every buy report, in order
var nonces = new Dictionary<string, string>();            // nonce given -> uid it was given to

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"GameServer stand-in on http://127.0.0.1:{port}/ version {version}, debug uids: {(debugUids.Count == 0 ? "none" : string.Join(",", debugUids))}");

while (true)
{
    var ctx = listener.GetContext();
    var fields = Fields(ctx.Request);
    string mod = fields["mod"] ?? "", act = fields["act"] ?? "", uid = fields["uid"] ?? "";
    int code;
    string msg;
    var data = new JsonObject();
    try
    {
        (code, msg) = fields["key"] != expectedKey ? (1, "wrong key") : Handle(mod, act, uid, fields["data"] ?? "", data);
    }
    catch (Exception e)
    {
        (code, msg) = (9, "server error: " + e.Message);
    }
    if (code != 0)
        data = new JsonObject();
    var envelope = new JsonObject
    {
        ["code"] = code,
        ["data"] = data,
        ["systemTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
        ["version"] = version,
        ["msg"] = msg,
    };
    byte[] body = Encoding.UTF8.GetBytes(envelope.ToJsonString());
    Console.WriteLine($"{DateTime.Now:HH:mm:ss} {ctx.Request.HttpMethod} {mod}/{act} uid={uid} -> {code} {msg}");
    ctx.Response.ContentType = "application/json; charset=utf-8";
    ctx.Response.ContentLength64 = body.Length;
    ctx.Response.OutputStream.Write(body);
    ctx.Response.Close();
}

(int, string) Handle(string mod, string act, string uid, string dataText, JsonObject answer)
{
    switch (mod + "/" + act)
    {
        case "user/saveUserInfo":
        {
            if (uid == "")
                return (3, "no uid");
            if (ParseObject(dataText) is not JsonObject user)
                return (3, "bad data");
            users[uid] = user;
            return (0, "saved");
        }
        case "payment/buyItemReportAndroid":
        {
            if (ParseObject(dataText) is not JsonObject report)
                return (3, "bad data");
            string nonce = Guid.NewGuid().ToString("N");
            nonces[nonce] = uid;
            report["uid"] = uid;
            report["nonce"] = nonce;
            reports.Add(report);
            answer["nonce"] = nonce;
            return (0, "reported");
        }
        case "payment/confirmedByFEAndroid":
        {
            // A nonce confirms once, and only for the uid it was given to.
            string? nonce = ParseObject(dataText)?["nonce"]?.ToString();
            if (nonce == null || !nonces.TryGetValue(nonce, out var owner) || owner != uid)
                return (4, "unknown nonce");
            nonces.Remove(nonce);
            answer["nonce"] = nonce;
            return (0, "confirmed");
        }
        case "debug/debugUser":
            answer["flag"] = debugUids.Contains(uid) ? "1" : "0";
            return (0, "ok");
        case "system/getVersion":
            answer["version"] = version;
            return (0, "ok");
        default:
            return (2, "unknown mod/act");
    }
}

// The posted url-encoded form (URLType "POST"), else the query string (URLType "GET").
static System.Collections.Specialized.NameValueCollection Fields(HttpListenerRequest request)
{
    var fields = HttpUtility.ParseQueryString(request.Url?.Query ?? "");
    if (request.HasEntityBody)
    {
        using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
        var form = HttpUtility.ParseQueryString(reader.ReadToEnd());
        foreach (string? name in form.AllKeys)
            if (name != null)
                fields[name] = form[name];
    }
    return fields;
}

static JsonObject? ParseObject(string text)
{
    try { return JsonNode.Parse(text) as JsonObject; }
    catch (System.Text.Json.JsonException) { return null; }
}
