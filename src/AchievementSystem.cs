/*
 * Tracks achievement tier progress against the game's global counters. For each category the
 * matching counter (coins, highest floor, kills, upgrades, skill uses, attack level, boss kills)
 * is compared with a tier's Count. CalculateCurrentAchieveProcess marks the current tier complete
 * and may fire a callback, AchievePouUps queues pop-ups through its own showIndex, and OnReceive
 * advances to the next tier after a reward is taken. The isShow flag is shared by all categories,
 * so once one callback fires no other fires until OnReceive moves some achievement to a new tier.
 */
using System;
using System.Linq;
using UnityEngine;

public class AchievementSystem : MonoBehaviour
{
    public static AchievementSystem instance;
    AchievementGather currentAchieveGather;
    bool isShow;

    void Awake()
    {
        instance = this;
    }

    public void CalculateCurrentAchieveProcess(AchievementType _type, System.Action _callBack = null)
    {
        // 800 survives only when _type matches no case; every current enum value has one.
        double _count = 800d;
        AchievementGather achieveGather = AchievementManager.instance.GetAchieveGroup(_type);

        switch (_type)
        {
            case AchievementType.Achievement_GetCoin:
                _count = CoinManager.instance.ShowCurrentCoins();
                break;
            case AchievementType.Achievement_HighestFloor:
                _count = CommonDefine.HighestFloor;
                break;
            case AchievementType.Achievement_HighestLevelOfAttack:
                _count = CommonDefine.HighestLevelOfAttack;
                break;
            case AchievementType.Achievement_KillZombie:
                _count = CommonDefine.KillZOmbieCount;
                break;
            case AchievementType.Achievement_ReleaseSkillCount:
                _count = CommonDefine.ReleaseSkillCount;
                break;
            case AchievementType.Achievement_UpgradeCount:
                _count = CommonDefine.UpgradeCount;
                break;
            case AchievementType.Achievement_KillBoss:
                _count = CommonDefine.KillBossCount;
                break;
        }
        // Only the current tier is tested, so one call completes at most one tier even if the
        // counter is past several. For example, a tier Count of 100 with 120 kills becomes
        // complete.
        if (!achieveGather.isComplete)
        {
            if (achieveGather.achievementInfo.AchieveItems[achieveGather.currentIndex].Count <= _count)
            {
                achieveGather.isComplete = true;
                if (!isShow)
                {
                    isShow = true;
                    if (_callBack != null)
                    {
                        _callBack();
                    }
                }
            }
        }
        // This method only ever turns the red dot on, and it checks whether or not this call
        // completed anything.
        if (AchievementManager.instance.IsAchievementComplete())
        {
            GameRunPanel.instance.SetAchieveRedShow(true);
        }
    }

    public void AchievePouUps(AchievementType _type)
    {
        double _count = 800d;
        AchievementGather achieveGather = AchievementManager.instance.GetAchieveGroup(_type);

        switch (_type)
        {
            case AchievementType.Achievement_GetCoin:
                _count = CoinManager.instance.ShowCurrentCoins();
                break;
            case AchievementType.Achievement_HighestFloor:
                _count = CommonDefine.HighestFloor;
                break;
            case AchievementType.Achievement_HighestLevelOfAttack:
                _count = CommonDefine.HighestLevelOfAttack;
                break;
            case AchievementType.Achievement_KillZombie:
                _count = CommonDefine.KillZOmbieCount;
                break;
            case AchievementType.Achievement_ReleaseSkillCount:
                _count = CommonDefine.ReleaseSkillCount;
                break;
            case AchievementType.Achievement_UpgradeCount:
                _count = CommonDefine.UpgradeCount;
                break;
            case AchievementType.Achievement_KillBoss:
                _count = CommonDefine.KillBossCount;
                break;
        }
        // showIndex advances independently of currentIndex, one tier per call, so pop-ups can run
        // ahead of received rewards; totalProcess is treated as the last valid tier index.
        if (achieveGather.showIndex <= achieveGather.totalProcess)
        {
            if (achieveGather.achievementInfo.AchieveItems[achieveGather.showIndex].Count <= _count)
            {
                AchievementUIShowManager.instance.AddItemToStack(achieveGather);
                achieveGather.showIndex++;
            }
        }
    }

    public void OnReceive(AchievementGather _achieveGather)
    {
        // Example with totalProcess 2: a currentIndex of 1 becomes 2 and tier 2 becomes nextItem.
        // A currentIndex of 2 becomes 3, is clamped back to 2, and the achievement is flagged
        // received and complete for good.
        if (_achieveGather.currentIndex <= _achieveGather.totalProcess)
        {
            _achieveGather.currentIndex++;
            if (_achieveGather.currentIndex > _achieveGather.totalProcess)
            {
                _achieveGather.currentIndex = _achieveGather.totalProcess;
                _achieveGather.nextItem = _achieveGather.achievementInfo.AchieveItems[_achieveGather.totalProcess];
                _achieveGather.isReceive = true;
                _achieveGather.isComplete = true;
            }
            else
            {
                _achieveGather.nextItem = _achieveGather.achievementInfo.AchieveItems[_achieveGather.currentIndex];
                _achieveGather.isReceive = false;
                _achieveGather.isComplete = false;
                // Clearing isShow re-arms the completion callback for every category.
                isShow = false;
            }
        }
    }
}
