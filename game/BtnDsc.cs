using UnityEngine;

/// <summary>
/// 按钮详情
/// </summary>
public class BtnDsc : MonoBehaviour {
	public float money;
	public string title;
    public bool isUnregister;
    [VisibilityWithBool("isUnregister",true)]
    public bool isForGold;
	public bool isAllwaysStay;
	
	private void Awake()
	{
		EventTriggerListener.Get(this.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
	}

	/// <summary>
	/// Listens to one of three refresh events chosen by isUnregister and isForGold, also while
	/// hidden, so a later event can show the button again. OnDestroy must pick the same one, so
	/// change both together.
	/// </summary>
	private void OnEnable()
	{
        if (!isUnregister)
        {
            DataManager.Instance.monthDel -= Refresh;
            DataManager.Instance.monthDel += Refresh;
        }
        else if (isForGold)
        {
            DataManager.Instance.monthDelForGold -= Refresh;
            DataManager.Instance.monthDelForGold += Refresh;
        }
        else
        {
            DataManager.Instance.monthDelForDiamond -= Refresh;
            DataManager.Instance.monthDelForDiamond += Refresh;
        }
		// Refreshes right away so the first frame shows the current state without waiting for an
		// event.
		Refresh();
	}

	private void OnDestroy()
	{
        if (!isUnregister)
        {
            DataManager.Instance.monthDel -= Refresh;
        }
        else if (isForGold)
        {
            DataManager.Instance.monthDelForGold -= Refresh;
        }
        else
        {
            DataManager.Instance.monthDelForDiamond -= Refresh;
        }
	}

	/// <summary>
	/// Buttons marked isAllwaysStay are never hidden by this check. The rest show only while a gift
	/// exists, is not bought, qualifies for this price and the month gift is not hidden.
	/// </summary>
	public void Refresh()
	{
		if (!isAllwaysStay) {
			gameObject.SetActive (LMonthGiftManager.GetHasMonthGift () &&
				!LMonthGiftManager.GetIsMonthGiftHasBuy () &&
			   LPayment.Instance.IsNeedShowMonthGiftUI (money) &&
			    !DataManager.Instance.isHideMonth);
		}
	}
	
	private void OnButtonClick(GameObject go,object _args,params object[] _params)
	{
		Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PackageDsc);
		// Passes this button's title into the text of the description panel.
		Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PackageDsc).GetComponent<PackageDsc>().Init(title);
	}
}
