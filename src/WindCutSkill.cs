/*
 * Applies a timed weapon buff to the player it is attached to. Init lengthens the weapon box
 * collider along z and doubles attack. Update counts the duration down while the game is running,
 * then undoes both changes and releases the effect. DestroyEffect undoes the buff at once instead
 * (only what Init changed: a copy that Init never ran on keeps its collider and attack).
 */
using UnityEngine;

public class WindCutSkill : MonoBehaviour
{
    /// <summary>
    /// 仅供本身逻辑参考判断时间，不会对外部参数产生影响
    /// </summary>
    private float durationTime = 0;
    private bool canWork = false;
    private PlayerControl player;
    private BoxCollider collider;
    private Vector3 orginSize;
    private double damage;
    private GameObject winEffect;

    public void Init(float _duration, float _radiusRate,float _skillDamage, GameObject effect)
    {
        player = GetComponent<PlayerControl>();
        collider = player.weaponCollider.GetComponent<BoxCollider>();
        damage = player.attackValue;
        orginSize = collider.size;
        // Only the z size scales: with z 2 and _radiusRate 1.5 it becomes 3.
        collider.size = new Vector3(collider.size.x, collider.size.y, collider.size.z * _radiusRate);
        player.attackValue = player.attackValue * 2;
        durationTime = _duration;
        winEffect = effect;
        canWork = true;
    }
    void Update()
    {
        // The countdown pauses while the game is not started or is over.
        if (CommonDefine.CurrentGameState == Game_State.GameNotStart || CommonDefine.CurrentGameState == Game_State.Game_Over)
        {
            return;
        }
        if (!canWork)
        {
            return;
        }
        durationTime -= Time.deltaTime;
        if (durationTime <= 0)
        {
            collider.size = orginSize;
            // 值对应按照当前等级数值计算恢复
            player.attackValue = damage;
            UResourceManager.ReSpawn(winEffect);
            // Removes only this component, leaving the player object in place.
            Destroy(this);
        }
    }

    public void DestroyEffect()
    {
        if (player == null)
        {
            player = GetComponent<PlayerControl>();
        }

        if (collider == null)
        {
            collider = player.weaponCollider.GetComponent<BoxCollider>();
        }

        if (winEffect == null)
        {
            // Falls back to the player's third child as the effect object.
            winEffect = transform.GetChild(2).gameObject;
        }

        if (canWork)
        {
            collider.size = orginSize;
            // 值对应按照当前等级数值计算恢复
            player.attackValue = damage;
        }
        winEffect.SetActive(false);
        Destroy(this);
    }
}
