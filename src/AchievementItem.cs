/*
 * Fills one achievement row. It first refreshes the gather's progress through AchievementManager,
 * then shows the description, floored progress (3.7 of 10 shows as "3/10") and a Roman level
 * numeral. A received reward overrides the completed text because it is checked last.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour
{
    public Image icon;
    public Text desciption;
    public Text currentSchedule;
    public Image schedule;
    public Text levelText;

    public void Init(AchievementGather gather)
    {
        AchievementManager.instance.UpdateScheduleByTypeFrom(gather);
        schedule.GetComponent<ImageProgress>().BindData(gather);
        desciption.text = gather.achievementInfo.GetCompleteDesc();
        currentSchedule.text = System.Math.Floor(gather.currentSchedule) + "/" + System.Math.Floor(gather.nextItem.Count);
        levelText.text = ArabitToRoman.Exchange(gather.currentIndex + 1);
        if (gather.isComplete)
        {
            currentSchedule.text = "完成!";
        }

        if (gather.isReceive)
        {
            currentSchedule.text = "已领取";
        }
    }
}
