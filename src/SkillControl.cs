/*
 * Exposes the player's skill component as a static instance; its wind skill method has an empty
 * body.
 */
using UnityEngine;
/// <summary>
/// 玩家角色技能
/// </summary>
public class SkillControl : MonoBehaviour
{

    public static SkillControl instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 风刃技能
    /// </summary>
    public void WindSkill()
    {
       
    }



}
