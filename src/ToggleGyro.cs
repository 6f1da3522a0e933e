/*
 * Shows the matching toggleContent child on GameRunPanel when its Toggle turns on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleGyro : MonoBehaviour
{
    public int index;
    public void OnValueChange()
    {
        if (GetComponent<Toggle>().isOn)
        {
            GameRunPanel.instance.OnToggleChoose(index);
        }
    }
}
