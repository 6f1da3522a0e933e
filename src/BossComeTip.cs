/*
 * Shows a boss warning that drops from 30 times size to normal in 0.3 s, holds 2 s, shrinks away
 * in 0.3 s, then passes _p to the callback and hands itself to UResourceManager.ReSpawn.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BossComeTip : MonoBehaviour
{

    public Text tipText;
    public Text parentTip;

    public void ShowTips(string _text, System.Action<int> _callBack,int _p)
    {
        transform.localScale = Vector3.one * 30f;
        tipText.text = _text;
        parentTip.text = _text;
        transform.DOScale(Vector3.one, 0.3f).OnComplete(delegate {
            // Moving to its current position only waits two seconds.
            transform.DOLocalMove(transform.localPosition, 2f).OnComplete(delegate {
                transform.DOScale(Vector3.zero, 0.3f).OnComplete(delegate
                {
                    if (_callBack != null)
                    {
                        _callBack(_p);
                    }

                    UResourceManager.ReSpawn(this.gameObject);
                });
            });
        });
    }
}
