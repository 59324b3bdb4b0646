/*
 * Finds every ShowBtUIControl, MonthTextShow and BtnDsc below this object once in Awake, inactive
 * ones included. ShowDetials then asks each of them to refresh, in that order. MonthTextShow
 * ignores the call while its object is inactive.
 */
using UnityEngine;

public class DoubleVIPSet : MonoBehaviour {
	private ShowBtUIControl[] showBTUis;
	private MonthTextShow[] monthTextShows;
	private BtnDsc[] btnDscs;
	private void Awake()
	{
		showBTUis = GetComponentsInChildren<ShowBtUIControl> (true);
		monthTextShows = GetComponentsInChildren<MonthTextShow> (true);
		btnDscs = GetComponentsInChildren<BtnDsc> (true);

	}

	public void ShowDetials()
	{
		for (int i = 0; i < showBTUis.Length; i++) {
			showBTUis[i].Refresh ();
		}
		for (int i = 0; i < monthTextShows.Length; i++) {
			monthTextShows[i].Refresh ();
		}
		for (int i = 0; i < btnDscs.Length; i++) {
			btnDscs[i].Refresh ();
		}
	}
}
