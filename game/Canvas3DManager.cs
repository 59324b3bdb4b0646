using UnityEngine;

/// <summary>
/// Switches which camera draws the 3D UI canvas: index 0 is the menu camera, 1 the login one.
/// Prefab: Resources/UI/Canvas3DManager.
/// </summary>
public class Canvas3DManager : MonoBehaviour
{
    private static Canvas3DManager _instance;
    public static Canvas3DManager Instance
    {
        get
        {
            if (_instance == null)
            {
                Instantiate(Resources.Load("UI/Canvas3DManager"));
            }
            return _instance;
        }
    }

    public GameObject[] cameras;

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
        ChangeCamera(0);
    }

    public void ChangeCamera(int index)
    {
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].SetActive(i == index);
        }
    }
}
