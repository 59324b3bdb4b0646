using UnityEngine;

/// <summary>
/// MonoBehaviour singleton kept across scenes; made on a new GameObject on first use.
/// </summary>
public class DDOLSingleton<T> : MonoBehaviour where T : DDOLSingleton<T>
{
    private static T _instance;

    public static T mInstance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<T>();
            }
            return _instance;
        }
    }
}
