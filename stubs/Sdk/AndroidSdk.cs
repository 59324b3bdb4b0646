// Stands in for the Android Java SDK com.joym.gamecenter.sdk.offline.api.SdkAPI and for
// com.unity3d.player.UnityPlayer (its currentActivity), behind AndroidJavaClass (AndroidJavaBridge.Handler).
// It answers the calls LAldenia makes and sends each reply by name to the LAldenia object on a later
// frame, as UnitySendMessage does. Calls the editor sends to the web server go to the web-server
// stand-in over HTTP (WWW, through http_proxy); the others answer from what they are given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using LMiniJSON;
using UnityEngine;

public static class AndroidSdk
{
    public const string Uid = "100000000";
    /// <summary>Text on the device clipboard.</summary>
    public static string Clipboard = "";
    /// <summary>Packages installed on the device (none unless a test installs one).</summary>
    public static HashSet<string> Installed = new HashSet<string>();
    /// <summary>Unread mails, each an attachment reward as addUserItem takes it; opening the mail page takes them all.</summary>
    public static List<string> Mails = new List<string>();
    /// <summary>Whether an activity page is on.</summary>
    public static bool ActivityOpen;
    /// <summary>Every call, "method(arg,...)", oldest first (pages, ads and logs have no reply).</summary>
    public static List<string> Calls = new List<string>();
    static int appId;
    static string nickname = "wan";

    [ModuleInitializer]
    internal static void Register()
    {
        AndroidJavaBridge.Handler = Call;
    }

    static object Call(string className, string method, object[] a, Type returnType)
    {
        Calls.Add(method + "(" + string.Join(",", a) + ")");
        if (className == "com.unity3d.player.UnityPlayer")
        {
            return new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
        }
        string callback = a.Length > 0 ? a[a.Length - 1] as string : null;
        switch (method)
        {
            case "initAPIT": appId = (int)a[1]; return null;
            case "getUid": return Uid;
            case "getChannelId": return LChannelID.Current;
            case "getNickNameT": return nickname;
            case "getGameArchivePath": return Path.Combine(Application.persistentDataPath, "playerprefs.xml");
            case "getNeverReadMailNum": return Mails.Count;
            case "getActivityPage": return ActivityOpen;
            case "isInstall": return Installed.Contains((string)a[0]);
            case "getBasicWebParams": return Json.Serialize(new Dictionary<string, object> { { "app_id", appId }, { "uid", Uid }, { "channel_id", LChannelID.Current } });
            case "getPacksListT": return Post("bigbear/getPacksList/", callback);
            case "getCDKeyT": return Post("bigbear/getCDKey", callback, "cdkey", a[0]);
            case "getAddRankT": return Post("bigbear/getAddRank/?app_id=" + appId, callback);
            case "addRankDataT": return Post("bigbear/addRankData", callback, "data", a[0]);
            case "updateUserT": return Post("user/updateUser", callback, "nickname", a[0], "phone", a[1]);
            case "getClipboardStr": return Reply(callback, Clipboard);
            case "getActivityPageData": return Reply(callback, "{\"status\":" + (ActivityOpen ? 1 : 0) + "}");
            case "getAllMailListT": return Reply(callback, Json.Serialize(new Dictionary<string, object> { { "status", 1 }, { "data", Mails.ToList() } }));
            case "getMailPage":
                Mails.ForEach(mail => Reply("addUserItem", mail));
                Mails.Clear();
                return null;
            case "uploadGameArchiveFileT":
                string key = Guid.NewGuid().ToString("N");
                File.Copy((string)a[0], Cloud(key));
                return Reply(callback, "{\"status\":1,\"key\":\"" + key + "\"}");
            case "downloadGameArchiveFileT":
                bool kept = File.Exists(Cloud((string)a[0]));
                return Reply(callback, kept ? Json.Serialize(new Dictionary<string, object> { { "status", 1 }, { "key", a[0] }, { "path", Cloud((string)a[0]) } }) : "{\"status\":0}");
            case "getMonthpaycodeT": return Reply(callback, "{\"status\":" + (PaySDK.Charged.Exists(c => c.Contains("包月")) ? 1 : 2) + "}"); // 2: billing never charged a month pay code
            case "getTotelPriceT": return Reply(callback, "{\"status\":1,\"data\":{\"date_sum_pay\":\"0\"}}");
            case "commonMethodT": return Reply(callback, Json.Serialize(new Dictionary<string, object> { { "name", a[0] }, { "status", 1 }, { "data", a[1] } }));
            case "doRestart": EngineLoop.Quit(); return null; // the app's process ends; the next start loads the save
        }
        // the other ...T calls (server archive, notify, PvP, 3v3, ranks, heart): accepted, with what was sent
        return method.EndsWith("T") && !string.IsNullOrEmpty(callback) ? Reply(callback, Json.Serialize(new Dictionary<string, object> { { "status", 1 }, { "data", a.Take(a.Length - 1).ToList() } })) : null;
    }

    static string Cloud(string key)
    {
        return Path.Combine(Path.GetTempPath(), "sdk-cloud-archive-" + key);
    }

    static object Reply(string callback, string data)
    {
        LAldenia.Instance.StartCoroutine(Send(callback, null, data));
        return null;
    }

    static object Post(string route, string callback, params object[] fields)
    {
        WWWForm form = new WWWForm();
        form.AddField("app_id", appId);
        form.AddField("channel_id", LChannelID.Current);
        form.AddField("uid", Uid);
        for (int i = 0; i < fields.Length; i += 2)
        {
            form.AddField((string)fields[i], (string)fields[i + 1]);
        }
        LAldenia.Instance.StartCoroutine(Send(callback, new WWW("http://users.example:8100/" + route, form), null));
        return null;
    }

    static IEnumerator Send(string callback, WWW www, string data)
    {
        yield return www;
        data = www != null ? www.text : data;
        if (callback == "IsNameOK" && data.Contains("\"status\":1"))
        {
            nickname = (string)((Dictionary<string, object>)Json.Deserialize(data))["nickname"];
        }
        if (!string.IsNullOrEmpty(callback))
        {
            LAldenia.Instance.SendMessage(callback, data);
        }
    }
}
