using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chapter's three star goals (from the chapter config) with the fighting power recommended for it.
/// </summary>
public class LevelInfo
{
    public LevelGoal[] levelGoals;
    public int RecommendPower;
}

/// <summary>
/// Loads the levels and keeps the counters of the run in play, which the result screens read
/// against the chapter's goals. The fighting itself (enemies, hits), which is not among these scripts,
/// would report into these counters.
/// </summary>
public class LevelManger : DDOLSingleton<LevelManger>
{
    public static LevelManger Instance
    {
        get { return mInstance; }
    }

    static readonly string[] enemyNames = { "小怪兽", "飞行怪兽", "精英怪兽", "怪兽首领" };

    public LevelInfo[] levelInfors;
    public LevelInfo[] levelStarsInfors;
    // The escorted ship of a Guard level registers itself here.
    [System.NonSerialized]
    public SpaceShip spaceShip;

    public bool isGameOver = true;
    public bool CurIsUsePet;
    public int curKillEnemyWaveNum;
    public int curReviveNum;
    public float curLevelUsedTm;
    public int curPlayerMaxComboNum;
    public int curLevelEnemyKillCnt;
    public Dictionary<EnemyType, int> enemyKillNums = new Dictionary<EnemyType, int>();

    void Awake()
    {
        List<LevelGoal[]> goals = ConfigData.Instance().levelGoalConfigData;
        levelInfors = new LevelInfo[goals.Count];
        levelStarsInfors = new LevelInfo[goals.Count];
        for (int i = 0; i < goals.Count; i++)
        {
            levelInfors[i] = new LevelInfo { levelGoals = ConfigData.Instance().levelOwnGoalConfigData[i], RecommendPower = ConfigData.Instance().recommendPowerConfigData[i] };
            levelStarsInfors[i] = new LevelInfo { levelGoals = goals[i], RecommendPower = levelInfors[i].RecommendPower };
        }
    }

    void Update()
    {
        if (!isGameOver)
        {
            curLevelUsedTm += Time.deltaTime;
        }
    }

    public string EnemyName(EnemyType t)
    {
        return enemyNames[(int)t];
    }

    /// <summary>
    /// Whether every enemy count the goal names was killed.
    /// </summary>
    public bool CheckEnemyTypeKill(LevelGoal g)
    {
        foreach (EnemyGoal eg in g.enemyGoal)
        {
            int n;
            enemyKillNums.TryGetValue(eg.enmeyType, out n);
            if (n < eg.enemyMount)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Starts the chapter: level 0 is scene "111", level 7 is "231" (planet, chapter, stage 1).
    /// </summary>
    public void loadGameLevel(int levelIndex)
    {
        DataManager.Instance.selectChapterI = levelIndex;
        LoadGameLevelByName(string.Format("{0}{1}1", levelIndex / 5 + 1, levelIndex % 5 + 1));
    }

    /// <summary>
    /// Loads the level's scene behind the loading panel, then starts the run: fresh counters,
    /// the hero in the scene and the in-game HUD.
    /// </summary>
    public void LoadGameLevelByName(string sceneName)
    {
        isGameOver = true;
        spaceShip = null;
        CurIsUsePet = false;
        curKillEnemyWaveNum = 0;
        curReviveNum = 0;
        curLevelUsedTm = 0;
        curPlayerMaxComboNum = 0;
        curLevelEnemyKillCnt = 0;
        enemyKillNums.Clear();
        StopAllCoroutines();
        StartCoroutine(LoadLevel(sceneName));
    }

    IEnumerator LoadLevel(string sceneName)
    {
        PanelLoading loading = UIManager.Instance.OpenUI(EnumUIType.PanelLoading).GetComponent<PanelLoading>();
        yield return StartCoroutine(loading.StartLoadScene(sceneName));
        UIManager.Instance.CloseUI(EnumUIType.PanelLoading);
        if (!PlayerManager.Instance)
        {
            Instantiate(Resources.Load("Scene/PlayerManager"));
        }
        if (!Player.Instance)
        {
            Instantiate(Resources.Load("Scene/Player"));
        }
        Player.Instance.curHp = Player.Instance.HpBase;
        Player.Instance.isDead = false;
        Player.Instance.SetAnimation(PlayerStateType.Idle);
        SceneManager.Instance.nowPlayer = Player.Instance;
        DataManager.Instance.coinsGetInGame = 0;
        DataManager.Instance.gameStartTm = Time.time;
        GameManager.Instance.gamestate = GameState.Playing;
        isGameOver = false;
        UIManager.Instance.OpenUI(EnumUIType.GamePanel);
    }

    /// <summary>
    /// "我要变强" after a defeat: the run is lost and the pet upgrade popup opens over the
    /// failure screen.
    /// </summary>
    public void DeadPanelOpen()
    {
        isGameOver = true;
        GameManager.Instance.gamestate = GameState.Failed;
        UIManager.Instance.OpenUI(EnumUIType.PanelPetUpdate2);
    }
}
