using System;

/// <summary>
/// Kind of a chapter star goal.
/// </summary>
public enum ChapterGoalType
{
    Rechive,
    BossMutiple,
    EnemyMutiple,
    EnemyWaveMutiple,
    HpHave,
    NoDead,
    Revive,
    TimeLimit,
    Combo,
    EnemyKillCnt,
    Guard
}

/// <summary>
/// Enemy kinds named by kill goals.
/// </summary>
public enum EnemyType
{
    Soldier,
    Flyer,
    Elite,
    Boss
}

/// <summary>
/// Enemies of one type that a kill goal asks for.
/// </summary>
[Serializable]
public class EnemyGoal
{
    public EnemyType enmeyType;
    public int enemyMount;
}

/// <summary>
/// One star goal of a chapter (read from Resources/Config/chapters.json).
/// </summary>
[Serializable]
public class LevelGoal
{
    public ChapterGoalType chapterGoalType;
    public EnemyGoal[] enemyGoal = new EnemyGoal[0];
    public int waveMutiple;
    public float hpSurplus;
    public int reviveCount;
    public float limitTm;
    public int comboCount;
    public int enemyKillCnt;
}
