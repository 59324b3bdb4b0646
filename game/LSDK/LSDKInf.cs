/*
 * LSDKManager.Initialize registers DefaultSDKInfImpl as the implementation; through it the SDK can
 * change item counts, upgrade items, read or open levels, show tips and hand over server rewards.
 */
namespace LSDK
{
    /// <summary>
    /// 游戏实现的SDK回调接口 (registered through LAldenia.RegisterSDKInf).
    /// </summary>
    public interface LSDKInf
    {
        bool ChangeItemCount(int itemId, int count, bool isBasicDataAlreadyChanged);
        int GetGameLevel(bool isMaxLevel);
        void OpenLevel(int levelCount, LOpenLevelType type);
        void ShowAlertTip(string tip);
        void UpgradeItem(int itemId, int changeLevel, bool isBasicDataAlreadyChanged);
        string getPackageData();
        void OnGotServerItemReward(string serverData);
    }
}
