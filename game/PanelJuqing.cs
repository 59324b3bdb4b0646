/*
 * Forwards the story panel's skip and next buttons to PanelDialog.self, which ends the dialog or
 * moves to the next line; the listeners are bound once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 剧情界面UI
/// </summary>
public class PanelJuqing : MonoBehaviour
{
    public Button btnSkip; //跳过按钮
    public Button btnNext; //下一句按钮

    void Start()
    {
        EventTriggerListener.Get(btnSkip.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(btnNext.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    /// <summary>
    /// Dispatches by comparing the clicked object with each button.
    /// </summary>
    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == btnSkip.gameObject)
        {
            OnClickSkip();
        }
        else if (go == btnNext.gameObject)
        {
            OnClickNext();
        }
        
    }

    public void OnClickSkip()
    {
        PanelDialog.self.DialogEnd();
    }
    public void OnClickNext()
    {
        PanelDialog.self.NextWord();
    }
}
