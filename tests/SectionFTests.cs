/*
 * Checks assorted panels and level components through the TestGame harness. Tests open panels
 * through UIManager or harness helpers, or build GameObjects by hand. Hand-built objects get their
 * fields set while inactive and are activated afterwards, since the components act when enabled.
 * Assertions cover visible state, saved values, timeScale and audio. StartLevel loads chapter 1
 * and waits for the HUD before level-part tests run. Version's review flags are tested both set
 * and unset, to show which buttons they hide and where Start leads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static TestGame;

/// <summary>
/// Section F: reward popup, draw, achievements, control mode, tutorial and tip, cut-scene, sound
/// player, level parts (jump, switch, escorted ship, QTE camera) and the review modes of Version.
/// </summary>
public class SectionFTests
{
    // Starts chapter 1 as the chapter screen would and runs until the in-game HUD is up.
    static GamePanel StartLevel()
    {
        LevelManger.Instance.loadGameLevel(0);
        // Waits up to 30 seconds for GamePanel to open. The two extra frames let the HUD finish
        // setting up before it is returned.
        TestGame.RunUntil(() => IsOpen(EnumUIType.GamePanel), 30);
        EngineLoop.RunFrames(2);
        return TestGame.Panel<GamePanel>(EnumUIType.GamePanel);
    }

    [Fact]
    public void GetNewShowsTheArtifactThenItsTipAndClosesItselfRunningTheActionOnce()
    {
        TestGame.Start();
        int ran = 0;
        PanelGetNew panel = UIManager.Instance.OpenUI(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>();
        // The panel shows the first hallow's name and effect 1. After 1.2 seconds tip 1 is up and
        // tip 0 is not. About 3 seconds later the panel closes itself, having run the action
        // exactly once.
        panel.Init(4, () => ran++, 1, 0);
        Assert.Equal(ConfigData.Instance().hallowConfigData[0][0].name, panel.DisplayItem.textName.text);
        Assert.True(panel.objEffect[1].activeSelf);
        EngineLoop.RunSeconds(1.2f);
        Assert.True(panel.objUpTips[1].activeSelf);
        Assert.False(panel.objUpTips[0].activeSelf);
        Assert.True(IsOpen(EnumUIType.PanelGetNew));
        EngineLoop.RunSeconds(3f);
        Assert.False(IsOpen(EnumUIType.PanelGetNew));
        Assert.Equal(1, ran);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void GetNewListsEveryItemAndTheBackKeyClosesIt()
    {
        TestGame.Start();
        // The PanelAction count is snapshotted, so closing with the back key must leave no extra
        // entry behind.
        int before = UIManager.Instance.PanelAction.Count;
        DataManager.Instance.AwardGetShow(new[] { new itemGet { itemEnum = ItemIdEnum.JinBi, cnt = 500 }, new itemGet { itemEnum = ItemIdEnum.ZuanShi, cnt = 20 } }.ToList());
        PanelGetNew panel = TestGame.Panel<PanelGetNew>(EnumUIType.PanelGetNew);
        Assert.True(panel.itemTF.gameObject.activeSelf);
        // One Item is built per award, in list order, each showing its count.
        Assert.Equal(new[] { "500", "20" }, panel.itemFa.GetComponentsInChildren<Item>().Select(i => i.textNum.text));
        UIManager.Instance.OnBackKey();
        EngineLoop.RunFrames(1);
        Assert.False(IsOpen(EnumUIType.PanelGetNew));
        Assert.Equal(before, UIManager.Instance.PanelAction.Count);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DrawShowsTheRewardViewAgainAndExitHidesItCloseCloses()
    {
        TestGame.Start();
        PanelDraw draw = Open<PanelDraw>(EnumUIType.PanelDraw);
        Assert.False(draw.tfReward.gameObject.activeSelf);
        Click(draw.btnDrawLucky);
        Assert.True(draw.tfReward.gameObject.activeSelf);
        Click(draw.btnExit);
        Assert.False(draw.tfReward.gameObject.activeSelf);
        // Again replays the draw: the effect and the reward view are shown once more after Exit
        // hid the view.
        Click(draw.btnAgain);
        Assert.True(draw.effectDraw.activeSelf);
        Assert.True(draw.tfReward.gameObject.activeSelf);
        Click(draw.btnClose);
        Assert.False(IsOpen(EnumUIType.PanelDraw));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AchieveBuildsOneCellPerAchievement()
    {
        TestGame.Start();
        PanelAchieve panel = Open<PanelAchieve>(EnumUIType.PanelAchieve);
        AchievementCell[] cells = panel.rectGrid.GetComponentsInChildren<AchievementCell>();
        // The grid holds one cell per achievement, in order. On a fresh start cell 1 shows 0 out
        // of its goal.
        Assert.Equal(panel.achievement.Select(a => a.name), cells.Select(c => c.textName.text));
        Assert.Equal("0/" + panel.achievement[1].goalNum, cells[1].textProgress.text);
        // Each cell adds 94 to the grid height; for example, 12 achievements give 1128.
        Assert.Equal(panel.achievement.Length * 94, panel.rectGrid.sizeDelta.y);
        Click(panel.btnClose);
        Assert.False(IsOpen(EnumUIType.PanelAchieve));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ChangeModeSwitchesToTheCrossPadSavesItAndTeachesItUntilEnded()
    {
        TestGame.Start();
        GamePanel game = StartLevel();
        // The teach transform is captured before switching modes, so its parent can be followed
        // into the tutorial and back.
        Transform taught = game.tutorialCorss.TeachTF;
        PanelChangeMode mode = Open<PanelChangeMode>(EnumUIType.PanelChangeMode);
        Click(mode.togCross);
        Assert.False(mode.togForward.isOn);
        Click(mode.btnSure);
        // Confirming the cross mode hides control pad 0, shows pad 1 and closes the mode panel.
        Assert.False(game.controlPad[0].activeSelf);
        Assert.True(game.controlPad[1].activeSelf);
        Assert.False(IsOpen(EnumUIType.PanelChangeMode));
        // No chapter passed yet: the cross pad's teach step is shown over the HUD.
        PanelTutorial tutorial = TestGame.Panel<PanelTutorial>(EnumUIType.PanelTutorial);
        Assert.True(tutorial.isTeaching);
        Assert.Contains("方向键", tutorial.explainText.text);
        Assert.Same(tutorial.transform, taught.parent);
        DataManager.Instance.SetEndTeach();
        // SetEndTeach moves the teach transform back under GamePanel and closes the tutorial.
        Assert.Same(game.transform, taught.parent);
        Assert.False(IsOpen(EnumUIType.PanelTutorial));
        Assert.Empty(EngineLoop.Exceptions);

        TestGame.Restart();
        // After Restart, controlKind 2 is loaded and the mode panel opens with the cross toggle
        // on.
        Assert.Equal(2, DataManager.Instance.controlKind);
        mode = Open<PanelChangeMode>(EnumUIType.PanelChangeMode);
        Assert.True(mode.togCross.isOn);
        Assert.False(mode.togForward.isOn);
    }

    [Fact]
    public void ChangeModeAfterAPassedChapterTeachesNothing()
    {
        TestGame.Start();
        // One passed chapter is enough for the mode panel to show no tutorial. Confirming without
        // changing the mode keeps controlKind 1 and pad 0.
        DataManager.Instance.savePassChapterI = 1;
        GamePanel game = StartLevel();
        PanelChangeMode mode = Open<PanelChangeMode>(EnumUIType.PanelChangeMode);
        mode.OnClickSure();
        Assert.Equal(1, DataManager.Instance.controlKind);
        Assert.True(game.controlPad[0].activeSelf);
        Assert.False(IsOpen(EnumUIType.PanelTutorial));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TipShowsTheFingerAndTextAndHides()
    {
        TestGame.Start();
        Transform target = new GameObject("target").transform;
        target.position = new Vector3(3, 4, 0);
        // The light is placed at the target, so its x position is checked as 3.
        DataManager.Instance.ShowFinger(new TipInfo { isShowLight = true, lightPos = target, isShowTip = true, tip = "点击开始" });
        PanelTip tip = Object.FindObjectOfType<PanelTip>();
        Assert.Equal("点击开始", tip.tipText.text);
        Assert.True(tip.lightTf.gameObject.activeSelf);
        Assert.Equal(3, tip.lightTf.position.x);
        Assert.True(tip.bg.activeSelf);
        tip.OnPointerClick(new PointerEventData(EventSystem.current));
        // HideFinger deactivates the tip object after the click on it.
        DataManager.Instance.HideFinger();
        Assert.False(tip.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SuitUpPlaysPausedThenClosesUnpausesAndRestoresTheMusic()
    {
        TestGame.Start();
        Assert.True(SoundManager.self.bgSource.isPlaying);
        PanelSuitUp suit = UIManager.Instance.OpenUI(EnumUIType.PanelSuitUp).GetComponent<PanelSuitUp>();
        // Opening the panel pauses the game with timeScale 0 and stops the background music.
        // Render 0 gets sorting order 105.
        Assert.Equal(0, Time.timeScale);
        Assert.False(SoundManager.self.bgSource.isPlaying);
        Assert.Equal(105, suit.tfRender[0].GetComponent<Renderer>().sortingOrder);
        EngineLoop.RunSeconds(0.5f);
        Assert.True(IsOpen(EnumUIType.PanelSuitUp));
        Assert.True(suit.objCard.activeSelf);
        TestGame.RunUntil(() => suit.objXenter.activeSelf, 5);
        Assert.False(suit.objCard.activeSelf);
        EngineLoop.RunSeconds(0.5f);
        Assert.True(IsOpen(EnumUIType.PanelSuitUp));
        // The card gives way to objXenter, and the panel then closes itself within 5 seconds,
        // restoring timeScale 1 and the music.
        TestGame.RunUntil(() => !IsOpen(EnumUIType.PanelSuitUp), 5);
        Assert.Equal(1, Time.timeScale);
        Assert.True(SoundManager.self.bgSource.isPlaying);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SoundPlayerPlaysItsClipWhenShown()
    {
        TestGame.Start();
        GameObject go = new GameObject("voice");
        go.SetActive(false);
        SoundPlayer player = go.AddComponent<SoundPlayer>();
        player.audioType = AudioType.Speak;
        player.ac = new AudioClip();
        // Activation plays the clip on the speak source, because audioType is Speak.
        go.SetActive(true);
        Assert.Same(player.ac, SoundManager.self.speakSource.clip);
        Assert.True(SoundManager.self.speakSource.isPlaying);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void JumpSwitchAndQteCameraDriveThePlayerAndAnimators()
    {
        TestGame.Start();
        StartLevel();
        Player player = Player.Instance;
        player.isLookRight = false;
        GameObject go = new GameObject("jump");
        go.SetActive(false);
        PlayerJumpNew jump = go.AddComponent<PlayerJumpNew>();
        jump.jumpSpeed = 12;
        jump.jumpHorizontalSpeed = 3;
        jump.isMoveZWithPlayerForward = true;
        jump.IsSecondJump = true;
        go.SetActive(true);
        Assert.Equal(12, player.curSpeedY);
        // With the player facing left, the horizontal speed of 3 becomes -3. The jump also sets a
        // vertical speed of 12 and turns off gravity and grounding.
        Assert.Equal(-3, player.jumpMoveZ);
        Assert.False(player.isGravity);
        Assert.False(player.isGround);
        // A third jump and more leave the speed alone.
        player.jumpCount = 3;
        player.curSpeedY = 1;
        go.SetActive(false);
        // Re-enabling the jump with jumpCount at 3 leaves curSpeedY at 1.
        go.SetActive(true);
        Assert.Equal(1, player.curSpeedY);

        Animator organ = new GameObject("organ").AddComponent<Animator>();
        player.organTf.isHaveAnima = true;
        player.organTf.organAnimas = new[] { organ };
        player.isOrganPosition = true;
        GameObject kai = new GameObject("kaiguan");
        kai.SetActive(false);
        kai.AddComponent<SetKaiGuanOpen>().isClose = true;
        // With the player at the organ position and the organ animated, enabling the switch puts
        // its animator in the Open state.
        kai.SetActive(true);
        Assert.True(organ.GetCurrentAnimatorStateInfo(0).IsName("Open"));

        QTECamera qte = new GameObject("qte").AddComponent<QTECamera>();
        // Shake plays the "shake" state on the camera's animator.
        qte.Shake();
        Assert.True(qte.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("shake"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SpaceShipTakesHpFromItsLevelShowsHurtEffectsDiesAndFliesAway()
    {
        TestGame.Start();
        StartLevel();
        // Made-up input: chapter 1 as an escort level.
        LevelManger.Instance.levelInfors[0].levelGoals[0].chapterGoalType = ChapterGoalType.Guard;
        // Instantiating the prefab registers the ship with LevelManger and starts it at 20000 HP.
        SpaceShip ship = Object.Instantiate(Resources.Load<SpaceShip>("Scene/SpaceShip"));
        Assert.Same(ship, LevelManger.Instance.spaceShip);
        Assert.Equal(20000, ship.curHp);
        // Worked thresholds: the 4000 hit leaves 16000 and shows effect 0, and the 6000 hit leaves
        // 10000 and shows effect 1. The 10000 hit leaves 0, kills the ship, shows effect 2 and
        // swaps in the hurt material.
        ship.ReceiveAttack(new AttackParam { damage = 4000 });
        Assert.True(ship.hurtEffects[0].gameObject.activeSelf);
        Assert.False(ship.hurtEffects[1].gameObject.activeSelf);
        ship.ReceiveAttack(new AttackParam { damage = 6000 });
        Assert.True(ship.hurtEffects[1].gameObject.activeSelf);
        ship.ReceiveAttack(new AttackParam { damage = 10000 });
        Assert.True(ship.isDead);
        Assert.True(ship.hurtEffects[2].gameObject.activeSelf);
        Assert.Same(ship.skinAbout[0].hurtMaterial, ship.skinAbout[0].bodyskinnes.material);
        // A hit after death keeps curHp at 0.
        ship.ReceiveAttack(new AttackParam { damage = 1 });
        Assert.Equal(0, ship.curHp);
        ship.SetWin();
        // SetWin shows the win camera and hides it again within 1.2 seconds.
        Assert.True(ship.winCamera.activeSelf);
        EngineLoop.RunSeconds(1.2f);
        Assert.False(ship.winCamera.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SpaceShipOutsideAnEscortLevelTurnsItselfOff()
    {
        TestGame.Start();
        StartLevel();
        SpaceShip ship = Object.Instantiate(Resources.Load<SpaceShip>("Scene/SpaceShip"));
        // Without a Guard goal, the ship deactivates itself and is not registered.
        Assert.False(ship.gameObject.activeSelf);
        Assert.Null(LevelManger.Instance.spaceShip);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ReviewModesHideTheListedButtonsLabelTheTopBarAndJump()
    {
        TestGame.Start();
        Version.Instance.IsApply = true;
        Version.Instance.IsApply2 = true;
        UIManager.Instance.CloseUI(EnumUIType.PanelMain);
        // PanelMain is closed and reopened, so its buttons are laid out with both flags set; the
        // email and activity buttons are hidden.
        GameObject main = UIManager.Instance.OpenUI(EnumUIType.PanelMain);
        BtnControlMain mainButtons = main.GetComponent<BtnControlMain>();
        Assert.False(mainButtons.btnEmail.gameObject.activeSelf);
        Assert.False(mainButtons.btnActivity.gameObject.activeSelf);
        DataManager.Instance.isPassStartCG = true;
        // isPassStartCG is set, so Start opens the hero screen, where four buttons are hidden and
        // the top bar carries the hero-screen label.
        main.GetComponent<PanelMain>().OnClickStart();
        BtnControlSelectAoteman heroButtons = UIManager.Instance.GetUIObject(EnumUIType.PanelSelectAoteman).GetComponent<BtnControlSelectAoteman>();
        Assert.False(heroButtons.btnDraw.gameObject.activeSelf);
        Assert.False(heroButtons.btnHoly.gameObject.activeSelf);
        Assert.False(heroButtons.btnAchievement.gameObject.activeSelf);
        Assert.False(heroButtons.goLeftDown.activeSelf);
        Assert.Equal("角色界面", TestGame.Panel<TopCompent>(EnumUIType.Top).nowType);
        EngineLoop.RunFrames(2);
        // Start: Jump(1) skips the pet screen for the chapter goal and gives pet 0 the hero's level.
        DataManager.Instance._savePlayers[0].level = 7;
        TestGame.Panel<PanelSelectAoteman>(EnumUIType.PanelSelectAoteman).OnClickStart();
        Assert.False(IsOpen(EnumUIType.PanelSelectPet));
        GameObject goal = UIManager.Instance.GetUIObject(EnumUIType.PanelChapterGoal);
        Assert.False(goal.GetComponent<BtnControlChapterGoal>().btnSweep.gameObject.activeSelf);
        Assert.False(IsOpen(EnumUIType.Top));
        // The pet's level is read back as 7, matching the hero level set before Start.
        Assert.Equal(7, (int)DataManager.Instance._savePets[0].petLevel);
        // The chapter screen hides the boss-challenge button and the paradise image and relabels
        // the top bar.
        BtnControlSelectChapter chapterButtons = UIManager.Instance.OpenUI(EnumUIType.PanelSelectChapter).GetComponent<BtnControlSelectChapter>();
        Assert.False(chapterButtons.btnBossChallenge.gameObject.activeSelf);
        Assert.False(chapterButtons.imgParadiseLost.gameObject.activeSelf);
        Assert.Equal("选关界面", TestGame.Panel<TopCompent>(EnumUIType.Top).nowType);
        // With the flags set, Jump(2) returns true and opens the hero screen.
        Assert.True(Version.Instance.Jump(2));
        Assert.True(IsOpen(EnumUIType.PanelSelectAoteman));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void WithoutReviewModesNothingIsHiddenAndStartGoesToThePetScreen()
    {
        TestGame.Start();
        DataManager.Instance.isPassStartCG = true;
        TestGame.Panel<PanelMain>(EnumUIType.PanelMain).OnClickStart();
        GameObject hero = UIManager.Instance.GetUIObject(EnumUIType.PanelSelectAoteman);
        Assert.True(hero.GetComponent<BtnControlSelectAoteman>().btnDraw.gameObject.activeSelf);
        EngineLoop.RunFrames(2);
        hero.GetComponent<PanelSelectAoteman>().OnClickStart();
        // Start goes to PanelSelectPet, not the chapter goal, and the top bar shows the pet-screen
        // label.
        Assert.True(IsOpen(EnumUIType.PanelSelectPet));
        Assert.False(IsOpen(EnumUIType.PanelChapterGoal));
        Assert.Equal("宠物界面", TestGame.Panel<TopCompent>(EnumUIType.Top).nowType);
        // With neither flag set, Jump(2) returns false.
        Assert.False(Version.Instance.Jump(2));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
