/*
 * Each frame eases the camera toward the character plus posDifference with SmoothDamp, reaching it
 * in roughly smoothTime seconds.
 */
using UnityEngine;

public class CameraFollowTest : MonoBehaviour
{
    public Transform character;
    public Vector3 posDifference;
    public float smoothTime = 0.5f;
    Vector3 cameraVelocity = Vector3.zero;

    void Update()
    {
        Vector3 _cameraPos = character.position + posDifference;

        transform.position = Vector3.SmoothDamp(transform.position, _cameraPos, ref cameraVelocity, smoothTime);
    }
}
