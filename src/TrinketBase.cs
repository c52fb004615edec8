/*
 * Base class for trinkets. Each virtual hook returns a default result, and a subclass overrides
 * only the hooks it changes. Success supplies the random rolls that the overrides use.
 */
using UnityEngine;

public class TrinketBase : MonoBehaviour
{
    protected bool Success(int chancePercent)
    {
        // The integer Random.Range excludes its upper bound, so the roll is 0 to 100, giving 101
        // outcomes. A chance of 50 succeeds on 51 of them, and a chance of 0 still succeeds on a
        // roll of 0.
        if (Random.Range(0, 101) <= chancePercent)
        {
            return true;
        }
        return false;
    }


    internal virtual int AddWood_Tree()
    {
        return 0;
    }

    internal virtual int AddHealth_Berries()
    {
        return 0;
    }

    internal virtual bool Trigger_Trap()
    {
        return true;
    }

    internal virtual bool Chest_LockpickResult()
    {
        return false;
    }

    internal virtual bool CanPlayer_Lockpick()
    {
        return false;
    }

    internal virtual int DamageWeapon_Extra()
    {
        return 0;
    }

    internal virtual int DamageBody_Extra()
    {
        return 0;
    }

    internal virtual int DamageShield_Extra()
    {
        return 0;
    }

    internal virtual int HealthBody_Extra()
    {
        return 0;
    }

    /// <summary>
    /// The default is true. The stone and stick trinkets replace it with a roll that succeeds 51
    /// times in 101.
    /// </summary>
    internal virtual bool ResultEnemySpawn_Tree()
    {
        return true;
    }

    internal virtual bool ResultEnemySpawn_Stone()
    {
        return true;
    }
    internal virtual bool ResultAvoidDamage_Shield()
    {
        return false;
    }

    internal virtual bool ResultAvoidDamage_Looting()
    {
        return false;
    }

}
