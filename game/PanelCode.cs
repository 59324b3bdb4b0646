/*
 * Redeems a code typed into the input field. Sure sends the text to
 * LAldenia.Instance.GetCDKeyData, turns each returned reward entry into an itemGet and hands the
 * list to the PanelGetNew panel; if the request fails, it shows a failure message on the main
 * panel instead. While enabled, the panel pushes a close action onto UIManager's PanelAction list
 * and removes the last entry when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PanelCode : MonoBehaviour
{

	public InputField cdkeyInput;
	public GameObject exit;
	public GameObject sure;
	public PanelMain panelMain;
	List<itemGet> itemGetNews = new List<itemGet>();


	bool isHavePassChapter;
	void Awake()
	{
		EventTriggerListener.Get(exit).SetEventHandle(EnumTouchEventType.OnClick, Exit);
		EventTriggerListener.Get(sure).SetEventHandle(EnumTouchEventType.OnClick, Sure);


	}


	void OnEnable()
	{
		cdkeyInput.text = string.Empty;
		// Pushed here and removed from the end in OnDisable, so these entries stay in last-in,
		// first-out order with other panels.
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
		// Cleared before each request so rewards from an earlier code are not shown again.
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
					// Each entry is underscore-separated, so "1_5_3" yields ItemIdEnum 5 with
					// count 3. Entries whose first field isn't "1" are skipped, and a non-numeric
					// field makes int.Parse throw.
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

		this.gameObject.SetActive(false);
	}
}
