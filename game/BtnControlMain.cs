using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buttons of the main menu that Version.HideButton hides in review mode.
/// </summary>
public class BtnControlMain : MonoBehaviour
{
    public Button btnEmail;
    public Button btnActivity;
}
