/*
 * Bridges the game to a native Android SDK class through AndroidJavaClass static calls and, inside
 * the editor, to HTTP test endpoints through the TestOnPC coroutines. Most requests store the
 * caller's delegate in a single per-request field and then pass the name of a private handler
 * method on this object. The handler parses the string reply and invokes that stored delegate, so
 * each new request of a kind replaces any earlier pending caller. Startup runs in a fixed order:
 * Awake caches the instance, then Start calls initSDK, which creates the Java class, fires OnInit,
 * maps the channel and fetches the server parameter list. Game-side behaviour such as alerts, item
 * changes and level unlocks goes through the LSDKInf registered with RegisterSDKInf, which several
 * paths dereference without checking.
 */
using UnityEngine;
using System.Collections;
using LMiniJSON;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System;

/// <summary>
/// Kept alive across scene loads by Awake. Instance falls back to a scene search only while nothing
/// is cached.
/// </summary>
public class LAldenia : MonoBehaviour {

    /// <summary>
    /// Copied into LBaseData.appId in Awake and passed to initAPIT, the editor form and the editor
    /// URLs, so it must be set in the Inspector before the object wakes.
    /// </summary>
    public int appId = 0;

    /// <summary>
    /// In the editor IsHaveInternet returns this flag instead of the device reachability, so
    /// clearing it exercises every offline branch without unplugging anything.
    /// </summary>
    public bool testInternetPC = true;
    /// <summary>
    /// The comparison is strict, so a square screen counts as portrait.
    /// </summary>
    internal bool isLandscape
    {
        get
        {
            return Screen.width > Screen.height;
        }
    }

    /// <summary>
    /// 游戏参数当前只支持一个key 和 value 的测试
    /// </summary>
    public string testParamKey = "";
    /// <summary>
    /// In the editor only, onGotPackageListData writes this value into the server param dictionary
    /// under testParamKey before ParseParam runs, adding or overriding one server value. An empty
    /// key disables the injection.
    /// </summary>
    public string testParamValue = "";

    /// <summary>
    /// Cache for getChannelID. initAPI clears it outside the editor, so an Inspector value only
    /// survives in the editor, and the first non-empty SDK answer is kept for the rest of the
    /// session.
    /// </summary>
    public string chanelId = "";
    /// <summary>
    /// Set by RegisterSDKInf. GetBasicForm, SetParamJson, ParseReward, OpenWebPage and GetGameRank
    /// read it without a null check, so it has to be registered before those run.
    /// </summary>
    public LSDKInf mInf;
    private static LAldenia _instance;
    public static LAldenia Instance
    {
        get
        {
            // Unity's overloaded equality makes a destroyed instance compare equal to null, so in
            // that case the scene is searched again rather than a dead object being returned.
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<LAldenia>();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Created only on Android in initAPI. It stays null in the editor and on other platforms,
    /// which is why nearly every SDK call below is guarded by a null check.
    /// </summary>
    private AndroidJavaClass mJavaClass;
    /// <summary>
    /// Single-slot result delegates: each request overwrites its slot, so when two requests of the
    /// same kind overlap, only the later caller receives the answer, and it may receive the first
    /// reply.
    /// </summary>
    private System.Action<string> OnGetMailResultCallback = null;
    private System.Action<string> OnUploadGameArchiveFileResultCallback = null;
    private System.Action<bool> OnDownloadGameArchiveFileResultCallback = null;
    /// <summary>
    /// Keyed by the methodKey given to CallCommonMethod. CallCommonMethodCallback finds the entry
    /// through the reply's name field, and entries are overwritten by the next call with the same
    /// key rather than removed after firing.
    /// </summary>
    private Dictionary<string, System.Action<string>> callbacks = new Dictionary<string, System.Action<string>>();
    internal AndroidJavaClass GetSDKJavaClass()
    {
        return mJavaClass;
    }

    public LLogSender logSender;

    #region 回调接口回调

    /// <summary>
    /// Pushes the current player stats to the SDK as five separate setter calls. It runs just
    /// before the ad, mail, web and activity pages are opened, so those pages see current values.
    /// Charges are truncated to int, so 12.9 paid today is sent as 12. The Java calls are skipped
    /// when mJavaClass is null, but mInf and LPayment are still read.
    /// </summary>
    private void SetParamJson()
    {
        var distance = LRank.highestScore;//历史最远距离
        var dayCharge = (int)LPayment.Instance.TodayPay;//今日充值
        var totalPrice = (int)LPayment.Instance.TotalPay;//总共充值

        var level = mInf.GetGameLevel(true);
        var dropCount = mInf.getPackageData();

        CallMethod("setPlayerScore", distance);
        CallMethod("setPlayerDayCharge", dayCharge);
        CallMethod("setPlayerTotalPrice", totalPrice);
        CallMethod("setPlayerLevel", level);
        CallMethod("setPlayerDropCount", dropCount);
    }
    /// <summary>
    /// Builds the same stats as a single JSON object with a linkType tag. Unlike SetParamJson, it
    /// keeps the charge values unconverted and reads highestDistance for distance. The string is
    /// logged before it is returned.
    /// </summary>
    private string getParamJson(string linkType = "normal")
    {
        string str = "";
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["distance"] = LRank.highestDistance;
        param["score"] = LRank.highestScore;
        param["dropCount"] = mInf.getPackageData();
        param["dayCharge"] = LPayment.Instance.TodayPay;
        param["totalPrice"] = LPayment.Instance.TotalPay;
        param["level"] = mInf.GetGameLevel(true);
        param["linkType"] = linkType;//normal,start,success,fail
        str = Json.Serialize(param);
        LLog.d("getParamJson:" + str);
        return str;
    }
    #endregion

    #region 自己编写的方法
    /// <summary>
    /// Base POST body for the editor coroutines TestOnPC and TestUpdateNickName. The uid field is a
    /// constant rather than the SDK UID. mInf must already be registered, because the line after
    /// the log still reads its package data.
    /// </summary>
    private WWWForm GetBasicForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("app_id", appId);
        form.AddField("channel_id", getChannelID());
        if (mInf == null) Debug.LogError("mInf == null");
        form.AddField("data", mInf.getPackageData());
        form.AddField("payLimit", (int)LPayment.Instance.TodayPay);
        form.AddField("uid", "100000000");
        return form;
    }

    /// <summary>
    /// Any route counts as online, whether carrier data or local network. Reachability only shows
    /// that a route exists, not that a server will answer.
    /// </summary>
    public bool IsHaveInternet
    {
        get
        {
            if (Application.isEditor)
            {
                return testInternetPC;
            }
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
    #endregion
    // Use this for initialization
    void Awake()
    {
        // Keeping the GameObject across scene changes also keeps every stored callback and the
        // cached Java class alive. Setting _instance here spares Instance a scene search.
        DontDestroyOnLoad(gameObject);
        _instance = this;
        LBaseData.appId = appId;
        // Runs in Awake, so the item manager is initialized before Start reaches initSDK and the
        // server replies that add, upgrade or check items.
        LItemManager.Instance.Intialize();
    }

    /// <summary>
    /// Static and shared with the OnInit accessor. It becomes true only after onInit has been
    /// invoked in initAPI.
    /// </summary>
    private static bool isAlreadyInited = false;

    private static System.Action onInit;

    /// <summary>
    /// A handler added after initialization runs at once inside add, and handlers added earlier run
    /// when initAPI fires onInit. Removing a handler cannot undo a call that has already run.
    /// </summary>
    public static event Action OnInit
    {
        add
        {
            onInit += value;
            if (isAlreadyInited)
            {
                value();
            }
        }
        remove
        {
            onInit -= value;
        }
    }

    /// <summary>
    /// initSDK runs from Start rather than Awake, so other objects' Awake methods get a chance to
    /// call RegisterSDKInf first.
    /// </summary>
    void Start()
    {
        initSDK();
       
    }

    /// <summary>
    /// Replaces any earlier interface. In the editor, getPackageListData starts TestOnPC from
    /// Start, and the coroutine runs up to its first yield synchronously, reaching GetBasicForm,
    /// which reads mInf. The interface must therefore be registered before Start.
    /// </summary>
    public void RegisterSDKInf(LSDKInf inf)
    {
        mInf = inf;
    }

    /// <summary>
    /// initAPI comes first so mJavaClass exists before getPackageListData calls getPacksListT on
    /// Android. The package list is requested last, after logging and LCheckLUG are set up.
    /// </summary>
    internal void initSDK()
    {
        initAPI();


        LRank.Initialize();
        logSender = new LLogSender();
        logSender.Initialize();

        // Adds LCheckLUG only when its static instance is unset, so this method does not attach a
        // second component to an object that already has one.
        if (LCheckLUG.instance == null)
        {
            gameObject.AddComponent<LCheckLUG>();
        }
        getPackageListData();
    }

    #region 回调接口
    /// <summary>
    /// Runs the native init, notifies OnInit, initializes LSDKManager, then maps the channel to
    /// LBaseData.gameChannel. The order matters: OnInit handlers run before the channel mapping
    /// below, so they see whatever gameChannel held beforehand.
    /// </summary>
    private void initAPI()
    {
        LLog.d("initAPI");

        // Outside the editor the Inspector channel is discarded, so getChannelID has to ask the
        // SDK.
        if (!Application.isEditor) chanelId = "";
        if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass = new AndroidJavaClass("com.joym.gamecenter.sdk.offline.api.SdkAPI");
            LLog.d("mJavaClass:" + mJavaClass);

            // The using blocks dispose the Java references to UnityPlayer and the activity after
            // initAPIT receives the activity, appId and an empty string.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    LLog.d("initAPIT start");
                    mJavaClass.CallStatic("initAPIT", jo, appId, "");
                    LLog.d("InitSDK end");
                }
            }
        }
        Debug.Log("Init End");
        // onInit fires before isAlreadyInited is set, so a handler that subscribes another handler
        // from inside this call does not get the immediate replay in the add accessor.
        if (onInit != null)
        {
            onInit();
        }
        isAlreadyInited = true;

        LSDKManager.Instance.Initialize();

        // The first matching check wins. When no check matches, gameChannel keeps whatever value
        // it already had.
        if (LChannelID.IsCMMM)
        {
            LBaseData.gameChannel = LGameChannel.移动MM;
        }
        else if (LChannelID.IsCM)
        {
            LBaseData.gameChannel = LGameChannel.移动;
        }
        else if (LChannelID.IsCU)
        {
            LBaseData.gameChannel = LGameChannel.联通;
        }
        else if (LChannelID.IsCT)
        {
            LBaseData.gameChannel = LGameChannel.电信;
        }

        // This default can be overridden later by onGotPackageListData when the server sends
        // isShowCostConfirm.
        LBaseData.isNeedCurrencyConfirm = true;
    }

    /// <summary>
    /// Asks the server only when the local month-gift purchase flag is set and a network route
    /// exists. The reply comes back to OnGotValidateVIPStatusData by name.
    /// </summary>
    private void ValidateVIPStatus()
    {
        if (LMonthGiftManager.GetIsMonthGiftHasBuy() && IsHaveInternet)
        {
            Debug.LogError("本地获取当前是VIP状态，前往服务器验证");
            if (mJavaClass != null)
            {
                //判定用户VIP状态是否有效，如果VIP状态失效的回调，以及清除对应的存储数据
                mJavaClass.CallStatic("getMonthpaycodeT", "OnGotValidateVIPStatusData");
            }

        }
    }

    /// <summary>
    /// Any reply that carries a status key is saved raw, before the status is parsed. Only status 2
    /// changes state: it resets the bought price type to -1 and records 2 as the server status.
    /// Other values, unparsable status and any exception leave the state as it was.
    /// </summary>
    private void OnGotValidateVIPStatusData(string data)
    {
        try
        {
            Debug.LogError("OnGotValidateVIPStatusData:" + data);
            if (string.IsNullOrEmpty(data)) return;
            var json = Json.Deserialize(data) as Dictionary<string, object>;
            if (json == null) return;
            if (!json.ContainsKey("status")) return;
            // The storage key is built from the current MonthGiftType, so each gift type keeps its
            // own last reply.
            LPlayerUtils.Save(LMonthGiftManager.MonthGiftType + "_monty_vip_values__", data);
            int status = -1;
            if (int.TryParse(json["status"].ToString(), out status))
            {
                // For example, {"status":"2"} and {"status":2} both become the text "2", which
                // parses to 2 and clears the local VIP purchase.
                if (status == 2)
                {
                    LMonthGiftManager.AlreadyBuyMontyGiftPriceType = -1;
                    LMonthGiftManager.VIPStatusFromServer = status;//需要重新购买
                }
            }
        }
        catch (Exception)
        {
        }
    }

    #endregion
    #region 游戏参数

    /// <summary>
    /// 实例化SDK类
    /// 获取游戏数据配置
    /// </summary>
    public void getPackageListData()
    {
        if (Application.isEditor)
        {
            StartCoroutine(TestOnPC("http://users.example:8100/bigbear/getPacksList/", "onGotPackageListData"));
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                mJavaClass.CallStatic("getPacksListT", "onGotPackageListData");
            }
        }
    }

    /// <summary>
    /// Unlike OnInit, there is no replay: a subscriber added after the reply has been handled does
    /// not hear about it.
    /// </summary>
    public static event Action OnGotPackageListData
    {
        add
        {
            onGotPackageData += value;
        }
        remove
        {
            onGotPackageData -= value;
        }
    }
    private static System.Action onGotPackageData;

    /// <summary>
    /// Stores the raw reply and each server parameter, then applies the three flags it knows about.
    /// Subscribers are notified from the finally block, so they hear about replies with a failing
    /// status or a parse exception. An empty reply returns before the try, so subscribers are not
    /// notified in that case.
    /// </summary>
    private void onGotPackageListData(string data)
    {
        LLog.d("onGotPackageListData:" + data);
        if (string.IsNullOrEmpty(data))
        {
            return;
        }

        try
        {
            Dictionary<string, object> json = Json.Deserialize(data) as Dictionary<string, object>;

            // A reply that is not a JSON object becomes an empty dictionary, so status stays -1
            // and the method returns, which still triggers the finally notification.
            if (json == null)
            {
                json = new Dictionary<string, object>();
            }


            int status = -1;
            if (json.ContainsKey("status"))
            {
                // int.Parse throws on text such as "ok". The catch logs it, and the finally still
                // notifies subscribers.
                status = int.Parse(json["status"].ToString());
            }

            // A status of 0, a negative status or a missing status stops processing here, leaving
            // serverControlData and serverDynamicData untouched.
            if (!(status > 0))
            {
                return;
            }

            // The raw reply is kept only when the status is positive.
            LBaseData.serverControlData = data;

            if (json.ContainsKey("param"))
            {
                // If param is not a JSON object, the cast yields null and the next access throws
                // into the catch.
                var param = json["param"] as Dictionary<string, object>;

                if (Application.isEditor)
                {
                    if (!string.IsNullOrEmpty(testParamKey))
                    {
                        param[testParamKey] = testParamValue;
                    }
                }

                // Runs before the specific keys are read, so every parameter reaches
                // serverDynamicData whether or not it is handled below.
                ParseParam(param);

                int showCostConfirm = 0;
                if (param.ContainsKey("isShowCostConfirm"))
                {
                    // "1" or any positive number turns confirmation on, and "0" or a negative
                    // number turns it off. When the key is missing, the default set in initAPI
                    // stays.
                    showCostConfirm = int.Parse(param["isShowCostConfirm"].ToString());
                    if (showCostConfirm > 0)
                    {
                        LBaseData.isNeedCurrencyConfirm = true;
                    }
                    else
                    {
                        LBaseData.isNeedCurrencyConfirm = false;
                    }
                }

                if (param.ContainsKey("appLog"))
                {
                    
                    var v = param["appLog"].ToString();
                    int appLogF = -1;
                    // TryParse writes 0 into appLogF on failure, so text such as "abc" saves 0,
                    // not -1.
                    int.TryParse(v, out appLogF);
                    LPlayerUtils.Save("appLog", appLogF);
                }

                if (param.ContainsKey("channelIcon"))
                {
                    int channelIcon = 0;
                    // The flag changes only when the value parses. An unparsable channelIcon
                    // leaves the previous setting.
                    if (int.TryParse(param["channelIcon"].ToString(), out channelIcon))
                    {
                        LBaseData.isOpenChannelIcon = channelIcon > 0;
                    }
                }
            }
        }
        catch (Exception e)
        {
            LLog.d("onGotPackageListData---" + e.Message);
        }
        finally
        {
            if (onGotPackageData != null)
            {
                onGotPackageData();
            }
        }
    }

    /// <summary>
    /// Copies every entry into serverDynamicData as text. It overwrites existing keys and never
    /// removes keys the server stopped sending. A JSON null value makes ToString throw, which ends
    /// the loop early, and the exception reaches the caller's catch.
    /// </summary>
    private void ParseParam(Dictionary<string, object> json)
    {
        var keys = json.Keys.GetEnumerator();
        while (keys.MoveNext())
        {
            string key = keys.Current.ToString();
            if (string.IsNullOrEmpty(key))
            {
                continue;
            }
            string value = json[key].ToString();
            LBaseData.serverDynamicData[key] = value;
            // Each pair is logged in the editor, or when the current channel id equals that
            // literal.
            if (Application.isEditor || LChannelID.Current == "9999999")
            {
                Debug.Log(key + " ==> " + value);
            }
        }
    }
    #endregion



    #region 游戏功能
    /// <summary>
    /// A non-empty cache is returned without a Java call. While the cache is empty, each call asks
    /// the SDK again and logs the result. Without the SDK class the result stays empty.
    /// </summary>
    public string getChannelID()
    {

        if (!string.IsNullOrEmpty(chanelId)) return chanelId;
        if (mJavaClass != null)
        {
            chanelId = mJavaClass.CallStatic<string>("getChannelId");
        }
        Debug.LogError("CurrentChannel = " + chanelId);
        return chanelId;
    }

    /// <summary>
    /// The editor opens a support web page. A device asks the SDK to show its own support screen.
    /// </summary>
    public void OpenKefu()
    {
        if (Application.isEditor)
        {
            Application.OpenURL("http://games.example:8100/bear/index.php?m=Top&a=kefu");
        }
        else if (mJavaClass != null)
        {
            mJavaClass.CallStatic("showKefu");
        }
    }

    /// <summary>
    /// 获取优惠卡密接口
    /// </summary>
    /// <param name="cdKey">卡密</param>
    public void GetCDKeyData(string cdKey, Action<bool, string> callback)
    {
        if (!IsHaveInternet)
        {
            if (mInf != null)
            {
                mInf.ShowAlertTip("网络异常，请检查你的网络！");
            }
            if (callback != null)
            {
                callback(false, "网络异常");
            }
            return;
        }
        mGotCDKeyResult = callback;
        if (Application.isEditor)
        {
            Dictionary<string, string> temp = new Dictionary<string, string>();
            temp["cdkey"] = cdKey;
            // Sends the code as the cdkey form field on top of the basic form, and the reply is
            // delivered to OnGotCDKeyData through SendMessage.
            StartCoroutine(TestOnPC("http://users.example:8100/bigbear/getCDKey", "OnGotCDKeyData", temp));
            return;
        }


        LLog.d("getCDKeyData.");

        if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass.CallStatic("getCDKeyT", cdKey, "OnGotCDKeyData");
        }
    }

    private System.Action<bool, string> mGotCDKeyResult;


    /// <summary>
    /// Succeeds only when the reply is an object whose status reads as "1". It then tags the reply
    /// with from=cdkey, hands the re-serialized JSON to giveUserReward to grant the items, and
    /// passes the untagged original reply to the caller. An empty reply shows a tip and reports
    /// false.
    /// </summary>
    private void OnGotCDKeyData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            if (mInf != null)
            {
                mInf.ShowAlertTip("无效的操作！");
            }

            if (mGotCDKeyResult != null)
            {
                mGotCDKeyResult(false, data);
            }
        }
        else
        {
            LLog.d("onGotCDKeyData:" + data);
            var json = Json.Deserialize(data) as Dictionary<string, object>;
            // string.Concat turns both a numeric 1 and the string "1" into "1", so either form of
            // the status is accepted.
            if(json != null && json.ContainsKey("status") && string.Concat(json["status"])=="1")
            {
				json["from"] = "cdkey";
                // Rewards are granted before the caller is told, so a success callback can already
                // read the updated item counts.
                this.giveUserReward(Json.Serialize(json));
                if (mGotCDKeyResult != null)
                {
                    mGotCDKeyResult(true, data);
                }
            }
            else
            {
                if (mGotCDKeyResult != null)
                {
                    mGotCDKeyResult(false, data);
                }
            }
        }
    }

    /// <summary>
    /// Stats are pushed first so the ad page sees current values.
    /// </summary>
    public void GetAdPage()
    {
        SetParamJson();
        CallMethod("getAdPage");
    }

    /// <summary>
    /// 打开礼包界面
    /// </summary>
    public void OpenWebPage(string data = "", string linkType = "normal")
    {
        if (!IsHaveInternet)
        {
            mInf.ShowAlertTip("网络异常");
            return;
        }
        if (Application.isEditor)
        {
            string str = @"http://games.example:8100/bear/index.php?m=Top";
                   str += "&appid="+appId;
                    str += @"&uid=100000000";
            str += @"&channel_id=" + getChannelID();
            Application.OpenURL(str);
        }
        else
        {
            SetParamJson();
            ShowWebPage(data, linkType);
        }
    }
    /// <summary>
    /// setPlayerData is sent before showWebPage, so the page opens with the data already delivered.
    /// The id parameter carries the linkType.
    /// </summary>
    private void ShowWebPage(string data, string id)
    {
        CallMethod("setPlayerData", data);
        CallMethod("showWebPage", id);
    }

    /// <summary>
    /// Does nothing in the editor. On a device the VIP level is passed straight to the SDK.
    /// </summary>
    public void OpenOnlineChatRoom(int vipLevel)
    {
        if (Application.isEditor)
        {
          
            return;
        }
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("onlineChatRoom", vipLevel);
        }
    }
    /// <summary>
    /// 设置监听邮件监听数量
    /// </summary>
    /// <param name="listener"></param>
    public void SetMailCountListener(System.Action<int> listener)
    {
        mMailCountEvent = listener;
        GetNeverReadMailNum();
    }

    private System.Action<int> mMailCountEvent;
    /// <summary>
    /// 打开邮箱系统
    /// </summary>
    public void ShowMailDialog(string linkType = "normal")
    {
        // Stats are pushed first. The mail page itself comes from the SDK.
        SetParamJson();
        CallMethod("getMailPage");
    }

    /// <summary>
    /// Returns 0 when no SDK class exists, so the editor always reports no unread mail.
    /// </summary>
    private int GetUnReadMailNum()
    {
        int count = 0;
        if (mJavaClass != null)
        {
            count = mJavaClass.CallStatic<int>("getNeverReadMailNum");
        }
        return count;
    }

    /// <summary>
    /// Internal so other game code can refresh the listener after the count may have changed. The
    /// query is synchronous, and the listener runs before this method returns.
    /// </summary>
    internal void GetNeverReadMailNum()
    {
        int count = GetUnReadMailNum();
        if (mMailCountEvent != null)
        {
            mMailCountEvent(count);
        }
    }


    /// <summary>
    /// 领取邮箱附件
    /// </summary>
    /// <param name="data"></param>
    private void addUserItem(string data)
    {
        giveUserReward(data);
    }

    /// <summary>
    /// In the editor this only logs, so the callback is never invoked there. On a device the reply
    /// text goes unparsed to the callback through OnGetMailResult.
    /// </summary>
    public void getMailList(Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("getMailList 该接口需要在手机上可用！");
            return;
        }

        OnGetMailResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getAllMailListT", "OnGetMailResult");
        }
    }

    private void OnGetMailResult(string data)
    {
        if (OnGetMailResultCallback != null) OnGetMailResultCallback(data);
    }

    /// <summary>
    /// Compresses the local archive with LZMA into a sibling file named playerprefs_back and
    /// uploads that file. The caller gets "" when the archive path does not exist, which includes
    /// an empty path when no SDK class exists. It also gets "" when compression produced no file.
    /// Otherwise the SDK's reply arrives through OnUploadGameArchiveFileResult. In the editor it
    /// only logs.
    /// </summary>
    public void uploadGameArchiveFile(Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("uploadGameArchiveFile 该接口需要在手机上可用！");
            return;
        }

        string path = getGameArchivePath();
        if (!File.Exists(path))
        {
            if (callback != null) callback("");
            return;
        }

        OnUploadGameArchiveFileResultCallback = callback;
        
        if (mJavaClass != null)
        {
            string pathNew = Path.Combine(Path.GetDirectoryName(path), "playerprefs_back");
            string pathGZ = Path.Combine(Path.GetDirectoryName(path), "playerprefs_back2");
            // The old copy is deleted first, so the existence check after compression reflects
            // this attempt rather than a leftover from an earlier upload.
            if (File.Exists(pathNew)) File.Delete(pathNew);
            CompressFileUtil.CompressFileLZMA(path, pathNew);

            if (!File.Exists(pathNew))
            {
                if (callback != null) callback("");
                return;
            }
            mJavaClass.CallStatic("uploadGameArchiveFileT", pathNew, "OnUploadGameArchiveFileResult");
        }
    }

    private void OnUploadGameArchiveFileResult(string data)
    {
        if (OnUploadGameArchiveFileResultCallback != null) OnUploadGameArchiveFileResultCallback(data);
    }

    /// <summary>
    /// Only stores the callback and passes the key to the SDK. All file work happens in
    /// OnDownloadGameArchiveFileResult.
    /// </summary>
    public void downloadGameArchiveFile(string key, Action<bool> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("downloadGameArchiveFile 该接口需要在手机上可用！");
            return;
        }
        OnDownloadGameArchiveFileResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("downloadGameArchiveFileT", key, "OnDownloadGameArchiveFileResult");
        }
    }

    /// <summary>
    /// Expects a JSON reply with a downloaded file path and a key. It decompresses the file, checks
    /// that the result parses as non-empty XML, backs up the current archive, overwrites it, and
    /// then tells the server which key was applied. Every other outcome, including exceptions,
    /// which are logged, ends in callback(false).
    /// </summary>
    private void OnDownloadGameArchiveFileResult(string data)
    {
        string path = getGameArchivePath();
        string pathNew = Path.Combine(Path.GetDirectoryName(path), "playerprefs_archiveBac");
        string decompress = Path.Combine(Path.GetDirectoryName(path), "playerprefs_decompress");
        // Leftovers from an earlier attempt are removed, so the File.Exists check after
        // decompression reflects this reply only.
        if (File.Exists(pathNew)) File.Delete(pathNew);
        if (File.Exists(decompress)) File.Delete(decompress);

        if (!string.IsNullOrEmpty(data))
        {
            var json = Json.Deserialize(data) as Dictionary<string, object>;
            if (json != null)
            {
                string downloadPath = json.ContainsKey("path") ? json["path"].ToString() : "";
                if (!string.IsNullOrEmpty(downloadPath))
                {
                    string key = json.ContainsKey("key") ? json["key"].ToString() : "";
                    if (!string.IsNullOrEmpty(key))
                    {   
                        try
                        {
                            CompressFileUtil.DecompressFileLZMA(downloadPath, decompress);

                            if (File.Exists(decompress)) 
                            {
                                string text = File.ReadAllText(decompress);
                                if (!string.IsNullOrEmpty(text)) 
                                {
                                    XmlDocument xml = new XmlDocument();
                                    // With no resolver, loading does not fetch external DTDs or
                                    // entities referenced by the downloaded text.
                                    xml.XmlResolver = null;
                                    xml.LoadXml(text);
                                    if (xml != null && xml.HasChildNodes) 
                                    {
                                        // The current archive is copied to playerprefs_archiveBac
                                        // before being overwritten. The local file changes before
                                        // the server is notified, so a false from the notify step
                                        // arrives after the replacement has already happened.
                                        File.Copy(path, pathNew, true);
                                        File.Copy(decompress, path, true);

                                        NotifyArchiveToServer(key, (bool ret) => {
                                            if (OnDownloadGameArchiveFileResultCallback != null) OnDownloadGameArchiveFileResultCallback(ret);
                                        });
                                        // Returning here skips the trailing false. The final
                                        // result comes from the server notification instead.
                                        return;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            if (e.Message != null) Debug.LogError(e.Message);
                            if (e.StackTrace != null) Debug.LogError(e.StackTrace);
                        }
                    }
                }
            }
        }
        
        if (OnDownloadGameArchiveFileResultCallback != null) OnDownloadGameArchiveFileResultCallback(false);
    }

    /// <summary>
    /// Stores the callback and reports the applied key to the SDK. In the editor it returns without
    /// ever calling the callback.
    /// </summary>
    private void NotifyArchiveToServer(string key, System.Action<bool> callback)
    {
        if (Application.isEditor)
            return;
        
        OnNotifyArchiveToServerResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("notifyGameArchiveFileT", key, "OnNotifyArchiveToServerResult");
        }
    }

    private System.Action<bool> OnNotifyArchiveToServerResultCallback;

    /// <summary>
    /// Success requires a status that parses to exactly 1. For example, "1" gives true, while "ok"
    /// parses to 0 and gives false, as do an empty reply and a reply without status.
    /// </summary>
    private void OnNotifyArchiveToServerResult(string data)
    {
        bool success = false;
        if (!string.IsNullOrEmpty(data))
        {
            var json = Json.Deserialize(data) as Dictionary<string, object>;
            if (json != null && json.ContainsKey("status"))
            {
                int status = -1;
                int.TryParse(json["status"].ToString(), out status);

                if (status == 1)
                {
                    success = true;
                }
            }
        }

        if (OnNotifyArchiveToServerResultCallback != null) OnNotifyArchiveToServerResultCallback(success);
    }

    /// <summary>
    /// Returns "" in the editor and when no SDK class exists. The upload path relies on this empty
    /// path failing File.Exists.
    /// </summary>
    public string getGameArchivePath()
    {
        string value = "";
        if (Application.isEditor)
        {
            Debug.Log("getGameArchivePath 该接口需要在手机上可用！");
            return "";
        }
        if (mJavaClass != null)
        {
            value = mJavaClass.CallStatic<string>("getGameArchivePath");
        }
        return value;
    }

    public void RestartGame()
    {
        if (Application.isEditor)
        {
            Debug.Log("RestartGame 该接口需要在手机上可用！");
            return;
        }
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("doRestart", 0);
        }
    }

    /// <summary>
    /// 物品消耗接口
    /// </summary>
    /// <param name="value">道具ID_数量,比如 1_1代表 gemCount+1</param>
    private void reduceUserItems(string value)
    {
        LLog.d("reduceUserItems:" + value);
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        try
        {
            string[] datas = value.Split('_');
            int id = 0;
            int count = 0;
            id = int.Parse(datas[0]);
            count = int.Parse(datas[1]);
            if (id > 0)
            {
                if (LItemManager.Instance.UseItem(id, count, null))
                {
                    LItem item = LItemManager.Instance.GetItem(id);
                    if (item != null)
                    {
                        mInf.ShowAlertTip("消耗" + item.name + " x " + Mathf.Abs(count));
                    }
                }
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Same reward path as giveUserReward, reachable by handler name.
    /// </summary>
    private void AddItem(string data)
    {
        giveUserReward(data);
    }

    /// <summary>
    /// 游戏开始前调用
    /// </summary>
    /// <param name="data"></param>
    public void giveUserReward(string data)
    {
        LLog.d("giveUserReward:" + data);
        if (string.IsNullOrEmpty(data))
        {
            if (mInf != null)
            {
                mInf.ShowAlertTip("无效的操作！");
            }
            return;
        }

        var json = Json.Deserialize(data) as Dictionary<string, object>;
        if (json == null)
        {
            Debug.LogError("解析出来的数据 = " + json);
            return;
        }
        // string.Concat turns both numeric 0 and "0" into "0", so either form counts as a refusal.
        if (string.Concat(json["status"]) == "0")
        {
            if (mInf != null)
            {
                mInf.ShowAlertTip("无效的操作！");
            }
            return;
        }

        if (json.ContainsKey("data"))
        {
            var listvalues = json["data"] as List<object>;
            if (listvalues == null)
            {
                Debug.Log("data value null?");
                return;
            }
            ParseReward(listvalues.ToArray());
        }
        if (mInf != null)
        {
            // The game receives the whole raw reply, including the from tag added for code
            // rewards, even when it has no data list.
            mInf.OnGotServerItemReward(data);
        }
    }

    /// <summary>
    /// Each entry is "type_value_count". For example, "1_101_5" adds 5 of item 101, and "2_101_3"
    /// upgrades item 101 by 3. "3_1_10" unlocks up to level 10 only if the current level is lower:
    /// at level 7 the note says 3. "3_0_2" unlocks the next 2 levels, and "3_-1_0" unlocks all.
    /// Notes for every entry accumulate and are shown once in a single tip, even when empty.
    /// </summary>
    private void ParseReward(object[] datas)
    {
        if (datas == null) return;
        string notes = "";
        for (int i = 0; i < datas.Length; i++)
        {
            string item = datas[i].ToString();
            string[] parts = item.Split('_');
            int type = -1;
            int value = -1;
            int count = -1;
            // TryParse leaves 0 on failure, so an unparsable type falls through to the default
            // branch and is ignored. An entry with fewer than three fields throws on the missing
            // index.
            int.TryParse(parts[0], out type);
            int.TryParse(parts[1], out value);
            int.TryParse(parts[2], out count);
            switch (type)
            {
                case 1:
                    LItem itemBase = LItemManager.Instance.GetItem(value);
                    if (itemBase != null)
                    {
                        // A zero or negative count still reaches AddItem and ChangeItemCount. Only
                        // the note is skipped.
                        if (count > 0)
                        {
                            notes += "恭喜你获得" + itemBase.name + "x" + count + "\n";
                        }
                        LItemManager.Instance.AddItem(value, count);

                        mInf.ChangeItemCount(value, count, true);
                    }
                    break;
                case 2:
                    itemBase = LItemManager.Instance.GetItem(value);
                    if (itemBase != null)
                    {
                        if (count > 0)
                        {
                            notes += "恭喜你升级" + itemBase.name + " x " + count + "级\n";
                        }
                        LItemManager.Instance.UpgradeItem(value, count);

                        mInf.UpgradeItem(value, count, true);
                    }
                    break;
                case 3:
                    // The level is read before any unlock, so the note for value 1 counts the
                    // levels newly opened.
                    int level = mInf.GetGameLevel(true);
                    if (value == 1)
                    {
                        if (level < count)
                        {
                            mInf.OpenLevel(count, LOpenLevelType.解锁到指定关卡);
                            notes += "恭喜你解锁了" + (count - level) + "关卡\n";

                        }
                    }
                    else if (value == 0)
                    {
                        mInf.OpenLevel(count, LOpenLevelType.解锁后面关卡);
                        notes += "恭喜你解锁了" + count + "关卡\n";
                    }
                    else if (value == -1)
                    {
                        mInf.OpenLevel(-1, LOpenLevelType.开启全关卡);
                        notes += "恭喜你解锁所有关卡\n";
                    }
                    break;
                default:
                    break;
            }
        }
        if (mInf != null)
        {
            mInf.ShowAlertTip(notes);
        }
    }

    /// <summary>
    /// The overloads only forward to the SDK and do nothing without it. The C# parameter type
    /// decides the Java signature looked up, so an int overload reaches a Java method taking int,
    /// and the float overload one taking float.
    /// </summary>
    private void CallMethod(string method)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic(method);
        }
    }

    private void CallMethod(string method, string param)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic(method, param);
        }
    }

    private void CallMethod(string method, int param)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic(method, param);
        }
    }

    private void CallMethod(string method, float param)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic(method, param);
        }
    }

    /// <summary>
    /// 活动界面
    /// </summary>
    /// 
    public bool ShowActivityPage(bool autoAlertTip = true)
    {
        bool isActivityVaild = false;
        SetParamJson();
        if (mJavaClass != null)
        {
            isActivityVaild = mJavaClass.CallStatic<bool>("getActivityPage");
        }
        if (!isActivityVaild && autoAlertTip && mInf != null)
        {
            if (IsHaveInternet)
            {
                mInf.ShowAlertTip("活动暂未开启，敬请期待");
            }
            else
            {
                mInf.ShowAlertTip("数据异常，请检查你的网络");
            }
        }

        return isActivityVaild;
    }

    private Action<string> OnGotActivityPageDataCB;

    /// <summary>
    /// Without the SDK class the handler is called at once with "", so callers always get an
    /// answer. On a device the answer arrives later through OnGotActivityPageData.
    /// </summary>
    public void GetActivityPageData(Action<string> callback)
    {
        OnGotActivityPageDataCB = callback;
        if (mJavaClass == null)
        {
            OnGotActivityPageData("");
            return;
        }

        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getActivityPageData", "OnGotActivityPageData");
        }
    }

    private void OnGotActivityPageData(string data)
    {
        if (OnGotActivityPageDataCB != null)
        {
            OnGotActivityPageDataCB(data);
        }
    }

    /// <summary>
    /// 开启插屏入口
    /// -1 返回键呼出
    /// 1 计费失败弹出插屏
    /// 2 游戏开始
    /// 3 游戏结束 
    /// 4  游戏中断 
    /// 6  进主界面
    /// 7  应用退出
    /// 8 房间支付取消返回
    /// </summary>
    /// <param name="position"></param>
    public void ShowInitAdBuyPosition(int position)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("showInitAdByPositionT", position);
        }
    }

    /// <summary>
    /// 促销计费方式
    /// </summary>
    /// <param name="data"></param>
    public void CallDiscount(string data, Action<bool> callback)
    {
        mOnCallDiscountCallback = callback;
        isCallDiscount = true;
        discount(data);
    }
    /// <summary>
    /// 促销计费方式
    /// </summary>
    /// <param name="data"></param>
    public void discount(string data)
    {
        DealDiscount(data, OnPayResult);
    }

    /// <summary>
    /// Expects JSON such as {"chargeId":12,"data":"1_101_5","reqCode":3}. The reward string is
    /// reset to null first, so a reward from an earlier purchase cannot be granted for this one.
    /// reqCode keeps its previous value when absent. A reply without chargeId, or one that throws,
    /// starts no purchase, so a pending CallDiscount callback stays stored and is not invoked.
    /// </summary>
    private void DealDiscount(string data, System.Action<PayResult, int, int> onPayResult)
    {
        try
        {
            var json = Json.Deserialize(data) as Dictionary<string, object>;

            if (json.ContainsKey("chargeId"))
            {
                int chargeId = int.Parse(json["chargeId"].ToString());

                rewardItem = null;
                if (json.ContainsKey("data"))
                {
                    rewardItem = json["data"].ToString();
                }
                if (json.ContainsKey("reqCode"))
                {
                    reqCode = int.Parse(json["reqCode"].ToString());
                }
                // The payment result comes back through onPayResult, which for both entry points
                // is OnPayResult.
                LPayment.Instance.StartBuyCharge(chargeId, onPayResult, null, LogData.Get(LPayReason.购买物品, -1, -1, -2), true);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Rewards are granted only on a successful charge. The caller is told the outcome in every
    /// case, after the rewards, so a success callback sees updated items.
    /// </summary>
    private void OnPayResult(PayResult result, int param1, int param2)
    {
        if (result.code == PayResultCode.计费成功)
        {
            if (!string.IsNullOrEmpty(rewardItem))
            {
                ParseReward(rewardItem);
            }
        }
        FeedBackPayResult(result.code == PayResultCode.计费成功);
    }


    private int reqCode;
    /// <summary>
    /// Comma-separated list of "type_value_count" reward entries taken from the discount payload's
    /// data field.
    /// </summary>
    private string rewardItem;

    private bool isCallDiscount;
    /// <summary>
    /// 计费回调给SDK结果
    /// </summary>
    /// <param name="result"></param>
    private void FeedBackPayResult(bool result)
    {
        if (isCallDiscount)
        {   //直接回调回去计费回调
             
            if (mOnCallDiscountCallback != null)
            {
                mOnCallDiscountCallback(result);
            }
        }
        isCallDiscount = false;
        mOnCallDiscountCallback = null;
    }

    /// <summary>
    /// For example, "1_101_5,2_101_1" becomes two entries that ParseReward applies in order.
    /// </summary>
    private void ParseReward(string data)
    {
        string[] datas = data.Split(',');
        ParseReward(datas);
    }
    #endregion

    #region 判断是否能计费

    private System.Action<bool> mOnCallDiscountCallback;
    //0|0_1_3|could_validate
    public void IsCanDoCharge(string data)
    {
        if (mJavaClass != null)
        {
            //255|name|MM
            string[] param = data.Split('|');
            string validateStr = param[0];
            string name = param[1];
            string command = param[2];
            bool isDo = CheckChargeValidate(validateStr);
            mJavaClass.CallStatic(command, name, isDo);
        }
    }

    /// <summary>
    /// 检查是否满足计费给定条件
    /// </summary>
    /// <param name="validateStr">验证字符串</param>
    /// <returns>true:可以计费  false：不可以计费</returns>
    private bool CheckChargeValidate(string validateStr)
    {
        if (string.IsNullOrEmpty(validateStr))
        {
            return true;
        }
        string[] items = validateStr.Split(',');
        int itemLength = items.Length;
        int type = -1;
        int value = -1;
        int count = -1;
        // Any exception, such as GetItem returning no item for the id, makes the whole check allow
        // the charge.
        try
        {
            for (var i = 0; i < itemLength; i++)
            {
                string item = items[i];
                string[] parts = item.Split('_');
                if (parts.Length < 3)
                {
                    continue;
                }
                int.TryParse(parts[0], out type);
                int.TryParse(parts[1], out value);
                int.TryParse(parts[2], out count);
                switch (type)
                {
                    case 0: return true;
                    case 1:
                        if (LItemManager.Instance.GetItem(value).Count <= 0)
                        {
                            return true;
                        }
                      break;
                    case 2:
                        if (LItemManager.Instance.GetItem(value).Level < count)
                        {
                            return true;
                        }
                      break;
                    // Because this case returns, any rules listed after a type 3 entry are never
                    // examined. For example, "3_7_0,0_0_0" is false when charge 7 has already been
                    // paid.
                    case 3:
                        return LPayment.Instance.GetPaySuccessTimes(value) <= 0;
                }
            }
            return false;
        }
        catch
        {
            return true;
        }
    }

    #endregion

    #region 游戏排行榜
    private Action<String> OnGotRankDataCB;

    /// <summary>
    /// When offline, a tip is shown through mInf and the callback is never invoked. The editor
    /// fetches from a test endpoint with app_id both in the query and in the form. Android asks the
    /// SDK with "0" and OnGotRankInfo as the handler.
    /// </summary>
    internal void GetGameRank(System.Action<string> callBack)
    {
        if (!IsHaveInternet)
        {
            mInf.ShowAlertTip("网络异常");
            return;
        }

        OnGotRankDataCB = callBack;

        if (Application.isEditor)
        {
            StartCoroutine(TestOnPC("http://users.example:8100/bigbear/getAddRank/?app_id="+appId, "OnGotRankInfo"));
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass.CallStatic("getAddRankT", "0", "OnGotRankInfo");
        }
    }

    /// <summary>
    /// Passes the raw reply through unparsed.
    /// </summary>
    private void OnGotRankInfo(string data)
    {
        if (OnGotRankDataCB != null)
        {
            OnGotRankDataCB(data);
        }
    }

    /// <summary>
    /// Sends score, a "0" start time, the current nickname and the local time formatted as 24-hour
    /// text with seconds in the distance field. No reply handler is named, so nothing comes back.
    /// Reading NickName itself makes an SDK call on a device.
    /// </summary>
    internal void submitRankScore(int score)
    {
        if (!IsHaveInternet) return;

        string startTime = "0";
        string data = "";
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["score"] = score;
        param["startTime"] = startTime;
        param["nickname"] = NickName;
        param["distance"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        data = Json.Serialize(param);

        LLog.d("uploadScore:" + data);


        if (mJavaClass != null) mJavaClass.CallStatic("addRankDataT", data, "");
    }

    /// <summary>
    /// The callback is stored even in the editor, where nothing is sent, so it is not invoked
    /// there.
    /// </summary>
    public void GameArchive(string data, System.Action<bool, string> callback)
    {
        OnGameArchiveCB = callback;
        if (Application.isEditor)
        {
            return;
        }

        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("gameArchiveT", data, "OnGameArchiveResult");
        }
    }
    private Action<bool, string> OnGameArchiveCB;
    /// <summary>
    /// Succeeds only when the reply is an object whose status renders as "1". Empty replies, parse
    /// failures and every other status report false with the raw reply.
    /// </summary>
    private void OnGameArchiveResult(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            if (OnGameArchiveCB != null)
            {
                OnGameArchiveCB(false, data);
            }
            return;
        }
        try
        {
            var json = Json.Deserialize(data) as Dictionary<string, object>;
            if (json != null && json.ContainsKey("status") && json["status"].ToString() == "1")
            {
                if (OnGameArchiveCB != null)
                {
                    OnGameArchiveCB(true, data);
                }
            }
            else
            {
                if (OnGameArchiveCB != null)
                {
                    OnGameArchiveCB(false, data);
                }
            }
        }
        catch
        {
            if (OnGameArchiveCB != null)
            {
                OnGameArchiveCB(false, data);
            }

        }
    }
    /// <summary>
    /// The type defaults to "0" and is passed to the SDK unchanged.
    /// </summary>
    public void ShowSDKRank(string type = "0")
    {
        if (Application.isEditor)
        {
            Debug.Log("该排行榜需要在手机上可见！");
            return;
        }
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getRankPage", type);
        }
    }

    #endregion

    #region 商店统计数据
    private System.Action<string> mOnGotTotelPriceFromServerCB;
    /// <summary>
    /// The editor answers "10" at once without storing the callback. A device sends both dates as
    /// year then two-digit month and day, so month 3 and day 5 become 03 and 05. The time of day is
    /// dropped.
    /// </summary>
    public void GetTotelPriceFromServer(System.DateTime start, System.DateTime end, System.Action<string> _getTotalPriceCallback)
    {
        if (Application.isEditor)
        {
            if (_getTotalPriceCallback != null)
            {
                _getTotalPriceCallback("10");
            }
            return;
        }
        mOnGotTotelPriceFromServerCB = _getTotalPriceCallback;

        string startDate = "" + start.Year + start.Month.ToString("D2") + start.Day.ToString("D2");
        string endDate = "" + end.Year + end.Month.ToString("D2") + end.Day.ToString("D2");
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getTotelPriceT", startDate, endDate, "OnGotTotelPriceFromServer");
        }
    }

    /// <summary>
    /// Returns the data.date_sum_pay field as text. The result is "" when the reply is empty or
    /// lacks those fields, and "0" only when parsing throws, so callers can see which case
    /// occurred.
    /// </summary>
    private void OnGotTotelPriceFromServer(string data)
    {
        Debug.LogError("OnGotTotelPriceFromServer:" + data);
        string result = "";
        if (!string.IsNullOrEmpty(data))
        {
            try
            {
                var json = Json.Deserialize(data) as Dictionary<string, object>;
                if (json != null && json.ContainsKey("data"))
                {
                    var datas = json["data"] as Dictionary<string, object>;
                    if (datas != null && datas.ContainsKey("date_sum_pay"))
                    {
                        result = datas["date_sum_pay"].ToString();
                    }
                }
            }
            catch
            {
                result = "0";
            }
        }
        Debug.LogError("OnGotTotelPriceFromServer result:" + result);
        if (mOnGotTotelPriceFromServerCB != null)
        {
            mOnGotTotelPriceFromServerCB(result);
        }
    }


    private System.Action<string> initLogFlagCallback;
    /// <summary>
    /// In the editor a canned reply is delivered synchronously. On a device this only stores the
    /// callback, which onGotInitLog invokes when it is called by name.
    /// </summary>
    internal void initLogFlag(System.Action<string> callback)
    {
        initLogFlagCallback = callback;
        if (Application.isEditor)
        {
            string data = "{\"status\":1," +
                "\"data\":[1,1,1,1,1,1,1]}";
            onGotInitLog(data);
        }
    }

    private void onGotInitLog(string data)
    {
        initLogFlagCallback(data);
    }
    #endregion

    #region 更新用户别名

    private System.Action<bool, string> mUpdateNicknameCallback;

    /// <summary>
    /// Each read on a device makes a Java call. The editor gets fixed text, and a build without the
    /// SDK class gets a masked string.
    /// </summary>
    public string UID
    {
        get
        {
            if (Application.isEditor)
            {
                return "手机上可以获得";
            }
            else if (mJavaClass != null)
            {
                return mJavaClass.CallStatic<string>("getUid");
            }
            else
            {
                return "******";
            }
        }
    }

    /// <summary>
    /// The editor reads the saved nickname, defaulting to "PC_" plus the device name, and IsNameOK
    /// updates it after a successful rename. A device asks the SDK on each read, and "wan" is
    /// returned only when no SDK class exists.
    /// </summary>
    public string NickName
    {
        get
        {
            if (Application.isEditor)
            {
                return LPlayerUtils.GetString("nickname", "PC_" + SystemInfo.deviceName);
            }
            else
            {
                string nickName = "wan";
                if (mJavaClass != null)
                {
                    nickName = mJavaClass.CallStatic<string>("getNickNameT");
                }
                return nickName;
            }
        }
    }

    /// <summary>
    /// When offline, shows a tip and answers false at once without storing the callback. Otherwise
    /// both the editor coroutine and the SDK route the reply to IsNameOK, which calls the stored
    /// callback.
    /// </summary>
    public void UpdateNickName(string nickName, string phoneNum, System.Action<bool, string> callback)
    {
        if (!IsHaveInternet)
        {
            if (mInf != null)
            {
                mInf.ShowAlertTip("网络无连接!");
            }
            if (callback != null)
            {
                callback(false, "网络无连接");
            }
            return;
        }
        mUpdateNicknameCallback = callback;
        if (Application.isEditor)
        {
            StartCoroutine(TestUpdateNickName(nickName, phoneNum));
            return;
        }
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("updateUserT", nickName, phoneNum, "IsNameOK");
        }
    }

    /// <summary>
    /// Posts the basic form plus any extra fields to url, then delivers the response text to the
    /// method named by callback through SendMessage. SendMessage reaches private methods on any
    /// component of this GameObject. When editor reachability is off, the handler receives ""
    /// synchronously, and most handlers treat that as a failed reply.
    /// </summary>
    IEnumerator TestOnPC(string url, string callback, Dictionary<string, string> extParam = null)
    {
        if (Application.isEditor)
        {
            if (!IsHaveInternet)
            {
                SendMessage(callback, "");
                yield break;
            }
        }

        WWWForm form = GetBasicForm();

        // Extra fields are added after the basic ones. A key that matches a basic field is
        // appended as a second field rather than replacing it.
        if (extParam != null)
        {
            var keys = extParam.Keys.GetEnumerator();
            while (keys.MoveNext())
            {
                form.AddField(keys.Current, extParam[keys.Current]);
            }
        }

        var www = new WWW(url, form);
        yield return www;
        SendMessage(callback, www.text);
    }

    /// <summary>
    /// The phone field is sent only when non-empty. The reply goes to IsNameOK just as a device
    /// reply would.
    /// </summary>
    IEnumerator TestUpdateNickName(string nickname, string phone)
    {
        WWWForm form = GetBasicForm();
        if (!string.IsNullOrEmpty(phone))
        {
            form.AddField("phone", phone);
        }
        form.AddField("nickname", nickname);
        var www = new WWW("http://users.example:8100/user/updateUser", form);
        yield return www;
        SendMessage("IsNameOK", www.text);
    }

    /// <summary>
    /// Status "0" means the name was rejected: a tip is shown and the result is false. Status "1"
    /// reports true, marks the nickname as modified and, in the editor, stores the returned
    /// nickname. Anything else, including a parse exception, falls through to a false report.
    /// </summary>
    void IsNameOK(string res)
    {
        LLog.d("IsNameOK___" + res);

        if (string.IsNullOrEmpty(res))
        {
            if (mUpdateNicknameCallback != null)
            {
                mUpdateNicknameCallback(false, res);
            }
            return;
        }
        try
        {
            var json = Json.Deserialize(res) as Dictionary<string, object>;
            if (json != null)
            {
                if (json.ContainsKey("status"))
                {
                    if (string.Concat(json["status"]) == "0")
                    {
                        if (mInf != null)
                        {
                            mInf.ShowAlertTip("用户名带有敏感词，请重新输入！");
                        }

                        if (mUpdateNicknameCallback != null)
                        {
                            mUpdateNicknameCallback(false, res);
                        }
                        return;
                    }
                    else if (string.Concat(json["status"]) == "1")
                    {
                        // The callback runs before the modified flag is saved, so a callback that
                        // reads IsNicknameMofifed on the first rename still sees false.
                        if (mUpdateNicknameCallback != null)
                        {
                            mUpdateNicknameCallback(true, res);
                        }
                        LPlayerUtils.Save("is_user_nickname_has_modify___-1111", 1);
                        if (Application.isEditor)
                        {
                            if (json.ContainsKey("nickname"))
                            {
                                LPlayerUtils.Save("nickname", json["nickname"].ToString());
                            }
                        }
                        return;
                    }
                }
            }
        }
        catch
        {
        }
        if (mUpdateNicknameCallback != null)
        {
            mUpdateNicknameCallback(false, res);
        }
    }

    /// <summary>
    /// Reads the flag that IsNameOK saves after a successful rename, using the same key.
    /// </summary>
    public bool IsNicknameMofifed
    {
        get
        {
            return LPlayerUtils.GetInt("is_user_nickname_has_modify___-1111", 0) == 1;
        }
    }

    #endregion

    /// <summary>
    /// Off unless the server parameter turns it on.
    /// </summary>
    public bool IsShowLottery()
    {
        return LBaseData.GetServerParamB("ShowCjGifts", false);
    }

    public int GetSignedDay()
    {
        return -1;
    }

    /// <summary>
    /// The four channels checked by IsForceValidateUIChannel always use it. For other channels the
    /// server parameter decides, defaulting to on.
    /// </summary>
    public bool UseValidateUI()
    {
        if (IsForceValidateUIChannel) return true;
        return LBaseData.GetServerParamB("ShowBtUI", true);
    }

    internal bool IsForceValidateUIChannel
    {
        get
        {
            if (LChannelID.IsOppo) return true;
            else if (LChannelID.Is4399) return true;
            else if (LChannelID.IsHuawei) return true;
            else if (LChannelID.IsVIVO) return true;
            return false;
        }
    }

    /// <summary>
    /// 登录回调接口
    /// </summary>
    public static event Action<bool> OnChannelLoginListener
    {
        add
        {
            _onChannelLoginListener += value;
        }
        remove
        {
            _onChannelLoginListener -= value;
        }
    }

    private static System.Action<bool> _onChannelLoginListener;

    /// <summary>
    /// Only a status that parses to 1 reports success. Any other number, and any unparsable text
    /// (which TryParse turns into 0), reports failure.
    /// </summary>
    private void LeShiLoginStatus(string status)
    {
        int statusInt = 0;
        int.TryParse(status, out statusInt);
        if (statusInt == 1)
        {
            OnChannelLoginResult(true);
        }
        else
        {
            OnChannelLoginResult(false);
        }
    }

    /// <summary>
    /// This handler and the next take no argument and always report success.
    /// </summary>
    private void LoginQHSuccess()
    {
        OnChannelLoginResult(true);
    }

    private void LoginAZSuccess()
    {
        OnChannelLoginResult(true);
    }

    /// <summary>
    /// 渠道登录接口回调
    /// </summary>
    /// <param name="isLoginSuccess"></param>
    private void OnChannelLoginResult(bool isLoginSuccess)
    {
        if (_onChannelLoginListener != null)
        {
            _onChannelLoginListener(isLoginSuccess);
        }
    }

    /// <summary>
    /// 判断是否安装
    /// </summary>
    /// <param name="pkgName"></param>
    /// <returns></returns>
    public bool IsPackageInstalled(string pkgName)
    {
        bool isInstalled = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (this.mJavaClass != null)
            {
                isInstalled = this.mJavaClass.CallStatic<bool>("isInstall", pkgName);
            }
        }
        return isInstalled;
    }

    /// <summary>
    /// 打开应用
    /// </summary>
    /// <param name="pkgName"></param>
    public void OpenApp(string pkgName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (this.mJavaClass != null)
            {
                this.mJavaClass.CallStatic("goToMarket", pkgName);
            }
        }
    }

    /// <summary>
    /// The callback is stored before the platform check, so off Android or without the SDK class it
    /// is never invoked.
    /// </summary>
    public void GetClipboardContent(System.Action<string> callback)
    {
        mOnGotClipboardCallback = callback;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (this.mJavaClass != null)
            {
                this.mJavaClass.CallStatic("getClipboardStr", "OnGotClipboardResult");
                return;
            }
        }
    }

    private System.Action<string> mOnGotClipboardCallback;

    private void OnGotClipboardResult(string result)
    {
        if (mOnGotClipboardCallback != null)
        {
            mOnGotClipboardCallback(result);
        }
    }

    /// <summary>
    /// Returns "" in the editor and without the SDK class. Otherwise the SDK produces the encrypted
    /// text.
    /// </summary>
    public string DesEncrypt(string text)
    {
        if (Application.isEditor) return "";


        string result = "";

        if (mJavaClass != null)
        {
            result = mJavaClass.CallStatic<string>("getEncryptionData", text);
        }

        return result;
    }

    #region 公共方法

    /// <summary>
    /// The callback is stored under methodKey before the call, so the reply can find it. A null
    /// param is sent as "". In the editor the call is only logged and no reply arrives.
    /// </summary>
    public void CallCommonMethod(string methodKey, Dictionary<string, string> param, Action<string> callback)
    {
        callbacks[methodKey] = callback;

        string jsonString = "";
        if (param != null)
        {
            jsonString = Json.Serialize(param);
        }

        if (Application.isEditor)
        {
            LLog.d("调用SDK方法 :" + methodKey + "(" + jsonString + ")");
        }
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("commonMethodT", methodKey, jsonString, "CallCommonMethodCallback");
        }
    }

    /// <summary>
    /// 通用回调方法
    /// </summary>
    /// <param name="param"></param>
    private void CallCommonMethodCallback(string param)
    {
        if (param == null || string.IsNullOrEmpty(param))
        {
            Debug.LogError("param null");
            return;
        }

        try
        {
            var json = Json.Deserialize(param) as Dictionary<string, object>;
            if (json != null && json.ContainsKey("name"))
            {
                string key = json["name"].ToString();
                if (callbacks.ContainsKey(key))
                {
                    if (callbacks[key] != null)
                    {
                        Debug.LogError("callback logic");
                        callbacks[key](param);
                    }
                }
            }
        }
        catch (Exception e)
        {
            if (e.Message != null) Debug.LogError(e.Message);
        }
    }

    #endregion

    internal void recordErrorLog(string msg)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("recordErrorLog", msg);
        }
    }

    /// <summary>
    /// Sends the JSON to the SDK with no reply handler named. Nothing is sent in the editor or
    /// without the SDK class.
    /// </summary>
    public void GetGameParam(string json)
    {
        if (Application.isEditor) return;
        if (mJavaClass == null) return;
        mJavaClass.CallStatic("getGameParam", json);
    }

    public static event Action<string> OnActivityJumpEvent
    {
        add
        {
            _onActivityJump += value;
        }
        remove
        {
            _onActivityJump -= value;
        }
    }

    private static System.Action<string> _onActivityJump;

    /// <summary>
    /// Forwards the URL from the SDK to static subscribers, and does nothing when there are none.
    /// </summary>
    private void JumpActivity(string url)
    {
        if (_onActivityJump != null)
        {
            _onActivityJump(url);
        }
    }

    /// <summary>
    /// Like the PVP and 3v3 methods that follow, it logs in the editor without invoking the
    /// callback, stores the callback in its own slot and names a result handler that passes the raw
    /// reply through unparsed. The score is sent as decimal text.
    /// </summary>
    public void getPvpUserList(int score, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("getPvpUserList 该接口需要在手机上可用！");
            return;
        }

        OnGetPvpUserListResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getPvpUserListT", score + "", "OnGetPvpUserListResult");
        }
    }

    private System.Action<string> OnGetPvpUserListResultCallback = null;

    private void OnGetPvpUserListResult(string data)
    {
        if (OnGetPvpUserListResultCallback != null) OnGetPvpUserListResultCallback(data);
    }

    public void getPvpUserData(string fuid, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("getPvpUserData 该接口需要在手机上可用！");
            return;
        }

        OnGetPvpUserDataResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getPvpUserDataT", fuid, "OnGetPvpUserDataResult");
        }
    }

    private System.Action<string> OnGetPvpUserDataResultCallback = null;

    private void OnGetPvpUserDataResult(string data)
    {
        if (OnGetPvpUserDataResultCallback != null) OnGetPvpUserDataResultCallback(data);
    }

    public void addPvpScore(string type, string score, string result, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("addPvpScore 该接口需要在手机上可用！");
            return;
        }

        OnAddPvpScoreResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("addPvpScoreT", type, score, result, "OnAddPvpScoreResult");
        }
    }

    private System.Action<string> OnAddPvpScoreResultCallback = null;

    private void OnAddPvpScoreResult(string data)
    {
        if (OnAddPvpScoreResultCallback != null) OnAddPvpScoreResultCallback(data);
    }

    /// <summary>
    /// The offset is passed to the SDK as text, unchanged.
    /// </summary>
    public void getPvpRank(string offset, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("getPvpRank 该接口需要在手机上可用！");
            return;
        }

        OnGetPvpRankResultCallback = callback;
        if (mJavaClass != null)
        {//传offset
            mJavaClass.CallStatic("getPvpRankT", offset, "OnGetPvpRankResult");
        }
    }

    private System.Action<string> OnGetPvpRankResultCallback = null;

    private void OnGetPvpRankResult(string data)
    {
        if (OnGetPvpRankResultCallback != null) OnGetPvpRankResultCallback(data);
    }

    public void save3V3Archive(string data, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("save3V3Archive 该接口需要在手机上可用！");
            return;
        }

        OnSave3V3ArchiveResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("save3V3ArchiveT", data, "OnSave3V3ArchiveResult");
        }
    }

    private System.Action<string> OnSave3V3ArchiveResultCallback = null;

    private void OnSave3V3ArchiveResult(string data)
    {
        if (OnSave3V3ArchiveResultCallback != null) OnSave3V3ArchiveResultCallback(data);
    }

    public void get3V3RandomByRange(string group, string floor, string ceil, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("get3V3RandomByRange 该接口需要在手机上可用！");
            return;
        }

        OnGet3V3RandomByRangeResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("get3V3RandomByRangeT", group, floor, ceil, "OnGet3V3RandomByRangeResult");
        }
    }

    private System.Action<string> OnGet3V3RandomByRangeResultCallback = null;

    private void OnGet3V3RandomByRangeResult(string data)
    {
        if (OnGet3V3RandomByRangeResultCallback != null) OnGet3V3RandomByRangeResultCallback(data);
    }

    public void save3V3Score(string rank_type, string increment, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("save3V3Score 该接口需要在手机上可用！");
            return;
        }

        OnSave3V3ScoreResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("save3V3ScoreT", rank_type, increment, "OnSave3V3ScoreResult");
        }
    }

    private System.Action<string> OnSave3V3ScoreResultCallback = null;

    private void OnSave3V3ScoreResult(string data)
    {
        if (OnSave3V3ScoreResultCallback != null) OnSave3V3ScoreResultCallback(data);
    }

    public void get3V3Top10(string rank_type, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("get3V3Top10 该接口需要在手机上可用！");
            return;
        }

        OnGet3V3Top10ResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("get3V3Top10T", rank_type, "OnGet3V3Top10Result");
        }
    }

    private System.Action<string> OnGet3V3Top10ResultCallback = null;

    private void OnGet3V3Top10Result(string data)
    {
        if (OnGet3V3Top10ResultCallback != null) OnGet3V3Top10ResultCallback(data);
    }

    /// <summary>
    /// Unlike its neighbours, this passes count as an int, so the Java method must take an int in
    /// that position.
    /// </summary>
    public void get3V3Rank(string rank_type, int count, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("get3V3Rank 该接口需要在手机上可用！");
            return;
        }

        OnGet3V3RankResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("get3V3RankT", rank_type, count, "OnGet3V3RankResult");
        }
    }

    private System.Action<string> OnGet3V3RankResultCallback = null;

    private void OnGet3V3RankResult(string data)
    {
        if (OnGet3V3RankResultCallback != null) OnGet3V3RankResultCallback(data);
    }

    public void setAllRanks(string type, string value, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("setAllRanks 该接口需要在手机上可用！");
            return;
        }

        OnSetAllRanksResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("setAllRanksT", type, value, "OnSetAllRanksResult");
        }
    }

    private System.Action<string> OnSetAllRanksResultCallback = null;

    private void OnSetAllRanksResult(string data)
    {
        if (OnSetAllRanksResultCallback != null) OnSetAllRanksResultCallback(data);
    }

    public void getAllRanks(string type, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("getAllRanks 该接口需要在手机上可用！");
            return;
        }

        OnGetAllRanksResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getAllRanksT", type, "OnGetAllRanksResult");
        }
    }

    private System.Action<string> OnGetAllRanksResultCallback = null;

    private void OnGetAllRanksResult(string data)
    {
        if (OnGetAllRanksResultCallback != null) OnGetAllRanksResultCallback(data);
    }

    /// <summary>
    /// Returns "" in the editor and without the SDK class, so callers cannot tell those cases from
    /// an empty SDK answer.
    /// </summary>
    public string getBasicWebParams()
    {
        if (Application.isEditor) return "";

        if (mJavaClass == null) return "";

        return mJavaClass.CallStatic<string>("getBasicWebParams");
    }

    /// <summary>
    /// Follows the same store-and-forward pattern: the editor only logs, and on a device the raw
    /// reply reaches the callback through OnCheckHeartResult.
    /// </summary>
    public void checkHeart(System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("checkHeart 该接口需要在手机上可用！");
            return;
        }

        OnCheckHeartResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("checkHeartT", "OnCheckHeartResult");
        }
    }

    private System.Action<string> OnCheckHeartResultCallback = null;

    private void OnCheckHeartResult(string data)
    {
        if (OnCheckHeartResultCallback != null) OnCheckHeartResultCallback(data);
    }
}
