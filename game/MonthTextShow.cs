/*
 * Shows or hides a monthly-gift description text using the same four conditions as BtnDsc.Refresh.
 * It also writes a sentence built from InitSet's title and money and the parent BtnDsc's title.
 * While enabled it listens to one of three DataManager events, chosen by isUnregister and
 * isForGold, and disabling removes that handler.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日礼包Text所需设定
/// </summary>
public class MonthTextShow : MonoBehaviour {
	public float money;
	private string title;
	private  Text dscText;

	public bool isUnregister;
    [VisibilityWithBool("isUnregister", true)]
	public bool isForGold;
	
	private string dscFormat = "购买{0}即可获赠{1}，费用{2}元每月，每天可领取大量道具奖励，点击确认立即购买";
	private void Awake () {
		dscText = GetComponent<Text> ();
		// Needs a BtnDsc on this object or one of its ancestors. The title is copied once here, so
		// later changes to BtnDsc.title are not seen.
		title = GetComponentInParent<BtnDsc> ().title;

	}

	private void OnEnable()
	{
        if (!isUnregister)
        {
            DataManager.Instance.monthDel += Refresh;
        }
        else if (isForGold)
        {
            DataManager.Instance.monthDelForGold += Refresh;
        }
        else
        {
            DataManager.Instance.monthDelForDiamond += Refresh;
        }
		Refresh ();
	}

	/// <summary>
	/// Must pick the same event as OnEnable. When Refresh deactivates this object, this runs at
	/// once and unsubscribes, so later events cannot bring the text back.
	/// </summary>
	private void OnDisable()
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

	public void Refresh()
	{
		// An inactive object returns here unchanged. A hidden text only reappears when something
		// outside enables it, which runs OnEnable and therefore Refresh.
		if (!gameObject.activeInHierarchy) return;
		gameObject.SetActive (LMonthGiftManager.GetHasMonthGift () &&
			!LMonthGiftManager.GetIsMonthGiftHasBuy () &&
			LPayment.Instance.IsNeedShowMonthGiftUI (money) &&
		    !DataManager.Instance.isHideMonth);
			dscText.text = string.Format (dscFormat,InitSet.instance.title,title,InitSet.instance.money);
	}
}
