/*
 * Shows a notice panel that closes either from its close button or from the close action it adds
 * to UIManager's PanelAction list while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公告界面UI
/// </summary>
public class PanelGongGao : MonoBehaviour 
{
    
    public Button btnClose; //关闭按钮

    void Start () 
    {
        EventTriggerListener.Get(btnClose.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    // 按键响应
    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {

        if (go == btnClose.gameObject)
        {
            OnClickBack();
        }
    }

	void OnEnable () 
    {
        UIManager.mInstance.PanelAction.Add(() => {
            OnClickBack();
        });
	}

    void OnDisable()
    {
        // Pops the last PanelAction entry to undo the push in OnEnable; the count check keeps
        // RemoveAt from throwing on an empty list.
        if (UIManager.mInstance.PanelAction.Count >= 1)
        {
            UIManager.mInstance.PanelAction.RemoveAt(UIManager.mInstance.PanelAction.Count - 1);
        }
    }
    void OnClickBack()
    {
        UIManager.mInstance.CloseUI(EnumUIType.PanelGongGao);
    }
}
