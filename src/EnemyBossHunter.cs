/*
 * Boss with a boss marker that hunts the player. It scans the 40 positions within Manhattan
 * distance 4, nearest first. At the first ground visited by the player it steps one tile towards
 * it; if nothing is seen, it wanders to a random empty neighbour.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyBossHunter : EnemyBossSpawn
{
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
        // If the player is seen but no step towards them is free, it returns null and stays put
        // instead of wandering.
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
}
