/*
 * Runs the screen shown before a level starts. It works out which of the selected planet's five
 * chapters is shown, then draws the star and lock icons, the goal texts, the drop rewards and the
 * planet's 15-star reward box, and finally launches the level. Chapters are numbered globally,
 * five per planet, so global chapter = selectPlanetI * 5 + chapterIndex, and
 * DataManager.selectChapterI is rewritten whenever chapterIndex changes. Most display methods read
 * selectChapterI rather than the field. A level-up button works through an upgrade ladder.
 * UpdatePropel decides what the button shows and which role or pet index it targets,
 * OnClickLevelUp acts on that same state, and buyNext arms maxAction so the press after a purchase
 * runs a max-level purchase. Back-button handling uses the UIManager.PanelAction list as a stack:
 * OnEnable and OnClickBox push, and OnDisable and OnClickBoxBack pop the last entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class PanelChapterGoal : MonoBehaviour
{
    public GameObject goCose;
    public Image[] imgBottom;
    /// <summary>
    /// One star group per chapter slot, with three children, one per star. Child 0 of each star is
    /// the earned look and child 1 the unearned look, as InitChapter toggles them.
    /// </summary>
    public GameObject[] star;
    /// <summary>
    /// Lock icon per chapter slot. InitChapter hides it for each slot the player may select.
    /// </summary>
    public Image[] imgLock;

    /// <summary>
    /// Five slot labels that show the one-based global chapter number, planet * 5 + slot + 1.
    /// </summary>
    public Text[] textChapter;
    public Text textItemTitle;
    public Text textGoal;

    public GameObject goDrop;
    /// <summary>
    /// Filled to the planet's earned stars out of 15, which is three stars for each of five
    /// chapters.
    /// </summary>
    public Image imgStarBar;

    /// <summary>
    /// Role models indexed by role index. ChangeRole wraps indices modulo 5 when hiding the others.
    /// </summary>
    public GameObject[] player;
    public GameObject[] pet;
    /// <summary>
    /// Shows the name of whichever role or pet model is currently displayed.
    /// </summary>
    public Text RoleName;

    public GameObject box;
    public Text textBoxStar;
    public Image imgBox;
    /// <summary>
    /// UpdateBox uses index 1 once this planet's box has been claimed and index 0 otherwise.
    /// </summary>
    public Sprite[] imgBoxSprite;
    public Animator aniBox;
    public Image boxBtnReceive;
    /// <summary>
    /// Index 1 is used only while the box can be claimed. Otherwise index 0 is used.
    /// </summary>
    public Sprite[] boxBtnReceiveSprite;
    /// <summary>
    /// Three goal lines, one per star goal in levelStarsInfors for the selected chapter.
    /// </summary>
    public Text[] textTarget;

    /// <summary>
    /// Slot of the selected chapter within the planet, from 0 to 4. The global chapter is
    /// selectPlanetI * 5 + chapterIndex.
    /// </summary>
    private int chapterIndex = 0;
    /// <summary>
    /// Number of leading slots the player may pick, since OnClickSetChapter accepts only i &lt;
    /// lockIndex. InitChapter sets it to 5 for a fully passed planet, chapterIndex + 1 on the
    /// planet holding the progress frontier, and 0 otherwise.
    /// </summary>
    private int lockIndex = 0;
    /// <summary>
    /// Reward list for one planet's star box. boxItem is indexed by selectPlanetI.
    /// </summary>
    [Serializable]
    public class BoxItem
    {
        public CostItemNum[] reward;
    }
    public GameObject[] effect;
    /// <summary>
    /// Selection highlight per slot. UpdateDisplay leaves only the one at chapterIndex active.
    /// </summary>
    public GameObject[] gObjSelect;
    /// <summary>
    /// Drop reward slots. UpdateDisplay fills at most five of them from the chapter's produce
    /// config.
    /// </summary>
    public Item[] items;
    public Image[] imgChapter;
    /// <summary>
    /// Chapter artwork indexed by global chapter index, not by slot.
    /// </summary>
    public Sprite[] spChapter;
    /// <summary>
    /// Transient tip used by OnClickSweep to explain why sweeping is refused.
    /// </summary>
    public GameObject gObjTips;
    public Text textTips;
    /// <summary>
    /// Shown while the current role is below the level cap of its current band.
    /// </summary>
    public GameObject objRedWarning;
    /// <summary>
    /// Popup raised by RolePowerJudge when the current role is under the recommended power and can
    /// still level up.
    /// </summary>
    public Transform levelMaxTf;
    public Text curPowerNum;
    public Text recommendPowerNum;

    public Text textLevelBtn;
    public GameObject imaDiamond;
    public Text textDiamond;
    /// <summary>
    /// Shown in place of textLevelBtn whenever the level button's next step is a max-level
    /// purchase.
    /// </summary>
    public GameObject yjmjObj;

    public GameObject panelBox;
    public Image imgPercent;
    public Text textCue;
    public Text textReceive;
    public Text textStarCount;
    public Image imgStarBar2;
    /// <summary>
    /// Per-planet box rewards, read by OnClickBox for display and by OnClickReceive for granting.
    /// </summary>
    public BoxItem[] boxItem;
    /// <summary>
    /// Reward slots inside the box popup, filled in the same order as the planet's reward array.
    /// </summary>
    public Item[] item;
    /// <summary>
    /// Set by buyNext after a pet or role is bought. While it is non-null, OnClickLevelUp runs it
    /// instead of the ladder. The success callback clears it once PanelGetNew closes, so a failed
    /// payment leaves it armed for the next press.
    /// </summary>
    Action maxAction;
    /// <summary>
    /// Role index the level button targets. It starts from curPlayerI and is overwritten by
    /// UpdatePropel and buyNext.
    /// </summary>
    int playerI;
    /// <summary>
    /// Pet index the level button targets. It starts from curPetI and is overwritten by
    /// UpdatePropel and buyNext.
    /// </summary>
    int petI;
    /// <summary>
    /// Shown only when DataManager.isCanChapterBuy is set.
    /// </summary>
    public GameObject middleDown;

    void Start()
    {
        playerI = DataManager.Instance.curPlayerI;
        petI = DataManager.Instance.curPetI;
        // (savePassChapterI + 1) / 5 is the planet that holds the next unpassed chapter. Example:
        // savePassChapterI = 6 gives next chapter 7, so planet 1, chapterIndex 2 and
        // selectChapterI 1 * 5 + 2 = 7.
        if (DataManager.Instance.selectPlanetI == (DataManager.Instance.savePassChapterI + 1) / 5)
        {
            this.chapterIndex = (DataManager.Instance.savePassChapterI + 1) % 5;

            DataManager.Instance.selectChapterI = DataManager.Instance.selectPlanetI * 5 + chapterIndex;
        }
        else
        {
            // On another planet, after a pass the previous selection's slot is kept. Otherwise
            // chapterIndex keeps its default 0, the planet's first chapter.
            if (DataManager.Instance.hadPassChapter)
            {
                this.chapterIndex = DataManager.Instance.selectChapterI % 5;

                DataManager.Instance.selectChapterI = DataManager.Instance.selectPlanetI * 5 + chapterIndex;
            }
            else
            {
                DataManager.Instance.selectChapterI = DataManager.Instance.selectPlanetI * 5 + chapterIndex;
            }
        }
        // UpdateChapterGoal and UpdateGoal read the selectChapterI set above. InitChapter then
        // re-derives chapterIndex and lockIndex, and UpdateDisplay reads chapterIndex for the
        // highlight, so UpdateDisplay must run after InitChapter.
        UpdateChapterGoal();
        InitChapter();
        ChangeRole();
        UpdateGoal();
        // The box popup starts closed. OnClickBox opens it.
        panelBox.SetActive(false);
        UpdateDisplay();
        SetMiddleDown();
    }

    void OnEnable()
    {
        // Pushes this panel's back handler. OnDisable removes the last entry, so pushes and pops
        // must pair in order, including the extra push made by OnClickBox.
        UIManager.Instance.PanelAction.Add(delegate { OnClickBack(); });
    }

    void OnDisable()
    {
        // The count guard keeps RemoveAt from throwing ArgumentOutOfRangeException when the list
        // is already empty.
        if (UIManager.Instance.PanelAction.Count >= 1)
            UIManager.Instance.PanelAction.RemoveAt(UIManager.Instance.PanelAction.Count - 1);
    }

    public void OnClickBack()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        UIManager.Instance.CloseUI(EnumUIType.PanelChapterGoal);
        // The chapter-select panel is told which planet to open on before it is opened.
        DataManager.Instance.curSelectPlane = DataManager.Instance.selectPlanetI;
        UIManager.Instance.OpenUI(EnumUIType.PanelSelectChapter);
        // The role models are hidden here because nothing else turns them off when the panel
        // closes.
        CloseRole();
    }

    public void OnClickStart()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.N_Start);
        // Starting goes through the power check, which may show levelMaxTf instead of loading the
        // level.
        RolePowerJudge();
    }

    /// <summary>
    /// Sweeping is gated in order: three stars on the selected chapter, then either VIP flag, then
    /// energy. The first failing gate shows a tip or popup and returns.
    /// </summary>
    public void OnClickSweep()
    {
        //扫荡埋点
        Logment.Instance.SetPageLog(false, "关卡目标界面", "扫荡按钮", UIManager.Instance.beforePanelName);
        if (DataManager.Instance.chapterStars[DataManager.Instance.selectChapterI] < 3)
        {
            textTips.text = "三星通关才能扫荡";
            gObjTips.SetActive(true);
            // The callback hides the tip again. Its timing comes from Tool.SetCoroutine.
            Tool.SetCoroutine(this, delegate
            {
                gObjTips.SetActive(false);
            });
            return;
        }

        if (!DataManager.Instance.isVipby && !DataManager.Instance.isVipzz)
        {
            textTips.text = "vip用户才能扫荡";
            gObjTips.SetActive(true);
            // Halts every coroutine on this MonoBehaviour before the new tip callback is
            // scheduled.
            StopAllCoroutines();
            Tool.SetCoroutine(this, delegate
            {
                gObjTips.SetActive(false);
                // After the VIP tip, the gift panel is offered only when chapter purchases are
                // enabled.
                if (DataManager.Instance.isCanChapterBuy)
                {
                    UIManager.Instance.OpenUI(EnumUIType.PanelGift);
                    UIManager.Instance.GetUIObject(EnumUIType.PanelGift).GetComponent<PanelGift>().Init((int)Gift.Exciting);
                }
            });
            return;
        }
        // PanelTanChu mode 1 is used while energy remains and mode 3 when it is empty. StartGame
        // uses the same mode 3 when it cannot spend energy.
        if (EnargyManager.self.CurEnargy > 0)
        {
            UIManager.Instance.OpenUI(EnumUIType.PanelTanChu);
            UIManager.Instance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>().Init(1);
        }
        else
        {
            UIManager.Instance.OpenUI(EnumUIType.PanelTanChu);
            UIManager.Instance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>().Init(3);
        }
    }
    public void OnClickBuy()
    {
    }

    /// <summary>
    /// The ladder is checked in this order: current role below its cap, then a missing pet 1 or 2,
    /// then any owned pet below level 20, then a missing role 0, 2, 3 or 4, then any of those roles
    /// below its cap. Only the first matching step acts. An armed maxAction takes precedence over
    /// all of them.
    /// </summary>
    public void OnClickLevelUp()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.level);
        //这里一键满级有 角色的(4个) 宠物1的 宠物2的 主角卡
        if (maxAction != null)//一键满级判断
        {
            Logment.Instance.SetPageLog(false, "关卡目标界面", "一键满级", UIManager.Instance.beforePanelName);
            maxAction();
            return;
        }
        // The cap comes from the config row for the role's current level, so it is the limit of
        // the band the role is in. Example: a row with levelLimit 20 makes any level below 20
        // eligible.
        if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level < ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit)
        {
            Action temp = () =>
            {
                // RecordMax is written before the purchase starts, as kind_index_0. Kind 1 marks a
                // role and kind 2 a pet.
                DataManager.Instance.RecordMax = string.Format("{0}_{1}_{2}", 1, DataManager.Instance.curPlayerI, 0);
                Payment.Instance.StartBuyItem(ItemIdEnum.YiJianManJi, (PayResult payResult, int num, int payType) =>
                {
                    if (payResult.code == PayResultCode.Success)
                    {
                        SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
                        // The level is checked again when the payment result arrives, so a role
                        // already at its cap is not rewritten.
                        if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level < ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit)
                        {
                            DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit;
                            // The stage is derived from the row of the new level. Example: if row
                            // 20 has levelLimit 20, stageI becomes 20 / 5 + 1 = 5.
                            DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].stageI = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit / 5 + 1;

                            // The save is written and fighterPower recomputed before the reward
                            // panel's close callback runs UpdateDisplay, which shows the power
                            // text.
                            DataManager.Instance.SetSaveData();
                            DataManager.Instance.GetPower();
                            UIManager.Instance.OpenUI(EnumUIType.PanelGetNew);
                            UIManager.Instance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(1, () =>
                            {
                                UpdateDisplay();
                            });
                        }
                    }
                });
            };
            temp();
            Logment.Instance.SetPageLog(false, "关卡目标界面", "一键满级", UIManager.Instance.beforePanelName);
        }
        else
            if (!DataManager.Instance._savePets[1].isHave || !DataManager.Instance._savePets[2].isHave)//宠物是否都购买了
        {
            // petI here is the pet UpdatePropel last displayed, the first unowned pet from index
            // 1, so the button buys the pet it shows. Cost type 1 is paid in diamonds and type 2
            // through PanelIsBuy.
            if (ConfigData.Instance().petConfigData[petI][1].buyCostType == 1)
            {
                int cost = Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(petI), 1, DealPayReason.SawShop, false).priceInDiamond;
                Action buyPet = () =>
                {
                    // Diamonds are spent, the pet is marked owned at level 1 and saved, and then
                    // buyNext arms maxAction for that same pet.
                    Payment.Instance.UseItem(ItemIdEnum.ZuanShi, cost, DataManager.Instance.GetPetItemId(petI));
                    DataManager.Instance._savePets[petI].isHave = true;
                    DataManager.Instance._savePets[petI].petLevel = 1;
                    DataManager.Instance.SetSaveData();
                    UIManager.Instance.OpenUI(EnumUIType.PanelGetNew);
                    UIManager.Instance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(2, null, 1, petI);
                    buyNext(false, petI);
                };
                // When diamonds run short, the top-up popup gets the missing amount and runs buyPet
                // after the top-up.
                if (cost > Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count)
                {
                    UIManager.Instance.OpenUI(EnumUIType.PanelTanChu);
                    var panel = UIManager.Instance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
                    // The shortfall passed is cost minus current diamonds. Example: cost 300 with
                    // 120 owned asks for 180.
                    panel.InitBuy((int)NumType.diamondBuy, cost - Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count, buyPet);
                }
                else
                {
                    buyPet();
                }
            }
            else
                if (ConfigData.Instance().petConfigData[petI][1].buyCostType == 2)
            {
                // PanelIsBuy handles the purchase and calls back into buyNext only when it
                // completes.
                UIManager.Instance.OpenUI(EnumUIType.PanelIsBuy);
                var panel = UIManager.Instance.GetUIObject(EnumUIType.PanelIsBuy).GetComponent<PanelIsBuy>();
                panel.SetBuy((int)WeaponPet.Pet, petI, () =>
                {
                    buyNext(false, petI);
                }, false, PanelType.PanelChapterGoal);
                //购买埋点
                Logment.Instance.SetPageLog(false, "关卡目标界面", "购买", UIManager.Instance.beforePanelName);
            }
        }
        else
                //宠物都购买了就升宠物
                if ((DataManager.Instance._savePets[0].petLevel < 20 && DataManager.Instance._savePets[0].isHave) || (DataManager.Instance._savePets[1].petLevel < 20 || DataManager.Instance._savePets[2].petLevel < 20))//宠物是否满级
        {
            // Only the first owned pet below level 20 is offered. Because of the break, the shared loop
            // variable i still holds that pet's index when the purchase callback reads it.
            for (int i = 0; i < DataManager.Instance._savePets.Length; i++)
            {
                // Pets count only if owned and below level 20. Pet 0 is skipped unless owned.
                if (DataManager.Instance._savePets[i].petLevel < 20 && DataManager.Instance._savePets[i].isHave)
                {
                    Action temp = () =>
                    {
                        DataManager.Instance.RecordMax = string.Format("{0}_{1}_{2}", 2, i, 0);
                        Payment.Instance.StartBuyItem(ItemIdEnum.YiJianManJi, (PayResult payResult, int num, int payType) =>
                        {
                            if (payResult.code == PayResultCode.Success)
                            {
                                SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
                                // Maxing a pet sets fixed values, level 20 and stage 5, rather
                                // than reading them from config.
                                DataManager.Instance._savePets[i].petLevel = 20;
                                DataManager.Instance._savePets[i].petStageI = 5;

                                DataManager.Instance.SetSaveData();
                                DataManager.Instance.GetPower();
                                UIManager.Instance.OpenUI(EnumUIType.PanelGetNew);
                                UIManager.Instance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(2, () =>
                                {
                                    UpdateDisplay();
                                }, 2, i);
                            }
                        });
                    };
                    temp();
                    break;
                }
            }
            Logment.Instance.SetPageLog(false, "关卡目标界面", "一键满级", UIManager.Instance.beforePanelName);
        }
        else if (!DataManager.Instance._savePlayers[0].isHave || !DataManager.Instance._savePlayers[2].isHave || !DataManager.Instance._savePlayers[3].isHave || !DataManager.Instance._savePlayers[4].isHave)//角色是否都购买了
        {
            // playerI is the role UpdatePropel last displayed. Success hands it to buyNext, which
            // switches the button to maxing that role.
            UIManager.Instance.OpenUI(EnumUIType.PanelIsBuy);
            var panel = UIManager.Instance.GetUIObject(EnumUIType.PanelIsBuy).GetComponent<PanelIsBuy>();
            panel.SetBuy(1, playerI, () =>
            {
                buyNext(true, playerI);
            }, false, PanelType.PanelChapterGoal);
            //购买埋点
            Logment.Instance.SetPageLog(false, "关卡目标界面", "购买", UIManager.Instance.beforePanelName);
        }
        else
                    //角色都购买了就升角色
                    if (DataManager.Instance._savePlayers[0].level < ConfigData.Instance().roleConfigData[0][DataManager.Instance._savePlayers[0].level].levelLimit || DataManager.Instance._savePlayers[2].level < ConfigData.Instance().roleConfigData[2][DataManager.Instance._savePlayers[2].level].levelLimit || DataManager.Instance._savePlayers[3].level < ConfigData.Instance().roleConfigData[3][DataManager.Instance._savePlayers[3].level].levelLimit || DataManager.Instance._savePlayers[4].level < ConfigData.Instance().roleConfigData[4][DataManager.Instance._savePlayers[4].level].levelLimit)
        {
            // Role index 1 is never considered here. As in the pet loop, the break leaves i at the
            // chosen role for the payment callback.
            for (int i = 0; i < 5; i++)
            {
                if (i == 1) continue;
                if (DataManager.Instance._savePlayers[i].level < ConfigData.Instance().roleConfigData[i][DataManager.Instance._savePlayers[i].level].levelLimit)
                {
                    Action temp = () =>
                    {
                        DataManager.Instance.RecordMax = string.Format("{0}_{1}_{2}", 1, i, 0);
                        Payment.Instance.StartBuyItem(ItemIdEnum.YiJianManJi, (PayResult payResult, int num, int payType) =>
                        {
                            if (payResult.code == PayResultCode.Success)
                            {
                                SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
                        // The cap is checked again when the payment result arrives, as in the
                        // current-role branch.
                        if (DataManager.Instance._savePlayers[i].level < ConfigData.Instance().roleConfigData[i][DataManager.Instance._savePlayers[i].level].levelLimit)
                        {
                            DataManager.Instance._savePlayers[i].level = ConfigData.Instance().roleConfigData[i][DataManager.Instance._savePlayers[i].level].levelLimit;
                            DataManager.Instance._savePlayers[i].stageI = ConfigData.Instance().roleConfigData[i][DataManager.Instance._savePlayers[i].level].levelLimit / 5 + 1;

                                    DataManager.Instance.SetSaveData();
                                    DataManager.Instance.GetPower();
                                    UIManager.Instance.OpenUI(EnumUIType.PanelGetNew);
                                    UIManager.Instance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(1, () =>
                                    {
                                        UpdateDisplay();
                                    }, 2, i);
                                }
                            }
                        });
                    };
                    temp();
                    break;
                }
            }
            Logment.Instance.SetPageLog(false, "关卡目标界面", "一键满级", UIManager.Instance.beforePanelName);
        }
        else
        {
        }
    }

    /// <summary>
    /// Fills the star bar and the three star-goal lines for the selected chapter. Example: 9 stars
    /// on the planet give fillAmount 9 / 15 = 0.6 and the text "9/15".
    /// </summary>
    void UpdateChapterGoal()
    {
        imgStarBar.fillAmount = CountStar() / 15f;
        textBoxStar.text = string.Format("{0}/{1}", CountStar(), 15);

        // Refreshes fighterPower, which UpdatePropel and RolePowerJudge read later.
        DataManager.Instance.GetPower();

        // Expects at least three star goals per chapter in levelStarsInfors. A goal type not
        // matched below leaves that line's previous text.
        for (int j = 0; j < 3; j++)
        {
            switch (LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[j].chapterGoalType)
            {
                case ChapterGoalType.BossMutiple:
                    textTarget[j].text = "击杀领主" + CountKill(LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[j]);
                    break;
                case ChapterGoalType.EnemyMutiple:
                    textTarget[j].text = "击杀怪物" + CountKill(LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[j]);
                    break;
                case ChapterGoalType.EnemyWaveMutiple:
                    textTarget[j].text = string.Format("击杀{0}波怪物", LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[j].waveMutiple);
                    break;
                case ChapterGoalType.HpHave:
                    // hpSurplus is a fraction shown as a whole percent. 0.5 becomes 50, and 0.333
                    // is truncated to 33.
                    textTarget[j].text = string.Format("通关血量不低于{0}%", (int)(LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[j].hpSurplus * 100));
                    break;
                case ChapterGoalType.NoDead:
                    textTarget[j].text = string.Format("不复活情况下通关");
                    break;
                case ChapterGoalType.Revive:
                    textTarget[j].text = string.Format("复活次数不超过{0}", LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[j].reviveCount);
                    break;
                case ChapterGoalType.TimeLimit:
                    // limitTm is truncated to whole seconds, so 59.9 shows as 59.
                    textTarget[j].text = string.Format("{0}秒内通关", (int)LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[j].limitTm);
                    break;
                case ChapterGoalType.Combo:
                    textTarget[j].text = string.Format("连击数达到{0}", LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[j].comboCount);
                    break;
                case ChapterGoalType.Rechive:
                    textTarget[j].text = string.Format("抵达终点");
                    break;
                case ChapterGoalType.EnemyKillCnt:
                    textTarget[j].text = string.Format("消灭{0}只怪物", LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[j].enemyKillCnt);
                    break;
           
            }
        }
        for (int i = 0; i < 5; i++)
        {
            // Labels are one-based global numbers. On planet 2, slot 0 reads chapter 11.
            textChapter[i].text = string.Format("第{0}关", DataManager.Instance.selectPlanetI * 5 + i + 1);
        }
    }

    /// <summary>
    /// Builds a space-separated list of enemy names. A count of 1 shows the name alone, and other
    /// counts append the number and the unit. An empty enemyGoal returns an empty string, and every
    /// entry leaves a trailing space.
    /// </summary>
    string CountKill(LevelGoal levelGoal)
    {
        string killList = string.Empty;
        for (int i = 0; i < levelGoal.enemyGoal.Length; i++)
        {
            if (levelGoal.enemyGoal[i].enemyMount == 1)
                killList += string.Format("{0} ", LevelManger.Instance.EnemyName(levelGoal.enemyGoal[i].enmeyType));
            else
                killList += string.Format("{0}{1}只 ", LevelManger.Instance.EnemyName(levelGoal.enemyGoal[i].enmeyType), levelGoal.enemyGoal[i].enemyMount);
        }
        return killList;
    }

    /// <summary>
    /// Picking the current slot does nothing, and slots at or past lockIndex are ignored.
    /// InitChapter is not rerun, so star and lock icons stay as they were.
    /// </summary>
    public void OnClickSetChapter(int i)
    {
        if (chapterIndex == i)
            return;
        if (i < lockIndex)
        {
            chapterIndex = i;
            // selectChapterI must follow chapterIndex because the goal, drop and power displays
            // read it rather than the field.
            DataManager.Instance.selectChapterI = DataManager.Instance.selectPlanetI * 5 + chapterIndex;
            UpdateChapterGoal();
            UpdateGoal();
            UpdateDisplay();
        }
    }

    /// <summary>
    /// Three cases depend on where the planet sits relative to savePassChapterI: fully passed,
    /// holding the next unpassed chapter, or beyond progress. Each case sets chapterIndex,
    /// lockIndex and the star and lock icons.
    /// </summary>
    void InitChapter()
    {
        // The last chapter of the planet is passed. Example: planet 1 with savePassChapterI 9
        // gives 9 <= 9, so all five slots unlock.
        if (DataManager.Instance.selectPlanetI * 5 + 4 <= DataManager.Instance.savePassChapterI)
        {
            // After a pass, a nonzero stored selection keeps its slot. Otherwise the first chapter
            // is chosen.
            if (DataManager.Instance.hadPassChapter && DataManager.Instance.selectChapterI != 0)
                chapterIndex = DataManager.Instance.selectChapterI % 5;
            else
                chapterIndex = 0;
            lockIndex = 5;
            for (int i = 0; i < 5; i++)
            {
                star[i].SetActive(true);
                for (int j = 0; j < 3; j++)
                {
                    // A star is lit for each earned star. Example: 2 stars light children 0 and 1
                    // and leave child 2 unlit.
                    if (j < DataManager.Instance.chapterStars[DataManager.Instance.selectPlanetI * 5 + i])
                    {
                        star[i].transform.GetChild(j).GetChild(0).gameObject.SetActive(true);
                        star[i].transform.GetChild(j).GetChild(1).gameObject.SetActive(false);
                    }
                    else
                    {
                        star[i].transform.GetChild(j).GetChild(0).gameObject.SetActive(false);
                        star[i].transform.GetChild(j).GetChild(1).gameObject.SetActive(true);
                    }
                }
                imgLock[i].gameObject.SetActive(false);
            }
            imgLock[chapterIndex].gameObject.SetActive(false);
            return;
        }
        // The next unpassed chapter lies on this planet. Example: savePassChapterI 6 and planet 1
        // give 5 <= 7 <= 9.
        if (DataManager.Instance.selectPlanetI * 5 <= DataManager.Instance.savePassChapterI + 1 &&
            DataManager.Instance.selectPlanetI * 5 + 4 >= DataManager.Instance.savePassChapterI + 1)
        {
            if (DataManager.Instance.hadPassChapter && DataManager.Instance.selectChapterI != 0)
                chapterIndex = DataManager.Instance.selectChapterI % 5;
            else
                chapterIndex = (DataManager.Instance.savePassChapterI + 1) % 5;
            // Slots up to and including chapterIndex are selectable. Example: chapterIndex 2 gives
            // lockIndex 3, with slots 3 and 4 locked.
            lockIndex = chapterIndex + 1;
            // Only slots before chapterIndex get their stars drawn. The selected slot's star group
            // keeps whatever state it already had.
            for (int i = 0; i < chapterIndex; i++)
            {
                star[i].SetActive(true);
                for (int j = 0; j < 3; j++)
                {
                    if (j < DataManager.Instance.chapterStars[DataManager.Instance.selectPlanetI * 5 + i])
                    {
                        star[i].transform.GetChild(j).GetChild(0).gameObject.SetActive(true);
                        star[i].transform.GetChild(j).GetChild(1).gameObject.SetActive(false);
                    }
                    else
                    {
                        star[i].transform.GetChild(j).GetChild(0).gameObject.SetActive(false);
                        star[i].transform.GetChild(j).GetChild(1).gameObject.SetActive(true);
                    }
                }
                imgLock[i].gameObject.SetActive(false);
            }
            imgLock[chapterIndex].gameObject.SetActive(false);
            for (int i = chapterIndex + 1; i < 5; i++)
            {
                star[i].SetActive(false);
                imgLock[i].gameObject.SetActive(true);
            }
            // When the selected chapter is the unplayed frontier chapter, its star group is
            // hidden.
            if (DataManager.Instance.savePassChapterI + 1 == DataManager.Instance.selectChapterI)
                star[(DataManager.Instance.savePassChapterI + 1) % 5].SetActive(false);
            return;
        }
        // The planet lies beyond progress, so every slot is locked and nothing can be picked.
        this.chapterIndex = 0;
        this.lockIndex = 0;
        for (int i = 0; i < 5; i++)
        {
            star[i].SetActive(false);
            imgLock[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sums the stored stars of the planet's five chapters, from 0 to 15. Callers call it
    /// repeatedly, and it recomputes each time.
    /// </summary>
    int CountStar()
    {
        int starMount = 0;
        for (int i = 0; i < 5; i++)
        {
            starMount += DataManager.Instance.chapterStars[DataManager.Instance.selectPlanetI * 5 + i];
        }
        return starMount;
    }

    /// <summary>
    /// Shows player[playerI] and hides the rest by stepping (playerI + i) % 5. Example: playerI 3
    /// hides 4, 0, 1 and 2.
    /// </summary>
    void ChangeRole()
    {
        player[playerI].SetActive(true);
        for (int i = 1; i < this.player.Length; i++)
        {
            player[(playerI + i) % 5].SetActive(false);
        }
        // The model's first child carries the Animator, which is forced into its idle state.
        this.player[playerI].transform.GetChild(0).GetComponent<Animator>().Play("OnlyIdle");
        // The name comes from config row 1 of the role, whatever the role's current level.
        this.RoleName.text = ConfigData.Instance().roleConfigData[playerI][1].name;
    }

    /// <summary>
    /// Activates only the pet at petI and shows its name from config row 1.
    /// </summary>
    void ChangePet()
    {
        for (int i = 0; i < this.pet.Length; i++)
        {
            pet[i].SetActive(petI == i ? true : false);
        }
        this.RoleName.text = ConfigData.Instance().petConfigData[petI][1].name;
    }

    void CloseRole()
    {
        for (int i = 0; i < this.player.Length; i++)
        {
            player[i].SetActive(false);
        }
    }

    void ClosePet()
    {
        for (int i = 0; i < this.pet.Length; i++)
        {
            pet[i].SetActive(false);
        }
    }

    /// <summary>
    /// Lists every goal of levelInfors for the selected chapter, which is a different table from
    /// the star goals above. The entries are appended with no separator between goals.
    /// </summary>
    void UpdateGoal()
    {
        this.textGoal.text = string.Empty;
        for (int i = 0; i < LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals.Length; i++)
        {
            switch (LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals[i].chapterGoalType)
            {
                case ChapterGoalType.BossMutiple:
                    this.textGoal.text += "击败 ";
                    for (int j = 0; j < LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals[i].enemyGoal.Length; j++)
                    {
                        this.textGoal.text += LevelManger.Instance.EnemyName(LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals[i].enemyGoal[j].enmeyType);
                    }
                    break;
                case ChapterGoalType.EnemyMutiple:
                    this.textGoal.text += "击杀 ";
                    for (int j = 0; j < LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals[i].enemyGoal.Length; j++)
                    {
                        // Each enemy adds its count, the unit and the name. Example: count 3 gives
                        // "3只" followed by the enemy name.
                        this.textGoal.text += LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals[i].enemyGoal[j].enemyMount
                            + "只" + LevelManger.Instance.EnemyName(LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals[i].enemyGoal[j].enmeyType);
                    }
                    break;
                case ChapterGoalType.EnemyWaveMutiple:
                    this.textGoal.text += string.Format("击杀 {0}波怪物", LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals[i].waveMutiple);
                    break;
                case ChapterGoalType.HpHave:
                    this.textGoal.text += string.Format("通关血量不低于{0}%", (int)(LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals[i].hpSurplus * 100));
                    break;
                case ChapterGoalType.NoDead:
                    this.textGoal.text += string.Format("不复活情况下通关");
                    break;
                case ChapterGoalType.Revive:
                    this.textGoal.text += string.Format("复活次数不超过{0}", LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals[i].reviveCount);
                    break;
                case ChapterGoalType.TimeLimit:
                    this.textGoal.text += string.Format("{0}秒内通关", (int)LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals[i].limitTm);
                    break;
                case ChapterGoalType.Combo:
                    this.textGoal.text += string.Format("连击数达到{0}", LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals[i].comboCount);
                    break;
                case ChapterGoalType.Rechive:
                    this.textGoal.text += string.Format("抵达终点");
                    break;
                case ChapterGoalType.EnemyKillCnt:
                    this.textGoal.text += string.Format("消灭{0}只怪物", LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals[i].enemyKillCnt);
                    break;
           
            }
        }
    }

    /// <summary>
    /// Pushes a back handler so the back button closes this popup before the panel. Only the first
    /// reward.Length slots are set and activated, and the rest keep their prior state.
    /// </summary>
    public void OnClickBox()
    {
        panelBox.SetActive(true);
        UIManager.Instance.PanelAction.Add(delegate { OnClickBoxBack(); });
        imgPercent.fillAmount = CountStar() / 15f;
        imgStarBar2.fillAmount = CountStar() / 15f;
        textStarCount.text = string.Format("{0}/{1}", CountStar(), 15);
        //Init Reward
        for (int i = 0; i < boxItem[DataManager.Instance.selectPlanetI].reward.Length; i++)
        {
            item[i].SetInit(boxItem[DataManager.Instance.selectPlanetI].reward[i].itemType, boxItem[DataManager.Instance.selectPlanetI].reward[i].num);
            item[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Pops the entry pushed by OnClickBox. It runs whether the popup was closed with the back
    /// button, a close button or OnClickReceive.
    /// </summary>
    public void OnClickBoxBack()
    {
        panelBox.SetActive(false);
        if (UIManager.Instance.PanelAction.Count >= 1)
            UIManager.Instance.PanelAction.RemoveAt(UIManager.Instance.PanelAction.Count - 1);
    }

    //领取宝箱
    public void OnClickReceive()
    {
        // A claim needs all 15 stars and an unclaimed box for this planet. Either way the popup
        // closes at the end.
        if (CountStar() >= 15 && !DataManager.Instance.receiveBox[DataManager.Instance.selectPlanetI])
        {
            // Mirrors the granted rewards so PanelGetNew can list exactly what was added.
            itemGet[] rewardItems = new itemGet[boxItem[DataManager.Instance.selectPlanetI].reward.Length];
            for (int i = 0; i < boxItem[DataManager.Instance.selectPlanetI].reward.Length; i++)
            {
                Payment.Instance.AddItem(boxItem[DataManager.Instance.selectPlanetI].reward[i].itemType, boxItem[DataManager.Instance.selectPlanetI].reward[i].num);
                rewardItems[i] = new itemGet();
                rewardItems[i].itemEnum = boxItem[DataManager.Instance.selectPlanetI].reward[i].itemType;
                rewardItems[i].cnt = boxItem[DataManager.Instance.selectPlanetI].reward[i].num;
            }
            UIManager.Instance.OpenUI(EnumUIType.PanelGetNew);
            UIManager.Instance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().InitGetNewObj(rewardItems);
            // The claimed flag is set and saved after the items are granted, and UpdateBox then
            // switches to the claimed look.
            DataManager.Instance.receiveBox[DataManager.Instance.selectPlanetI] = true;

            DataManager.Instance.SetSaveData();
            UpdateBox();
        }
        OnClickBoxBack();
    }

    /// <summary>
    /// Refreshes the slot art, the highlight, the drop rewards, the box state and the level button
    /// for the current selection.
    /// </summary>
    public void UpdateDisplay()
    {
        for (int i = 0; i < 5; i++)
            imgChapter[i].sprite = spChapter[DataManager.Instance.selectPlanetI * 5 + i];
        foreach (var go in gObjSelect)
            go.SetActive(false);
        gObjSelect[this.chapterIndex].SetActive(true);
        // The produce table is keyed by selectChapterI and then by selectChapterI + 1.
        StageProduce_Data data = ConfigData.Instance().levelProduceConfigData[DataManager.Instance.selectChapterI][DataManager.Instance.selectChapterI + 1];
        string[] rewards;
        // A chapter already passed shows produces, and a first clear shows produces2.
        if (DataManager.Instance.savePassChapterI >= DataManager.Instance.selectChapterI)
            rewards = data.produces.Split(';');
        else
            rewards = data.produces2.Split(';');
        foreach (var go in items)
        {
            go.gameObject.SetActive(false);
        }
        textItemTitle.text = "掉落奖励";
        // Entries are separated by ';' and have five comma fields, the first being an item id. At
        // most five entries are shown.
        for (int i = 0; i < Mathf.Min(rewards.Length, 5); i++)
        {
            string[] reward = rewards[i].Split(',');
            // Malformed entries are skipped and their slot stays hidden.
            if (reward.Length != 5)
                continue;
            // int.Parse throws FormatException if the first field is not an integer.
            ItemIdEnum type = (ItemIdEnum)int.Parse(reward[0]);
            // A count of -1 is passed because the drop amount is not shown.
            int mount = -1;
            items[i].gameObject.SetActive(true);
            items[i].SetInit(type, mount);
            // The title switches to the chance wording once a valid entry past the first is shown.
            if (i > 0) textItemTitle.text = "掉落奖励 （有几率）";
        }
        UpdateBox();

        // Deactivating and reactivating the child makes Unity run its OnEnable again.
        player[DataManager.Instance.curPlayerI].transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        player[DataManager.Instance.curPlayerI].transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        //跳出推荐战力
        if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level < ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit)//主角
        {
            objRedWarning.SetActive(true);
        }
        else
        {
            objRedWarning.SetActive(false);
        }
        // UpdatePropel runs last so the power texts reflect the GetPower results of earlier calls.
        UpdatePropel();
    }
    
    /// <summary>
    /// The box has three states: short of stars, already claimed, or claimable. Only the last one
    /// animates and uses the active button sprite.
    /// </summary>
    private void UpdateBox()
    {
        if (CountStar() < 15)
        {
            aniBox.enabled = false;
            imgBox.sprite = imgBoxSprite[0];
            // Shows the missing count. Example: 11 stars give 15 - 11 = 4.
            textCue.text = string.Format("{0}{1}", "还差", (15 - CountStar()) + "颗星星即可领取奖励");
            textReceive.text = string.Format("{0}", "不可领取");
            boxBtnReceive.sprite = boxBtnReceiveSprite[0];
        }
        else
            if (DataManager.Instance.receiveBox[DataManager.Instance.selectPlanetI])
        {
            aniBox.enabled = false;
            imgBox.sprite = imgBoxSprite[1];
            textCue.text = string.Format("{0}", "点击确定领取奖励");
            textReceive.text = string.Format("{0}", "已领取");
            boxBtnReceive.sprite = boxBtnReceiveSprite[0];
        }
        else
        {
            aniBox.enabled = true;
            imgBox.sprite = imgBoxSprite[0];
            textCue.text = string.Format("{0}", "点击确定领取奖励");
            textReceive.text = string.Format("{0}", "可领取");
            boxBtnReceive.sprite = boxBtnReceiveSprite[1];
        }
    }

    /// <summary>
    /// Resets the button and then applies the first unmet ladder step: it shows that role or pet
    /// model, its price or the max-level marker, and stores playerI or petI for OnClickLevelUp.
    /// </summary>
    void UpdatePropel()
    {
        imaDiamond.SetActive(false);
        textLevelBtn.gameObject.SetActive(true);
        yjmjObj.SetActive(false);
        if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level < ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit)
        {
            ChangeRole();
            ClosePet();
            textLevelBtn.gameObject.SetActive(false);
            yjmjObj.SetActive(true);
        }
        else
        if (!DataManager.Instance._savePets[1].isHave || !DataManager.Instance._savePets[2].isHave)//宠物是否都购买了
        {
            // Pets are scanned from index 1, and the first unowned one is chosen and priced.
            for (int i = 1; i < DataManager.Instance._savePets.Length; i++)
            {
                if (!DataManager.Instance._savePets[i].isHave)
                {
                    petI = i;
                    this.ChangePet();
                    this.CloseRole();
                    if (ConfigData.Instance().petConfigData[petI][1].buyCostType == 1)
                    {
                        imaDiamond.SetActive(true);
                        textLevelBtn.gameObject.SetActive(false);
                        // Pets of cost type 1 show a diamond price. Others show priceInRMB
                        // truncated to an int.
                        textDiamond.text = string.Format("{0}", Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(i), 1, DealPayReason.SawShop, false).priceInDiamond);
                    }
                    else
                    {
                        imaDiamond.SetActive(false);
                        // A price of 6.5 displays as 6.
                        textLevelBtn.text = string.Format("{0}元 购买", (int)Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(i), 1, DealPayReason.SawShop, false).priceInRMB);
                    }
                    break;
                }
            }
        }
        else
        //宠物都购买了就升宠物
        if ((DataManager.Instance._savePets[0].petLevel < 20 && DataManager.Instance._savePets[0].isHave) || (DataManager.Instance._savePets[1].petLevel < 20 || DataManager.Instance._savePets[2].petLevel < 20))//宠物是否满级
        {
            for (int i = 0; i < DataManager.Instance._savePets.Length; i++)
            {
                if (DataManager.Instance._savePets[i].petLevel < 20 && DataManager.Instance._savePets[i].isHave)
                {
                    // The first owned pet below level 20 becomes the target, the same choice
                    // OnClickLevelUp makes.
                    petI = i;
                    this.ChangePet();
                    this.CloseRole();
                    textLevelBtn.gameObject.SetActive(false);
                    yjmjObj.SetActive(true);
                    break;
                }
            }
        }
        else if (!DataManager.Instance._savePlayers[2].isHave || !DataManager.Instance._savePlayers[3].isHave || !DataManager.Instance._savePlayers[4].isHave)//角色是否都购买了
        {
            // Only roles 2 to 4 are checked here, and the first unowned one is shown with its
            // price.
            for (int i = 2; i < 5; i++)
            {
                if (!DataManager.Instance._savePlayers[i].isHave)
                {
                    playerI = i;
                    this.ChangeRole();
                    this.ClosePet();
                    textLevelBtn.text = string.Format("{0}元 购买", (int)Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPlayerItemId(i), 1, DealPayReason.SawShop, false).priceInRMB);
                    break;
                }
            }
        }
        else
                    //角色都购买了就升角色
                    if (DataManager.Instance._savePlayers[0].level < ConfigData.Instance().roleConfigData[0][DataManager.Instance._savePlayers[0].level].levelLimit || DataManager.Instance._savePlayers[2].level < ConfigData.Instance().roleConfigData[2][DataManager.Instance._savePlayers[2].level].levelLimit || DataManager.Instance._savePlayers[3].level < ConfigData.Instance().roleConfigData[3][DataManager.Instance._savePlayers[3].level].levelLimit || DataManager.Instance._savePlayers[4].level < ConfigData.Instance().roleConfigData[4][DataManager.Instance._savePlayers[4].level].levelLimit)
        {
            // Role 1 is skipped, and the first role below its band cap becomes the max-level
            // target.
            for (int i = 0; i < 5; i++)
            {
                if (i == 1) continue;
                if (DataManager.Instance._savePlayers[i].level < ConfigData.Instance().roleConfigData[i][DataManager.Instance._savePlayers[i].level].levelLimit)
                {
                    playerI = i;
                    this.ChangeRole();
                    this.ClosePet();
                    textLevelBtn.gameObject.SetActive(false);
                    yjmjObj.SetActive(true);
                    break;
                }
            }
        }
        else//都满级了
        {
            // Every step is done, so the current role is shown with the maxed label.
            playerI = DataManager.Instance.curPlayerI;
            ChangeRole();
            ClosePet();
            textLevelBtn.text = "已满级";
        }

        // The power shown is the current role's, even when a different role or pet model is
        // displayed.
        curPowerNum.text = string.Format("当前战力：{0}",DataManager.fighterPower[DataManager.Instance.curPlayerI]);
        recommendPowerNum.text = string.Format("推荐战力：{0}", LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].RecommendPower);
    }

    /// <summary>
    /// Called after a pet or role purchase. It switches the button to max-level mode for that index
    /// and captures the index in maxAction. The next OnClickLevelUp runs it.
    /// </summary>
    void buyNext(bool isPlayer, int index)
    {
        imaDiamond.SetActive(false);
        textLevelBtn.gameObject.SetActive(false);
        yjmjObj.SetActive(true);
        if (isPlayer)
        {
            playerI = index;
            ChangeRole();
            ClosePet();
            maxAction = () =>
            {
                Action temp = () =>
                {
                    DataManager.Instance.RecordMax = string.Format("{0}_{1}_{2}",1,index,0);
                    Payment.Instance.StartBuyItem(ItemIdEnum.YiJianManJi, (PayResult payResult, int num, int payType) =>
                    {
                        if (payResult.code == PayResultCode.Success)
                        {
                            SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
                            // The cap is checked again when the payment result arrives, so a role
                            // already capped is not rewritten.
                            if (DataManager.Instance._savePlayers[index].level < ConfigData.Instance().roleConfigData[index][DataManager.Instance._savePlayers[index].level].levelLimit)
                            {
                                DataManager.Instance._savePlayers[index].level = ConfigData.Instance().roleConfigData[index][DataManager.Instance._savePlayers[index].level].levelLimit;
                                DataManager.Instance._savePlayers[index].stageI = ConfigData.Instance().roleConfigData[index][DataManager.Instance._savePlayers[index].level].levelLimit / 5 + 1;

                                DataManager.Instance.SetSaveData();
                                DataManager.Instance.GetPower();
                                UIManager.Instance.OpenUI(EnumUIType.PanelGetNew);
                                UIManager.Instance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(1, () =>
                                {
                                    // Clearing maxAction before UpdateDisplay lets the ladder
                                    // resume on the next press.
                                    maxAction = null;
                                    UpdateDisplay();
                                }, 2, index);
                            }
                        }
                    });
                };
                temp();
            };
        }
        else
        {
            petI = index;
            ChangePet();
            CloseRole();
            maxAction = () =>
            {
                Action temp = () =>
                {
                    DataManager.Instance.RecordMax = string.Format("{0}_{1}_{2}", 2, index, 0);
                    Payment.Instance.StartBuyItem(ItemIdEnum.YiJianManJi, (PayResult payResult, int num, int payType) =>
                    {
                        if (payResult.code == PayResultCode.Success)
                        {
                            SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
                            // As in the ladder's pet branch, maxing sets fixed values, level 20
                            // and stage 5.
                            DataManager.Instance._savePets[index].petLevel = 20;
                            DataManager.Instance._savePets[index].petStageI = 5;

                            DataManager.Instance.SetSaveData();
                            DataManager.Instance.GetPower();
                            UIManager.Instance.OpenUI(EnumUIType.PanelGetNew);
                            UIManager.Instance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(2, () =>
                            {
                                maxAction = null;
                                UpdateDisplay();
                            }, 2, index);
                        }
                    });
                };
                temp();
            };
        }
    }
    
    /// <summary>
    /// levelMaxTf appears only when three conditions all hold: the current role's power is below
    /// the chapter's RecommendPower, the role is below its band cap, and savePassChapterI is at
    /// least 0. Otherwise the level starts.
    /// </summary>
    void RolePowerJudge()
    {
        int nowPower = DataManager.fighterPower[DataManager.Instance.curPlayerI];
        if (nowPower < LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].RecommendPower && DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level < ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit && DataManager.Instance.savePassChapterI >= 0)
        {
            levelMaxTf.gameObject.SetActive(true);
            return;
        }
        else
        {
            StartGame();
            return;
        }
    }

    void StartGame()
    {
        // updateEnargy(-1) is always called first. Version.Instance.IsApply is checked only when
        // that call returns false, and it decides whether the level starts anyway.
        if (!EnargyManager.self.updateEnargy(-1) && !Version.Instance.IsApply)
        {
            UIManager.Instance.OpenUI(EnumUIType.PanelTanChu);
            UIManager.Instance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>().Init(3);
        }
        else
        {
            UIManager.Instance.CloseUI(EnumUIType.PanelChapterGoal);
            UIManager.Instance.CloseUI(EnumUIType.PanelSelectChapter);
            // The level loaded is the global chapter for chapterIndex on the selected planet.
            LevelManger.Instance.loadGameLevel(DataManager.Instance.selectPlanetI * 5 + chapterIndex);
            CloseRole();
        }
    }

    /// <summary>
    /// Offered from the power popup. It maxes the current role without checking its level again and
    /// closes the popup on success.
    /// </summary>
    public void OnClickLevelMax()
    {
        Action temp = () =>
        {
            DataManager.Instance.RecordMax = string.Format("{0}_{1}_{2}", 1, DataManager.Instance.curPlayerI, 0);
            Payment.Instance.StartBuyItem(ItemIdEnum.YiJianManJi, (PayResult payResult, int num, int payType) =>
            {
                if (payResult.code == PayResultCode.Success)
                {
                    SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
                    //Add Level
                    DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit;
                    // The stage follows the same rule as elsewhere, the new row's levelLimit / 5 +
                    // 1.
                    DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].stageI = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit / 5 + 1;

                    DataManager.Instance.SetSaveData();
                    DataManager.Instance.GetPower();
                    UIManager.Instance.OpenUI(EnumUIType.PanelGetNew);
                    UIManager.Instance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(1, () =>
                    {
                        UpdateDisplay();
                    },2, DataManager.Instance.curPlayerI);
                    levelMaxTf.gameObject.SetActive(false);
                }
            });
        };
        temp();
    }
    /// <summary>
    /// Starts the level directly and skips the power check.
    /// </summary>
    public void OnClickToStartGame()
    {
        levelMaxTf.gameObject.SetActive(false);
        StartGame();
    }
    /// <summary>
    /// Only closes the power popup and does not start the level.
    /// </summary>
    public void OnClickExitJudge()
    {
        levelMaxTf.gameObject.SetActive(false);
    }

    /// <summary>
    /// The bottom middle block is shown only when chapter purchases are enabled.
    /// </summary>
    void SetMiddleDown(){
        middleDown.SetActive(DataManager.Instance.isCanChapterBuy);
    }
}
