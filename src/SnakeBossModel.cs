/*
 * Sits on the boss's model child and forwards its Attack and ReleaseSkill calls to the SnakeBossAI
 * on the parent transform; Attack is dropped while the game state is None.
 */
using UnityEngine;

public class SnakeBossModel : MonoBehaviour
{
    public Transform bulletPosition;

    public void Attack()
    {
        if (CommonDefine.CurrentGameState == Game_State.Game_None)
        {
            return;
        }
        transform.parent.GetComponent<SnakeBossAI>().Attack();
    }

    public void ReleaseSkill()
    {
        transform.parent.GetComponent<SnakeBossAI>().ReleaseInPrisionSkill();
    }
}
