/*
 * A modal popup with several pages, chosen by Init, that also handles buying energy or a missing
 * currency. Start pauses time. OnEnable pushes a close callback onto the UI manager's PanelAction
 * list and OnDisable pops it; ClosePanel unpauses and closes. InitBuy fills page 4 with text and
 * two callbacks: action runs after a successful payment or directly for non-payment kinds, and
 * endAction runs after closing. OnClickBuy then starts a payment, opens the shop, or runs those
 * callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PanelTanChu : MonoBehaviour
{

	public GameObject[] gObjPopUp;//0开始关 1暂停关 2战斗胜败 3tili 4godsutoufang 5碎片/奥特水晶不足
	public Button btnBack;
	//通用点击
	public Button btnBuyEnergy;
	public Text textEnergyTime;
	//chapter
	public Text textTitle, textContent;
	public Button btnBuyCoin;
	private int pageKind;
	private int buyKind; 	//0.购买体力, 1.购买星之尘, 2.购买金币, 3.购买钻石,4.购买奥特水晶
	private ItemIdEnum ItemId;
	public Text textBtnBuy;	//弹窗中点击购买字体
	public GameObject objAdd; 	//体力溢出显示
	private Action action;//记录购买操作
	private Action endAction;//记录购买操作
	// Use this for initialization
	void Start ()
	{
		EventTriggerListener.Get (btnBuyEnergy.gameObject).SetEventHandle (EnumTouchEventType.OnClick, OnButtonClick);
		EventTriggerListener.Get (btnBack.gameObject).SetEventHandle (EnumTouchEventType.OnClick, OnButtonClick);
		EventTriggerListener.Get (btnBuyCoin.gameObject).SetEventHandle (EnumTouchEventType.OnClick, OnButtonClick);
		textEnergyTime.text = EnargyManager.self.getSubTime ();
		TimeScale.SetPause (true);
	}
	public GameObject goumai15yuan;
	void OnEnable ()
	{
		// OnDisable pops the last entry, so pushes and pops pair up when popups close in the
		// reverse of their opening order.
		Singleton<UIManager>.mInstance.PanelAction.Add (delegate {	
			OnClickBack ();
		});
	}

	void OnDisable ()
	{
		if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1) {	
			Singleton<UIManager>.mInstance.PanelAction.RemoveAt (Singleton<UIManager>.mInstance.PanelAction.Count - 1);	
		}
	}

	// Update is called once per frame
	void Update ()
	{
		textEnergyTime.text = EnargyManager.self.getSubTime ();
		// The overflow marker shows only while energy is below MAX_NUM.
		if (EnargyManager.self.CurEnargy >= EnargyManager.self.MAX_NUM) {
			objAdd.SetActive (false);
		} else {
			objAdd.SetActive (true);
		}
	}

	void OnButtonClick (GameObject go, object _args, params object[] _params)
	{
		if (go == btnBuyEnergy.gameObject) {
			OnClickBuyEnergy ();
		} else if (go == btnBack.gameObject) {
			OnClickBack ();
		} else if (go == btnBuyCoin.gameObject) {
			OnClickBuy ();
		}
	}

	/// <summary>
	/// 购买体力.
	/// </summary>
	public void OnClickBuyEnergy ()
	{
		// Exchanges 100 diamonds for 20 energy, saves, and schedules OnClickBack through
		// Tool.SetCoroutine. With fewer than 100, the popup becomes a diamond offer for the
		// shortfall; for example, holding 30 asks for 70.
		if (Payment.Instance.GetItem (ItemIdEnum.ZuanShi).Count >= 100) {
			Payment.Instance.UseItem (ItemIdEnum.ZuanShi, 100, ItemIdEnum.TiLi);
			EnargyManager.self.AddEnargy (20);
			DataManager.Instance.SetSaveData ();
			Tool.SetCoroutine (this, OnClickBack, 0.2f, true);
		} else {
			Action _action = delegate {
				InitBuy ((int)NumType.diamondBuy, 100 - Payment.Instance.GetItem (ItemIdEnum.ZuanShi).Count, () => {
					// Checks the balance again, since the purchase may still leave less than 100.
					if (Payment.Instance.GetItem (ItemIdEnum.ZuanShi).Count >= 100) {
						Payment.Instance.UseItem (ItemIdEnum.ZuanShi, 100, ItemIdEnum.TiLi);
						EnargyManager.self.AddEnargy (20);
						DataManager.Instance.SetSaveData ();
						Tool.SetCoroutine (this, OnClickBack, 0.2f, true);
					}
				});
			};
			_action ();
		}
	}


	/// <summary>
	/// 购买.
	/// </summary>
	public void OnClickBuy ()
	{
		// Coin and diamond kinds pay for the ItemId chosen by InitBuy and run action on success.
		// On the LChannelID.IsCU channel, or in the Windows editor with isCUChannel, they instead
		// close and open the shop on tab 0 for coins or tab 1 for diamonds.
		if (buyKind == (int)NumType.coinBuy || buyKind == (int)NumType.diamondBuy) {
			if (LChannelID.IsCU || (Application.platform == RuntimePlatform.WindowsEditor && InitSet.instance.isCUChannel)) {
				OnClickBack ();
				Singleton<UIManager>.mInstance.OpenUI (EnumUIType.PanelShop);
				Singleton<UIManager>.mInstance.GetUIObject (EnumUIType.PanelShop).GetComponent<PanelShop> ().OnClickMenu (buyKind==(int)NumType.coinBuy?0:1);
				Singleton<UIManager>.mInstance.GetUIObject (EnumUIType.PanelShop).GetComponent<PanelShop> ().SetTime (true);
				return;
			}
			Payment.Instance.StartBuyItem (ItemId, (payResult, num, payType) =>	{
				// Closes before the result is checked, so the popup is gone whether or not the
				// payment succeeded.
				OnClickBack ();
						if (payResult.code == PayResultCode.Success) {
							if (action != null)
								action ();
						}
					}, true);
		} else {
			// Non-payment kinds run action, close, then run endAction.
			if (action != null)
				action ();
			OnClickBack ();
			if (endAction != null)
				endAction ();
		}
	}

	/// <summary>
	/// 退出弹窗
	/// </summary>
	public void OnClickBack ()
	{
		SoundManager.self.SetEffectAC (SoundManager.self.exit);
		ClosePanel ();
	}

	/// <summary>
	/// 关闭弹窗
	/// </summary>
	public void ClosePanel ()
	{
		TimeScale.SetPause (false);
		Singleton<UIManager>.mInstance.CloseUI (EnumUIType.PanelTanChu);
	}

	//0开始关 1暂停关 2战斗胜败 3tili 4godsutoufang 5碎片/奥特水晶不足
	public void Init (int pageKind)
	{
		// pageKind is 1-based: Init(3) activates gObjPopUp[2]. The buy label and the one-key
		// button are reset on every call.
		this.pageKind = pageKind;
		foreach (var item in gObjPopUp) {
			item.SetActive (false);
		}
		gObjPopUp [pageKind - 1].SetActive (true);
		textBtnBuy.text = "购买";
		goumai15yuan.SetActive (false);
	}

	/// <summary>
	/// 购买窗口初始化
	/// </summary>
	public void InitBuy (int buyKind, int num, Action action,params object[] _params)
	{
		// Shows page 4 and sets text and callbacks by buyKind. For kinds 1, 4 and 6 the caller's
		// callback becomes endAction; for kinds 2, 3 and 5 it is wrapped inside this.action after
		// the items are granted. Kinds 1, 4 and 6 do not assign this.action, so it keeps whatever
		// an earlier call stored.
		Init (4);
		this.buyKind = buyKind;
		endAction = null;
		switch (buyKind) {
		case 1:
			textTitle.text = "星之尘不足";
			textContent.text = string.Format ("星之尘不足，是否花费<color='orange'>{0}</color>钻石升级？", num);
			endAction = action;
			break;
		case 2:
			textTitle.text = "金币不足";
			textContent.text = "金币不足，是否花费10元购买65000金币？";
			ItemId = ItemIdEnum.JinBi50000;
			this.action = () => {
				Payment.Instance.AddItem(ItemIdEnum.JinBi, 65000);
				DataManager.Instance.SetSaveData ();
				if (action != null)
					action ();
			};
			break;
		case 3:
			textTitle.text = "钻石不足";
			// A shortfall of up to 165 offers the 165-diamond pack and anything larger offers the
			// 715 pack; for example, 70 picks the smaller one.
			if (num <= 165) {
				textContent.text = "钻石不足，是否花费6元购买165钻石？";
				ItemId = ItemIdEnum.ZuanShi288;
				this.action = () => {
					Payment.Instance.AddItem(ItemIdEnum.ZuanShi, 165);
					DataManager.Instance.SetSaveData ();
					if (action != null)
						action ();
				};
			} else {
				textContent.text = "钻石不足，是否花费20元购买715钻石？";
				ItemId = ItemIdEnum.ZuanShi888;
				this.action = () => {
					Payment.Instance.AddItem(ItemIdEnum.ZuanShi, 715);
					DataManager.Instance.SetSaveData ();
					if (action != null)
						action ();
				};
			}
			break;
		case 4:
			textTitle.text = "奥特水晶不足";
			// Crystals are shown at 50 diamonds each, so num = 3 shows 150.
			textContent.text = string.Format ("奥特水晶不足，是否花费<color='orange'>{0}</color>钻石购买<color='orange'>{1}</color>奥特水晶？", (num * 50), num);
			endAction = action;
			break;
		case 5:
			// Kind 5 needs a TempUse as the first extra argument; otherwise it logs and returns
			// with page 4 already shown.
			if (_params.Length == 0 || !(_params[0] is TempUse)) {
				Debug.Log ("参数错误");
				return;
			}

			ItemIdEnum fragmentItemId = (_params [0] as TempUse).itemIdEnum;
			// With no fragments of this item and the pet at curSelect already owned, the popup
			// offers the one-key max-level purchase. Its action calls OnClickLevelMax on
			// PanelPetUpdate2 when the game state is Failed, and on the pet-select panel's update
			// panel otherwise.
			if (Payment.Instance.GetItem (fragmentItemId).Count <= 0 && DataManager.Instance._savePets[(_params [0] as TempUse).curSelect].isHave)
			{
				
				textTitle.text = "碎片不足";
				textContent.text = string.Format ("碎片不足，是否购买一键满级？");
				goumai15yuan.SetActive (true);
				textBtnBuy.text = "一键满级";
				ItemId = ItemIdEnum.YiJianManJi;
				if (GameManager.Instance.gamestate == GameState.Failed)
				{
					this.action = () => {
						GameObject panelPetUpdate = Singleton<UIManager>.mInstance.GetUIObject (EnumUIType.PanelPetUpdate2);
						panelPetUpdate.GetComponent<PanelPetUpdate2>().OnClickLevelMax();

					};
				}
				else
				{
					this.action = () => {
						GameObject panelSelectPet = Singleton<UIManager>.mInstance.GetUIObject (EnumUIType.PanelSelectPet);
						panelSelectPet.GetComponent<PanelSelectPet>().panelPetUpdate.OnClickLevelMax();

					};
				}


			}
			else if (Payment.Instance.GetItem (ItemIdEnum.AoTeShuiJing).Count < num)
			{
				// With fewer crystals than num, the page is informational only and action is
				// cleared.
				textTitle.text = "碎片不足";
				textContent.text = string.Format ("碎片不足,碎片可在关卡中获得,也可直接购买此宠物");
				this.action = null;
				textBtnBuy.text = "确认";
			}
			else
			{
				textTitle.text = "碎片不足";
				textContent.text = string.Format ("碎片不足，是否花费<color='orange'>{0}</color>奥特水晶兑换<color='orange'>{1}</color>{2}？", num,num,GetName(fragmentItemId));
				// Exchanges num crystals one-for-one for num fragments, then runs the caller's
				// callback.
				this.action = () => {
					Payment.Instance.UseItem (ItemIdEnum.AoTeShuiJing, num, fragmentItemId);
					Payment.Instance.AddItem (fragmentItemId, num);
					DataManager.Instance.SetSaveData ();
					if (action != null)
						action ();
				};

			}

			break;
		case 6:
			textTitle.text = "友情提醒";
			textContent.text ="检测到您未安装4399游戏盒，是否立即前往安装并获取4399专属礼包，海量奖励等你来拿！";
			endAction = action;
			textBtnBuy.text = "确定";
			break;
		}
		// When isShowSecondPopup is false, coin and diamond kinds skip confirmation: CloseBuy
		// closes at once and starts the payment.
		if (buyKind == (int)NumType.coinBuy || buyKind == (int)NumType.diamondBuy) {
			if (!DataManager.Instance.isShowSecondPopup) {
				CloseBuy ();
			}
		}
	}

	void CloseBuy(){
		OnClickBack ();
		Payment.Instance.StartBuyItem (ItemId, (payResult, num, payType) =>	{
			if (payResult.code == PayResultCode.Success) {
				if (action != null)
					action ();
			}
		}, true);	
	}
	string GetName(ItemIdEnum fragmentItemId)
	{
		string fragmentName = string.Empty;
		switch (fragmentItemId) {
		case ItemIdEnum.DianZiGeMoLaSuiPian:
			fragmentName = "电子哥莫拉碎片";
			break;
		case ItemIdEnum.ShengShouXiePaDunSuiPian:
			fragmentName = "圣兽谢帕顿碎片";
			break;
		case ItemIdEnum.JiFengBaLaiLuSuiPian:
			fragmentName = "海帕杰顿碎片";
			break;
		case ItemIdEnum.ShiZiXingJiaLuMuSuiPian:
			fragmentName = "十字星伽鲁姆碎片";
			break;
		}
		// Returns an empty string for fragment ids not listed.
		return fragmentName;
	}
}
