/// <summary>
/// Game flow state kept by GameManager.
/// </summary>
public enum GameState
{
    ChooseRole,
    Playing,
    Failed
}
