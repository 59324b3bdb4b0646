/*
 * Runs the pet upgrade panel: picking which pet to show, buying it or composing it from fragments,
 * raising its level, and animating the player's fighting power after each change. OnEnable picks a
 * pet and calls SelectPet, which shows that pet's model and runs UpdateDisplay. UpdateDisplay
 * loads petData, the config row for the pet's current level, and LevelUp, OnClickBuy and
 * PieceCompose read their costs from it. After a change, SwitchPower sets a new power target,
 * ChangingPower steps the shown value toward it frame by frame, and UpdatePower draws that value
 * as digit sprites. For levelling and composing, a shortfall opens a purchase popup whose callback
 * retries the step once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class PanelPetUpdate2 : MonoBehaviour
{
    public Button btnLevelUp;
    public Button btnLevelMax;
    public Button btnBuy;
    public Button btnCompuse;

    /// <summary>
    /// Stat display for the pet: UpdateDisplay refreshes it for each pet, it plays the star
    /// animation after a max-level purchase, and its isInLevelUp flag is set before each level-up
    /// click.
    /// </summary>
    public Prosperity prosperity;
    public GameObject gObjNotBuy;
    public GameObject gObjNotMax;
    public Text textName;
    public Text textLevel;

    public Image imgPortrait;
    public Sprite[] spPortrait;
    public Image imgSab;
    public Sprite[] spSab;
    public Transform petFa;
    public GameObject[] petPrefab;
    /// <summary>
    /// Spawned pet models, one slot per prefab index; SelectPet fills a slot the first time that
    /// pet is shown and afterwards only toggles it.
    /// </summary>
    Transform[] petTFs;

    public Transform tfPetBuyCost;
    public Transform tfPetCompuseCost;
    public Transform tfPetUpdateCost;
    public GameObject updateContent;
    public GameObject gObjFight;

    /// <summary>
    /// Item id of the selected pet, refreshed by UpdateDisplay and passed with every UseItem call
    /// in LevelUp.
    /// </summary>
    ItemIdEnum forItemId;

    public Text textRMB;
    public Text textDiamondBuy;
    public Transform rmbBuyTf;
    public Transform diamondBuyTf;

    /// <summary>
    /// Page dots, one per pet; child 0 is the unselected look and child 1 the selected look.
    /// </summary>
    public GameObject[] points;
    int curSlectI;
    public Text textNowFragment;//当前拥有的碎片数量
    public Text textFragmentNum;
    /// <summary>
    /// Carries the fragment item id and pet index to the fragment purchase popup; created in
    /// OnEnable and reused for every popup.
    /// </summary>
    TempUse curTempUse;

    /// <summary>
    /// Target power the count moves toward, while powerNumNow holds the value currently drawn.
    /// </summary>
    int powerNum;
    int powerNumNow = 0;
    // The running count, stopped when a new change starts so only one count moves the value.
    Coroutine changingPower;
    int powerBefore;
    /// <summary>
    /// Six digit images, where index 0 is the ones digit; spriteNum is indexed by digit value 0 to
    /// 9.
    /// </summary>
    public Image[] imgFightNum;
    public Sprite[] spriteNum;
    /// <summary>
    /// Unscaled time of the last accepted level-up click, used for the 0.7 second guard.
    /// </summary>
    float saveTime = 0;
    /// <summary>
    /// Config row for the selected pet at its current level, loaded by UpdateDisplay; every cost
    /// check reads it, so it must be reloaded after any level change.
    /// </summary>
    Pet_Data petData;
    public GameObject objUpPower, objDownPower;
    /// <summary>
    /// Pet index captured when the max-level animation starts, so the delayed power update can tell
    /// whether the player has since switched pets.
    /// </summary>
    [NonSerialized]
    public static int beforePetI;
    //^1主角,2宠物,3坐骑

    public GameObject gObjCoin, gObjFragment, gObjDiamond;

    public Text textCoin, textFragment, textDiamond,textHaveFragment,textLevelUp;

    void OnEnable()
    {
        // The model cache is reallocated on each enable, so SelectPet spawns the shown model
        // afresh for every opening.
        petTFs = new Transform[petPrefab.Length];
        curSlectI = ChosePet();
        SelectPet(curSlectI);
        // OnDisable removes the last entry of this list, which undoes this push.
        Singleton<UIManager>.mInstance.PanelAction.Add(() => OnClickBack());
        curTempUse = new TempUse();
    }

    /// <summary>
    /// Returns the first pet that is not owned or is below the level cap of 20, so the panel opens
    /// on a pet with something left to do; when all pets are owned and maxed, it falls back to the
    /// saved current pet index.
    /// </summary>
    int ChosePet()
    {
        for (int i = 0; i < petTFs.Length; i++) {
            if (DataManager.Instance._savePets[i].isHave == false || DataManager.Instance._savePets[i].petLevel < 20) {
                return i;
            }
        }
        return DataManager.Instance.curPetI;
    }

    //切换宠物
    public void ChangePet(bool isLeft)
    {
        // The index wraps at both ends, e.g. going left from 0 selects the last pet;
        // UpdateDisplay, reached through SelectPet, redraws all dots afterwards anyway.
        if (isLeft) {//按了左边
            curSlectI--;
            if (curSlectI < 0) {
                curSlectI = petPrefab.Length - 1;
            }
            points[curSlectI].transform.GetChild(0).gameObject.SetActive(false);
            points[curSlectI].transform.GetChild(1).gameObject.SetActive(true);
        } else {
            curSlectI++;
            if (curSlectI >= petPrefab.Length) {
                curSlectI = 0;
            }
            points[curSlectI].transform.GetChild(0).gameObject.SetActive(false);
            points[curSlectI].transform.GetChild(1).gameObject.SetActive(true);
        }
        SelectPet(curSlectI);
    }

    /// <summary>
    /// 开始记录显示宠物和点
    /// </summary>
    void SelectPet(int slectI)
    {
        // Only the chosen model is active; a missing one is spawned from the pool under petFa with
        // a zero anchor and unit scale.
        for (int i = 0; i < petTFs.Length; i++) {
            if (petTFs[i] != null) {
                if (i == slectI) {
                    petTFs[i].gameObject.SetActive(true);
                } else {
                    petTFs[i].gameObject.SetActive(false);
                }
            } else if (i == slectI) {
                petTFs[i] = ResourcePool.Instance.Spawn(petPrefab[i], Vector3.zero, Quaternion.identity);
                petTFs[i].transform.SetParent(petFa);
                petTFs[i].GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                petTFs[i].transform.localScale = Vector3.one;
                petTFs[i].gameObject.SetActive(true);
            }
        }
        // Both groups are hidden at the level cap, the upgrade group shows for owned pets and the
        // buy group otherwise.
        if (DataManager.Instance._savePets[curSlectI].petLevel >= 20) {//满级
            gObjNotBuy.SetActive(false);
            gObjNotMax.SetActive(false);
        } else if (DataManager.Instance._savePets[curSlectI].isHave)//开始获得的权限
        {
            gObjNotBuy.SetActive(false);
            gObjNotMax.SetActive(true);
        } else {
            gObjNotBuy.SetActive(true);
            gObjNotMax.SetActive(false);
        }
        UpdateDisplay();
        DataManager.Instance.GetPower();
        // All three power fields start at the current power, so SwitchPower, which moves powerNum
        // into powerNumNow, counts up from here; for a pet not yet owned the count previews the
        // power it would add.
        powerNum = DataManager.fighterPower[DataManager.Instance.curPlayerI];
        powerNumNow = powerNum;
        powerBefore = powerNum;
        SwitchPower();
        UpdatePower();
    }
    // 显示战力数字
    void UpdatePower()
    {
        // The shown value is clamped, not powerNumNow, so a count to a larger target still ends.
        int shownNum = powerNumNow;
        if (shownNum > 999999) {
            shownNum = 999999;
        } else if (shownNum < 0) {
            shownNum = 0;
        }
        for (int i = 0; i < 6; i++) {
            imgFightNum[i].gameObject.SetActive(false);
        }
        // Digit count is floor(log10)+1, and each digit is found by dividing by a power of ten;
        // e.g. 4521 gives 4 digits, 1, 2, 5, 4 into images 0 to 3.
        for (int i = 0; i < (int)Mathf.Log10(shownNum) + 1; i++) {
            imgFightNum[i].gameObject.SetActive(true);
            imgFightNum[i].overrideSprite = spriteNum[(shownNum / (int)Mathf.Pow(10, i)) % 10];
        }
    }

    public void OnClickLevelUp()
    {
        // Unscaled time keeps the 0.7 second guard working even when the time scale is zero.
        if (Time.unscaledTime - saveTime < 0.7f) {//点击升级
            return;
        }
        SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
        saveTime = Time.unscaledTime;
        prosperity.isInLevelUp = true;
        // A budget of 1 lets LevelUp open one purchase popup and retry once after it.
        LevelUp(1);
        Logment.Instance.SetPageLog(false, "宠物升级界面", "升级按钮", Singleton<UIManager>.mInstance.beforePanelName);
    }

    /// <summary>
    /// The argument i counts the purchase popups still allowed. Costs are checked in the order
    /// coin, diamond, fragment, and the first shortfall opens a popup for the missing amount only
    /// (500 coins needed with 320 held asks for 180). Its callback lowers i to 0 and calls again,
    /// so a second shortfall ends silently.
    /// </summary>
    public void LevelUp(int i)
    {
        if (DataManager.Instance._savePets[curSlectI].petLevel < 20) {
            if (petData.costCoin > Payment.Instance.GetItem(ItemIdEnum.JinBi).Count) {
                if (i == 0) {
                    return;
                }
                Action actionBuy = () => {
                    i--;
                    LevelUp(i);
                };
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTanChu);
                PanelTanChu panelTanChuUp = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu)
                    .GetComponent<PanelTanChu>();
                panelTanChuUp.InitBuy((int)NumType.coinBuy, petData.costCoin - Payment.Instance.GetItem(ItemIdEnum.JinBi).Count,
                    actionBuy);
            } else if (petData.costDiamond > Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count) {
                if (i == 0) {
                    return;
                }
                Action actionBuy = () => {
                    i--;
                    LevelUp(i);
                };
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTanChu);
                PanelTanChu panelTanChuUp = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu)
                    .GetComponent<PanelTanChu>();
                panelTanChuUp.InitBuy((int)NumType.diamondBuy, petData.costDiamond - Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count,
                    actionBuy);
            } else if (petData.costFragment >
                       Payment.Instance.GetItem(DataManager.Instance.GetFragmentId(curSlectI)).Count) {
                if (i == 0) {
                    return;
                }
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTanChu);
                PanelTanChu panelTanChuUp = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu)
                    .GetComponent<PanelTanChu>();
                curTempUse.itemIdEnum = DataManager.Instance.GetFragmentId(curSlectI);
                curTempUse.curSelect = curSlectI;
                panelTanChuUp.InitBuy((int)NumType.fragBuy, petData.costFragment -
                                         Payment.Instance.GetItem(DataManager.Instance.GetFragmentId(curSlectI)).
                                             Count, () => {
                                                 i--;
                                                 LevelUp(i);
                                             }, curTempUse);
            } else if (DataManager.Instance._savePets[curSlectI].petLevel % 5 == 4) {
                DataManager.Instance._savePets[curSlectI].petStageI += 1;
                DataManager.Instance._savePets[curSlectI].petLevel += 1;
                // All three costs are spent here, although UpdateDisplay shows only one cost group
                // for a given level.
                Payment.Instance.UseItem(ItemIdEnum.JinBi, petData.costCoin, forItemId);
                Payment.Instance.UseItem(ItemIdEnum.ZuanShi, petData.costDiamond, forItemId);
                Payment.Instance.UseItem(DataManager.Instance.GetFragmentId(curSlectI), petData.costFragment, forItemId);
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetNew);
                Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGetNew)
                    .GetComponent<PanelGetNew>().Init(2, () => {
                        UpdateDisplay();
                        Tool.SetCoroutine(this, () => SwitchPower(), 1.5f);
                    }, 0, curSlectI);
            } else {
                Payment.Instance.UseItem(ItemIdEnum.JinBi, petData.costCoin, forItemId);
                Payment.Instance.UseItem(ItemIdEnum.ZuanShi, petData.costDiamond, forItemId);
                Payment.Instance.UseItem(DataManager.Instance.GetFragmentId(curSlectI), petData.costFragment, forItemId);
                DataManager.Instance._savePets[curSlectI].petLevel += 1;
                UIStart.instance.WaitTips(transform);
                UpdateDisplay();
                Tool.SetCoroutine(this, () => SwitchPower(), 1.5f);
            }
            // Saves whenever the level is below the cap, including when only a popup was opened.
            DataManager.Instance.SetSaveData();
        }
    }

    public void SwitchPower()
    {
        // The previous target becomes the start of the count, so a level-up counts from the old
        // power to the new one.
        powerNumNow = powerNum;
        powerBefore = powerNum;
        if (DataManager.Instance._savePets[curSlectI].isHave) {
            DataManager.Instance.GetPower();
            powerNum = DataManager.fighterPower[DataManager.Instance.curPlayerI];
        } else {
            // Ownership is set only around the GetPower call and then reset, giving the power the
            // pet would have if owned.
            DataManager.Instance._savePets[curSlectI].isHave = true;
            DataManager.Instance.GetPower();
            powerNum = DataManager.fighterPower[DataManager.Instance.curPlayerI];
            DataManager.Instance._savePets[curSlectI].isHave = false;
        }
        // Switching the power group off before on makes it go through enable again even when it
        // was already showing.
        if (gObjFight.activeSelf) {
            gObjFight.SetActive(false);
        }
        gObjFight.SetActive(true);

        if (powerNum != powerNumNow) {
            if (changingPower != null) {
                StopCoroutine(changingPower);
            }
            changingPower = StartCoroutine(ChangingPower());
        }
    }

    /// <summary>
    /// Shows the up or down marker, then moves powerNumNow toward powerNum by a fixed step each
    /// frame, redrawing the digits after every step.
    /// </summary>
    IEnumerator ChangingPower()
    {
        if (powerNum > powerNumNow) {
            objUpPower.SetActive(true);
            objDownPower.SetActive(false);
        } else if (powerNum < powerNumNow) {
            objUpPower.SetActive(false);
            objDownPower.SetActive(true);
        }

        // The step spreads the change over about 0.7 seconds at the current frame time; e.g. a
        // rise of 1400 at 0.02 s per frame is 35 frames, so 40 per frame.
        int add = (int)((powerNum - powerNumNow) / (0.7f / Time.deltaTime));
        // Steps of magnitude 2 or less become 3 or -3, so small changes still finish in a few
        // frames.
        if (add <= 2 && add >= -2) {
            add = (powerNum - powerNumNow > 0 ? 3 : -3);
        }
        while (powerNumNow != powerNum) {
            // A negative product means the next step would pass the target, so the step is cut to
            // the remainder; e.g. 2 left with step 3 gives 2 × -1, and the step becomes 2. The
            // long cast keeps the product from overflowing int.
            if ((long)(powerNum - powerNumNow) * (powerNum - (add + powerNumNow)) < 0) {
                add = (powerNum - powerNumNow);
            }
            powerNumNow = powerNumNow + add;
            UpdatePower();
            yield return null;
        }
    }

    /// <summary>
    /// 一键满级
    /// </summary>
    public void OnClickLevelMax()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
        // Buying the max level sets level 20 and stage 5 directly and runs only if the pet is
        // below the cap; the log call below runs in every case.
        if (DataManager.Instance._savePets[curSlectI].petLevel < 20) {

            Action upAction = () => {
                // Records the purchase as an underscore-joined key; the leading 2 matches the pet
                // code in the comment next to beforePetI.
                DataManager.Instance.RecordMax = 2 + "_" + curSlectI + "_" + 0;
                Payment.Instance.StartBuyItem(ItemIdEnum.YiJianManJi, (payResult, num, payType) => {
                    if (payResult.code == PayResultCode.Sucess) {
                        SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
                        // The old stage is kept so the star animation can start from it.
                        int beforeStageI = DataManager.Instance._savePets[curSlectI].petStageI;
                        DataManager.Instance._savePets[curSlectI].petLevel = 20;
                        DataManager.Instance._savePets[curSlectI].petStageI = 5;
                        DataManager.Instance.SetSaveData();
                        DataManager.Instance.GetPower();
                        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetNew);
                        Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGetNew)
                            .GetComponent<PanelGetNew>().Init(2, () => {
                                gObjNotBuy.SetActive(false);
                                gObjNotMax.SetActive(false);
                                beforePetI = curSlectI;
                                StartCoroutine(prosperity.MaxPetStar(beforeStageI, () => {
                                    UpdateDisplay();
                                    Tool.SetCoroutine(this, () => {
                                        // The power recount is skipped if another pet was selected
                                        // during the animation and the 1.5 second delay.
                                        if (beforePetI == curSlectI) {
                                            SwitchPower();
                                        }
                                    }, 1.5f);
                                }));
                            }, 0, curSlectI);
                    }
                }, true);
            };
            upAction();
        }
        Logment.Instance.SetPageLog(false, "宠物升级界面", "一键满级", Singleton<UIManager>.mInstance.beforePanelName);
    }

    /// <summary>
    /// 第一次购买怪物按钮
    /// </summary>
    public void OnClickBuy()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        Action buyAction = () => {
            UpdateDisplay();
            SwitchPower();
        };

        // Type 1 charges diamonds at the pet's configured diamond price, and type 2 goes through
        // the real-money purchase panel; any other value only logs.
        if (petData.buyCostType == 1) {//钻石算法
            int cost = Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(curSlectI)
                , 1, DealPayReason.None).priceInDiamond;
            // Combining delegates runs the purchase part first and the refresh part after it:
            // spend diamonds, mark owned at level 1, save, show the reward, then UpdateDisplay and
            // SwitchPower.
            buyAction = (Action)(() => {
                Payment.Instance.UseItem(ItemIdEnum.ZuanShi, cost, DataManager.Instance.GetPetItemId(curSlectI));
                DataManager.Instance._savePets[curSlectI].isHave = true;
                DataManager.Instance._savePets[curSlectI].petLevel = 1;
                DataManager.Instance.SetSaveData();
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetNew);
                Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGetNew)
                    .GetComponent<PanelGetNew>().Init(2, null, 1, curSlectI);
            }) + buyAction;
            // On a shortfall the popup asks for the missing diamonds and runs the full purchase as
            // its callback; this path has no retry budget.
            if (cost > Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count) {
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTanChu);
                PanelTanChu panelTanChuUp = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu)
                    .GetComponent<PanelTanChu>();
                panelTanChuUp.InitBuy((int)NumType.diamondBuy, cost - Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count, buyAction);
            } else {
                buyAction();
            }
        } else if (petData.buyCostType == 2)//表示为人民币购买 *
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelIsBuy);
            PanelIsBuy panelIsBuy = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelIsBuy)
                .GetComponent<PanelIsBuy>();
            // Only the refresh action is handed over here; the purchase panel is given the pet
            // category and index.
            panelIsBuy.SetBuy((int)WeaponPet.Pet, curSlectI, buyAction, false, PanelType.PanelPetUpdate);
        }
        Logment.Instance.SetPageLog(false, "宠物升级界面", "购买按钮", Singleton<UIManager>.mInstance.beforePanelName);
    }

    /// <summary>
    /// 碎片合成按钮
    /// </summary>
    public void OnClickPieceCompose()
    {
        PieceCompose(1);
    }

    /// <summary>
    ///  碎片合成
    /// </summary>
    /// <param name="i">次数</param>
    void PieceCompose(int i)
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        // Composing needs and spends creatCostFragment fragments, the cost the popup and the
        // display use.
        if (Payment.Instance.GetItem(DataManager.Instance.GetFragmentId(curSlectI)).Count < petData.creatCostFragment) {
            if (i == 0) {
                return;
            }
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTanChu);
            PanelTanChu panelTanChuUp = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu)
                .GetComponent<PanelTanChu>();
            curTempUse.itemIdEnum = DataManager.Instance.GetFragmentId(curSlectI);
            curTempUse.curSelect = curSlectI;
            panelTanChuUp.InitBuy((int)NumType.fragBuy, petData.creatCostFragment - Payment.Instance.GetItem(DataManager.Instance.GetFragmentId(curSlectI)).Count, () => {
                i--;
                PieceCompose(i);
            }, curTempUse);
        } else {
            // Composing grants ownership without changing the stored level; since SelectPet
            // already previewed power as if owned, SwitchPower may find no difference and start no
            // count.
            DataManager.Instance._savePets[curSlectI].isHave = true;
            Payment.Instance.UseItem(DataManager.Instance.GetFragmentId(curSlectI), petData.creatCostFragment, DataManager.Instance.GetPetItemId(curSlectI));
            DataManager.Instance.SetSaveData();
            UpdateDisplay();
            SwitchPower();
        }
    }

    public void UpdateDisplay()
    {
        // The cost type follows the level: levels where level % 5 is 4 take fragments, even 4 and
        // 9, which are below 10; other levels below 10 take coins; the rest take diamonds. E.g. 7
        // coins, 9 fragments, 12 diamonds.
        forItemId = DataManager.Instance.GetPetItemId(curSlectI);
        if (DataManager.Instance._savePets[curSlectI].petLevel % 5 == 4) {//满5级时需要碎片来升级
            gObjCoin.SetActive(false);
            gObjFragment.SetActive(true);
            gObjDiamond.SetActive(false);
            textLevelUp.text = "进 阶";
        } else if (DataManager.Instance._savePets[curSlectI].petLevel < 10)//10级内用金币升级
          {
            gObjCoin.SetActive(true);
            gObjFragment.SetActive(false);
            gObjDiamond.SetActive(false);
            textLevelUp.text = "升 级";
        }
        else {//10级以上使用钻石
            gObjCoin.SetActive(false);
            gObjFragment.SetActive(false);
            gObjDiamond.SetActive(true);
            textLevelUp.text = "升 级";
        }
        // Indexed by pet and then by current level, so a pet at level 20 reads row 20 of its
        // table.
        petData = ConfigData.Instance().petConfigData[curSlectI][DataManager.Instance._savePets[curSlectI].petLevel];
        textFragment.text = "/" + petData.costFragment;
        textCoin.text = petData.costCoin + "";
        textDiamond.text = petData.costDiamond + "";
        textHaveFragment.text = Payment.Instance.GetItem(DataManager.Instance.GetFragmentId(curSlectI)).Count + "";

        textName.text = string.Format("{0}", ConfigData.Instance().petConfigData[curSlectI][DataManager.Instance._savePets[curSlectI].petLevel].name);
        textLevel.text = string.Format("等级:{0}", DataManager.Instance._savePets[curSlectI].petLevel);
        prosperity.UpdataPetProsperity(curSlectI);
        imgPortrait.sprite = spPortrait[curSlectI];
        imgSab.sprite = spSab[curSlectI];
        if (DataManager.Instance._savePets[curSlectI].isHave)//开始获得的权限
        {
            gObjNotBuy.SetActive(false);
            gObjNotMax.SetActive(true);
        } else {
            gObjNotBuy.SetActive(true);
            gObjNotMax.SetActive(false);
        }
        // The level-cap check runs after the ownership check so a maxed pet hides both groups.
        if (DataManager.Instance._savePets[curSlectI].petLevel == 20) {                                     //满级
            gObjNotBuy.SetActive(false);
            gObjNotMax.SetActive(false);
        }
        textFragmentNum.text = string.Format("/{0}", petData.creatCostFragment);
        textNowFragment.text = Payment.Instance.GetItem(DataManager.Instance.GetFragmentId(curSlectI)).Count.ToString();

        if (petData.buyCostType == 1) {//钻石算法
            rmbBuyTf.gameObject.SetActive(false);
            diamondBuyTf.gameObject.SetActive(true);
            textDiamondBuy.text = string.Format("{0}", Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(curSlectI)
                , 1, DealPayReason.None).priceInDiamond);
        } else if (petData.buyCostType == 2) {//表示为人民币购买
            rmbBuyTf.gameObject.SetActive(true);
            diamondBuyTf.gameObject.SetActive(false);
            textRMB.text = string.Format("{0}元", (int)Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(curSlectI)
                , 1, DealPayReason.None).priceInRMB);
        }

        // Marks only the selected pet's dot, which also corrects the changes ChangePet made to
        // single dots.
        for (int i = 0; i < points.Length; i++) {
            if (i == curSlectI) {
                points[i].transform.GetChild(1).gameObject.SetActive(true);
                points[i].transform.GetChild(0).gameObject.SetActive(false);
            } else {
                points[i].transform.GetChild(0).gameObject.SetActive(true);
                points[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    //^1主角,2宠物,3坐骑
    /// <summary>
    /// 点击返回按钮
    /// </summary>
    public void OnClickBack()
    {
        if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelFailure)) {
            Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelFailure).transform.localScale = new Vector3(1, 1, 1);
        } else if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.GamePanel) != null && !Singleton<UIManager>.mInstance.panelGame.tfRevive.gameObject.activeSelf) {
            Singleton<UIManager>.mInstance.panelGame.Dead();
        }
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelPetUpdate2);
    }

    void OnDisable()
    {
        // Removes the newest back action, the one OnEnable added; the count check avoids removing
        // from an empty list.
        if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
            Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
    }
}
