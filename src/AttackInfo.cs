/*
 * Describes one attack upgrade from the table. Its progress (current value, level, shown and
 * unlocked flags) lives in PlayerPrefs under keys built from ID and Name. Each property arranges
 * the two differently so they don't overwrite each other: for ID 0 and Name "Gun" the keys are
 * "GunGun0", "0Gun", "0GunGun" and "Gun0Gun".
 */
using UnityEngine;

/// <summary>
/// 攻击力数据实体
/// </summary>
public class AttackInfo
{
    /// <summary>
    /// 唯一编号
    /// </summary>
    public int ID;

    /// <summary>
    /// 显示名
    /// </summary>
    public string Name;

    public string IconName;

    /// <summary>
    /// 随等级递增
    /// </summary>
    public float AddRatio;

    public AttackInfo()
    {

    }

    public AttackInfo(int _id, string _name, string _iconName, float _addRatio)
    {
        ID = _id;
        Name = _name;
        IconName = _iconName;
        AddRatio = _addRatio;
    }

    /// <summary>
    /// 当前数值 
    /// </summary>
    /// <value>The curentation.</value>
    public string CurentValue
    {
        set
        {
            PlayerPrefs.SetString(Name + Name + ID , value);
        }
        // An unsaved value reads as the empty string.
        get
        {
            return PlayerPrefs.GetString(Name + Name + ID, string.Empty);
        }
    }

    /// <summary>
    /// 当前等级
    /// </summary>
    /// <value>The current level.</value>
    public int CurrentLevel
    {
        set
        {
            PlayerPrefs.SetInt(ID + Name, value);
        }
        // An unsaved level reads as 0, which is the level AttackInfoManager prices an untouched
        // upgrade at.
        get
        {
            return PlayerPrefs.GetInt(ID + Name, 0);
        }
    }

    /// <summary>
    /// 是否显示
    /// </summary>
    public bool IsShow
    {
        set
        {
            // Stored as 1 or 0, since PlayerPrefs has no bool. Only a stored 1 reads back as true,
            // and a missing key reads as false.
            int temp = 0;
            if (value)
            {
                temp = 1;
            }
            else
            {
                temp = 0;
            }

            PlayerPrefs.SetInt(ID + Name + Name, temp);
        }
        get
        {
            return (PlayerPrefs.GetInt(ID + Name + Name, 0) == 1) ? true : false;
        }
    }

    /// <summary>
    /// 设置解锁
    /// </summary>
    /// <value><c>true</c> if this instance is unlock; otherwise, <c>false</c>.</value>
    public bool IsUnlock
    {
        set
        {
            // Uses the same 1-or-0 encoding as IsShow, under its own key.
            int temp = 0;
            if (value)
            {
                temp = 1;
            }
            else
            {
                temp = 0;
            }

            PlayerPrefs.SetInt(Name + ID + Name, temp);
        }
        get
        {
            return (PlayerPrefs.GetInt(Name + ID + Name, 0) == 1) ? true : false;
        }
    }
}
