/*
 * Drives the start screen, the main menu and the SDK services attached to LAldenia end to end
 * through TestGame, which boots the game, steps the engine loop and can restart it. Each fact
 * starts a fresh game and waits for the menu through MenuReady. It then clicks panels, sends
 * LAldenia messages or sets PaySDK answers, and asserts on item counts, open panels, the last tip
 * and the log sender's lines. Values checked after TestGame.Restart are the ones expected to
 * survive a restart, which is how the facts check saving. PaySDK.TestAnswerPaid decides whether a
 * purchase prompt ends paid, and most facts end by asserting the engine recorded no exception.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Section A: start and main menu, gift codes, online reward, settings, the SDK's services on
/// LAldenia and the pending paid orders.
/// </summary>
public class SectionATests
{
    /// <summary>
    /// Fetches the main menu and steps the engine until every entry of allButton is active. Facts
    /// call it before touching the menu and again after each reopen or restart, before using the
    /// panel it returns.
    /// </summary>
    static PanelMain MenuReady()
    {
        PanelMain main = TestGame.Panel<PanelMain>(EnumUIType.PanelMain);
        TestGame.RunUntil(() => main.allButton.All(b => b.activeSelf));
        return main;
    }

    [Fact]
    public void OfflineStartShowsUidAndTheOnlinePanelOnlyOnce()
    {
        TestGame.Start();
        // The flag is cleared only after start, so the online-reward panel still pops on this
        // first menu visit. The ID label must read its prefix followed by the SDK's UID.
        LAldenia.Instance.testInternetPC = false;
        PanelMain main = MenuReady();
        Assert.Equal("用户编号:" + LAldenia.Instance.UID, main.mainmenu_ID.text);
        Assert.True(main.panelOnline.gameObject.activeSelf);
        // The back button hides the panel without granting anything. The close and reopen below
        // check that the panel does not pop a second time in the same session.
        Click(main.panelOnline.GetComponent<PaneOnline>().back.transform);
        Assert.False(main.panelOnline.gameObject.activeSelf);

        UIManager.Instance.CloseUI(EnumUIType.PanelMain);
        UIManager.Instance.OpenUI(EnumUIType.PanelMain);
        main = MenuReady();
        Assert.False(main.panelOnline.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void StartPlaysTheCgOnceThenOpensHeroSelect()
    {
        // A fresh save has not seen the opening CG. Start closes the menu, loads the 111_CG scene
        // and reaches GamePanel, and the click is logged as the last log line.
        TestGame.Start();
        MenuReady().OnClickStart();
        Assert.False(IsOpen(EnumUIType.PanelMain));
        TestGame.RunUntil(() => IsOpen(EnumUIType.GamePanel));
        Assert.Equal("111_CG", EngineLoop.LoadedScenes.Last());
        Assert.Contains("click|开始界面|开始游戏", LAldenia.Instance.logSender.logs.Last());

        // After the restart isPassStartCG must still be set, so the same button goes straight to
        // hero select and the CG scene is not in LoadedScenes at all.
        TestGame.Restart();
        Assert.True(DataManager.Instance.isPassStartCG);
        MenuReady().OnClickStart();
        Assert.True(IsOpen(EnumUIType.PanelSelectAoteman));
        Assert.False(IsOpen(EnumUIType.PanelMain));
        Assert.DoesNotContain("111_CG", EngineLoop.LoadedScenes);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void MenuButtonsActivityLoginSettingsAndExit()
    {
        TestGame.Start();
        PanelMain main = MenuReady();
        // Online, the activity button shows the not-yet-open notice. With testInternetPC cleared,
        // the same button shows the network-error text, so the text follows the connection flag at
        // click time.
        main.OnClickActivity();
        Assert.True(main.activityRect.gameObject.activeSelf);
        Assert.Equal("活动暂未开启，敬请期待", main.activityText.text);
        LAldenia.Instance.testInternetPC = false;
        main.OnClickActivity();
        Assert.Equal("数据异常，请检查你的网络", main.activityText.text);

        // Set360LoginFunc must mark the channel login as done. The channel's own button is checked
        // only after the menu is closed and reopened with LChannelID.Current changed.
        main.Set360LoginFunc();
        Assert.True(DataManager.Instance.loginChannelSuccess);
        LSDK.LChannelID.Current = "4399";
        UIManager.Instance.CloseUI(EnumUIType.PanelMain);
        main = UIManager.Instance.OpenUI(EnumUIType.PanelMain).GetComponent<PanelMain>();
        Assert.True(main.btn4399.gameObject.activeSelf);

        // The service button is expected to write an OpenURL line to standard output. Console.Out
        // is swapped for a StringWriter only around the call and restored straight after, so later
        // output goes back to the real console.
        StringWriter console = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(console);
        main.OnClickService();
        Console.SetOut(stdout);
        Assert.Contains("OpenURL: http://games.example:8100/bear/index.php?m=Top&a=kefu", console.ToString());

        main.OnClickSetting();
        Assert.True(IsOpen(EnumUIType.PanelGameSetting));
        UIManager.Instance.CloseUI(EnumUIType.PanelGameSetting);

        // With the settings closed and the main menu on top, the back key asks the engine to quit
        // instead of closing a panel.
        UIManager.Instance.OnBackKey();
        Assert.True(EngineLoop.IsQuitting);

        // The seven-day login panel replaces the main menu. The second route back sends the back
        // key one frame after opening the panel.
        main.OnClickLogin();
        Assert.True(IsOpen(EnumUIType.PanelSevenLogin));
        Assert.False(IsOpen(EnumUIType.PanelMain));
        // Its back button, and the back key, lead back to the main menu.
        Click(Shown<PanelSevenLogin>(EnumUIType.PanelSevenLogin).btnBack);
        Assert.False(IsOpen(EnumUIType.PanelSevenLogin));
        Shown<PanelMain>(EnumUIType.PanelMain).OnClickLogin();
        EngineLoop.RunFrames(1);
        UIManager.Instance.OnBackKey();
        Assert.False(IsOpen(EnumUIType.PanelSevenLogin));
        Assert.True(IsOpen(EnumUIType.PanelMain));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void GiftCodeGrantsItsItemsOnceAndListsThem()
    {
        TestGame.Start();
        PanelMain main = MenuReady();
        PanelCode code = main.panelCode.GetComponent<PanelCode>();
        // Counts are read first so the expectations are relative: GIFT-COINS must add 5000 coins
        // and 100 diamonds, listed as two entries in the reward panel.
        int coins = Count(ItemIdEnum.JinBi), diamonds = Count(ItemIdEnum.ZuanShi);

        main.OnClickConvert();
        code.cdkeyInput.text = "GIFT-COINS";
        Click(code.sure.transform);
        // Confirming hides the code panel at once. The reward panel opens only later, hence
        // RunUntil.
        Assert.False(code.gameObject.activeSelf);
        TestGame.RunUntil(() => IsOpen(EnumUIType.PanelGetNew));
        Assert.Equal(2, TestGame.Panel<PanelGetNew>(EnumUIType.PanelGetNew).itemFa.childCount);
        Assert.Equal(coins + 5000, Count(ItemIdEnum.JinBi));
        Assert.Equal(diamonds + 100, Count(ItemIdEnum.ZuanShi));

        // A code already used, an unknown code and an empty input all end in the same invalid-code
        // message. The activity box is hidden first so RunUntil waits for the new message instead
        // of seeing the old one, and each reopen must start with an empty input.
        foreach (string again in new[] { "GIFT-COINS", "NO-SUCH-CODE", "" })
        {
            main.activityRect.gameObject.SetActive(false);
            main.OnClickConvert();
            Assert.Equal("", code.cdkeyInput.text);
            code.cdkeyInput.text = again;
            Click(code.sure.transform);
            TestGame.RunUntil(() => main.activityRect.gameObject.activeSelf);
            Assert.Equal("兑换码无效", main.activityText.text);
        }
        // After the restart the counts still show exactly one grant, so the redemption was saved
        // and the failed attempts added nothing.
        TestGame.Restart();
        Assert.Equal(coins + 5000, Count(ItemIdEnum.JinBi));
        Assert.Equal(diamonds + 100, Count(ItemIdEnum.ZuanShi));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void GiftCode4399PastesRedeemsAndAsksToInstallTheBox()
    {
        TestGame.Start();
        PanelMain main = MenuReady();
        PanelCode4399 code = main.panelCode4399.GetComponent<PanelCode4399>();
        int crystals = Count(ItemIdEnum.AoTeShuiJing);

        main.OnClickConvert4399();
        // The paste button asks the SDK for the clipboard, and the text arrives through the
        // OnGotClipboardResult message, which the test sends itself with the code to paste.
        Click(code.paste.transform);
        LAldenia.Instance.SendMessage("OnGotClipboardResult", "GIFT-HERO");
        Assert.Equal("GIFT-HERO", code.cdkeyInput.text);
        Click(code.sure.transform);
        TestGame.RunUntil(() => IsOpen(EnumUIType.PanelGetNew));
        // GIFT-HERO must grant 20 crystals and also make hero 1 owned.
        Assert.Equal(crystals + 20, Count(ItemIdEnum.AoTeShuiJing));
        Assert.True(DataManager.Instance._savePlayers[1].isHave);

        main.OnClickConvert4399();
        // The download button does not act directly. It opens a PanelTanChu prompt saying the game
        // box is not installed.
        Click(code.apkBtn.transform);
        PanelTanChu ask = TestGame.Panel<PanelTanChu>(EnumUIType.PanelTanChu);
        Assert.Contains("未安装4399游戏盒", ask.textContent.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void OnlineRewardGivesCoinsOncePerDayAndNoticeCloses()
    {
        TestGame.Start();
        PanelMain main = MenuReady();
        PaneOnline online = main.panelOnline.GetComponent<PaneOnline>();
        int coins = Count(ItemIdEnum.JinBi);
        // The panel is shown by hand so the reward can be claimed as soon as the menu is ready.
        main.panelOnline.gameObject.SetActive(true);
        // Claiming closes the panel and adds 200 coins.
        Click(online.getRewards.transform);
        Assert.False(online.gameObject.activeSelf);
        Assert.Equal(coins + 200, Count(ItemIdEnum.JinBi));

        // After a restart, a second claim only shows the already-claimed tip and coins stay at one
        // grant, so the claim was saved.
        TestGame.Restart();
        main = MenuReady();
        main.panelOnline.gameObject.SetActive(true);
        Click(main.panelOnline.GetComponent<PaneOnline>().getRewards.transform);
        Assert.Equal("今日已领取", Tip);
        Assert.Equal(coins + 200, Count(ItemIdEnum.JinBi));

        // The notice panel is stepped once after opening, then its close button must remove it.
        UIManager.Instance.OpenUI(EnumUIType.PanelGongGao);
        EngineLoop.Step();
        Click(TestGame.Panel<PanelGongGao>(EnumUIType.PanelGongGao).btnClose);
        Assert.False(IsOpen(EnumUIType.PanelGongGao));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SettingsToggleSoundShowTextsAndSaveControlMode()
    {
        TestGame.Start();
        MenuReady().OnClickSetting();
        PanelGameSetting setting = TestGame.Panel<PanelGameSetting>(EnumUIType.PanelGameSetting);
        // One step lets the panel fill its help and about texts, which must equal what the payment
        // SDK returns.
        EngineLoop.Step();
        Assert.Equal(LPayment.Instance.paySDK.GetHelp(), setting.helpContent.text);
        Assert.Equal(LPayment.Instance.paySDK.GetAbout(), setting.aboutContent.text);
        Assert.True(setting.moreTF.gameObject.activeSelf);
        // Help swaps to the help view, and confirming it returns to the option view.
        setting.BtnHelp();
        Assert.True(setting.panelHelp.gameObject.activeSelf);
        setting.BtnConfirmHelp();
        Assert.True(setting.panelOption.gameObject.activeSelf);

        // The sound button turns all sound off and shows the music-off mark. Forward control
        // starts on, and turning the cross toggle on must turn forward off, so the two act as one
        // choice.
        setting.BtnSound();
        Assert.False(SoundManager.self.beAllSoundPlay);
        Assert.True(setting.musicOff.gameObject.activeSelf);
        Assert.True(setting.togForward.isOn);
        setting.togCross.isOn = true;
        Assert.False(setting.togForward.isOn);
        setting.OnClickSure();
        Assert.False(IsOpen(EnumUIType.PanelGameSetting));

        // After the restart the cross choice reads back as controlKind 2 and sound is still off,
        // so the sure button saved both.
        TestGame.Restart();
        Assert.Equal(2, DataManager.Instance.controlKind);
        Assert.False(SoundManager.self.beAllSoundPlay);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ServerRewardAddsUpgradesUnlocksWithSummaryTipAndItemUseSpends()
    {
        TestGame.Start();
        MenuReady();
        int diamonds = Count(ItemIdEnum.ZuanShi);
        // Each data entry is three underscore-separated numbers. Expected results: 1_x_n grants n
        // of item x (50 diamonds, one of item 104); 2_4_2 raises the crystal item to level 2;
        // 3_0_2 unlocks two chapters, stored as savePassChapterI 1. The tip holds one line per
        // entry, in order.
        LAldenia.Instance.giveUserReward("{\"status\":1,\"data\":[\"1_2_50\",\"1_104_1\",\"2_4_2\",\"3_0_2\"]}");
        Assert.Equal(diamonds + 50, Count(ItemIdEnum.ZuanShi));
        Assert.Equal(2, Payment.Instance.GetItem(ItemIdEnum.AoTeShuiJing).Level);
        Assert.Equal(1, DataManager.Instance.savePassChapterI);
        Assert.Equal("恭喜你获得钻石x50\n恭喜你获得欧布·闪电x1\n恭喜你升级奥特水晶 x 2级\n恭喜你解锁了2关卡\n", Tip);
        // The hero granted by 1_104_1 is hero 3, whose config entry carries the name shown in the
        // tip.
        Assert.True(DataManager.Instance._savePlayers[3].isHave);
        Assert.StartsWith("欧布·闪电", ConfigData.Instance().roleConfigData[3][1].name);
        Assert.True(IsOpen(EnumUIType.PanelGetNew));

        // A chapter count of -1 unlocks every chapter, setting the saved index to ChapterMaxNum
        // minus one.
        LAldenia.Instance.giveUserReward("{\"status\":1,\"data\":[\"3_-1_0\"]}");
        Assert.Equal(DataManager.Instance.ChapterMaxNum - 1, DataManager.Instance.savePassChapterI);

        // reduceUserItems takes itemId_amount. 2_30 spends 30 diamonds, leaving 50 - 30 = 20 above
        // the starting count, with a spend tip. Asking for more than is held, as 2_99999 does,
        // spends nothing.
        LAldenia.Instance.SendMessage("reduceUserItems", "2_30");
        Assert.Equal(diamonds + 20, Count(ItemIdEnum.ZuanShi));
        Assert.Equal("消耗钻石 x 30", Tip);
        LAldenia.Instance.SendMessage("reduceUserItems", "2_99999");
        Assert.Equal(diamonds + 20, Count(ItemIdEnum.ZuanShi));

        TestGame.Restart();
        Assert.Equal(diamonds + 20, Count(ItemIdEnum.ZuanShi));
        Assert.Equal(DataManager.Instance.ChapterMaxNum - 1, DataManager.Instance.savePassChapterI);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void NicknameRankWebPageAndLogsGoThroughTheServerAndLogSender()
    {
        TestGame.Start();
        MenuReady();
        LAldenia sdk = LAldenia.Instance;
        bool? ok = null;
        // UpdateNickName answers through its callback after a round trip. A name caught by the
        // sensitive-word check returns false with a tip and leaves IsNicknameMofifed unset. A
        // valid name with a phone number sets the flag and NickName.
        sdk.UpdateNickName("admin", "", (b, s) => ok = b);
        TestGame.RunUntil(() => ok != null);
        Assert.False(ok);
        Assert.Equal("用户名带有敏感词，请重新输入！", Tip);
        Assert.False(sdk.IsNicknameMofifed);
        ok = null;
        sdk.UpdateNickName("光之子", "13800000000", (b, s) => ok = b);
        TestGame.RunUntil(() => ok != null);
        Assert.True(ok);
        Assert.True(sdk.IsNicknameMofifed);
        Assert.Equal("光之子", sdk.NickName);

        string rank = null;
        // GetGameRank is reached through SendMessage, with the callback as the message argument;
        // it receives the rank JSON text.
        sdk.SendMessage("GetGameRank", (Action<string>)(s => rank = s));
        TestGame.RunUntil(() => rank != null);
        Assert.Contains("\"score\":52000", rank);

        // The death log takes the revive count from LevelManger, so setting curReviveNum to 2
        // makes the line carry revive=2 next to win=1 and the given distance.
        LevelManger.Instance.curReviveNum = 2;
        Logment.Instance.SetDeathLog(true, 120, 33.5f);
        Assert.StartsWith("play|win=1|revive=2|distance=33.5", sdk.logSender.logs.Last());
        Logment.Instance.SetPageLog(true, "开始界面", "选择角色", "PanelMain");
        Assert.StartsWith("page|开始界面|选择角色|PanelMain", sdk.logSender.logs.Last());

        // With testInternetPC cleared, OpenWebPage only shows the network tip.
        sdk.testInternetPC = false;
        sdk.OpenWebPage();
        Assert.Equal("网络异常", Tip);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DiscountUnpaidGrantsNothingPaidGrantsItsData()
    {
        TestGame.Start();
        MenuReady();
        int diamonds = Count(ItemIdEnum.ZuanShi);
        string offer = "{\"chargeId\":3,\"data\":\"1_2_165\",\"reqCode\":7}";
        // The same offer runs twice, first answered unpaid and then paid. The callback must
        // receive exactly that answer, and the 165 diamonds of its data line are granted only on
        // the paid run, with the matching tip.
        foreach (bool billed in new[] { false, true })
        {
            PaySDK.TestAnswerPaid = billed;
            bool? paid = null;
            LAldenia.Instance.CallDiscount(offer, b => paid = b);
            // One step lets the gift panel open before its buy button is clicked.
            EngineLoop.Step();
            Click(TestGame.Panel<PanelNewSecondGiftPanel>(EnumUIType.PanelNewSecondGiftPanel).btnBuy);
            Assert.Equal<bool?>(billed, paid);
            Assert.Equal(diamonds + (billed ? 165 : 0), Count(ItemIdEnum.ZuanShi));
        }
        Assert.Equal("恭喜你获得钻石x165\n", Tip);
        // A paid offer without a reward line grants nothing of the one before.
        LAldenia.Instance.CallDiscount("{\"chargeId\":3}", null);
        EngineLoop.Step();
        Click(TestGame.Panel<PanelNewSecondGiftPanel>(EnumUIType.PanelNewSecondGiftPanel).btnBuy);
        Assert.Equal(diamonds + 165, Count(ItemIdEnum.ZuanShi));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ChargeGateFollowsItsRulesOnTheDevice()
    {
        // The gate only answers when UNITY_PLATFORM is Android. The old value is kept and put back
        // in finally, even when an assertion fails, so later facts see the old platform.
        string platform = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        try
        {
            TestGame.Start();
            // gate sends rules|gift|onCharge and returns the one call made to the Android SDK,
            // which names the callback, the tag and the verdict. Calls is cleared first, so Single
            // fails if the gate calls back zero times or more than once.
            Func<string, string> gate = rules =>
            {
                AndroidSdk.Calls.Clear();
                LAldenia.Instance.SendMessage("IsCanDoCharge", rules + "|gift|onCharge");
                return AndroidSdk.Calls.Single();
            };
            // Expected verdicts: 1_4_0 alone is refused, but adding 1_5_0 lets it through. 2_4_3
            // passes and 2_4_0 does not. 0_0_0 passes. 3_3_0 passes until charge 3 has been
            // bought.
            Assert.Equal("onCharge(gift,False)", gate("1_4_0"));
            Assert.Equal("onCharge(gift,True)", gate("1_4_0,1_5_0"));
            Assert.Equal("onCharge(gift,True)", gate("2_4_3"));
            Assert.Equal("onCharge(gift,False)", gate("2_4_0"));
            Assert.Equal("onCharge(gift,True)", gate("0_0_0"));
            Assert.Equal("onCharge(gift,True)", gate("3_3_0"));
            // Buying charge 3 through the paid discount offer is what turns the same 3_3_0 rule
            // into a refusal.
            PaySDK.TestAnswerPaid = true;
            LAldenia.Instance.CallDiscount("{\"chargeId\":3,\"data\":\"1_2_165\"}", null);
            EngineLoop.Step();
            Click(TestGame.Panel<PanelNewSecondGiftPanel>(EnumUIType.PanelNewSecondGiftPanel).btnBuy);
            Assert.Equal("onCharge(gift,False)", gate("3_3_0"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", platform);
        }
    }

    [Fact]
    public void PendingOrdersAreGrantedOnceAfterTheIntroWithTheirTips()
    {
        TestGame.Start();
        MissionOrderCensor censor = LAldenia.Instance.GetComponent<MissionOrderCensor>();
        int coins = Count(ItemIdEnum.JinBi), diamonds = Count(ItemIdEnum.ZuanShi);
        // Orders that arrive before the menu is ready are held, not granted. Only after MenuReady
        // do orders 1 and 4 together add 65000 coins and 715 diamonds, and the tip left showing is
        // the diamond one.
        LAldenia.Instance.SendMessage("MissionOrders", "{\"1\":\"a\",\"4\":\"b\"}");
        Assert.Equal(coins, Count(ItemIdEnum.JinBi));
        MenuReady();
        Assert.Equal(coins + 65000, Count(ItemIdEnum.JinBi));
        Assert.Equal(diamonds + 715, Count(ItemIdEnum.ZuanShi));
        Assert.Equal("恭喜获得715钻石", Tip);
        // Processing again grants nothing, so each order is granted once.
        censor.ProcessMissionOrder();
        Assert.Equal(coins + 65000, Count(ItemIdEnum.JinBi));

        // RecordMax names what a max order acts on. In these tests a 1_ value names a hero and 2_
        // a pet, and with 2_1_0 pet 1 ends at level 20.
        DataManager.Instance.RecordMax = "2_1_0";
        foreach (string order in new[] { "5", "9", "10", "16", "201" })
        {
            // Each order is sent and processed alone, and its tip must read the prefix followed by
            // that charge's desc from LPaymentConfigManager.
            censor.MissionOrders("{\"" + order + "\":\"x\"}");
            censor.ProcessMissionOrder();
            Assert.Equal("恭喜获得" + LPaymentConfigManager.GetCharge(int.Parse(order)).desc, Tip);
        }
        Assert.True(DataManager.Instance.isVipzz);
        Assert.True(DataManager.Instance.isBuyOnePercent);
        Assert.Equal(20, DataManager.Instance._savePets[1].petLevel);
        // A max order for a weapon other than the equipped one takes that weapon's own limit.
        DataManager.Instance._savePlayers[0].saveWeapons[1].weaponStageI = 2;
        // With weapon 1's stage set to 2 and RecordMax pointing at it, order 9 must raise it to
        // the limit of equipConfigData[1][2][0].
        DataManager.Instance.RecordMax = "4_0_1";
        censor.MissionOrders("{\"9\":\"x\"}");
        censor.ProcessMissionOrder();
        Assert.Equal(ConfigData.Instance().equipConfigData[1][2][0].levelLimit, DataManager.Instance._savePlayers[0].saveWeapons[1].weaponLevel);
        Assert.NotEqual(ConfigData.Instance().equipConfigData[0][0][0].levelLimit, DataManager.Instance._savePlayers[0].saveWeapons[1].weaponLevel);
        // One of the later orders grants a hero, so two heroes are owned. The diamonds add up the
        // grants: 715 from the first pair, then 500, 50 and 100 from the later orders.
        Assert.Equal(2, DataManager.Instance._savePlayers.Count(p => p.isHave));
        Assert.Equal(diamonds + 715 + 500 + 50 + 100, Count(ItemIdEnum.ZuanShi));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
