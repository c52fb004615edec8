using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A manager taht handles the procedural spawning of Mushrooms at random positions
/// </summary>
public class MushroomManager : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabMushroom; // to drag in the mushroom prefab

    private LevelManager levelManager;


    /// <summary>
    /// Unused in the shown code; mushrooms spawn as soon as the discovery event fires.
    /// </summary>
    private int spawnDelay = 0; // in seconds


    internal void Setup(GameSetupManager gameManager)
    {
        levelManager = gameManager.LevelManager; // reference to scan through all tiles and find an empty one
        // A static event, so OnDestroy must unsubscribe; otherwise the handler stays attached to a
        // destroyed manager.
        DiscoveryManager.DiscoveryEvent_Mushroom += HandleMushroomCreation; // subscribe to be able to react when the event is fired off and when Mushroom should spawn
    }

    private void OnDestroy()
    {
        DiscoveryManager.DiscoveryEvent_Mushroom -= HandleMushroomCreation; // unsubscribe
    }

    internal void DebugFillLevelWithMushroom()
    {
        for (int i = 0; i < 50; i++)
        {
            CreateMushroom();

        }
    }

    private void HandleMushroomCreation()
    {
        CreateMushroom();
    }

    /// <summary>
    /// Scans the whole grid on every spawn. When no empty tile qualifies, nothing is instantiated.
    /// </summary>
    private void CreateMushroom()
    {
        // get empty tiles
        List<Tile> candidateTiles = new List<Tile>();

        for (int j = 0; j < levelManager.Level.GetLength(0); j++)
        {
            for (int k = 0; k < levelManager.Level.GetLength(1); k++)
            {
                if (levelManager.Level[j, k] != null)
                {
                    Tile currentTile = levelManager.Level[j, k].GetComponent<Ground>().Tile;

                    if (currentTile != null && currentTile is TileEmpty)
                    {
                        TileEmpty currentEmptyTile = currentTile as TileEmpty;
                        // Only tiles whose parent has an x scale of exactly 1 qualify, which
                        // leaves out tiles placed under scaled parents.
                        if (!currentEmptyTile.HasMushroom && currentEmptyTile.transform.parent.transform.localScale.x == 1) // so it's not in a nest / cave or on a platform
                        {
                            candidateTiles.Add(currentTile);
                        }
                    }
                }

            }
        }

        if (candidateTiles.Count > 0)
        {
            Tile randomTile = candidateTiles[Random.Range(0, candidateTiles.Count)];


            // create the spawned mushroom 
            GameObject newMushroomObject = Instantiate(prefabMushroom);


            // attach to the empty tile
            randomTile.GetComponent<TileEmpty>().SetupMushroom(newMushroomObject);
        }
    }
}
