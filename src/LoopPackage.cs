/*
 * Serialized record of one loop's concrete settings, filled in by GamePackage.SetupFromBlueprint
 * from a blueprint and the level tables.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LoopPackage
{
    public int AreaNumber;
    public bool IsInLoop;
    public int LevelCount;
    public LevelGenerator.MinMax LevelSize;
    /// <summary>
    /// When a flag is true, SetupFromBlueprint does not rebuild the matching Allowed list, so that
    /// list may still be null or left over from an earlier loop.
    /// </summary>
    public bool AllowAllTiles, AllowAllThings, AllowAllPlaces;
    public float EnemyHealthModifier;
    public float DiscoverySpawnPoints;
    public LevelGenerator.MinMax CountBerries;
    public LevelGenerator.MinMax CountChest, CountRepair, CountSpawn, CountTraps, CountPlaces;
    public List<BlueprintManager.TileType> AllowedTiles;
    public List<Thing.ThingType> AllowedThings;
    public List<LevelGenerator.NamePlace> AllowedPlaces;
    public List<Enums.Loot> AllowedLoot;
    public List<EnemyManager.EnemyType> AllowedEnemies;
    public List<TableItem> ItemDrops;
    public TableResourceTileDistribution ResourceTileDistribution;
    public EnemyManager.EnemyType Boss;
    public List<BlueprintManager.TileType> UniqueTiles;
}
