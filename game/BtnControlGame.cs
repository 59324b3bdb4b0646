using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buttons of the in-game HUD that Version.HideButton hides in review mode.
/// </summary>
public class BtnControlGame : MonoBehaviour
{
    public Button btnAutomatic;
}
