/*
 * Keeps the item table loaded from the ItemConfig resource in Awake and exposes it through a
 * static instance, looking items up by list position. Counts live in PlayerPrefs through
 * ItemInfo.ItemCount, so Add and Reduce here change saved progress. Both then ask SkillUIManager,
 * when it exists, to refresh its counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemInfoManager : MonoBehaviour
{
    public static ItemInfoManager instance;

    /// <summary>
    /// 道具目录
    /// </summary>
    private List<ItemInfo> itemInfoList = new List<ItemInfo>();

    private string configName = "ItemConfig";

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
        List<ItemInfo> itemInfoList = new List<ItemInfo>();
        FileUtil.writeConfigToPath<List<ItemInfo>>(Application.dataPath + "/Resources/data/" + configName + ".xml", itemInfoList, false);
    }

    private void LoadConfig()
    {
        FileUtil.loadConfig<List<ItemInfo>>(configName, ref itemInfoList);
    }

    /// <summary>
    /// 获取目录通过ID
    /// </summary>
    public ItemInfo GetItemInfoByID(int _id)
    {
        if (itemInfoList != null && itemInfoList.Count > 0)
        {
            for (int i = 0; i < itemInfoList.Count; i++)
            {
                if (_id == i)
                {
                    return itemInfoList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 获取道具目录
    /// </summary>
    /// <returns>The item info list.</returns>
    public List<ItemInfo> GetItemInfoList()
    {
        return itemInfoList;
    }

    /// <summary>
    /// 增加道具个数
    /// </summary>
    /// <param name="_addNum">Add number.</param>
    public void AddItemInfoCount(ItemInfo _itemInfo, double _addNum)
    {
        if (_itemInfo != null)
        {
            double tempCount = double.Parse(_itemInfo.ItemCount);
            tempCount += _addNum;

            _itemInfo.ItemCount = tempCount.ToString();

            if (SkillUIManager.instance != null)
            {
                SkillUIManager.instance.RefreshSkillCount();
            }
        }
    }

    /// <summary>
    /// 减少道具个数
    /// </summary>
    /// <param name="_callBack">Call back.</param>
    public void ReduceItemInfoCount(ItemInfo _itemInfo, System.Action _callBack = null)
    {
        if (_itemInfo != null)
        {
            if (double.Parse(_itemInfo.ItemCount) <= 0)
            {
                if (_callBack != null)
                {
                    _callBack();
                }
                return;
            }

            double tempCount = double.Parse(_itemInfo.ItemCount);
            tempCount--;

            _itemInfo.ItemCount = tempCount.ToString();

            if (SkillUIManager.instance != null)
            {
                SkillUIManager.instance.RefreshSkillCount();
            }
        }
    }
}
