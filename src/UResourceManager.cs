/*
 * Pools scene objects by group name and key. UResourceItem entries name the prefab or Resources
 * path to clone and how many to make. StartLoad turns on batched pre-instantiation in OnUpdate,
 * and every clone is renamed, deactivated and parked through ReSpawn. Spawn hands out the oldest
 * parked object, or makes one on demand when the entry allows it. ReSpawn takes objects back and
 * Release destroys parked ones. All state is static, and the tmp fields and string builder are
 * shared by every call.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// One pool entry. A set prefab takes priority over prefabPath. count is the target number of
/// pre-made clones, and loadedCount is how many of those the loader has already made.
/// </summary>
[System.Serializable]
public class UResourceItem
{
    [EditorName("组名")]
    public string groupName;
    [EditorName("键名")]
    public string key;
    [EditorName("预制体")]
    public GameObject prefab;
    [EditorName("Resources路径")]
    public string prefabPath;
    [EditorName("初始生成数量")]
    public int count = 1;
    [EditorName("数量不足时动态生成")]
    public bool dynamicInstantiate;

    [HideInInspector]
    public int loadedCount;

    public UResourceItem(string groupName, string key, GameObject prefab, string prefabPath, int count = 1,bool dynamicInstantiate = false)
    {
        this.groupName = groupName;
        this.key = key;
        this.prefab = prefab;
        this.prefabPath = prefabPath;
        this.count = count;
        this.dynamicInstantiate = dynamicInstantiate;
    }
    public UResourceItem(string groupName,string key,GameObject prefab,int count = 1,bool dynamicInstantiate = false)
    {
        this.groupName = groupName;
        this.key = key;
        this.prefab = prefab;
        this.prefabPath = string.Empty;
        this.count = count;
        this.dynamicInstantiate = dynamicInstantiate;
    }
    public UResourceItem(string groupName, string key, string prefabPath, int count = 1, bool dynamicInstantiate = false)
    {
        this.groupName = groupName;
        this.key = key;
        this.prefab = null;
        this.prefabPath = prefabPath;
        this.count = count;
        this.dynamicInstantiate = dynamicInstantiate;
    }
}
public class UResourceManager : Singleton<UResourceManager>
{
    /// <summary>
    /// Shared scratch text for log messages and clone names. Its fixed 100-character limit applies
    /// to everything formatted into it.
    /// </summary>
    private static UStringBuilder stringBuilder = new UStringBuilder(100);

    /// <summary>
    /// Caps the number of clones made in one OnUpdate pass. UResourcePool overwrites it with its
    /// inspector value.
    /// </summary>
    [EditorName("每帧最大加载数")]
    public static int maxCountPerFrame = 100;
    /// <summary>
    /// Lookups return the first entry that matches a group and key. After its Awake, UResourcePool
    /// works on this same list.
    /// </summary>
    [EditorName("预加载列表")]
    [SerializeField]
    internal static List<UResourceItem> poolItems;
    /// <summary>
    /// Chooses when progress is reported. The default reports once per pass, before that pass makes
    /// anything; the other value reports after every clone.
    /// </summary>
    [HideInInspector]
    public static UResourceCallbackType poolEventFrequency = UResourceCallbackType.每帧结束回调;
    /// <summary>
    /// 主对象池
    /// 在池中，以组名区分大类，在组中，以对象名分类保存
    /// </summary>
    private static Dictionary<string, Dictionary<string, List<GameObject>>> objPool = null;
    private static List<GameObject> tmpPoolList;
    private static Dictionary<string, List<GameObject>> tmpGroupList;

    private static string type = string.Empty;



    /// <summary>
    /// True from StartLoad until a pass finds nothing left to make.
    /// </summary>
    private static bool startLoad = false;
    private static int loadedCount = 0;
    private static int totalLoadCount = 0;

    private static List<GameObject> spawnedList = new List<GameObject>();

    private static event OnResourceLoadingEventHandle OnResourceLoading;
    private static event OnResourceLoadOverEventHandle OnResourceLoadOver;




    /// <summary>
    /// Runs before any static member is used, so the dictionaries exist and OnUpdate is registered
    /// with UTools.UpdateList first. Reading Trans in the log also creates the holder Transform
    /// here.
    /// </summary>
    static UResourceManager()
    {
        Initialize();
    }

    private static void Initialize()
    {
        poolItems = new List<UResourceItem>();
        objPool = new Dictionary<string, Dictionary<string, List<GameObject>>>();
        Debug.Log("缓存池初始化完成！" + Singleton<UResourceManager>.Trans);
        UTools.UpdateList += OnUpdate;

    }

    /// <summary>
    /// 管理器逻辑更新
    /// 实现预加载功能
    /// 在活跃时每帧更新，加载预设中指定数量的物体
    /// </summary>
    static void OnUpdate()
    {
        // Each pass tops every entry up toward its count in list order and stops after
        // maxCountPerFrame clones. With entries needing 150 and 80 and a limit of 100, pass one
        // makes 100 of the first entry. Pass two makes the remaining 50 plus 50 of the second.
        // Pass three makes the last 30. Pass four makes none, and only then does startLoad clear
        // and OnResourceLoadOver fire.
        if (startLoad)
        {
            //每帧加载时加载对象计数
            int handleCount = 0;
            //触发加载中的回调方法
            CheckLoadingCallback(UResourceCallbackType.每帧结束回调);
            int dataListCount = poolItems.Count;
            int loadCount = 0;
            for (int i = 0; i < dataListCount; i++)
            {
                loadCount = poolItems[i].count - poolItems[i].loadedCount;
                for (int j = 0; j < loadCount; j++)
                {
                    //添加单个对象方法
                    Instantiate(poolItems[i]);
                    //触发加载中的回调方法
                    CheckLoadingCallback(UResourceCallbackType.每次加载回调);
                    loadedCount++;
                    handleCount++;
                    poolItems[i].loadedCount++;

                    //加载对象数用完时停止并返回
                    if (handleCount >= maxCountPerFrame)
                    {
                        return;
                    }
                }
            }
            //加载数量为0时触发加载完成回调
            if (handleCount == 0)
            {
                startLoad = false;
                if (OnResourceLoadOver != null)
                {
                    OnResourceLoadOver();
                }
            }
        }
    }
    /// <summary>
    /// 检测触发加载回调
    /// </summary>
    private static void CheckLoadingCallback(UResourceCallbackType type)
    {

        if (poolEventFrequency == type && OnResourceLoading!=null)
        {
            OnResourceLoading(GetLoadingPercent());
        }

    }
    /// <summary>
    /// 获取加载进度
    /// </summary>
    private static float GetLoadingPercent()
    {
        // Clones made since StartLoad divided by the total outstanding at that time, so 45 of 180
        // gives 0.25. With nothing outstanding all is loaded: 1.
        return totalLoadCount > 0 ? (float)loadedCount / (float)totalLoadCount : 1f;
    }
    /// <summary>
    /// 更新待加载数量
    /// </summary>
    private static void CheckNeedLoadItem()
    {
        // Counts only what is still missing: an entry with count 5 and loadedCount 2 adds 3.
        loadedCount = 0;
        totalLoadCount = 0;
        for (int i = 0; i < poolItems.Count; i++)
        {
            if (poolItems[i].loadedCount >= poolItems[i].count)
            {
                continue;
            }
            else
            {
                totalLoadCount += poolItems[i].count - poolItems[i].loadedCount;
            }
        }
    }

    /// <summary>
    /// 获取指定类型的池中数据
    /// </summary>
    private static UResourceItem GetPoolItemByType(string groupName, string key)
    {
        for (int i = 0; i < poolItems.Count; i++)
        {
            if (poolItems[i].groupName == groupName && poolItems[i].key == key)
            {
                return poolItems[i];
            }
        }
        Debug.Log(string.Format("池中未配置该对象！{0}_{1}", groupName, key));
        return null;
    }
    /// <summary>
    /// 初始化时加载列表中的预制体
    /// 游戏运行中动态加载预制体时也调用此方法
    /// </summary>
    private static bool Instantiate(UResourceItem item)
    {
        // A set prefab is cloned directly. Otherwise the path is loaded and cached into
        // item.prefab. If that load fails, item.prefab becomes a new empty GameObject, so later
        // calls clone that object instead of trying the path again.
        if (item.prefab != null)
        {
            Instantiate(item.prefab, item.groupName, item.key);
        }
        else if (item.prefabPath != string.Empty && item.prefabPath != null && item.prefabPath.Length > 0)
        {
            item.prefab = Resources.Load<GameObject>(item.prefabPath);
            if (item.prefab == null)
            {
                stringBuilder.Clear();
                stringBuilder.AppendFormat("Group:{0}-Key:{1}加载Resources下{2}失败！", item.groupName, item.key, item.prefabPath);
                Debug.LogError(stringBuilder.ToString());
                item.prefab = new GameObject();
                return false;
            }
            else
            {
                Instantiate(item.prefab, item.groupName, item.key);
            }
        }
        else
        {
            stringBuilder.Clear();
            stringBuilder.AppendFormat("UResourceItem中路径和预制体都为空！{0}_{1}", item.groupName, item.key);
            Debug.Log(stringBuilder.ToString());
            return false;
        }
        return true;
        
    }
    /// <summary>
    /// 实例化物体方法
    /// </summary>
    /// <param name="prefab">需要缓存的预制体</param>
    private static void Instantiate(GameObject prefab, string groupName, string key)
    {
        // Renames the clone to "<name> TAG:<group>_<key>", for example "Coin(Clone) TAG:fx_hit".
        // This is the form the one-argument ReSpawn parses back.
        GameObject obj = GameObject.Instantiate(prefab) as GameObject;
        stringBuilder.Clear();
        stringBuilder.AppendFormat("{0} TAG:{1}_{2}", obj.transform.name, groupName, key);
        obj.transform.name = stringBuilder.ToString();
        ReSpawn(obj, groupName, key);
    }
    private static void Instantiate(string resourcesPath, string groupName, string key)
    {
        GameObject obj = Resources.Load<GameObject>(resourcesPath);
        Instantiate(obj, groupName, key);
    }
    /// <summary>
    /// 获取已生成对象
    /// </summary>
    public static GameObject[] GetSpawnedObjects()
    {
        return spawnedList.ToArray();
    }
    /// <summary>
    /// 根据Key值向池中添加对象数量
    /// </summary>
    public static void AddItemCount(string groupName ,string key, int addCount)
    {
        // Raises the target of the first matching entry. The extra clones are made only while
        // loading runs, and they count toward progress only after StartLoad is called again.
        for (int i = 0; i < poolItems.Count; i++)
        {
            if (poolItems[i].key == key && poolItems[i].groupName == groupName)
            {
                poolItems[i].count += addCount;
                return;
            }
        }
        Debug.Log("添加数量失败，没有在库中找到键值：" + key);

    }


    /// <summary>
    /// 代码运行中加入要缓存的元素
    /// </summary>
    public static void AddPoolItem(UResourceItem item)
    {
        // Duplicates are not checked. A second entry with the same group and key is never found by
        // lookups, but the loader still pre-makes its clones into the same pool.
        poolItems.Add(item);
    }
    /// <summary>
    /// When singleCallback is true, each handler is removed before it is added, so repeated calls
    /// keep one subscription per delegate. When it is false, handlers stack and each fires once per
    /// registration.
    /// </summary>
    public static void StartLoad(OnResourceLoadingEventHandle onLoadingCallback, OnResourceLoadOverEventHandle onLoadOverCallback,bool singleCallback = true)
    {
        if (singleCallback)
        {
            OnResourceLoading -= onLoadingCallback;
            OnResourceLoadOver -= onLoadOverCallback;
        }
        OnResourceLoading += onLoadingCallback;
        OnResourceLoadOver += onLoadOverCallback;
        CheckNeedLoadItem();
        startLoad = true;
    }
    /// <summary>
    /// 释放缓存池
    /// </summary>
    public static void ReleaseAll()
    {
        // Keys are copied first because Release reassigns dictionary entries while this loop runs.
        // Group dictionaries that end up empty stay in objPool.
        List<string> keyList = new List<string>(objPool.Keys);
        for (int i = 0; i < keyList.Count; i++)
        {
            ReleaseGroup(keyList[i]);
        }
        keyList.Clear();
        keyList = null;
    }
    public static void ReleaseGroup(string groupName)
    {
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];
            List<string> keyList = new List<string>(tmpGroupList.Keys);
            for (int i = 0; i < keyList.Count; i++)
            {
                Release(groupName, keyList[i],0);
            }
            keyList.Clear();
            keyList = null;
        }
    }
    /// <summary>
    /// 释放缓冲池
    /// </summary>
    /// <param name="groupName">组名</param>
    /// <param name="key">键名</param>
    /// <param name="count">数量</param>
    public static void Release(string groupName, string key, int count = 0)
    {
        tmpPoolList = null;

        stringBuilder.Clear();
        stringBuilder.AppendFormat("{0}_{1}", groupName, key);
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];
            if (tmpGroupList.TryGetValue(key, out tmpPoolList) && tmpPoolList.Count > 0)
            {
                // Zero means every parked object under the key. A nonzero count must not exceed
                // how many are parked, since each step removes index 0, which is the object that
                // has waited longest.
                if (count == 0)
                {
                    count = tmpPoolList.Count;
                }

                for (int i = 0; i < count; i++)
                {
                    if (spawnedList.Contains(tmpPoolList[0]))
                    {
                        spawnedList.Remove(tmpPoolList[0]);
                    }
                    GameObject.Destroy(tmpPoolList[0]);
                    tmpPoolList.RemoveAt(0);

                }
                if (tmpPoolList.Count == 0)
                {
                    tmpGroupList.Remove(key);
                }
                objPool[groupName] = tmpGroupList;
            }
        }
        else
        {
            Debug.Log("缓存池中没有组 " + groupName);
        }
    }

    /// <summary>
    /// An empty group and key make the full overload recover both from the name set by the pooled
    /// Instantiate.
    /// </summary>
    public static void ReSpawn(GameObject obj)
    {
        ReSpawn(obj, string.Empty, string.Empty);
    }
    /// <summary>
    /// 回收对象
    /// </summary>
    /// <param name="obj">物体</param>
    /// <param name="groupName">组名</param>
    /// <param name="key">键名</param>
    public static void ReSpawn(GameObject obj, string groupName, string key)
    {
        if (obj == null)
        {
            Debug.LogError("回收对象为空！！！");
            return;
        }
        stringBuilder.Clear();
        stringBuilder.AppendFormat("{0}_{1}", groupName, key);
        // Parsing needs a ':' in the name. "Coin(Clone) TAG:fx_hit" loses "(Clone)", keeps
        // "fx_hit" after the last ':', and splits at the first '_' into group "fx" and key "hit".
        // Group names therefore must not contain '_' for this recovery to work.
        if (key.Length == 0)
        {
            key = obj.name;
            if (key.LastIndexOf(":") < 0)
            {
                Debug.LogError("回收对象Name被修改后无法解析groupName与key，请手动传递！");
                return;
            }
            key = key.Replace("(Clone)", string.Empty);
            key = key.Substring(key.LastIndexOf(":") + 1);
            groupName = key.Substring(0, key.IndexOf('_'));
            key = key.Substring(key.IndexOf('_') + 1);
            stringBuilder.Clear();
            stringBuilder.Append(key);
        }

        // Objects are parked inactive under the holder Transform. They are appended at the end
        // while Spawn takes from the front, so objects go out oldest first.
        obj.transform.parent = Singleton<UResourceManager>.Trans;
        obj.SetActive(false);
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];
            if (tmpGroupList.ContainsKey(key))
            {
                tmpGroupList[key].Add(obj);
            }
            else
            {
                tmpGroupList.Add(key, new List<GameObject>() { obj });
            }
            objPool[groupName] = tmpGroupList;
        }
        else
        {
            objPool.Add(groupName, new Dictionary<string, List<GameObject>>() { { key, new List<GameObject>() { obj } } });
        }
        if (spawnedList.Contains(obj))
        {
            spawnedList.Remove(obj);
        }
    }

    /// <summary>
    /// Takes the first parked object, activates it and records it as handed out. When none is
    /// parked it falls back to CheckDynamicInstantiate, and it returns null if that cannot supply
    /// an object. Callers must check for null and give the object back through ReSpawn.
    /// </summary>
    public static GameObject Spawn(string groupName, string key)
    {

        stringBuilder.Clear();
        stringBuilder.AppendFormat("{0}_{1}", groupName, key);
        GameObject obj = null;
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];

            if (tmpGroupList.TryGetValue(key, out tmpPoolList) && tmpPoolList.Count > 0)
            {
                obj = tmpPoolList[0];
                tmpPoolList.RemoveAt(0);
                tmpGroupList[key] = tmpPoolList;
                objPool[groupName] = tmpGroupList;
            }
            else
            {
                Debug.Log("池中预存对象不足：" + stringBuilder.ToString());
                return CheckDynamicInstantiate(groupName, key);
            }
        }
        else
        {
            stringBuilder.Clear();
            stringBuilder.AppendFormat("组 {0} 中没有键名为 {1} 的缓存对象！", groupName, key);
            Debug.Log(stringBuilder.ToString());
            return CheckDynamicInstantiate(groupName, key);
        }
        if (null != obj)
        {
            obj.SetActive(true);
            spawnedList.Add(obj);
        }
        return obj;
    }

    /// <summary>
    /// Also overwrites the shared tmp fields.
    /// </summary>
    private static bool CanSpawn(string groupName,string key)
    {
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];
            if (tmpGroupList.TryGetValue(key, out tmpPoolList) && tmpPoolList.Count > 0)
            {
                return true;
            }
            
        }
        return false;
    }

    /// <summary>
    /// 池中数量不足时检测对应条目的可否动态创建
    /// </summary>
    private static GameObject CheckDynamicInstantiate(string groupName,string key)
    {
        // The CanSpawn check lets DynamicSpawn reuse a parked object before making a new one. A
        // new clone is parked first, so the recursive Spawn finds it. That clone changes neither
        // count nor loadedCount.
        if (CanSpawn(groupName,key))
        {
            return Spawn(groupName, key);
        }
        GameObject gameObj = null;
        UResourceItem item = GetPoolItemByType(groupName, key);
        if (item == null)
        {
            stringBuilder.Clear();
            stringBuilder.AppendFormat("列表中找不到该条数据:{0}_{1}", groupName, key);
            Debug.Log(stringBuilder.ToString());
            return null;
        }
        else if (item.dynamicInstantiate)
        {
            if (Instantiate(item))
            {
                gameObj = Spawn(groupName, key);
            }
        }
        else
        {
            stringBuilder.Clear();
            stringBuilder.AppendFormat("池中预存对象不足且不准动态生成：{0}_{1}", groupName, key);
            Debug.Log(stringBuilder.ToString());
            return null;
        }
        return gameObj;
    }

    /// <summary>
    /// 按照自定义的数据实例化出对象
    /// 运行中可使用此方法扩展池
    /// </summary>
    /// <param name="itemData">实例化的数据</param>
    /// <returns>返回对象</returns>
    public static GameObject DynamicSpawn(UResourceItem itemData)
    {
        // Registers itemData only when no entry exists for its group and key. Otherwise the
        // existing entry's settings, including dynamicInstantiate, decide the outcome.
        UResourceItem item = GetPoolItemByType(itemData.groupName, itemData.key);
        if (item == null)
        {
            AddPoolItem(itemData);
        }
        else
        {
        }
        return CheckDynamicInstantiate(itemData.groupName, itemData.key);
    }




}
