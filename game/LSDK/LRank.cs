namespace LSDK
{
    /// <summary>
    /// 排行数据: the player's best score and distance, kept in PlayerPrefs.
    /// </summary>
    public static class LRank
    {
        public static int highestScore;
        public static float highestDistance;

        public static void Initialize()
        {
            highestScore = LPlayerUtils.GetInt("lrank_highestScore", 0);
            highestDistance = LPlayerUtils.GetFloat("lrank_highestDistance", 0f);
        }
    }
}
