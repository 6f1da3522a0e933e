/*
 * Holds the weapon collider object that PlayerControl.LoadModel reads from each spawned model.
 */
using UnityEngine;

public class PlayerModel : MonoBehaviour
{
    public GameObject weaponCollider;
}
