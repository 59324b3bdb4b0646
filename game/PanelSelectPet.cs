/*
 * Drives the pet selection screen: it pages through the pets and shows each one's level, upgrade
 * cost, price and unlock rule. It also runs levelling up, paid one-step maxing, fragment
 * composing, buying and starting a chapter. Everything keys off the shared index
 * DataManager.Instance.curPetI: paging changes it, then UpdateDisplay reloads petData from config
 * for that pet and level. The levelling, composing and buying methods read that cached petData, so
 * UpdateDisplay must run for the current pet before them. A purchase that lacks currency opens a
 * top-up dialog that calls back into the same method with a smaller retry budget, and power
 * changes are animated by one coroutine that counts the shown value toward a new target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

/// <summary>
/// Unity component for the pet screen; it relies on the singletons DataManager, SelectManager,
/// Payment and UIManager, and on inspector arrays indexed by pet.
/// </summary>
public class PanelSelectPet : MonoBehaviour
{
    /// <summary>
    /// Set in Start from the length of the saved pet array.
    /// </summary>
    int petNum;//总数
    public GameObject power;
    /// <summary>
    /// One marker per pet; child 0 is the normal look and child 1 the highlighted look, swapped as
    /// the selection moves.
    /// </summary>
    public GameObject[] points;
    /// <summary>
    /// Second row of markers, toggled in step with points.
    /// </summary>
    public GameObject[] points2;
    public GameObject petPiectCost;
    public GameObject petCost;
    public SlideEventTrigger slideEventTrigger;
    /// <summary>
    /// btnLevelUp2 and btnLevelMax belong to the upgrade view and are revealed by ShowUpdatePanel;
    /// btnLevel_Max is the one-step max button on this screen.
    /// </summary>
    public Button pieceCompose, btnBuy, btnLevelUp, btnIsMax, btnStart, btnLevelUp2, btnLevelMax, btnLevel_Max;
    public Image imgGrade;
    public Image[] imgName;
    public Text[] textLevel;
    public Image[] imgFightNum;
    /// <summary>
    /// Digit sprites, indexed by digit value 0 to 9 in UpdatePower.
    /// </summary>
    public Sprite[] spriteNum;
    public Text textTitle;
    /// <summary>
    /// Camera targets passed to SelectManager.PetUpdateCamera: Goalv3 when entering the upgrade
    /// view, Oriv3 when returning from it, Rolev3 when leaving for the hero screen.
    /// </summary>
    public Vector3 Oriv3MoveCamera;
    public Vector3 Goalv3MoveCamera;
    public Vector3 Rolev3MoveCamera;
    /// <summary>
    /// Root of the selection view, hidden while the upgrade view is shown and shown again by
    /// ShowSelfDelayed.
    /// </summary>
    public GameObject self;
    public PanelPetUpdate panelPetUpdate;
    /// <summary>
    /// Grade badges: pet 0 uses entry 0, pet 1 entry 1, pets 2 to 4 share entry 2.
    /// </summary>
    public Sprite[] spSort;
    /// <summary>
    /// 根据渠道显示RMB,钻石购买的2个界面
    /// </summary>
    public Text textRmb, textDiamondBuy;
    public Transform rmbBuyTf, diamondBuyTf;
    /// <summary>
    /// Two alternative price displays; for RMB prices DataManager.ShowBtUI picks which is visible,
    /// the other cases force ygObj.
    /// </summary>
    public Transform ygObj, ksObj;
    public Text ksRMBText;
    //宠物数据
    Pet_Data petData;
    //临时数据
    TempUse curTempUse;
    public Text unlockConditon;
    public Text textUnlock;
    //点击间隔时间
    //仅左右切换宠物需要添加间隔.升级,碎片合成无需添加间隔
    float clickGapTime = 0;
    //武器神器Prefab
    public GameObject[] weapon;
    /// <summary>
    /// Artifact models indexed directly by artifact slot, while weapon is indexed in groups of
    /// three per hero.
    /// </summary>
    public GameObject[] holy;
    //战斗力
    int powerNum, powerNumNow, powerBefore;
    // The running count, stopped when a new change starts so only one count moves the value.
    Coroutine changingPower;
    /// <summary>
    /// Up and down arrows shown while the power count moves, hidden 0.3 s after it stops.
    /// </summary>
    public GameObject objUpPower, objDownPower;
    //当前拥有碎片数量
    public Text[] textNowFragment;
    /// <summary>
    /// Show the fragment count needed to compose the pet.
    /// </summary>
    public Text[] textFragmentNum;
    //货币类型
    public GameObject gObjCoin, gObjFragment, gObjDiamond;
    public Text textCoin, textFragment, textDiamond, textHaveFragment;
    public Text textLevelUp;
    /// <summary>
    /// Runs each time the panel opens: restores the last pet, resets the camera, and pushes a back
    /// handler that OnDisable pops again.
    /// </summary>
    void OnEnable()
    {
        // 临时数据
        this.curTempUse = new TempUse();
        
        // Starts from the pet that was selected when the panel last closed, saved in OnDisable.
        DataManager.Instance.curPetI = DataManager.Instance.lastSelectPet;
        if (DataManager.Instance.isThreePetChoose)
        {
            // The loop stops before index 0, so only pets 1 and up are checked; if any of them is
            // unowned the selection is forced to pet 1. Example: with five pets and pet 3 unowned,
            // curPetI becomes 1 whatever was saved.
            for (int i = DataManager.Instance._savePets.Length - 1; i > 0; i--)
            {
                if (!DataManager.Instance._savePets[i].isHave)
                {
                    DataManager.Instance.curPetI = 1;
                    break;
                }
            }
        }
        UpdateDisplay();
        // Resets the selection camera so each opening starts from the same view.
        SelectGroundCamera.Instance.myTF.localPosition = Vector3.zero;
        SelectGroundCamera.Instance.myTF.eulerAngles = Vector3.zero;

        // Once savePassChapterI is 1, pet 0 is granted for free with a level of at least 1.
        if (DataManager.Instance.savePassChapterI == 1 && !DataManager.Instance._savePets[0].isHave)
        {
            DataManager.Instance._savePets[0].isHave = true;
            if (DataManager.Instance._savePets[0].petLevel <= 1)
            {
                DataManager.Instance._savePets[0].petLevel = 1;
            }
        }
        // Registers OnClickBack as the latest back action; OnDisable removes the last entry, so
        // the two must stay paired.
        Singleton<UIManager>.mInstance.PanelAction.Add(() => {
            OnClickBack();
        });
        ShowGiftBox.self.beShowGiftBox(GiftBoxPathEnum.Path_PetChose);
    }
    private void OnDisable()
    {
        // Guards against an empty list before removing the entry pushed in OnEnable.
        if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
        {
            Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
        }
        // Remembered so the next OnEnable reopens on the same pet.
        DataManager.Instance.lastSelectPet = DataManager.Instance.curPetI;
    }
    /// <summary>
    /// Runs once after the first OnEnable; wires the swipe handler and sets the power counters.
    /// </summary>
    void Start()
    {
        petNum = DataManager.Instance._savePets.Length;
        // Swipes map to previous and next; a tap plays the pet animation through OnClickPoint.
        slideEventTrigger.setMoveAction(OnClickBefore, OnClickNext, OnClickPoint);
        UpdateDisplay();
        // Refreshes fighterPower before the current hero's entry is read.
        DataManager.Instance.GetPower();
        powerNum = DataManager.fighterPower[DataManager.Instance.curPlayerI];
        // All three counters start equal, so no count animation plays on first show.
        powerNumNow = powerNum;
        powerBefore = powerNum;
        UpdatePower();

        //两种模式数据初始化
        SelectManager.self.StartPet();

        //宠物级别
        switch (DataManager.Instance.curPetI)
        {
            // Maps pet index to grade badge; an index above 4 leaves the sprite unchanged.
            case 0:
                imgGrade.sprite = spSort[0];
                break;
            case 1:
                imgGrade.sprite = spSort[1];
                break;
            case 2:
                imgGrade.sprite = spSort[2];
                break;
            case 3:
                imgGrade.sprite = spSort[2];
                break;
            case 4:
                imgGrade.sprite = spSort[2];
                break;
            default:
                break;
        }
    }

    public void OnClickPoint()
    {
        SelectManager.self.PetClickAni();
    }

    /// <summary>
    /// Moves the selection one pet back, wrapping from the first to the last, then refreshes model,
    /// display, voice and power.
    /// </summary>
    public void OnClickBefore()
    {
        // Ignores clicks within 0.7 s of the last accepted switch; unscaled time is not affected
        // by Time.timeScale.
        if (Time.unscaledTime < clickGapTime + 0.7f)
        {
            return;
        }
        clickGapTime = Time.unscaledTime;
        //阿托曼的展示
        points[DataManager.Instance.curPetI].transform.GetChild(0).gameObject.SetActive(true);
        // Returns the marker of the pet being left to its normal look before the index changes.
        points[DataManager.Instance.curPetI].transform.GetChild(1).gameObject.SetActive(false);
        points2[DataManager.Instance.curPetI].transform.GetChild(0).gameObject.SetActive(true);
        points2[DataManager.Instance.curPetI].transform.GetChild(1).gameObject.SetActive(false);
        // Going back from pet 0 wraps to the last index of SelectManager.self.pet.
        if (DataManager.Instance.curPetI >= 1)
            --DataManager.Instance.curPetI;
        else
            DataManager.Instance.curPetI = SelectManager.self.pet.Length - 1;
        // Under IsApply2 pet 4 is skipped: stepping back onto 4 lands on 3. Example: from 0 with
        // five pets the wrap gives 4, then this gives 3.
        if (Singleton<Version>.mInstance.IsApply2 && DataManager.Instance.curPetI == 4)
        {
            --DataManager.Instance.curPetI;
        }
        // Highlights the marker of the newly selected pet.
        points[DataManager.Instance.curPetI].transform.GetChild(0).gameObject.SetActive(false);
        points[DataManager.Instance.curPetI].transform.GetChild(1).gameObject.SetActive(true);
        points2[DataManager.Instance.curPetI].transform.GetChild(0).gameObject.SetActive(false);
        points2[DataManager.Instance.curPetI].transform.GetChild(1).gameObject.SetActive(true);
        //实例化展示的宠物
        SelectManager.self.movePet(false, !SelectManager.self.isUpdate);
        switch (DataManager.Instance.curPetI)
        {
            // Same grade badge mapping as in Start.
            case 0:
                imgGrade.sprite = spSort[0];
                break;
            case 1:
                imgGrade.sprite = spSort[1];
                break;
            case 2:
                imgGrade.sprite = spSort[2];
                break;
            case 3:
                imgGrade.sprite = spSort[2];
                break;
            case 4:
                imgGrade.sprite = spSort[2];
                break;
            default:
                break;
        }
        // Reloads petData and all texts for the new pet; the resource methods rely on this cached
        // petData.
        UpdateDisplay();
        // Plays the voice clip stored at this pet's index.
        SoundManager.self.SetPlaySpeakAC(SoundManager.self.ef_Pet[DataManager.Instance.curPetI]);

        //战斗力调用
        SwitchPower();
        // The upgrade view shows its own power figure, so it is refreshed too while open.
        if (SelectManager.self.isUpdate)
        {
            panelPetUpdate.SwitchPower();
        }
    }
    /// <summary>
    /// Mirror of OnClickBefore moving forward; past the last saved pet the index wraps to 0.
    /// </summary>
    public void OnClickNext()
    {
        if (Time.unscaledTime < clickGapTime + 0.7f)
        {
            return;
        }
        clickGapTime = Time.unscaledTime;
        //阿托曼的展示
        points[DataManager.Instance.curPetI].transform.GetChild(0).gameObject.SetActive(true);
        points[DataManager.Instance.curPetI].transform.GetChild(1).gameObject.SetActive(false);
        points2[DataManager.Instance.curPetI].transform.GetChild(0).gameObject.SetActive(true);
        points2[DataManager.Instance.curPetI].transform.GetChild(1).gameObject.SetActive(false);
        if (DataManager.Instance.curPetI < DataManager.Instance._savePets.Length - 1)
            ++DataManager.Instance.curPetI;
        else
            DataManager.Instance.curPetI = 0;
        // Under IsApply2 stepping onto pet 4 goes straight to 0. Example: from 3 the step gives 4,
        // then 0.
        if (Singleton<Version>.mInstance.IsApply2 && DataManager.Instance.curPetI == 4)
        {
            DataManager.Instance.curPetI = 0;
        }
        points[DataManager.Instance.curPetI].transform.GetChild(0).gameObject.SetActive(false);
        points[DataManager.Instance.curPetI].transform.GetChild(1).gameObject.SetActive(true);
        points2[DataManager.Instance.curPetI].transform.GetChild(0).gameObject.SetActive(false);
        points2[DataManager.Instance.curPetI].transform.GetChild(1).gameObject.SetActive(true);
        //实例化展示的宠物
        SelectManager.self.movePet(true, !SelectManager.self.isUpdate);
        switch (DataManager.Instance.curPetI)
        {
            case 0:
                imgGrade.sprite = spSort[0];
                break;
            case 1:
                imgGrade.sprite = spSort[1];
                break;
            case 2:
                imgGrade.sprite = spSort[2];
                break;
            case 3:
                imgGrade.sprite = spSort[2];
                break;
            case 4:
                imgGrade.sprite = spSort[2];
                break;
            default:
                break;
        }
        UpdateDisplay();
        SoundManager.self.SetPlaySpeakAC(SoundManager.self.ef_Pet[DataManager.Instance.curPetI]);

        //战斗力调用
        SwitchPower();
        if (SelectManager.self.isUpdate)
        {
            panelPetUpdate.SwitchPower();
        }
    }
    /// <summary>
    /// Back handler, also run through the action pushed in OnEnable: from the upgrade view it
    /// returns to selection, otherwise it leaves for the hero screen.
    /// </summary>
    public void OnClickBack()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        if (SelectManager.self.isUpdate)//从宠物升级界面退到选宠物界面
        {
            SelectManager.self.isUpdate = false;
            // When a failure panel is open, the whole pet screen closes and that panel is set to
            // scale 1 instead of returning to selection.
            if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelFailure) != null)//由吃道具_升级界面退出
            {
                SelectManager.self.Close();
                Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelSelectPet);
                Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelFailure).transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
            else
            {
                panelPetUpdate.gameObject.SetActive(false);
                // The selection view comes back after 0.5 s through ShowSelfDelayed while the
                // camera moves to Oriv3MoveCamera.
                StartCoroutine(ShowSelfDelayed());
                textTitle.text = "选择宠物";
                SelectManager.self.PetUpdateCamera(Oriv3MoveCamera, false);
                SelectManager.self.retunPet();
                UpdateDisplay();
                SwitchPower();
            }
        }
        else
        {
            // Leaving the pet screen: camera to the hero position, then the panels are swapped.
            SelectManager.self.PetUpdateCamera(Rolev3MoveCamera, false);
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelSelectPet);
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSelectAoteman);
        }
    }
    /// <summary>
    /// Leaves for the weapon panel and tears down the selection scene: hides
    /// SelectManager.self.tai, stops SelectManager's coroutines and closes the pet model.
    /// </summary>
    public void OnClickWeapon()
    {
        Logment.Instance.SetPageLog(false, "宠物界面", "武器按钮", Singleton<UIManager>.mInstance.beforePanelName);
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelSelectPet);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelWeapon);
        SelectManager.self.tai.SetActive(false);
        SelectManager.self.StopAllCoroutines();
        SelectManager.self.ClosePet();
    }
    /// <summary>
    /// Starts play with the selected pet; an unowned pet other than 0 either triggers a purchase in
    /// three-pet mode or is replaced by pet 0.
    /// </summary>
    public void OnClickStart()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.N_Start);
        // Pet 0 is accepted even when not owned.
        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave == false && DataManager.Instance.curPetI != 0)
        {
            if (DataManager.Instance.isThreePetChoose)
            {
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelIsBuy);
                PanelIsBuy panelIsBuy = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelIsBuy).GetComponent<PanelIsBuy>();
                // After a purchase the display and shown weapon are refreshed; play does not start
                // on this path.
                System.Action actCallBack = () =>
                {
                    UpdateDisplay();
                    SelectManager.self.UpdateWeapon();
                };
                panelIsBuy.SetBuy((int)WeaponPet.Pet, DataManager.Instance.curPetI, actCallBack, true, PanelType.PanelSelectPet);
            }
            else
            {
                // Outside three-pet mode the run falls back to pet 0 in place of the locked one.
                DataManager.Instance.curPetI = 0;
                // A live PlayerManager means the battle side is loaded, so the chapter page opens
                // without a scene load.
                if (PlayerManager.Instance)//战斗内
                {
                    OpenChapterPage();
                }
                else//战斗外
                {
                    StartCoroutine(LoadData());
                }
            }
        }
        else
        {
            if (PlayerManager.Instance)//战斗内
            {
                OpenChapterPage();
            }
            else//战斗外
            {
                StartCoroutine(LoadData());
            }
        }
    }
    /// <summary>
    /// Shows the loading panel, forces a garbage collection, and waits until the loading panel
    /// finishes loading the scene named Data before opening the chapter page.
    /// </summary>
    IEnumerator LoadData()
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        GC.Collect();
        yield return StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("Data"));
        OpenChapterPage();
        // The loading panel is closed only if it still exists after the load.
        if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading))
        {
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelLoading);
        }
    }
    //默认展示
    public void InitWeaponHoly(int kind, int index)
    {
        // Hides every weapon and artifact first; kind 1 then shows a weapon and kind 2 an
        // artifact, while any other kind leaves all hidden.
        AllTrue(weapon, false);
        AllTrue(holy, false);
        switch (kind)
        {
            case 1:
                DisplayWeapon(index);
                break;
            case 2:
                DisplayHoly(index);
                break;
            default:
                break;
        }
    }
    //展示武器
    void DisplayWeapon(int index)
    {
        // weapon holds three models per hero. Example: curPlayerI 2 and index 1 give slot 7.
        weapon[DataManager.Instance.curPlayerI * 3 + index].SetActive(true);
    }
    //展示神器
    void DisplayHoly(int index)
    {
        // holy is indexed by artifact slot alone, with no hero offset.
        holy[index].SetActive(true);
    }
    //只有一个为真，执行所有
    void OnlyOne(GameObject[] objects, bool isOneTrue, int index)
    {
        // Sets every object to the opposite state first, then the one at index, so exactly that
        // one differs.
        foreach (GameObject g in objects)
        {
            g.SetActive(!isOneTrue);
        }
        objects[index].SetActive(isOneTrue);
    }
    //所有真，或所有假，执行所有
    void AllTrue(GameObject[] objects, bool isAllTrue)
    {
        foreach (GameObject g in objects)
        {
            g.SetActive(isAllTrue);
        }
    }
    //展示武器和神器
    void DisplayWeaponHoly()
    {
        //依次展示未获得的武器、神器
        //全部获得的，展示当前武器
        if (!DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].saveWeapons[2].isHave)
        {
            // Priority is hero weapon 2, then weapon 1, then artifacts 4 down to 0; the first
            // unowned one is shown. Example: both weapons owned, artifact 4 owned and artifact 3
            // not shows holy[3].
            InitWeaponHoly(1, 2);
        }
        else if (!DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].saveWeapons[1].isHave)
        {
            InitWeaponHoly(1, 1);
        }
        else if (!DataManager.Instance._saveHallows[4].isHave)
        {
            InitWeaponHoly(2, 4);
        }
        else if (!DataManager.Instance._saveHallows[3].isHave)
        {
            InitWeaponHoly(2, 3);
        }
        else if (!DataManager.Instance._saveHallows[2].isHave)
        {
            InitWeaponHoly(2, 2);
        }
        else if (!DataManager.Instance._saveHallows[1].isHave)
        {
            InitWeaponHoly(2, 1);
        }
        else if (!DataManager.Instance._saveHallows[0].isHave)
        {
            InitWeaponHoly(2, 0);
        }
        else
        {
            // Everything owned: show the hero's equipped weapon slot weaponI.
            InitWeaponHoly(1, DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].weaponI);
        }
    }

    /// <summary>
    /// Closes the pet screen, opens the chapter screen, then closes SelectManager.
    /// </summary>
    void OpenChapterPage()
    {
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelSelectPet);
        if (DataManager.Instance.hadPassChapter)
        {
            // Keeps the chosen chapter unless its index has remainder 4 (4, 9, 14, and so on), or
            // no chapter has been passed; those cases reset the choice to the next chapter.
            // Example: selectChapterI 9 gives 9 % 5 == 4, so it is reset.
            if (DataManager.Instance.selectChapterI % 5 != 4)
            {
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSelectChapter);
                // The goal panel opens only when the chosen chapter is kept.
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelChapterGoal);
            }
            else
            {
                // Plane is (savePassChapterI + 1) / 5 in integer division, capped at 5. Example:
                // 12 passed gives 13 / 5 = 2; 40 passed gives 8, capped to 5.
                DataManager.Instance.curSelectPlane = ((DataManager.Instance.savePassChapterI+1) / 5 >= 6 ? 5 : (DataManager.Instance.savePassChapterI + 1) / 5);
                // Next chapter is savePassChapterI + 1 but never above ChapterMaxNum. Example:
                // with a maximum of 50 and 50 passed, it stays 50.
                DataManager.Instance.selectChapterI = (DataManager.Instance.savePassChapterI >= DataManager.Instance.ChapterMaxNum ? DataManager.Instance.ChapterMaxNum : DataManager.Instance.savePassChapterI + 1);
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSelectChapter);
            }
        }
        else
        {
                // Same reset as the branch above, used when no chapter has been passed.
                DataManager.Instance.curSelectPlane = ((DataManager.Instance.savePassChapterI + 1) / 5 >= 6 ? 5 : (DataManager.Instance.savePassChapterI + 1) / 5);
                DataManager.Instance.selectChapterI = (DataManager.Instance.savePassChapterI >= DataManager.Instance.ChapterMaxNum ? DataManager.Instance.ChapterMaxNum : DataManager.Instance.savePassChapterI + 1);
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSelectChapter);
        }
        // Runs after the panels open, on both branches.
        SelectManager.self.Close();
    }
    /// <summary>
    /// Tries one level-up, then switches into the upgrade view if it is not open yet.
    /// </summary>
    public void OnClickLevelUp()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.level);
        // Budget 1 allows one top-up dialog and one more attempt after it.
        PetLevelUp(1);
        //相机转向
        if (!SelectManager.self.isUpdate)
        {
            SelectManager.self.PetUpdateCamera(Goalv3MoveCamera, true);
            // Hides the selection view; ShowUpdatePanel then shows the upgrade panel and sets
            // isUpdate.
            self.gameObject.SetActive(false);
            textTitle.text = "宠物升级";
            StartCoroutine(ShowUpdatePanel());
        }
        SelectManager.self.CloseRole();
        Logment.Instance.SetPageLog(false, "宠物界面", "升级按钮", Singleton<UIManager>.mInstance.beforePanelName);
    }
    /// <summary>
    /// Paid one-step max: only below level 20; buys item YiJianManJi and on success sets level 20
    /// and stage 5.
    /// </summary>
    public void OnClickLevelMax()
    {
        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel < 20)
        {
            Action pAction = () =>
              {
                  // Record key joins the pet kind, pet index and 0 with underscores, such as
                  // kind_3_0 for pet 3.
                  DataManager.Instance.RecordMax = string.Format("{0}_{1}_{2}", (int)WeaponPet.Pet, DataManager.Instance.curPetI, 0);
                  Payment.Instance.StartBuyItem(ItemIdEnum.YiJianManJi, (payResult, num, payType) =>
                  {
                      // Any result other than Success changes nothing.
                      if (payResult.code == PayResultCode.Success)
                      {
                          SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
                          DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel = 20;
                          DataManager.Instance._savePets[DataManager.Instance.curPetI].petStageI = 5;
                          DataManager.Instance.SetSaveData();
                          // Power data is recomputed, but the shown counter only moves on the next
                          // SwitchPower.
                          DataManager.Instance.GetPower();
                          Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetNew);
                          Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(2, () =>
                          {
                              UpdateDisplay();
                          });
                      }
                  }, true);
              };
            // The action is built and run at once.
            pAction();
        }
        Logment.Instance.SetPageLog(false, "宠物界面", "一键满级", Singleton<UIManager>.mInstance.beforePanelName);
    }
    //进入升级界面，两个按钮延时出现
    IEnumerator ShowUpdatePanel()
    {
        // Buttons are hidden first so they appear in sequence: level-up after 0.1 s, max 0.2 s
        // later.
        btnLevelUp2.gameObject.SetActive(false);
        btnLevelMax.gameObject.SetActive(false);
        panelPetUpdate.gameObject.SetActive(true);
        // Set before any wait, so paging and buying see the upgrade view as open at once.
        SelectManager.self.isUpdate = true;
        // Buttons appear only for an owned pet whose level differs from levelLimit in the config
        // row for its current level; otherwise both stay hidden.
        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave&&DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel != ConfigData.Instance().petConfigData[DataManager.Instance.curPetI][DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel].levelLimit)
        {
            yield return new WaitForSeconds(0.1f);
            btnLevelUp2.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            btnLevelMax.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Shows the selection view again 0.5 s later and refreshes it.
    /// </summary>
    IEnumerator ShowSelfDelayed()
    {
        yield return new WaitForSeconds(0.5f);
        self.gameObject.SetActive(true);
        UpdateDisplay();
    }
    //碎片合成
    public void OnClickPieceCompose()
    {
        // Budget 1: one top-up dialog at most.
        PieceCompose(1);
    }
    /// <summary>
    /// Composes the current pet from fragments. i is the remaining retry budget; each retry from
    /// the top-up dialog calls back with one less.
    /// </summary>
    private void PieceCompose(int i)
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);

        Action retry = () =>
        {
            // Decrements the captured i, so the retry runs with budget 0.
            i -= 1;
            PieceCompose(i);
        };
        // Compares against petData.creatCostFragment as cached by UpdateDisplay for the current
        // pet.
        if (Payment.Instance.GetItem(DataManager.Instance.GetFragmentId(DataManager.Instance.curPetI)).Count < petData.creatCostFragment)
        {
            // With no budget left the shortage ends the attempt quietly. Example: need 30, have
            // 18, budget 1 opens a dialog for 12; if the retry still lacks fragments it stops
            // here.
            if (i == 0)
                return;
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTanChu);
            PanelTanChu tanChuPanel = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
            // curTempUse tells the top-up dialog which fragment item and pet to buy for.
            curTempUse.itemIdEnum = DataManager.Instance.GetFragmentId(DataManager.Instance.curPetI);
            curTempUse.curSelect = DataManager.Instance.curPetI;
            tanChuPanel.InitBuy((int)NumType.fragBuy, petData.creatCostFragment - Payment.Instance.GetItem(DataManager.Instance.GetFragmentId(DataManager.Instance.curPetI)).Count, retry, curTempUse);
        }
        else
        {
            // Ownership is set, then fragments are spent and the save written, before the display
            // refresh.
            DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave = true;
            Payment.Instance.UseItem(DataManager.Instance.GetFragmentId(DataManager.Instance.curPetI), petData.creatCostFragment, DataManager.Instance.GetPetItemId(DataManager.Instance.curPetI));
            DataManager.Instance.SetSaveData();
            UpdateDisplay();
            SwitchPower();
        }
    }
    //购买按钮
    public void OnClickBuy()
    {
        // act refreshes whichever view is open, the upgrade view or this one, after a purchase.
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        Action act = () =>
          {
              if (SelectManager.self.isUpdate)
              {
                  panelPetUpdate.UpdateDisplay();
                  panelPetUpdate.SwitchPower();
              }
              else
              {
                  UpdateDisplay();
                  SwitchPower();
              }
          };
        // First choice: a pet with an unlock rule whose chapter is reached costs unlockDiamondNum.
        // Example: unlockLevel 8 and savePassChapterI 7 give 8 <= 8, so it unlocks. Otherwise
        // buyCostType picks diamond or RMB.
        if (DataManager.Instance.GetPetConditionUnlock(DataManager.Instance.curPetI) != null && DataManager.Instance.GetPetConditionUnlock(DataManager.Instance.curPetI).unlockLevel <= DataManager.Instance.savePassChapterI + 1)
        {
            int cost = DataManager.Instance.GetPetConditionUnlock(DataManager.Instance.curPetI).unlockDiamondNum;
            // Spends diamonds, grants the pet at level 1, saves and shows the new-pet panel.
            Action actionBuy = () =>
            {
                Payment.Instance.UseItem(ItemIdEnum.ZuanShi, cost, DataManager.Instance.GetPetItemId(DataManager.Instance.curPetI));
                DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave = true;
                DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel = 1;
                DataManager.Instance.SetSaveData();

                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetNew);
                Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(2, null, 1, DataManager.Instance.curPetI);
            };
            // act is appended, so the refresh runs after the grant.
            actionBuy += act;
            // Short of diamonds: the top-up dialog gets the shortfall and runs actionBuy
            // afterwards. Example: cost 300 with 120 owned asks for 180.
            if (cost > Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count)
            {
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTanChu);
                PanelTanChu tanChu = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
                tanChu.InitBuy((int)NumType.diamondBuy, cost - Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count, actionBuy);
            }
            else
            {
                actionBuy();
            }
        }
        else if (petData.buyCostType == (int)ConsumeTypeEnum.diamond)
        {
            // The diamond price comes from the pay config entry for this pet, not from petData.
            int cost = Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(DataManager.Instance.curPetI), 1, DealPayReason.ExchangePet).priceInDiamond;
            Action actionBuy = () =>
            {
                Payment.Instance.UseItem(ItemIdEnum.ZuanShi, cost, DataManager.Instance.GetPetItemId(DataManager.Instance.curPetI));
                DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave = true;
                DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel = 1;
                DataManager.Instance.SetSaveData();

                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetNew);
                Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(2, null, 1, DataManager.Instance.curPetI);
            };
            actionBuy += act;
            if (cost > Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count)
            {
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTanChu);
                PanelTanChu tanChu = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
                tanChu.InitBuy((int)NumType.diamondBuy, cost - Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count, actionBuy);
            }
            else
            {
                actionBuy();
            }
        }
        else if (petData.buyCostType == (int)ConsumeTypeEnum.rmb)
        {
            // RMB purchases go through PanelIsBuy with the refresh as its callback.
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelIsBuy);
            PanelIsBuy panelIsBuy = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelIsBuy).GetComponent<PanelIsBuy>();
            panelIsBuy.SetBuy((int)WeaponPet.Pet, DataManager.Instance.curPetI, act, false, PanelType.PanelSelectPet);
        }
        // Logged on every click, whichever branch ran.
        Logment.Instance.SetPageLog(false, "宠物界面", "购买按钮", Singleton<UIManager>.mInstance.beforePanelName);
    }
    //精彩推荐按钮
    public void OnclickVip()
    {
        Logment.Instance.SetPageLog(false, "宠物界面", "VIP按钮", Singleton<UIManager>.mInstance.beforePanelName);
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGift);
        Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGift).GetComponent<PanelGift>().Init((int)Gift.Exciting);
    }
    //抽宠物按钮
    public void OnclickDraw()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelDraw);
    }
    //成就按钮
    public void OnClickAchievement()
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelAchieve);
    }
    //技能按钮
    public void OnClickSkill()
    {
        Logment.Instance.SetPageLog(false, "宠物界面", "技能按钮", Singleton<UIManager>.mInstance.beforePanelName);
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelSelectPet);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSkill);
        SelectManager.self.nowPage = (int)WeaponPet.Pet;
        SelectManager.self.Close();
    }
    //神器按钮
    public void OnclickHoly()
    {
        Logment.Instance.SetPageLog(false, "宠物界面", "神器按钮", Singleton<UIManager>.mInstance.beforePanelName);
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelSelectPet);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelHoly);
        SelectManager.self.nowPage = (int)WeaponPet.Pet;
        SelectManager.self.Close();
    }
    /// <summary>
    /// Sets a new power target for the current pet and starts counting from the previous target.
    /// </summary>
    public void SwitchPower()
    {
        // Counting restarts from the last target rather than the value mid-count, so a switch
        // during a count first jumps to that target.
        powerNumNow = powerNum;
        powerBefore = powerNum;
        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave)
        {
            DataManager.Instance.GetPower();
            powerNum = DataManager.fighterPower[DataManager.Instance.curPlayerI];
        }
        else
        {
            // For an unowned pet ownership is set only while GetPower runs and then cleared, so
            // the figure previews power as if the pet were owned.
            DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave = true;
            DataManager.Instance.GetPower();
            powerNum = DataManager.fighterPower[DataManager.Instance.curPlayerI];
            DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave = false;
        }
        // An unchanged target starts nothing.
        if (powerNum != powerNumNow)
        {
            if (changingPower != null)
                StopCoroutine(changingPower);
            changingPower = StartCoroutine(ChangingPower());
        }
    }
    IEnumerator ChangingPower()
    {
        // Arrow shows the direction of the change.
        if (powerNum > powerNumNow)
        {
            objUpPower.SetActive(true);
            objDownPower.SetActive(false);
        }
        else if (powerNum < powerNumNow)
        {
            objUpPower.SetActive(false);
            objDownPower.SetActive(true);
        }
        // Step per frame so the count takes about 0.7 s at the current frame rate, that is 0.7 /
        // deltaTime frames. Example: difference 7000 at deltaTime 0.02 gives 35 frames and a step
        // of 200.
        int add = (int)((powerNum - powerNumNow) / (0.7f / Time.deltaTime));
        //这里通过判断add的大小保证每0.7秒加的战斗力的数值一定
        if (add <= 2 && add >= -2)
        {
            // Tiny steps are raised to 3 in the direction of the change so short counts still
            // finish. Example: difference 50 over 35 frames gives 1, raised to 3.
            add = powerNum - powerNumNow > 0 ? 3 : -3;
        }
        while (powerNumNow != powerNum)
        {
            // The product turns negative when the next step would pass the target, and the step is
            // then cut to the rest; the long cast keeps it from overflowing int. Example: now 995,
            // target 1000, step 3: 5 × 2 > 0, go to 998; then 2 × -1 < 0, step becomes 2, reaching
            // 1000.
            if ((long)(powerNum - powerNumNow) * (powerNum - (add + powerNumNow)) < 0)
            {
                add = powerNum - powerNumNow;
            }
            powerNumNow += add;
            // Redraws once per frame.
            UpdatePower();
            yield return null;
        }
        // Arrows stay visible 0.3 s after the count ends.
        yield return new WaitForSeconds(0.3f);
        objUpPower.SetActive(false);
        objDownPower.SetActive(false);
    }
    void UpdatePower()
    {
        // The shown value is clamped, not powerNumNow, so a count to a larger target still ends.
        int shownNum = powerNumNow;
        if (shownNum >= 999999)
        {
            shownNum = 999999;
        }
        else if (shownNum < 0)
        {
            shownNum = 0;
        }

        // Six digit images, all hidden before drawing.
        for (int i = 0; i < 6; i++)
        {
            imgFightNum[i].gameObject.SetActive(false);
        }
        // Digit count is floor(log10) + 1 and image 0 holds the ones digit. Example: 4305 gives 4
        // digits, drawn as 5, 0, 3, 4 in images 0 to 3.
        for (int i = 0; i < (int)Mathf.Log10(shownNum) + 1; i++)
        {
            imgFightNum[i].gameObject.SetActive(true);
            imgFightNum[i].overrideSprite = spriteNum[(shownNum / (int)Mathf.Pow(10, i)) % 10];
        }
    }
    /// <summary>
    /// Rebuilds the screen for the current pet and caches petData, which levelling, composing and
    /// buying read.
    /// </summary>
    public void UpdateDisplay()
    {
        btnLevelUp.gameObject.SetActive(false);
        // Cost display by level: 20 is max; levels with remainder 4 (4, 9, 14, 19) are advancement
        // steps; below 10 costs coins; 10 and up costs diamonds. Example: level 9 takes the
        // advancement branch before the < 10 test; level 13 shows diamonds.
        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel == 20)     //满级
        {
            gObjCoin.SetActive(false);
            gObjFragment.SetActive(true);
            gObjDiamond.SetActive(false);
            btnLevelUp.gameObject.SetActive(false);
            btnIsMax.gameObject.SetActive(true);
        }
        else if (DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel % 5 == 4)     //进阶
        {
            gObjCoin.SetActive(false);
            gObjFragment.SetActive(true);
            gObjDiamond.SetActive(false);
            // The level-up button is shown only for an owned pet.
            if (DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave)
                btnLevelUp.gameObject.SetActive(true);
            btnIsMax.gameObject.SetActive(false);
            textLevelUp.text = "进 阶";
        }
        else if (DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel < 10)  //升级
        {
            gObjCoin.SetActive(true);
            gObjFragment.SetActive(false);
            gObjDiamond.SetActive(false);
            if (DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave)
                btnLevelUp.gameObject.SetActive(true);
            btnIsMax.gameObject.SetActive(false);
            textLevelUp.text = "升 级";
        }
        else        //升级
        {
            gObjCoin.SetActive(false);
            gObjFragment.SetActive(false);
            gObjDiamond.SetActive(true);
            if (DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave)
                btnLevelUp.gameObject.SetActive(true);
            btnIsMax.gameObject.SetActive(false);
            textLevelUp.text = "升 级";
        }
        // Config row for this pet at its current level.
        petData = ConfigData.Instance().petConfigData[DataManager.Instance.curPetI][DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel];
        //数据
        textFragment.text = "/" + petData.costFragment;
        textCoin.text = petData.costCoin.ToString();
        textDiamond.text = petData.costDiamond.ToString();
        textHaveFragment.text = Payment.Instance.GetItem(DataManager.Instance.GetFragmentId(DataManager.Instance.curPetI)).Count.ToString();
        //合成数量消耗
        for (int i = 0; i < textFragmentNum.Length; i++)
        {
            // Fragments needed to compose the pet, the same on every label.
            textFragmentNum[i].text = string.Format("/{0}", petData.creatCostFragment);
        }
        //修正当前拥有碎片文字
        for (int i = 0; i < textNowFragment.Length; i++)
        {
            textNowFragment[i].text = Payment.Instance.GetItem(DataManager.Instance.GetFragmentId(DataManager.Instance.curPetI)).Count.ToString();
        }
        //按钮价格
        if (petData.buyCostType == (int)ConsumeTypeEnum.diamond)
        {
            // Diamond price always uses the yg display.
            ygObj.gameObject.SetActive(true);
            ksObj.gameObject.SetActive(false);
            rmbBuyTf.gameObject.SetActive(false);
            diamondBuyTf.gameObject.SetActive(true);
            textDiamondBuy.text = string.Format("{0}", Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(DataManager.Instance.curPetI), 1, DealPayReason.ExchangePet).priceInDiamond);
        }
        else if (petData.buyCostType == (int)ConsumeTypeEnum.rmb)
        {
            // RMB price: ShowBtUI picks ks over yg, and the config price is truncated to whole
            // yuan.
            ygObj.gameObject.SetActive(!DataManager.Instance.ShowBtUI);
            ksObj.gameObject.SetActive(DataManager.Instance.ShowBtUI);
            rmbBuyTf.gameObject.SetActive(true);
            diamondBuyTf.gameObject.SetActive(false);
            textRmb.text = string.Format("{0}元", (int)Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(DataManager.Instance.curPetI), 1, DealPayReason.ExchangePet).priceInRMB);
            ksRMBText.text = string.Format("{0}元", (int)Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(DataManager.Instance.curPetI), 1, DealPayReason.ExchangePet).priceInRMB);
        }
        // Default label, replaced below when an unlock rule is met.
        textUnlock.text = "购 买";
        //宠物姓名and等级
        foreach (var item in imgName)
        {
            item.gameObject.SetActive(false);
        }
        // Only the current pet's name image stays visible.
        imgName[DataManager.Instance.curPetI].gameObject.SetActive(true);
        foreach (var item in textLevel)
        {
            item.text = string.Format("等级:{0}", DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel);
        }

        //是否拥有宠物
        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave == true)
        {
            pieceCompose.gameObject.SetActive(false);
            btnBuy.gameObject.SetActive(false);
            // Owned pets below 20 offer one-step max.
            if (DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel < 20)
            {
                btnLevel_Max.gameObject.SetActive(true);
            }
            else
            {
                btnLevel_Max.gameObject.SetActive(false);
            }
            unlockConditon.gameObject.SetActive(false);
        }
        else
        {
            pieceCompose.gameObject.SetActive(true);
            btnBuy.gameObject.SetActive(true);

            if (DataManager.Instance.GetPetConditionUnlock(DataManager.Instance.curPetI) != null)
            {
                // Chapter not reached shows which one to pass; reached switches the price display
                // to the diamond unlock cost, overriding the price set above.
                if (DataManager.Instance.GetPetConditionUnlock(DataManager.Instance.curPetI).unlockLevel > DataManager.Instance.savePassChapterI + 1)
                {
                    unlockConditon.gameObject.SetActive(true);
                    unlockConditon.text = string.Format("通过第{0}关,即可解锁", DataManager.Instance.GetPetConditionUnlock(DataManager.Instance.curPetI).unlockLevel);
                }
                else
                {
                    unlockConditon.gameObject.SetActive(false);
                    ygObj.gameObject.SetActive(true);
                    ksObj.gameObject.SetActive(false);
                    rmbBuyTf.gameObject.SetActive(false);
                    diamondBuyTf.gameObject.SetActive(true);
                    textDiamondBuy.text = string.Format("{0}", DataManager.Instance.GetPetConditionUnlock(DataManager.Instance.curPetI).unlockDiamondNum);
                    textUnlock.text = "解 锁";
                }
            }
            else
            {
                unlockConditon.gameObject.SetActive(false);
            }
            // Unowned pets never offer one-step max.
            btnLevel_Max.gameObject.SetActive(false);
        }
        //点击文字为红色
        points[DataManager.Instance.curPetI].transform.GetChild(1).gameObject.SetActive(true);
        // Offsets 1 to 4 modulo 5 reach the other four markers. Example: curPetI 3 clears 4, 0, 1
        // and 2.
        points[(DataManager.Instance.curPetI + 1) % 5].transform.GetChild(1).gameObject.SetActive(false);
        points[(DataManager.Instance.curPetI + 2) % 5].transform.GetChild(1).gameObject.SetActive(false);
        points[(DataManager.Instance.curPetI + 3) % 5].transform.GetChild(1).gameObject.SetActive(false);
        points[(DataManager.Instance.curPetI + 4) % 5].transform.GetChild(1).gameObject.SetActive(false);
        points2[DataManager.Instance.curPetI].transform.GetChild(1).gameObject.SetActive(true);
        points2[(DataManager.Instance.curPetI + 1) % 5].transform.GetChild(1).gameObject.SetActive(false);
        points2[(DataManager.Instance.curPetI + 2) % 5].transform.GetChild(1).gameObject.SetActive(false);
        points2[(DataManager.Instance.curPetI + 3) % 5].transform.GetChild(1).gameObject.SetActive(false);
        points2[(DataManager.Instance.curPetI + 4) % 5].transform.GetChild(1).gameObject.SetActive(false);

        // Keeps the upgrade view in step when it is open.
        if (panelPetUpdate.gameObject.activeInHierarchy)
        {
            panelPetUpdate.UpdateDisplay();
        }
    }
    /// <summary>
    /// Spends this level's costs to raise the current pet one level. i is the retry budget: a
    /// shortage opens a top-up dialog only while i is not 0, and its callback retries with one
    /// less.
    /// </summary>
    public void PetLevelUp(int i)
    {
        //升级记录
        ItemIdEnum itemIdEnum = DataManager.Instance.GetPetItemId(DataManager.Instance.curPetI);
        Action retry = () =>
          {
              i -= 1;
              PetLevelUp(i);
          };
        // At level 20 the method returns without saving.
        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel < 20)
        {
            // Checked in order coins, diamonds, fragments; only the first shortage gets a dialog.
            // With no budget nothing is spent, though the save below still runs.
            if (petData.costCoin > Payment.Instance.GetItem(ItemIdEnum.JinBi).Count)
            {
                if (i != 0)
                {
                    Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTanChu);
                    PanelTanChu tanChuPanel = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
                    tanChuPanel.InitBuy((int)NumType.coinBuy, petData.costCoin - Payment.Instance.GetItem(ItemIdEnum.JinBi).Count, retry);
                }
            }
            else if (petData.costDiamond > Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count)
            {
                if (i != 0)
                {
                    Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTanChu);
                    PanelTanChu tanChuPanel = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
                    tanChuPanel.InitBuy((int)NumType.diamondBuy, petData.costDiamond - Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count, retry);
                }
            }
            else if (petData.costFragment > Payment.Instance.GetItem(DataManager.Instance.GetFragmentId(DataManager.Instance.curPetI)).Count)
            {
                if (i != 0)
                {
                    Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTanChu);
                    PanelTanChu tanChuPanel = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
                    curTempUse.itemIdEnum = DataManager.Instance.GetFragmentId(DataManager.Instance.curPetI);
                    curTempUse.curSelect = DataManager.Instance.curPetI;
                    tanChuPanel.InitBuy((int)NumType.fragBuy, petData.costFragment - Payment.Instance.GetItem(DataManager.Instance.GetFragmentId(DataManager.Instance.curPetI)).Count, retry, curTempUse);
                }
            }
            else if(DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel % 5 == 4)
            {
                // Levels with remainder 4 also raise the stage. Costs still come from petData of
                // the old level, since petData is only reloaded by UpdateDisplay in the callback.
                // Example: level 4 gains a stage and becomes level 5.
                DataManager.Instance._savePets[DataManager.Instance.curPetI].petStageI++;
                DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel++;
                Payment.Instance.UseItem(ItemIdEnum.JinBi, petData.costCoin, itemIdEnum);
                Payment.Instance.UseItem(ItemIdEnum.ZuanShi, petData.costDiamond, itemIdEnum);
                Payment.Instance.UseItem(DataManager.Instance.GetFragmentId(DataManager.Instance.curPetI), petData.costFragment, itemIdEnum);
                // The refresh is deferred to the PanelGetNew callback.
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetNew);
                Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(2, () =>
                {
                    UpdateDisplay();
                    SwitchPower();
                    if (SelectManager.self.isUpdate)
                    {
                        panelPetUpdate.UpdateDisplay();
                        // The upgrade view's power refreshes 1.5 s later, and only if that view is
                        // still open then.
                        Tool.SetCoroutine(this, () =>
                        {
                            if (SelectManager.self.isUpdate)
                            {
                                panelPetUpdate.SwitchPower();
                            }
                        }, 1.5f);
                    }
                });
            }
            else
            {
                // Plain level: spend, raise the level and refresh at once.
                Payment.Instance.UseItem(ItemIdEnum.JinBi, petData.costCoin, itemIdEnum);
                Payment.Instance.UseItem(ItemIdEnum.ZuanShi, petData.costDiamond, itemIdEnum);
                Payment.Instance.UseItem(DataManager.Instance.GetFragmentId(DataManager.Instance.curPetI), petData.costFragment, itemIdEnum);
                DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel++;
                UIStart.instance.WaitTips(transform, 0);
                UpdateDisplay();
                SwitchPower();
                if (SelectManager.self.isUpdate)
                {
                    panelPetUpdate.UpdateDisplay();
                    Tool.SetCoroutine(this, () =>
                    {
                        if (SelectManager.self.isUpdate)
                        {
                            panelPetUpdate.SwitchPower();
                        }
                    }, 1.5f);
                }
            }
        }
        else
        {
            return;
        }
        // Saves after any branch below the cap, including a shortage with no purchase.
        DataManager.Instance.SetSaveData();
    }
}
