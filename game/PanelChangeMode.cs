/*
 * Lets the player pick between a forward control pad and a cross control pad, stored in
 * DataManager.Instance.controlKind as 1 or 2. Confirming shows the matching pad on the game panel
 * and saves the choice. On early save data it also starts the tutorial for that scheme. All four
 * controls send clicks through EventTriggerListener to one handler that dispatches by sender.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelChangeMode : MonoBehaviour
{

    public Toggle togForward;
    public Toggle togCross;
    public Button btnSure;
    public Button btnExit;


    void Start()
    {
        EventTriggerListener.Get(togForward.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(togCross.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(btnSure.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(btnExit.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

		// A controlKind of 2 preselects the cross toggle. Any other value, including 0, preselects
		// forward.
		if (DataManager.Instance.controlKind == 2)
			togCross.isOn = true;
		else
			togForward.isOn = true;
    }

	void OnEnable()
	{
	}

	void OnDisable()
	{

	}

    /// <summary>
    /// The sender is compared with each of the four controls in turn. A sender matching none of
    /// them does nothing.
    /// </summary>
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == togForward.gameObject)
        {
            OnClickForward();
        }
        else if (go == togCross.gameObject)
        {
            OnClickCross();
        }
        else if (go == btnSure.gameObject)
        {
            OnClickSure();
        }
        else if (go == btnExit.gameObject)
        {
            OnClickExit();
        }
    }

    public void OnClickForward()
    {
        togForward.isOn = true;
    }

    public void OnClickCross()
    {
        togCross.isOn = true;
    }

    public void OnClickSure()
    {
        // Forward is checked first. Pad 0 is the forward pad and pad 1 the cross pad. If neither
        // toggle is on, the choice is left as it was and only saved before exiting.
        if (togForward.isOn)
        {
            Singleton<UIManager>.mInstance.panelGame.controlPad[0].SetActive(true);
            Singleton<UIManager>.mInstance.panelGame.controlPad[1].SetActive(false);
            DataManager.Instance.controlKind = 1;
        }
        else if (togCross.isOn)
        {
            Singleton<UIManager>.mInstance.panelGame.controlPad[0].SetActive(false);
            Singleton<UIManager>.mInstance.panelGame.controlPad[1].SetActive(true);
            DataManager.Instance.controlKind = 2;
        }
        DataManager.Instance.SetSaveData();
        OnClickExit();
    }

    public void OnClickExit()
    {
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelChangeMode);
        // The tutorial runs only while savePassChapterI is 0 or less and a GamePanel object
        // exists. A controlKind of 0 counts as forward here.
        if (DataManager.Instance.savePassChapterI <= 0)
        {
            GameObject gObj = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.GamePanel);
            if (gObj != null)
            {
                GamePanel panel = gObj.GetComponent<GamePanel>();
                if (DataManager.Instance.controlKind == 0 || DataManager.Instance.controlKind == 1)
                {
                    DataManager.Instance.SetStartTeach(panel.tutorialForward);
                }
                else if (DataManager.Instance.controlKind == 2)
                {
                    DataManager.Instance.SetStartTeach(panel.tutorialCorss);
                }
            }
        }
    }

}
