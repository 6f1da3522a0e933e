/*
 * Describes one item from the item table, with its owned count kept in PlayerPrefs rather than in
 * the table.
 */
using UnityEngine;

/// <summary>
/// 道具数据实体
/// </summary>
[System.Serializable]
public class ItemInfo
{
    /// <summary>
    /// 唯一编号
    /// </summary>
    public int ID;

    /// <summary>
    /// 显示名
    /// </summary>
    public string Name;

    /// <summary>
    /// 图标
    /// </summary>
    public string IconName;

    /// <summary>
    /// 描写
    /// </summary>
    public string Desc;

    /// <summary>
    /// 价格
    /// </summary>
    public double Price;

    /// <summary>
    /// 伤害值
    /// </summary>
    public float DamageValue;

    public ItemInfo()
    {

    }

    public ItemInfo(int _id, string _name, string _iconName, string _desc, double _price, float _damage)
    {
        ID = _id;
        Name = _name;
        IconName = _iconName;
        Desc = _desc;
        Price = _price;
        DamageValue = _damage;
    }

    /// <summary>
    /// 道具个数
    /// </summary>
    public string ItemCount
    {
        // Stored under the key formed by ID followed by Name, so 2 and "Bomb" give "2Bomb". Two
        // items whose pair forms the same text, such as 1 with "2X" and 12 with "X", share one
        // count. A missing key reads as "0".
        set
        {
            PlayerPrefs.SetString(ID + Name, value);
        }
        get
        {
            return PlayerPrefs.GetString(ID + Name, "0");
        }
    }
}
