/*
 * Animator state behaviour: on each visit to its state, once playback passes 40 percent, it plays
 * a sound and has the linked OrcBossAI release its minion-summoning skill.
 */
using UnityEngine;

public class BossSkill : StateMachineBehaviour {

    public OrcBossAI zombieControl;

    private bool isReleaseSkill = false;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        isReleaseSkill = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // normalizedTime keeps growing across loops, so the flag stops repeat calls within one
        // visit to the state.
        if (!isReleaseSkill && stateInfo.normalizedTime >= 0.4f) {
            isReleaseSkill = true;
            if (zombieControl != null) {
                MusicManager.instance.PlayGameSound("FullScreen", false);
                zombieControl.ReleaseCreateMinionsSkill();
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        isReleaseSkill = false;
    }
} 
