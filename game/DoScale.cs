using UnityEngine;

/// <summary>
/// Tutorial hand pulse (a tween component on the PanelTutorial prefab; nothing calls into it).
/// </summary>
public class DoScale : MonoBehaviour
{
}
