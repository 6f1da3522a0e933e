/*
 * Keeps one persistent manager object that groups helper objects as named children and calls every
 * subscriber of the static UpdateList event from its own Update each frame. CreateTransform finds
 * or creates that manager, then returns the manager's child named after T, creating the child when
 * absent.
 */
using UnityEngine;

public class UTools : MonoBehaviour {
    static Transform trans;
    //only one delegate
    public delegate void OnManagerUpdate();
    public static event OnManagerUpdate UpdateList;

    void Awake()
    {
        trans = gameObject.transform;
        DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// Creates GameObject with MonoBehaviour
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public static Transform CreateTransform<T>() 
    {
        CheckTransform();
        string name = typeof(T).Name;

        Transform realTrans = trans.Find(name);
        if (null == realTrans)
        {
            realTrans = new GameObject(name).transform;
            // Parenting under the manager lets the child survive scene loads along with it.
            realTrans.parent = trans;
        }

        return realTrans;
    }

    static void CheckTransform()
    {
        GameObject manager = null;
        UTools tool = FindObjectOfType(typeof(UTools)) as UTools;
        if (null == tool)
        {
            manager = new GameObject("UToolsManager");
            // AddComponent runs Awake at once, so the new manager is already marked to survive
            // scene loads.
            tool = manager.AddComponent<UTools>();
        }
        else
        {
            manager = tool.gameObject;
        }
        trans = manager.transform;
    }

    void Initialize()
    {
        
    }

    void Update()
    {
        if (null != UpdateList)
        {
            UpdateList();
        }
    }
}
