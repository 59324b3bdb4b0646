/*
 * Runs the stage sweep panel. The player spends energy on one or ten sweeps, each sweep rolls the
 * stage's configured drops, and the reward rows appear in the results window. Start reads the
 * chapter's drop list and hides every item slot. OnButtonClick sets isTen and sweepTime, and
 * OnClickSweep then charges energy, calls GetItem to roll and grant drops, and calls OrderRhythm
 * to size and place the rows. For ten sweeps, Update then moves the rows panel in ten steps while
 * isMove is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSweep : MonoBehaviour
{
	public Button btnSweep, btnSweepTen;
	public Button btnBack, btnAgain, btnGiveUp;
	public Text textCurrentEnergy, firstGetText;
	public Transform sweep;			//未开始扫荡时活动窗口
	public Transform sweepSuccess;	//开始后活动窗口
	public RectTransform things;			//扫荡的物品面板（1次10次扫荡，高度不同，底部固定）
	public GameObject[] goReward;	//奖励排序
	public GameObject[] goItems;	//道具排序
	public Item[] item1, item2, item3, item4, item5;	//5个道具排序
	public float rhtthmTime;		//奖励节奏间隔
	private int sweepEnergy,sweepTime;	//扫荡关卡数
	private bool isTen;	//是否10次扫荡
	/// <summary>
	/// Drop entries split on ';'. GetItem splits each entry into five comma fields: item id, a
	/// field it does not read, min, max and chance.
	/// </summary>
	private string[] produce;
	/// <summary>
	/// State for the stepped scroll in Update: isMove enables it, moveCnt counts steps up to 10,
	/// and interValTm is the wait before the next step.
	/// </summary>
	private bool isMove;
	private float interValTm;
	private int moveCnt;
	// Use this for initialization
	void Start ()
	{
		// Returns before any button is wired when the chapter-goal panel is not open, so produce
		// is never read from config.
		if (Singleton<UIManager>.mInstance.GetUIObject (EnumUIType.PanelChapterGoal) == null)
			return;
		EventTriggerListener.Get(btnSweep.gameObject).SetEventHandle(EnumTouchEventType.OnClick,OnButtonClick);
		EventTriggerListener.Get(btnSweepTen.gameObject).SetEventHandle(EnumTouchEventType.OnClick,OnButtonClick);
		EventTriggerListener.Get(btnAgain.gameObject).SetEventHandle(EnumTouchEventType.OnClick,OnButtonClick);
		EventTriggerListener.Get(btnGiveUp.gameObject).SetEventHandle(EnumTouchEventType.OnClick,OnButtonClick);
		sweepEnergy = 1;
		sweepTime = 0;
		isTen = false;
		// A negative chapter index becomes 0. The table is then read at [index][index + 1], for
		// example [2][3] for chapter 2.
		int index = DataManager.Instance.selectChapterI > 0? DataManager.Instance.selectChapterI : 0;
		StageProduce_Data data = ConfigData.Instance ().levelProduceConfigData [index][ index + 1];
		produce = data.produces2.Split (';');
		ClearItem ();
	}
	/// <summary>
	/// Hides the first ten slots of all five item columns, so every column array needs at least ten
	/// entries.
	/// </summary>
	void ClearItem(){
		for (int i = 0; i < 10; i++) {
			item1 [i].gameObject.SetActive (false);
			item2 [i].gameObject.SetActive (false);
			item3 [i].gameObject.SetActive (false);
			item4 [i].gameObject.SetActive (false);
			item5 [i].gameObject.SetActive (false);
		}
	}
	// Update is called once per frame
	void Update () {
		textCurrentEnergy.text = string.Format ("{0}", EnargyManager.self.CurEnargy); 
		if (isMove) {
			if (interValTm <= 0) {
				moveCnt ++;
				// Step n sets Y to (63 + (n-1)) * (n-1): step 1 gives 0, step 2 gives 64 and step
				// 10 gives 648.
				Tool.SetLocalPositionY (things, (63+(moveCnt-1))*(moveCnt-1));
				interValTm = 10;
				if (moveCnt >= 10) {
					isMove = false;
					interValTm = 0;
				}
			} else
				interValTm -= Time.unscaledTime;
		}
	}
	void OnButtonClick(GameObject go,object _args,params object[] _params)
	{
		if (go == btnSweep.gameObject) {
			isTen = false;
			sweepTime = 1;
			OnClickSweep ();
		} else if (go == btnSweepTen.gameObject) {
			isTen = true;
			sweepTime = 10;
			OnClickSweep ();
		} else if (go == btnAgain.gameObject) {
			// Again repeats the last mode. After a ten-sweep click, isTen stays true and sweepTime
			// stays 10.
			if (!isTen)
				sweepTime = 1;
			OnClickSweep ();
		} else if (go == btnGiveUp.gameObject) {
			OnClickGiveUp ();
		}
	}
	public void OnClickSweep(){
		SoundManager.self.SetEffectAC (SoundManager.self.exit);
		StopAllCoroutines ();
		// From the buttons, a single sweep charges sweepEnergy once and fills row 0. Ten sweeps
		// charge sweepEnergy*10 and fill rows 0 to 9.
		if (!isTen) {
			if (EnargyManager.self.CurEnargy < sweepEnergy) {
				// If energy is short, the popup opens on its page 3 and energy, slots and windows
				// are left unchanged.
				Singleton<UIManager>.mInstance.OpenUI (EnumUIType.PanelTanChu);
				Singleton<UIManager>.mInstance.GetUIObject (EnumUIType.PanelTanChu).GetComponent<PanelTanChu> ().Init (3);
				return;
			}
			EnargyManager.self.CurEnargy -= sweepEnergy;
			ClearItem ();
			GetItem (sweepTime-1,1);
			OrderRhythm (sweepTime-1, sweepTime);
		} else {
			if (EnargyManager.self.CurEnargy < sweepEnergy*sweepTime) {
				Singleton<UIManager>.mInstance.OpenUI (EnumUIType.PanelTanChu);
				Singleton<UIManager>.mInstance.GetUIObject (EnumUIType.PanelTanChu).GetComponent<PanelTanChu> ().Init (3);
				return;
			}
			EnargyManager.self.CurEnargy -= sweepEnergy*sweepTime;		
			ClearItem ();
			GetItem (0,10);
			OrderRhythm (0, 10);
		}
		sweep.gameObject.SetActive (false);
		sweepSuccess.gameObject.SetActive (true);
	}
	/// <summary>
	/// Hides rows start to end-1 and shows them again in the same call, playing the receive sound
	/// once per row. The panel height is 136.6 per row, so end = 10 gives 1366.
	/// </summary>
	void OrderRhythm(int start,int end){
		for (int i = start; i < end; i++) {
			goReward [i].SetActive (false);
			goItems [i].SetActive (false);
		}
		things.sizeDelta = new Vector2 (524, 136.6f*end);
		if (isTen) {
			isMove = true;
			moveCnt = 0;
			interValTm = 0;
			firstGetText.text = "第一次奖励";
		} else {
			// A single sweep jumps straight to the row end-1 position. With end = 1 that is
			// (63+0)*0 = 0.
			Tool.SetLocalPositionY (things, (63 + (end - 1)) * (end - 1));
			firstGetText.text = "本次奖励";
		}
		for (int i = start; i < end; i++) {
			goReward [i].SetActive (true);
			goItems [i].SetActive (true);
			SoundManager.self.SetEffectAC (SoundManager.self.recieve);
		}
	}
	public void OnClickGiveUp(){
		SoundManager.self.SetEffectAC (SoundManager.self.exit);
		StopAllCoroutines ();
		sweep.gameObject.SetActive (false);
		sweepSuccess.gameObject.SetActive (false);
		Singleton<UIManager>.mInstance.GetUIObject (EnumUIType.PanelTanChu).GetComponent<PanelTanChu> ().Init (1);
	}
	//物品获取
	void GetItem(int index,int times){
		// Rolls drops for rows index to index+times-1. Only the first five entries are used, and
		// entry i fills column item(i+1). Entries without exactly five fields are skipped. Each
		// drop is added to the inventory and saved immediately.
		for (int t = index + times; index < t; index++) {
			for (int i = 0; i < Mathf.Min (produce.Length, 5); i++) {
				string[] fields = produce [i].Split (',');
				if (fields.Length != 5)
					continue;
				ItemIdEnum itemId = (ItemIdEnum)int.Parse (fields [0]);
				int min = int.Parse (fields [2]);
				int max = int.Parse (fields [3]);
				float chance = float.Parse (fields [4]);
				float random = UnityEngine.Random.Range (0f, 1f);
				// The entry drops when a random value in [0,1] is at most its chance, so a chance
				// of 1 always drops.
				if (random > chance)
					continue;
				// Unity's integer Random.Range excludes max, so min 2 and max 5 yields 2 to 4.
				int count = UnityEngine.Random.Range (min, max);
				if (i == 0) {
					item1 [index].gameObject.SetActive (true);
					item1 [index].SetInit (itemId, count);
				} else if (i == 1) {
					item2 [index].gameObject.SetActive (true);
					item2 [index].SetInit (itemId, count);
				} else if (i == 2) {
					item3 [index].gameObject.SetActive (true);
					item3 [index].SetInit (itemId, count);
				} else if (i == 3) {
					item4 [index].gameObject.SetActive (true);
					item4 [index].SetInit (itemId, count);
				} else if (i == 4) {
					item5 [index].gameObject.SetActive (true);
					item5 [index].SetInit (itemId, count);
				}
				Payment.Instance.AddItem (itemId,count);
				DataManager.Instance.SetSaveData ();
			}
		}
	}
}
