/*
 * Removes a player clone after a set time. Init starts the countdown; Update counts down in every
 * state except None and Over, then plays the end sound and destroys the clone's GameObject.
 * Nothing happens before Init.
 */
using UnityEngine;

public class PlayerCloneControl : MonoBehaviour
{
    float currentDuration;
    bool canWork;
    public void Init(float _duration)
    {
        currentDuration = _duration;
        canWork = true;
    }

    void Update()
    {
        if (CommonDefine.CurrentGameState == Game_State.Game_None ||
            CommonDefine.CurrentGameState == Game_State.Game_Over)
        {
            return;
        }

        if (!canWork)
        {
            return;
        }

        currentDuration -= Time.deltaTime;
        if (currentDuration <= 0)
        {
            MusicManager.instance.PlayGameSound("SkillCloneEnd");
            Destroy(gameObject);
        }
    }
}
