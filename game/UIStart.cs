using System.Collections;
using UnityEngine;

/// <summary>
/// Start of the first scene: shows the loading panel while the menu scene ("Clear") loads, then
/// opens the main menu with its music. Also shows the short "level up" tips of the upgrade
/// screens, so it is kept across scenes. Prefab: Resources/UI/UIStart.
/// </summary>
public class UIStart : MonoBehaviour
{
    public static UIStart instance;

    // Tip prefabs by kind (0: level up).
    public GameObject[] tips;
    public float tipTime = 1.5f;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        foreach (GameObject tip in tips)
        {
            tip.SetActive(false);
        }
    }

    IEnumerator Start()
    {
        PanelLoading loading = UIManager.Instance.OpenUI(EnumUIType.PanelLoading).GetComponent<PanelLoading>();
        yield return StartCoroutine(loading.StartLoadScene("Clear"));
        UIManager.Instance.CloseUI(EnumUIType.PanelLoading);
        UIManager.Instance.OpenUI(EnumUIType.PanelMain);
        SoundManager.self.SetPlayBgAC(SoundManager.self.bg_miracal);
    }

    public void WaitTips(Transform parent, int kind = 0)
    {
        GameObject tip = Instantiate(tips[kind]);
        tip.transform.SetParent(parent, false);
        tip.transform.localPosition = Vector3.zero;
        tip.SetActive(true);
        Tool.SetCoroutine(this, () =>
        {
            if (tip != null)
            {
                Destroy(tip);
            }
        }, tipTime, true);
    }
}
