/*
 * Holds one skill's config row: display text, type, base numbers, and level-indexed strings for
 * value, cooldown and upgrade cost. The player's current level for the skill is stored in
 * PlayerPrefs, and GetMaxLevel reads a number out of one of those strings.
 */
using System;
using UnityEngine;

[Serializable]
public class SkillInfo
{
    public int skillID;
    public string skillName;
    public string skillIconName;
    public string skillDesc;
    public float baseDuration;
    public string skillDuration;
    public SkillType skillType;
    /// <summary>
    /// 技能生效等级对应的技能带来的数值（根据具体参数作区分,可以用于工具类计算出当前技能的总数值）
    /// </summary>
    public float skillBaseValue;
    /// <summary>
    /// 技能数值详细数据(用技能生效等级和技能生效数值拼接而成,将总数值转化为当前技能数值时需要使用工具类方法)
    /// </summary>
    public string skillValue;
    /// <summary>
    /// 技能冷却时间对应的技能带来的数值（根据具体参数作区分,可以用于工具类计算出当前技能的总数值）
    /// </summary>
    public float baseCD;
    /// <summary>
    /// 技能冷却时间的详细数据(用技能生效等级和技能生效数值拼接而成,将总数值转化为当前技能数值时需要使用工具类方法)
    /// </summary>
    public string skillCD;
    /// <summary>
    /// 技能基础升级所需金币
    /// </summary>
    public float baseCoin;
    /// <summary>
    /// 技能升级所需金币详细数据(用技能生效等级和技能生效数值拼接而成,将总数值转化为当前技能数值时需要使用工具类方法)
    /// </summary>
    public string upgradeCoin;
    /// <summary>
    /// 解锁技能所需最大等级限制
    /// </summary>
    public int needMaxLevel;

    public SkillInfo()
    {
    }

    /// <summary>
    /// This constructor leaves baseDuration, skillBaseValue, baseCD and baseCoin at 0.
    /// </summary>
    public SkillInfo(int _skillid, string _skillName, string _iconName, string _skillDesc, string _skillDuration, SkillType _skillType, string _skillValue, string _skillCD, string _needCoin, int _needMaxLevel)
    {
        this.skillID = _skillid;
        this.skillName = _skillName;
        this.skillIconName = _iconName;
        this.skillDesc = _skillDesc;
        this.skillDuration = _skillDuration;
        this.skillType = _skillType;
        this.skillValue = _skillValue;
        this.skillCD = _skillCD;
        this.upgradeCoin = _needCoin;
        this.needMaxLevel = _needMaxLevel;
    }

    /// <summary>
    /// 当前技能等级
    /// </summary>
    public int CurrentLevel
    {
        get
        {
            // The key is skillID and skillName joined as text, so 3 and "Wind" give "3Wind"; a
            // skill with no saved value reads as level 1.
            return PlayerPrefs.GetInt(skillID + skillName, 1);
        }
        set
        {
            PlayerPrefs.SetInt(skillID + skillName, value);
        }
    }

    public int GetMaxLevel(string _properText)
    {
        // Splits on both '|' and ',', dropping empty pieces, then parses the second-to-last piece:
        // "1,10|5,20" gives 1, 10, 5, 20 and returns 5.
        string[] strArr = _properText.Split(new char[] { '|', ',' }, StringSplitOptions.RemoveEmptyEntries);
        if (strArr != null && strArr.Length > 1)
        {
            return int.Parse(strArr[strArr.Length - 2]);
        }
        return 0;
    }
}
