/*
 * Loads the attack-upgrade table in Awake, derives a base attack value for each entry, and
 * combines those values with each entry's saved level to decide whether any upgrade is affordable.
 * Loading must come before AddAttackBasicValue, since the base values are built from the loaded
 * list. Both use list positions as keys, which keeps attackBasicValue[i] in step with
 * attackInfoList[i].
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackInfoManager : MonoBehaviour
{
    public static AttackInfoManager instance;

    /// <summary>
    /// 攻击力目录
    /// </summary>
    private List<AttackInfo> attackInfoList = new List<AttackInfo>();

    /// <summary>
    /// 攻击力初始值
    /// </summary>
    private Dictionary<int, float> attackBasicValue = new Dictionary<int, float>();

    private string configName = "AttackInfoConfig";

    void Awake()
    {
        instance = this;

        LoadConfig();
        AddAttackBasicValue();
    }

    /// <summary>
    /// Writes a one-entry sample list to the XML file under Resources/data inside
    /// Application.dataPath.
    /// </summary>
    private void CreateConfig()
    {
        List<AttackInfo> itemInfoList = new List<AttackInfo>();
        itemInfoList.Add(new AttackInfo(0, "ss", "name", 1.0f));
        FileUtil.writeConfigToPath<List<AttackInfo>>(Application.dataPath + "/Resources/data/" + configName + ".xml", itemInfoList, false);
    }

    private void LoadConfig()
    {
        FileUtil.loadConfig<List<AttackInfo>>(configName, ref attackInfoList);
    }

    /// <summary>
    /// 获取目录通过ID
    /// </summary>
    public AttackInfo GetAttackInfoByID(int _id)
    {
        if (attackInfoList != null && attackInfoList.Count > 0)
        {
            for (int i = 0; i < attackInfoList.Count; i++)
            {
                if (_id == i)
                {
                    return attackInfoList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Turns the panel's red marker on as soon as the current coins reach any entry's upgrade
    /// price, and off when none is reachable. Each price is the entry's base value passed through
    /// BasicAttackPrice, then its saved CurrentLevel through UpgradeAttackPrice.
    /// </summary>
    public void RedImageShow()
    {
        if (attackInfoList != null && attackInfoList.Count > 0)
        {
            for (int i = 0; i < attackInfoList.Count; i++)
            {
                if (CoinManager.instance.ShowCurrentCoins() >= Extension.BasicAttackPrice(attackBasicValue[i]).UpgradeAttackPrice(attackInfoList[i].CurrentLevel))
                {
                    if (GameRunPanel.instance != null)
                    {
                        GameRunPanel.instance.SetAttributeRedShow(true);
                    }
                    return;
                }
            }
        }
        if (GameRunPanel.instance != null)
        {
            GameRunPanel.instance.SetAttributeRedShow(false);
        }
    }

    /// <summary>
    /// 获取攻击力目录
    /// </summary>
    /// <returns>The attack info list.</returns>
    public List<AttackInfo> GetAttackInfoList()
    {
        return attackInfoList;
    }

    public Dictionary<int, float> GetAttackBasicValueDic()
    {
        return attackBasicValue;
    }

    /// <summary>
    /// Entry 0 gets a base of 20, and each later entry multiplies the previous base by its own
    /// AddRatio, so ratios 1.5 and 2 on entries 1 and 2 give 20, 30 and 60. Entry 0's AddRatio is
    /// never read. Dictionary.Add throws on a repeated key, so this must run only once per
    /// instance.
    /// </summary>
    private void AddAttackBasicValue()
    {
        if (attackInfoList != null && attackInfoList.Count > 0)
        {
            for (int i = 0; i < attackInfoList.Count; i++)
            {
                if (i == 0)
                {
                    attackBasicValue.Add(0, 20);
                }
                else
                {
                    attackBasicValue.Add(i, attackBasicValue[i - 1] * attackInfoList[i].AddRatio);
                }
            }
        }
    }

    /// <summary>
    /// Prints through Debug.LogError, so each line shows as an error in the console.
    /// </summary>
    private void ShowAttackBasicValue()
    {
        if (attackBasicValue != null && attackBasicValue.Count > 0)
        {
            foreach (KeyValuePair<int, float> item in attackBasicValue)
            {
                Debug.LogError("value:attack: " + item.Key + " value: " + item.Value);
            }
        }
    }

    private void ShowAttackBasicPrice()
    {
        if (attackBasicValue != null && attackBasicValue.Count > 0)
        {
            foreach (KeyValuePair<int, float> item in attackBasicValue)
            {
                Debug.LogError("price:attack: " + item.Key + " price: " + item.Value.BasicAttackPrice());
            }
        }
    }
}
