using UnityEngine;

/// <summary>
/// Lives only in the battle scene ("Data" and the levels): its presence tells the screens that
/// a battle is under way. LevelManger puts it, with the hero, into the scene when a level loads.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    public static PlayerManager Instance;

    void Awake()
    {
        Instance = this;
    }
}
