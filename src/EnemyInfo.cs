/*
 * Holds one enemy type's tuning values, filled either field by field or through the full
 * constructor, plus helpers that read its comma-separated text fields. A reward range such as
 * CoinNum "3,6" becomes a random drop count. Other list fields are read by 1-based position, as
 * text or as a float. The text must hold plain comma-separated values, since any parse failure
 * throws.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EnemyInfo
{
    
    public int ID;
    public EnemyType enemyType;
    public int Score;
    public float AttackInterval;
    public string CoinNum;          //怪的掉落金币最小数量和最大值 “开始值，最大值”
    public string EnergyPotNum;     //怪的掉落能量壶最小数量和最大值 “开始值，最大值”
    public string Name;             //怪的名字
    public string Desc;             //怪的描述
    public string DeadSound;        //死亡音效
    public string WalkSound;        //移动音效
    public string HurtSound;        //受击音效
    public string PrefabPath;       //模型路径
    public int WalkAnimatiorCount;
    public float HP;                //怪的血量
    public float Restance;          //怪的抗性强度
    public float MoveSpeed;         //怪的移动速度
    public float AttackValue;       //怪的每次攻击的伤害值
    public string modelId;          //怪物的模型类型（1,2,3,4）通过模型类型加载不同模型
    public int IsHurtInteruptBehave;    //怪是否被攻击后打断行为（1是,2否,3随机）
    public string EnemySkillID;         //怪物技能ID

    public EnemyInfo()
    {
        
    }
    public EnemyInfo(int _id,EnemyType _enemyType, int _score, float _attackInterval,
        string _coinNum, string _energyPotNum,string _name, string _desc,
        string _deadsound, string _walksound, string _hurtsound, int _walkAnimatorCount, string _prefabPath,
        float _hp, float _restance, float _moveSpeed, float _attack
        , string _modelID, int _interuptBehave, string _skillID)
    {
        ID = _id;
        enemyType = _enemyType;
        Score = _score;
        AttackInterval = _attackInterval;
        CoinNum = _coinNum;
        EnergyPotNum = _energyPotNum;
        Name = _name;
        Desc = _desc;
        DeadSound = _deadsound;
        WalkSound = _walksound;
        HurtSound = _hurtsound;
        WalkAnimatiorCount = _walkAnimatorCount;
        PrefabPath = _prefabPath;
        HP = _hp;
        Restance = _restance;
        MoveSpeed = _moveSpeed;
        AttackValue = _attack;
        modelId = _modelID;
        IsHurtInteruptBehave = _interuptBehave;
        EnemySkillID = _skillID;
    }
    /// <summary>
    /// Expects at least two comma-separated integers. For "3,6" it calls Random.Range(3, 7), whose
    /// int form excludes the upper bound, so the result is 3 to 6 inclusive. A single value throws
    /// IndexOutOfRangeException and a non-number throws FormatException.
    /// </summary>
    public int RewardDropNum(string _text)
    {
        string[] inttext = _text.Split(',');
        return UnityEngine.Random.Range(int.Parse(inttext[0]), int.Parse(inttext[1]) + 1);
    }

    /// <summary>
    /// The index is 1-based, so "a,b,c" with _index 2 returns "b". An _index of 0 or one past the
    /// end returns an empty string.
    /// </summary>
    public string GetStringTextByIndex(string _text, int _index)
    {
        string[] strText = _text.Split(',');
        for (int i = 0; i < strText.Length; i++)
        {
            if (i == _index - 1)
            {
                return strText[i].ToString();
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// Returns the 1-based _index-th entry as a float, but only when _index is at most the entry
    /// count; for example "1.5,2,3" with _index 3 gives 3. Every other index gives 0.
    /// </summary>
    private float GetNumberFromText(string _text, int _index)
    {
        string[] strText = _text.Split(',');
        if (_index <= strText.Length)
        {
            for (int i = 0; i < strText.Length; i++)
            {
                if (i == _index - 1)
                {
                    return float.Parse(strText[i], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }
        return 0;
    }
}
