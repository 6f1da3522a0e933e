/*
 * Holds an index and an empty click handler for a gyro style choice.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 改变陀螺仪样式
/// </summary>
public class KindOfGyroChoose : MonoBehaviour
{
    public int index;
    public void OnClick()
    {
    }
}
