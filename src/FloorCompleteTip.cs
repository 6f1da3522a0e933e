/*
 * Plays a pop-up tip. It shrinks from scale 30 to 1 in 0.3 seconds, holds, then shrinks to zero in
 * 0.3 seconds, calls the optional callback and hands the object back through
 * UResourceManager.ReSpawn.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class FloorCompleteTip : MonoBehaviour
{

    public Text tipText;
    public Text parentTip;
    public void ShowTips(string _text, Action _callBack, float _durationTime = 2f)
    {
        transform.localScale = Vector3.one * 30;
        tipText.text = _text;
        parentTip.text = _text;
        transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
          {
              // Tweening to its own current position does not move the object; it only waits
              // _durationTime seconds before the shrink.
              transform.DOLocalMove(transform.localPosition, _durationTime).OnComplete(() =>
                {
                    transform.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
                    {
                        if (_callBack != null)
                        {
                            _callBack();
                        }
                        UResourceManager.ReSpawn(gameObject);
                    });
                });
          });
    }
}
