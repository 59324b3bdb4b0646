using UnityEngine;

/// <summary>
/// Seven-day login screen, opened from the main menu's login button. Only its way back is defined
/// here: the back button and the back key close it and reopen the main menu.
/// Prefab: Resources/UI/PanelSevenLogin.
/// </summary>
public class PanelSevenLogin : MonoBehaviour
{
    public GameObject btnBack;

    void Awake()
    {
        EventTriggerListener.Get(btnBack).SetEventHandle(EnumTouchEventType.OnClick, (go, args, param) => OnClickBack());
    }

    void OnEnable()
    {
        Singleton<UIManager>.mInstance.PanelAction.Add(OnClickBack);
    }

    void OnDisable()
    {
        if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
        {
            Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
        }
    }

    public void OnClickBack()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        Canvas3DManager.Instance.ChangeCamera(0);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelSevenLogin);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelMain);
    }
}
