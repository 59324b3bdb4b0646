using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the achievement list (prefab UI/Achievement): name, description, progress as a bar
/// or as a count, the reward and a done mark.
/// </summary>
public class AchievementCell : MonoBehaviour
{
    public Text textName;
    public Text textContent;
    public GameObject objBar;
    public Image imgBar;
    public Text textProgress;
    public Image imgReward;
    /// <summary>Reward icons indexed by ItemType.</summary>
    public Sprite[] spReward;
    public Text textReward;
    public GameObject objDone;

    public void SetDisplay(bool isAchieve, bool isBar, int achieveNum, int goalNum, string name, string content, ItemType itemType, int rewardNum)
    {
        textName.text = name;
        textContent.text = content;
        objBar.SetActive(isBar);
        imgBar.fillAmount = goalNum > 0 ? Mathf.Min(achieveNum, goalNum) / (float)goalNum : 0;
        textProgress.text = string.Format("{0}/{1}", achieveNum, goalNum);
        if ((int)itemType < spReward.Length)
        {
            imgReward.sprite = spReward[(int)itemType];
        }
        textReward.text = rewardNum.ToString();
        objDone.SetActive(isAchieve);
    }
}
