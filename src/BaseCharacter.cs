/*
 * Base for anything that takes damage; ApplyDamage is an empty hook for subclasses to override.
 */
using UnityEngine;

public class BaseCharacter : MonoBehaviour
{
    public virtual void ApplyDamage(DamageInfo _damageInfo)
    { }
}
