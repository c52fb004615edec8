/*
 * Holds per-level configuration tables edited in the Unity inspector as arrays of rows, each row
 * tagged with a Level. On Awake every array is copied into a Dictionary keyed by that Level, and
 * other code reads those dictionaries through the getter properties. Reads before Awake therefore
 * see empty dictionaries. A context-menu command sorts the arrays by Level for easier editing,
 * which does not change lookups. The serializable row classes below give each kind of table its
 * shape: a length, a min/max size, a float, a list of types, a weighted tile list or a list of
 * item prefabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelPackageTable : MonoBehaviour
{
    /// <summary>
    /// Rows for the loop-length table; Awake keys them by Level into dictionaryLoopLength, so each
    /// Level should appear at most once or Awake throws.
    /// </summary>
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableLoopLength[] TableLoopLength;

    /// <summary>
    /// Shares the TableMinMax row type with the six TableCount arrays below; each array stays a
    /// separate table with its own dictionary.
    /// </summary>
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableMinMax[] TableLevelSize;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableThings[] TableThings;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableLoopTiles[] TableTilesResource;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableResourceTileDistribution[] TableResourceTileDistribution;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableLoopTiles[] TableTilesLoot;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableLoopTiles[] TableTilesShops;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableLoopTiles[] TableTilesDangerous;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableLoopPlaces[] TablePlaces;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableLoot[] TableLoot;
    /// <summary>
    /// TableFloat rows hold one float per Level; this one and TableDiscoverySpawnPoints share that
    /// shape.
    /// </summary>
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableFloat[] TableEnemyHealthModifier;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableEnemies[] TableEnemies;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableFloat[] TableDiscoverySpawnPoints;
    /// <summary>
    /// The Count tables each give a Level a MinMax range in their Size field.
    /// </summary>
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableMinMax[] TableCountBerries;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableMinMax[] TableCountChest;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableMinMax[] TableCountRepair;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableMinMax[] TableCountSpawn;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableMinMax[] TableCountTraps;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableMinMax[] TableCountPlaces;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableItems[] TableItems;
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableBoss[] TableBoss;
    /// <summary>
    /// Same shape as TableLoopTiles but its own row class, filled into dictionaryUniqueTiles by the
    /// last loop in Awake.
    /// </summary>
    [ArrayElementTitle("Level")]
    [SerializeField]
    private TableUniqueTiles[] TableUniqueTiles;

    /// <summary>
    /// Editor-only helper run from the component's context menu; it reorders the serialized arrays
    /// in place so rows read in ascending Level order. The dictionaries built in Awake map a Level
    /// to its row whatever the array order, so sorting only affects how the tables look when
    /// edited.
    /// </summary>
    [ContextMenu("Sort All")]
    void SortLength()
    {
        // The comparison is negative when a's Level orders before b's, so rows in Level order C,
        // A, B (with A before B before C) end up A, B, C. Array.Sort is not stable, so rows
        // sharing a Level may swap places.
        Array.Sort(this.TableLoopLength, delegate (TableLoopLength a, TableLoopLength b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableLevelSize, delegate (TableMinMax a, TableMinMax b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableThings, delegate (TableThings a, TableThings b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableTilesResource, delegate (TableLoopTiles a, TableLoopTiles b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableTilesLoot, delegate (TableLoopTiles a, TableLoopTiles b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableTilesShops, delegate (TableLoopTiles a, TableLoopTiles b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableTilesDangerous, delegate (TableLoopTiles a, TableLoopTiles b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TablePlaces, delegate (TableLoopPlaces a, TableLoopPlaces b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableLoot, delegate (TableLoot a, TableLoot b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableEnemyHealthModifier, delegate (TableFloat a, TableFloat b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableEnemies, delegate (TableEnemies a, TableEnemies b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableDiscoverySpawnPoints, delegate (TableFloat a, TableFloat b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableCountBerries, delegate (TableMinMax a, TableMinMax b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableCountChest, delegate (TableMinMax a, TableMinMax b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableCountRepair, delegate (TableMinMax a, TableMinMax b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableCountSpawn, delegate (TableMinMax a, TableMinMax b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableCountTraps, delegate (TableMinMax a, TableMinMax b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableCountPlaces, delegate (TableMinMax a, TableMinMax b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableItems, delegate (TableItems a, TableItems b)
        {
            return a.Level.CompareTo(b.Level);
        });
        // Each Array.Sort call works on its own array, so the order of these calls does not
        // matter.
        Array.Sort(this.TableResourceTileDistribution, delegate (TableResourceTileDistribution a, TableResourceTileDistribution b)
        {
            return a.Level.CompareTo(b.Level);
        });
        Array.Sort(this.TableBoss, delegate (TableBoss a, TableBoss b)
        {
            return a.Level.CompareTo(b.Level);
        });
    }

    #region Dictionaries

    /// <summary>
    /// Starts empty and is filled only in Awake; keys come from each row's Level field.
    /// </summary>
    private Dictionary<Level, TableLoopLength> dictionaryLoopLength = new Dictionary<Level, TableLoopLength>();
    /// <summary>
    /// Returns the dictionary instance itself, not a copy, so any change a caller makes is seen by
    /// every other reader.
    /// </summary>
    public Dictionary<Level, TableLoopLength> DictionaryLoopLength
    {
        get
        {
            return dictionaryLoopLength;
        }
    }
    private Dictionary<Level, TableMinMax> dictionaryLevelSize = new Dictionary<Level, TableMinMax>();
    public Dictionary<Level, TableMinMax> DictionaryLevelSize
    {
        get
        {
            return dictionaryLevelSize;
        }
    }
    private Dictionary<Level, TableThings> dictionaryThings = new Dictionary<Level, TableThings>();
    public Dictionary<Level, TableThings> DictionaryThings
    {
        get
        {
            return dictionaryThings;
        }
    }
    private Dictionary<Level, TableLoopTiles> dictionaryTilesResource = new Dictionary<Level, TableLoopTiles>();
    public Dictionary<Level, TableLoopTiles> DictionaryTilesResource
    {
        get
        {
            return dictionaryTilesResource;
        }
    }
    /// <summary>
    /// Values are the TableResourceTileDistribution rows themselves, so callers get each row's
    /// TileWeights list as edited.
    /// </summary>
    private Dictionary<Level, TableResourceTileDistribution> dictionaryResourceTileDistribution = new Dictionary<Level, TableResourceTileDistribution>();
    public Dictionary<Level, TableResourceTileDistribution> DictionaryResourceTileDistribution
    {
        get
        {
            return dictionaryResourceTileDistribution;
        }
    }
    private Dictionary<Level, TableLoopTiles> dictionaryTilesLoot = new Dictionary<Level, TableLoopTiles>();
    public Dictionary<Level, TableLoopTiles> DictionaryTilesLoot
    {
        get
        {
            return dictionaryTilesLoot;
        }
    }
    private Dictionary<Level, TableLoopTiles> dictionaryTilesShops = new Dictionary<Level, TableLoopTiles>();
    public Dictionary<Level, TableLoopTiles> DictionaryTilesShops
    {
        get
        {
            return dictionaryTilesShops;
        }
    }
    private Dictionary<Level, TableLoopTiles> dictionaryTilesDangerous = new Dictionary<Level, TableLoopTiles>();
    public Dictionary<Level, TableLoopTiles> DictionaryTilesDangerous
    {
        get
        {
            return dictionaryTilesDangerous;
        }
    }
    private Dictionary<Level, TableLoopPlaces> dictionaryPlaces = new Dictionary<Level, TableLoopPlaces>();
    public Dictionary<Level, TableLoopPlaces> DictionaryPlaces
    {
        get
        {
            return dictionaryPlaces;
        }
    }
    private Dictionary<Level, TableLoot> dictionaryLoot = new Dictionary<Level, TableLoot>();
    public Dictionary<Level, TableLoot> DictionaryLoot
    {
        get
        {
            return dictionaryLoot;
        }
    }
    private Dictionary<Level, TableFloat> dictionaryEnemyHealthModifier = new Dictionary<Level, TableFloat>();
    public Dictionary<Level, TableFloat> DictionaryEnemyHealthModifier
    {
        get
        {
            return dictionaryEnemyHealthModifier;
        }
    }
    private Dictionary<Level, TableEnemies> dictionaryEnemies = new Dictionary<Level, TableEnemies>();
    public Dictionary<Level, TableEnemies> DictionaryEnemies
    {
        get
        {
            return dictionaryEnemies;
        }
    }
    private Dictionary<Level, TableFloat> dictionaryDiscoverySpawnPoints = new Dictionary<Level, TableFloat>();
    public Dictionary<Level, TableFloat> DictionaryDiscoverySpawnPoints
    {
        get
        {
            return dictionaryDiscoverySpawnPoints;
        }
    }
    private Dictionary<Level, TableMinMax> dictionaryCountBerries = new Dictionary<Level, TableMinMax>();
    public Dictionary<Level, TableMinMax> DictionaryCountBerries
    {
        get
        {
            return dictionaryCountBerries;
        }
    }
    private Dictionary<Level, TableMinMax> dictionaryCountChest = new Dictionary<Level, TableMinMax>();
    public Dictionary<Level, TableMinMax> DictionaryCountChest
    {
        get
        {
            return dictionaryCountChest;
        }
    }
    private Dictionary<Level, TableMinMax> dictionaryCountRepair = new Dictionary<Level, TableMinMax>();
    public Dictionary<Level, TableMinMax> DictionaryCountRepair
    {
        get
        {
            return dictionaryCountRepair;
        }
    }
    private Dictionary<Level, TableMinMax> dictionaryCountSpawn = new Dictionary<Level, TableMinMax>();
    public Dictionary<Level, TableMinMax> DictionaryCountSpawn
    {
        get
        {
            return dictionaryCountSpawn;
        }
    }
    private Dictionary<Level, TableMinMax> dictionaryCountTraps = new Dictionary<Level, TableMinMax>();
    public Dictionary<Level, TableMinMax> DictionaryCountTraps
    {
        get
        {
            return dictionaryCountTraps;
        }
    }
    private Dictionary<Level, TableMinMax> dictionaryCountPlaces = new Dictionary<Level, TableMinMax>();
    public Dictionary<Level, TableMinMax> DictionaryCountPlaces
    {
        get
        {
            return dictionaryCountPlaces;
        }
    }
    private Dictionary<Level, TableItems> dictionaryItems = new Dictionary<Level, TableItems>();
    public Dictionary<Level, TableItems> DictionaryItems
    {
        get
        {
            return dictionaryItems;
        }
    }
    /// <summary>
    /// Maps each Level to one boss row; a Level with no row has no key, and indexing the dictionary
    /// with it throws KeyNotFoundException, while TryGetValue returns false instead.
    /// </summary>
    private Dictionary<Level, TableBoss> dictionaryBoss = new Dictionary<Level, TableBoss>();
    public Dictionary<Level, TableBoss> DictionaryBoss
    {
        get
        {
            return dictionaryBoss;
        }
    }

    /// <summary>
    /// Filled by the final loop in Awake, after every other table.
    /// </summary>
    private Dictionary<Level, TableUniqueTiles> dictionaryUniqueTiles = new Dictionary<Level, TableUniqueTiles>();
    public Dictionary<Level, TableUniqueTiles> DictionaryUniqueTiles
    {
        get
        {
            return dictionaryUniqueTiles;
        }
    }

    #endregion

    /// <summary>
    /// Runs once when the component wakes and turns each inspector array into its dictionary, one
    /// loop per table, in the order written. Dictionary.Add throws ArgumentException on a Level
    /// already present, which stops Awake, so the tables handled after the failing one stay empty.
    /// </summary>
    private void Awake()
    {
        // Walks the array by index; an empty array simply leaves the dictionary empty.
        for (int i = 0; i < this.TableLoopLength.Length; i++)
        {
            // The row object itself is stored, so the dictionary and the serialized array point to
            // the same row.
            dictionaryLoopLength.Add(this.TableLoopLength[i].Level, this.TableLoopLength[i]);
        }

        for (int i = 0; i < this.TableLevelSize.Length; i++)
        {
            dictionaryLevelSize.Add(this.TableLevelSize[i].Level, this.TableLevelSize[i]);
        }
        
        for (int i = 0; i < this.TableThings.Length; i++)
        {
            dictionaryThings.Add(this.TableThings[i].Level, this.TableThings[i]);
        }
        
        for (int i = 0; i < this.TableTilesResource.Length; i++)
        {
            dictionaryTilesResource.Add(this.TableTilesResource[i].Level, this.TableTilesResource[i]);
        }
        
        for (int i = 0; i < this.TableTilesLoot.Length; i++)
        {
            dictionaryTilesLoot.Add(this.TableTilesLoot[i].Level, this.TableTilesLoot[i]);
        }
        
        for (int i = 0; i < this.TableTilesShops.Length; i++)
        {
            dictionaryTilesShops.Add(this.TableTilesShops[i].Level, this.TableTilesShops[i]);
        }
        
        for (int i = 0; i < this.TableTilesDangerous.Length; i++)
        {
            dictionaryTilesDangerous.Add(this.TableTilesDangerous[i].Level, this.TableTilesDangerous[i]);
        }
        
        for (int i = 0; i < this.TablePlaces.Length; i++)
        {
            dictionaryPlaces.Add(this.TablePlaces[i].Level, this.TablePlaces[i]);
        }
        
        for (int i = 0; i < this.TableLoot.Length; i++)
        {
            dictionaryLoot.Add(this.TableLoot[i].Level, this.TableLoot[i]);
        }
        
        for (int i = 0; i < this.TableEnemyHealthModifier.Length; i++)
        {
            dictionaryEnemyHealthModifier.Add(this.TableEnemyHealthModifier[i].Level, this.TableEnemyHealthModifier[i]);
        }
        
        for (int i = 0; i < this.TableEnemies.Length; i++)
        {
            dictionaryEnemies.Add(this.TableEnemies[i].Level, this.TableEnemies[i]);
        }

        // From here the loops write through this.; the target is still the private dictionary
        // field.
        for (int i = 0; i < this.TableDiscoverySpawnPoints.Length; i++)
        {
            this.dictionaryDiscoverySpawnPoints.Add(this.TableDiscoverySpawnPoints[i].Level, this.TableDiscoverySpawnPoints[i]);
        }

        for (int i = 0; i < this.TableCountBerries.Length; i++)
        {
            this.dictionaryCountBerries.Add(this.TableCountBerries[i].Level, this.TableCountBerries[i]);
        }

        for (int i = 0; i < this.TableCountChest.Length; i++)
        {
            this.dictionaryCountChest.Add(this.TableCountChest[i].Level, this.TableCountChest[i]);
        }

        for (int i = 0; i < this.TableCountRepair.Length; i++)
        {
            this.dictionaryCountRepair.Add(this.TableCountRepair[i].Level, this.TableCountRepair[i]);
        }

        for (int i = 0; i < this.TableCountSpawn.Length; i++)
        {
            this.dictionaryCountSpawn.Add(this.TableCountSpawn[i].Level, this.TableCountSpawn[i]);
        }

        for (int i = 0; i < this.TableCountTraps.Length; i++)
        {
            this.dictionaryCountTraps.Add(this.TableCountTraps[i].Level, this.TableCountTraps[i]);
        }

        for (int i = 0; i < this.TableCountPlaces.Length; i++)
        {
            this.dictionaryCountPlaces.Add(this.TableCountPlaces[i].Level, this.TableCountPlaces[i]);
        }

        for (int i = 0; i < this.TableItems.Length; i++)
        {
            this.dictionaryItems.Add(this.TableItems[i].Level, this.TableItems[i]);
        }

        for (int i = 0; i < this.TableResourceTileDistribution.Length; i++)
        {
            // Adds through the DictionaryResourceTileDistribution property, which returns the same
            // instance as the private field, so the result is the same as writing to the field.
            this.DictionaryResourceTileDistribution.Add(this.TableResourceTileDistribution[i].Level, this.TableResourceTileDistribution[i]);
        }

        for (int i = 0; i < this.TableBoss.Length; i++)
        {
            this.DictionaryBoss.Add(this.TableBoss[i].Level, this.TableBoss[i]);
        }

        for (int i = 0; i < this.TableUniqueTiles.Length; i++)
        {
            this.DictionaryUniqueTiles.Add(this.TableUniqueTiles[i].Level, this.TableUniqueTiles[i]);
        }
    }
}

/// <summary>
/// Row giving a Level an integer Length.
/// </summary>
[Serializable]
public class TableLoopLength
{
    public Level Level;
    public int Length;
}

/// <summary>
/// Row giving a Level a LevelGenerator.MinMax value in Size, used by the level-size table and each
/// count table.
/// </summary>
[Serializable]
public class TableMinMax
{
    public Level Level;
    public LevelGenerator.MinMax Size;
}

/// <summary>
/// Row listing the Thing types tied to a Level.
/// </summary>
[Serializable]
public class TableThings
{
    public Level Level;
    public Thing.ThingType[] Things;
}

/// <summary>
/// Row listing BlueprintManager tile types for a Level; four separate tables reuse this shape.
/// </summary>
[Serializable]
public class TableLoopTiles
{
    public Level Level;
    public BlueprintManager.TileType[] Tiles;
}

/// <summary>
/// Row giving a Level a list of resource tiles, each paired with an integer weight.
/// </summary>
[Serializable]
public class TableResourceTileDistribution
{
    public Level Level;
    [ArrayElementTitle("Tile")]
    public List<TileWeight> TileWeights;

    /// <summary>
    /// A newly constructed row already lists seven tile types, Tree, TreeBig, Stone, StoneBig,
    /// Copper, Tin and Iron, each with weight 0, so a fresh row starts with every one of them
    /// present and none weighted above another.
    /// </summary>
    public TableResourceTileDistribution()
    {
        TileWeights = new List<TileWeight>();

        // Entries are added in this fixed order, so TileWeights[0] is Tree and TileWeights[6] is
        // Iron until the list is edited.
        TileWeights.Add(new TileWeight { Weight = 0, Tile = BlueprintManager.TileType.Tree });
        TileWeights.Add(new TileWeight { Weight = 0, Tile = BlueprintManager.TileType.TreeBig });
        TileWeights.Add(new TileWeight { Weight = 0, Tile = BlueprintManager.TileType.Stone });
        TileWeights.Add(new TileWeight { Weight = 0, Tile = BlueprintManager.TileType.StoneBig });
        TileWeights.Add(new TileWeight { Weight = 0, Tile = BlueprintManager.TileType.Copper });
        TileWeights.Add(new TileWeight { Weight = 0, Tile = BlueprintManager.TileType.Tin });
        TileWeights.Add(new TileWeight { Weight = 0, Tile = BlueprintManager.TileType.Iron });
    }

    /// <summary>
    /// One tile type paired with its integer weight; this class applies no range check to Weight.
    /// </summary>
    [Serializable]
    public class TileWeight
    {
        public int Weight;
        public BlueprintManager.TileType Tile;
    }
}

/// <summary>
/// Row listing the named places for a Level.
/// </summary>
[Serializable]
public class TableLoopPlaces
{
    public Level Level;
    public LevelGenerator.NamePlace[] Places;
}

/// <summary>
/// Row listing the loot entries for a Level.
/// </summary>
[Serializable]
public class TableLoot
{
    public Level Level;
    public Enums.Loot[] Loot;
}

/// <summary>
/// Row giving a Level one float, used for the enemy health modifier and discovery spawn point
/// tables.
/// </summary>
[Serializable]
public class TableFloat
{
    public Level Level;
    public float Value;
}

/// <summary>
/// Row listing the enemy types for a Level.
/// </summary>
[Serializable]
public class TableEnemies
{
    public Level Level;
    public EnemyManager.EnemyType[] Types;
}

/// <summary>
/// Row naming a single boss enemy type for a Level, unlike TableEnemies, which holds an array.
/// </summary>
[Serializable]
public class TableBoss
{
    public Level Level;
    public EnemyManager.EnemyType Boss;
}

/// <summary>
/// Row listing tile types for a Level's unique-tiles table.
/// </summary>
[Serializable]
public class TableUniqueTiles
{
    public Level Level;
    public BlueprintManager.TileType[] Tiles;
}

/// <summary>
/// Row holding a Level's item entries; each entry pairs a prefab with an integer chance.
/// </summary>
[Serializable]
public class TableItems
{
    public Level Level;
    public TableItem[] TableItem;
}

/// <summary>
/// Pairs an item prefab with an integer Chance; this class applies no range check or scaling to
/// Chance.
/// </summary>
[Serializable]
public class TableItem
{
    public GameObject Prefab;
    public int Chance;
}
