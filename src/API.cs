/*
 * Sends one request to the game server and turns the JSON reply into an APIInfo. A caller first
 * builds the request with a CreateForm overload, which also records a masked copy for the log,
 * then runs GetInfo as a coroutine. GetInfo polls until the reply arrives or the timeout passes,
 * fills the APIInfo, renews apiKey on success and hands the result to doneDelegate. Subclasses
 * route doneDelegate on to the public returnDelegate so outside callers get the result.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.IO;
using System;
using UnityEngine;
using LitJson;
using System.Security.Cryptography;

public class API : MonoBehaviour
{
    protected const string gameId = "1";
    protected const string secret = "1";

    protected bool m_Lock;
    protected bool m_Expires;
    /// <summary>
    /// Seconds before a request counts as expired. GetInfo polls every 0.5 s and stops once the
    /// elapsed total exceeds this, so 10 gives up after the 21st poll, at 10.5 s.
    /// </summary>
    protected float m_ExpiresTime = 10;

    /// <summary>
    /// Sent as the key field of each form and replaced after every successful reply. Its value is
    /// masked as *** in the request log.
    /// </summary>
    protected string apiKey = String.Empty;

    /// <summary>
    /// Decides both how CreateForm packs the request and how GetInfo sends it. It must not change
    /// between those two calls, because GetInfo casts the form to the type CreateForm returned for
    /// this value.
    /// </summary>
    public static string URLType = "POST";
    public static string baseUrl = "http://203.0.113.10/coinpusher_android/api/coinpusher.php";

    protected delegate void DoneDelegate(APIInfo apiInfo);
    protected DoneDelegate doneDelegate;
    public delegate void ReturnDelegate(APIInfo apiInfo);
    public ReturnDelegate returnDelegate;

    protected IEnumerator GetInfo(object form)
    {
        WWW www = null;

        m_Lock = true;

        string key = String.Empty;
        m_Expires = false;
        APIInfo info = new APIInfo();

        // With no URL no request is made, and doneDelegate still receives the untouched APIInfo.
        if (!String.IsNullOrEmpty(baseUrl))
        {
            Logger.Add(baseUrl + (String.IsNullOrEmpty(apiKey) ? currentData : currentData.Replace(apiKey, "***")));
            if (URLType == "POST")
            {
                www = new WWW(baseUrl, (WWWForm)form);
            }
            else if (URLType == "GET")
            {
                www = new WWW(baseUrl + (string)form);
            }

            float recordTime = 0;
            float stepTime = 0.5f;
            while (!www.isDone)
            {
                yield return new WaitForSeconds(stepTime);
                recordTime += stepTime;
                if (recordTime > m_ExpiresTime)
                {
                    m_Expires = true;
                    info.code = -1;
                    break;
                }
            }

            // A reply without a JSON object (a network error leaves the text empty) fails as a
            // timeout does.
            if (!m_Expires && www.text.IndexOf("{") < 0)
            {
                info.code = -1;
            }
            else if (!m_Expires)
            {
                // Text before the first brace is skipped so that only the JSON object is parsed.
                var startIndex = www.text.IndexOf("{");
                var data = JsonMapper.ToObject(www.text.Substring(startIndex));
                // A code of 0 means success: only then is data kept and the key renewed; any other
                // code is logged with its message.
                info.code = Convert.ToInt32(data["code"].ToString());
                if (info.code == 0)
                {
                    info.data = data["data"];
                }
                else
                {
                    info.data = null;
                }
                // systemTime is read as an integer, and the start time stored next subtracts the
                // truncated seconds since startup, e.g. 5000 - (int)12.7 = 4988.
                info.systemTime = Convert.ToInt32(data["systemTime"].ToString());
                info.version = data["version"].ToString();
                info.msg = data["msg"].ToString();

                //计算出游戏启动时间（更准确）
                SystemConfig.GameStartTime = info.systemTime - (int)Time.time;

                // On success the next key is the uppercase hex MD5 of gameId, secret and the
                // reply's newKey. Each byte is formatted without padding, so byte 10 adds A and
                // byte 171 adds AB, which means the key can be shorter than 32 characters.
                if (info.code == 0)
                {
                    // 创建一个MD5算法对象
                    var md5 = MD5.Create();
                    // 创建出一个散列值（hash value）
                    var s = md5.ComputeHash(Encoding.UTF8.GetBytes(gameId + secret + info.newKey));
                    // 使用for循环，遍历数组，拼接数组中的元素
                    for (int i = 0; i < s.Length; i++)
                    {
                        // 使用字符串的格式化语法（大写的X是大写的16进制）
                        key += s[i].ToString("X");
                    }

                    //赋值API Key
                    apiKey = key;
                }
                else
                {
                    Debug.Log("Error: [ code : " + info.code + " message : " + info.msg + " ]");
                }
            }
        }

        // This runs on every path, including timeouts and replies without JSON, so callers must
        // check info.code; -1 marks either of those cases.
        if (doneDelegate != null)
        {
            doneDelegate(info);
        }

        m_Lock = false;
    }

    /// <summary>
    /// Takes the uid from the parameter object itself, so the parameter must contain a uid entry.
    /// </summary>
    protected object CreateForm(string mod, string act, JsonData parameter)
    {
        var uid = parameter["uid"].ToString();
        return CreateForm(uid, mod, act, parameter);
    }

    protected object CreateForm(string uid, string mod, string act, JsonData parameter)
    {
        var data = parameter.ToJson();

        return CreateForm(uid, mod, act, data);
    }

    private string currentData = string.Empty;

    /// <summary>
    /// Builds the same fields twice. The query string is kept in currentData for logging, and the
    /// return value is a WWWForm for POST, the query string for GET, or null for any other URLType.
    /// The key field uses apiKey as it stands at this moment.
    /// </summary>
    protected object CreateForm(string uid, string mod, string act, string strParameter)
    {
        StringBuilder parmData = new StringBuilder();
        parmData.Append("?");
        parmData.Append("mod=" + mod);
        parmData.Append("&act=" + act);
        parmData.Append("&uid=" + uid);
        parmData.Append("&key=" + apiKey);
        parmData.Append("&data=" + strParameter);
        parmData.Append("&needKey=0");
        currentData = parmData.ToString();

        if (URLType == "POST")
        {
            WWWForm form = new WWWForm();
            form.AddField("mod", mod);
            form.AddField("act", act);
            form.AddField("uid", uid);
            form.AddField("key", apiKey);
            form.AddField("data", strParameter);
            form.AddField("needKey", 0);

            return form;
        }
        else if (URLType == "GET")
        {
            return parmData.ToString();
        }
        else
            return null;
    }

    /// <summary>
    /// Add and Remove combine callbacks, while Init replaces all of them with one. Both delegate
    /// fields belong to the instance, so a finishing request calls whatever was installed last.
    /// </summary>
    protected void AddDoneDelegate(DoneDelegate del)
    {
        doneDelegate += del;
    }

    protected void RemoveDoneDelegate(DoneDelegate del)
    {
        doneDelegate -= del;
    }

    protected void InitDoneDelegate(DoneDelegate del)
    {
        doneDelegate = del;
    }

    public void AddReturnDelegate(ReturnDelegate del)
    {
        returnDelegate += del;
    }

    public void RemoveReturnDelegate(ReturnDelegate del)
    {
        returnDelegate -= del;
    }

    public void InitReturnDelegate(ReturnDelegate del)
    {
        returnDelegate = del;
    }
}
