/*
 * A role selection panel for five roles, also used as an upgrade view, that keeps the shared index
 * DataManager.Instance.curPlayerI in sync with what it shows. Swipes and buttons change that index
 * and then call UpdateDisplay, which rebuilds costs, prices, level text, the animated power number
 * and the weapon or hallow model from the save data and ConfigData. The isUpdate flag switches the
 * panel between plain selection and an upgrade mode that runs alongside PanelAotemanUpdate.
 * RoleLevelUp checks currencies and then either spends them and saves, or opens PanelTanChu
 * purchase popups whose callbacks finish or retry the level-up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选择角色界面
/// </summary>
public class PanelSelectAoteman : MonoBehaviour
{
    public GameObject power;
    /// <summary>
    /// Indicator objects indexed by role. UpdateDisplay turns on only the entry whose index equals
    /// the current role. LevelUpCoutine also hides the first three entries of points2 when
    /// Version.mInstance.IsApply is set.
    /// </summary>
    public GameObject[] points;
    public GameObject[] points2;
    public GameObject aotemanCost;

    /// <summary>
    /// Start wires this trigger's swipe-back, swipe-forward and tap to OnClickBefore, OnClickNext
    /// and OnClickPoint.
    /// </summary>
    public SlideEventTrigger slideEventTrigger;

    /// <summary>
    /// UpdateDisplay shows exactly one of these three groups: buy while the role is not owned,
    /// upgrade while its level is below the configured limit, and max otherwise.
    /// </summary>
    public Transform buyContent;
    public Transform upGradeContent;
    public Transform maxContent;

    /// <summary>
    /// These Button fields are only declared here. The click handlers below do the work.
    /// </summary>
    public Button btnWeapon;
    public Button btnHoly;
    public Button btnSkill;

    public Button btnStart;
    public Button btnLevelUp2;
    public Button btnIsMax;
    public Button btnLevel_Max;
    public Button btnLevelMax;

    public Image imgGrade;
    /// <summary>
    /// Indexed by role. UpdateDisplay shows only the current role's name image and writes the level
    /// text only into the current role's slot.
    /// </summary>
    public Image[] imgName;
    public Text[] textLevel;

    /// <summary>
    /// Six digit slots where index 0 is the ones digit. spriteNum is indexed by digit value, so it
    /// needs ten sprites for 0 through 9.
    /// </summary>
    public Image[] imgFightNum;
    public Sprite[] spriteNum;

    public Text textTitle;
    /// <summary>
    /// The camera moves to Goalv3MoveCamera when upgrade mode opens and back to Oriv3MoveCamera
    /// when the back action leaves it.
    /// </summary>
    public Vector3 Oriv3MoveCamera;
    public Vector3 Goalv3MoveCamera;

    /// <summary>
    /// Hidden along with AnimatorShow while upgrade mode is open, and shown again by ShowSelf.
    /// </summary>
    public GameObject self;
    public Transform AnimatorShow;
    public Transform AnimatorHide;
    public PanelAotemanUpdate panelAotemanUpdate;

    /// <summary>
    /// Badge sprites that UpdateDisplay picks by role. Only indices 1 and 2 are used here.
    /// </summary>
    public Sprite[] spSort;
    public Text[] textRelationName;
    public Text[] textRelationContent;
    /// <summary>
    /// Copied by index into the matching text fields on each refresh. Null entries leave the
    /// existing text unchanged.
    /// </summary>
    public string[] stringRelationName;
    public string[] stringRelationContent;

    /// <summary>
    /// RMB价格
    /// </summary>
    public Text[] textRMBBuy;
    /// <summary>
    /// 框送价格
    /// </summary>
    public Text[] kuangsongtextRMBBuy;

    /// <summary>
    /// True while the upgrade view is open. It changes what back, previous, next and tap do, and
    /// forces the role model into OnlyIdle.
    /// </summary>
    bool isUpdate = false;

    /// <summary>
    /// powerNum is the target power of the current role, powerNumNow is the value currently drawn,
    /// and powerBefore is the value at the start of the count. Update uses powerBefore to size each
    /// step.
    /// </summary>
    private int powerNum = 0;
    /// <summary>
    /// Set by UpdateDisplay to start the per-frame count from the old power to the new one. Update
    /// clears it on arrival.
    /// </summary>
    private bool isDisplayGrade = false;
    private int powerNumNow = 0;
    private int powerBefore = 0;
    /// <summary>
    /// 角色升级角色面板战力升高
    /// </summary>
    public GameObject objUpPower;
    /// <summary>
    /// 角色升级角色面板战力降低
    /// </summary>
    public GameObject objDownPower;
    /// <summary>
    /// 选择角色教学提示
    /// </summary>
    public Transform selectRoleTip;
    /// <summary>
    /// OnEnable sets its visibility and texture each time the panel opens. In the CU case the
    /// texture array is indexed by MonthGiftPriceUse.
    /// </summary>
    public RawImage monthBtn;
    public Texture monthSpriteForCM;
    public Texture[] monthSpritesForCU;

    /// <summary>
    /// Counts time only while the role model is in its Idle state. Reaching autoMaxTime triggers
    /// OnClickPoint and resets the count.
    /// </summary>
    private float autoTime = 0;
    public float autoMaxTime;
    /// <summary>
    /// 武器模型
    /// </summary>
    public GameObject[] weapon;
    /// <summary>
    /// 神器模型
    /// </summary>
    public GameObject[] holy;
    /// <summary>
    /// 武器直线
    /// </summary>
    public GameObject objLineWeapon;
    /// <summary>
    /// 神器直线
    /// </summary>
    public GameObject objLineHoly;
    /// <summary>
    /// 武器特效
    /// </summary>
    public GameObject objEffectWeapon;
    /// <summary>
    /// 神器特效
    /// </summary>
    public GameObject objEffectHoly;
    /// <summary>
    /// 是否显示新得武器
    /// </summary>
    private bool isShowNewWeapon = false;
    /// <summary>
    /// 是否显示新的神器
    /// </summary>
    private bool isShowNewHoly = false;
    /// <summary>
    /// 新得武器索引
    /// </summary>
    private int newWeaponI = 0;
    /// <summary>
    /// 新神器索引
    /// </summary>
    private int newHolyI = 0;

    /// <summary>
    /// Cost icons. UpdateDisplay shows exactly one of them, chosen from the current level, while
    /// the upgrade group is visible.
    /// </summary>
    public GameObject gObjCoin;
    public GameObject gObjCrystal;
    public GameObject gObjDiamond;

    public Text textCoin;
    public Text textCryStal;
    public Text textDiamond;
    public Text textLevelUp;

    /// <summary>
    /// upgrade1 is the tutorial step started by LevelUpCoutine. tipInfoStart and tipInfoMax are the
    /// finger hints shown by ShowSelf and after the tutorial level-up.
    /// </summary>
    public TeachStep upgrade1;
    public TipInfo tipInfoStart;
    public TipInfo tipInfoMax;

    /// <summary>
    /// Pushes a back action onto UIManager's PanelAction list so a global back input calls
    /// OnClickBack. OnDisable pops the last entry, so the two must stay paired.
    /// </summary>
    private void OnEnable()
    {
        this.AnimatorHide.gameObject.SetActive(true);
        UIManager.mInstance.PanelAction.Add(
              delegate
              {
                  OnClickBack();
              }
            );
        // The monthly gift button shows only when a gift is available. Its texture depends on the
        // gift type.
        monthBtn.gameObject.SetActive(LMonthGiftManager.GetHasMonthGift());
        if (LMonthGiftManager.MonthGiftType == MonthGiftTypeEnum.CU)
        {
            monthBtn.texture = monthSpritesForCU[LMonthGiftManager.MonthGiftPriceUse];
        }
        else
        {
            monthBtn.texture = monthSpriteForCM;
        }
    }

    /// <summary>
    /// Removes the last PanelAction entry, assumed to be the one OnEnable added. The count check
    /// avoids RemoveAt(-1) on an empty list.
    /// </summary>
    private void OnDisable()
    {
        if (UIManager.mInstance.PanelAction.Count >= 1)
        {
            UIManager.mInstance.PanelAction.RemoveAt(UIManager.mInstance.PanelAction.Count - 1);
        }
        // Stores the role being viewed so that Start can restore it the next time the panel is
        // built.
        DataManager.Instance.lastSelectRole = DataManager.Instance.curPlayerI;
    }

    /// <summary>
    /// Runs once, after OnEnable. It restores the last viewed role and may redirect to an unowned
    /// role before SelectManager builds the models and the first UpdateDisplay runs.
    /// </summary>
    private void Start()
    {
        isUpdate = false;
        DataManager.Instance.GetPower();
        slideEventTrigger.setMoveAction(OnClickBefore, OnClickNext, OnClickPoint);
        EventTriggerListener.Get(monthBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, (go, args, param) => UIManager.mInstance.OpenUI(EnumUIType.MonthlyPackage));
        powerNum = 0;
        DataManager.Instance.curPlayerI = DataManager.Instance.lastSelectRole;
        // In two-role mode, once the tutorial level-up is done or the current role has reached
        // level 3, the panel jumps to the first unowned role, checking 3, then 4, then 2. If all
        // three are owned, the restored role stays.
        if (DataManager.Instance.isTwoRoleChoose)
        {
            if (DataManager.Instance.isTeachLevelUp || DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level >= 3)
            {
                if (!DataManager.Instance._savePlayers[3].isHave)
                {
                    DataManager.Instance.curPlayerI = 3;
                }
                else if (!DataManager.Instance._savePlayers[4].isHave)
                {
                    DataManager.Instance.curPlayerI = 4;
                }
                else if (!DataManager.Instance._savePlayers[2].isHave)
                {
                    DataManager.Instance.curPlayerI = 2;
                }
            }
        }
        SelectManager.self.StartAoteman();
        UpdateDisplay();
        // With no chapter passed yet (savePassChapterI below 1), the selection tutorial hint stays
        // hidden.
        if (DataManager.Instance.savePassChapterI < 1)
        {
            selectRoleTip.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs each frame. It advances the power count, fires the idle auto-animation and keeps the
    /// model's idle state in line with isUpdate.
    /// </summary>
    private void Update()
    {

        if (isDisplayGrade == true)
        {
            // When the count reaches its target, the final value is drawn and both arrows are
            // hidden. If old and new power are equal, this happens on the first frame.
            if (powerNumNow == powerNum)
            {
                UpdatePower();
                isDisplayGrade = false;
                objUpPower.SetActive(false);
                objDownPower.SetActive(false);
            }
            else
            {
                UpdatePower();
                // The step is the whole difference scaled by frame time, so the count takes about
                // one second. For example, a difference of 3000 at 0.016s per frame gives 48.
                int step = (int)((powerNum - powerBefore) * Time.deltaTime);
                // Steps larger than 10 in size are rounded toward zero to a multiple of 10, so 48
                // becomes 40 and the lowest digit stays still during large counts.
                if ((step * 0.1) > 1 || (step * 0.1) < -1)
                {
                    step = (step / 10) * 10;
                }
                // A step truncated to 0 becomes +1 or -1 in the direction of the change, so small
                // differences still finish.
                if (step == 0)
                {
                    step = powerNum - powerBefore > 0 ? 1 : (-1);
                }
                // A negative product means this step would cross the target. With target 1000,
                // current 980 and step 40, the product is 20 times -20, so the step is cut to 20.
                // The long cast keeps the product from overflowing int.
                if ((long)(powerNum - powerNumNow) * (powerNum - (step + powerNumNow)) < 0)
                {
                    step = powerNum - powerNumNow;
                }
                powerNumNow += step;

            }
        }
        // autoTime grows only while the model is Idle. After autoMaxTime seconds of Idle, the
        // model plays a random action as if it were tapped.
        if (SelectManager.self.uiPlayers[DataManager.Instance.curPlayerI].curAnimatorStateInfo.IsName("Idle"))
        {
            if (autoTime < autoMaxTime)
            {
                autoTime += Time.deltaTime;
            }
            else
            {
                autoTime = 0f;
                OnClickPoint();
            }
        }
        // Upgrade mode keeps the model in OnlyIdle. Leaving upgrade mode returns an OnlyIdle model
        // to Idle so that taps and auto actions work again.
        if (isUpdate && SelectManager.self.uiPlayers[DataManager.Instance.curPlayerI].playerStateEnum != UiPlayerState.OnlyIdle)
        {
            SelectManager.self.uiPlayers[DataManager.Instance.curPlayerI].SetAnimParam(UiPlayerState.OnlyIdle);
        }
        else if (!isUpdate && SelectManager.self.uiPlayers[DataManager.Instance.curPlayerI].playerStateEnum == UiPlayerState.OnlyIdle)
        {
            SelectManager.self.uiPlayers[DataManager.Instance.curPlayerI].SetAnimParam(UiPlayerState.Idle);
        }
    }

    /// <summary>单击触发的事件</summary>
    public void OnClickPoint()
    {
        // Taps do nothing in upgrade mode. Outside it, an action is chosen only when the model is
        // Idle.
        if (isUpdate)
        {
            return;
        }
        if (SelectManager.self.uiPlayers[DataManager.Instance.curPlayerI].curAnimatorStateInfo.IsName("Idle"))
        {
            // Half of the taps play ShowTime. The rest play a role-specific action: FlyUp for role
            // 4, ShowWing for role 3 and Attack for the others.
            if (Random.Range(0f, 1f) > 0.5f)
            {
                SelectManager.self.uiPlayers[DataManager.Instance.curPlayerI].SetAnimParam(UiPlayerState.ShowTime);
                return;
            }
            if (DataManager.Instance.curPlayerI == 4)
            {
                SelectManager.self.uiPlayers[DataManager.Instance.curPlayerI].SetAnimParam(UiPlayerState.FlyUp);
            }
            else if (DataManager.Instance.curPlayerI == 3)
            {
                SelectManager.self.uiPlayers[DataManager.Instance.curPlayerI].SetAnimParam(UiPlayerState.ShowWing);
            }
            else
            {
                SelectManager.self.uiPlayers[DataManager.Instance.curPlayerI].SetAnimParam(UiPlayerState.Attack);
            }
        }
    }

    /// <summary>
    /// 上一个
    /// </summary>
    public void OnClickBefore()
    {
        // Does nothing while Version.mInstance.IsApply is set.
        if (Version.mInstance.IsApply)
        {
            return;
        }
        selectRoleTip.gameObject.SetActive(false);
        // Adding 4 modulo 5 steps back with wrap-around, so role 0 goes to role 4. This assumes
        // exactly five roles.
        DataManager.Instance.curPlayerI = (DataManager.Instance.curPlayerI + 4) % 5;
        // In upgrade mode the sub-panel changes role first, then this panel refreshes, and the
        // model is put back into OnlyIdle after ChangeRole.
        if (isUpdate)
        {
            panelAotemanUpdate.OnClickBefore();
        }
        UpdateDisplay();
        SelectManager.self.ChangeRole(isUpdate);
        // The entry animation plays only while the upgrade sub-panel is inactive. OnClickNext
        // checks isUpdate for the same purpose.
        if (!panelAotemanUpdate.gameObject.activeInHierarchy)
        {
            SelectManager.self.SetComeIn();
        }
        if (isUpdate)
        {
            SelectManager.self.uiPlayers[DataManager.Instance.curPlayerI].SetAnimParam(UiPlayerState.OnlyIdle);
        }
    }

    /// <summary>
    /// 下个
    /// </summary>
    public void OnClickNext()
    {
        if (Version.mInstance.IsApply)
        {
            return;
        }
        selectRoleTip.gameObject.SetActive(false);
        // Adding 1 modulo 5 wraps role 4 back to role 0.
        DataManager.Instance.curPlayerI = (DataManager.Instance.curPlayerI + 1) % 5;

        if (isUpdate)
        {
            panelAotemanUpdate.OnClickNext();
        }
        UpdateDisplay();
        SelectManager.self.ChangeRole(isUpdate);
        if (!isUpdate)
        {
            SelectManager.self.SetComeIn();
        }
        if (isUpdate)
        {
            SelectManager.self.uiPlayers[DataManager.Instance.curPlayerI].SetAnimParam(UiPlayerState.OnlyIdle);
        }
    }

    /// <summary>
    /// In upgrade mode, back only leaves the upgrade view: it moves the camera back, hides the
    /// sub-panel and shows the selection widgets. Otherwise it closes this panel and returns to the
    /// main panel.
    /// </summary>
    public void OnClickBack()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        if (isUpdate)
        {
            SelectManager.self.UpdateCamera(Oriv3MoveCamera, false);
            isUpdate = false;
            panelAotemanUpdate.gameObject.SetActive(false);
            ShowSelf();
            textTitle.text = "选择奥特曼";
            UpdateDisplay();
        }
        else
        {
            UIManager.mInstance.CloseUI(EnumUIType.PanelSelectAoteman);
            UIManager.mInstance.OpenUI(EnumUIType.PanelMain);
            SelectManager.self.Close();
        }
    }

    /// <summary>
    /// Starts only with an owned role. For an unowned role it either resets to role 0 with a tip,
    /// outside two-role mode, or opens the purchase dialog, which refreshes this panel when it
    /// finishes.
    /// </summary>
    public void OnClickStart()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.N_Start);

        if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isHave == false)
        {
            if (DataManager.Instance.isTwoRoleChoose == false)
            {
                DataManager.Instance.panelShowTips.ShowWordTips("当前角色尚未购买！");
                DataManager.Instance.curPlayerI = 0;
                UpdateDisplay();
                SelectManager.self.ChangeRole(isUpdate);
                return;
            }
            UIManager.mInstance.OpenUI(EnumUIType.PanelIsBuy);
            PanelIsBuy panelIsBuy = UIManager.mInstance.GetUIObject(EnumUIType.PanelIsBuy).GetComponent<PanelIsBuy>();

            panelIsBuy.SetBuy(1, DataManager.Instance.curPlayerI, delegate
            {
                UpdateDisplay();
            }, true, PanelType.PanelSelectAoteman);
        }
        else
        {
            // Weapon and hallow models are hidden before the panel closes, so they do not stay
            // visible over the next screen.
            AllTrue(weapon, false);
            AllTrue(holy, false);
            UIManager.mInstance.CloseUI(EnumUIType.PanelSelectAoteman);
            // The pet selection panel opens only when Version.mInstance.Jump(1) returns false.
            if (!Version.mInstance.Jump(1))
            {
                UIManager.mInstance.OpenUI(EnumUIType.PanelSelectPet);
            }
        }
    }

    /// <summary>
    /// Coroutine that shows the loading panel, forces a garbage collection, waits until the loading
    /// panel's StartLoadScene("Data") coroutine ends, and then swaps this panel for chapter
    /// selection.
    /// </summary>
    private IEnumerator LoadData()
    {
        UIManager.mInstance.OpenUI(EnumUIType.PanelLoading);

        System.GC.Collect();
        yield return StartCoroutine(UIManager.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("Data"));

        UIManager.mInstance.OpenUI(EnumUIType.PanelSelectChapter);
        UIManager.mInstance.CloseUI(EnumUIType.PanelSelectAoteman);
    }

    /// <summary>
    /// The first call enters upgrade mode. Every call, including the first, also tries one
    /// level-up, with a budget of one purchase popup.
    /// </summary>
    public void OnClickLevelUp()
    {

        // In the chapter-2 tutorial, before level 3, the running teach step ends before the
        // level-up is tried.
        if (DataManager.Instance.savePassChapterI == 2 && DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level < 3)
        {
            DataManager.Instance.SetEndTeach();
        }
        SoundManager.self.SetEffectAC(SoundManager.self.level);
        if (!isUpdate)
        {
            SelectManager.self.UpdateCamera(Goalv3MoveCamera, true);
            isUpdate = true;
            self.gameObject.SetActive(false);
            AnimatorShow.gameObject.SetActive(false);
            textTitle.text = "角色升级";
            StartCoroutine(LevelUpCoutine());
        }
        RoleLevelUp(1);
        UpdateDisplay();
        Logment.Instance.SetPageLog(false, "角色界面", "升级按钮", UIManager.mInstance.beforePanelName);
    }

    /// <summary>
    /// Reveals the upgrade buttons one after the other (0.1s, then another 0.2s) only for an owned
    /// role that is not at its level limit, and starts the upgrade tutorial step in chapter 2 below
    /// level 3 if that tutorial is not done yet.
    /// </summary>
    private IEnumerator LevelUpCoutine()
    {
        btnLevelUp2.gameObject.SetActive(false);
        btnLevelMax.gameObject.SetActive(false);
        panelAotemanUpdate.gameObject.SetActive(true);
        if (Version.mInstance.IsApply)
        {
            points2[0].SetActive(false);
            points2[1].SetActive(false);
            points2[2].SetActive(false);
        }
        if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isHave && DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level != ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit)
        {
            yield return new WaitForSeconds(0.1f);
            btnLevelUp2.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            btnLevelMax.gameObject.SetActive(true);
            if (DataManager.Instance.savePassChapterI == 2 && DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level < 3 && !DataManager.Instance.isTeachLevelUp)
            {
                DataManager.Instance.SetStartTeach(upgrade1);
            }
        }
    }

    /// <summary>
    /// Restores the selection widgets hidden by OnClickLevelUp. The start finger hint shows only
    /// while savePassChapterI is negative.
    /// </summary>
    private void ShowSelf()
    {
        this.self.gameObject.SetActive(true);
        AnimatorShow.gameObject.SetActive(true);
        if (DataManager.Instance.savePassChapterI < 0)
        {
            DataManager.Instance.ShowFinger(tipInfoStart);
        }
    }

    public void OnClickGift()
    {
        UIManager.mInstance.OpenUI(EnumUIType.PanelGift);
    }

    public void OnClickWeapon()
    {
        Logment.Instance.SetPageLog(false, "角色界面", "武器按钮", UIManager.mInstance.beforePanelName);
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        UIManager.mInstance.CloseUI(EnumUIType.PanelSelectAoteman);
        UIManager.mInstance.OpenUI(EnumUIType.PanelWeapon);
    }

    public void OnclickHoly()
    {
        Logment.Instance.SetPageLog(false, "角色界面", "神器按钮", UIManager.mInstance.beforePanelName);
        SoundManager.self.SetEffectAC(SoundManager.self.exit);

        UIManager.mInstance.CloseUI(EnumUIType.PanelSelectAoteman);
        UIManager.mInstance.OpenUI(EnumUIType.PanelHoly);

        SelectManager.self.nowPage = 1;
        SelectManager.self.Close();
    }

    public void OnclickDraw()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        UIManager.mInstance.OpenUI(EnumUIType.PanelDraw);
    }

    public void OnclickVip()
    {
        Logment.Instance.SetPageLog(false, "角色界面", "VIP按钮", UIManager.mInstance.beforePanelName);
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        UIManager.mInstance.OpenUI(EnumUIType.PanelGift);
        // Opens the gift panel already set to the Exciting gift page.
        UIManager.mInstance.GetUIObject(EnumUIType.PanelGift).GetComponent<PanelGift>().Init((int)Gift.Exciting);
    }

    public void OnClickAchievement()
    {
        UIManager.mInstance.OpenUI(EnumUIType.PanelAchieve);
    }

    public void OnclickSkill()
    {
        Logment.Instance.SetPageLog(false, "角色界面", "技能按钮", UIManager.mInstance.beforePanelName);
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        UIManager.mInstance.CloseUI(EnumUIType.PanelSelectAoteman);
        UIManager.mInstance.OpenUI(EnumUIType.PanelSkill);
        // nowPage is set before Close, as in OnclickHoly, for the skill panel that takes over.
        SelectManager.self.nowPage = 1;
        SelectManager.self.Close();
    }

    /// <summary>
    /// 角色未购买点击按钮
    /// </summary>
    public void OnclickBuy()
    {
        UIManager.mInstance.OpenUI(EnumUIType.PanelIsBuy);
        PanelIsBuy panelIsBuy = UIManager.mInstance.GetUIObject(EnumUIType.PanelIsBuy).GetComponent<PanelIsBuy>();
        panelIsBuy.SetBuy(1, DataManager.Instance.curPlayerI, delegate
          {
              UpdateDisplay();
          }, false, PanelType.PanelSelectAoteman);
        Logment.Instance.SetPageLog(false, "角色界面", "购买按钮", UIManager.mInstance.beforePanelName);
    }

    /// <summary>
    /// Buys the max-level item through Payment. On success, the level of an owned role below its
    /// limit jumps straight to that limit.
    /// </summary>
    public void OnClickMax()
    {
        if (DataManager.Instance.savePassChapterI == 2)
        {
            DataManager.Instance.HideFinger();
        }
        System.Action resultMax = delegate
        {
            // RecordMax holds kind 1, the role index and 0 joined by underscores. For role 3 it is
            // "1_3_0".
            DataManager.Instance.RecordMax = string.Format("{0}_{1}_{2}", 1, DataManager.Instance.curPlayerI, 0);
            Payment.Instance.StartBuyItem(ItemIdEnum.YiJianManJi, delegate (PayResult payResult, int num, int payType)
            {
                if (payResult.code == PayResultCode.Success)
                {
                    SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
                    // The limit is read from the config row of the current level. Roles already at
                    // the limit still get the sound and refresh, but no change to level or save.
                    if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level < ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit)
                    {
                        DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit;
                        // This reads the config row of the new level. With a limit of 20, stageI
                        // becomes 20/5+1 = 5, in line with one stage per five levels as counted by
                        // LevelUp0.
                        DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].stageI = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit / 5 + 1;
                        DataManager.Instance.SetSaveData();
                        UIManager.mInstance.OpenUI(EnumUIType.PanelGetNew);
                        UIManager.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(1);
                    }
                    UpdateDisplay();
                }
            }, true);
        };
        // The purchase action is built as a delegate and run at once, in this call.
        resultMax();
        Logment.Instance.SetPageLog(false, "角色界面", "一键满级", UIManager.mInstance.beforePanelName);
    }


    /// <summary>
    /// 当武器或者神器有未解锁的传送
    /// </summary>
    public void OnClickWeaponHoly()
    {
        // Follows the model shown by DisplayWeaponHoly: a locked last weapon opens the weapon
        // panel on it, otherwise a locked hallow opens the hallow panel on it, otherwise the
        // weapon panel opens on the equipped weapon, which newWeaponI holds in that case.
        if (isShowNewWeapon)
        {
            Logment.Instance.SetPageLog(false, "角色界面", "武器模型", UIManager.mInstance.beforePanelName);
            UIManager.mInstance.CloseUI(EnumUIType.PanelSelectAoteman);
            UIManager.mInstance.OpenUI(EnumUIType.PanelWeapon);
            UIManager.mInstance.GetUIObject(EnumUIType.PanelWeapon).GetComponent<PanelWeapon>().OnClickChangeWeapon(newWeaponI);
        }
        else if (isShowNewHoly)
        {
            Logment.Instance.SetPageLog(false, "角色界面", "神器模型", UIManager.mInstance.beforePanelName);
            UIManager.mInstance.CloseUI(EnumUIType.PanelSelectAoteman);
            UIManager.mInstance.OpenUI(EnumUIType.PanelHoly);
            UIManager.mInstance.GetUIObject(EnumUIType.PanelHoly).GetComponent<PanelHoly>().OnClickHoly(newHolyI);
            SelectManager.self.nowPage = 1;
            SelectManager.self.Close();
        }
        else
        {
            Logment.Instance.SetPageLog(false, "角色界面", "武器模型", UIManager.mInstance.beforePanelName);
            UIManager.mInstance.CloseUI(EnumUIType.PanelSelectAoteman);
            UIManager.mInstance.OpenUI(EnumUIType.PanelWeapon);
            UIManager.mInstance.GetUIObject(EnumUIType.PanelWeapon).GetComponent<PanelWeapon>().OnClickChangeWeapon(newWeaponI);
        }
        // Refreshes the role state after the panel has already been closed. This keeps the model
        // and flags current when the panel is shown again.
        UpdateDisplay();
    }

    /// <summary>
    /// 初始化武器神器模型
    /// </summary>
    public void InitWeaponHoly(int kind, int index)
    {
        // Hides every model first, so at most one model stays visible. A kind other than 1
        // (weapon) or 2 (hallow) leaves all of them hidden.
        AllTrue(weapon, false);
        AllTrue(holy, false);
        switch (kind)
        {
            //武器
            case 1:
                DisplayWeapon(index);
                break;
            //神器
            case 2:
                DisplayHoly(index);
                break;
        }
    }

    /// <summary>
    /// 显示武器
    /// </summary>
    private void DisplayWeapon(int index)
    {
        // The weapon array is flat, grouped by role, with each group as long as the current role's
        // saveWeapons. With 4 weapons per role, role 2 with index 1 uses element 9.
        weapon[DataManager.Instance.curPlayerI * DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].saveWeapons.Length + index].SetActive(true);
    }

    /// <summary>
    /// 显示神器
    /// </summary>
    private void DisplayHoly(int index)
    {
        // Hallow models are shared by all roles and indexed directly by hallow index.
        holy[index].SetActive(true);
    }

    /// <summary>
    /// 一组对象是否全开
    /// </summary>
    private void AllTrue(GameObject[] objects, bool isAllTrue)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(isAllTrue);
        }
    }

    /// <summary>
    /// 显示武器神器模型
    /// </summary>
    private void DisplayWeaponHoly()
    {
        // Lines, effects and flags are reset first, so only the branch chosen below turns its own
        // set back on.
        objLineHoly.SetActive(false);
        objLineWeapon.SetActive(false);
        objEffectWeapon.SetActive(false);
        objEffectHoly.SetActive(false);
        isShowNewWeapon = false;
        isShowNewHoly = false;
        newWeaponI = DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].weaponI;
        // Only the last weapon slot is checked. If that one is locked, it is shown as the next
        // goal.
        if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].saveWeapons[DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].saveWeapons.Length - 1].isHave == false)
        {
            objLineWeapon.SetActive(true);
            objEffectWeapon.SetActive(true);
            InitWeaponHoly(1, DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].saveWeapons.Length - 1);
            isShowNewWeapon = true;
            newWeaponI = DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].saveWeapons.Length - 1;
        }
        //寻找下一个未解锁的神器
        if (!isShowNewWeapon)
        {
            // Searches from the highest index down, so the highest-numbered locked hallow is the
            // one shown.
            for (int i = DataManager.Instance._saveHallows.Length - 1; i >= 0; i--)
            {
                if (DataManager.Instance._saveHallows[i].isHave == false)
                {
                    objLineHoly.SetActive(true);
                    objEffectHoly.SetActive(true);
                    InitWeaponHoly(2, i);
                    isShowNewHoly = true;
                    newHolyI = i;
                    break;
                }
            }
        }
        // With nothing locked, the currently equipped weapon is shown, with the weapon line and
        // effect.
        if (!isShowNewWeapon && !isShowNewHoly)
        {
            objLineWeapon.SetActive(true);
            objEffectWeapon.SetActive(true);
            InitWeaponHoly(1, newWeaponI);
        }
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    public void UpdateDisplay()
    {
        // Shows the buy, upgrade or max group for the current role, using the level limit from the
        // config row of its current level.
        if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isHave)
        {
            buyContent.gameObject.SetActive(false);
            if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level >= ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit)
            {
                upGradeContent.gameObject.SetActive(false);
                maxContent.gameObject.SetActive(true);
            }
            else
            {
                upGradeContent.gameObject.SetActive(true);
                maxContent.gameObject.SetActive(false);
                // Level 4, 9, 14 and so on (level % 5 == 4) is an advancement paid in crystals.
                // Below level 10 other levels cost coins, and from level 10 on they cost diamonds.
                // For example, level 7 uses coins and level 12 uses diamonds.
                if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level % 5 == 4)
                {
                    gObjCoin.SetActive(false);
                    gObjCrystal.SetActive(true);
                    gObjDiamond.SetActive(false);
                    textLevelUp.text = "进 阶";
                }
                else if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level < 10)
                {
                    gObjCoin.SetActive(true);
                    gObjCrystal.SetActive(false);
                    gObjDiamond.SetActive(false);
                    textLevelUp.text = "升 级";
                }
                else
                {
                    gObjCoin.SetActive(false);
                    gObjCrystal.SetActive(false);
                    gObjDiamond.SetActive(true);
                    textLevelUp.text = "升 级";
                }
            }
        }
        else
        {
            buyContent.gameObject.SetActive(true);
            upGradeContent.gameObject.SetActive(false);
            maxContent.gameObject.SetActive(false);
        }

        // The cost texts are filled for every role, owned or not, from the config row of its
        // current level.
        Hero_Data heroData = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level];
        textCryStal.text = heroData.costCrystal.ToString();
        if (heroData.costCoin <= 0)
        {
            textCoin.text = "免费";
        }
        else
        {
            textCoin.text = heroData.costCoin.ToString();
        }
        textDiamond.text = heroData.costDaimond.ToString();



        // The old target becomes the start of the count and the role's new power becomes the
        // target. Update then counts between them, drawing the up arrow if power rose and the down
        // arrow otherwise, including no change.
        DataManager.Instance.GetPower();
        powerNumNow = powerNum;
        powerBefore = powerNum;
        powerNum = DataManager.fighterPower[DataManager.Instance.curPlayerI];
        if (powerNum > powerNumNow)
        {
            objUpPower.SetActive(true);
            objDownPower.SetActive(false);
        }
        else
        {
            objUpPower.SetActive(false);
            objDownPower.SetActive(true);
        }
        UpdatePower();
        isDisplayGrade = true;
        for (int i = 0; i < imgName.Length; i++)
        {
            imgName[i].gameObject.SetActive(DataManager.Instance.curPlayerI == i);
        }
        for (int i = 0; i < textLevel.Length; i++)
        {

            if (DataManager.Instance.curPlayerI == i)
                textLevel[i].text = string.Format("等级:{0}", DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level);
        }

        // Copies by index, so the text arrays and the string arrays are expected to be the same
        // length when the string arrays are not empty.
        for (int i = 0; i < textRelationName.Length; i++)
        {
            if (stringRelationName.Length > 0 && stringRelationName[i] != null)
            {
                textRelationName[i].text = stringRelationName[i];
            }
        }

        for (int i = 0; i < textRelationContent.Length; i++)
        {
            if (stringRelationContent.Length > 0 && stringRelationContent[i] != null)
            {
                textRelationContent[i].text = stringRelationContent[i];
            }
        }
        // Roles 0 and 2 use badge 1, and roles 1, 3 and 4 use badge 2. Other indices keep the
        // previous sprite.
        switch (DataManager.Instance.curPlayerI)
        {
            case 0:
                imgGrade.sprite = spSort[1];
                break;
            case 1:
                imgGrade.sprite = spSort[2];
                break;
            case 2:
                imgGrade.sprite = spSort[1];
                break;
            case 3:
                imgGrade.sprite = spSort[2];
                break;
            case 4:
                imgGrade.sprite = spSort[2];
                break;
        }

        // All price labels show the role's purchase price cut to whole yuan by the int cast, with
        // different label formats.
        textRMBBuy[0].text = string.Format("{0} 元", (int)Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPlayerItemId(DataManager.Instance.curPlayerI), 1, DealPayReason.BuyItem).priceInRMB);

        textRMBBuy[1].text = string.Format("{0}元 购买", (int)Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPlayerItemId(DataManager.Instance.curPlayerI), 1, DealPayReason.BuyItem).priceInRMB);
        for (int i = 0; i < kuangsongtextRMBBuy.Length; i++)
        {

            kuangsongtextRMBBuy[i].text = string.Format("{0}元", (int)Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPlayerItemId(DataManager.Instance.curPlayerI), 1, DealPayReason.BuyItem).priceInRMB);

        }


        for (int i = 0; i < points.Length; i++)
        {
            points[i].SetActive(DataManager.Instance.curPlayerI == i);
        }

        for (int i = 0; i < points2.Length; i++)
        {
            points2[i].SetActive(DataManager.Instance.curPlayerI == i);
        }

        // Refreshes the upgrade sub-panel only while it is active, and then the weapon or hallow
        // model, which uses the role state set above.
        SelectManager.self.UpdateWeapon();
        if (panelAotemanUpdate.gameObject.activeInHierarchy)
        {
            panelAotemanUpdate.UpdateDisplay();
        }
        //显示武器神器模型
        DisplayWeaponHoly();
    }

    /// <summary>
    /// 更新战力值
    /// </summary>
    private void UpdatePower()
    {
        // The shown value is clamped, not powerNumNow, so a count to a larger target still ends.
        int shownNum = powerNumNow;
        // The value is clamped to 0 through 999999 because there are only six digit images.
        if (shownNum > 999999)
        {
            shownNum = 999999;
        }
        else if (shownNum < 0)
        {
            shownNum = 0;
        }
        for (int i = 0; i < 6; i++)
        {
            imgFightNum[i].gameObject.SetActive(false);
        }
        // The digit count is floor(log10)+1, and digit i is (n / 10^i) % 10. For 1234 that gives 4
        // digits: 4, 3, 2, 1, from slot 0 up.
        for (int i = 0; i < (int)Mathf.Log10(shownNum) + 1; i++)
        {
            imgFightNum[i].gameObject.SetActive(true);
            imgFightNum[i].overrideSprite = spriteNum[(shownNum / (int)Mathf.Pow(10, i)) % 10];
        }
    }


    /// <summary>
    /// i is a retry budget. A shortfall opens a purchase popup only while i is not 0, and the coin
    /// and diamond popups retry through checkLevelUp0 with i lowered by one. Starting from 1, one
    /// popup is offered, and a retry that is still short does nothing.
    /// </summary>
    public void RoleLevelUp(int i)
    {
        ItemIdEnum currentItemID = DataManager.Instance.GetPlayerItemId(DataManager.Instance.curPlayerI);
        // Costs and the limit come from the config row of the role's current level. The delegates
        // below capture this row, so they spend the costs of the level at the time of the click.
        Hero_Data heroData = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level];

        System.Action checkLevelUp0 = () =>
         {
             i--;
             RoleLevelUp(i);
         };

        // At or above the limit nothing happens, not even the save below.
        if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level < heroData.levelLimit)
        {
            if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level % 5 == 4)
            {
                // At advancement levels, missing crystals open a popup (type 4) for the missing
                // amount. Its callback converts diamonds to crystals.
                if (Payment.Instance.GetItem(ItemIdEnum.AoTeShuiJing).Count < heroData.costCrystal)
                {
                    if (i != 0)
                    {
                        UIManager.mInstance.OpenUI(EnumUIType.PanelTanChu);
                        PanelTanChu panelTanChu = UIManager.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();

                        System.Action checkBuy = delegate
                        {
                            // Each missing crystal costs 50 diamonds. For example,
                            // 3 needed with 1 held costs 100 diamonds.
                            if (Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count >= (heroData.costCrystal - Payment.Instance.GetItem(ItemIdEnum.AoTeShuiJing).Count) * 50)
                            {
                                // Diamonds are spent before the held crystals. The diamond amount
                                // depends on the crystal count, so spending crystals first would
                                // raise the charge to the full costCrystal * 50.
                                Payment.Instance.UseItem(ItemIdEnum.ZuanShi, (heroData.costCrystal - Payment.Instance.GetItem(ItemIdEnum.AoTeShuiJing).Count) * 50, currentItemID);
                                Payment.Instance.UseItem(ItemIdEnum.AoTeShuiJing, Payment.Instance.GetItem(ItemIdEnum.AoTeShuiJing).Count, currentItemID);
                                LevelUp0(heroData, currentItemID);
                            }
                            else
                            {
                                System.Action buyCrystalsWithDiamonds = delegate
                                {
                                    if ((heroData.costCrystal - Payment.Instance.GetItem(ItemIdEnum.AoTeShuiJing).Count) * 50 <= Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count)
                                    {
                                        Payment.Instance.UseItem(ItemIdEnum.ZuanShi, (heroData.costCrystal - Payment.Instance.GetItem(ItemIdEnum.AoTeShuiJing).Count) * 50, currentItemID);
                                        Payment.Instance.UseItem(ItemIdEnum.AoTeShuiJing, Payment.Instance.GetItem(ItemIdEnum.AoTeShuiJing).Count, currentItemID);
                                        LevelUp0(heroData, currentItemID);
                                    }
                                };
                                UIManager.mInstance.OpenUI(EnumUIType.PanelTanChu);
                                PanelTanChu panel = UIManager.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
                                // With diamonds also short, a diamond purchase popup asks for the
                                // remaining gap. For example, 3 crystals needed, 1 held and 60
                                // diamonds means 100 - 60 = 40 diamonds. Its callback checks the
                                // diamonds again before spending.
                                panel.InitBuy((int)NumType.diamondBuy, (heroData.costCrystal - Payment.Instance.GetItem(ItemIdEnum.AoTeShuiJing).Count) * 50 - Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count, buyCrystalsWithDiamonds);
                            }
                        };
                        panelTanChu.InitBuy(4, heroData.costCrystal - Payment.Instance.GetItem(ItemIdEnum.AoTeShuiJing).Count, checkBuy);
                    }
                }
                else if (Payment.Instance.GetItem(ItemIdEnum.JinBi).Count < heroData.costCoin)
                {
                    if (i != 0)
                    {
                        // After the coin purchase, this callback spends coins and crystals and
                        // advances without checking again.
                        System.Action checkBuy = delegate
                        {
                            Payment.Instance.UseItem(ItemIdEnum.JinBi, heroData.costCoin, currentItemID);
                            Payment.Instance.UseItem(ItemIdEnum.AoTeShuiJing, heroData.costCrystal, currentItemID);
                            LevelUp0(heroData, currentItemID);
                        };
                        UIManager.mInstance.OpenUI(EnumUIType.PanelTanChu);
                        PanelTanChu panelTanChu = UIManager.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
                        panelTanChu.InitBuy((int)NumType.coinBuy, heroData.costCoin - Payment.Instance.GetItem(ItemIdEnum.JinBi).Count, checkBuy);
                    }
                }
                else
                {
                    // With enough crystals and coins, this branch spends the crystals and advances
                    // through LevelUp0.
                    Payment.Instance.UseItem(ItemIdEnum.AoTeShuiJing, heroData.costCrystal, currentItemID);
                    LevelUp0(heroData, currentItemID);
                }
            }
            else if (Payment.Instance.GetItem(ItemIdEnum.JinBi).Count < heroData.costCoin)
            {
                if (i != 0)
                {
                    UIManager.mInstance.OpenUI(EnumUIType.PanelTanChu);
                    PanelTanChu panelTanChu = UIManager.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
                    // At normal levels, a coin or diamond shortfall opens a purchase popup whose
                    // callback tries again through checkLevelUp0.
                    panelTanChu.InitBuy((int)NumType.coinBuy, heroData.costCoin - Payment.Instance.GetItem(ItemIdEnum.JinBi).Count, checkLevelUp0);
                }
            }
            else if (Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count < heroData.costDaimond)
            {
                if (i != 0)
                {
                    UIManager.mInstance.OpenUI(EnumUIType.PanelTanChu);
                    PanelTanChu panelTanChu = UIManager.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
                    panelTanChu.InitBuy((int)NumType.diamondBuy, heroData.costDaimond - Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count, checkLevelUp0);
                }
            }
            else
            {
                // With every currency enough, the level is raised and then coins, diamonds and
                // crystals are spent. The display then refreshes, so the count animates to the new
                // power.
                DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level += 1;
                Payment.Instance.UseItem(ItemIdEnum.JinBi, heroData.costCoin, currentItemID);
                Payment.Instance.UseItem(ItemIdEnum.ZuanShi, heroData.costDaimond, currentItemID);
                Payment.Instance.UseItem(ItemIdEnum.AoTeShuiJing, heroData.costCrystal, currentItemID);
                UIStart.instance.WaitTips(transform);
                UpdateDisplay();
                if (isUpdate)
                {
                    panelAotemanUpdate.UpdateDisplay();
                    // The sub-panel's power switch runs after 1.5s, and only if upgrade mode is
                    // still open then. The user may have left in the meantime.
                    Tool.SetCoroutine(this, () =>
                    {
                        if (isUpdate)
                        {
                            panelAotemanUpdate.SwitchPower();
                        }
                    }, 1.5f);
                }
                // Reaching level 3 during the chapter-2 tutorial marks the upgrade tutorial as
                // done, ends the teach step and points the finger at the max-level button.
                if (DataManager.Instance.savePassChapterI == 2 && DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level >= 3 && !DataManager.Instance.isTeachLevelUp)
                {
                    DataManager.Instance.isTeachLevelUp = true;
                    DataManager.Instance.SetEndTeach();

                    DataManager.Instance.ShowFinger(tipInfoMax);
                }
            }
            // Saves and recomputes power after every attempt below the limit, including attempts
            // that only opened a popup.
            DataManager.Instance.SetSaveData();
            DataManager.Instance.GetPower();
        }
    }

    /// <summary>
    /// Raises both stageI and level by one and saves before the reward panel opens. The display
    /// refreshes only when that panel calls back, so the counting power animation starts after the
    /// reward is closed.
    /// </summary>
    private void LevelUp0(Hero_Data heroData, ItemIdEnum currentItemID)
    {
        DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].stageI += 1;
        DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level += 1;
        UIManager.mInstance.OpenUI(EnumUIType.PanelGetNew);
        DataManager.Instance.SetSaveData();
        UIManager.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(1,
            delegate
            {
                UpdateDisplay();
                if (isUpdate)
                {
                    panelAotemanUpdate.UpdateDisplay();
                    Tool.SetCoroutine(this, () =>
                    {
                        if (isUpdate)
                        {
                            panelAotemanUpdate.SwitchPower();
                        }
                    }, 1.5f);
                }
            });
    }

}
