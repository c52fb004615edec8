/*
 * Overrides only the stone enemy-spawn hook, with a 50 roll that is true on 51 of 101 outcomes.
 */
using UnityEngine;

public class Trinket_StoneFigurine : TrinketBase
{
    internal override bool ResultEnemySpawn_Stone()
    {
        return Success(50);
    }
}
