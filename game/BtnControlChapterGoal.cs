using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parts of the chapter goal screen that Version.HideButton hides in review mode.
/// </summary>
public class BtnControlChapterGoal : MonoBehaviour
{
    public PanelChapterGoal panelChapterGoal;
    public Button btnSweep;
}
