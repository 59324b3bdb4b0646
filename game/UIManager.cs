using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the screens: each EnumUIType is one instance of prefab UI/&lt;type name&gt;
/// under a UI root that lives for the whole game.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    /// <summary>Back-key handlers: each open panel pushes one and pops the last on close.</summary>
    public List<Action> PanelAction = new List<Action>();

    /// <summary>Name of the screen opened before the current one (for page logs).</summary>
    public string beforePanelName = string.Empty;

    private string curPanelName = string.Empty;
    private GameObject uiRoot;
    private Dictionary<EnumUIType, GameObject> uiObjects = new Dictionary<EnumUIType, GameObject>();

    /// <summary>The in-game HUD (GamePanel sets itself here when it wakes).</summary>
    public GamePanel panelGame;

    /// <summary>
    /// Opens the screen (or shows the one already open) and returns it.
    /// </summary>
    public GameObject OpenUI(EnumUIType type)
    {
        GameObject go = GetUIObject(type);
        if (go == null)
        {
            if (uiRoot == null)
            {
                uiRoot = new GameObject("UIRoot");
                UnityEngine.Object.DontDestroyOnLoad(uiRoot);
            }
            go = UnityEngine.Object.Instantiate(Resources.Load("UI/" + type)) as GameObject;
            go.name = type.ToString();
            go.transform.SetParent(uiRoot.transform);
            uiObjects[type] = go;
        }
        Debug.Log("OpenUI " + type);
        go.SetActive(true);
        beforePanelName = curPanelName;
        curPanelName = type.ToString();
        Version.Instance.HideButton(type);
        return go;
    }

    public void CloseUI(EnumUIType type)
    {
        GameObject go = GetUIObject(type);
        uiObjects.Remove(type);
        if (go != null)
        {
            go.SetActive(false);
            UnityEngine.Object.Destroy(go);
        }
    }

    public GameObject GetUIObject(EnumUIType type)
    {
        GameObject go;
        if (uiObjects.TryGetValue(type, out go) && go != null)
        {
            return go;
        }
        return null;
    }

    /// <summary>
    /// The device back key: runs the handler of the topmost panel.
    /// </summary>
    public void OnBackKey()
    {
        if (PanelAction.Count > 0)
        {
            PanelAction[PanelAction.Count - 1]();
        }
    }
}
