/*
 * Shows the hero selected by DataManager.Instance.curPlayerI with its portrait, name, level,
 * attack-type icon, next upgrade cost and a six-digit power readout, and handles single-step and
 * one-tap maximum upgrades. On enable it takes the hero's power from DataManager.fighterPower as
 * both target and shown value, then fills the display through UpdateDisplay after a 0.7 second
 * delay. Single upgrades go to panelSelectAoteman.RoleLevelUp. The maximum upgrade goes through a
 * Payment purchase whose success writes the save data and plays prosperity.MaxStar. When stats or
 * the shown hero change, SwitchPower sets a new power target, ChangingPower steps powerNumNow
 * toward it once per frame, and UpdatePower redraws the digits.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class PanelAotemanUpdate : MonoBehaviour
{
	/// <summary>
	/// 选择面板
	/// </summary>
	public PanelSelectAoteman panelSelectAoteman;
	/// <summary>
	/// 繁荣游戏脚本
	/// </summary>
	public Prosperity prosperity;
	/// <summary>
	/// 团队
	/// </summary>
	public Transform team;
	/// <summary>
	/// 角色提升按键
	/// </summary>
	public Button btnLevelUp;
	/// <summary>
	/// 角色一键满级按键  
	/// </summary>
	public Button btnLevelMax;
	/// <summary>
	/// 角色购买按键  2.1 扩展
	/// </summary>
	public Button btnBuy;
	/// <summary>
	/// 角色名称
	/// </summary>
	public Text textName;
	/// <summary>
	/// 角色等级
	/// </summary>
	public Text textLevel;
	/// <summary>
	/// 角色头像
	/// </summary>
	public Image imgPortrait;
	/// <summary>
	/// 角色头像资源
	/// </summary>
	public Sprite[] spPortrait;
	/// <summary>
	/// 角色攻击远程近程图片
	/// </summary>
	public Image imgSab;
	/// <summary>
	/// 角色攻击远程近程图片数组
	/// </summary>
	public Sprite[] spSab;
	/// <summary>
	/// 角色攻击远程近程图片背景
	/// </summary>
	public Image imgKuang;
	/// <summary>
	/// 角色攻击远程近程图片背景数组
	/// </summary>
	public Sprite[] spKuang;
	/// <summary>
	/// 角色提升花费
	/// </summary>
	public Transform tfAotemanUpdateCost;
	/// <summary>
	/// 宠物名称
	/// </summary>
	public Text textPetName;		
	/// <summary>
	/// 宠物详细信息
	/// </summary>
	public Text textPetContent;
	/// <summary>
	/// 更新详细信息
	/// </summary>
	public GameObject updateContent;
	/// <summary>
	/// 战力gameObject
	/// </summary>
	public GameObject gObjFight;
	/// <summary>
	/// 战力上升
	/// </summary>
	public GameObject objUpPower;
	/// <summary>
	/// 战力下降
	/// </summary>
	public GameObject objDownPower;
	/// <summary>
	/// 战力数
	/// </summary>
	public Image[] imgFightNum;
	/// <summary>
	/// 是否显示詹格描述
	/// </summary>
	bool isDisplayGrade = false;
	/// <summary>
	/// 战斗力
	/// </summary>
	int powerNum;
	/// <summary>
	/// 战斗力显示的数值
	/// </summary>
	int powerNumNow;
	// The running count, stopped when a new change starts so only one count moves the value.
	Coroutine changingPower;
	/// <summary>
	/// 战斗力未加满的数值
	/// </summary>
	int powerBefore;
	/// <summary>
	/// 保存的时间
	/// </summary>
	float saveTime = 0;
	/// <summary>
	/// 切换设置的奥特曼界面
	/// </summary>
	[System.NonSerialized]
	public static int beforeAtmI;

	/// <summary>
	/// 金币的gameObject
	/// </summary>
	public GameObject gObjCoin;
	/// <summary>
	/// 试剂的gameObject
	/// </summary>
	public GameObject gObjCrystal;
	/// <summary>
	/// 赞石的gameObject
	/// </summary>
	public GameObject gObjDiamond;
	/// <summary>
	/// 金币的文本
	/// </summary>
	public Text textCoin;
	/// <summary>
	/// 试剂的文本
	/// </summary>
	public Text textCryStal;
	/// <summary>
	/// 赞石的文本
	/// </summary>
	public Text textDiamond;
	/// <summary>
	/// 升级文本
	/// </summary>
	public Text textLevelUp;

	/// <summary>
	/// Target and shown power start equal, so opening the panel shows the current power at once
	/// with no count. The back callback added to PanelAction calls panelSelectAoteman.OnClickBack
	/// and is paired with the removal in OnDisable.
	/// </summary>
	void OnEnable()
	{		
        // DisplayProsperity keeps updateContent hidden for 0.7 seconds before the first
        // UpdateDisplay, while the power block below is shown at once.
        StartCoroutine(DisplayProsperity());
        DataManager.Instance.GetPower();
		powerNum = DataManager.fighterPower[DataManager.Instance.curPlayerI];
		powerNumNow = powerNum;
		powerBefore = powerNum;
		gObjFight.SetActive(true);
		// The power block is shown on enable and hidden again 1.7 seconds later through
		// Tool.SetCoroutine.
		Tool.SetCoroutine(this, () => { gObjFight.SetActive(false); }, 1.7f);
        // Draws the starting digits straight from powerNumNow with no animation.
        UpdatePower();
		Singleton<UIManager>.mInstance.PanelAction.Add(()=>
		{
			panelSelectAoteman.OnClickBack();
		});
        
    }

	void OnDisable()
	{
		// The Count check keeps RemoveAt from running on an empty list. The entry removed is
		// always the last one, which is the callback OnEnable pushed unless another entry was
		// added after it.
		if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
		{
			Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
		}
	}
	/// <summary>
	/// 表面繁荣
	/// </summary>
	/// <returns></returns>
	IEnumerator DisplayProsperity()
    {
        updateContent.SetActive(false);
        yield return new WaitForSeconds(0.7f);
        updateContent.SetActive(true);
        UpdateDisplay();
    }


	/// <summary>
	/// Applies the ownership rule once for the first frame: an owned hero hides Buy, and an unowned
	/// one shows only Buy. UpdateDisplay applies the same rule again on every refresh.
	/// </summary>
	void Start()
	{
		DataManager.Instance.GetPower();
		if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isHave)
			btnBuy.gameObject.SetActive(false);
		else
		{
			btnBuy.gameObject.SetActive(true);
			btnLevelUp.gameObject.SetActive(false);
			btnLevelMax.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 角色描述变更
	/// </summary>
	public void OnClickPoint()
	{
	}

	/// <summary>
	/// before change effect.
	/// </summary>

	public void OnClickBefore()
	{
		// Previous and next do the same two steps. SwitchPower animates the readout to the power
		// of whichever hero curPlayerI now names, and UpdateDisplay redraws all fields for that
		// hero.
		SwitchPower();
		UpdateDisplay();
	}

	/// <summary>
	/// after change effect.
	/// </summary>
	public void OnClickNext()
	{
		SwitchPower();
		UpdateDisplay();
	}

	/// <summary>
	/// 提升角色等级
	/// </summary>
	public void OnClickLevelUp()
	{
		// Presses within 0.7 unscaled seconds of the last accepted press are ignored. For example,
		// a press accepted at 10.0 blocks one at 10.5 but allows one at 10.8. Unscaled time keeps
		// the delay working when Time.timeScale changes.
		if (Time.unscaledTime - saveTime < 0.7f)
		{
			return;
		}
		SoundManager.self.SetPlaySpeakAC(SoundManager.self.upgrade);
		saveTime = Time.unscaledTime;
        // The flag is set on prosperity before the level-up request is passed on.
        prosperity.isInLevelUp = true;
        LevelUp(1);
	}

	/// <summary>
	/// upgrade hero.
	/// </summary>
	void LevelUp(int i)
	{
		// The count goes unchanged to RoleLevelUp. OnClickLevelUp always passes 1.
		panelSelectAoteman.RoleLevelUp(i);
	}

	/// <summary>
	/// 提升角色等级一键满级
	/// </summary>
	public void OnClickLevelMax()
	{
		
		// In chapter 2 the tutorial finger is hidden as soon as this button is pressed, before any
		// purchase runs.
		if (DataManager.Instance.savePassChapterI == 2)
		{
			DataManager.Instance.HideFinger();
		}
		System.Action action = () => {
            // RecordMax is written as "1_<hero index>_0", for example "1_3_0" for hero 3.
            DataManager.Instance.RecordMax = "1" + "_" + DataManager.Instance.curPlayerI + "_" + "0";
            // Only a Success result changes anything. Every other pay result falls through with no
            // effect on this panel.
            Payment.Instance.StartBuyItem(ItemIdEnum.YiJianManJi,(payResult,num,payType) => {

                if (payResult.code == PayResultCode.Success) //购买成功
                {
					SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
					// The limit comes from the config row for the hero's current level. The hero
					// is raised only when its level is below that limit.
					if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level < ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit)
					{
						// The old stage is kept so MaxStar can animate from it after stageI is
						// overwritten.
						int beforeStageI = DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].stageI;
						DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit;
						// The stage is computed as levelLimit / 5 + 1 with integer division, read
						// from the row for the new level. For example, a limit of 30 gives stage
						// 7, and 32 also gives 7.
						DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].stageI = (ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit / 5) + 1;
						// Saves first, then calls GetPower, so later reads of fighterPower reflect
						// the new level.
						DataManager.Instance.SetSaveData();
						DataManager.Instance.GetPower();
						Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetNew);     //打开升级界面
						// The callback handed to PanelGetNew hides both upgrade buttons, records
						// the hero index and starts the star animation.
						Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(1,
                            ()=> {
                                btnLevelUp.gameObject.SetActive(false);
                                btnLevelMax.gameObject.SetActive(false);
                                beforeAtmI = DataManager.Instance.curPlayerI;

                                StartCoroutine(prosperity.MaxStar( beforeStageI,() => {
                                    UpdateDisplay();
                                    // SwitchPower runs 1.5 seconds after MaxStar completes, and
                                    // only if the player has not switched to another hero in
                                    // between.
                                    Tool.SetCoroutine(this, () => { if(beforeAtmI == DataManager.Instance.curPlayerI)SwitchPower(); }, 1.5f);
                                }));
                            }
                        );
					}
					else
					{
						// The hero is already at its limit, so the purchase only refreshes the
						// display.
						UpdateDisplay();
					}
                }
            },true);
        };
		// The action is built and then run at once, so the purchase starts on every press.
		action();
		Logment.Instance.SetPageLog(false,"角色界面","一键满级",Singleton<UIManager>.mInstance.beforePanelName);
    }

    /// <summary>
    /// 点击显示奥特曼看板娘
    /// </summary>
    public void OnclickProsperity()
    {
        // The prosperity view and the team view are switched so only one of them is active.
        prosperity.gameObject.SetActive(true);
        team.gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击显示小队队员
    /// </summary>
    public void OnclickTeam()
    {
        prosperity.gameObject.SetActive(false);
        team.gameObject.SetActive(true);
    }

	void UpdateLevelData()
	{ 
		
	}

	/// <summary>
	/// 更新显示的内容
	/// </summary>
	public void UpdateDisplay()
	{
		// Picks the cost type and label. A level where level % 5 == 4 uses crystals with the "进 阶"
		// label, other levels below 10 use coins, and the rest use diamonds. For example, levels
		// 4, 9 and 14 use crystals, level 7 uses coins and level 12 uses diamonds.
		if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level%5 == 4)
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

		// All three cost texts are filled from the current level's config row, whichever group is
		// visible. A coin cost of 0 or less shows "免费" instead of a number.
		Hero_Data heroData = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level];
		textCryStal.text = heroData.costCrystal.ToString();
		if (heroData.costCoin <= 0)
			textCoin.text = "免费";
		else textCoin.text = heroData.costCoin.ToString();
		textDiamond.text = heroData.costDaimond.ToString();
        DataManager.Instance.GetPower();

        imgPortrait.sprite = spPortrait[DataManager.Instance.curPlayerI];		
		// Every occurrence of one fixed word is removed from the configured name before it is
		// shown.
		textName.text = string.Format("{0}", ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].name.Replace("奥特曼", string.Empty));
		textLevel.text = string.Format("等级:{0}", DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level);
		prosperity.UpdataProsperity();
		// Hero 1 and any hero index above 2 use sprite 2. Heroes 0 and 2 use sprite 1. Index 0 of
		// both arrays is never chosen here.
		if (DataManager.Instance.curPlayerI == 1 || DataManager.Instance.curPlayerI > 2)
		{
			imgSab.sprite = spSab[2];
			imgKuang.sprite = spKuang[2];
		}
		else
		{
			imgSab.sprite = spSab[1];
			imgKuang.sprite = spKuang[1];
		}

		// Owned heroes get the two upgrade buttons and unowned heroes get Buy.
		if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isHave)
		{
			btnBuy.gameObject.SetActive(false);
			btnLevelUp.gameObject.SetActive(true);
			btnLevelMax.gameObject.SetActive(true);
		}
		else
		{
			btnBuy.gameObject.SetActive(true);
			btnLevelUp.gameObject.SetActive(false);
			btnLevelMax.gameObject.SetActive(false);
		}

		// Runs after the ownership block, so a hero at its level limit loses both upgrade buttons
		// even when owned.
		if(DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level == ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit)
		{
			btnLevelUp.gameObject.SetActive (false);
			btnLevelMax.gameObject.SetActive(false);
		}
        // Weapons shown by SelectManager are refreshed last, after the hero data above has been
        // applied.
        SelectManager.self.UpdateWeapon();
    }
	/// <summary>
	/// 战力的切换
	/// </summary>
	public void SwitchPower()
	{
		// The previous target becomes the starting value, so an interrupted count jumps to its old
		// target before counting on. For example, with target 500 and a new power of 800, the
		// readout counts from 500 to 800. No count starts when the power is unchanged.
		powerNumNow = powerNum;
		powerBefore = powerNum;
		DataManager.Instance.GetPower();
		powerNum = DataManager.fighterPower[DataManager.Instance.curPlayerI];
		if (powerNum != powerNumNow)
		{
			if (changingPower != null)
			{
				StopCoroutine(changingPower);
			}
			changingPower = StartCoroutine(ChangingPower());
		}
	}

	IEnumerator ChangingPower()
	{
		// Shows the up or down arrow based on the direction of the count. ChangingPower is only
		// started when the values differ, so one of the two arrows is always chosen.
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
		gObjFight.SetActive(true);
		Tool.SetCoroutine(this, () => { gObjFight.SetActive(false); }, 1.7f);
        // The step aims to finish in about 0.7 seconds at the current frame time. For example, a
        // difference of 300 at deltaTime 0.02 spans 35 frames and gives a step of 8. Steps between
        // -2 and 2 become ±3, so a difference of 10 still moves by 3 each frame.
        int add = (int)((powerNum - powerNumNow) / (0.7f / Time.deltaTime));
        if (add <= 2 && add >= -2)
        {
            add = powerNum - powerNumNow > 0 ? 3 : -3;
        }
        while (powerNumNow != powerNum)
		{
            // A negative product means the step would pass the target, and the cast to long keeps
            // the product from overflowing int. For example, with value 798, target 800 and step
            // 3, the product is 2 × -1 < 0, so the step becomes 2 and the count ends exactly at
            // 800.
            if ((long)(powerNum - powerNumNow) * (powerNum - (add + powerNumNow)) < 0)
            {
                add = powerNum - powerNumNow;
            }
            powerNumNow += add;
            UpdatePower();
			// Advances one step per frame until the shown value equals the target.
			yield return null;
		}
	}

	/// <summary>
	/// Hides all six digit images, then shows one per decimal digit, with index 0 as the ones
	/// digit. For example, 4071 gives int(Log10) + 1 = 4 digits: 1, 7, 0, 4. Each digit picks the
	/// matching sprite from panelSelectAoteman.spriteNum.
	/// </summary>
	void UpdatePower()
	{
		// The shown value is clamped, not powerNumNow, so a count to a larger target still ends.
		int shownNum = powerNumNow;
		if (shownNum > 999999)
			shownNum = 999999;
        else if (shownNum < 0)
        {
            shownNum = 0;
        }
        for (int i = 0; i < 6; i++)
		{
			imgFightNum[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < (int)Mathf.Log10(shownNum) + 1; i++)
		{
			imgFightNum[i].gameObject.SetActive(true);
			imgFightNum[i].overrideSprite = panelSelectAoteman.spriteNum[(shownNum / (int)Mathf.Pow(10, i)) % 10];
		}
	}


}
