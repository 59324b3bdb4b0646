// The host's part of the game: the objects the first scene holds, built from their placeholder
// prefabs, and the player loop run in real time until the game exits.
using System.Threading;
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

    /// <summary>Runs until the game exits (or for the seconds given); each line typed is the device's back key.</summary>
    public static void Main(string[] args)
    {
        int backPresses = 0;
        new Thread(() => { while (System.Console.ReadLine() != null) Interlocked.Increment(ref backPresses); }) { IsBackground = true }.Start();
        Boot();
        float end = args.Length > 0 ? float.Parse(args[0]) : float.MaxValue;
        while (!EngineLoop.IsQuitting && Time.unscaledTime < end)
        {
            EngineLoop.RunRealTime(0.1f);
            if (backPresses > 0 && Interlocked.Decrement(ref backPresses) >= 0)
            {
                UIManager.Instance.OnBackKey();
            }
        }
    }
}
