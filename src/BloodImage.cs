/*
 * Crops the image to a health slider's value, recalculated only when its rect changes size: a
 * value of 0.4 shows the left 40% of the texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class BloodImage : RawImage
{

    public Slider _BloodSlider;

    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();

        if (_BloodSlider == null)
            _BloodSlider = transform.parent.parent.GetComponent<Slider>();

        if (_BloodSlider != null)
        {
            float percent = _BloodSlider.value;
            //左下角定点开始
            uvRect = new Rect(0, 0, percent, 1);
        }
    }
}
