/*
 * Builds a horizontal carousel of role cards and keeps the card nearest the centre selected. Init
 * loads one prefab per player entry under this transform, then InitList collects all children into
 * objList, spaces them interval apart around selectObjIndex and scales each by its distance from
 * centerTransform. Dragging shifts every card by the mouse delta, and ending a drag snaps the
 * nearest card to the centre. JumpToSelect instead moves a chosen card to the centre. All moves
 * shift every card by the same amount, so the spacing never changes, and selectObjIndex and
 * objList are shared by all these paths.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChooseRoleControl : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static ChooseRoleControl instance;

    // item 前缀路径
    string prefabPath = "Prefabs/UIPrefabs/RoleItem";

    private PlayerInfo playerInfo;
    private List<PlayerInfo> playerInfoList = new List<PlayerInfo>();
    private List<ChooseRoleItem> items = new List<ChooseRoleItem>();

    // item 列表
    public List<Transform> objList;
    // 滑动距离 - x轴
    public float interval = 100.0f;
    // 试图中心
    private Transform centerTransform;
    // 当前选中的索引
    public int selectObjIndex = 0;
    // 滑动速度
    public float sliderSpeed = 3;
    // 鼠标滑动条件
    private Vector3 startMousePos;
    private Vector3 endMousePos;
    // x轴滑动最大距离
    private float maxDistanceX;

    // 上一次选中的索引
    private int lastIndex;

    /// <summary>
    /// lastMousePos only advances when a move is applied, so sub-threshold movements add up until
    /// they pass 0.1 pixels.
    /// </summary>
    private Vector3 currentMousePos;
    private Vector3 lastMousePos;

    private void Awake()
    {
        instance = this;
        Init();
    }

    private void Init()
    {
        playerInfoList = PlayerInfoManager.instance.GetPlayerInfoList();
        playerInfo = playerInfoList[UserDefine.UserID];
        GameObject item = null;
        ChooseRoleItem chooseRoleItem = null;
        if (playerInfoList != null && playerInfoList.Count > 0)
        {
            for (int i = 0; i < playerInfoList.Count; i++)
            {
                // 加载item
                item = prefabPath.GetPrefabFromResource();
                // Parenting here is what lets AddItem find the cards later through transform's
                // children.
                item.transform.SetParent(transform);
                item.transform.localScale = Vector3.one;
                // Only y matters here, because InitList overwrites x for every child.
                item.transform.localPosition = new Vector3(0, transform.localPosition.y, 0);
                // 为每个item赋值
                chooseRoleItem = item.GetComponent<ChooseRoleItem>();
                // Each card receives its list position, which matches its child order and objList
                // index as long as this transform had no earlier children.
                chooseRoleItem.Init(playerInfoList[i], i);
                items.Add(chooseRoleItem);
            }
        }

        InitList();
    }

    // 刷新切换按钮
    public void RefreshButton(int _index)
    {
        // Unequips every card except _index and leaves that card's own state untouched.
        if (items != null && items.Count > 0)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (i != _index)
                {
                    items[i].UnEquip();
                }
            }
        }
    }
    // 初始化列表
    public void InitList()
    {
        // The start index must be a valid child index, or objList[selectObjIndex] below throws.
        selectObjIndex = UserDefine.UserID;
        centerTransform = transform;
        if (transform.childCount > 0)
        {
            AddItem();
            // With 5 cards and interval 100 this is 500, the distance at which a card's scale
            // factor reaches zero.
            maxDistanceX = interval * objList.Count;
            for (int i = 0; i < objList.Count; i++)
            {

                // With selectObjIndex 2, interval 100 and the centre at x 0, card 0 lands at -200
                // and card 4 at +200.
                Vector3 position = new Vector3(centerTransform.transform.localPosition.x + interval * (i - selectObjIndex), centerTransform.transform.localPosition.y, centerTransform.transform.localPosition.z);
                objList[i].localPosition = position;

                // A card 200 from the centre with maxDistanceX 500 gets a factor of 0.6, so its
                // scale is 0.9 on every axis, while the centre card gets 1.5.
                CalculateItemScaleByDistance(objList[i]);
            }

            objList[selectObjIndex].GetComponent<ChooseRoleItem>().isEquiped = true;
        }
    }

    // 初始化Item
    private void AddItem()
    {
        // The constructor argument only sets capacity, and the loop still adds every child.
        objList = new List<Transform>(transform.childCount - 1);
        for (int i = 0; i < transform.childCount; i++)
        {
            objList.Add(transform.GetChild(i));
        }
    }

    // 根据下标偏离度设置item缩放
    void ResetItemScaleByCenterDistance(Transform _trans, int _index)
    {
        Vector3 scale = new Vector3(1.2f, 1f, 1f);
        _trans.DOScale(scale * CalculateRealIndexByCos(_index), 0.1f);
    }

    // 根据偏离度,计算下标位置加权
    float CalculateRealIndexByCos(int _index)
    {
        // The angle step shrinks as cards are added. With 3 cards it is pi/4.5 (40°), so a
        // neighbour one index away gets cos 40° ≈ 0.77 of the 1.2, 1, 1 base scale.
        float cosA = Mathf.PI / (1.5f * objList.Count);
        int realIndex = Mathf.Abs(_index - selectObjIndex);
        float calCos = Mathf.Cos(cosA * realIndex);
        return calCos;
    }

    // 根据物体的离中心的距离来设置缩放
    void CalculateItemScaleByDistance(Transform _trans)
    {
        Vector3 maxScale = new Vector3(1.5f, 1.5f, 1.5f);
        float pi = Mathf.PI / (2 * objList.Count);
        float scale = 0;

        float distance = Mathf.Abs(_trans.localPosition.x - centerTransform.localPosition.x);
        // This is a linear falloff from 1 at the centre to 0 at maxDistanceX and beyond.
        float index = Mathf.Max(0, 1 - distance / maxDistanceX);
        scale = Mathf.Cos(index * pi);
        _trans.DOScale(index * maxScale, 0.1f);
    }

    #region 设置中心item 得到了中心的item根据计算想要移动的位置来移动
    // 重新放置所有item在移动到中心后
    void RePositionItem()
    {
        Transform tempCloseItem = null;
        // Only a strictly smaller distance replaces the current nearest card, so on a tie the
        // earlier index wins.
        float mixDistance = float.MaxValue;
        if (objList.Count > 0)
        {
            for (int i = 0; i < objList.Count; i++)
            {
                if (mixDistance > DistanceToCenter(objList[i]))
                {
                    mixDistance = DistanceToCenter(objList[i]);
                    tempCloseItem = objList[i];
                    selectObjIndex = i;
                }
            }
        }
        // If the nearest card already sits within 0.001 of the centre, nothing moves and no card
        // is unequipped.
        if (mixDistance > 0.001f)
        {
            // One offset for all cards keeps their spacing and brings the nearest card exactly to
            // the centre.
            float disX = centerTransform.localPosition.x - tempCloseItem.localPosition.x;
            for (int i = 0; i < objList.Count; i++)
            {
                // This is a per-iteration copy, so each completion callback refers to its own
                // card.
                int tempIndex = i;
                float posX = objList[tempIndex].localPosition.x + disX;
                objList[tempIndex].DOLocalMoveX(posX, 0.1f).OnComplete(() =>
                {
                    // The scale is computed after the tween completes, so it uses the card's final
                    // position.
                    CalculateItemScaleByDistance(objList[tempIndex]);
                    if (tempCloseItem == objList[tempIndex])
                    {
                        if (lastIndex != tempIndex)
                        {
                            lastIndex = tempIndex;
                        }
                    }
                    else
                    {
                        // Only cards other than the snapped one are unequipped, and the centre
                        // card keeps its current flag.
                        objList[tempIndex].GetComponent<ChooseRoleItem>().isEquiped = false;
                    }
                });
            }
        }
    }

    // 获取item到中心的距离
    float DistanceToCenter(Transform _trans)
    {
        float distance = Mathf.Abs(_trans.localPosition.x - centerTransform.localPosition.x);
        return distance;
    }
    #endregion

    #region 点击切换
    /// <summary>
    /// 点击切换item
    /// </summary>
    /// <param name="_index"></param>
    public void JumpToSelect(int _index)
    {
        Transform trans = null;
        for (int i = 0; i < objList.Count; i++)
        {
            if (_index == i)
            {
                trans = objList[i];
                selectObjIndex = i;
            }
            else
            {
                objList[i].GetComponent<ChooseRoleItem>().isEquiped = false;
            }
        }
        MoveToTargetPosition(trans);
    }

    /// <summary>
    /// 移动到目标位置
    /// </summary>
    /// <param name="_trans"></param>
    private void MoveToTargetPosition(Transform _trans)
    {
        // A target at x 200 with the centre at 0 gives -200, so every card slides 200 to the left.
        float disX = centerTransform.localPosition.x - _trans.localPosition.x;
        for (int i = 0; i < objList.Count; i++)
        {
            int tempIndex = i;
            objList[tempIndex].DOLocalMoveX(objList[tempIndex].localPosition.x + disX, 0.1f).OnComplete(() =>
            {
                CalculateItemScaleByDistance(objList[tempIndex]);
            });
        }
    }
    #endregion

    #region drag event
    void Move(float _moveX)
    {
        // Screen.width / 3 is integer division, so on a 1920 px screen a rightward drag stops once
        // the first card passes 640.
        if (objList[0].localPosition.x > Screen.width / 3 && _moveX > 0)
            return;
        if (objList[objList.Count - 1].localPosition.x < -Screen.width / 3 && _moveX < 0)
            return;
        for (int i = 0; i < objList.Count; i++)
        {
            float posX = objList[i].localPosition.x + _moveX;
            objList[i].DOLocalMoveX(posX, 0.1f);
            // The scale is read before the 0.1 s tween moves the card, so it reflects the previous
            // position.
            CalculateItemScaleByDistance(objList[i]);
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // The drag uses the raw mouse position instead of eventData, so movement is measured in
        // screen pixels.
        lastMousePos = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        RePositionItem();
    }

    public void OnDrag(PointerEventData eventData)
    {
        currentMousePos = Input.mousePosition;
        if (Mathf.Abs(currentMousePos.x - lastMousePos.x) > 0.1f)
        {
            float currentMove = currentMousePos.x - lastMousePos.x;
            // A 10 pixel drag with sliderSpeed 3 moves every card 30 local units.
            Move(currentMove * sliderSpeed);
            lastMousePos = currentMousePos;
        }
    }
    #endregion
}
