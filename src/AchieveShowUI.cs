/*
 * Shows the achievement name with a Roman level, then advances tempShowIndex while it is at most
 * showIndex, so repeated calls show successive levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchieveShowUI : MonoBehaviour {

    public Text text;

    public void Init(AchievementGather _gather)
    {
        text.text = _gather.achievementInfo.Name + " "  + ArabitToRoman.Exchange(_gather.tempShowIndex + 1);
        if (_gather.tempShowIndex <= _gather.showIndex)
        {
            _gather.tempShowIndex++;
        }
    }
}
