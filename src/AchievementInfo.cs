/*
 * Defines the achievement categories and the serializable record for one achievement, with its
 * tiers held in order in AchieveItems.
 */
using System;

public enum AchievementType
{
    Achievement_GetCoin,//每共击杀500个金币足迹掉落等于当前层下装备价值 %（基础20%，最高70%）
    Achievement_KillZombie,// 每击杀100个僵尸获得金币%,每击杀500个僵尸获得钻石数量
    Achievement_KillBoss,//击杀Boss金币%装备技能掉落概率（基础3%，最高28%）
    Achievement_HighestFloor,//护盾值固定+8，并领取现金%
    Achievement_UpgradeCount,//重击攻击力+5，并领取现金%
    Achievement_ReleaseSkillCount,//技能CD时间-3，并领取现金%
    Achievement_HighestLevelOfAttack//攻击速度增加至100%,领取现金%
}

[Serializable]
public class AchievementInfo
{
    public int ID;
    public AchievementType AchiveType;
    public string Name;
    public string Desc;
    /// <summary>
    /// AchievementGather.currentIndex and showIndex index these tiers; each tier's Count is the
    /// threshold the tracked counter must reach.
    /// </summary>
    public AchieveItem[] AchieveItems;

    public AchievementInfo()
    { }

    public AchievementInfo(int _id, AchievementType _achiveType, string _name, string _desc, AchieveItem[] _achieItems)
    {
        ID = _id;
        AchiveType = _achiveType;
        Name = _name;
        Desc = _desc;
        AchieveItems = _achieItems;
    }
}
