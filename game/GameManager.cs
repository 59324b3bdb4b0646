/// <summary>
/// Where the game flow stands (role choice, a failed run ...).
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public GameState gamestate;
}
