using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A boss that only moves once discovered, which Boss sets when it is first seen: toward a player
/// within range 4, otherwise to a random adjacent tile.
/// </summary>
public class BossChasing : Boss
{
    public bool Discovered { get { return isDiscovered; } set { isDiscovered = value; } }

    protected override GameObject FindNextGround()
    {
        if (!isDiscovered)
        {
            return null;
        }

        List<Tile.Position> nearbyPositions = GetNearbyPositions(4);

        bool didFindPlayer = false;
        // Starts at the boss's own position; it is replaced only when a player is found.
        Tile.Position playerPosition = position;
        for (int i=0; i< nearbyPositions.Count; i++)
        {
            didFindPlayer = CheckForPlayer(nearbyPositions[i]);
            if (didFindPlayer)
            {
                playerPosition = nearbyPositions[i];
                break;
            }
        }

        GameObject nextGround;
        if (didFindPlayer)
        {
            // When a player is found, a blocked path means the boss waits and does not wander
            // randomly.
            nextGround = GetEmptyPositionTowards(playerPosition);
            if (nextGround != null)
            {
                return nextGround;
            }
            else
            {
                return null;
            }
        }

        GameObject randomNearbyGround = GetRandomAdjacentGround();
        if (randomNearbyGround != null)
        {
            return randomNearbyGround;
        }
        else
        {
            return null;
        }
    }
}
