/*
 * Redeems a typed or pasted code the same way PanelCode does: Sure sends the input text to
 * LAldenia.Instance.GetCDKeyData, then passes the parsed rewards to PanelGetNew or shows a failure
 * message on the main panel. Paste fills the input from the device clipboard. The link button
 * opens an external app by package name when it is installed; otherwise it shows a PanelTanChu
 * prompt whose confirm callback opens a web page. OnEnable and OnDisable push and remove a close
 * action on UIManager's PanelAction list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PanelCode4399 : MonoBehaviour
{

	public InputField cdkeyInput;
	public GameObject exit;
	public GameObject sure;
	public GameObject paste;
	public GameObject apkBtn;
	public PanelMain panelMain;
	/// <summary>
	/// CheckApk checks for and launches this package; url is the fallback page opened from the
	/// prompt when the package is missing.
	/// </summary>
	const string packageName = "com.m4399.gamecenter";
	const string url = "http://app.4399.cn/app-wap.html";
	static Action kq;

	List<itemGet> itemGetNews = new List<itemGet>();


	void Awake()
	{
		EventTriggerListener.Get(exit).SetEventHandle(EnumTouchEventType.OnClick, Exit);
		EventTriggerListener.Get(sure).SetEventHandle(EnumTouchEventType.OnClick, Sure);
		EventTriggerListener.Get(paste).SetEventHandle(EnumTouchEventType.OnClick, Paste);
		EventTriggerListener.Get(apkBtn).SetEventHandle(EnumTouchEventType.OnClick, CheckApk);
	}


	void OnEnable()
	{
		cdkeyInput.text = string.Empty;
		Singleton<UIManager>.mInstance.PanelAction.Add(() =>
		{
			this.gameObject.SetActive(false);
		});
	}

	void OnDisable()
	{
		if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
		{
			Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
		}
	}

	void Exit(GameObject go, object _args, params object[] _params)
	{
		this.gameObject.SetActive(false);
	}

	void Sure(GameObject go, object _args, params object[] _params)
	{
		var cdKey = cdkeyInput.text;
		itemGetNews.Clear();
		LAldenia.Instance.GetCDKeyData(cdKey, (result, data) =>
		{
			if (result)
			{
				var jd = LitJson.JsonMapper.ToObject(data);
				var jdData = jd["data"];
				for (int i = 0; i < jdData.Count; i++)
				{
					var cdkeyData = jdData[i].ToString();
					// Entries have the form "type_itemId_count", and only type "1" becomes an
					// itemGet, e.g. "1_5_3" gives ItemIdEnum 5 with count 3.
					var itemstrs = cdkeyData.Split('_');
					if (itemstrs[0] == "1")
					{
						itemGet newItem = new itemGet();
						var item = (ItemIdEnum)int.Parse(itemstrs[1]);
						newItem.cnt = int.Parse(itemstrs[2]);
						newItem.itemEnum = item;

						itemGetNews.Add(newItem);
					}
				}

				Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetNew);
				Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().InitGetNewObj(itemGetNews.ToArray());
			}
			else
			{
				panelMain.activityRect.gameObject.SetActive(true);
				panelMain.activityText.text = "兑换码无效";
			}

		});

		// The panel is hidden here whatever the result; the reward or failure UI comes from the
		// callback.
		this.gameObject.SetActive(false);
	}

	void Paste(GameObject go, object _args, params object[] _params)
	{
		// The clipboard text arrives through a callback and replaces whatever is in the input.
		LAldenia.Instance.GetClipboardContent((data) =>
		{
			cdkeyInput.text = data;
		});
	}

	void CheckApk(GameObject go, object _args, params object[] _params)
	{
		// Logs the button press together with the previous panel's name before branching.
		Logment.Instance.SetPageLog(false, "4399兑换码界面", "链接按钮", Singleton<UIManager>.mInstance.beforePanelName);
		if (LAldenia.Instance.IsPackageInstalled(packageName))
		{
			
            LAldenia.Instance.OpenApp(packageName);
		}
		else
		{
			Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTanChu);
			PanelTanChu panelTanChu = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
			panelTanChu.InitBuy(6, 0, () =>
			{
				Application.OpenURL(url);
			});
		}
	}


}
