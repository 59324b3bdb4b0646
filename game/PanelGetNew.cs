/*
 * Shows the new-item reward panel. The Init overloads set up DisplayItem for a kind, store an
 * optional callback and tip index, and start the Then coroutine, while InitGetNewObj fills the
 * item list from an itemGet array. OnClickSure runs the stored callback, hides the list and closes
 * the panel; it is also pushed onto UIManager's PanelAction while the panel is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// One reward: which item and how many.
/// </summary>
public class itemGet
{
	public ItemIdEnum itemEnum;
	public int cnt;
}

public class PanelGetNew : MonoBehaviour
{
	public Transform itemFa;
	public Transform itemTF;
	public DisplayItem DisplayItem;
	public GameObject[] objEffect;
	public GameObject[] objUpTips;
	public AudioClip bornAudioClip;
	private int kind;
	private System.Action action;
	private int tipIndex;

	void OnEnable()
	{
		Tool.SetCoroutine(this, OnClickSure, 4, true);
		if (bornAudioClip != null)
		{
			SoundManager.self.SetEffectAC(bornAudioClip);
		}
		Singleton<UIManager>.mInstance.PanelAction.Add(() =>
		{
			OnClickSure();
		});
	}

	public void Init(int kind)
	{
		this.kind = kind;
		this.action = null;
		this.tipIndex = 0;
		DisplayItem.Init(kind);
		StartCoroutine(Then());
	}

	public void Init(int kind, System.Action action)
	{
		this.kind = kind;
		this.action = action;
		this.tipIndex = 0;
		DisplayItem.Init(kind);
		StartCoroutine(Then());
	}

	public void Init(int kind, System.Action action, int tipIndex)
	{
		this.kind = kind;
		this.action = action;
		this.tipIndex = tipIndex;
		DisplayItem.Init(kind);
		StartCoroutine(Then());
	}

	public void Init(int kind, System.Action action, int tipIndex, int index)
	{
		this.kind = kind;
		this.action = action;
		this.tipIndex = tipIndex;
		DisplayItem.Init(kind, index);
		StartCoroutine(Then());
	}

	IEnumerator Then()
	{
		objEffect[tipIndex].SetActive(false);
		objEffect[tipIndex].SetActive(true);

		// Counts unscaled time, so the one-second wait still ends while the game is paused with
		// timeScale 0.
		float endTime = Time.unscaledTime + 1;
		while (Time.unscaledTime < endTime)
		{
			yield return null;
		}
		// Only the tip at tipIndex stays visible; tipIndex must also be a valid index into
		// objEffect.
		for (int i = 0; i < objUpTips.Length; i++)
		{
			objUpTips[i].SetActive(tipIndex == i);
		}

		objEffect[tipIndex].SetActive(false);
	}

	/// <summary>
	/// 生成获得新道具的界面元素
	/// </summary>
	public void InitGetNewObj(itemGet[] itemGets)
	{
		itemTF.gameObject.SetActive(true);
		objUpTips[1].gameObject.SetActive(true);
		for (int i = 0; i < itemGets.Length; i++)
		{
			// Adds one Item prefab per entry, parented under itemFa with unit scale and z 0. An
			// empty array adds none, but the list and tip 1 still show.
			GameObject obj = Instantiate(Resources.Load("UI/Item/Item")) as GameObject;
			obj.transform.SetParent(itemFa);
			obj.transform.localScale = Vector2.one;
			Tool.SetLocalPositionZ(obj.transform, 0);
			obj.GetComponent<Item>().SetInit(itemGets[i].itemEnum, itemGets[i].cnt);
		}
	}

	public void OnClickSure()
	{
		if (action != null)
		{
			action();
		}
		itemTF.gameObject.SetActive(false);
		objUpTips[1].gameObject.SetActive(false);
		Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelGetNew);
	}
	void OnDisable()
	{
		if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
		{
			Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
		}
	}
}
