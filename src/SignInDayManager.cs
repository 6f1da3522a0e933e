/*
 * Loads the daily sign-in reward table from the SignInDayConfig resource in Awake and serves it
 * through a static instance, either by list position or as the whole list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SignInDayManager : MonoBehaviour
{
    public static SignInDayManager instance;

    /// <summary>
    /// 签到天数目录
    /// </summary>
    private List<SignInDayInfo> signDayList = new List<SignInDayInfo>();

    private string configName = "SignInDayConfig";

    void Awake()
    {
        instance = this;

        LoadConfig();
    }

    /// <summary>
    /// Writes an empty list to the XML file under Resources/data inside Application.dataPath.
    /// </summary>
    private void CreateConfig()
    {
        List<SignInDayInfo> itemInfoList = new List<SignInDayInfo>();
        FileUtil.writeConfigToPath<List<SignInDayInfo>>(Application.dataPath + "/Resources/data/" + configName + ".xml", itemInfoList, false);
    }

    private void LoadConfig()
    {
        FileUtil.loadConfig<List<SignInDayInfo>>(configName, ref signDayList);
    }

    /// <summary>
    /// 获取目录通过ID
    /// </summary>
    public SignInDayInfo GetSignInDayInfoByID(int _id)
    {
        if (signDayList != null && signDayList.Count > 0)
        {
            for (int i = 0; i < signDayList.Count; i++)
            {
                if (i == _id)
                {
                    return signDayList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 获取签到天数目录
    /// </summary>
    /// <returns>The sign-in day list.</returns>
    public List<SignInDayInfo> GetSignInDayList()
    {
        return signDayList;
    }
}
