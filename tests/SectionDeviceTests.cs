/*
 * Runs the game as if on an Android device and checks what LAldenia sends to the device SDK and
 * what comes back. Each outgoing call is recorded as a text entry in AndroidSdk.Calls, in the form
 * name(arguments), and tests assert on those entries. Replies reach the callbacks that the tests
 * pass in, so tests wait with RunUntil rather than asserting at once. Tests that need a given
 * reply first set AndroidSdk's fields, such as Mails, ActivityOpen, Clipboard or Installed, and
 * then trigger the call.
 */
using System;
using System.Collections.Generic;
using LMiniJSON;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// LAldenia's device path (UNITY_PLATFORM=Android) against the Android SDK stand-in (stubs/Sdk/AndroidSdk.cs):
/// each call runs from its start to its callback. The editor setting comes back after each test.
/// </summary>
public class SectionDeviceTests : IDisposable
{
    /// <summary>
    /// The field initializer runs before the constructor body, so this keeps the value from before
    /// the override, possibly null, for Dispose to put back.
    /// </summary>
    readonly string platform = Environment.GetEnvironmentVariable("UNITY_PLATFORM");

    public SectionDeviceTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", platform);
    }

    /// <summary>
    /// Looked up on each use, so it finds the current PanelMain after a Restart.
    /// </summary>
    static PanelMain Main => TestGame.Panel<PanelMain>(EnumUIType.PanelMain);

    [Fact]
    public void InitTakesDeviceBranchFetchesServerSwitchesShowsUidAndPushesAdPage()
    {
        TestGame.Start();
        Assert.Equal(RuntimePlatform.Android, Application.platform);
        // Init sends the player activity class and the value 1001 to the SDK.
        Assert.Contains("initAPIT(com.unity3d.player.UnityPlayerActivity,1001,)", AndroidSdk.Calls);
        // Waits for the server's dynamic data, then checks one of its switches and the control
        // data's status.
        TestGame.RunUntil(() => LBaseData.serverDynamicData.Count > 0);
        Assert.Equal("1", LBaseData.serverDynamicData["ShowCjGifts"]);
        Assert.Contains("\"status\":1", LBaseData.serverControlData);
        // The main menu shows the SDK's user id after the fixed label.
        Assert.Equal("用户编号:" + AndroidSdk.Uid, Main.mainmenu_ID.text);
        // The ad page is requested later; by then a drop count starting with "1_" has been
        // reported.
        TestGame.RunUntil(() => AndroidSdk.Calls.Contains("getAdPage()"));
        Assert.Contains(AndroidSdk.Calls, c => c.StartsWith("setPlayerDropCount(1_"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void GiftCodeGoesToServerAndGrantsItsRewards()
    {
        TestGame.Start();
        int coins = Count(ItemIdEnum.JinBi);
        Main.OnClickConvert();
        PanelCode code = Main.panelCode.GetComponent<PanelCode>();
        code.cdkeyInput.text = "GIFT-SMALL";
        Click(code.sure);
        TestGame.RunUntil(() => IsOpen(EnumUIType.PanelGetNew));
        // The code goes to the SDK together with the name of its reply handler, and the reply
        // grants 300 coins through PanelGetNew.
        Assert.Contains("getCDKeyT(GIFT-SMALL,OnGotCDKeyData)", AndroidSdk.Calls);
        Assert.Equal(coins + 300, Count(ItemIdEnum.JinBi));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ArchiveUploadThenDownloadRestoresTheSaveAfterRestart()
    {
        TestGame.Start();
        // The extra 1000 coins after the upload are not in the archive, so the final reload must
        // show the count from the time of the upload.
        Payment.Instance.AddItem(ItemIdEnum.JinBi, 1000);
        int coins = Count(ItemIdEnum.JinBi);
        string uploaded = null;
        LAldenia.Instance.uploadGameArchiveFile(data => uploaded = data);
        TestGame.RunUntil(() => uploaded != null);
        string key = ((Dictionary<string, object>)Json.Deserialize(uploaded))["key"].ToString();
        Payment.Instance.AddItem(ItemIdEnum.JinBi, 1000);

        bool? result = null;
        // An unknown key reports false; the key returned by the upload reports true and is passed
        // on to the server notification.
        LAldenia.Instance.downloadGameArchiveFile("no-such-key", ok => result = ok);
        TestGame.RunUntil(() => result != null);
        Assert.False(result);

        result = null;
        LAldenia.Instance.downloadGameArchiveFile(key, ok => result = ok);
        TestGame.RunUntil(() => result != null);
        Assert.True(result);
        Assert.Contains("notifyGameArchiveFileT(" + key + ",OnNotifyArchiveToServerResult)", AndroidSdk.Calls);
        // RestartGame quits the engine rather than reloading in place, so TestGame.Restart is what
        // brings the downloaded save into play.
        LAldenia.Instance.RestartGame();
        Assert.True(EngineLoop.IsQuitting);
        Assert.Empty(EngineLoop.Exceptions);

        TestGame.Restart();
        Assert.Equal(coins, Count(ItemIdEnum.JinBi));
    }

    [Fact]
    public void MailListAndMailPageGrantTheAttachment()
    {
        TestGame.Start();
        AndroidSdk.Mails.Add("{\"status\":1,\"data\":[\"1_1_100\"]}");
        int unread = -1;
        // The listener is called back at once with the unread count, one mail here.
        LAldenia.Instance.SetMailCountListener(n => unread = n);
        Assert.Equal(1, unread);
        string list = null;
        LAldenia.Instance.getMailList(data => list = data);
        TestGame.RunUntil(() => list != null);
        Assert.Contains("1_1_100", list);
        int coins = Count(ItemIdEnum.JinBi);
        // Opening mail grants its attachment; the wait ends when the coins are 100 higher.
        Main.OnClickEmail();
        TestGame.RunUntil(() => Count(ItemIdEnum.JinBi) == coins + 100);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ActivityButtonOpensThePageOrSaysItIsClosed()
    {
        TestGame.Start();
        AndroidSdk.ActivityOpen = true;
        // When the activity is open, the closed message stays hidden; when it is closed, the
        // message is shown.
        Main.OnClickActivity();
        Assert.False(Main.activityRect.gameObject.activeSelf);

        AndroidSdk.ActivityOpen = false;
        Main.OnClickActivity();
        Assert.True(Main.activityRect.gameObject.activeSelf);
        Assert.Equal("活动暂未开启，敬请期待", Main.activityText.text);
    }

    [Fact]
    public void WebPageAndAdsReachTheSdkWithPlayerData()
    {
        TestGame.Start();
        PaySDK.TestAnswerPaid = true;
        // Buying ChongWu1 with payment answered as paid makes a charge for the page to report;
        // Calls is then cleared so only the calls that follow are checked.
        Payment.Instance.StartBuyItem(ItemIdEnum.ChongWu1, (r, c, n) => { });
        Click(Shown<PanelNewRoleBuyPanel>(EnumUIType.PanelNewRoleBuyPanel).btnBuy);
        AndroidSdk.Calls.Clear();
        LAldenia.Instance.OpenWebPage("gift", "start");
        LAldenia.Instance.ShowInitAdBuyPosition(6);
        // The page gets the player's pay totals (one 8-yuan charge) before its data, then opens.
        Assert.Equal(new[] { "setPlayerDayCharge(8)", "setPlayerTotalPrice(8)", "setPlayerData(gift)", "showWebPage(start)", "showInitAdByPositionT(6)" },
            AndroidSdk.Calls.FindAll(c => c.Contains("Charge") || c.Contains("Total") || c.Contains("Data") || c.StartsWith("show")));
    }

    [Fact]
    public void RankScoreGoesToServerAndPvpAnd3v3RepliesReachTheirCallbacks()
    {
        TestGame.Start();
        LAldenia aldenia = LAldenia.Instance;
        aldenia.SendMessage("submitRankScore", 60000);
        string rank = "";
        // Starting rank at "" triggers a first request; rank is set to null while each request
        // waits, and the loop asks again whenever a reply lacks the new score of 60000.
        TestGame.RunUntil(() =>
        {
            if (rank != null && !rank.Contains("60000"))
            {
                rank = null;
                aldenia.SendMessage("GetGameRank", (Action<string>)(data => rank = data));
            }
            return rank != null && rank.Contains("\"nickname\":\"wan\",\"score\":60000");
        });

        // Each reply reaches the callback of the call that asked for it (each call sends its own first value).
        Dictionary<string, string> replies = new Dictionary<string, string>();
        // to(name) builds a callback that stores its reply under name, so a reply routed to the
        // wrong callback lands under the wrong key.
        Func<string, Action<string>> to = name => data => replies[name] = data;
        aldenia.getPvpUserList(101, to("101"));
        aldenia.getPvpUserData("102", to("102"));
        aldenia.addPvpScore("103", "10", "1", to("103"));
        aldenia.getPvpRank("104", to("104"));
        aldenia.save3V3Archive("105", to("105"));
        aldenia.get3V3RandomByRange("106", "0", "100", to("106"));
        aldenia.save3V3Score("107", "5", to("107"));
        aldenia.get3V3Top10("108", to("108"));
        aldenia.get3V3Rank("109", 10, to("109"));
        aldenia.setAllRanks("110", "9", to("110"));
        aldenia.getAllRanks("111", to("111"));
        aldenia.checkHeart(to("heart"));
        // The heartbeat reply is checked for an empty list; each other reply must contain its
        // call's first value in quotes.
        TestGame.RunUntil(() => replies.Count == 12);
        Assert.All(replies, r => Assert.Contains(r.Key == "heart" ? "[]" : "\"" + r.Key + "\"", r.Value));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PasteFillsTheCodeFromTheClipboard()
    {
        TestGame.Start();
        AndroidSdk.Clipboard = "PASTED-CODE";
        Main.OnClickConvert4399();
        PanelCode4399 code = Main.panelCode4399.GetComponent<PanelCode4399>();
        // The paste button fills the input from the clipboard only on a later frame, hence the
        // wait.
        Click(code.paste);
        TestGame.RunUntil(() => code.cdkeyInput.text == "PASTED-CODE");
    }

    [Fact]
    public void BoxButtonOpensTheInstalledAppElseAsksToDownloadIt()
    {
        TestGame.Start();
        Main.OnClickConvert4399();
        PanelCode4399 code = Main.panelCode4399.GetComponent<PanelCode4399>();
        // With no app installed, the box button asks through PanelTanChu; once the package is
        // listed as installed, it calls goToMarket with that package name instead.
        Click(code.apkBtn);
        Assert.True(IsOpen(EnumUIType.PanelTanChu));
        UIManager.Instance.CloseUI(EnumUIType.PanelTanChu);

        AndroidSdk.Installed.Add("com.m4399.gamecenter");
        Click(code.apkBtn);
        Assert.False(IsOpen(EnumUIType.PanelTanChu));
        Assert.Contains("goToMarket(com.m4399.gamecenter)", AndroidSdk.Calls);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void NicknameWithSensitiveWordIsRefusedAndAcceptedOneIsKept()
    {
        TestGame.Start();
        bool? ok = null;
        // A name containing a refused word is rejected and leaves IsNicknameMofifed unset.
        LAldenia.Instance.UpdateNickName("admin", "", (r, d) => ok = r);
        TestGame.RunUntil(() => ok != null);
        Assert.False(ok);
        Assert.False(LAldenia.Instance.IsNicknameMofifed);

        ok = null;
        LAldenia.Instance.UpdateNickName("NewName", "13800000000", (r, d) => ok = r);
        TestGame.RunUntil(() => ok != null);
        Assert.True(ok);
        Assert.Equal("NewName", LAldenia.Instance.NickName);
        // The accepted name sets the flag, and the reload shows that the flag was saved.
        TestGame.Restart();
        Assert.True(LAldenia.Instance.IsNicknameMofifed);
    }

    [Fact]
    public void VipCheckKeepsAMonthGiftThatBillingCharged()
    {
        TestGame.Start();
        LChannelID.Current = "CM";
        PaySDK.TestAnswerPaid = true;
        // The month gift is bought on channel "CM" with payment answered as paid.
        LMonthGiftManager.OnBuyMonthGiftButtonClick();
        LAldenia.Instance.SendMessage("ValidateVIPStatus");
        // Waits until the VIP check writes its player value; the gift still counts as bought
        // although the server status reads -1.
        TestGame.RunUntil(() => LPlayerUtils.GetString("CM_monty_vip_values__", "") != "");
        Assert.True(LMonthGiftManager.GetIsMonthGiftHasBuy());
        Assert.Equal(-1, LMonthGiftManager.VIPStatusFromServer);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void CommonMethodReplyIsRoutedByItsName()
    {
        TestGame.Start();
        string share = null, other = null;
        // The calls go out as "other" first and "share" second; each reply carries its name and
        // reaches the callback of the call it answers.
        LAldenia.Instance.CallCommonMethod("other", null, d => other = d);
        LAldenia.Instance.CallCommonMethod("share", new Dictionary<string, string> { { "text", "hi" } }, d => share = d);
        TestGame.RunUntil(() => share != null && other != null);
        Assert.Contains("\"name\":\"share\"", share);
        Assert.Contains("hi", share);
        Assert.Contains("\"name\":\"other\"", other);
    }
}
