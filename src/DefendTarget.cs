/*
 * Keeps the guarded target's health in CommonDefine.DefendTargetHP, starting from config entry 0,
 * and ends the game when it reaches zero. Damage is ignored while whosyourdaddy is set. On the
 * first floor health never drops below 30: the target turns invulnerable and, before any upgrade,
 * the game pauses for the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefendTarget : MonoBehaviour
{
    private DefendTargetInfo targetInfo;
    public bool whosyourdaddy = true;
    [HideInInspector]
    public float blood = 100;//模拟值

    void Start()
    {
        // Relies on DefendTargetManager having loaded its list in Awake.
        targetInfo = DefendTargetManager.instance.GetDefendTargetByID(0);
        CommonDefine.DefendTargetHP = targetInfo.HP;
    }

    public void Init()
    {
        CommonDefine.DefendTargetHP = targetInfo.HP;
        GameRunPanel.instance.RefreshBlood();
    }

    void Update()
    {
        // Health regenerates at 1000 per second only when the state is neither Run, None nor Over.
        if (CommonDefine.CurrentGameState != Game_State.Game_Run)
        {
            if (CommonDefine.CurrentGameState == Game_State.Game_None ||
            CommonDefine.CurrentGameState == Game_State.Game_Over)
            {
                return;
            }
            //恢复盾值
            if (CommonDefine.DefendTargetHP < targetInfo.HP)
            {
                CommonDefine.DefendTargetHP += Time.deltaTime * 1000;//回血速度
            }
        }
    }
    /// <summary>
    /// 扣血
    /// </summary>
    public void ApplyDamage(float _damageValue)
    {
        if (whosyourdaddy)
        {
            return;
        }
        // Damage is truncated to int, so 12.9 becomes 12.
        CommonDefine.DefendTargetHP -= (int)_damageValue;
        GameRunPanel.instance.RefreshBlood();
        //如果第一次进入游戏
        if (CommonDefine.CurrentFloor == 0 && CommonDefine.TotalAdditionRatio == 1)
        {
            // The floor of 30 is applied before the death check, so the target cannot die on this
            // floor; HP 50 hit by 40 lands at 30.
            if (CommonDefine.DefendTargetHP <= 30)
            {
                CommonDefine.DefendTargetHP = 30;
                SkillManager.instance.FirstFloorNoHurtable();
                whosyourdaddy = true;
                if (CommonDefine.UpgradeCount < 1)
                {
                    CommonDefine.CurrentGameState = Game_State.Game_Pause;
                    GameController.instance.ShowTutorPanel();
                }
            }
        }
        //判断是否死亡
        if (CommonDefine.DefendTargetHP <= 0)
        {
            CommonDefine.CurrentGameState = Game_State.Game_Over;
            GameController.instance.OnGameOver();
            return;
        }
    }
}
