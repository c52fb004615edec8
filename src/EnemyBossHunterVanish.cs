/*
 * Boss hunter that moves like EnemyBossHunter within distance 4, but exists for only a fixed
 * number of ticks before it kills itself through the normal Death path.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyBossHunterVanish : EnemyBossSpawn
{
    /// <summary>
    /// Counted down on every tick, including ticks that base.Tick skips for combat or a stun. With
    /// the start value 2, the enemy dies on its second tick.
    /// </summary>
    private int ticksToLive = 2;
    protected override GameObject FindNextGround()
    {
        GameObject[,] currentLevel = levelManager.Level;

        List<Ground> groundAddedToLevel = new List<Ground>();

        List<Tile.Position> options = GetNearbyPositions(4);
        bool foundPlayer = false;
        Tile.Position foundPlayerPosition = this.position;
        for (int i = 0; i < options.Count; i++)
        {
            foundPlayer = CheckForPlayer(options[i]);
            if (foundPlayer == true)
            {
                foundPlayerPosition = options[i];
                break;
            }

        }
        if (foundPlayer == true)
        {
            GameObject foundGround = GetEmptyPositionTowards(foundPlayerPosition);
            if (foundGround != null)
                return foundGround;
        }
        else
        {
            GameObject randomAdjacentGround = GetRandomAdjacentGround();
            if (randomAdjacentGround != null)
                return randomAdjacentGround;
        }
        return null;
    }

    protected override void Tick()
    {
        base.Tick();
        ticksToLive--;

        if (ticksToLive <= 0)
        {
            // Health is zeroed before Death so base.Tick treats the enemy as dead.
            health = 0;
            Death();
        }
    }
}
