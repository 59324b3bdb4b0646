using UnityEngine;

/// <summary>
/// Shows one of the two looks of a purchase button, picked by the channel switch
/// DataManager.ShowBtUI the same way the pet screens pick ygObj/ksObj.
/// </summary>
public class ShowBtUIControl : MonoBehaviour
{
    public GameObject ygObj;
    public GameObject ksObj;

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        ygObj.SetActive(!DataManager.Instance.ShowBtUI);
        ksObj.SetActive(DataManager.Instance.ShowBtUI);
    }
}
