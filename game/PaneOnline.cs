/*
 * Daily online reward pop-up. Claiming adds 200 JinBi at most once per calendar day, as tracked by
 * a timestamp in LPlayerUtils. Both buttons end by starting the pay SDK's operator initialisation
 * and hiding the pane. Claim does it later through a coroutine, after switching mobile network on;
 * Back does it immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using LSDK;
using DG.DemiEditor;
using System;
using DG.Tweening;
using LitJson;
using Spine;
using Spine.Unity;
using EventLib;

/// <summary>
/// 在线奖励Pane
/// </summary>
public class PaneOnline : MonoBehaviour
{
	public  GameObject getRewards;
	public GameObject back;
	private static System.Action jw;

	void Awake()
	{
		EventTriggerListener.Get(getRewards).SetEventHandle(EnumTouchEventType.OnClick, GetRewards);
		EventTriggerListener.Get(back).SetEventHandle(EnumTouchEventType.OnClick, Back);
	}
	private void GetRewards(GameObject _listener, object _args, params object[] _params)
	{
		if (isCanGetRewards)
		{
			// Any assignment stores the current time whatever the value is; this is what marks
			// today as claimed.
			isCanGetRewards = false;
			Payment.Instance.AddItem(ItemIdEnum.JinBi, 200);
		}
		else
		{
			DataManager.Instance.panelShowTips.ShowWordTips("今日已领取");
		}
        // This runs whether or not a reward was given, as do the save and the hide below.
        LPayment.Instance.paySDK.SetMobileNet(true);
        Tool.SetCoroutine(DDOLSingleton<CoroutineController>.mInstance, () =>
        {
            LPayment.Instance.paySDK.InitOperator();
        },3,false);
        
		DataManager.Instance.SetSaveData();
		gameObject.SetActive(false);
	}
	private void Back(GameObject _listener, object _args, params object[] _params)
	{
        LPayment.Instance.paySDK.InitOperator();
		gameObject.SetActive(false);
	}


	bool isCanGetRewards
	{
		get
		{
			// With no stored value, the default string parses back to DateTime.MinValue, so a
			// first claim is always allowed.
			DateTime lastGetRewardTime = DateTime.Parse(LPlayerUtils.GetString("lastGetRewardTime", DateTime.MinValue.ToString()));
			// The stored date is compared by year, then by day of year. For example, a claim on
			// day 40 followed by a check on day 41 of the same year gives true; a check on day 40
			// gives false.
			return DateTime.Now.Year > lastGetRewardTime.Year || DateTime.Now.DayOfYear > lastGetRewardTime.DayOfYear;
		}
		set
		{
			LPlayerUtils.Save("lastGetRewardTime", DateTime.Now.ToString());
		}
	}
}
