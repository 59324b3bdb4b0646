/*
 * Each time it is enabled, sets its Text to one of two confirm labels, chosen by
 * DataManager.IsSpecialUser.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日礼包按钮确认文字设定
/// </summary>
public class MonthTextSet : MonoBehaviour {
	private Text text;
	private void Awake()
	{
		text = GetComponent<Text> ();
	}

	void OnEnable()
	{
		if (DataManager.Instance.IsSpecialUser)
		{
			text.text = "确认支付";
		}
		else
		{
			text.text = "确 认";
		}
	}
}
