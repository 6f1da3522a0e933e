/*
 * Drives a burrowing boss as a timed state machine on top of NavZombieControl. Each state method
 * does its entry work only while state still differs from nextState, then sets nextState when its
 * timer runs out. After a 2 second appearance delay the boss cycles through DrillInto (2 s, then
 * it teleports), DrillOut (1 s), Idle (a random wait) and Attack (0.5 s), then goes either
 * straight back to DrillInto or through ReleaseSkill (2 s) and then DrillInto. The shot and the
 * trap skill are fired through the child model's SnakeBossModel, which calls Attack and
 * ReleaseInPrisionSkill.
 */
using UnityEngine;
using UnityEngine.AI;
using System;

public class SnakeBossAI : NavZombieControl
{
    BossSkill bossSkill;
    float currentSkillTime;
    bool releaseSkillSuccess;
    BossSkillInfo bossSkillInfo;
    int[] skillIDArray;
    Transform bulletPosition;
    /// <summary>
    /// Stays false until the appearance delay has passed; until then Update only counts down and
    /// the state stays None.
    /// </summary>
    bool isStart;
    /// <summary>
    /// Seconds spent in ReleaseSkillState; also the refill value for currentSkillTime.
    /// </summary>
    float releaseSkillTime = 2f;
    float appearTime = 2f;
    #region 钻地技能
    float drillIntoTime = 2f;
    /// <summary>
    /// Last emerge point. DrillOutPosition compares each new draw against it, and it starts at the
    /// origin.
    /// </summary>
    Vector3 drillOutPos = Vector3.zero;
    float drillOutTime = 1f;
    #endregion

    #region 攻击频率
    /// <summary>
    /// Seconds the boss stays in Attack before it picks its next state. currentAInterval is
    /// refilled only when it fires, so every visit lasts the full 0.5 s.
    /// </summary>
    float aInterval = 0.5f;
    float currentAInterval = 0.5f;
    #endregion

    public override void Init(int _enemyId, float _hpRates, float _attackRates)
    {
        // Everything below runs after base.Init, so these boss values take precedence over
        // anything the base sets.
        base.Init(_enemyId, _hpRates, _attackRates);
        MusicManager.instance.PlayGameSound("BossAppear");
        // None keeps the boss inert until Update's appearance countdown calls StartMove.
        state = EnemyState.None;
        nextState = EnemyState.None;
        bossSkill = zombieAnimator.GetBehaviour<BossSkill>();
        currentSkillTime = releaseSkillTime;
        releaseSkillSuccess = false;
        skillIDArray = BossSkillInfoManager.instance.ParseSkillID(enemyInfo.EnemySkillID);
        bulletPosition = model.GetComponent<SnakeBossModel>().bulletPosition;
        // Max health comes from the boss table scaled by the current floor through GetBossBlood
        // and by the wave's health rate, and health starts full.
        zombieMaxBlood = enemyInfo.HP.GetBossBlood( CommonDefine.CurrentFloor ) * _hpRates;
        currentHealth = zombieMaxBlood;
        appearTime = 2f;
        isStart = false;
    }
    void StartMove()
    {
        // The two fields are given different values so that the DrillInto entry block, which sets
        // the animation trigger, runs on its first frame.
        state = EnemyState.Birth;
        nextState = EnemyState.DrillInto;
    }
    public override void Update()
    {
        if (!isStart)
        {
            // Counts down the 2 s appearance delay; base.Update still runs every frame either way.
            appearTime -= Time.deltaTime;
            if (appearTime <= 0f)
            {
                appearTime = 2f;
                isStart = true;
                StartMove();
            }
        }
        base.Update();
    }
    public override void IdleState()
    {
        if (state != nextState)
        {
            floatText = null;
            floatingText = null;
            critFloatingText = null;
            critDamageText = null;
            state = nextState;
            zombieAnimator.SetTrigger("Idle");
        }
        // On game over or game none, idle freezes: no countdown and no turning.
        if (CommonDefine.CurrentGameState == Game_State.Game_Over || CommonDefine.CurrentGameState == Game_State.Game_None)
        {
            return;
        }
        currentIdleInterval -= Time.deltaTime;
        if (currentIdleInterval <= 0)
        {
            // The wait is rerolled as a float in idleInterval..idleInterval+3, so an idleInterval
            // of 2 gives 2 to 5 s before the next attack.
            currentIdleInterval = UnityEngine.Random.Range(idleInterval, idleInterval + 3);
            nextState = EnemyState.Attack;
        }
        else
        {
            RotateToDefendTarget();
            SetBloodPosition();
        }
    }
    public override void MoveState()
    {
        if (state != nextState)
        {
            // The obstacle is switched off before the agent is enabled, because Unity's
            // NavMeshAgent and NavMeshObstacle conflict on one object.
            if (obstacle.enabled)
            {
                obstacle.enabled = false;
            }
            agent.speed = zombieSpeed;
            agent.enabled = true;
            state = nextState;
            zombieAnimator.SetTrigger("Walk");
            // Animation speed tracks movement speed: a zombieSpeed of 4 plays at 1, and 2 plays at
            // 0.5.
            zombieAnimator.speed = zombieSpeed / 4;
        }
        if (CommonDefine.CurrentGameState == Game_State.Game_Over || CommonDefine.CurrentGameState == Game_State.Game_None)
        {
            nextState = EnemyState.Idle;
            return;
        }
        if (currentHealth <= 0)
        {
            nextState = EnemyState.Dead;
            return;
        }
        // Stops 30% beyond the stopping distance; for example, a stoppingDistance of 2 switches to
        // Idle within 2.6.
        if (distanceToTarget <= agent.stoppingDistance * 1.3f)
        {
            nextState = EnemyState.Idle;
            return;
        }
        // When this distance test passes, steering is skipped for the frame. ReleaseSkill is
        // requested only while releaseSkillSuccess is false, and ReleaseSkillState sets that flag,
        // which stays set until Init.
        if (Vector3.Distance(transform.position, targetPos) - Vector3.Distance(orginPos, targetPos) * 2 < 0.1f)
        {
            if (!releaseSkillSuccess)
            {
                nextState = EnemyState.ReleaseSkill;
            }
            return;
        }
        Vector3 targetVector = targetPos;
        if (agent != null && agent.enabled == true)
        {
            // The destination keeps the agent's own height, so only x and z steer.
            agent.SetDestination(new Vector3(targetVector.x, agent.transform.position.y, targetVector.z));
        }
        RotateToDefendTarget();
    }
    private void OnDisable()
    {
        // Disabling the object removes this AI component entirely, so re-enabling it does not
        // resume the boss.
        Destroy(this);
    }

    #region 钻地技能

    public override void DrillIntoState()
    {
        if (state != nextState)
        {
            state = nextState;
            zombieAnimator.SetTrigger("DrillInto");
        }
        // Counts from entry. At zero the emerge point is chosen and the boss jumps there before
        // DrillOut plays, and the timer is refilled to 2 for the next dive.
        drillIntoTime -= Time.deltaTime;
        if (drillIntoTime <= 0)
        {
            floatText = null;
            floatingText = null;
            critFloatingText = null;
            critDamageText = null;
            drillIntoTime = 2;
            transform.position = DrillOutPosition();
            nextState = EnemyState.DrillOut;
        }
    }

    Vector3 DrillOutPosition()
    {
        Vector3 drillPos;
        do
        {
            // x and z come from GetRandomFromNotContinueNum with these bounds, and y is fixed at
            // 0. The loop redraws until the point is at least 1 unit from the previous emerge
            // point, so the boss never surfaces twice in the same spot.
            drillPos = new Vector3(Extension.GetRandomFromNotContinueNum(-8f, -4, 4f, 8f), 0, Extension.GetRandomFromNotContinueNum(-14f, -4, 4f, 8f));
        } while (Vector3.Distance(drillOutPos, drillPos) < 1);
        drillOutPos = drillPos;
        return drillPos;
    }

    public override void DrillOutState()
    {
        if (state != nextState)
        {
            state = nextState;
            zombieAnimator.SetTrigger("DrillOut");
        }
        RotateToDefendTarget();
        drillOutTime -= Time.deltaTime;
        if (drillOutTime <= 0)
        {
            // Refilled so the next emergence also lasts 1 s.
            drillOutTime = 1;
            nextState = EnemyState.Idle;
        }
    }

    #endregion 钻地技能

    public override void AttackState()
    {
        if (state != nextState)
        {
            // WalkType is reset to Walk before the Attack trigger.
            zombieAnimator.SetInteger("WalkType", (int)WalkType.Walk);
            state = nextState;
            zombieAnimator.SetTrigger("Attack");
        }
        if (currentHealth <= 0)
        {
            nextState = EnemyState.Dead;
            return;
        }
        currentAInterval -= Time.deltaTime;
        if (currentAInterval <= 0f)
        {
            currentAInterval = aInterval;
            // Range(0, 20) on ints yields 0 to 19; 15 of those 20 values choose DrillInto (75%),
            // and the rest choose ReleaseSkill (25%).
            if (UnityEngine.Random.Range(0, 20) < 15)
            {
                nextState = EnemyState.DrillInto;
            }
            else
            {
                nextState = EnemyState.ReleaseSkill;
            }
        }
    }

    public override void Attack()
    {
        // The bullet starts at the model's bulletPosition, heads for targetPos and carries
        // protectObj and the zombie's attack value.
        MonsterPointerManager.instance.CreateBullet(bulletPosition, targetPos, protectObj, zombieAttackValue);
    }

    public override void ReleaseSkillState()
    {
        if (nextState != state)
        {
            state = nextState;
            // Speed 0 halts the agent, and animator speed 1 undoes MoveState's zombieSpeed / 4
            // scaling.
            agent.speed = 0;
            zombieAnimator.speed = 1;
            zombieAnimator.SetTrigger("ReleaseCallOnSkill");
        }
        // Faces the player, not the defend target, while casting.
        RotateToPlayer();
        currentSkillTime -= Time.deltaTime;
        if (currentSkillTime <= 0)
        {
            currentSkillTime = releaseSkillTime;
            // Marking success stops MoveState from requesting the skill again.
            releaseSkillSuccess = true;
            nextState = EnemyState.DrillInto;
        }
    }

    public void ReleaseInPrisionSkill()
    {
        // Applies the trap to playerControl; this is invoked from SnakeBossModel.ReleaseSkill.
        BossSkillManager.instance.Skill_InPrison(playerControl);
    }
}
