/// <summary>
/// Plain lazy singleton. mInstance, instance and Instance are the same object.
/// </summary>
public class Singleton<T> where T : new()
{
    private static T _instance;

    public static T mInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }

    public static T instance { get { return mInstance; } }

    public static T Instance { get { return mInstance; } }
}
