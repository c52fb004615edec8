/*
 * Maps tile types to prefabs set in the inspector, through a dictionary built in Awake, and loads
 * level models by file name through LevelExporter. GetPrefabForType works only after Awake has
 * built the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using LevelGenerator;

public class BlueprintManager : MonoBehaviour
{
    public enum LayerType
    {
        Normal,
    }

    /// <summary>
    /// Unity serializes enum fields as their integer values, so inserting or reordering entries
    /// changes the types stored in inspector data.
    /// </summary>
    public enum TileType
    {
        None,
        Void,
        Empty,
        Tree,
        Stone,
        Item,
        WorkBench,
        WeaponSmith,
        TreeStump,
        Exit,
        Berries,
        House,
        Fence,
        Tower,
        Copper,
        TreeBig,
        PlayerStart,
        Repair,
        Chest,
        Iron,
        Gamble,
        Wagon,
        StoneBig,
        HiddenChest,
        Mine,
        WeaponShop,
        ShieldShop,
        ExitEntry,
        TrapBear,
        TrapArrow,
        Tin,
        FurnaceBronze,
        FurnaceSteel,
        RockBreaker,
        Water,
        Bridge,
        BossSpawn,
        BossCrystal,
        BossTree,
        CrystalShop,
        TrinketShop,
        NeckenRock,
        CharacterCage,
        CharacterCage_Used,
        Character_Bjorn,
        Corpse
    }

    [ArrayElementTitleAttribute("Type")]
    public TilePrefabNormal[] NormalTiles;
    private Dictionary<TileType, TilePrefabNormal> tilePrefabNormalDictionary = new Dictionary<TileType, TilePrefabNormal>();

    [System.Serializable]
    public class TilePrefabNormal
    {
        public TileType Type;
        public GameObject Prefab;
    }

    /// <summary>
    /// Dictionary.Add throws if two NormalTiles entries share a Type, so each type may appear only
    /// once.
    /// </summary>
    public void Awake()
    {
        for (int i = 0; i < NormalTiles.Length; i++)
        {
            tilePrefabNormalDictionary.Add(NormalTiles[i].Type, NormalTiles[i]);
        }
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a type with no NormalTiles entry, and
    /// a PlayerStart lookup needs an Empty entry.
    /// </summary>
    public GameObject GetPrefabForType(TileType type)
    {
        if (type == TileType.PlayerStart) // PlayerStart is just a marker and should become an empty spot
        {
            return tilePrefabNormalDictionary[TileType.Empty].Prefab;
        }

        return tilePrefabNormalDictionary[type].Prefab;
    }

    public LevelModel GetLevelModel(string fileName)
    {
        return LevelExporter.LoadLevel(fileName);
    }
}
