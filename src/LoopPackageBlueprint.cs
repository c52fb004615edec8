/*
 * Describes a loop through abstract Level choices; GamePackage.SetupFromBlueprint resolves each
 * one as a key into a LevelPackageTable dictionary.
 */
using UnityEngine;

[System.Serializable]
public class LoopPackageBlueprint
{
    public ThemeSettings Theme;
    public string Name;

    [Space]
    public int AreaNumber;
    public Level LoopLength;
    public Level LevelSize;

    public bool AllowAllThings;
    public Level LoopThings;

    public bool AllowAllTiles;
    public Level TilesResource;
    public Level TileResourceDistribution;
    public Level TilesLoot;
    public Level TilesShops;
    public Level TilesDangerous;

    public bool AllowAllPlaces;
    public Level Places;
    public Level Loot;
    public Level EnemyHealthModifier;
    public Level Enemies;
    public Level DiscoverySpawnPoints;
    public Level CountBerries;
    public Level CountChest, CountRepair, CountSpawn, CountTraps, CountPlaces;
    public Level ItemDrops;
    public Level Boss;
    public Level UniqueTiles;

    [Space]
    public Level IncreaseSizeIncrease;
    public Level IncreaseEnemyHealthModifier;
    public Level IncreaseDiscoverySpawnPoints;
}
