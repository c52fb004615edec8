using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A class to the replay level data that the level factory started and manage certain events with the level (e.g. discovery of all ground)
/// </summary>
public class LevelManager : MonoBehaviour
{
    private GameObject[,] level;
    /// <summary>
    /// Only shrinks; once empty it fires DiscoveredAllGroundEvent one time.
    /// </summary>
    private List<Ground> undiscoveredGround;

    private bool discoveredAllGround = false;

    private GameSetupManager gameSetupManager;

    public GameObject[,] Level { get => level; }


    public static System.Action DiscoveredAllGroundEvent; // to signal UI hints etc

    internal void SetupEarly()
    {
        // reset the event with an empty handler
        DiscoveredAllGroundEvent = new System.Action(() => { return; });
    }

    internal void Setup(GameSetupManager gameSetupManager, GameObject[,] level)
    {
        this.level = level;
        this.gameSetupManager = gameSetupManager;

        // add the ground components to undiscoverd list to track when player has discovered them
        undiscoveredGround = new List<Ground>();
        for (int i = 0; i < level.GetLength(0); i++)
        {
            for (int j = 0; j < level.GetLength(1); j++)
            {
                if (level[i, j] != null)
                {
                    undiscoveredGround.Add(level[i, j].GetComponent<Ground>());
                }
            }
        }

    }

    private bool IsValidPosition(Tile.Position position)
    {
        if (position.X < 0 || position.X >= level.GetLength(0))
        {
            return false;
        }

        if (position.Y < 0 || position.Y >= level.GetLength(1))
        {
            return false;
        }
        if (level[position.X, position.Y] == null)
        {
            return false;
        }
        // On the "Hard" difficulty the necken rock tile counts as invalid, so GetGroundObject
        // returns null for it. The name comparison is exact and case-sensitive.
        if(gameSetupManager.LevelFactory.NeckenRockPlaced && level[position.X, position.Y].GetComponent<Ground>().Tile.TileType == BlueprintManager.TileType.NeckenRock && gameSetupManager.GamePackage.GamePackage.DifficultyPackage.Name == "Hard")
        {
            return false;
        }


        return true;
    }


    internal GameObject GetGroundObject(Tile.Position position)
    {
        if (IsValidPosition(position))
        {
            return level[position.X, position.Y];
        }
        else
        {
            return null;
        }
    }


    /// <summary>
    /// Unlike GetGroundObject, this does not apply the necken rock rule.
    /// </summary>
    internal Ground GetGroundFromIndex(int x, int y)
    {
        if (x < level.GetLength(0) && x >= 0 && y < level.GetLength(1) && y >= 0 )
        {
            if (level[x, y] != null)
            {
                return level[x, y].GetComponent<Ground>();
            }
        }
        return null;
    }

    internal void UpdateUndiscoveredTiles()
    {
        if (!discoveredAllGround)
        {
            // Loop backwards so removal while iterating doesn't break it
            for (int i = undiscoveredGround.Count - 1; i >= 0; i--)
            {
               //check if ground is discovered
                if (undiscoveredGround[i].Discovered)
                {
                    undiscoveredGround.RemoveAt(i);
                }
            }
            // discoveredAllGround is set before the event is raised, so the event fires only once.
            if(undiscoveredGround.Count == 0)
            {
                discoveredAllGround = true;
                DiscoveredAllGroundEvent();
            }
        }

    }

}
