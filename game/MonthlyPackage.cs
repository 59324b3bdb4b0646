/*
 * Monthly package panel. Awake routes the clicks of all five buttons to one handler. Each enable
 * pushes a close action onto UIManager.PanelAction, then picks which buy, get or already-got
 * button to show and fills the price and reward texts from InitSet. Which title sprite and whether
 * the description button appear depend on LMonthGiftManager.MonthGiftType. Buy, get and
 * already-got clicks all go to LMonthGiftManager.OnBuyMonthGiftButtonClick, which decides what to
 * do for the current status.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonthlyPackage : MonoBehaviour {
    public Image title;
    public Sprite titleSpriteForCM;
    public Sprite[] titleSpritesForCU;

    public Text dsc;
    [Multiline(10)]
    public string dscFormat;

	public Text yuanjia;
	public Text xianjia;

	public GameObject btnDsc;
	public GameObject btnBack;
    public GameObject btnBuy;
    public GameObject btnGet;
    public GameObject btnAlreadyGet;
	// Use this for initialization
	void Awake () {
        	EventTriggerListener.Get (btnBack).SetEventHandle (EnumTouchEventType.OnClick, OnButtonClick);
        	EventTriggerListener.Get (btnBuy).SetEventHandle (EnumTouchEventType.OnClick, OnButtonClick);
        	EventTriggerListener.Get (btnGet).SetEventHandle (EnumTouchEventType.OnClick, OnButtonClick);
        	EventTriggerListener.Get (btnAlreadyGet).SetEventHandle (EnumTouchEventType.OnClick, OnButtonClick);
        	EventTriggerListener.Get (btnDsc).SetEventHandle (EnumTouchEventType.OnClick, OnButtonClick);
	}

	void OnEnable()
	{
        // The pushed closure closes this panel; OnDisable pops it again, so the two calls must
        // stay paired.
        Singleton<UIManager>.mInstance.PanelAction.Add(() => {
            exitPanel();
        });
        ShowBtn();
        ShowDetails();
    }

	void OnDisable()
	{
		// Removes the last entry, which is this panel's only if nothing was pushed after it. The
		// count check avoids RemoveAt(-1) on an empty list.
		if(Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
        {
			Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count-1);
		}
	}

    public void exitPanel()
    {
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.MonthlyPackage);
    }

    private void OnButtonClick(GameObject go, object _args, params object[] _params)
	{		
		// The exit sound plays for every button, not just Back.
		SoundManager.self.SetEffectAC(SoundManager.self.exit);
		if (go == btnBack) {
            		exitPanel();
		}
		else if (go == btnGet ||
		    go == btnAlreadyGet ||
			go == btnBuy)
		{
            		LMonthGiftManager.OnBuyMonthGiftButtonClick();
		}
		else if (go == btnDsc.gameObject)
		{
			Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PackageDsc);
			// An empty string fills the {0} slot of PackageDsc.contentStr, so its text shows no
			// package title.
			Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PackageDsc).GetComponent<PackageDsc>().Init(string.Empty);
		}
	}

    	public void ShowBtn()
	{
		// All three buttons are hidden first, so at most one is visible afterwards. A status
		// outside the three listed leaves all three hidden.
		btnBuy.SetActive (false);
		btnGet.SetActive (false);
		btnAlreadyGet.SetActive (false);

		if (LMonthGiftManager.MonthGiftStatus == MonthGiftStatusType.MONTHGIFTNOTBUY) {
			
			btnBuy.SetActive (true);
			
		} else if (LMonthGiftManager.MonthGiftStatus == MonthGiftStatusType.MONTHGIFTNOTGET) {

			btnGet.SetActive (true);

		} else if (LMonthGiftManager.MonthGiftStatus == MonthGiftStatusType.MONTHGIFTGETOVER) {

			btnAlreadyGet.SetActive (true);

		}
	}

	public void ShowDetails()
	{
        	yuanjia.text = string.Format("原价 {0}元/月",InitSet.instance.yuanjia);
        	xianjia.text = string.Format("现价 {0}元/月",InitSet.instance.xianjia);
		// dscFormat needs slots {0} to {5}: first-day coin, diamond and strength, then the same
		// three for the other days. For example, a format of "{0}/{3}" with values 100 and 50
		// reads "100/50".
		dsc.text = string.Format(dscFormat,InitSet.instance.coin.firstDayNum,
		                         InitSet.instance.diamond.firstDayNum,
		                         InitSet.instance.strength.firstDayNum,
		                         InitSet.instance.coin.otherDayNum,
		                         InitSet.instance.diamond.otherDayNum,
		                         InitSet.instance.strength.otherDayNum);
		if (LMonthGiftManager.MonthGiftType == MonthGiftTypeEnum.UnicomVipHigh) {

            btnDsc.gameObject.SetActive(true);
            // MonthGiftPriceUse selects the sprite, so it must be a valid index into
            // titleSpritesForCU.
            title.sprite = titleSpritesForCU[LMonthGiftManager.MonthGiftPriceUse];

        } else {
            btnDsc.gameObject.SetActive(false);
            title.sprite = titleSpriteForCM;
        }
	}
}
