// The host's part of the game: the objects the first scene holds, built from their placeholder
// prefabs, and the player loop run in real time until the game exits.
using UnityEngine;

public static class GameHost
{
    /// <summary>
    /// Builds the first scene: the SDK object (LAldenia with MissionOrderCensor) and UIStart, which
    /// opens the loading panel and then the main menu. The managers make themselves on first use.
    /// </summary>
    public static void Boot()
    {
        Object.Instantiate(Resources.Load<LAldenia>("LAldenia"));
        Object.Instantiate(Resources.Load<UIStart>("UI/UIStart"));
    }

    public static void Main(string[] args)
    {
        Boot();
        EngineLoop.RunRealTime(args.Length > 0 ? float.Parse(args[0]) : float.MaxValue);
    }
}
