/*
 * The fields of one server reply, filled from its JSON.
 */
using LitJson;

//服务器返回的信息
public class APIInfo
{
    public int code;
    public JsonData data;
    public int systemTime;
    public string version;
    public string msg;
    public string newKey;
}
