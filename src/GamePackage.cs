/*
 * Turns one loop's blueprint of abstract Level settings into the concrete LoopPackage that level
 * generation reads. LoadPackage is the entry point. It points the SessionPackage at the requested
 * area and takes that loop's blueprint. It then raises some of the blueprint's levels for the
 * level index with IncrementLevels, and resolves every Level through the LevelPackageTable
 * dictionaries in SetupFromBlueprint. SessionPackage.Setup must already have run, because the loop
 * instances come from it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GamePackage
{
    [SerializeField]
    private SessionPackage sessionPackage;
    [SerializeField]
    private LoopPackage loopPackage;
    [SerializeField]
    private LoopPackageBlueprint blueprint;
    [SerializeField]
    private TrinketPackage trinketPackage;
    [SerializeField]
    private CharacterPackage characterPackage;
    [SerializeField]
    private DifficultyPackage difficultyPackage;

    /// <summary>
    /// This field is private and has no SerializeField, so Unity does not serialize it. When it is
    /// null, SetupFromBlueprint replaces no unique tiles.
    /// </summary>
    private UniqueTileRules uniqueTileRules;

    public LoopPackage LoopPackage
    {
        get
        {
            return loopPackage;
        }
        set
        {
            loopPackage = value;
        }
    }

    public LoopPackageBlueprint Blueprint
    {
        get
        {
            return blueprint;
        }
        set
        {
            blueprint = value;
        }
    }

    public SessionPackage SessionPackage
    {
        get
        {
            return sessionPackage;
        }
    }

    public TrinketPackage TrinketPackage
    {
        get
        {
            return trinketPackage;
        }
        set
        {
            trinketPackage = value;
        }
    }

    public CharacterPackage CharacterPackage
    {
        get
        {
            return characterPackage;
        }
        set
        {
            characterPackage = value;
        }
    }

    public UniqueTileRules UniqueTileRules
    {
        get
        {
            return uniqueTileRules;
        }
        set
        {
            uniqueTileRules = value;
        }
    }

    public DifficultyPackage DifficultyPackage
    {
        get
        {
            return difficultyPackage;
        }
        set
        {
            difficultyPackage = value;
        }
    }

    /// <summary>
    /// Only the loop and session packages are created here. The blueprint and the trinket,
    /// character and difficulty packages are left for later assignment.
    /// </summary>
    public GamePackage()
    {
        loopPackage = new LoopPackage();
        sessionPackage = new SessionPackage();
    }

    internal void LoadPackage(int areaIndex, int levelIndex, LevelPackageTable levelPackageTable)
    {
        // The index must be set before PrepareNextLoop, which picks the current loop from it. An
        // area index at or past the loop count leaves CurrentLoop null.
        sessionPackage.SetLoopIndex(areaIndex);
        sessionPackage.PrepareNextLoop();

        blueprint = sessionPackage.CurrentLoop.Blueprint;

        // Levels are raised before SetupFromBlueprint so that the table lookups use the raised
        // levels.
        IncrementLevels(areaIndex, levelIndex, levelPackageTable);
        SetupFromBlueprint(levelPackageTable);
    }

    /// <summary>
    /// Writes into the existing loopPackage rather than a new one, so any field this method does
    /// not write keeps its earlier value.
    /// </summary>
    internal void SetupFromBlueprint(LevelPackageTable table)
    {
        // Each blueprint Level is a key into its own table dictionary. The entry's Length, Size,
        // Value or Boss, or the whole entry, becomes the concrete setting.
        loopPackage.AreaNumber = blueprint.AreaNumber;
        loopPackage.LevelCount = table.DictionaryLoopLength[blueprint.LoopLength].Length;
        loopPackage.LevelSize = table.DictionaryLevelSize[blueprint.LevelSize].Size;
        loopPackage.EnemyHealthModifier = table.DictionaryEnemyHealthModifier[blueprint.EnemyHealthModifier].Value;
        loopPackage.DiscoverySpawnPoints = table.DictionaryDiscoverySpawnPoints[blueprint.DiscoverySpawnPoints].Value;
        loopPackage.CountBerries = table.DictionaryCountBerries[blueprint.CountBerries].Size;
        loopPackage.CountChest = table.DictionaryCountChest[blueprint.CountChest].Size;
        loopPackage.CountRepair = table.DictionaryCountRepair[blueprint.CountRepair].Size;
        loopPackage.CountSpawn = table.DictionaryCountSpawn[blueprint.CountSpawn].Size;
        loopPackage.CountTraps = table.DictionaryCountTraps[blueprint.CountTraps].Size;
        loopPackage.CountPlaces = table.DictionaryCountPlaces[blueprint.CountPlaces].Size;
        loopPackage.ResourceTileDistribution = table.DictionaryResourceTileDistribution[blueprint.TileResourceDistribution];
        loopPackage.Boss = table.DictionaryBoss[blueprint.Boss].Boss;


        // When AllowAllTiles is true, the AllowedTiles list is left as it was, not cleared.
        if (blueprint.AllowAllTiles)
        {
            loopPackage.AllowAllTiles = true;
        }
        else
        {
            loopPackage.AllowAllTiles = false;
            loopPackage.AllowedTiles = new List<BlueprintManager.TileType>();
            BlueprintManager.TileType[] tilesResource = table.DictionaryTilesResource[blueprint.TilesResource].Tiles;
            BlueprintManager.TileType[] tilesLoot = table.DictionaryTilesLoot[blueprint.TilesLoot].Tiles;
            BlueprintManager.TileType[] tilesShops = table.DictionaryTilesShops[blueprint.TilesShops].Tiles;
            BlueprintManager.TileType[] tilesDangerous = table.DictionaryTilesDangerous[blueprint.TilesDangerous].Tiles;
            BlueprintManager.TileType[] uniqueTiles = table.DictionaryUniqueTiles[blueprint.UniqueTiles].Tiles;
            BlueprintManager.TileType[] oneOfEach = new BlueprintManager.TileType[]{
                            BlueprintManager.TileType.Empty
                            , BlueprintManager.TileType.Exit
                            , BlueprintManager.TileType.ExitEntry
                            , BlueprintManager.TileType.PlayerStart
            };
            // The list is built in this order: resource, loot, shop and dangerous tiles, then the
            // four fixed tiles, then unique tiles. Repeats across groups are kept.
            loopPackage.AllowedTiles.AddRange(tilesResource);
            loopPackage.AllowedTiles.AddRange(tilesLoot);
            loopPackage.AllowedTiles.AddRange(tilesShops);
            loopPackage.AllowedTiles.AddRange(tilesDangerous);
            loopPackage.AllowedTiles.AddRange(oneOfEach);
            loopPackage.AllowedTiles.AddRange(uniqueTiles);
        }
        if (blueprint.AllowAllThings)
        {
            loopPackage.AllowAllThings = true;
        }
        else
        {
            loopPackage.AllowAllThings = false;
            loopPackage.AllowedThings = new List<Thing.ThingType>();
            Thing.ThingType[] loopThings = table.DictionaryThings[blueprint.LoopThings].Things;
            loopPackage.AllowedThings.AddRange(loopThings);
        }
        if (blueprint.AllowAllPlaces)
        {
            loopPackage.AllowAllPlaces = true;
        }
        else
        {
            loopPackage.AllowAllPlaces = false;
            loopPackage.AllowedPlaces = new List<LevelGenerator.NamePlace>();
            LevelGenerator.NamePlace[] places = table.DictionaryPlaces[blueprint.Places].Places;
            loopPackage.AllowedPlaces.AddRange(places);
        }

        // Loot, enemies, item drops and unique tiles are rebuilt on every call, and have no
        // AllowAll switch.
        loopPackage.AllowedLoot = new List<Enums.Loot>();
        Enums.Loot[] loots = table.DictionaryLoot[blueprint.Loot].Loot;
        loopPackage.AllowedLoot.AddRange(loots);

        loopPackage.AllowedEnemies = new List<EnemyManager.EnemyType>();
        EnemyManager.EnemyType[] enemies = table.DictionaryEnemies[blueprint.Enemies].Types;
        // These enemies are always allowed to appear.
        List<EnemyManager.EnemyType> alwaysAllowed = new List<EnemyManager.EnemyType>()
        {
           EnemyManager.EnemyType.ResourceStone,
           EnemyManager.EnemyType.ResourceTree,
           EnemyManager.EnemyType.Spawn,
           EnemyManager.EnemyType.SpawnGnome,
           EnemyManager.EnemyType.TrapArrow
        };
        // Blueprint enemies come first and the five fixed types are appended after them, so a type
        // listed in both places appears twice.
        loopPackage.AllowedEnemies.AddRange(enemies);
        loopPackage.AllowedEnemies.AddRange(alwaysAllowed);
        loopPackage.ItemDrops = new List<TableItem>();
        TableItem[] itemDrops = table.DictionaryItems[blueprint.ItemDrops].TableItem;
        loopPackage.ItemDrops.AddRange(itemDrops);
        // A fresh list is filled here so the replacements below do not change the table's array.
        // AllowedTiles above still holds the unreplaced unique tiles.
        loopPackage.UniqueTiles = new List<BlueprintManager.TileType>();
        loopPackage.UniqueTiles.AddRange(table.DictionaryUniqueTiles[blueprint.UniqueTiles].Tiles);

        // Only the first CharacterCage entry becomes CharacterCage_Used; for example,
        // [CharacterCage, CharacterCage] becomes [CharacterCage_Used, CharacterCage].
        if(uniqueTileRules != null && !uniqueTileRules.IsAllowed_CharacterCage())
        {
            for (int i = 0; i < loopPackage.UniqueTiles.Count; i++)
            {
                if (loopPackage.UniqueTiles[i] == BlueprintManager.TileType.CharacterCage)
                {
                    loopPackage.UniqueTiles[i] = BlueprintManager.TileType.CharacterCage_Used;
                    break;
                }
            }
        }

        // In the same way, only the first Character_Bjorn entry is replaced, here with Empty.
        if (uniqueTileRules != null && !uniqueTileRules.IsAllowed_CharacterBjorn())
        {
            for (int i = 0; i < loopPackage.UniqueTiles.Count; i++)
            {
                if (loopPackage.UniqueTiles[i] == BlueprintManager.TileType.Character_Bjorn)
                {
                    loopPackage.UniqueTiles[i] = BlueprintManager.TileType.Empty;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Raises the health, size and spawn-point levels by a step that grows with levelIndex. It
    /// always starts from the prefab's base levels, so repeated loads do not add up. A raised level
    /// is kept only if the table has an entry for it; otherwise the blueprint keeps its current
    /// level.
    /// </summary>
    internal void IncrementLevels(int areaIndex, int levelIndex, LevelPackageTable table)
    {
        // The base comes from the prefab, not from the instantiated loop.
        LoopPackageBlueprintContainer ogContainer = sessionPackage.PrefabLoops[areaIndex].GetComponent<LoopPackageBlueprintContainer>();
        //health
        Level ogHealthLevel = ogContainer.Blueprint.EnemyHealthModifier;
        // Example: an increase level with underlying value 3 and levelIndex 2 gives (3 - 1) * 2 =
        // 4, so the level moves four steps above the base. Value 1 gives no change at any index,
        // and levelIndex 0 gives the base level.
        int newValue = ((int)blueprint.IncreaseEnemyHealthModifier - 1) * levelIndex; //-1 because the None 0 doesn't count.
        Level newLevel = ogHealthLevel + newValue;
        if (table.DictionaryEnemyHealthModifier.ContainsKey(newLevel))
        {
            blueprint.EnemyHealthModifier = newLevel;
        }

        //size
        Level ogSizeLevel = ogContainer.Blueprint.LevelSize;
        // Same rule as for health, with the size table deciding whether the raised level exists.
        newValue = ((int)blueprint.IncreaseSizeIncrease - 1) * levelIndex; //-1 because the None 0 doesn't count.
        newLevel = ogSizeLevel + newValue;
        if (table.DictionaryLevelSize.ContainsKey(newLevel))
        {
            blueprint.LevelSize = newLevel;
        }

        //spawnpoints
        Level ogSpawnPointsLevel = ogContainer.Blueprint.DiscoverySpawnPoints;
        newValue = ((int)blueprint.IncreaseDiscoverySpawnPoints - 1) * levelIndex; //-1 because the None 0 doesn't count.
        newLevel = ogSpawnPointsLevel + newValue;
        if (table.DictionaryDiscoverySpawnPoints.ContainsKey(newLevel))
        {
            blueprint.DiscoverySpawnPoints = newLevel;
        }
    }
}
