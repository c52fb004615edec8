/*
 * Hunts the player. It scans the 24 positions within Manhattan distance 3, nearest first. At the
 * first ground visited by the player it steps one tile towards it, or wanders when nothing is
 * seen. If a step is blocked, it stays put.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyHunter : Enemy
{
    protected override GameObject FindNextGround()
    {
        GameObject[,] currentLevel = levelManager.Level;

        List<Ground> groundAddedToLevel = new List<Ground>();

        List<Tile.Position> options = GetNearbyPositions(3);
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
}
