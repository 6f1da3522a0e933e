using System;
using UnityEngine;

/// <summary>
/// The game's formulas and small helpers, called as Extension.X(...) or as extension methods.
/// </summary>
public static class Extension
{
    private static string[] bigValueUnits = { "", "K", "M", "B", "T" };

    #region 数值公式

    /// <summary>
    /// Coins a kill is worth on a floor (1-based): the base times the floor, so (10, 1) gives 10.
    /// </summary>
    public static double GoldCoinOutput(int _baseValue, int _floor)
    {
        return (double)_baseValue * _floor;
    }

    /// <summary>
    /// A walker's health on a floor (1-based): the config HP times the floor.
    /// </summary>
    public static double NormalZombieBlood(float _hp, int _floor)
    {
        return (double)_hp * _floor;
    }

    /// <summary>
    /// A boss's health: callers pass the 0-based floor index, so the config HP times index + 1.
    /// </summary>
    public static double GetBossBlood(this float _hp, int _floor)
    {
        return (double)_hp * (_floor + 1);
    }

    /// <summary>
    /// Price of an attack at level 0: twice its base value.
    /// </summary>
    public static double BasicAttackPrice(this float _baseValue)
    {
        return BasicAttackPrice((double)_baseValue);
    }

    public static double BasicAttackPrice(this double _baseValue)
    {
        return _baseValue * 2;
    }

    /// <summary>
    /// Price of the upgrade from a level: the level-0 price times level + 1.
    /// </summary>
    public static double UpgradeAttackPrice(this double _price, int _level)
    {
        return _price * (_level + 1);
    }

    /// <summary>
    /// The attack a level adds: every level adds the base value once, so level L is worth
    /// base × (L + 1).
    /// </summary>
    public static double UpgradeAttackValue(this float _baseValue, int _level)
    {
        return _baseValue;
    }

    /// <summary>
    /// Attack ratio one ascension adds: one hundredth of the floor (1-based), floor 51 adds 0.51.
    /// </summary>
    public static float SingleRebornRatio(int _floor)
    {
        return _floor * 0.01f;
    }

    /// <summary>
    /// _text holds pairs "upToLevel,step" joined by ',' or '|' ("10,0.8,20,1.2"): level 1 is the
    /// base, each later level adds the step of the first pair whose upToLevel it does not pass
    /// (the last pair's step past the end).
    /// </summary>
    public static float CalculateValueGrowByCurrentLevel(this string _text, int _level, float _baseValue)
    {
        string[] strArr = _text.Split(new char[] { '|', ',' }, StringSplitOptions.RemoveEmptyEntries);
        float value = _baseValue;
        for (int level = 2; level <= _level; level++)
        {
            float step = 0;
            for (int i = 0; i + 1 < strArr.Length; i += 2)
            {
                step = float.Parse(strArr[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                if (level <= int.Parse(strArr[i]))
                {
                    break;
                }
            }
            value += step;
        }
        return value;
    }

    #endregion

    #region 工具

    /// <summary>
    /// A random value from [_min1, _max1] or from [_min2, _max2], each range picked half the time.
    /// </summary>
    public static int GetRandomFromNotContinueNum(int _min1, int _max1, int _min2, int _max2)
    {
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            return UnityEngine.Random.Range(_min1, _max1 + 1);
        }
        return UnityEngine.Random.Range(_min2, _max2 + 1);
    }

    public static float GetRandomFromNotContinueNum(float _min1, float _max1, float _min2, float _max2)
    {
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            return UnityEngine.Random.Range(_min1, _max1);
        }
        return UnityEngine.Random.Range(_min2, _max2);
    }

    /// <summary>
    /// Short text of a big number: whole numbers below 1000 (999), then two decimals with K, M, B
    /// or T (1.23K, 4.56M).
    /// </summary>
    public static string BigValueToString(this double _value)
    {
        int unit = 0;
        while (_value >= 1000 && unit < bigValueUnits.Length - 1)
        {
            _value /= 1000;
            unit++;
        }
        if (unit == 0)
        {
            return Math.Floor(_value).ToString();
        }
        return _value.ToString("F2") + bigValueUnits[unit];
    }

    /// <summary>
    /// A clone of the prefab at the Resources path.
    /// </summary>
    public static GameObject GetPrefabFromResource(this string _path)
    {
        return GameObject.Instantiate(Resources.Load<GameObject>(_path));
    }

    /// <summary>
    /// The comma-separated numbers of the text: "0,100,2,1" gives 0, 100, 2, 1.
    /// </summary>
    public static double[] ParseStringToIntArray(this string _text)
    {
        string[] strArr = _text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        double[] result = new double[strArr.Length];
        for (int i = 0; i < strArr.Length; i++)
        {
            result[i] = double.Parse(strArr[i]);
        }
        return result;
    }

    /// <summary>
    /// Gives the object back to UResourceManager's pool.
    /// </summary>
    public static void Recycle(this Transform _transform)
    {
        UResourceManager.ReSpawn(_transform.gameObject);
    }

    /// <summary>
    /// The achievement's Desc with the target of its current tier put in for {0}.
    /// </summary>
    public static string GetCompleteDesc(this AchievementInfo _info)
    {
        AchievementGather gather = AchievementManager.instance.GetAchieveGroup(_info.AchiveType);
        return string.Format(_info.Desc, _info.AchieveItems[gather.currentIndex].Count);
    }

    #endregion
}
