/*
 * Covers the pet screens through TestGame: pet select, its upgrade panel, the upgrade panel
 * reached from the defeat screen, and the lack-fragment dialog. OpenPetSelect opens the pet
 * screen, closes the pet-pack offer that pops on entry and waits a second before handing the panel
 * back. Paid steps go through a prompt that AcceptPrompt accepts a few frames after it opens.
 * PaySDK.TestAnswerPaid decides whether the charge succeeds, and unpaid attempts must leave the
 * pet unchanged. Expected numbers start from a fresh save with 2000 coins, 100 diamonds and 5
 * crystals, and restarts confirm what was saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static TestGame;

/// <summary>Section C (job 12): pets in PanelSelectPet, PanelPetUpdate, PanelPetUpdate2 and PanelLackFragment.</summary>
public class SectionCTests
{
    static SavePet Pet(int i)
    {
        return DataManager.Instance._savePets[i];
    }

    // The pet screen as the hero screen opens it; the pet-pack offer it pops on entry is closed.
    static PanelSelectPet OpenPetSelect()
    {
        // The frames let the offer appear before CloseGift, and the second of time lets the screen
        // settle before use.
        UIManager.Instance.OpenUI(EnumUIType.PanelSelectPet);
        EngineLoop.RunFrames(3);
        CloseGift();
        EngineLoop.RunSeconds(1);
        return TestGame.Panel<PanelSelectPet>(EnumUIType.PanelSelectPet);
    }

    // Presses "buy" on the purchase prompt the pay listener opened, a few frames on.
    static void AcceptPrompt()
    {
        // Frames before accepting let the prompt open; frames after let the result reach the
        // panels.
        EngineLoop.RunFrames(2);
        AcceptOffer();
        EngineLoop.RunFrames(3);
    }

    [Fact]
    public void PetSelectBrowsesWithWrapAndShowsTheCurrentPet()
    {
        TestGame.Start();
        // With chapter 1 passed, pet 0 is owned on entry and the first dot is lit. A dot is lit
        // when its point's second child is active.
        DataManager.Instance.savePassChapterI = 1;
        PanelSelectPet p = OpenPetSelect();
        Assert.True(Pet(0).isHave);
        Assert.Equal(new[] { true, false, false, false, false }, p.points.Select(d => d.transform.GetChild(1).gameObject.activeSelf).ToArray());
        // A drag ending 300 units left of where it was pressed moves forward to pet 1, showing its
        // name and price.
        p.slideEventTrigger.OnEndDrag(new PointerEventData(null) { pressPosition = new Vector2(300, 0), position = Vector2.zero });
        Assert.Equal(1, DataManager.Instance.curPetI);
        Assert.True(p.imgName[1].gameObject.activeSelf && !p.imgName[0].gameObject.activeSelf);
        Assert.Equal("8元", p.textRmb.text);
        EngineLoop.RunSeconds(1);
        // Before twice goes 1, 0, then wraps to 4, whose unlock text asks for chapter 15. Next
        // from 4 wraps back to 0. The moves are a second of engine time apart.
        p.OnClickBefore();
        EngineLoop.RunSeconds(1);
        p.OnClickBefore();
        Assert.Equal(4, DataManager.Instance.curPetI);
        Assert.Equal("通过第15关,即可解锁", p.unlockConditon.text);
        Assert.Equal(new[] { false, false, false, false, true }, p.points.Select(d => d.transform.GetChild(1).gameObject.activeSelf).ToArray());
        EngineLoop.RunSeconds(1);
        p.OnClickNext();
        Assert.Equal(0, DataManager.Instance.curPetI);
        Assert.Equal(new[] { true, false, false, false, false }, p.points.Select(d => d.transform.GetChild(1).gameObject.activeSelf).ToArray());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PetSelectButtonsOpenTheirPanelsAndBackReturnsToHeroes()
    {
        TestGame.Start();
        PanelSelectPet p = OpenPetSelect();
        // VIP opens PanelGift with the Exciting kind. Draw and achievement open with the pet
        // screen still open.
        p.OnclickVip();
        Assert.Equal((int)Gift.Exciting, TestGame.Panel<PanelGift>(EnumUIType.PanelGift).kind);
        TestGame.Panel<PanelGift>(EnumUIType.PanelGift).OnClickClose();
        p.OnclickDraw();
        Assert.True(IsOpen(EnumUIType.PanelDraw));
        UIManager.Instance.CloseUI(EnumUIType.PanelDraw);
        p.OnClickAchievement();
        Assert.True(IsOpen(EnumUIType.PanelAchieve));
        UIManager.Instance.CloseUI(EnumUIType.PanelAchieve);
        // Skill, hallows and weapon each replace the pet screen, so it is reopened after every
        // one.
        foreach ((System.Action<PanelSelectPet> click, EnumUIType opened) in new (System.Action<PanelSelectPet>, EnumUIType)[]
            { (x => x.OnClickSkill(), EnumUIType.PanelSkill), (x => x.OnclickHoly(), EnumUIType.PanelHoly), (x => x.OnClickWeapon(), EnumUIType.PanelWeapon) })
        {
            click(p);
            EngineLoop.RunFrames(3);
            Assert.False(IsOpen(EnumUIType.PanelSelectPet));
            Assert.True(IsOpen(opened));
            UIManager.Instance.CloseUI(opened);
            p = OpenPetSelect();
        }
        // The back key leads from pet select to hero select.
        UIManager.Instance.OnBackKey();
        EngineLoop.RunFrames(3);
        Assert.False(IsOpen(EnumUIType.PanelSelectPet));
        Assert.True(IsOpen(EnumUIType.PanelSelectAoteman));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PetSelectStartLoadsDataSceneAndOpensChapterSelection()
    {
        TestGame.Start();
        // With isThreePetChoose set, the screen opens on pet 1, and start asks to buy it. Once the
        // flag is cleared, start falls back to the owned pet 0, loads the Data scene and opens
        // chapter select at chapter 0.
        DataManager.Instance.isThreePetChoose = true;
        PanelSelectPet p = OpenPetSelect();
        Assert.Equal(1, DataManager.Instance.curPetI);
        p.OnClickStart();
        Assert.Equal("购买圣兽谢帕顿？", TestGame.Panel<PanelIsBuy>(EnumUIType.PanelIsBuy).textBuy.text);
        TestGame.Panel<PanelIsBuy>(EnumUIType.PanelIsBuy).OnclickCancel();
        DataManager.Instance.isThreePetChoose = false;
        p.OnClickStart();
        Assert.Equal(0, DataManager.Instance.curPetI);
        TestGame.RunUntil(() => IsOpen(EnumUIType.PanelSelectChapter));
        Assert.Contains("Data", EngineLoop.LoadedScenes);
        Assert.Equal(0, DataManager.Instance.selectChapterI);
        Assert.False(IsOpen(EnumUIType.PanelSelectPet));
        // Waiting for the loading panel to close lets the scene switch finish before exceptions
        // are checked.
        TestGame.RunUntil(() => !IsOpen(EnumUIType.PanelLoading));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PetLevelUpSpendsCoinsFragmentsThenDiamondsAndSaves()
    {
        TestGame.Start();
        // Pet 0 at level 8 rises to 9 for 800 coins. The upgrade panel then labels its button as
        // an advance, since level 9 to 10 is one.
        Pet(0).isHave = true;
        Pet(0).petLevel = 8;
        Payment.Instance.AddItem(ItemIdEnum.DianZiGeMoLaSuiPian, 10);
        PanelSelectPet p = OpenPetSelect();
        p.OnClickLevelUp();
        Assert.Equal(9, Pet(0).petLevel);
        Assert.Equal(2000 - 800, Count(ItemIdEnum.JinBi));
        EngineLoop.RunSeconds(1);
        Assert.True(p.panelPetUpdate.gameObject.activeSelf && p.btnLevelUp2.gameObject.activeSelf && p.btnLevelMax.gameObject.activeSelf);
        Assert.Equal("进 阶", p.panelPetUpdate.textLevelUp.text);
        // The advance takes the 10 fragments added, sets stage 2 and opens the reward panel. Once
        // that closes, level 10 to 11 costs 10 diamonds.
        p.panelPetUpdate.OnClickLevelUp();
        Assert.Equal((10, 2, 0), (Pet(0).petLevel, Pet(0).petStageI, Count(ItemIdEnum.DianZiGeMoLaSuiPian)));
        Assert.True(IsOpen(EnumUIType.PanelGetNew));
        TestGame.RunUntil(() => !IsOpen(EnumUIType.PanelGetNew));
        p.panelPetUpdate.OnClickLevelUp();
        Assert.Equal((11, 100 - 10), (Pet(0).petLevel, Count(ItemIdEnum.ZuanShi)));
        Assert.Empty(EngineLoop.Exceptions);
        TestGame.Restart();
        Assert.Equal((11, 2, 1200, 90), (Pet(0).petLevel, Pet(0).petStageI, Count(ItemIdEnum.JinBi), Count(ItemIdEnum.ZuanShi)));
    }

    [Fact]
    public void PetLevelUpShortfallOpensMatchingTopUpSpendsNothingAndPaidTopUpRetries()
    {
        TestGame.Start();
        Pet(0).isHave = true;
        // Adding the difference leaves exactly 50 coins, short of the 100 the level 1 rise costs.
        Payment.Instance.AddItem(ItemIdEnum.JinBi, 50 - Count(ItemIdEnum.JinBi));
        PanelSelectPet p = OpenPetSelect();
        p.OnClickLevelUp();
        PanelTanChu tc = TopUp("金币不足");
        Assert.Equal((1, 50), (Pet(0).petLevel, Count(ItemIdEnum.JinBi)));
        // An unpaid top-up changes nothing. Paid, it adds 65000 coins and the retried rise spends
        // 100.
        tc.OnClickBuy();
        AcceptPrompt();
        Assert.Equal((1, 50), (Pet(0).petLevel, Count(ItemIdEnum.JinBi)));
        PaySDK.TestAnswerPaid = true;
        EngineLoop.RunSeconds(1);
        p.panelPetUpdate.OnClickLevelUp();
        TopUp("金币不足").OnClickBuy();
        AcceptPrompt();
        Assert.Equal((2, 50 + 65000 - 100), (Pet(0).petLevel, Count(ItemIdEnum.JinBi)));
        PaySDK.TestAnswerPaid = false;
        // Level 4 is an advance needing fragments, and level 10 needs diamonds. UpdateDisplay
        // refreshes the panel after the save is edited, and a negative AddItem empties the
        // diamonds. Each shortfall popup is dismissed with back, and the level stays.
        Pet(0).petLevel = 4;
        p.UpdateDisplay();
        EngineLoop.RunSeconds(1);
        p.panelPetUpdate.OnClickLevelUp();
        TopUp("碎片不足").OnClickBack();
        Pet(0).petLevel = 10;
        Payment.Instance.AddItem(ItemIdEnum.ZuanShi, -Count(ItemIdEnum.ZuanShi));
        p.UpdateDisplay();
        EngineLoop.RunSeconds(1);
        p.panelPetUpdate.OnClickLevelUp();
        TopUp("钻石不足").OnClickBack();
        Assert.Equal(10, Pet(0).petLevel);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ComposeSpendsFragmentsAndOwnsThePet()
    {
        TestGame.Start();
        PanelSelectPet p = OpenPetSelect();
        // 19 fragments are too few to compose. With 25, compose spends 20, owns pet 0, hides the
        // compose button and leaves 5, still there after restart.
        Payment.Instance.AddItem(ItemIdEnum.DianZiGeMoLaSuiPian, 19);
        p.OnClickPieceCompose();
        TopUp("碎片不足").OnClickBack();
        Assert.False(Pet(0).isHave);
        Assert.Equal(19, Count(ItemIdEnum.DianZiGeMoLaSuiPian));
        Payment.Instance.AddItem(ItemIdEnum.DianZiGeMoLaSuiPian, 6);
        p.OnClickPieceCompose();
        Assert.True(Pet(0).isHave);
        Assert.False(p.pieceCompose.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
        TestGame.Restart();
        Assert.True(Pet(0).isHave);
        Assert.Equal(5, Count(ItemIdEnum.DianZiGeMoLaSuiPian));
    }

    [Fact]
    public void BuyPetWithDiamondsSpendsThemAndOwnsItAtLevelOne()
    {
        TestGame.Start();
        PanelSelectPet p = OpenPetSelect();
        // Before twice goes 0, 4, 3, priced 600 diamonds. With 100 it fails; with 600 it buys at
        // level 1 and spends them all.
        p.OnClickBefore();
        EngineLoop.RunSeconds(1);
        p.OnClickBefore();
        Assert.Equal("600", p.textDiamondBuy.text);
        p.OnClickBuy();
        TopUp("钻石不足").OnClickBack();
        Assert.False(Pet(3).isHave);
        Assert.Equal(100, Count(ItemIdEnum.ZuanShi));
        Payment.Instance.AddItem(ItemIdEnum.ZuanShi, 500);
        p.OnClickBuy();
        Assert.Equal((true, 1, 0), (Pet(3).isHave, Pet(3).petLevel, Count(ItemIdEnum.ZuanShi)));
        Assert.True(IsOpen(EnumUIType.PanelGetNew));
        EngineLoop.RunSeconds(1);
        // Next reaches pet 4. With savePassChapterI at 14 it shows the unlock label and 680, and
        // 700 diamonds buy it with 20 left.
        p.OnClickNext();
        DataManager.Instance.savePassChapterI = 14;
        p.UpdateDisplay();
        Assert.Equal(("解 锁", "680"), (p.textUnlock.text, p.textDiamondBuy.text));
        Payment.Instance.AddItem(ItemIdEnum.ZuanShi, 700);
        p.OnClickBuy();
        Assert.Equal((true, 20), (Pet(4).isHave, Count(ItemIdEnum.ZuanShi)));
        Assert.Empty(EngineLoop.Exceptions);
        TestGame.Restart();
        Assert.True(Pet(3).isHave && Pet(4).isHave);
        Assert.Equal(20, Count(ItemIdEnum.ZuanShi));
    }

    [Fact]
    public void BuyPetWithMoneyPaysUnpaidGrantsNothing()
    {
        TestGame.Start();
        PanelSelectPet p = OpenPetSelect();
        p.OnClickNext();
        // The server's ShowBtUI switch picks the validated price layout.
        TestGame.RunUntil(() => LBaseData.serverDynamicData.Count > 0);
        // With server data in, the default layout is ksObj, and ShowBtUI set to 0 switches to
        // ygObj.
        p.UpdateDisplay();
        Assert.True(p.ksObj.gameObject.activeSelf);
        Assert.False(p.ygObj.gameObject.activeSelf);
        ServerSwitches("{\"ShowBtUI\":0}");
        p.UpdateDisplay();
        Assert.True(p.ygObj.gameObject.activeSelf);
        // An unpaid buy leaves pet 1 unowned with no buy dialog open. A paid one owns it at level
        // 1.
        p.OnClickBuy();
        AcceptPrompt();
        Assert.False(Pet(1).isHave);
        Assert.False(IsOpen(EnumUIType.PanelIsBuy));
        PaySDK.TestAnswerPaid = true;
        p.OnClickBuy();
        AcceptPrompt();
        Assert.Equal((true, 1), (Pet(1).isHave, Pet(1).petLevel));
        Assert.Empty(EngineLoop.Exceptions);
        TestGame.Restart();
        Assert.True(Pet(1).isHave);
    }

    [Fact]
    public void OneKeyMaxPaysInPetSelectAndUpgradeView()
    {
        TestGame.Start();
        Pet(0).isHave = true;
        Pet(3).isHave = true;
        PanelSelectPet p = OpenPetSelect();
        // Max on pet 0 unpaid keeps level 1 and stage 1. Paid reaches 20 and 5, records 2_0_0 and
        // then shows btnIsMax.
        p.OnClickLevelMax();
        AcceptPrompt();
        Assert.Equal((1, 1), (Pet(0).petLevel, Pet(0).petStageI));
        PaySDK.TestAnswerPaid = true;
        p.OnClickLevelMax();
        AcceptPrompt();
        Assert.Equal((20, 5, "2_0_0"), (Pet(0).petLevel, Pet(0).petStageI, DataManager.Instance.RecordMax));
        TestGame.RunUntil(() => !IsOpen(EnumUIType.PanelGetNew));
        Assert.True(p.btnIsMax.gameObject.activeSelf);
        // Before twice goes 0, 4, 3, and the upgrade panel's max on pet 3 records 2_3_0. Five more
        // seconds must also pass without exceptions.
        p.OnClickBefore();
        EngineLoop.RunSeconds(1);
        p.OnClickBefore();
        p.OnClickLevelUp();
        EngineLoop.RunSeconds(1);
        p.panelPetUpdate.OnClickLevelMax();
        AcceptPrompt();
        Assert.Equal((20, 5, "2_3_0"), (Pet(3).petLevel, Pet(3).petStageI, DataManager.Instance.RecordMax));
        EngineLoop.RunSeconds(5);
        Assert.Empty(EngineLoop.Exceptions);
        TestGame.Restart();
        Assert.Equal((20, 20), (Pet(0).petLevel, Pet(3).petLevel));
    }

    [Fact]
    public void PetUpdate2FromDefeatLevelsBuysComposesAndMaxes()
    {
        TestGame.Start();
        Pet(0).isHave = true;
        Pet(0).petLevel = 20;
        // The defeat panel's strength button opens PanelPetUpdate2. Each ChangePet(true) steps
        // back one pet: two calls reach pet 4, and a third reaches pet 3.
        PanelFailure failure = (UIManager.Instance.OpenUI(EnumUIType.PanelFailure)).GetComponent<PanelFailure>();
        EngineLoop.RunFrames(3);
        failure.OnClickStrength();
        EngineLoop.RunFrames(3);
        PanelPetUpdate2 u = TestGame.Panel<PanelPetUpdate2>(EnumUIType.PanelPetUpdate2);
        Assert.Equal("圣兽谢帕顿", u.textName.text);
        u.ChangePet(true);
        u.ChangePet(true);
        Assert.Equal("十字星伽鲁姆", u.textName.text);
        // 25 fragments compose pet 4, leaving 5, and its first rise costs 100 coins.
        Payment.Instance.AddItem(ItemIdEnum.SuiPian4, 25);
        u.OnClickPieceCompose();
        Assert.Equal((true, 5), (Pet(4).isHave, Count(ItemIdEnum.SuiPian4)));
        u.OnClickLevelUp();
        Assert.Equal((2, 1900), (Pet(4).petLevel, Count(ItemIdEnum.JinBi)));
        u.ChangePet(true);
        // Pet 3 costs 600 diamonds, so adding 500 to the 100 held spends all. Max is tried unpaid,
        // then paid, to level 20 and stage 5.
        Payment.Instance.AddItem(ItemIdEnum.ZuanShi, 500);
        u.OnClickBuy();
        Assert.Equal((true, 1, 0), (Pet(3).isHave, Pet(3).petLevel, Count(ItemIdEnum.ZuanShi)));
        u.OnClickLevelMax();
        AcceptPrompt();
        Assert.Equal(1, Pet(3).petLevel);
        PaySDK.TestAnswerPaid = true;
        u.OnClickLevelMax();
        AcceptPrompt();
        Assert.Equal((20, 5), (Pet(3).petLevel, Pet(3).petStageI));
        EngineLoop.RunSeconds(5);
        // Back closes the panel, and the defeat panel is at full scale again.
        u.OnClickBack();
        EngineLoop.RunFrames(2);
        Assert.False(IsOpen(EnumUIType.PanelPetUpdate2));
        Assert.Equal(Vector3.one, failure.transform.localScale);
        Assert.Empty(EngineLoop.Exceptions);
        TestGame.Restart();
        Assert.Equal((true, true, 20), (Pet(4).isHave, Pet(3).isHave, Pet(3).petLevel));
    }

    [Fact]
    public void LackFragmentShowsCrystalsAndCloses()
    {
        TestGame.Start();
        // Opened with no content, the dialog shows the 5 crystals held. SetContent with 3 crystals
        // replaces the text and empties the held line, and accept closes it without spending
        // crystals.
        PanelLackFragment lf = UIManager.Instance.OpenUI(EnumUIType.PanelLackFragment).GetComponent<PanelLackFragment>();
        EngineLoop.RunFrames(2);
        Assert.Equal("当前拥有5奥特水晶", lf.textHave.text);
        lf.SetContent(3, false, 6);
        Assert.Equal(("您当前碎片不足，是否花费3奥特水晶，进行升级？", ""), (lf.textContent.text, lf.textHave.text));
        lf.OnClickAccept();
        Assert.False(IsOpen(EnumUIType.PanelLackFragment));
        Assert.Equal(5, Count(ItemIdEnum.AoTeShuiJing));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
