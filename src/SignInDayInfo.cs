/*
 * Serializable record of one sign-in day: its icon name, description and reward text.
 */
using UnityEngine;

[System.Serializable]
public class SignInDayInfo
{
    public int ID;

    /// <summary>
    /// 图标
    /// </summary>
    public string IconName;

    /// <summary>
    /// 描写
    /// </summary>
    public string Desc;

    public string Reward;

    public SignInDayInfo()
    {

    }

    public SignInDayInfo(int _id, string _iconName, string _desc, string _reward)
    {
        ID = _id;
        IconName = _iconName;
        Desc = _desc;
        Reward = _reward;
    }
}
