/// <summary>
/// The game's own scene state (not UnityEngine.SceneManagement): the fighter in play and the
/// trial ("试用") hero. When a run uses a trial hero, isShiYongX is set and OriOuBuLevel keeps the
/// hero's level from before the trial boost, which the result screens put back.
/// </summary>
public class SceneManager : Singleton<SceneManager>
{
    public bool isShiYongX;
    public int OriOuBuLevel;
    public Player nowPlayer;
}
