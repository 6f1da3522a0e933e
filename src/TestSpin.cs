/*
 * Spins the object about local z by speed degrees per second, signed by direction.
 */
using UnityEngine;

public class TestSpin : MonoBehaviour {
    public float speed = 2000.0f;
    public int direction = 1;//-1 or 1

    void Update()
    {
        transform.Rotate(new Vector3(0, 0, Time.deltaTime * speed * direction), Space.Self);
    }
}
