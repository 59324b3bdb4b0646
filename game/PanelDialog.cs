using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Story dialogue ("剧情"): shows the lines one by one; PanelJuqing's Next moves on one line and
/// Skip ends the dialogue. Prefab: Resources/UI/PanelDialog (lines in its JSON).
/// </summary>
public class PanelDialog : MonoBehaviour
{
    private static PanelDialog _self;
    public static PanelDialog self
    {
        get
        {
            if (_self == null)
            {
                Instantiate(Resources.Load("UI/PanelDialog"));
            }
            return _self;
        }
    }

    public Text textWord;
    public string[] words;
    [System.NonSerialized]
    public int curWord;

    void Awake()
    {
        _self = this;
    }

    void OnEnable()
    {
        curWord = -1;
        NextWord();
    }

    public void NextWord()
    {
        curWord++;
        if (curWord >= words.Length)
        {
            DialogEnd();
            return;
        }
        textWord.text = words[curWord];
    }

    public void DialogEnd()
    {
        curWord = words.Length;
        gameObject.SetActive(false);
    }
}
