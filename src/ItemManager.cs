using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// A class to summarize Item prefabs and access them
/// </summary>
public class ItemManager : MonoBehaviour
{
    // Unity Helper Classes (to be able to show in inspector)


    [System.Serializable]
    public class ItemContainer
    {
        public GameObject PrefabItem; //to serialize in inspector
        public int Chance;

        public int MinLevel;
        public int MaxLevel;
        
    }

    [System.Serializable]
    public class ThingIndex
    {

        public Thing Thing;
    }

    private GameObject[] itemObjectRegistry; // to store all available item prefabs
    private Item[] itemRegistry; // to store all the components of the item prefabs
    [SerializeField]
    private ThingIndex[] thingRegistry;
    /// <summary>
    /// Sum of the loop package's ItemDrops chances, rebuilt on every Setup.
    /// </summary>
    private int totalChance = 0;

    private LoopPackage loopPackage;
    public List<TableItem> currentItemDropPool; // these are filtered through game settings etc.

    public List<Thing.ThingType> currentThingDropPool; // these are filtered through game settings etc. 

    internal void Setup(GameSetupManager gameSetupManager)
    {
        loopPackage = gameSetupManager.GamePackage.GamePackage.LoopPackage;

        totalChance = 0;

        // load item registry with all possible items from folder
        Object[] objectResources;
       // Every asset under Resources/Items is cast to GameObject, so a non-GameObject asset in
       // that folder throws.
       objectResources =  Resources.LoadAll("Items");

        itemObjectRegistry = new GameObject[objectResources.Length];
        itemRegistry = new Item[objectResources.Length];
        for (int i = 0; i < objectResources.Length; i++)
        {
            itemObjectRegistry[i] = (GameObject)objectResources[i];
            itemRegistry[i] = itemObjectRegistry[i].GetComponent<Item>();
        }

        // calculate total chance from the item drops in the theme settings

        // copy list into a new one that isn't connected to the known item instances
        currentItemDropPool = new List<TableItem>();

        List<TableItem> items = gameSetupManager.GamePackage.GamePackage.LoopPackage.ItemDrops;
        for (int i = 0; i < items.Count; i++)
        {
            totalChance += items[i].Chance;
            currentItemDropPool.Add(items[i]);
        }


        #region Things
        List<Thing.ThingType> types = loopPackage.AllowedThings;
        currentThingDropPool = new List<Thing.ThingType>();


        if (loopPackage.AllowAllThings) //add all the exlcuding type none
        {
            // Count marks the end of the enum, so every value below it except None goes into the
            // pool.
            for (int i = 0; i < (int)Thing.ThingType.Count; i++)
            {
                if ((Thing.ThingType)i != Thing.ThingType.Count && (Thing.ThingType)i != Thing.ThingType.None)
                {
                    currentThingDropPool.Add((Thing.ThingType)i);
                }
            }
            
        }
        else if (types.Count > 0 && loopPackage.AllowAllThings == false)
        {
            for (int i = 0; i < types.Count; i++)
            {
                currentThingDropPool.Add(types[i]);
            }
        }




        #endregion













    }


    internal GameObject GetRandomPrefabFromTier(ItemType type, ItemConstructor.Tier tier)
    {
        List<GameObject> itemsWithTier = new List<GameObject>();

        for (int i = 0; i < itemObjectRegistry.Length; i++)
        {
            // Only items with a positive drop chance are eligible. Returns null when none match
            // the type and tier.
            if (itemObjectRegistry[i].GetComponent<Item>().ItemTier == tier && itemObjectRegistry[i].GetComponent<Item>().DropChance.Chance > 0 && itemObjectRegistry[i].GetComponent<Item>().Type == type)
            {
                itemsWithTier.Add(itemObjectRegistry[i]);
            }
        }

        if (itemsWithTier.Count == 0 )
        {
            return null;
        }

        int random = Random.Range(0, itemsWithTier.Count);
        return itemsWithTier[random];
    }


    internal GameObject GetRandomItemPrefab() 
    {
        // pull random number
        int randomNumber = Random.Range(0, totalChance + 1); // min inclusive, max exclusive
        int chanceCounter = 0;
        int itemPicked = -1;
        for (int i = 0; i < currentItemDropPool.Count; i++)
        {
            chanceCounter += currentItemDropPool[i].Chance;
            if (chanceCounter >= randomNumber)
            {
                itemPicked = i;
                break;
            }
        }
        // itemPicked stays -1 when the pool is empty, and indexing with it throws.
        return currentItemDropPool[itemPicked].Prefab;
    }

    internal GameObject GetThingPrefab(Thing.ThingType type)
    {
        for (int i = 0; i < thingRegistry.Length; i++)
        {
            if (thingRegistry[i].Thing.Type == type)
            {
                return thingRegistry[i].Thing.gameObject;
            }
        }

        Debug.Log("Could not find thing prefab: " + type);
        return null;
    }

    /// <summary>
    /// Uniform pick with no weighting. Returns None when the loop package allows no things.
    /// </summary>
    internal Thing.ThingType GetRandomAvailableThingType()
    {
        if (currentThingDropPool.Count == 0)
        {
            
            return Thing.ThingType.None;
        }

        int randomPool = Random.Range(0, currentThingDropPool.Count);

        return currentThingDropPool[randomPool];
    }

    /// <summary>
    /// The result is always in the order body, weapon, shield. An entry stays null when no item has
    /// the saved ID.
    /// </summary>
    internal GameObject[] GetItemsFromSave(GameSaveManager.GameSave gameSave)
    {

        GameObject bodyObject = null;
        GameObject weaponObject = null;
        GameObject shieldObject = null;

        Object[] objectResources;
        objectResources = Resources.LoadAll("Items");



        // Each item fills at most one slot, checked in the order body, weapon, shield.
        foreach (GameObject item in objectResources)
        {
            Item itemComp = item.GetComponent<Item>();
            if (gameSave.ItemUidBody == itemComp.UniqueID)
            {
                bodyObject = itemComp.gameObject;
            }
            else if (gameSave.ItemUidWeapon == itemComp.UniqueID)
            {
                weaponObject = itemComp.gameObject;
            }
            else if (gameSave.ItemUidShield == itemComp.UniqueID)
            {
                shieldObject = itemComp.gameObject;
            }


        }

        

        return new GameObject[3] { bodyObject, weaponObject, shieldObject };
    }
}
