/*
 * Holds a player's base stats. Start publishes this object as the static instance, then loads the
 * stats from the PlayerInfo of the current user. Subclasses that override Start or
 * InitRoleInfomation must call the base method to keep both steps.
 */
using UnityEngine;

public class BasePlayer : BaseCharacter
{
    /// <summary>
    /// 最大旋转速度
    /// </summary>
    protected float maxSpinSpeed;
    /// <summary>
    /// 移动速度
    /// </summary>
    protected float moveSpeed;
    /// <summary>
    /// 减速
    /// </summary>
    protected float restance;
    /// <summary>
    /// 攻击能力
    /// </summary>
    protected float attackValue;
    /// <summary>
    /// 击飞范围
    /// </summary>
    protected float damageRadius;

    /// <summary>
    /// 最大攻击间隔（控制攻击速度）
    /// </summary>
    protected float damageMaxInterval;

    /// <summary>
    /// 攻击间隔
    /// </summary>     
    protected float damageCurrentInterval;

    /// <summary>
    /// Set in Start, so the last player whose Start runs is the one published.
    /// </summary>
    public static BasePlayer instance;

    PlayerInfo info;

    public virtual void Start()
    {
        instance = this;
        InitRoleInfomation();
    }

    /// <summary>
    /// 加载玩家信息
    /// </summary>
    public virtual void InitRoleInfomation()
    {
        // Looked up by UserDefine.UserID; each stat below passes through GetCurrentValue.
        info = PlayerInfoManager.instance.GetPlayerInfoByID(UserDefine.UserID);
        //最大旋转速度
        maxSpinSpeed = GetCurrentValue(info.SpinSpeed);
        //移动速度
        moveSpeed = GetCurrentValue(info.MoveSpeed);
        //减速
        restance = GetCurrentValue(info.Restance);
        Debug.Log("baseRestance:" + restance);
        //攻击能力
        attackValue = GetCurrentValue(info.Attack);
        //击飞范围
        damageRadius = GetCurrentValue(info.DamageRadius);
        //攻击间隔
        damageMaxInterval = GetCurrentValue(info.AttackInterval);
        // The attack countdown starts at its full interval.
        damageCurrentInterval = damageMaxInterval;
    }

    float GetCurrentValue(PlayerPropertity _property)
    {
        return 0;
    }
}
