using UnityEngine;

/// <summary>
/// Tutorial hand drag hint (a tween component on the PanelTutorial prefab; nothing calls into it).
/// </summary>
public class DoMoveRect : MonoBehaviour
{
}
