/*
 * Drives an enemy's health-bar slider: SetBloodNum sets both the maximum and a full bar, and
 * UpdateBloodNum moves the fill; doubles are narrowed to float.
 */
using UnityEngine;
using UnityEngine.UI;

//控制僵尸血量
public class ZombieBlood : MonoBehaviour
{
    public Slider bloodSlider;
    public void SetBloodNum(double _bloodNum)
    {
        //上限更新并显示
        bloodSlider.maxValue = (float)_bloodNum;
        bloodSlider.value = (float)_bloodNum;
    }

    public void UpdateBloodNum(double _bloodNum)
    {
        //刷新并显示血量
        bloodSlider.value = (float)_bloodNum;
    }
}
