using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buttons of the chapter select screen that Version.HideButton hides in review modes.
/// </summary>
public class BtnControlSelectChapter : MonoBehaviour
{
    public GameObject leftDown;
    public Button btnAchievement;
    public Button btnBossChallenge;
    public Button btnParadiseLost;
    public Button btnDraw;
    public Button btnVip;
    public Image imgBossChallenge;
    public Image imgParadiseLost;
}
