using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buttons of the pet select screen that Version.HideButton hides in review mode 2.
/// </summary>
public class BtnControlSelectPet : MonoBehaviour
{
    public GameObject gObjLeftDown;
    public Button btnAchievement;
}
