/// <summary>
/// Tutorial triggers; PanelTutorial picks its stage by this value.
/// </summary>
public enum TeachEnum
{
    None,
    Forward,
    Cross,
    LevelUp,
    Reward
}
