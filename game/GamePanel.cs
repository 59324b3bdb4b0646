using UnityEngine;

/// <summary>
/// In-game HUD: the two control pads (0 forward, 1 cross; the saved DataManager.controlKind picks
/// one), the revive prompt and the tutorial steps of each pad. UIManager.panelGame points here.
/// </summary>
public class GamePanel : MonoBehaviour
{
    public Transform tfRevive;
    public GameObject[] controlPad;
    public TeachStep tutorialForward;
    public TeachStep tutorialCorss;

    void Awake()
    {
        Singleton<UIManager>.mInstance.panelGame = this;
    }

    void Start()
    {
        if (controlPad.Length >= 2)
        {
            bool cross = DataManager.Instance.controlKind == 2;
            controlPad[0].SetActive(!cross);
            controlPad[1].SetActive(cross);
        }
    }

    /// <summary>
    /// Releases every held pad button: switching the shown pad off and on drops its pressed state.
    /// </summary>
    public void AllPressUp()
    {
        foreach (GameObject pad in controlPad)
        {
            if (pad.activeSelf)
            {
                pad.SetActive(false);
                pad.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The hero dies for good (no revive taken): the run is over and the failure screen opens.
    /// </summary>
    public void Dead()
    {
        tfRevive.gameObject.SetActive(false);
        LevelManger.Instance.isGameOver = true;
        GameManager.Instance.gamestate = GameState.Failed;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelFailure);
    }
}
