/*
 * Drives the payment flow end to end through the TestGame harness. Each test starts the game and
 * either calls Payment directly or opens a gift or top-up panel. It then clicks buttons and checks
 * item counts, save flags and which panels are open. PaySDK.TestAnswerPaid decides whether the
 * simulated SDK answers paid or failed, so a test sets it before the click whose outcome it
 * checks. LChannelID.Current and ServerSwitches select channel-specific branches, and
 * TestGame.Restart reloads the game to show that purchases were saved. Every test ends by
 * requiring EngineLoop.Exceptions to be empty, so any exception collected during the run fails it.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

/// <summary>Section E: payment flow, top-up popups, gift and month-gift panels.</summary>
public class SectionETests
{
    /// <summary>
    /// Opens PanelGift and configures it for the given page. OpenUI must come first, because Panel
    /// fetches the instance that is already open and Init then sets it up. The panel is returned
    /// through Shown, which the tests use to require it to be visible.
    /// </summary>
    static PanelGift OpenGift(int kind)
    {
        UIManager.Instance.OpenUI(EnumUIType.PanelGift);
        TestGame.Panel<PanelGift>(EnumUIType.PanelGift).Init(kind);
        return Shown<PanelGift>(EnumUIType.PanelGift);
    }

    [Fact]
    public void PaymentShowsConfirmPanelThenBillsOrCancels()
    {
        TestGame.Start();
        int heard = 0;
        // StartBuyItem does not bill at once; it shows PanelNewRoleBuyPanel first. The heard
        // counter records each time the purchase callback fires.
        Payment.Instance.StartBuyItem(ItemIdEnum.ChongWu1, (r, c, n) => heard++);
        PanelNewRoleBuyPanel role = Shown<PanelNewRoleBuyPanel>(EnumUIType.PanelNewRoleBuyPanel);
        Assert.Equal("花费八元购买圣兽谢帕顿", role.textDescription.text);
        // TestAnswerPaid has not been set yet, so the buy click fires no callback, grants no
        // ChongWu1 and leaves the confirm panel open for a cancel.
        Click(role.btnBuy);
        Assert.Equal(0, heard);
        Assert.Equal(0, Count(ItemIdEnum.ChongWu1));
        Assert.True(IsOpen(EnumUIType.PanelNewRoleBuyPanel));
        // Cancel closes the panel without ever reaching the callback, so heard stays at 0.
        Click(role.btnCancel);
        Assert.False(IsOpen(EnumUIType.PanelNewRoleBuyPanel));
        Assert.Equal(0, heard);

        PaySDK.TestAnswerPaid = true;
        // With the SDK answering paid, a fresh request followed by buy fires the callback exactly
        // once, adds one ChongWu1 and closes the panel.
        Payment.Instance.StartBuyItem(ItemIdEnum.ChongWu1, (r, c, n) => heard++);
        Click(Shown<PanelNewRoleBuyPanel>(EnumUIType.PanelNewRoleBuyPanel).btnBuy);
        Assert.Equal(1, heard);
        Assert.Equal(1, Count(ItemIdEnum.ChongWu1));
        Assert.False(IsOpen(EnumUIType.PanelNewRoleBuyPanel));

        // A gift charge is confirmed on PanelGift; the charge takes the page's first answer only (closing after a buy is no second answer).
        PaySDK.TestAnswerPaid = false;
        // Every result code is collected so that the assertion can prove exactly one answer
        // arrived.
        List<PayResultCode> codes = new List<PayResultCode>();
        Payment.Instance.StartBuyCharge(ChargeIdEnum.BaiYinVIP, ItemIdEnum.BaiYinVIP, (r, c, n) => codes.Add(r.code));
        PanelGift gift = Shown<PanelGift>(EnumUIType.PanelGift);
        // Requesting the BaiYinVIP charge opens PanelGift on page 2, which holds the confirm
        // button.
        Assert.Equal(2, gift.kind);
        Click(gift.btnReceive[2]);
        Click(gift.btnClose[2]);
        // Running one second lets delayed close handling finish, and only then are the reported
        // codes checked: a single Failed, isVipby still false and the page closed.
        EngineLoop.RunSeconds(1);
        Assert.Equal(new[] { PayResultCode.Failed }, codes);
        Assert.False(DataManager.Instance.isVipby);
        Assert.False(IsOpen(EnumUIType.PanelGift));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FirstGiftAfterTheCgTeachesItsReceiveButtonAndGrantsThePack()
    {
        TestGame.Start();
        UIManager.Instance.OpenUI(EnumUIType.PanelGift);
        PanelGift gift = TestGame.Panel<PanelGift>(EnumUIType.PanelGift);
        // The second Init argument selects the path this test treats as following the start
        // cut-scene. That path shows PanelTutorial and reparents the page-0 receive button under
        // the tutorial panel.
        gift.Init(0, 1);
        PanelTutorial teach = Shown<PanelTutorial>(EnumUIType.PanelTutorial);
        Assert.Equal("点击领取新手礼包", teach.explainText.text);
        Assert.Same(teach.transform, gift.btnReceive[0].transform.parent);
        // The coin count is captured before the click, so the grant is checked as +500. The same
        // click closes the tutorial and sets isPassStartCG.
        int coins = Count(ItemIdEnum.JinBi);
        Click(gift.btnReceive[0]);
        Assert.Equal(coins + 500, Count(ItemIdEnum.JinBi));
        Assert.False(IsOpen(EnumUIType.PanelTutorial));
        Assert.True(DataManager.Instance.isPassStartCG);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ClosingAGiftPageOffersTheMonthGiftOnlyWhereTheChannelHasOne()
    {
        TestGame.Start();
        // On the default channel, closing page 4 leaves neither the gift page nor the month offer
        // open.
        Click(OpenGift(4).btnClose[4]);
        EngineLoop.RunSeconds(1);
        Assert.False(IsOpen(EnumUIType.PanelGift));
        Assert.False(IsOpen(EnumUIType.PanelNewSecondGiftPanel));
        // Chapter one's gift goes back to the heroes once, however often close is tapped before it does.
        PanelGift first = OpenGift(0);
        // Re-initialising page 0 with 3 selects the chapter-one variant, whose close button
        // returns the player to the hero screen.
        first.Init(0, 3);
        // The scene count is snapshotted so that only loads after it are compared. Two close taps
        // must still yield a single "Clear" load.
        int scenes = EngineLoop.LoadedScenes.Count;
        Click(first.btnClose[0]);
        Click(first.btnClose[0]);
        TestGame.RunUntil(() => IsOpen(EnumUIType.PanelSelectAoteman));
        // The extra three seconds after the hero screen opens give a second load, if one were
        // queued by the double tap, time to show up.
        EngineLoop.RunSeconds(3);
        Assert.Equal(new[] { "Clear" }, EngineLoop.LoadedScenes.Skip(scenes));

        LChannelID.Current = "CM";
        int coins = Count(ItemIdEnum.JinBi);
        Click(OpenGift(4).btnClose[4]);
        EngineLoop.RunSeconds(1);
        PanelNewSecondGiftPanel offer = Shown<PanelNewSecondGiftPanel>(EnumUIType.PanelNewSecondGiftPanel);
        Assert.Contains("购买超值月卡即可获赠黄金会员", offer.monthText.text);
        Assert.Equal("确 认", offer.btnBuy.GetComponent<Text>().text);
        PaySDK.TestAnswerPaid = true;
        Click(offer.btnBuy);
        Assert.False(IsOpen(EnumUIType.PanelNewSecondGiftPanel));
        Assert.True(LMonthGiftManager.GetIsMonthGiftHasBuy());
        // Worked numbers: the paid month gift adds 20000 and then 50000 coins, 70000 in all.
        Assert.Equal(coins + 20000 + 50000, Count(ItemIdEnum.JinBi));
        TestGame.Restart();
        Assert.True(DataManager.Instance.isVipzz);
        // After Restart the total is still coins + 70000, not 140000, so the grant was saved once
        // and is not paid again on load; isVipzz also persists.
        Assert.Equal(coins + 70000, Count(ItemIdEnum.JinBi));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FailedMonthGiftOffersTheOriginalChargeInPanelMonthTips()
    {
        TestGame.Start();
        LChannelID.Current = "CM";
        List<PayResultCode> codes = new List<PayResultCode>();
        // On the CM channel, buying JinBi50000 first shows the month offer. Its buy click, with no
        // paid answer, fails and opens PanelMonthTips offering the original charge.
        Payment.Instance.StartBuyItem(ItemIdEnum.JinBi50000, (r, c, n) => codes.Add(r.code));
        Click(Shown<PanelNewSecondGiftPanel>(EnumUIType.PanelNewSecondGiftPanel).btnBuy);
        PanelMonthTips tips = Shown<PanelMonthTips>(EnumUIType.PanelMonthTips);
        Assert.Equal("购买移动包月失败，是否花费\n10元购买65000金币，获得更好的游戏体验？", tips.DscText.text);
        Assert.False(LMonthGiftManager.GetIsMonthGiftHasBuy());
        // Accepting the tip reopens PanelNewSecondGiftPanel as a plain coin pack: title image 0 is
        // shown and the month text is hidden.
        Click(tips.btnBuy);
        Assert.False(IsOpen(EnumUIType.PanelMonthTips));
        PanelNewSecondGiftPanel second = Shown<PanelNewSecondGiftPanel>(EnumUIType.PanelNewSecondGiftPanel);
        Assert.True(second.titleIma[0].activeSelf);
        Assert.False(second.monthText.gameObject.activeSelf);
        PaySDK.TestAnswerPaid = true;
        Click(second.btnBuy);
        // Only one code, Success, is recorded. The failed month attempt therefore never answered
        // the original callback, and the paid retry did.
        Assert.Equal(new[] { PayResultCode.Success }, codes);
        Assert.Equal(1, Count(ItemIdEnum.JinBi50000));
        Assert.False(IsOpen(EnumUIType.PanelNewSecondGiftPanel));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void EnergyCostsHundredDiamondsAndAShortfallOffersTheDiamondPack()
    {
        TestGame.Start();
        // Adding 100 minus the current count leaves exactly 100 diamonds. With energy at 5, one
        // energy buy spends 100 diamonds and adds 20 energy.
        Payment.Instance.AddItem(ItemIdEnum.ZuanShi, 100 - Count(ItemIdEnum.ZuanShi));
        EnargyManager.self.CurEnargy = 5;
        PanelTanChu popup = Open<PanelTanChu>(EnumUIType.PanelTanChu);
        popup.Init(3);
        Click(popup.btnBuyEnergy);
        EngineLoop.RunSeconds(0.5f);
        Assert.False(IsOpen(EnumUIType.PanelTanChu));
        // Half a second after the buy the popup is closed and timeScale is back at 1.
        Assert.Equal(1f, Time.timeScale);
        TestGame.Restart();
        // After Restart the saved values hold: 100 - 100 = 0 diamonds and 5 + 20 = 25 energy.
        Assert.Equal(0, Count(ItemIdEnum.ZuanShi));
        Assert.Equal(25, EnargyManager.self.CurEnargy);

        popup = Open<PanelTanChu>(EnumUIType.PanelTanChu);
        popup.Init(3);
        Click(popup.btnBuyEnergy);
        // With 0 diamonds, the same energy buy turns the popup into a diamond-pack offer instead
        // of buying.
        Assert.Equal("钻石不足，是否花费6元购买165钻石？", popup.textContent.text);
        Click(popup.btnBuyCoin);
        PanelNewSecondGiftPanel second = Shown<PanelNewSecondGiftPanel>(EnumUIType.PanelNewSecondGiftPanel);
        // The pack's buy click without a paid answer changes neither diamonds nor energy.
        Click(second.btnBuy);
        Assert.Equal(0, Count(ItemIdEnum.ZuanShi));
        Assert.Equal(25, EnargyManager.self.CurEnargy);
        Click(second.btnCancel);
        PaySDK.TestAnswerPaid = true;
        popup = Open<PanelTanChu>(EnumUIType.PanelTanChu);
        popup.Init(3);
        Click(popup.btnBuyEnergy);
        Click(popup.btnBuyCoin);
        Click(Shown<PanelNewSecondGiftPanel>(EnumUIType.PanelNewSecondGiftPanel).btnBuy);
        EngineLoop.RunSeconds(0.5f);
        // Worked numbers: the paid pack adds 165 diamonds and the pending energy buy then spends
        // 100, giving 65. Energy goes from 25 to 45, and both panels close.
        Assert.Equal(65, Count(ItemIdEnum.ZuanShi));
        Assert.Equal(45, EnargyManager.self.CurEnargy);
        Assert.False(IsOpen(EnumUIType.PanelTanChu));
        Assert.False(IsOpen(EnumUIType.PanelNewSecondGiftPanel));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TopUpPopupKinds()
    {
        TestGame.Start();
        // Coin pack without the second confirmation (server switch off): the popup closes and billing starts at once.
        ServerSwitches("{\"isShowCostConfirm\":0}");
        int coins = Count(ItemIdEnum.JinBi);
        bool granted = false;
        // With the confirm switch off, InitBuy kind 2 closes the popup at once and shows
        // PanelNewSecondGiftPanel. The first, unpaid buy leaves the coins unchanged.
        Open<PanelTanChu>(EnumUIType.PanelTanChu).InitBuy(2, 100, () => granted = true);
        Assert.False(IsOpen(EnumUIType.PanelTanChu));
        PanelNewSecondGiftPanel second = Shown<PanelNewSecondGiftPanel>(EnumUIType.PanelNewSecondGiftPanel);
        Click(second.btnBuy);
        Assert.Equal(coins, Count(ItemIdEnum.JinBi));
        // The charge took its answer: another buy on the same prompt bills nothing; a new top-up does.
        PaySDK.TestAnswerPaid = true;
        Click(second.btnBuy);
        Assert.Empty(PaySDK.Charged);
        Click(second.btnCancel);
        Open<PanelTanChu>(EnumUIType.PanelTanChu).InitBuy(2, 100, () => granted = true);
        Click(Shown<PanelNewSecondGiftPanel>(EnumUIType.PanelNewSecondGiftPanel).btnBuy);
        Assert.True(granted);
        // The new top-up's paid buy runs the granted callback and adds the 65000-coin pack.
        Assert.Equal(coins + 65000, Count(ItemIdEnum.JinBi));
        PaySDK.TestAnswerPaid = false;

        // Fragments for crystals, one for one.
        Payment.Instance.AddItem(ItemIdEnum.AoTeShuiJing, 5 - Count(ItemIdEnum.AoTeShuiJing));
        PanelTanChu popup = Open<PanelTanChu>(EnumUIType.PanelTanChu);
        popup.InitBuy(5, 3, null, new TempUse { itemIdEnum = ItemIdEnum.ShengShouXiePaDunSuiPian, curSelect = 1 });
        Assert.Equal("碎片不足，是否花费<color='orange'>3</color>奥特水晶兑换<color='orange'>3</color>圣兽谢帕顿碎片？", popup.textContent.text);
        Click(popup.btnBuyCoin);
        Assert.Equal(2, Count(ItemIdEnum.AoTeShuiJing));
        Assert.Equal(3, Count(ItemIdEnum.ShengShouXiePaDunSuiPian));
        Assert.False(IsOpen(EnumUIType.PanelTanChu));

        // 4399 box prompt: confirm runs the caller's action.
        bool went = false;
        popup = Open<PanelTanChu>(EnumUIType.PanelTanChu);
        // Kind 6 with amount 0 shows a confirm-only prompt whose button label is checked. Its
        // click runs the caller's action and closes the popup.
        popup.InitBuy(6, 0, () => went = true);
        Assert.Equal("确定", popup.textBtnBuy.text);
        Click(popup.btnBuyCoin);
        Assert.True(went);
        Assert.False(IsOpen(EnumUIType.PanelTanChu));

        // China Unicom: top-ups go to the shop's diamond tab instead of billing.
        LChannelID.Current = "CU";
        // The confirm switch is turned back on, but on the CU channel the top-up button opens
        // PanelShop on page 1 and shows no second-gift panel.
        ServerSwitches("{\"isShowCostConfirm\":1}");
        popup = Open<PanelTanChu>(EnumUIType.PanelTanChu);
        popup.InitBuy(3, 50, null);
        Click(popup.btnBuyCoin);
        PanelShop shop = TestGame.Panel<PanelShop>(EnumUIType.PanelShop);
        Assert.True(shop.pages[1].activeSelf);
        Assert.False(shop.pages[0].activeSelf);
        Assert.False(IsOpen(EnumUIType.PanelNewSecondGiftPanel));
        // The diamond tab holds the two diamond packs that other channels bill from the popup.
        ShopItem[] packs = shop.pages[1].GetComponentsInChildren<ShopItem>(true);
        Assert.Equal(new[] { ItemIdEnum.ZuanShi288, ItemIdEnum.ZuanShi888 }, packs.Select(p => p.itemId));
        int diamonds = Count(ItemIdEnum.ZuanShi);
        PaySDK.TestAnswerPaid = true;
        Click(packs[0]);
        EngineLoop.RunFrames(1);
        AcceptOffer();
        // Buying the ZuanShi288 tile with a paid answer adds 165 diamonds.
        Assert.Equal(diamonds + 165, Count(ItemIdEnum.ZuanShi));
        shop.OnClickMenu(0);
        // Switching to menu 0 shows the coin tab, whose first tile is JinBi50000.
        Assert.Equal(ItemIdEnum.JinBi50000, shop.pages[0].GetComponentInChildren<ShopItem>().itemId);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void VipPageBuysGoldThroughTheSdkConfirmAndKeepsThePageOpen()
    {
        TestGame.Start();
        // Page 6 is the VIP page; its slot-7 button carries the paid offer checked here.
        PanelGift gift = OpenGift(6);
        Assert.Equal("30元购买", gift.textButton[7].text);
        // Each purchase attempt takes two clicks on the same button. Without a paid answer,
        // isVipzz stays false.
        Click(gift.btnReceive[7]);
        Click(gift.btnReceive[7]);
        Assert.False(DataManager.Instance.isVipzz);
        int diamonds = Count(ItemIdEnum.ZuanShi);
        PaySDK.TestAnswerPaid = true;
        UIManager.Instance.CloseUI(EnumUIType.PanelGift);
        // A frame passes after the close, so the reopen creates a fresh page rather than finding
        // the closing one.
        EngineLoop.RunFrames(1);
        gift = OpenGift(6);
        Click(gift.btnReceive[7]);
        Click(gift.btnReceive[7]);
        Assert.True(DataManager.Instance.isVipzz);
        // The paid attempt sets isVipzz and adds 500 diamonds. It shows PanelGetNew while the VIP
        // page stays open, with the buy button hidden and vipAlreadys[1] shown.
        Assert.Equal(diamonds + 500, Count(ItemIdEnum.ZuanShi));
        Assert.True(IsOpen(EnumUIType.PanelGetNew));
        Assert.True(IsOpen(EnumUIType.PanelGift));
        Assert.False(gift.btnReceive[7].gameObject.activeSelf);
        Assert.True(gift.vipAlreadys[1].activeSelf);
        TestGame.Restart();
        Assert.True(DataManager.Instance.isVipzz);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void MonthGiftBuyClaimAndItsTexts()
    {
        TestGame.Start();
        PanelGift gift = OpenGift(6);
        BtnDsc[] offers = gift.doubleVIPSet.GetComponentsInChildren<BtnDsc>(true);
        // Including inactive children finds every offer; on the default channel all of them are
        // hidden.
        Assert.All(offers, b => Assert.False(b.gameObject.activeSelf));
        // The channel's month gift comes later: the hidden offers show again on their refresh events.
        LChannelID.Current = "CM";
        DataManager.Instance.CallMonthDelForGold();
        DataManager.Instance.CallMonthDelForDiamond();
        // After the channel becomes CM, the two DataManager calls raise the refresh events that
        // make every offer visible.
        Assert.All(offers, b => Assert.True(b.gameObject.activeSelf));
        Assert.Equal("购买超值月卡即可获赠白银会员，费用10元每月，每天可领取大量道具奖励，点击确认立即购买", offers[0].GetComponent<Text>().text);
        // The second offer opens PackageDsc with the gold-member details and a MonthDscSet title;
        // its back button closes it.
        Click(offers[1]);
        PackageDsc dsc = Shown<PackageDsc>(EnumUIType.PackageDsc);
        Assert.StartsWith("黄金会员\n购买当天可领取20000金币、200钻石、20体力", dsc.content.text);
        Assert.Equal("超值月卡内容说明", dsc.GetComponent<MonthDscSet>().dscText.text);
        Click(dsc.btnBack);
        Assert.False(IsOpen(EnumUIType.PackageDsc));

        // The hero screen's month button opens the month page.
        PanelSelectAoteman heroes = Open<PanelSelectAoteman>(EnumUIType.PanelSelectAoteman);
        // The hero screen shows monthBtn, which opens MonthlyPackage with the original price text
        // and no details button.
        Assert.True(heroes.monthBtn.gameObject.activeSelf);
        Click(heroes.monthBtn);
        MonthlyPackage month = Shown<MonthlyPackage>(EnumUIType.MonthlyPackage);
        Assert.Equal("原价 30元/月", month.yuanjia.text);
        Assert.False(month.btnDsc.activeSelf);
        // An unpaid buy click leaves the buy button showing; only the paid click swaps it for
        // btnAlreadyGet.
        Click(month.btnBuy);
        Assert.True(month.btnBuy.activeSelf);
        int coins = Count(ItemIdEnum.JinBi);
        PaySDK.TestAnswerPaid = true;
        Click(month.btnBuy);
        Assert.True(month.btnAlreadyGet.activeSelf);
        Assert.False(month.btnBuy.activeSelf);
        // The day of purchase grants 20000 coins.
        Assert.Equal(coins + 20000, Count(ItemIdEnum.JinBi));
        Click(month.btnAlreadyGet);
        // Tip is the latest tip text captured by the harness; pressing the already-claimed button
        // only raises that tip.
        Assert.Equal("今日已领取", Tip);
        gift.doubleVIPSet.ShowDetials();
        // Once the month gift is bought, refreshing the VIP page hides every offer again.
        Assert.All(offers, b => Assert.False(b.gameObject.activeSelf));

        // A new day: the award can be claimed once.
        LPlayerUtils.Save("lmonth_last_get_date", "20000101");
        month.ShowBtn();
        Click(month.btnGet);
        Assert.Equal(coins + 25000, Count(ItemIdEnum.JinBi));
        Assert.True(month.btnAlreadyGet.activeSelf);
        Click(month.btnBack);
        Assert.False(IsOpen(EnumUIType.MonthlyPackage));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void UnicomMonthPageDetailsAndShopTile()
    {
        TestGame.Start();
        LChannelID.Current = "CU";
        MonthlyPackage month = Open<MonthlyPackage>(EnumUIType.MonthlyPackage);
        // On the CU channel the month page uses the "vip" title sprite, and its details button
        // opens the CU text and the "vip" texture.
        Assert.Equal("vip", month.title.sprite.name);
        Click(month.btnDsc);
        PackageDsc dsc = Shown<PackageDsc>(EnumUIType.PackageDsc);
        Assert.Equal(dsc.contentStrLT, dsc.content.text);
        Assert.Equal("vip", dsc.GetComponent<RawImage>().texture.name);

        PanelShop shop = Open<PanelShop>(EnumUIType.PanelShop);
        shop.OnClickMenu(2);
        // Page 2 carries the MonthForCUVIP tile on the page object itself, not on a child.
        Assert.Equal(ItemIdEnum.MonthForCUVIP, shop.pages[2].GetComponent<ShopItem>().itemId);
        Assert.Equal("10元购买", shop.pages[2].GetComponent<ShopMonthSet>().price.text);
        int coins = Count(ItemIdEnum.JinBi);
        Click(shop.pages[2]);
        Assert.False(LMonthGiftManager.GetIsMonthGiftHasBuy());
        PaySDK.TestAnswerPaid = true;
        // The first, unpaid tile click buys nothing. The paid click marks the month gift bought
        // and adds 10000 coins.
        Click(shop.pages[2]);
        Assert.True(LMonthGiftManager.GetIsMonthGiftHasBuy());
        Assert.Equal(coins + 10000, Count(ItemIdEnum.JinBi));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void LittleChargePopupOffersTheOnePercentPackUntilBought()
    {
        TestGame.Start();
        OnStartPayListener listener = new OnStartPayListener();
        listener.ShowLittleChargeGift();
        // Confirming the small popup closes it and opens PanelGift on the page whose slot-8 button
        // is checked.
        TestGame.Panel<PanelXiaoTanChuang>(EnumUIType.PanelXiaoTanChuang).OnClickSure();
        Assert.False(IsOpen(EnumUIType.PanelXiaoTanChuang));
        PanelGift gift = Shown<PanelGift>(EnumUIType.PanelGift);
        Assert.Equal("0.01元购买", gift.textButton[8].text);
        int coins = Count(ItemIdEnum.JinBi);
        PaySDK.TestAnswerPaid = true;
        Click(gift.btnReceive[8]);
        Click(gift.btnReceive[8]);
        EngineLoop.RunSeconds(1);
        // The paid two-click buy sets isBuyOnePercent, adds 5000 coins and closes the page within
        // a second.
        Assert.True(DataManager.Instance.isBuyOnePercent);
        Assert.Equal(coins + 5000, Count(ItemIdEnum.JinBi));
        Assert.False(IsOpen(EnumUIType.PanelGift));
        // Once isBuyOnePercent is set, asking the listener again shows no popup.
        listener.ShowLittleChargeGift();
        Assert.False(IsOpen(EnumUIType.PanelXiaoTanChuang));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
