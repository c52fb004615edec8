/*
 * Keeps a list of the level's TileSpawn tiles. Setup scans the whole level grid once. A static
 * TileSpawn.TileSpawnDestroyed subscription then removes tiles as they are destroyed, so
 * TileSpawns holds the spawn tiles still present.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveManager : MonoBehaviour
{
    GameObject[,] level;
    List<TileSpawn> tileSpawns; // Tiles that can spawn enemies.
    GameManager gameManager;

    public List<TileSpawn> TileSpawns { get => tileSpawns; }

    internal void Setup(GameSetupManager gameSetupManager)
    {
        tileSpawns = new List<TileSpawn>();

        level = gameSetupManager.LevelManager.Level;
        gameManager = gameSetupManager.GameManager;

        // Find all tiles that have the object components.
        for (int x = 0; x < level.GetLength(0); x++)
        {
            for (int y = 0; y < level.GetLength(1); y++)
            {
                // Empty cells are skipped; every filled cell must carry a Ground component. A null
                // Tile fails the is check.
                if (level[x, y] != null)
                {
                    Ground ground = level[x, y].GetComponent<Ground>();
                    Tile dynamicTile = ground.Tile;

                    if (dynamicTile is TileSpawn)
                    {
                        TileSpawn tileSpawn = dynamicTile as TileSpawn;
                        tileSpawns.Add(tileSpawn);
                    }

                }

            }
        }

        TileSpawn.TileSpawnDestroyed += TileSpawnDestroyed;
    }

    private void TileSpawnDestroyed(TileSpawn tile)
    {
        tileSpawns.Remove(tile);
    }

    private void OnDestroy()
    {
        // The event is static, so without unsubscribing it would keep calling this manager after
        // it is destroyed.
        TileSpawn.TileSpawnDestroyed -= TileSpawnDestroyed;
    }
}
