/*
 * Helpers for grid distances between ground tiles. SetAllNeighbors gives each of a tile's four
 * orthogonal neighbours a distance one more than the source's, toward a house or a spawn depending
 * on PathfindingType. GetTileDistanceTo measures how far apart two tiles are by Manhattan
 * distance.
 */
using UnityEngine;

public class PathfindingSetupManager : MonoBehaviour
{
    LevelManager levelManager;

    internal void Setup(GameSetupManager gameSetupManager)
    {

    }

    enum PathfindingType
    {
        House,
        Spawn
    }

    void SetAllNeighbors(int x, int y, int sourceDistance, PathfindingType type)
    {
        SetNeighborTileDistance(x, y - 1, sourceDistance, type);
        SetNeighborTileDistance(x, y + 1, sourceDistance, type);
        SetNeighborTileDistance(x + 1, y, sourceDistance, type);
        SetNeighborTileDistance(x - 1, y, sourceDistance, type);
    }

    void SetNeighborTileDistance(int x, int y, int sourceDistance, PathfindingType type)
    {
        Ground ground = levelManager.GetGroundFromIndex(x, y);

        // Neighbours for which GetGroundFromIndex gives null are skipped; a ground that is found
        // must carry a SimplePathfinding component.
        if (ground != null)
        {
            int distance = sourceDistance + 1;

            SimplePathfinding simplePathfinding = ground.GetComponent<SimplePathfinding>();

            if (type == PathfindingType.House)
            {
                simplePathfinding.SetupDistanceToHouse(distance);
            }
            else if (type == PathfindingType.Spawn)
            {
                simplePathfinding.SetupDistanceToSpawn(distance);
            }
        }
    }

    /// <summary>
    /// Sums the absolute x and y differences; for example, (2,5) and (4,1) give 2 + 4 = 6.
    /// </summary>
    int GetTileDistanceTo(Tile source, Tile tile)
    {
        int xDistance = source.GroundPosition.X - tile.GroundPosition.X;
        int yDistance = source.GroundPosition.Y - tile.GroundPosition.Y;

        if (xDistance < 0)
        {
            xDistance *= -1;
        }
        if (yDistance < 0)
        {
            yDistance *= -1;
        }

        return xDistance + yDistance;
    }
}
