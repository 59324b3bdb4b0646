/*
 * Drives the chapter flow through the game's own panels, stepping EngineLoop by frames or seconds
 * so that panels can open and close between steps. A picked planet opens the chapter goal screen.
 * From there the tests buy upgrades, claim the star chest, sweep, or start a level and then force
 * a win or a loss. The static helpers chain these steps and read or write DataManager.Instance
 * directly, so each test first calls TestGame.Start to stage progress, and several call
 * TestGame.Restart to check that the saved values come back after a reload.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Section D: chapter goal, planet chest, sweep, win, lose, boss challenge, story, loading.</summary>
public class SectionDTests
{
    /// <summary>
    /// Shared save and progress singleton; tests write its fields to stage a player's state and
    /// read them back after a win, loss or reload.
    /// </summary>
    static DataManager Data { get { return DataManager.Instance; } }

    // Planet select -> the planet's chapter goal screen, as the player picks it.
    static PanelChapterGoal OpenChapterGoal(int planet = 0)
    {
        // Goes through the planet button instead of opening PanelChapterGoal directly, so the
        // screen is reached the way a player reaches it.
        UIManager.Instance.OpenUI(EnumUIType.PanelSelectChapter).GetComponent<PanelSelectChapter>().OnClickPlanet(planet);
        // Three frames give the goal panel time to open before it is looked up.
        EngineLoop.RunFrames(3);
        return TestGame.Panel<PanelChapterGoal>(EnumUIType.PanelChapterGoal);
    }

    // Chapter 1, played before with the given stars (passed: index of the highest chapter passed), picked on its goal screen.
    static PanelChapterGoal OpenPlayedChapter(int passed, int stars)
    {
        // Progress is written before the screen opens; a test that changes data on a screen
        // already open calls UpdateDisplay itself.
        Data.savePassChapterI = passed;
        Data.hadPassChapter = true;
        // chapterStars is indexed by chapter, so index 0 holds chapter 1's best star count; the
        // sweep tests pass 2 or 3 here to test the three-star rule.
        Data.chapterStars[0] = stars;
        PanelChapterGoal goal = OpenChapterGoal();
        // Selecting chapter 0 makes it the chapter that Sweep and Start act on.
        goal.OnClickSetChapter(0);
        return goal;
    }

    // Accepts the purchase dialog that a paid item opens.
    static void AcceptPurchase()
    {
        // Two frames let the dialog open; the five frames after the click let the purchase result
        // reach the game.
        EngineLoop.RunFrames(2);
        Click(TestGame.Panel<PanelNewSecondGiftPanel>(EnumUIType.PanelNewSecondGiftPanel).btnBuy);
        EngineLoop.RunFrames(5);
    }

    // Starts the selected chapter from its goal screen and runs until the level is in play.
    static void PlayChapter(PanelChapterGoal goal)
    {
        goal.OnClickStart();
        TestGame.RunUntil(() => IsOpen(EnumUIType.GamePanel));
    }

    /// <summary>
    /// Forces a win without playing the level: it opens the success panel, waits for the gift offer
    /// that follows it, closes that offer and runs one more second before returning the panel so
    /// callers can read its rows and stars.
    /// </summary>
    static PanelSuccess Win()
    {
        UIManager.Instance.OpenUI(EnumUIType.PanelSuccess);
        PanelSuccess win = TestGame.Panel<PanelSuccess>(EnumUIType.PanelSuccess);
        TestGame.RunUntil(() => IsOpen(EnumUIType.PanelGift));
        EngineLoop.RunFrames(2);
        CloseGift();
        EngineLoop.RunSeconds(1);
        return win;
    }

    [Fact]
    public void ChapterGoalShowsGoalsAndStartSpendsEnergyAndLoadsLevel()
    {
        TestGame.Start();
        PanelChapterGoal goal = OpenChapterGoal();
        Assert.Equal(0, Data.selectChapterI);
        // The three goal rows come in a fixed order: reaching the end, a run without revives, and
        // a time limit of 120 seconds, which the win tests use.
        Assert.Equal(new[] { "抵达终点", "不复活情况下通关", "120秒内通关" }, goal.textTarget.Select(t => t.text));
        Assert.Equal("抵达终点", goal.textGoal.text);
        Assert.Equal("第1关", goal.textChapter[0].text);
        Assert.True(goal.items[0].gameObject.activeSelf);
        // Reads no stars out of the 15 that the planet chest needs, five chapters at three stars
        // each, as the chest test shows.
        Assert.Equal("0/15", goal.textBoxStar.text);
        int energy = EnargyManager.self.CurEnargy;
        PlayChapter(goal);
        // Starting a chapter costs exactly one energy.
        Assert.Equal(energy - 1, EnargyManager.self.CurEnargy);
        // The level is loaded as a scene named "111", and the goal screen closes once it is in
        // play.
        Assert.Equal("111", EngineLoop.LoadedScenes.Last());
        Assert.False(IsOpen(EnumUIType.PanelChapterGoal));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ChapterGoalStartWithoutEnergyOpensEnergyPopupAndBackReturnsToPlanets()
    {
        TestGame.Start();
        PanelChapterGoal goal = OpenChapterGoal();
        // With zero energy, Start does not load the level: it shows popup index 2 of PanelTanChu
        // and spends nothing.
        EnargyManager.self.CurEnargy = 0;
        goal.OnClickStart();
        EngineLoop.RunFrames(3);
        Assert.True(TestGame.Panel<PanelTanChu>(EnumUIType.PanelTanChu).gObjPopUp[2].activeSelf);
        Assert.Equal(0, EnargyManager.self.CurEnargy);
        Assert.False(IsOpen(EnumUIType.GamePanel));
        // The popup is closed first; only then does the goal screen's back button return to planet
        // select.
        TestGame.Panel<PanelTanChu>(EnumUIType.PanelTanChu).OnClickBack();
        goal.OnClickBack();
        EngineLoop.RunFrames(3);
        Assert.False(IsOpen(EnumUIType.PanelChapterGoal));
        Assert.True(IsOpen(EnumUIType.PanelSelectChapter));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ChapterGoalLevelUpChainPaysForMaxLevelsAndSkipsUnownedPets()
    {
        TestGame.Start();
        PanelChapterGoal goal = OpenChapterGoal();
        // Before TestAnswerPaid is set, the accepted dialog leaves the hero at level 1 and shows
        // no reward panel, so the purchase had no effect.
        goal.OnClickLevelUp();
        AcceptPurchase();
        Assert.Equal(1, Data._savePlayers[0].level);
        Assert.False(IsOpen(EnumUIType.PanelGetNew));

        // Once payments answer as paid, the same button raises the hero to the levelLimit in
        // roleConfigData[0][1] and opens PanelGetNew.
        PaySDK.TestAnswerPaid = true;
        goal.OnClickLevelUp();
        AcceptPurchase();
        int cap = ConfigData.Instance().roleConfigData[0][1].levelLimit;
        Assert.Equal(cap, Data._savePlayers[0].level);
        Assert.True(IsOpen(EnumUIType.PanelGetNew));

        // Hero at its cap and pets 1 and 2 owned: the next max is for the first owned pet below 20.
        Data._savePets[1].isHave = Data._savePets[2].isHave = true;
        Data._savePets[1].petLevel = Data._savePets[2].petLevel = 1;
        goal.UpdateDisplay();
        goal.OnClickLevelUp();
        AcceptPurchase();
        // Pet 1, the first owned pet below 20, is raised to 20, while pet 0, not owned, stays at
        // level 1.
        Assert.Equal(20, Data._savePets[1].petLevel);
        Assert.Equal(1, Data._savePets[0].petLevel);
        // The reload checks that the hero and pet levels were saved.
        TestGame.Restart();
        Assert.Equal(cap, Data._savePlayers[0].level);
        Assert.Equal(20, Data._savePets[1].petLevel);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PlanetChestNeedsFifteenStarsAndIsClaimedOnce()
    {
        TestGame.Start();
        // Five chapters passed with 3+3+3+3+2 = 14 stars, one short of the 15 needed, so receiving
        // grants nothing and leaves receiveBox[0] unset.
        Data.savePassChapterI = 4;
        for (int i = 0; i < 5; i++)
        {
            Data.chapterStars[i] = 3;
        }
        Data.chapterStars[4] = 2;
        PanelChapterGoal goal = OpenChapterGoal();
        int coins = Count(ItemIdEnum.JinBi);
        goal.OnClickBox();
        Assert.Equal("14/15", goal.textStarCount.text);
        goal.OnClickReceive();
        Assert.Equal(coins, Count(ItemIdEnum.JinBi));
        Assert.False(Data.receiveBox[0]);

        // At 15 stars the first receive pays 5000 coins, closes the box panel and sets
        // receiveBox[0]; the second open and receive adds nothing, so the total stays +5000.
        Data.chapterStars[4] = 3;
        goal.OnClickBox();
        goal.OnClickReceive();
        goal.OnClickBox();
        goal.OnClickReceive();
        Assert.Equal(coins + 5000, Count(ItemIdEnum.JinBi));
        Assert.True(IsOpen(EnumUIType.PanelGetNew));
        Assert.False(goal.panelBox.activeSelf);
        TestGame.Restart();
        Assert.True(Data.receiveBox[0]);
        Assert.Equal(coins + 5000, Count(ItemIdEnum.JinBi));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SweepOnceAndTenTimesSpendsEnergyAndKeepsTheDrops()
    {
        TestGame.Start();
        // isVipby is one of the two VIP flags that allow sweeping; the refusal test uses isVipzz.
        Data.isVipby = true;
        PanelChapterGoal goal = OpenPlayedChapter(0, 3);
        goal.OnClickSweep();
        EngineLoop.RunFrames(3);
        // The sweep panel lives inside PanelTanChu as popup index 0.
        PanelSweep sweep = TestGame.Panel<PanelTanChu>(EnumUIType.PanelTanChu).gObjPopUp[0].GetComponent<PanelSweep>();
        int energy = EnargyManager.self.CurEnargy;
        int coins = Count(ItemIdEnum.JinBi);
        Click(sweep.btnSweep);
        Assert.Equal(energy - 1, EnargyManager.self.CurEnargy);
        // One sweep costs one energy and pays between 100 and 150 coins.
        Assert.InRange(Count(ItemIdEnum.JinBi) - coins, 100, 150);
        Assert.True(sweep.sweepSuccess.gameObject.activeSelf);
        // Ten sweeps cost ten more energy, 11 in all, and the coin range 1100..1650 is eleven
        // sweeps at 100..150 each.
        Click(sweep.btnSweepTen);
        EngineLoop.RunFrames(20);
        Assert.Equal(energy - 11, EnargyManager.self.CurEnargy);
        int gained = Count(ItemIdEnum.JinBi) - coins;
        Assert.InRange(gained, 1100, 1650);
        // After a reload, both the coins and the spent energy remain as they were.
        TestGame.Restart();
        Assert.Equal(coins + gained, Count(ItemIdEnum.JinBi));
        Assert.Equal(energy - 11, EnargyManager.self.CurEnargy);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SweepIsRefusedWithoutThreeStarsOrVipAndWithoutEnoughEnergy()
    {
        TestGame.Start();
        PanelChapterGoal goal = OpenPlayedChapter(0, 2);
        goal.OnClickSweep();
        // With only 2 stars, the three-star rule is checked first and shown as a tip.
        Assert.Equal("三星通关才能扫荡", goal.textTips.text);
        Assert.True(goal.gObjTips.activeSelf);
        // At 3 stars without any VIP flag, the VIP tip replaces it and no sweep popup opens.
        Data.chapterStars[0] = 3;
        goal.OnClickSweep();
        Assert.Equal("vip用户才能扫荡", goal.textTips.text);
        Assert.False(IsOpen(EnumUIType.PanelTanChu));
        // After two seconds the tip hides and a gift panel of kind 6 opens, which must be closed
        // before the next sweep.
        EngineLoop.RunSeconds(2);
        Assert.False(goal.gObjTips.activeSelf);
        Assert.Equal(6, TestGame.Panel<PanelGift>(EnumUIType.PanelGift).kind);
        EngineLoop.RunFrames(2);
        CloseGift();

        Data.isVipzz = true;
        // Five energy is enough for one sweep but not for ten, so the ten-sweep click spends no
        // energy, grants no coins and shows the energy popup, index 2.
        EnargyManager.self.CurEnargy = 5;
        goal.OnClickSweep();
        EngineLoop.RunFrames(3);
        PanelTanChu popup = TestGame.Panel<PanelTanChu>(EnumUIType.PanelTanChu);
        int coins = Count(ItemIdEnum.JinBi);
        Click(popup.gObjPopUp[0].GetComponent<PanelSweep>().btnSweepTen);
        Assert.Equal(5, EnargyManager.self.CurEnargy);
        Assert.Equal(coins, Count(ItemIdEnum.JinBi));
        Assert.True(popup.gObjPopUp[2].activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void WinScoresStarsFromTheRunKeepsThemAndGoesBackToHeroSelect()
    {
        TestGame.Start();
        PlayChapter(OpenChapterGoal());
        // 100 seconds is within the 120-second goal; with no revives, all three goals are met and
        // the third star shows.
        LevelManger.Instance.curLevelUsedTm = 100;
        int coins = Count(ItemIdEnum.JinBi);
        PanelSuccess win = Win();
        Assert.Equal(new[] { "成功", "成功", "100秒" }, win.textStatisticss.Select(t => t.text));
        Assert.True(win.imgStar[2].gameObject.activeSelf);
        // A first win on chapter 1 moves savePassChapterI from -1, as the loss test shows, to 0.
        Assert.Equal(0, Data.savePassChapterI);
        Assert.Equal(3, Data.chapterStars[0]);
        Assert.InRange(Count(ItemIdEnum.JinBi) - coins, 200, 300);
        int won = Count(ItemIdEnum.JinBi);
        // Continue loads the "Clear" scene and ends on hero select, with the level's panels
        // closed.
        Click(win.btnContinue);
        TestGame.RunUntil(() => IsOpen(EnumUIType.PanelSelectAoteman));
        Assert.Equal("Clear", EngineLoop.LoadedScenes.Last());
        Assert.False(IsOpen(EnumUIType.PanelSuccess));
        Assert.False(IsOpen(EnumUIType.GamePanel));
        // The reload checks that the progress, stars and coins of the win were saved.
        TestGame.Restart();
        Assert.Equal(0, Data.savePassChapterI);
        Assert.Equal(3, Data.chapterStars[0]);
        Assert.Equal(won, Count(ItemIdEnum.JinBi));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ReplayWithFewerStarsKeepsTheBestAndDoesNotRaiseProgress()
    {
        TestGame.Start();
        // Chapter 2 is already passed, and chapter 1 already has 3 stars.
        PanelChapterGoal goal = OpenPlayedChapter(1, 3);
        PlayChapter(goal);
        Assert.Equal(0, Data.selectChapterI);
        // One revive and 200 seconds fail the second and third goals, so the second row shows the
        // failure text and the second star stays off.
        LevelManger.Instance.curReviveNum = 1;
        LevelManger.Instance.curLevelUsedTm = 200;
        int coins = Count(ItemIdEnum.JinBi);
        PanelSuccess win = Win();
        Assert.Equal(new[] { "成功", "失败", "200秒" }, win.textStatisticss.Select(t => t.text));
        Assert.False(win.imgStar[1].gameObject.activeSelf);
        // The stored best stays at 3 and progress stays at 1, and the replay pays 100..150 coins
        // against 200..300 for the three-star first win.
        Assert.Equal(3, Data.chapterStars[0]);
        Assert.Equal(1, Data.savePassChapterI);
        Assert.InRange(Count(ItemIdEnum.JinBi) - coins, 100, 150);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ReviveGoalAllowsAsManyRevivesAsItNames()
    {
        TestGame.Start();
        // Progress at 0 unlocks chapter index 1, whose third goal allows up to two revives.
        Data.savePassChapterI = 0;
        Data.hadPassChapter = true;
        PanelChapterGoal goal = OpenChapterGoal();
        goal.OnClickSetChapter(1);
        PlayChapter(goal);
        LevelManger.Instance.curReviveNum = 2;
        PanelSuccess win = Win();
        Assert.Equal("复活次数不超过2", win.textTarget[2].text);
        Assert.Equal("2次", win.textStatisticss[2].text);
        // Two revives meet that limit, so the third star lights.
        Assert.True(win.imgLightStar[2].gameObject.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void LoseShowsGoalRowsGetStrongerAndGoesBackToHeroSelect()
    {
        TestGame.Start();
        PlayChapter(OpenChapterGoal());
        LevelManger.Instance.curLevelUsedTm = 30;
        // Dead on the game panel leads, after a gift offer and two seconds, to PanelFailure.
        UIManager.Instance.panelGame.Dead();
        EngineLoop.RunFrames(5);
        CloseGift();
        EngineLoop.RunSeconds(2);
        PanelFailure lose = TestGame.Panel<PanelFailure>(EnumUIType.PanelFailure);
        Assert.Equal(new[] { "抵达终点", "不复活情况下通关", "120秒内通关" }, lose.textTarget.Select(t => t.text));
        Assert.Equal("30秒", lose.textStatistics[2].text);
        Assert.True(lose.btnRepeat.gameObject.activeSelf);
        Click(lose.btnStregth);
        // Get stronger hides the failure panel by scaling it to zero width rather than closing it,
        // and opens PanelPetUpdate2.
        Assert.Equal(0, lose.transform.localScale.x);
        Assert.True(IsOpen(EnumUIType.PanelPetUpdate2));
        UIManager.Instance.CloseUI(EnumUIType.PanelPetUpdate2);
        Click(lose.btnRepeat);
        TestGame.RunUntil(() => IsOpen(EnumUIType.PanelSelectAoteman));
        Assert.Equal("Clear", EngineLoop.LoadedScenes.Last());
        Assert.False(IsOpen(EnumUIType.PanelFailure));
        // A loss changes no progress: savePassChapterI stays -1 and chapter 1 keeps 0 stars.
        Assert.Equal(-1, Data.savePassChapterI);
        Assert.Equal(0, Data.chapterStars[0]);
        // The level's objects went with its scene: out of battle, the pet screen's start loads Data first.
        Assert.True(PlayerManager.Instance == null);
        // From hero select, start leads to pet select, after a gift offer, and pet select's start
        // loads "Data" before planet select opens.
        TestGame.Panel<PanelSelectAoteman>(EnumUIType.PanelSelectAoteman).OnClickStart();
        EngineLoop.RunFrames(3);
        CloseGift();
        TestGame.Panel<PanelSelectPet>(EnumUIType.PanelSelectPet).OnClickStart();
        TestGame.RunUntil(() => IsOpen(EnumUIType.PanelSelectChapter));
        Assert.Equal("Data", EngineLoop.LoadedScenes.Last());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BossChallengeStoryDialogueAndLoadingBars()
    {
        TestGame.Start();
        UIManager.Instance.OpenUI(EnumUIType.PanelSelectChapter).GetComponent<PanelSelectChapter>().OnClickBossChallenge();
        EngineLoop.RunFrames(3);
        PanelBossChallenge boss = TestGame.Panel<PanelBossChallenge>(EnumUIType.PanelBossChallenge);
        // The boss screen shows the coin and diamond counts as plain numbers.
        Assert.Equal(Count(ItemIdEnum.JinBi).ToString(), boss.textCoin.text);
        Assert.Equal(Count(ItemIdEnum.ZuanShi).ToString(), boss.textDiamond.text);
        boss.OnClickBack();
        Assert.False(IsOpen(EnumUIType.PanelBossChallenge));
        Assert.True(IsOpen(EnumUIType.PanelSelectChapter));
        TestGame.Panel<PanelSelectChapter>(EnumUIType.PanelSelectChapter).OnClickBossChallenge();
        EngineLoop.RunFrames(3);
        // Picking character 4 sets selectChapterI to 4, loads scene "151" through PanelLoading and
        // closes the boss screen; the loading bar ends at "100%".
        TestGame.Panel<PanelBossChallenge>(EnumUIType.PanelBossChallenge).OnClickCharacter(4);
        PanelLoading bar = TestGame.Panel<PanelLoading>(EnumUIType.PanelLoading);
        TestGame.RunUntil(() => IsOpen(EnumUIType.GamePanel));
        Assert.Equal("151", EngineLoop.LoadedScenes.Last());
        Assert.Equal(4, Data.selectChapterI);
        Assert.False(IsOpen(EnumUIType.PanelBossChallenge));
        Assert.Equal("100%", bar.progressNum.text);

        // Instantiating PanelJuqing from Resources opens the shared PanelDialog on its first line;
        // next moves to the second line and skip hides the dialog.
        PanelJuqing story = ((GameObject)Object.Instantiate(Resources.Load("UI/PanelJuqing"))).GetComponent<PanelJuqing>();
        EngineLoop.RunFrames(2);
        PanelDialog dialog = PanelDialog.self;
        Assert.Equal(dialog.words[0], dialog.textWord.text);
        Click(story.btnNext);
        Assert.Equal(dialog.words[1], dialog.textWord.text);
        Click(story.btnSkip);
        Assert.False(dialog.gameObject.activeSelf);

        PanelLoading loading = UIManager.Instance.OpenUI(EnumUIType.PanelLoading).GetComponent<PanelLoading>();
        // SetLoadGamePool loads "Data" and ends on the chapter goal screen, hiding the loading
        // panel once it reads 100%.
        loading.SetLoadGamePool();
        TestGame.RunUntil(() => IsOpen(EnumUIType.PanelChapterGoal));
        Assert.Equal("Data", EngineLoop.LoadedScenes.Last());
        Assert.Equal("100%", loading.progressNum.text);
        Assert.False(loading.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
