using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Star row of the hero or pet showcase: one lit star per stage. A refresh right after a level-up
/// press (isInLevelUp) replays the effect on a newly lit star.
/// </summary>
public class Prosperity : MonoBehaviour
{
    public GameObject[] stars;
    public GameObject upEffect;
    [NonSerialized]
    public bool isInLevelUp = false;
    private int shownStage = -1;

    public void UpdataProsperity()
    {
        ShowStars(DataManager.Instance._savePlayers[DataManager.Instance.curPlayerI].stageI);
    }

    public void UpdataPetProsperity(int pet)
    {
        ShowStars(DataManager.Instance._savePets[pet].petStageI);
    }

    /// <summary>
    /// After a one-key max of a hero: lights the stars one by one from beforeStage, then onDone.
    /// Real-time waits, so the stars also fill while a popup pauses the game.
    /// </summary>
    public IEnumerator MaxStar(int beforeStage, Action onDone)
    {
        ShowStars(beforeStage);
        for (int i = shownStage; i < stars.Length; i++)
        {
            float end = Time.unscaledTime + 0.2f;
            while (Time.unscaledTime < end)
            {
                yield return null;
            }
            stars[i].SetActive(true);
            shownStage = i + 1;
        }
        if (onDone != null)
        {
            onDone();
        }
    }

    public IEnumerator MaxPetStar(int beforeStage, Action onDone)
    {
        return MaxStar(beforeStage, onDone);
    }

    private void ShowStars(int stage)
    {
        int lit = stage < 0 ? 0 : Mathf.Min(stage, stars.Length);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < lit);
        }
        if (isInLevelUp && shownStage >= 0 && lit > shownStage)
        {
            upEffect.transform.position = stars[lit - 1].transform.position;
            upEffect.SetActive(false);
            upEffect.SetActive(true);
        }
        isInLevelUp = false;
        shownStage = lit;
    }
}
