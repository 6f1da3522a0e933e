/*
 * Per-frame state machine for bosses. Update reads bossNextState and calls the matching virtual
 * handler. Every handler is empty here, so a subclass supplies the behaviour by overriding the
 * ones it needs. Awake sets bossNextState to Move, so the first Update calls BossMoveState until a
 * handler changes the state.
 */
using UnityEngine;

public class BossAI : MonoBehaviour {
    protected EnemyState currentBossState;
    protected EnemyState bossNextState;

    public virtual void Awake() {
        currentBossState = EnemyState.None;
        bossNextState = EnemyState.Move;   
    }

    public virtual void Update() {
        // Dispatch uses bossNextState only. Any value without a case here goes to default, and no
        // handler runs that frame.
        switch (bossNextState) {
            case EnemyState.Attack:
                BossAttackState();
                break;
            case EnemyState.Dead:
                BossDeadState();
                break;
            case EnemyState.Hut:
                BossHurtState();
                break;
            case EnemyState.Idle:
                BossIdleState();
                break;
            case EnemyState.Move:
                BossMoveState();
                break;
            case EnemyState.None:
                BossNoneState();
                break;
            case EnemyState.Patrol:
                BossPatrolState();
                break;
            case EnemyState.ReleaseSkill:
                BossReleaseSkillState();
                break;
            default:
                break;
        }
    }

    public virtual void BossAttackState() {

    }

    public virtual void BossDeadState() {

    }

    public virtual void BossHurtState() {

    }

    public virtual void BossIdleState() {

    }

    public virtual void BossMoveState() {

    }

    public virtual void BossNoneState() {

    }

    public virtual void BossPatrolState() {

    }

    public virtual void BossReleaseSkillState() {

    }

} 
