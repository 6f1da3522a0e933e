/*
 * Turns a held pointer on this button into repeated calls to item.OnButtonClick. A press arms a
 * 0.5 second countdown in Update, after which item.OnButtonClick runs whenever more than 0.05
 * seconds have passed since the last call. Releasing the pointer or leaving the button clears both
 * flags and resets the countdown, so a tap shorter than 0.5 seconds triggers nothing here.
 */
using UnityEngine.EventSystems;
using UnityEngine;

/// <summary>
///  攻击升级按钮长按
/// </summary>
public class AttackUpgradeButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IDragHandler
{

    //中间间隔时间
    private float delay = 0.05f;
    //开始延时时间
    private float startDelayTime = 0.5f;

    //物品基类：攻击升级
    public UpgradeAttackItem item;

    //是否按下状态
    private bool isDown;
    //按下的起始时间
    private float lastIsDownTime;
    //按下状态
    private bool pressDown;

    private void Update()
    {
        //开始延时倒计时
        if (pressDown)
        {
            // The countdown runs only while pressDown is set; pointer up and pointer exit are the
            // only places that restore it to 0.5.
            startDelayTime -= Time.deltaTime;
            //低于0 进入按下状态
            if (startDelayTime <= 0)
            {
                // Clearing pressDown makes this block run once per press; the first repeat then
                // fires more than delay seconds after this moment.
                lastIsDownTime = Time.time;
                isDown = true;
                pressDown = false;
            }
        }

        // Each frame fires at most once, so when frames take longer than 0.05 seconds the repeat
        // rate follows the frame rate.
        if (isDown && Time.time - lastIsDownTime > delay)
        {
            Debug.LogError("长按");
            //按下状态发生长按
            LongPressEvent();
            //时间赋值
            lastIsDownTime = Time.time;
        }
    }


    /// <summary>
    /// 长按事件
    /// </summary>
    private void LongPressEvent()
    {
        //物品发生点击事件
        item.OnButtonClick();
    }

    
    /// <summary>
    /// 拖拽处理
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
    }

    
    /// <summary>
    /// 按下
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        //发生按下
        pressDown = true;
    }


    /// <summary>
    /// 抬起 
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
        pressDown = false;
        //开始间隔回复
        startDelayTime = 0.5f;
    }

    /// <summary>
    /// Leaving the button counts as a release, so dragging off it stops the repeats.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        isDown = false;
        pressDown = false;
        startDelayTime = 0.5f;
    }

}
