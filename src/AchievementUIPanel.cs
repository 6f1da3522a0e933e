/*
 * Closes the achievement screen. It restores the previous game state, resumes monster spawning and
 * the game, and clears the list rows. The achievement red dot shows only when AchievementManager
 * reports a completed achievement.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AchievementUIPanel : MonoBehaviour
{
    public static AchievementUIPanel instance;

    private void Awake()
    {
        instance = this;
    }

    public void OnBackClick()
    {
        CommonDefine.CurrentGameState = CommonDefine.LastGameState;
        MonsterPointerManager.instance.SetCanStaratSpawn(true);
        AchievementPanel.instance.DeleteChild();
        GameController.instance.PauseGame(false);

        if (AchievementManager.instance.IsAchievementComplete())
        {
            GameRunPanel.instance.SetAchieveRedShow(true);
        }
        else
        {
            GameRunPanel.instance.SetAchieveRedShow(false);
        }

        gameObject.SetActive(false);
    }
}
