/*
 * Gives the player one weighted-random reward from a list of loot entries, filtered by the loop
 * package's allowed loot unless the caller opts out. The chosen type decides the effect: a
 * resource or crystal amount, a pickaxe, damage that a trinket may cancel, or a "Nothing" message,
 * and the type is returned to the caller. Setup must run first, because it stores the loop
 * package, player and setup manager that GiveRandomLoot and PlayerLootDamage use.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A class to manage loot from loot tiles
/// </summary>
public class LootManager : MonoBehaviour
{
    private LoopPackage loopPackage;
    private Player player;
    private GameSetupManager gameSetupManager;

    // set in inspector
    [System.Serializable]
    public class LootReward
    {
        public Enums.Loot LootType; 
        public int AmountMin; // when this type appears, the amount to give min
        public int AmountMax; // when this type appears, the amount to give max
        public int Chance; // chance for this type to appear

    }

    /// <summary>
    /// Fixed damage dealt by a Damage result unless the trinket check avoids it.
    /// </summary>
    private int lootDamage = 5;


    internal void Setup(GameSetupManager gameSetupManager)
    {
        this.gameSetupManager = gameSetupManager;
        loopPackage = gameSetupManager.GamePackage.GamePackage.LoopPackage;
        player = gameSetupManager.Player;
    }
    internal Enums.Loot GiveRandomLoot(List<LootReward> availableLoot, bool ignoreAllowed = false)
    {
        //first check if this loot (type) is available
        if (!ignoreAllowed)
        {


            // Removes disallowed entries from the caller's own list, walking backwards so RemoveAt
            // doesn't skip the entry after a removed one; None entries are kept even when not
            // listed as allowed.
            for (int i = availableLoot.Count - 1; i >= 0; i--)
            {
                bool found = false;
                for (int j = 0; j < loopPackage.AllowedLoot.Count; j++)
                {
                    if (availableLoot[i].LootType == loopPackage.AllowedLoot[j])
                    {
                        found = true;
                        break;
                    }
                }

                if (found == false && availableLoot[i].LootType != Enums.Loot.None)
                {
                    availableLoot.RemoveAt(i);
                }
            }
        }




        if (availableLoot.Count == 0)
        {
            Debug.Log("No loot available");
            // Also reached when every entry was filtered out above.
            return Enums.Loot.None;
        }




        // calculate max chance
        int maxChance = 0;
        for (int i = 0; i < availableLoot.Count; i++)
        {
            maxChance += availableLoot[i].Chance;
        }

        // Choice a random loot, depending on chances being represented
        int randomValue = Random.Range(0, maxChance);
        // randomValue runs from 0 to maxChance - 1, and each entry owns the next Chance values of
        // the running total. With chances 3 and 1 the total is 4: values 0 to 2 pick the first
        // entry and 3 picks the second; an entry with Chance 0 is never picked.
        int lastMax = 0;
        LootReward randomLoot = null;
        for (int i = 0; i < availableLoot.Count; i++)
        {
            lastMax += availableLoot[i].Chance;

            if (randomValue < lastMax)
            {
                randomLoot = availableLoot[i];
                break;
            }
        }

        // When every Chance is 0 the total is 0, Random.Range(0, 0) returns 0, no entry satisfies
        // 0 < 0, and the first entry is used.
        if (randomLoot == null)
        {
            randomLoot = availableLoot[0];
        }

        // calculate amount to give
        int amountToGive = Random.Range(randomLoot.AmountMin, randomLoot.AmountMax + 1);


        // now give the player this random loot
        if(randomLoot.LootType == Enums.Loot.Wood)
        {
            // amountToGive matters only for the resource and crystal branches; with AmountMin 2
            // and AmountMax 4 it is 2, 3 or 4, since the + 1 makes the exclusive upper bound of
            // the integer Random.Range include AmountMax.
            player.AddResource(Enums.Resource.Wood, amountToGive, true);
        }
        else if(randomLoot.LootType == Enums.Loot.Stone)
        {
            player.AddResource(Enums.Resource.Stone, amountToGive, true);
        }
        else if (randomLoot.LootType == Enums.Loot.Copper)
        {
            player.AddResource(Enums.Resource.Copper, amountToGive, true);
        }
        else if (randomLoot.LootType == Enums.Loot.Iron)
        {
            player.AddResource(Enums.Resource.Iron, amountToGive, true);
        }
        else if (randomLoot.LootType == Enums.Loot.Leather)
        {
            player.AddResource(Enums.Resource.Leather, amountToGive, true);
        }
        else if (randomLoot.LootType == Enums.Loot.Tin)
        {
            player.AddResource(Enums.Resource.Tin, amountToGive, true);
        }
        else if (randomLoot.LootType == Enums.Loot.Coal)
        {
            player.AddResource(Enums.Resource.Coal, amountToGive, true);
        }
        else if (randomLoot.LootType == Enums.Loot.Steel)
        {
            player.AddResource(Enums.Resource.Steel, amountToGive, true);
        }
        else if (randomLoot.LootType == Enums.Loot.Bronze)
        {
            player.AddResource(Enums.Resource.Bronze, amountToGive, true);
        }
        else if (randomLoot.LootType == Enums.Loot.Key)
        {
            player.AddResource(Enums.Resource.Key, amountToGive, true);
        }
        else if (randomLoot.LootType == Enums.Loot.Damage)
        {
            // Damage, pickaxe and None results ignore the rolled amount.
            PlayerLootDamage();
        }
        else if (randomLoot.LootType == Enums.Loot.PickaxeStone)
        {
            player.EquipPickaxe(Pickaxe.PickaxeTier.Stone, true);
        }
        else if (randomLoot.LootType == Enums.Loot.PickaxeCopper)
        {
            player.EquipPickaxe(Pickaxe.PickaxeTier.Copper, true);
        }
        else if (randomLoot.LootType == Enums.Loot.PickaxeBronze)
        {
            player.EquipPickaxe(Pickaxe.PickaxeTier.Bronze, true);
        }
        else if (randomLoot.LootType == Enums.Loot.PickaxeIron)
        {
            player.EquipPickaxe(Pickaxe.PickaxeTier.Iron, true);
        }
        else if (randomLoot.LootType == Enums.Loot.Crystal)
        {
            player.AddResourceCrystal(amountToGive, true);
        }
        else if (randomLoot.LootType == Enums.Loot.None)
        {
            // None still counts as a result and is returned like any other type.
            gameSetupManager.CanvasManager.CreatePlayerFeedback(player.gameObject, "Nothing");
        }
     
        return randomLoot.LootType;
    }

    private void PlayerLootDamage()
    {
        // A true result means a trinket absorbed this hit, so no damage is applied.
        if(gameSetupManager.TrinketManager.ResultAvoidDamage_Looting())
        {
            return;
        }
        player.TakeDamageNoCombat(lootDamage);
    }
}
