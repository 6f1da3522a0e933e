/*
 * Runs boss skills against the player and the scene: summoning minions after a one-second camera
 * shake, and a prison that stops the player by zeroing its agent speed for five seconds and then
 * restores the speed saved in targetSpeed; a cast on a player already held keeps the saved speed.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSkillManager : MonoBehaviour {

    public static BossSkillManager instance;

    private Transform monsterParent;

    private List<BossSkillInfo> bossSkillInfo = new List<BossSkillInfo>();

    private Camera mainCamera;

    /// <summary>
    /// Single slot for the speed saved by Skill_InPrison; the restore coroutine reads it back. A
    /// cast while the player is held (speed 0) leaves it as it is.
    /// </summary>
    private float targetSpeed = 0;

    private void Awake()
    {
        instance = this;
        mainCamera = Camera.main;
    }

    // Use this for initialization
    void Start () {
        monsterParent = MonsterPointerManager.instance.monsterParent;
        bossSkillInfo = BossSkillInfoManager.instance.GetBossSkillInfoList();
    }
    /// <summary>
    /// 召唤分身
    /// </summary>
    /// <param name="_num"></param>
    public void Skill_CreateMinions(int _num)
    {
        // Minions start only when the shake tween completes, about one second after the call.
        mainCamera.DOShakeRotation(1, Vector3.one * 3, 10, 90).OnComplete(delegate {
            MonsterPointerManager.instance.StartMinion(_num);
        });
        
    }
    /// <summary>
    /// 陷阱（定住玩家位置）
    /// </summary>
    /// <param name="_playerControl"></param>
    public void Skill_InPrison(PlayerControl _playerControl)
    {
        if (_playerControl.agent.speed != 0)
        {
            targetSpeed = _playerControl.agent.speed;
        }
        _playerControl.agent.speed = 0;
        MonsterPointerManager.instance.CreateEffect(_playerControl.transform.position,"Prefabs/EffectPrefabs/InPrison",5);
        StartCoroutine(Skill_InPrison_Out(_playerControl));
    }

    IEnumerator Skill_InPrison_Out(PlayerControl _playerControl)
    {
        yield return new WaitForSeconds(5);
        _playerControl.agent.speed = targetSpeed;
    }
}
