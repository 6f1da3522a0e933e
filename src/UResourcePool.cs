/*
 * Inspector front end for the pool manager. It registers its entries and per-frame limit with
 * UResourceManager when it wakes, but it does not start loading.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UResourcePool : MonoBehaviour {

    [EditorName("预加载列表")]
    [SerializeField]
    List<UResourceItem> poolItems;
    ItemPrefabShowType showType;

    [EditorName("每帧最大加载数")]
    public int maxCountPerFrame = 100;
    public UResourceItem[] GetInspectorPoolItems()
    {
        return poolItems.ToArray();
    }
    public void AddInspectorPoolItem(UResourceItem item)
    {
        poolItems.Add(item);
    }

    public UResourceItem[] GetInspectorItemsByGroup(string groupName)
    {
        List<UResourceItem> items = new List<UResourceItem>();
        for (int dataListCount = poolItems.Count,i = 0; i < dataListCount; i++)
        {
            if (poolItems[i].groupName == groupName)
            {
                items.Add(poolItems[i]);
            }
        }
        return items.ToArray();
    }
    void Awake()
    {
        UResourceManager.maxCountPerFrame = maxCountPerFrame;
        for (int i = 0; i < poolItems.Count; i++)
        {
            UResourceManager.AddPoolItem(poolItems[i]);
        }
        // From here on poolItems is the manager's list, which also holds entries from any other
        // pool. The getters and AddInspectorPoolItem therefore read and change that shared list.
        poolItems = UResourceManager.poolItems;
    }
}
