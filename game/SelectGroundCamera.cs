using UnityEngine;

/// <summary>
/// Camera over the ground of the 3D select scene (a part of the SelectManager prefab).
/// </summary>
public class SelectGroundCamera : MonoBehaviour
{
    private static SelectGroundCamera _instance;
    public static SelectGroundCamera Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = SelectManager.self.groundCamera;
            }
            return _instance;
        }
    }

    public Transform myTF
    {
        get { return transform; }
    }

    void Awake()
    {
        _instance = this;
    }
}
