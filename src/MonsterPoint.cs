/*
 * Spawn marker that takes an enemy container, or a boss container when isBoss is set, from the
 * resource pool and moves it to this point. Returns null when the pool gives nothing.
 */
using UnityEngine;

public class MonsterPoint : MonoBehaviour {

    public GameObject CreateMonster(bool isBoss = false) {
        GameObject go = null;
        if (!isBoss) {
            go = UResourceManager.Spawn("怪物", "EnemyContain");
        } else {
            go = UResourceManager.Spawn("怪物", "BossContain");
        }

        if (go == null) {
            Debug.Log("对象池中没有该实体对象的缓存");
            return null;
        }
        go.transform.position = transform.position;
        return go;
    }
}
