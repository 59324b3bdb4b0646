/*
 * Builds the level-failure screen for the current hero and chapter. Start records the play time
 * and failure state, plays the fail sound and logs the death. InitDisplay then fills the name,
 * stage stars and portrait and starts the Init coroutine, which writes the three chapter goals
 * with the player's results and reveals them one by one. Retry resets the hero's level where
 * needed and runs StartGoBackCapter, which loads the "Clear" scene behind a loading panel and
 * returns to hero selection. The strengthen button hides this panel by scale and opens the death
 * panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
public class PanelFailure : MonoBehaviour
{
	public GameObject goStrong;
	public Button btnRepeat;
	public Button btnStregth;
	public GameObject[] target;
	public Text[] textTarget;
	public Text[] textStatistics;
	public Text textName;
	public Transform[] tfStar;

	//奥特曼头像
	public Image imgProtrait;
	/// <summary>
	/// Indexed by DataManager.Instance.curPlayerI, so it needs one sprite per hero.
	/// </summary>
	public Sprite[] spProtrait;
	//矩形
	public Image imgRect;
	public Sprite[] spRect;
	/// <summary>
	/// 红点
	/// </summary>
	public GameObject objRedCoin;

	void Start()
	{
		EventTriggerListener.Get(btnRepeat.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
		EventTriggerListener.Get(btnStregth.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

		InitDisplay();
		// Play time since gameStartTm in scaled seconds, e.g. a start at 30.0 and a failure at
		// 95.5 store 65.5.
		DataManager.Instance.passGameUseTime = Time.time - DataManager.Instance.gameStartTm;
		DataManager.Instance.hadPassChapter = false;
		SoundManager.self.SetEffectAC(SoundManager.self.ef_fail);
		//记录Log
		Logment.Instance.SetDeathLog(false, DataManager.Instance.coinsGetInGame);
	}

	void OnEnable()
	{
		ShowGiftBox.self.beShowGiftBox(GiftBoxPathEnum.Path_GameFalied);
	}

	void OnButtonClick(GameObject go, object _args, params object[] _params)
	{
		if (go == btnRepeat.gameObject)
		{
			OnClickRepeat();
		}
		else if (go == btnStregth.gameObject)
		{
			OnClickStrength();
		}
	}

	public void OnClickRepeat()
	{
		LevelManger.Instance.isGameOver = true;
		SoundManager.self.SetEffectAC(SoundManager.self.exit);
		// A hero the player doesn't own is set back to level 1, and an owned hero with isShiYongX
		// set is set back to OriOuBuLevel. Otherwise the level is left as it is.
		if (!DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].isHave)
		{
			DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level = 1;
		}
		else if (SceneManager.Instance.isShiYongX)
		{
			DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level = SceneManager.Instance.OriOuBuLevel;
		}

		Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
		StartCoroutine(StartGoBackCapter());

	}

	IEnumerator StartGoBackCapter()
	{
		Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);//设置UIManager打开Loading界面

		//隐藏掉已经生成的资源和已经有的UI
		ResourcePool.Instance.SetHideAll();
		DataManager.Instance.UIPool.SetHideAll();
		// Waits until the loading panel's scene-load coroutine finishes before closing panels and
		// opening hero selection.
		yield return StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("Clear"));//等待载入回调
		//现在已经载入场景完毕了,则直接关闭
		if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading))
		{
			Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelLoading);
		}

		// No yield follows, so the remaining calls still run in this step even though this panel
		// is being closed.
		Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelFailure);
		Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
		Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSelectAoteman);
		SoundManager.self.SetPlayBgAC(SoundManager.self.bg_miracal);
	}

	public void OnClickStrength()
	{
		Logment.Instance.SetPageLog(false, "失败界面", "我要变强", Singleton<UIManager>.mInstance.beforePanelName);
		SoundManager.self.SetEffectAC(SoundManager.self.level);
		// Hides the panel by scaling it to zero instead of deactivating it, so the object stays
		// active and its coroutines keep running.
		transform.localScale = new Vector3(0, 0, 0);
		LevelManger.Instance.DeadPanelOpen();
	}

	void InitDisplay()
	{
		// The hero's display name comes from the config row for its current level, with that fixed
		// word removed wherever it appears.
		textName.text = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].name.Replace("奥特曼", string.Empty);
		// Five star slots, where child 0 is the lit state and child 1 the unlit one; with stageI
		// 3, slots 0 to 2 are lit and slots 3 to 4 unlit.
		for (int i = 0; i < 5; i++)
		{
			if (i < DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].stageI)
			{
				tfStar[i].GetChild(0).gameObject.SetActive(true);
				tfStar[i].GetChild(1).gameObject.SetActive(false);
			}
			else
			{
				tfStar[i].GetChild(0).gameObject.SetActive(false);
				tfStar[i].GetChild(1).gameObject.SetActive(true);
			}
		}

		// The targets, the strengthen hint and the retry button start hidden, and Init reveals
		// them in order.
		for (int i = 0; i < 3; i++)
		{
			target[i].SetActive(false);
		}
		btnRepeat.gameObject.SetActive(false);
		goStrong.SetActive(false);

		StartCoroutine(Init());



		imgProtrait.sprite = spProtrait[DataManager.Instance.curPlayerI];
		// Heroes with an index above 2 get rect sprite 2; the rest get sprite 1.
		if (DataManager.Instance.curPlayerI > 2)
		{
			imgRect.sprite = spRect[2];
		}
		else
		{
			imgRect.sprite = spRect[1];
		}

		UpdateDisplay();
	}

	IEnumerator Init()
	{

		for (int i = 0; i < 3; i++)
		{
			// Each of the chapter's three goals picks its own target text. Goals met only by
			// winning (boss or enemy kills, no revive, reaching the end) show a failure word, and
			// the rest show the measured value.
			switch (LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].chapterGoalType)
			{
				case ChapterGoalType.BossMutiple:
					textTarget[i].text = "击杀领主" + CountKill(LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i]);
					textStatistics[i].text = "失败";
					break;
				case ChapterGoalType.EnemyMutiple:
					textTarget[i].text = "击杀怪物" + CountKill(LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i]);
					textStatistics[i].text = "失败";
					break;
				case ChapterGoalType.EnemyWaveMutiple:
					textTarget[i].text = string.Format("击杀{0}波怪物", LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].waveMutiple);
					textStatistics[i].text = string.Format("{0}波", LevelManger.Instance.curKillEnemyWaveNum);
					break;
				case ChapterGoalType.HpHave:
					Player player;
					// Reads HP from the scene's current player when a pet is in use, otherwise
					// from Player.Instance.
					if (LevelManger.Instance.CurIsUsePet)
					{
						player = SceneManager.Instance.nowPlayer;
					}
					else
					{
						player = Player.Instance;
					}
					// hpSurplus is a fraction shown as a whole percent, so 0.5 displays as 50.
					textTarget[i].text = string.Format("血量不低于{0}%", (int)(LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].hpSurplus * 100));
					if (player.curHp >= 0)
					{
						textStatistics[i].text = string.Format("{0}%", (int)((player.curHp / player.HpBase) * 100));
					}
					else
					{
						textStatistics[i].text = string.Format("{0}%", 0);
					}
					break;
				case ChapterGoalType.NoDead:
					textTarget[i].text = string.Format("不复活情况下通关");
					textStatistics[i].text = string.Format("失败");
					break;
				case ChapterGoalType.Revive:
					textTarget[i].text = string.Format("复活次数不超过{0}", LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].reviveCount);
					textStatistics[i].text = string.Format("{0}次", LevelManger.Instance.curReviveNum);
					break;
				case ChapterGoalType.TimeLimit:
					// The limit is truncated and the used time rounded up, e.g. 12.3 seconds used
					// shows as 13.
					textTarget[i].text = string.Format("{0}秒内通关", (int)LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].limitTm);
					textStatistics[i].text = string.Format("{0}秒", Math.Ceiling(LevelManger.Instance.curLevelUsedTm));
					break;
				case ChapterGoalType.Combo:
					textTarget[i].text = string.Format("连击数达到{0}", LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].comboCount);
					textStatistics[i].text = string.Format("连击{0}", LevelManger.Instance.curPlayerMaxComboNum);
					break;
				case ChapterGoalType.EnemyKillCnt:
					textTarget[i].text = string.Format("消灭{0}只怪物", LevelManger.Instance.levelStarsInfors[DataManager.Instance.selectChapterI].levelGoals[i].enemyKillCnt);
					textStatistics[i].text = string.Format("消灭{0}只", LevelManger.Instance.curLevelEnemyKillCnt);
					break;
				case ChapterGoalType.Rechive:
					textTarget[i].text = string.Format("抵达终点");
					textStatistics[i].text = string.Format("失败");
					break;
			}
		}
		// Reveals the three goals 0.25 s apart, then the strengthen hint after another 0.1 s and
		// the retry button 0.2 s later. WaitForSeconds uses scaled time.
		for (int i = 0; i < 3; i++)
		{
			target[i].gameObject.SetActive(true);
			yield return new WaitForSeconds(0.25f);

		}
		yield return new WaitForSeconds(0.1f);
		goStrong.SetActive(true);
		yield return new WaitForSeconds(0.2f);

		btnRepeat.gameObject.SetActive(true);

	}

	/// <summary>
	/// Lists each enemy goal as its name, appending the count only when more than one is required.
	/// For example, one of A and three of B give "A B3只 ", with each part followed by a space.
	/// </summary>
	string CountKill(LevelGoal levelGoal)
	{
		string killString = string.Empty;
		for (int i = 0; i < levelGoal.enemyGoal.Length; i++)
		{
			if (levelGoal.enemyGoal[i].enemyMount == 1)
				killString += string.Format("{0} ", LevelManger.Instance.EnemyName(levelGoal.enemyGoal[i].enmeyType));
			else
				killString += string.Format("{0}{1}只 ", LevelManger.Instance.EnemyName(levelGoal.enemyGoal[i].enmeyType), levelGoal.enemyGoal[i].enemyMount);
		}
		return killString;
	}

	/// <summary>
	/// Shows the red dot while the hero's level is below the levelLimit of its current config row;
	/// the stars follow the same stageI rule as InitDisplay.
	/// </summary>
	public void UpdateDisplay()
	{
		if (DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level < ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].level].levelLimit)
		{
			objRedCoin.SetActive(true);
		}
		else
		{
			objRedCoin.SetActive(false);
		}
		for (int i = 0; i < 5; i++)
		{
			if (i < DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].stageI)
			{
				tfStar[i].GetChild(0).gameObject.SetActive(true);
				tfStar[i].GetChild(1).gameObject.SetActive(false);
			}
			else
			{
				tfStar[i].GetChild(0).gameObject.SetActive(false);
				tfStar[i].GetChild(1).gameObject.SetActive(true);
			}
		}
	}

	void OnDisable()
	{

	}

}
