/*
 * Animator state behaviour that fires a zombie's attack once per entry into the state, at 20% of
 * the clip's normalized time, and plays the boss attack sound first for Boss-type enemies.
 */
using UnityEngine;

public class ZombieAttack : StateMachineBehaviour
{
    /// <summary>
    /// Assigned from outside; when it is null the timing point passes and nothing fires.
    /// </summary>
    public NavZombieControl zombieControl;

    bool isAtack;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        isAtack = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // isAtack latches after the first hit, so a looping state whose normalizedTime passes 1.2,
        // 2.2 and so on does not attack again until the state is re-entered.
        if (!isAtack && stateInfo.normalizedTime >= 0.2f)
        {
            isAtack = true;
            if (zombieControl != null)
            {
                if (zombieControl.enemyInfo.enemyType == EnemyType.Boss)
                {
                    MusicManager.instance.PlayGameSound("BossAttack");
                }
                zombieControl.Attack();
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        isAtack = false;
    }
}
