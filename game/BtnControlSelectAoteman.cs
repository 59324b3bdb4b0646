using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buttons of the hero select screen that Version.HideButton hides in review modes.
/// </summary>
public class BtnControlSelectAoteman : MonoBehaviour
{
    public PanelSelectAoteman panelSelectAoteman;
    public GameObject goLeftDown;
    public Button btnAchievement;
    public Button btnDraw;
    public Button btnHoly;
    public Button btnSkill;
    public Button btnVip;
    public Button btnWeapon;
    public Toggle togTeam;
    public Button btnBefore;
    public Button btnBefore2;
    public Button btnNext;
    public Button btnNext2;
}
