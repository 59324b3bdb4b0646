/*
 * Pop-up that explains the monthly package. Callers open it through UIManager and then call Init
 * with a title, which shows the object and fills content. While enabled it keeps a close action on
 * UIManager.PanelAction, and the back button closes it through CloseUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackageDsc : MonoBehaviour {
	public Text content;

	[Multiline]
	public string contentStr;

	[Multiline]
	public string contentStrLT;

	public GameObject btnBack;
	// Use this for initialization
	public void Init (string dsc) {
		this.gameObject.SetActive (true);
		// For UnicomVipHigh the fixed contentStrLT text is shown and dsc is ignored.
		if (LMonthGiftManager.MonthGiftType == MonthGiftTypeEnum.UnicomVipHigh) {
			content.text = contentStrLT;
		}
		else
		{
			// contentStr uses {0} for dsc, {1} to {3} for first-day coin, diamond and strength,
			// {4} to {6} for the other days, and {7} for InitSet.money.
			content.text = string.Format(contentStr,dsc,InitSet.instance.coin.firstDayNum,
										InitSet.instance.diamond.firstDayNum,
										InitSet.instance.strength.firstDayNum,
										InitSet.instance.coin.otherDayNum,
										InitSet.instance.diamond.otherDayNum,
										InitSet.instance.strength.otherDayNum,InitSet.instance.money);
		}

	}

	void Awake () {
		EventTriggerListener.Get (btnBack).SetEventHandle(EnumTouchEventType.OnClick,OnButtonClick);
	}
	void OnEnable()
	{
		Singleton<UIManager>.mInstance.PanelAction.Add(() => {
			exitPanel();
		});
	}

	void OnDisable()
	{
		// Pops the last close action. This matches the one OnEnable pushed only if no later panel
		// pushed its own.
		if(Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
		{
			Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count-1);
		}
	}

	public void exitPanel(){
		Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PackageDsc);
	}

    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == btnBack)
        {
            exitPanel();
        }
    }
}
