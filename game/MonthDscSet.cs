/*
 * In Awake, fills dscText with InitSet's title inserted into a fixed format string.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonthDscSet : MonoBehaviour {
	public Text dscText;
	
	private string dscFormat = "{0}内容说明";
	private void Awake () {
		dscText.text = string.Format(dscFormat,InitSet.instance.title);
	}
}
