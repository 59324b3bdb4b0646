/*
 * Runs the level-clear screen. OnEnable updates the save data: the pet and skin flags, the
 * cleared-chapter counter and the play time. It also queues at most one gift-pack popup and, on a
 * first clear of chapter 1, a pet-unlock popup, then picks the reward list and starts InitDisplay.
 * The Init coroutine grades three goals, animates the stars and effects, rolls and grants rewards,
 * runs the queued gift action and then the pet action, and only then sets isCanClick. Until that
 * point Continue does nothing; after it, Continue restores the player level and StartGoBackCapter
 * loads the scene "Clear" and opens the selection panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LSDK;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelSuccess : MonoBehaviour
{
	public Button btnContinue;
	/// <summary>
	/// imgStar, target, imgLightStar, textTarget, textStatisticss, gObjEffectLeft and
	/// gObjEffectRight are indexed 0 to 2, one per goal, so each needs at least three entries.
	/// </summary>
	public Image[] imgStar;
	public GameObject[] target;
	public Image[] imgLightStar;
	public Text[] textTarget;
	public Text[] textStatisticss;
	public Sprite[] spNum;
	public GameObject gObjGet;
	/// <summary>
	/// Reward slots: slot i shows produce entry i, and at most five slots are filled.
	/// </summary>
	public Item[] Item;



	/// <summary>
	/// Reward entries from the config, split on ';'. Each entry must hold five comma-separated
	/// fields: item id, a field that is not read, min, max and chance.
	/// </summary>
	string[] produce;

	/// <summary>
	/// True when the cleared chapter is the one right after the last saved clear. It selects
	/// produces over produces2.
	/// </summary>
	bool isFirstTime;

	/// <summary>
	/// Built in OnEnable and run near the end of Init. It is null when no gift pack applies.
	/// </summary>
	System.Action giftAction;
	System.Action petUnlockAction;

	public GameObject[] gObjEffectLeft;
	public GameObject[] gObjEffectRight;


	void OnEnable()
	{
        isShowGift = false;
		isCanClick = false;
		//第一次通关第一关，自动解锁奥特曼
		if (DataManager.Instance.savePassChapterI == DataManager.Instance.selectChapterI - 1 && DataManager.Instance.savePassChapterI == 0
			&& DataManager.Instance._savePets[0].petLevel <= 1) {
			DataManager.Instance._savePets[0].petLevel = 1;
		}
		//战士皮肤在使用过程中被礼包赠送，需更新使用状态
		if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isHave && !DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isUse)
        {
			DataManager.Instance._savePlayers [DataManager.Instance.curPlayerI].isUse = true;
			DataManager.Instance.SetSaveData ();
		}

		//通关体验关，如果没有购买全角色礼包，弹全角色礼包
		if (DataManager.Instance.selectChapterI == 0 && DataManager.Instance.savePassChapterI == -1
			&& !DataManager.Instance.isBuyQuanJueSeLiBao && DataManager.Instance.isOneRoleGift)
        {
			// Chapter 0 counts as a first clear while savePassChapterI is still -1, before the
			// increment further down.
			giftAction = delegate() {
				Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGift);
				Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGift).GetComponent<PanelGift>().Init(5);
			};
            isShowGift = true;
		}
        else if (DataManager.Instance.selectChapterI == 1
			&& DataManager.Instance.savePassChapterI == 0
			&& DataManager.Instance.isTwoPetGift
			&& !DataManager.Instance.isBuyAllPet())
        {
			giftAction = delegate() {
				Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGift);
				Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGift).GetComponent<PanelGift>().Init(3);
			};
            isShowGift = true;
		}
        else if (DataManager.Instance.selectChapterI == 3 && DataManager.Instance.savePassChapterI == 2
			&& !DataManager.Instance.isBuyQuanJueSeLiBao && DataManager.Instance.isFourRoleGift)
        {
			giftAction = delegate() {
				Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGift);
				Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGift).GetComponent<PanelGift>().Init(5);
			};
            isShowGift = true;
		}
        else if (DataManager.Instance.selectChapterI == 4
            && DataManager.Instance.savePassChapterI == 3
			&& DataManager.Instance.isTwoPetGift
			&& !DataManager.Instance.isBuyAllPet())
        {
			giftAction = delegate() {
				Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGift);
				Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGift).GetComponent<PanelGift>().Init(3);
			};
            isShowGift = true;
		}
        else
        {
            // The fields outlive each enable, so without this reset an earlier clear's giftAction
            // would run again.
            isShowGift = false;
			giftAction = null;
		}


		// This must run before savePassChapterI is incremented below. After the increment the two
		// values are equal and no clear would count as first.
		if (DataManager.Instance.savePassChapterI == DataManager.Instance.selectChapterI - 1)
        {
			isFirstTime = true;
            // A value of 0 before the increment means chapter 1 is being cleared for the first
            // time.
            if (DataManager.Instance.savePassChapterI == 0 && !DataManager.Instance._savePets[0].isHave)
            {
                DataManager.Instance.curPetI = 0;
				petUnlockAction = delegate() {
					// Ownership is checked again when the action runs, so a call after the pet is
					// owned does nothing.
					if (!DataManager.Instance._savePets[0].isHave) {
						DataManager.Instance._savePets[0].isHave = true;
						if (DataManager.Instance._savePets[0].petLevel <= 1)
                        {
                            DataManager.Instance._savePets[0].petLevel = 1;
						}
						DataManager.Instance._savePets[0].petStageI = 1;
                        DataManager.Instance.SetSaveData();

                        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetNew);
                        // The callback shows the success gift box only when no gift pack was
                        // queued. This is the same rule Init applies when there is no pet unlock.
                        Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(2,()=> 
                        {
                            if (!isShowGift)
                            {
								ShowGiftBox.self.beShowGiftBox(GiftBoxPathEnum.Path_GameSuccess);
						    }
                        }, 1);
					}
				};
			}
		}
        else
        {
			isFirstTime = false;
		}
		DataManager.Instance.hadPassChapter = true;
		//第一次通关
		if (DataManager.Instance.savePassChapterI + 1 == DataManager.Instance.selectChapterI && DataManager.Instance.savePassChapterI < 29)
        {
            // The counter increments only while it is below 29, so this line never takes it past
            // 29.
            DataManager.Instance.savePassChapterI++;
		}

		EventTriggerListener.Get(btnContinue.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
		// The reward row is looked up by selectChapterI and then selectChapterI + 1. First clears
		// draw from produces, repeat clears from produces2.
		StageProduce_Data produceData = ConfigData.Instance().levelProduceConfigData[DataManager.Instance.selectChapterI][DataManager.Instance.selectChapterI + 1];
		if (isFirstTime) {
			produce = produceData.produces.Split(';');
		} else {
			produce = produceData.produces2.Split(';');
		}
		//通关耗时
		DataManager.Instance.passGameUseTime = Time.time - DataManager.Instance.gameStartTm;
		DataManager.Instance.SetSaveData();
		// This has to come after produce is set, because the Init coroutine it starts reads
		// produce.
		InitDisplay();

		//播放奥特曼胜利动作
		Player.Instance.SetAnimation(PlayerStateType.Win);

		//播放胜利音效
		SoundManager.self.SetEffectAC(SoundManager.self.ef_win);
	}

	void OnButtonClick(GameObject go, object _args, params object[] _params)
	{
		if (go == btnContinue.gameObject) {
			OnClickContinue();
		}
	}

	/// <summary>
	/// isCanClick stays false from OnEnable until Init finishes. isShowGift records whether a gift
	/// pack was queued and, when true, keeps the success gift box from showing.
	/// </summary>
	bool isCanClick;
    bool isShowGift;

	public void OnClickContinue()
	{
		if (!isCanClick)
			return;
		//不再死亡
		LevelManger.Instance.isGameOver = true;
		// An unowned player is reset to level 1. An owned one is set to SceneManager.OriOuBuLevel
		// only when isShiYongX is set; otherwise its level is kept.
		if (!DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isHave)
        {
			DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level = 1;
		}
        else if (SceneManager.Instance.isShiYongX)
        {
			DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level = SceneManager.Instance.OriOuBuLevel;
		}
		SoundManager.self.SetEffectAC(SoundManager.self.exit);
		Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
		StartCoroutine(StartGoBackCapter());
		Player.Instance.SetWinCameraHide();
	}

	IEnumerator StartGoBackCapter()
	{
		Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        ResourcePool.Instance.SetHideAll();
        DataManager.Instance.UIPool.SetHideAll();
		// Waits until the loading panel's StartLoadScene("Clear") coroutine finishes before any
		// panel is closed.
		yield return StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("Clear"));
		//兼容回主界面进程中处于死亡状态的情况
		if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading)) {
			Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelLoading);
		}
		Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
		// No yield follows, so the music and PanelSelectAoteman lines still run in this same step
		// after this panel closes.
		Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelSuccess);

		SoundManager.self.SetPlayBgAC(SoundManager.self.bg_miracal);
		Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSelectAoteman);
	}

	/// <summary>
	/// Hides every goal row, star, effect, reward slot, gObjGet and the continue button, so that
	/// Init can reveal them one by one.
	/// </summary>
	void InitDisplay()
	{
		for (int i = 0; i < 3; i++) {
			imgStar[i].gameObject.SetActive(false);
			target[i].gameObject.SetActive(false);
			gObjGet.SetActive(false);
			btnContinue.gameObject.SetActive(false);
            gObjEffectLeft[i].SetActive(false);
            gObjEffectRight[i].SetActive(false);
        }
		foreach (Item item in Item) {
			item.gameObject.SetActive(false);
		}
		StartCoroutine(Init());
	}

	IEnumerator Init()
	{
		// Counts the goals passed, from 0 to 3; each successful case adds one.
		int starAchieve = 0;
		for (int i = 0; i < 3; i++) {
			// Each of the chapter's three goals is graded by its type. A type with no case adds no
			// star and leaves that row's texts unchanged. A pass also turns the statistic text
			// white, while a fail leaves its color as it was.
			switch (LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].chapterGoalType) {
				case ChapterGoalType.BossMutiple:
					{
						if (LevelManger.Instance.CheckEnemyTypeKill(LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i])) {
							imgLightStar[i].gameObject.SetActive(true);
							textStatisticss[i].text = "成功";
							textStatisticss[i].color = Color.white;
							starAchieve++;
						} else {
							imgLightStar[i].gameObject.SetActive(false);
							textStatisticss[i].text = "失败";
						}
						// The goal text is the label followed by CountKill's list of target names
						// and counts.
						textTarget[i].text = "击杀领主" + CountKill(LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i]);
					}
					break;
				case ChapterGoalType.EnemyMutiple:
					{
						if (LevelManger.Instance.CheckEnemyTypeKill(LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i])) {
							imgLightStar[i].gameObject.SetActive(true);
							textStatisticss[i].text = "成功";
							textStatisticss[i].color = Color.white;
							starAchieve++;
						} else {
							imgLightStar[i].gameObject.SetActive(false);
							textStatisticss[i].text = "失败";
						}
						textTarget[i].text = "击杀怪物" + CountKill(LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i]);
					}
					break;
				case ChapterGoalType.EnemyWaveMutiple:
					{
						// Both branches show the count of waves killed; for example, 3 waves
						// against a goal of 4 shows "3波" with the star unlit.
						if (LevelManger.Instance.curKillEnemyWaveNum >= LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].waveMutiple) {
							imgLightStar[i].gameObject.SetActive(true);
							textStatisticss[i].text = string.Format("{0}波", LevelManger.Instance.curKillEnemyWaveNum);
							textStatisticss[i].color = Color.white;
							starAchieve++;
						} else {
							imgLightStar[i].gameObject.SetActive(false);
							textStatisticss[i].text = string.Format("{0}波", LevelManger.Instance.curKillEnemyWaveNum);
						}
						textTarget[i].text = string.Format("击杀{0}波怪物", LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].waveMutiple);
					}
					break;
				case ChapterGoalType.HpHave:
					{
						Player tDataPlayer;
						// HP is read from SceneManager.nowPlayer while a pet is in use, otherwise
						// from Player.Instance.
						if (LevelManger.Instance.CurIsUsePet) {
							tDataPlayer = SceneManager.Instance.nowPlayer;
						} else {
							tDataPlayer = Player.Instance;
						}

						// hpSurplus is a fraction: 0.5 is shown as "血量不低于50%". The statistic shows
						// the player's own percentage, truncated to an int.
						if (tDataPlayer.curHp / tDataPlayer.HpBase >= LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].hpSurplus) {
							imgLightStar[i].gameObject.SetActive(true);
							textStatisticss[i].text = string.Format("{0}%", (int)(tDataPlayer.curHp / tDataPlayer.HpBase * 100f));
							textStatisticss[i].color = Color.white;
							starAchieve++;
						} else {
							imgLightStar[i].gameObject.SetActive(false);
							textStatisticss[i].text = string.Format("{0}%", (int)(tDataPlayer.curHp / tDataPlayer.HpBase * 100f));
						}


						textTarget[i].text = string.Format("血量不低于{0}%", (int)(LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].hpSurplus * 100));
					}
					break;
				case ChapterGoalType.NoDead:
					{
						// Passes only when there were no revives.
						if (LevelManger.Instance.curReviveNum <= 0) {
							imgLightStar[i].gameObject.SetActive(true);
							textStatisticss[i].text = "成功";
							textStatisticss[i].color = Color.white;
							starAchieve++;
						} else {
							imgLightStar[i].gameObject.SetActive(false);
							textStatisticss[i].text = "失败";
						}
						textTarget[i].text = string.Format("不复活情况下通关");
					}
					break;
				case ChapterGoalType.Revive:
					{
						// Passes with at most reviveCount revives: with reviveCount 2, two revives
						// pass and three fail.
						if (LevelManger.Instance.curReviveNum <= LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].reviveCount) {
							imgLightStar[i].gameObject.SetActive(true);
							textStatisticss[i].text = string.Format("{0}次", LevelManger.Instance.curReviveNum);
							textStatisticss[i].color = Color.white;
							starAchieve++;
						} else {
							imgLightStar[i].gameObject.SetActive(false);
							textStatisticss[i].text = string.Format("{0}次", LevelManger.Instance.curReviveNum);
						}
						textTarget[i].text = string.Format("复活次数不超过{0}", LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].reviveCount);
					}
					break;
				case ChapterGoalType.TimeLimit:
					{
						// The check uses the raw time but the display rounds up. With limitTm 60,
						// 59.4 s passes and shows "60秒", while 60.2 s fails and shows "61秒".
						if (LevelManger.Instance.curLevelUsedTm <= LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].limitTm) {
							imgLightStar[i].gameObject.SetActive(true);
							textStatisticss[i].text = string.Format("{0}秒", (int)(System.Math.Ceiling(LevelManger.Instance.curLevelUsedTm)));
							textStatisticss[i].color = Color.white;
							starAchieve++;
						} else {
							imgLightStar[i].gameObject.SetActive(false);
							textStatisticss[i].text = string.Format("{0}秒", (int)(System.Math.Ceiling(LevelManger.Instance.curLevelUsedTm)));
						}
						textTarget[i].text = string.Format("{0}秒内通关", (int)LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].limitTm);
					}
					break;
				case ChapterGoalType.Combo:
					{
						// Compares the highest combo reached during the level with comboCount.
						if (LevelManger.Instance.curPlayerMaxComboNum >= LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].comboCount) {
							imgLightStar[i].gameObject.SetActive(true);
							textStatisticss[i].text = string.Format("连击{0}", LevelManger.Instance.curPlayerMaxComboNum);
							textStatisticss[i].color = Color.white;
							starAchieve++;
						} else {
							imgLightStar[i].gameObject.SetActive(false);
							textStatisticss[i].text = string.Format("连击{0}", LevelManger.Instance.curPlayerMaxComboNum);
						}
						textTarget[i].text = string.Format("连击数达到{0}", LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].comboCount);
					}
					break;
				//消灭n数量怪物
				case ChapterGoalType.EnemyKillCnt:
					{
						if (LevelManger.Instance.curLevelEnemyKillCnt >= LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].enemyKillCnt) {
							imgLightStar[i].gameObject.SetActive(true);
							textStatisticss[i].text = string.Format("成功");
							textStatisticss[i].color = Color.white;
							starAchieve++;
						} else {
							imgLightStar[i].gameObject.SetActive(false);
							textStatisticss[i].text = string.Format("失败");
						}
						textTarget[i].text = string.Format("消灭{0}只怪物", LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].enemyKillCnt);
					}
					break;
				//传送门抵达终点
				case ChapterGoalType.Rechive:
					{
						// Reaching this screen fulfils this goal, so its star is always awarded.
						imgLightStar[i].gameObject.SetActive(true);
						textStatisticss[i].text = string.Format("成功");
						textStatisticss[i].color = Color.white;
						textTarget[i].text = string.Format("抵达终点");
						starAchieve++;
					}
					break;
			}
		}
		// The chapter keeps its best star count (the chapter stars, the sweep and the planet chest read it).
		DataManager.Instance.chapterStars[DataManager.Instance.selectChapterI] = Mathf.Max(DataManager.Instance.chapterStars[DataManager.Instance.selectChapterI], starAchieve);
		DataManager.Instance.SetSaveData();
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < 3; i++)
        {
            // Stars light in order and stop at starAchieve. With 2 passes, stars 0 and 1 appear
            // 0.2 s apart; with 0 passes, none appear. Which goals passed does not matter, only
            // how many.
            if(starAchieve == i)
            {
                break;
            }
            imgStar[i].gameObject.SetActive(true);
            SoundManager.self.SetEffectAC(SoundManager.self.ef_star);
            yield return new WaitForSeconds(0.2f);
        }
        // Each step shows the left effect for 0.25s, then swaps it for the right one and starts
        // the next left one. From i == 1 onward, the previous right effect is hidden.
        for (int i = 0; i < 3; i++)
        {
            gObjEffectLeft[i].SetActive(true);

            if(i > 0)
            {
                gObjEffectRight[i - 1].SetActive(false);
            }
            
            yield return new WaitForSeconds(0.25f);
            gObjEffectLeft[i].SetActive(false);
            gObjEffectRight[i].SetActive(true);
            if(i < 2)
            {
                gObjEffectLeft[i + 1].SetActive(true);
            }
            // Each goal row appears as its effect step ends.
            target[i].SetActive(true);
        }
		yield return new WaitForSeconds(0.1f);
		gObjGet.SetActive(true);

		// At most five entries are read, one per Item slot. A slot stays hidden when its entry is
		// malformed or its roll fails, so later items keep their own slot index.
		for (int i = 0; i < Mathf.Min(produce.Length, 5); i++) {
			string[] produceData = produce[i].Split(',');
			// An entry needs exactly five comma-separated fields; field 1 is never read.
			if (produceData.Length != 5) {
				continue;
			}
			ItemIdEnum itemId = (ItemIdEnum)int.Parse(produceData[0]);
			int minNum = int.Parse(produceData[2]);
			int maxNum = int.Parse(produceData[3]);
			float persent = float.Parse(produceData[4]);
			// The item drops when the roll is at or below persent, so 0.3 gives about a 30% chance
			// and 1 always drops.
			float p = UnityEngine.Random.Range(0f, 1f);
			if (p > persent) {
				continue;
			}
			yield return new WaitForSeconds(0.15f);
			Item[i].gameObject.SetActive(true);
			// The int overload of Random.Range excludes maxNum. Min 2 and max 5 give 2, 3 or 4,
			// and equal bounds give that value.
			int num = UnityEngine.Random.Range(minNum, maxNum);
			Item[i].SetInit(itemId, num);
			// Each item is granted and saved as soon as it appears.
			Payment.Instance.AddItem(itemId, num);
			DataManager.Instance.SetSaveData();

		}
		Logment.Instance.SetDeathLog(true, DataManager.Instance.coinsGetInGame);

        yield return new WaitForSeconds(0.2f);
        // The button shows before the popups run, but clicks stay ignored until isCanClick is set.
        btnContinue.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		// The gift pack (giftAction) opens before the companion unlock (petUnlockAction).
		if (giftAction != null) {
			giftAction();
		}

		yield return new WaitForSeconds(0.1f);
		// When a pet unlock is queued, its PanelGetNew callback decides on the gift box; otherwise
		// the gift box shows here unless a gift pack was queued.
		if (petUnlockAction != null) {
			petUnlockAction();
		}
        else if(!isShowGift)
        {
            ShowGiftBox.self.beShowGiftBox(GiftBoxPathEnum.Path_GameSuccess);
        }

		isCanClick = true;

	}

	/// <summary>
	/// Builds the target list. A count of 1 gives only the name, and other counts add the number
	/// and "只". Each entry ends with a space, so counts 1 and 3 give "A B3只 ", and an empty
	/// enemyGoal gives an empty string.
	/// </summary>
	string CountKill(LevelGoal levelGoal)
	{
		string killString = string.Empty;
		for (int i = 0; i < levelGoal.enemyGoal.Length; i++) {
			//击杀领主时，后面判断，怪物：mount为2
			if (levelGoal.enemyGoal[i].enemyMount == 1) {
				killString += string.Format("{0} ", LevelManger.Instance.EnemyName(levelGoal.enemyGoal[i].enmeyType));
			} else {
				killString += string.Format("{0}{1}只 ", LevelManger.Instance.EnemyName(levelGoal.enemyGoal[i].enmeyType), levelGoal.enemyGoal[i].enemyMount);
			}
		}

		return killString;
	}

}
