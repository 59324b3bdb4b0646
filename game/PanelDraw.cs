/*
 * Drives a draw panel. The normal and lucky buttons both reveal the reward view tfReward and
 * record in isOnce which one was used, and the again button replays the draw effect and repeats
 * that same draw. All five buttons go through OnButtonClick, which matches the clicked object.
 * Exit hides the reward view and close shuts the whole panel through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelDraw : MonoBehaviour
{
	public Transform tfDraw;
	public Transform tfReward;
	public Button btnDrawNormal;
	public Button btnDrawLucky;
	public Button btnClose;

	public Image[] imgItem;
	public Button btnAgain;
	public Button btnExit;
	public GameObject effectDraw;
	/// <summary>
	/// True after a normal draw and false after a lucky one; OnClickAgain reads it to pick which
	/// draw to repeat.
	/// </summary>
	private bool isOnce;

	void Start()
	{
		isOnce = false;
		EventTriggerListener.Get(btnDrawNormal.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
		EventTriggerListener.Get(btnDrawLucky.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
		EventTriggerListener.Get(btnClose.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
		EventTriggerListener.Get(btnAgain.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
		EventTriggerListener.Get(btnExit.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
	}

	void OnButtonClick(GameObject go, object _args, params object[] _params)
	{
		if (go == btnDrawNormal.gameObject)
		{
			OnClickDrawNormal();
		}
		else if (go == btnDrawLucky.gameObject)
		{
			OnClickDrawLucky();
		}
		else if (go == btnClose.gameObject)
		{
			OnClickClose();
		}
		else if (go == btnAgain.gameObject)
		{
			OnClickAgain();
		}
		else if (go == btnExit.gameObject)
		{
			OnClickExit();
		}
	}


	public void OnClickDrawNormal()
	{
		isOnce = true;
		tfReward.gameObject.SetActive(true);
	}

	public void OnClickDrawLucky()
	{
		isOnce = false;
		tfReward.gameObject.SetActive(true);
	}

	public void OnClickClose()
	{
		SoundManager.self.SetEffectAC(SoundManager.self.exit);
		Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelDraw);
	}

	public void OnClickAgain()
	{	
		// Turning the effect off and back on re-triggers its activation, so it plays from the
		// start even if it is still showing.
		effectDraw.SetActive(false);
		effectDraw.SetActive(true);
		if (isOnce)
		{
			OnClickDrawNormal();
		}
		else
		{
			OnClickDrawLucky();
		}
	}

	public void OnClickExit()
	{
		tfReward.gameObject.SetActive(false);
	}
}
