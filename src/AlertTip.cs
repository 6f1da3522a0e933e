/*
 * Plays a pop-up alert: the text scales up from zero in 0.1 s, holds for a second, rises 100 units
 * in 0.2 s, then runs the callback and hands the object to UResourceManager.ReSpawn.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AlertTip : MonoBehaviour {

    public Text tipText;
    public Text parentText;
    public Image bg;

    public void ShowAlertTip(string _text,System.Action _callBack)
    {
        tipText.text = _text;
        parentText.text = _text;
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one,0.1f).OnComplete(delegate{
            // Scaling to the size it already has changes nothing visible and serves as a
            // one-second wait.
            transform.DOScale(Vector3.one,1).OnComplete(delegate {
                transform.DOLocalMoveY(transform.localPosition.y + 100, 0.2f).SetEase(Ease.OutCubic).OnComplete(delegate
                {
                    if (_callBack != null)
                    {
                        _callBack();
                    }

                    UResourceManager.ReSpawn(this.gameObject);
                });

            });
        });
    }

    public void ResetBgSize(float ratio)
    {
        bg.GetComponent<RectTransform>().sizeDelta = new UnityEngine.Vector2(bg.GetComponent<RectTransform>().sizeDelta.x, bg.GetComponent<RectTransform>().sizeDelta.y+ratio);
    }
}
