/*
 * Component exposing a public timeScale value alongside an empty Update.
 */
using UnityEngine;

public class ControlTimeScale : MonoBehaviour
{
    public float timeScale;

    private void Update()
    {
    }
}
