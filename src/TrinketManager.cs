/*
 * Passes gameplay questions to the active trinket from the game package. When no trinket is active
 * it returns a fixed default: zero for bonus amounts, true for trap triggers and enemy spawns, and
 * false for lockpicking and damage avoidance. Setup must store the GameSetupManager before any
 * query, because the active trinket is looked up through it on each call.
 */
using UnityEngine;

public class TrinketManager : MonoBehaviour
{
    private GameSetupManager gameSetupManager;

    /// <summary>
    /// Read fresh on every access, so a change of active trinket takes effect on the next query
    /// without another Setup.
    /// </summary>
    private TrinketBase activeTrinketBase { get { return gameSetupManager.GamePackage.GamePackage.TrinketPackage.ActiveTrinketBase; } }

    internal void Setup(GameSetupManager gameSetupManager)
    {
        this.gameSetupManager = gameSetupManager;

    }

    internal int AddWood_Tree()
    {
        if (activeTrinketBase != null)
        {
            return activeTrinketBase.AddWood_Tree();
        }
        return 0;
    }

    internal int AddHealth_Berries()
    {
        if (activeTrinketBase != null)
        {
            return activeTrinketBase.AddHealth_Berries();
        }
        return 0;
    }

    internal bool Trigger_Trap()
    {
        if (activeTrinketBase != null)
        {
            return activeTrinketBase.Trigger_Trap();
        }
        // With no trinket the trap fires, so callers get the triggering outcome by default.
        return true;
    }

    internal bool Chest_LockpickResult()
    {
        if (activeTrinketBase != null)
        {
            return activeTrinketBase.Chest_LockpickResult();
        }
        // Both lockpick queries default to false, so without a trinket the player can neither
        // attempt a lockpick nor succeed.
        return false;
    }

    internal bool CanPlayer_Lockpick()
    {
        if (activeTrinketBase != null)
        {
            return activeTrinketBase.CanPlayer_Lockpick();
        }
        return false;
    }

    internal int DamageWeapon_Extra()
    {
        if (activeTrinketBase != null)
        {
            return activeTrinketBase.DamageWeapon_Extra();
        }
        return 0;
    }

    internal int DamageBody_Extra()
    {
        if (activeTrinketBase != null)
        {
            return activeTrinketBase.DamageBody_Extra();
        }
        return 0;
    }

    internal int DamageShield_Extra()
    {
        if (activeTrinketBase != null)
        {
            return activeTrinketBase.DamageShield_Extra();
        }
        return 0;
    }

    internal int HealthBody_Extra()
    {
        return 0;
    }

    internal bool ResultEnemySpawn_Tree()
    {
        if (activeTrinketBase != null)
        {
            return activeTrinketBase.ResultEnemySpawn_Tree();
        }
        return true;
    }

    internal bool ResultEnemySpawn_Stone()
    {
        if (activeTrinketBase != null)
        {
            return activeTrinketBase.ResultEnemySpawn_Stone();
        }
        return true;
    }

    internal bool ResultAvoidDamage_Shield()
    {
        if (activeTrinketBase != null)
        {
            return activeTrinketBase.ResultAvoidDamage_Shield();
        }
        return false;
    }

    internal bool ResultAvoidDamage_Looting()
    {
        if (activeTrinketBase != null)
        {
            return activeTrinketBase.ResultAvoidDamage_Looting();
        }
        return false;
    }
}
