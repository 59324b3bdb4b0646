/*
 * Drives the hero screen and its sub-panels through TestGame, opening hero select from the main
 * menu's start button. Run performs an action and then lets engine time pass, by default a tenth
 * of a second, so animations and follow-up panels settle before the assertions. Purchases go
 * through a PaySDK prompt that AcceptOffer accepts, and TestAnswerPaid decides the answer, so each
 * purchase is first tried unpaid and must change nothing. TopUp is called with the shortfall text
 * expected on the popup and hands back that PanelTanChu. Expected costs start from a fresh save,
 * such as 2000 coins and 100 diamonds.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Section B: hero select, hero level up and advance, buying and maxing heroes, hallows.</summary>
public class SectionBTests
{
    static DataManager Dm => DataManager.Instance;
    static SavePlayer Hero(int i) => DataManager.Instance._savePlayers[i];

    /// <summary>
    /// Runs act, then lets the given seconds of game time pass before returning.
    /// </summary>
    static void Run(System.Action act, float seconds = 0.1f)
    {
        act();
        EngineLoop.RunSeconds(seconds);
    }

    /// <summary>From the main menu's start button, as a player who has seen the opening CG.</summary>
    static PanelSelectAoteman OpenHeroSelect()
    {
        // The flag is set in memory just before start, so the start button skips the CG scene.
        Dm.isPassStartCG = true;
        Run(TestGame.Panel<PanelMain>(EnumUIType.PanelMain).OnClickStart);
        return TestGame.Panel<PanelSelectAoteman>(EnumUIType.PanelSelectAoteman);
    }

    [Fact]
    public void ChapterTwoTeachesTheLevelUpThenPointsAtOneKeyMax()
    {
        TestGame.Start();
        // With savePassChapterI at 2, the first rise opens PanelTutorial and moves btnLevelUp2
        // under it. place keeps the button's former parent so the move back can be checked.
        Dm.savePassChapterI = 2;
        PanelSelectAoteman psa = OpenHeroSelect();
        Transform place = psa.btnLevelUp2.transform.parent;
        Run(psa.OnClickLevelUp, 0.5f);
        Assert.Equal(2, Hero(0).level);
        PanelTutorial teach = TestGame.Panel<PanelTutorial>(EnumUIType.PanelTutorial);
        Assert.Equal("点击升级，让奥特曼变得更强", teach.explainText.text);
        Assert.Same(teach.transform, psa.btnLevelUp2.transform.parent);
        // The second rise closes the tutorial, returns the button to its old parent and leaves a
        // tip pointing at one-key max.
        Run(psa.OnClickLevelUp);
        Assert.Equal(3, Hero(0).level);
        Assert.False(IsOpen(EnumUIType.PanelTutorial));
        Assert.Same(place, psa.btnLevelUp2.transform.parent);
        Assert.Equal("点击一键满级", Object.FindObjectOfType<PanelTip>().tipText.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void HeroSelectBrowsesStartsAndOpensItsPanels()
    {
        TestGame.Start();
        PanelSelectAoteman psa = OpenHeroSelect();
        Assert.Equal(0, Dm.curPlayerI);
        Assert.False(psa.buyContent.gameObject.activeSelf);
        // Before from hero 0 wraps to hero 4, the last of five. Hero 4 is unowned, so the buy
        // content and its price show. Two nexts then go 4, 0, 1.
        Run(psa.OnClickBefore);
        Assert.Equal(4, Dm.curPlayerI);
        Assert.True(psa.buyContent.gameObject.activeSelf);
        Assert.Equal("16元 购买", psa.textRMBBuy[1].text);
        Run(psa.OnClickNext);
        Run(psa.OnClickNext);
        Assert.Equal(1, Dm.curPlayerI);
        // With no time passed, OnClickPoint must already have moved hero 1's model out of Idle.
        Run(psa.OnClickPoint, 0);
        Assert.NotEqual(UiPlayerState.Idle, SelectManager.self.uiPlayers[1].playerStateEnum);

        // Not owned: the buy dialog (two-role choice) or the tip and back to hero 0.
        Run(psa.OnClickStart);
        // With isTwoRoleChoose set, start on unowned hero 1 asks whether to buy it, and cancel
        // just closes the dialog. Without the flag, start only tips that the hero is not bought
        // and moves the selection back to hero 0.
        Assert.Equal("购买赛罗？", TestGame.Panel<PanelIsBuy>(EnumUIType.PanelIsBuy).textBuy.text);
        Run(() => Click(TestGame.Panel<PanelIsBuy>(EnumUIType.PanelIsBuy).btnCancel));
        Assert.False(IsOpen(EnumUIType.PanelIsBuy));
        Dm.isTwoRoleChoose = false;
        Run(psa.OnClickStart);
        Assert.Equal("当前角色尚未购买！", Tip);
        Assert.Equal(0, Dm.curPlayerI);
        Assert.False(IsOpen(EnumUIType.PanelIsBuy));

        // Hero 0 is owned, so start now opens pet select and closes hero select.
        Run(psa.OnClickStart);
        Assert.True(IsOpen(EnumUIType.PanelSelectPet));
        Assert.False(IsOpen(EnumUIType.PanelSelectAoteman));
        UIManager.Instance.CloseUI(EnumUIType.PanelSelectPet);

        (string click, EnumUIType opens, bool closesSelect)[] buttons =
        {
            ("OnClickWeapon", EnumUIType.PanelWeapon, true), ("OnclickHoly", EnumUIType.PanelHoly, true),
            ("OnclickSkill", EnumUIType.PanelSkill, true), ("OnclickDraw", EnumUIType.PanelDraw, false),
            ("OnclickVip", EnumUIType.PanelGift, false), ("OnClickGift", EnumUIType.PanelGift, false),
            ("OnClickAchievement", EnumUIType.PanelAchieve, false), ("OnClickBack", EnumUIType.PanelMain, true),
        };
        // Each row names a public method of PanelSelectAoteman, the panel it must open and whether
        // hero select closes. The method is invoked by reflection on a freshly opened hero select.
        // The names keep their mixed OnClick/Onclick casing because GetMethod matches exactly and
        // gives null otherwise.
        foreach ((string click, EnumUIType opens, bool closesSelect) in buttons)
        {
            Run(() => UIManager.Instance.OpenUI(EnumUIType.PanelSelectAoteman));
            psa = TestGame.Panel<PanelSelectAoteman>(EnumUIType.PanelSelectAoteman);
            Run(() => typeof(PanelSelectAoteman).GetMethod(click).Invoke(psa, null));
            Assert.True(IsOpen(opens), click);
            Assert.Equal(!closesSelect, IsOpen(EnumUIType.PanelSelectAoteman));
            UIManager.Instance.CloseUI(opens);
        }
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void LevelUpSpendsCoinsThenCrystalsThenDiamondsAndIsSaved()
    {
        TestGame.Start();
        PanelSelectAoteman psa = OpenHeroSelect();
        // Three rises take hero 0 from level 1 to 4 for 600 of the 2000 coins, leaving its fighter
        // power at 1300.
        for (int i = 0; i < 3; i++)
        {
            Run(psa.OnClickLevelUp);
        }
        Assert.Equal(4, Hero(0).level);
        Assert.Equal(2000 - 200 - 400, Count(ItemIdEnum.JinBi));
        Assert.Equal(1300, DataManager.fighterPower[0]);
        // Two quick hero switches: the count settles on the power of the hero shown last.
        psa.OnClickNext();
        EngineLoop.RunFrames(2);
        psa.OnClickBefore();
        EngineLoop.RunSeconds(2);
        // The digits are read back as the active digit images, reversed, each mapped to its index
        // in spriteNum. So the images hold the lowest digit first.
        Assert.Equal(DataManager.fighterPower[0].ToString(), string.Concat(psa.panelAotemanUpdate.imgFightNum.Where(d => d.gameObject.activeSelf).Reverse().Select(d => System.Array.IndexOf(psa.spriteNum, d.overrideSprite))));

        // Level 4 is an advance: crystals, stage + 1, the reward panel.
        Run(psa.OnClickLevelUp);
        // The advance uses up all held crystals and costs no coins, so coins stay at 1400.
        Assert.Equal(5, Hero(0).level);
        Assert.Equal(2, Hero(0).stageI);
        Assert.Equal(0, Count(ItemIdEnum.AoTeShuiJing));
        Assert.Equal(1400, Count(ItemIdEnum.JinBi));
        Assert.True(IsOpen(EnumUIType.PanelGetNew));

        // From level 10 the upgrade panel's button spends diamonds.
        Hero(0).level = 10;
        PanelAotemanUpdate update = psa.panelAotemanUpdate;
        // From level 10 one rise costs 20 of the 100 diamonds. The panel shows the new level and
        // two lit stars for stage 2.
        Run(update.OnClickLevelUp, 1);
        Assert.Equal(11, Hero(0).level);
        Assert.Equal(100 - 20, Count(ItemIdEnum.ZuanShi));
        Assert.Equal("等级:11", update.textLevel.text);
        Assert.Equal(new[] { true, true, false, false, false }, update.prosperity.stars.Select(star => star.activeSelf));

        TestGame.Restart();
        Assert.Equal(11, Hero(0).level);
        Assert.Equal(2, Hero(0).stageI);
        Assert.Equal(1400, Count(ItemIdEnum.JinBi));
        Assert.Equal(80, Count(ItemIdEnum.ZuanShi));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void LevelUpShortfallOpensTheTopUpAndSpendsNothingUntilPaid()
    {
        TestGame.Start();
        PanelSelectAoteman psa = OpenHeroSelect();
        // Coins cut to 100 at level 5 are short of the 800 the next rise costs, so the coin top-up
        // opens and nothing is spent.
        Hero(0).level = 5;
        Payment.Instance.UseItem(ItemIdEnum.JinBi, 1900, ItemIdEnum.JueSe0);
        Run(psa.OnClickLevelUp);
        PanelTanChu popup = TopUp("金币不足");
        Assert.Equal(5, Hero(0).level);
        Assert.Equal(100, Count(ItemIdEnum.JinBi));

        // An unpaid top-up changes nothing. A paid one adds 65000 coins and the pending rise
        // completes by itself: 100 + 65000 - 800, with the popup closed.
        Run(() => Click(popup.btnBuyCoin));
        Run(AcceptOffer);
        Assert.Equal(5, Hero(0).level);
        Assert.Equal(100, Count(ItemIdEnum.JinBi));

        PaySDK.TestAnswerPaid = true;
        Run(() => Click(popup.btnBuyCoin));
        Run(AcceptOffer);
        Assert.Equal(6, Hero(0).level);
        Assert.Equal(100 + 65000 - 800, Count(ItemIdEnum.JinBi));
        Assert.False(IsOpen(EnumUIType.PanelTanChu));

        // At level 10 the rise costs diamonds, and with all 100 spent the popup names diamonds
        // instead.
        Hero(0).level = 10;
        Payment.Instance.UseItem(ItemIdEnum.ZuanShi, 100, ItemIdEnum.JueSe0);
        Run(psa.OnClickLevelUp);
        TopUp("钻石不足");
        Assert.Equal(10, Hero(0).level);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void MissingCrystalsCostFiftyDiamondsEachAndHeldOnesAreUsed()
    {
        TestGame.Start();
        PanelSelectAoteman psa = OpenHeroSelect();
        // Level 9 to 10 is an advance needing crystals. Holding 3 after spending 2 of 5, 7 are
        // missing; at 50 diamonds each the popup offers them for 350. With 400 diamonds the
        // popup's button pays, uses the held 3 and levels at once.
        Hero(0).level = 9;
        Payment.Instance.UseItem(ItemIdEnum.AoTeShuiJing, 2, ItemIdEnum.JueSe0);
        Payment.Instance.AddItem(ItemIdEnum.ZuanShi, 300);
        Run(psa.OnClickLevelUp);
        PanelTanChu popup = TopUp("奥特水晶不足");
        Assert.Contains("350</color>钻石购买<color='orange'>7<", popup.textContent.text);
        Assert.Equal(9, Hero(0).level);

        Run(() => Click(popup.btnBuyCoin));
        Assert.Equal(10, Hero(0).level);
        Assert.Equal(2, Hero(0).stageI);
        Assert.Equal(400 - 350, Count(ItemIdEnum.ZuanShi));
        Assert.Equal(0, Count(ItemIdEnum.AoTeShuiJing));

        // Too few diamonds as well: after the diamond top-up the same missing crystals are paid.
        Hero(0).level = 14;
        // Level 14 needs 15 crystals. Holding 5, the 10 missing cost 500 diamonds, but only 50 are
        // left, so the crystal popup leads to the diamond popup. After the paid 715-diamond top-up
        // the purchase completes: 50 + 715 - 500 = 265.
        Payment.Instance.AddItem(ItemIdEnum.AoTeShuiJing, 5);
        Run(psa.OnClickLevelUp);
        Run(() => Click(TopUp("奥特水晶不足").btnBuyCoin));
        PaySDK.TestAnswerPaid = true;
        Run(() => Click(TopUp("钻石不足").btnBuyCoin));
        Run(AcceptOffer);
        Assert.Equal(15, Hero(0).level);
        Assert.Equal(50 + 715 - 500, Count(ItemIdEnum.ZuanShi));
        Assert.Equal(0, Count(ItemIdEnum.AoTeShuiJing));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BuyingAHeroAsksForTheChargeAndGrantsOnlyWhenPaid()
    {
        TestGame.Start();
        PanelSelectAoteman psa = OpenHeroSelect();
        // Hero 1 is unowned, so start opens the buy dialog showing its price.
        Run(psa.OnClickNext);
        Run(psa.OnClickStart);
        PanelIsBuy dialog = TestGame.Panel<PanelIsBuy>(EnumUIType.PanelIsBuy);
        Assert.Equal("是否花费20元", dialog.textTip.text);
        // An unpaid charge grants neither the hero nor the reward panel. A paid one owns hero 1 at
        // level 1, closes the dialog, names it in the reward panel and hides the buy content.
        Run(() => Click(dialog.btnBuy));
        Run(AcceptOffer);
        Assert.False(Hero(1).isHave);
        Assert.False(IsOpen(EnumUIType.PanelGetNew));

        PaySDK.TestAnswerPaid = true;
        Run(() => Click(dialog.btnBuy));
        Run(AcceptOffer);
        Assert.True(Hero(1).isHave);
        Assert.Equal(1, Hero(1).level);
        Assert.False(IsOpen(EnumUIType.PanelIsBuy));
        Assert.Equal("赛罗奥特曼", TestGame.Panel<PanelGetNew>(EnumUIType.PanelGetNew).DisplayItem.textName.text);
        Assert.False(psa.buyContent.gameObject.activeSelf);

        // The buy button of an unowned hero charges at once, without the dialog.
        Run(psa.OnClickNext);
        Run(psa.OnclickBuy);
        Run(AcceptOffer);
        Assert.True(Hero(2).isHave);

        // After the restart heroes 1 and 2 are still owned, and hero 3, never bought, is not.
        TestGame.Restart();
        Assert.True(Hero(1).isHave && Hero(2).isHave);
        Assert.False(Hero(3).isHave);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void OneKeyMaxPaysAndRaisesTheHeroToItsCap()
    {
        TestGame.Start();
        PanelSelectAoteman psa = OpenHeroSelect();
        // RecordMax already reads 1_0_0 for hero 0 after the unpaid attempt, though the level
        // stays 1.
        Run(psa.OnClickMax);
        Run(AcceptOffer);
        Assert.Equal(1, Hero(0).level);
        Assert.Equal("1_0_0", Dm.RecordMax);

        // Paid, the hero reaches the cap of level 20 and stage 5, the reward panel opens and
        // maxContent shows.
        PaySDK.TestAnswerPaid = true;
        Run(psa.OnClickMax);
        Run(AcceptOffer);
        Assert.Equal(20, Hero(0).level);
        Assert.Equal(5, Hero(0).stageI);
        Assert.True(IsOpen(EnumUIType.PanelGetNew));
        Assert.True(psa.maxContent.gameObject.activeSelf);

        // The upgrade panel's max button, on hero 2.
        Hero(2).isHave = true;
        Run(psa.OnClickNext);
        Run(psa.OnClickNext);
        Run(psa.OnClickLevelUp, 1);
        PanelAotemanUpdate update = psa.panelAotemanUpdate;
        Run(update.OnClickLevelMax);
        Run(AcceptOffer);
        Assert.Equal("1_2_0", Dm.RecordMax);
        Assert.Equal(20, Hero(2).level);
        Assert.Equal(5, Hero(2).stageI);
        Run(TestGame.Panel<PanelGetNew>(EnumUIType.PanelGetNew).OnClickSure, 2);
        Assert.False(update.btnLevelMax.gameObject.activeSelf);

        // The chapter briefing's max button, on the current hero 3.
        Hero(3).isHave = true;
        // The chapter briefing's max acts on curPlayerI, so hero 3 is chosen before opening it.
        Dm.curPlayerI = 3;
        Run(() => UIManager.Instance.OpenUI(EnumUIType.PanelChapterGoal));
        Run(TestGame.Panel<PanelChapterGoal>(EnumUIType.PanelChapterGoal).OnClickLevelMax);
        Run(AcceptOffer);
        Assert.Equal(20, Hero(3).level);

        TestGame.Restart();
        Assert.Equal(20, Hero(0).level);
        Assert.Equal(5, Hero(2).stageI);
        Assert.Equal(20, Hero(3).level);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void HallowsAreBoughtAndLevelledWithRealCurrencyAndMaxedWhenPaid()
    {
        TestGame.Start();
        // The hallow screen starts on hallow 2, priced beyond the 100 diamonds held. Buying it
        // opens the diamond top-up and leaves it unowned.
        Run(OpenHeroSelect().OnclickHoly);
        PanelHoly holy = TestGame.Panel<PanelHoly>(EnumUIType.PanelHoly);
        Assert.Equal("力量之拳", holy.textName.text);
        Run(() => Click(holy.btnBuy));
        TopUp("钻石不足");
        Assert.False(Dm._saveHallows[2].isHave);
        Assert.Equal(100, Count(ItemIdEnum.ZuanShi));
        UIManager.Instance.CloseUI(EnumUIType.PanelTanChu);

        // Hallow 0 is priced in coins. With 2000 it is short; with 6000 it buys for 5000 and opens
        // the reward panel.
        Run(() => Click(holy.btnHoly[0]));
        Assert.Equal("生命之源", holy.textName.text);
        Run(() => Click(holy.btnBuy));
        TopUp("金币不足");
        UIManager.Instance.CloseUI(EnumUIType.PanelTanChu);
        Assert.False(Dm._saveHallows[0].isHave);
        Payment.Instance.AddItem(ItemIdEnum.JinBi, 4000);
        Run(() => Click(holy.btnBuy));
        Assert.True(Dm._saveHallows[0].isHave);
        Assert.Equal(6000 - 5000, Count(ItemIdEnum.JinBi));
        Assert.True(IsOpen(EnumUIType.PanelGetNew));

        // One hallow level costs 500 coins. The bonus grows 3% a level: 6% at level 2 and 30% at
        // the cap of 10, where the plain level button hides.
        Run(() => Click(holy.btnLevelUp));
        Assert.Equal(2, Dm._saveHallows[0].hallowLevel);
        Assert.Equal(500, Count(ItemIdEnum.JinBi));
        Assert.Equal("增加生命值6%", holy.textAdd.text);

        // Max is a charge: unpaid leaves level 2, paid sets level 10.
        Run(() => Click(holy.btnLevelUpMax));
        Run(AcceptOffer);
        Assert.Equal(2, Dm._saveHallows[0].hallowLevel);
        PaySDK.TestAnswerPaid = true;
        Run(() => Click(holy.btnLevelUpMax));
        Run(AcceptOffer);
        Assert.Equal(10, Dm._saveHallows[0].hallowLevel);
        Assert.Equal("增加生命值30%", holy.textAdd.text);
        Assert.False(holy.btnLevelUp.gameObject.activeSelf);

        // Back returns to hero select, where hero 0's power must read 1300.
        Run(() => Click(holy.btnBack));
        Assert.False(IsOpen(EnumUIType.PanelHoly));
        Assert.True(IsOpen(EnumUIType.PanelSelectAoteman));
        Assert.Equal(1300, DataManager.fighterPower[0]);
        TestGame.Restart();
        Assert.Equal(10, Dm._saveHallows[0].hallowLevel);
        Assert.Equal(500, Count(ItemIdEnum.JinBi));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
