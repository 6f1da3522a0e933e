/*
 * Takes the player transform from MonsterPointerManager at Start; ApplyClone instantiates a copy
 * of it.
 */
using UnityEngine;

public class ClonePlayer : MonoBehaviour {

    private Transform player;

    private void Start() {
        player = MonsterPointerManager.instance.player;
    }

    private void ApplyClone() {
        GameObject clone = GameObject.Instantiate(player.gameObject);
    }

}
