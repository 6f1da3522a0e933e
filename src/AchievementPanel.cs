/*
 * Builds the achievement list from AchievementManager's gathers. Init first reorders so completed
 * but unclaimed achievements come first. Refresh then spawns one row prefab per gather that has a
 * next item and resizes the container to fit. DeleteChild clears the rows and is called when the
 * achievement screen closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AchievementPanel : MonoBehaviour
{
    public static AchievementPanel instance;
    private Dictionary<AchievementType, AchievementGather> achieveDic = new Dictionary<AchievementType, AchievementGather>();

    private string prefabPath = "Prefabs/UIPrefabs/AchieveItem";

    private GridLayoutGroup grid;
    private RectTransform rect;

    private Dictionary<AchievementType, AchievementGather> tempAchieveDict = new Dictionary<AchievementType, AchievementGather>();
    private Dictionary<AchievementType, AchievementGather> tempAchieveDictBack = new Dictionary<AchievementType, AchievementGather>();
    private void Awake()
    {
        instance = this;
        grid = GetComponent<GridLayoutGroup>();
        rect = GetComponent<RectTransform>();
        achieveDic = AchievementManager.instance.GetAchieveGatherDic();
    }

    public void Init()
    {
        ResortGrid();
        Refresh();
    }

    public void DeleteChild()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            // Destroy takes effect at frame end, so childCount still counts these rows until then
            // and a ResetLength in the same frame would include them.
            Destroy(transform.GetChild(i).gameObject);
        }
    }
    public void Refresh()
    {
        foreach (var item in achieveDic)
        {
            if (item.Value.nextItem == null)
            {
                continue;
            }
            Transform t = Extension.GetPrefabFromResource(prefabPath).transform;
            // Setting parent keeps the world transform, so scale and z are reset to sit flat in
            // the grid.
            t.parent = transform;
            t.localScale = Vector3.one;
            t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, 0);
            t.GetComponent<AchievementItem>().Init(item.Value);
        }

        ResetLength();
    }

    public void ResortGrid()
    {
        tempAchieveDict = new Dictionary<AchievementType, AchievementGather>();
        tempAchieveDictBack = new Dictionary<AchievementType, AchievementGather>();

        foreach (var item in achieveDic)
        {
            if (item.Value.isComplete && !item.Value.isReceive)
            {
                tempAchieveDict.Add(item.Key, item.Value);
            }
            else
            {
                tempAchieveDictBack.Add(item.Key, item.Value);
            }
        }
        // The new order exists only as insertion order into a fresh dictionary, which Refresh then
        // enumerates; from here on achieveDic is no longer the manager's own dictionary.
        achieveDic = new Dictionary<AchievementType, AchievementGather>();

        foreach (var item in tempAchieveDict)
        {
            achieveDic.Add(item.Key, item.Value);
        }

        foreach (var item in tempAchieveDictBack)
        {
            achieveDic.Add(item.Key, item.Value);
        }
    }

    /// <summary>
    /// 重置背景框大小
    /// </summary>
    public void ResetLength()
    {
        // Height is n cells plus n-1 gaps: cell height 100, spacing 10 and 4 rows give 430.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, (grid.cellSize.y) * transform.childCount + grid.spacing.y * (transform.childCount - 1));
    }
}
