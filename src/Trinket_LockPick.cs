/*
 * A trinket that always lets the player lockpick; each chest attempt succeeds only when
 * Success(25) passes.
 */
using UnityEngine;

public class Trinket_LockPick : TrinketBase
{
    #region Lockpick Tile

    internal override bool Chest_LockpickResult()
    {
        if (Success(25))
            return true;
        else
            return false;
    }

    internal override bool CanPlayer_Lockpick() { return true; }

    #endregion Lockpick Tile
}
