/*
 * Tests items, costs and random drops: an item's wear and damage table, repair prices, worn gear
 * carried across a save into the next level, and paying a Cost. It also covers the weighted rolls
 * of LootManager, ItemManager and TrinketDropList. Items come from CombatTests.Gear or MakeItem,
 * with private fields set by reflection. Prefabs that must be found by id are registered under
 * Items/ and unregistered at the end of their test. Random checks use the fixed seed and wide
 * ranges: for example, 400 rolls at 1 in 4 expect about 100, accepted between 70 and 130.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using UnityEngine.SceneManagement;
using Reward = LootManager.LootReward;

public class ItemTests : GameTest
{
    /// <summary>
    /// Sets each private field first and calls Setup last, so Setup sees the final health, damage
    /// and step when the table and values are read back.
    /// </summary>
    static Item MakeItem(int maxHealth, int maxDamage, int reductionStep)
    {
        var item = new GameObject("Sword").AddComponent<Item>();
        Set(item, "type", ItemType.Weapon);
        Set(item, "uniqueID", "sword");
        Set(item, "maxHealth", maxHealth);
        Set(item, "maxDamage", maxDamage);
        Set(item, "reductionStep", reductionStep);
        item.Setup();
        return item;
    }

    [Fact]
    public void ARunContinuedFromASaveGetsItsItemsBackWornAndPricesTheirRepair()
    {
        // A sword with 10 health, 7 damage and a step of 3. A repair costs 1 wood per missing
        // health point and 2 iron per earlier repair.
        GameObject sword = S(CombatTests.Gear(ItemType.Weapon, 10, 7, step: 3, id: "sword").GetComponent<Item>(), "costRepairPerDamage", new Cost { Wood = 1 }, "costRepairPerTime", new Cost { Iron = 2 }).gameObject;
        GameObject mail = CombatTests.Gear(ItemType.Body, 8, 2, block: 1, id: "mail");
        Resources.Register("Items/sword", sword);
        Resources.Register("Items/mail", mail);
        // The level is left worn, with a shield whose id names no item.
        Player player = Play(Group, 2, null, sword, mail, CombatTests.Gear(ItemType.Shield, 3, 1, id: "gone")).Player;
        // Two repairs make the later iron cost 2 × 2 = 4.
        player.Item(ItemType.Weapon).Repair();
        player.Item(ItemType.Weapon).Repair();
        (player.HealthWeapon, player.Health) = (4, 6);
        // The save records the weapon at 4 health and the player at 6. Loading the scene and
        // running one frame replaces the level before the next Play.
        Object.FindObjectOfType<GameSaveManager>().SaveProgress(player, isSuppressed: false);
        SceneManager.LoadScene("Scene");
        Engine.Frame(0.1f);

        // The next level's player gets them back from the save, and the shield slot stays empty.
        GameSetupManager gsm = Play();
        player = gsm.Player;
        Item weapon = player.Item(ItemType.Weapon);
        Assert.Equal(4, weapon.Health);
        // 6 missing health over a step of 3 is 2 steps, so damage falls from 7 to 5.
        Assert.Equal(7 - (10 - 4) / 3, weapon.Damage);
        Assert.Equal(8, player.HealthBody);
        // No prefab is registered for the id "gone", so the shield slot stays empty.
        Assert.False(player.HasItemShield);
        Assert.Equal(6, player.Health);
        Assert.Equal((7 - 2).ToString(), gsm.CanvasManager.HealthbarWeapon.DamageText.text);
        Cost cost = weapon.GetRepairCost();
        // 10 - 4 = 6 missing health at 1 wood each.
        Assert.Equal((10 - 4) * 1, cost.Wood);
        Assert.Equal(2 * 2, cost.Iron);
        // A third repair restores full damage 7 and leaves no wood cost, but the iron cost rises
        // to 3 × 2 = 6.
        player.RepairItem(ItemType.Weapon);
        Assert.Equal(7, player.DamageWeapon);
        Assert.Equal(0, weapon.GetRepairCost().Wood);
        Assert.Equal(3 * 2, weapon.GetRepairCost().Iron);
        Resources.Unregister("Items/sword");
        Resources.Unregister("Items/mail");
    }

    [Fact]
    public void WearRepairAndTheDamageTableKeepTheirBounds()
    {
        Item item = MakeItem(10, 5, 2);
        Set(item, "costRepairPerDamage", new Cost { Stone = 2 });
        Set(item, "costRepairPerTime", new Cost { Copper = 1 });
        // Entry i counts the damage steps up to health i: damage 1,1,1,2,2,3,3,4,4,5,5 for health 0 to 10.
        Assert.Equal(new[] { 0, 0, 1, 1, 2, 2, 3, 3, 4, 4 }, item.DamageHeightArray);
        // Health is clamped to the range 0 to 10: -3 gives 0 and 99 gives 10.
        item.SetHealth(-3);
        Assert.Equal(0, item.Health);
        Assert.Equal(1, item.Damage);
        item.SetHealth(99);
        Assert.Equal(10, item.Health);
        item.SetHealth(3);
        // At health 3, the 7 missing points cost 2 stone each, which is 14. There is no copper
        // yet, because the item has never been repaired.
        Assert.Equal(2 * 7, item.GetRepairCost().Stone);
        Assert.Equal(0, item.GetRepairCost().Copper);
        // Repairing partly by 20 caps health at 10 and does not count toward TimesRepaired.
        item.RepairPartly(20);
        Assert.Equal(10, item.Health);
        Assert.Equal(0, item.TimesRepaired);
        // A full repair from 9 counts once. At health 8 the cost is then 2 missing × 2 stone = 4,
        // plus 1 copper for the one repair.
        item.SetHealth(9);
        item.Repair();
        item.SetHealth(8);
        Assert.Equal(2 * 2 + 0, item.GetRepairCost().Stone);
        Assert.Equal(1, item.GetRepairCost().Copper);
        // A step of 0 keeps full damage at any wear; a long item's table stops at ten entries.
        Item flat = MakeItem(14, 6, 0);
        flat.SetHealth(1);
        Assert.Equal(6, flat.Damage);
        Assert.Equal(10, flat.DamageHeightArray.Length);
        Assert.All(flat.DamageHeightArray, h => Assert.Equal(0, h));
    }

    [Fact]
    public void CostIsAffordableOnlyWhenEveryListedResourceIsCoveredAndPaysEachOnce()
    {
        Player player = Play().Player;
        // Three resources are listed, so three costs. The player has 5 wood and 1 iron but only 1
        // of the 2 keys, so the cost can't be paid until the second key arrives.
        Cost cost = new Cost { Wood = 3, Iron = 1, Key = 2 };
        Assert.Equal(3, cost.GetNumberOfCosts());
        player.AddResourceWood(5);
        player.AddResourceIron(1);
        player.AddResourceKey(1);
        Assert.False(cost.PlayerCanAfford(player));
        player.AddResourceKey(1);
        Assert.True(cost.PlayerCanAfford(player));
        cost.HandlePayment(player);
        // Wood 5 - 3 = 2, iron 1 - 1 = 0, key 2 - 2 = 0. The HUD wood counter shows the new 2.
        Assert.Equal(new[] { 2, 0, 0 }, new[] { player.ResourceWood, player.ResourceIron, player.ResourceKey });
        Assert.Equal("2", GameObject.Find("ResourceWood").GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.True(new Cost().PlayerCanAfford(player));
        // A value set for Crystal reads back as 0, while Tin keeps its 4.
        cost.SetValue(Enums.Resource.Crystal, 9);
        Assert.Equal(0, cost.GetValue(Enums.Resource.Crystal));
        cost.SetValue(Enums.Resource.Tin, 4);
        Assert.Equal(4, cost.GetValue(Enums.Resource.Tin));
    }

    [Fact]
    public void LootRollsKeepToTheLoopsAllowedLootAndTheirChances()
    {
        // This loop allows only wood, stone and loot damage.
        BeforeAwake += gsm => Row<TableLoot>(gsm, "TableLoot").Loot = new[] { Enums.Loot.Wood, Enums.Loot.Stone, Enums.Loot.Damage };
        GameSetupManager gsm = Play();
        Player player = gsm.Player;
        LootManager loot = gsm.LootManager;
        // Iron is not allowed in this loop: it leaves the caller's list and is never given.
        var list = new List<Reward> { new Reward { LootType = Enums.Loot.Iron, AmountMin = 5, AmountMax = 5, Chance = 100 }, new Reward { LootType = Enums.Loot.Wood, AmountMin = 2, AmountMax = 3, Chance = 1 } };
        // Iron's chance of 100 is never counted, because iron is dropped from the caller's list.
        // The wood entry is rolled, and the list now holds just that one entry.
        Assert.Equal(Enums.Loot.Wood, loot.GiveRandomLoot(list));
        Assert.Single(list);
        Assert.InRange(player.ResourceWood, 2, 3);
        Assert.Equal(0, player.ResourceIron);
        // A list left with no allowed entries gives None. With ignoreAllowed, the same iron is
        // given, 4 of it.
        Assert.Equal(Enums.Loot.None, loot.GiveRandomLoot(new List<Reward> { new Reward { LootType = Enums.Loot.Iron, Chance = 1 } }));
        Assert.Equal(Enums.Loot.Iron, loot.GiveRandomLoot(new List<Reward> { new Reward { LootType = Enums.Loot.Iron, AmountMin = 4, AmountMax = 4, Chance = 1 } }, ignoreAllowed: true));
        Assert.Equal(4, player.ResourceIron);
        // None always stays; with every chance 0 the first entry is rolled.
        Assert.Equal(Enums.Loot.None, loot.GiveRandomLoot(new List<Reward> { new Reward { LootType = Enums.Loot.None, Chance = 1 } }));
        // Damage, the first entry, takes the player from 10 health to 5.
        Assert.Equal(Enums.Loot.Damage, loot.GiveRandomLoot(new List<Reward> { new Reward { LootType = Enums.Loot.Damage }, new Reward { LootType = Enums.Loot.Wood } }));
        Assert.Equal(10 - 5, player.Health);
        // Leather gloves turn the loot damage away.
        gsm.GamePackage.GamePackage.TrinketPackage.SetActiveTrinket(new GameObject("Gloves", typeof(TrinketMeta), typeof(Trinket_LeatherGloves)).GetComponent<TrinketMeta>());
        loot.GiveRandomLoot(new List<Reward> { new Reward { LootType = Enums.Loot.Damage, Chance = 1 } });
        Assert.Equal(10 - 5, player.Health);
        // Three wood chances to one stone chance.
        int wood = player.ResourceWood;
        var weighted = new List<Reward> { new Reward { LootType = Enums.Loot.Wood, AmountMin = 1, AmountMax = 1, Chance = 3 }, new Reward { LootType = Enums.Loot.Stone, AmountMin = 1, AmountMax = 1, Chance = 1 } };
        for (int i = 0; i < 400; i++)
        {
            loot.GiveRandomLoot(weighted);
        }
        Assert.Equal(400, player.ResourceWood - wood + player.ResourceStone);
        Assert.InRange(player.ResourceStone, 70, 130);
    }

    [Fact]
    public void ItemManagerDrawsFromTheLoopsPoolsAndTiers()
    {
        GameObject tier1 = CombatTests.Gear(ItemType.Weapon, 5, 3, id: "t1");
        GameObject hidden = CombatTests.Gear(ItemType.Weapon, 5, 3, id: "t1-hidden");
        GameObject shield = CombatTests.Gear(ItemType.Shield, 5, 3, id: "shield");
        Set(tier1.GetComponent<Item>(), "itemTier", ItemConstructor.Tier.Tier1);
        // Only t1 gets a drop chance. The hidden item of the same tier has none, so it is never
        // offered for Tier1.
        Set(tier1.GetComponent<Item>(), "dropChance", new DropChance { Chance = 5 });
        Set(hidden.GetComponent<Item>(), "itemTier", ItemConstructor.Tier.Tier1);
        Resources.Register("Items/t1", tier1);
        Resources.Register("Items/hidden", hidden);
        BeforeAwake += gsm =>
        {
            // The items table weighs the shield at 1 and tier1 at 3. Over 100 draws, both should
            // appear, and nothing else.
            Row<TableItems>(gsm, "TableItems").TableItem = new[] { new TableItem { Prefab = shield, Chance = 1 }, new TableItem { Prefab = tier1, Chance = 3 } };
            Blueprint.AllowAllThings = true;
        };
        ItemManager items = Play().ItemManager;
        // Only items with a drop chance above 0 are offered for their tier; no item of a tier gives null.
        Assert.All(Enumerable.Range(0, 10), _ => Assert.Same(tier1, items.GetRandomPrefabFromTier(ItemType.Weapon, ItemConstructor.Tier.Tier1)));
        Assert.Null(items.GetRandomPrefabFromTier(ItemType.Weapon, ItemConstructor.Tier.Tier2));
        List<GameObject> drops = Enumerable.Range(0, 100).Select(_ => items.GetRandomItemPrefab()).ToList();
        Assert.All(drops, d => Assert.Contains(d, new[] { shield, tier1 }));
        Assert.Contains(shield, drops);
        Assert.Contains(tier1, drops);
        List<Thing.ThingType> things = Enumerable.Range(0, 300).Select(_ => items.GetRandomAvailableThingType()).Distinct().ToList();
        // With every thing allowed, 300 draws should cover every thing type below Count except
        // None.
        Assert.Equal((int)Thing.ThingType.Count - 1, things.Count);
        Assert.DoesNotContain(Thing.ThingType.None, things);
        Resources.Unregister("Items/t1");
        Resources.Unregister("Items/hidden");
    }

    [Fact]
    public void TheTrinketDropListOffersEachTrinketOnceAndNeverTheStartingOne()
    {
        // Three trinkets, t0 to t2. t1 is set as the debug starting trinket, so only t0 and t2 can
        // be drawn, each once, and a third draw gives null.
        TrinketMeta[] trinkets = Enumerable.Range(0, 3).Select(i => P<TrinketMeta>("uniqueID", "t" + i)).ToArray();
        BeforeAwake += gsm =>
        {
            Set(((GameObject)Get(gsm, "prefabTrinketListDebug")).GetComponent<TrinketList>(), "trinketPrefabs", trinkets.ToList());
            Set(gsm, "prefabDebugTrinket", trinkets[1].gameObject);
        };
        TrinketDropList drops = Play().TrinketDropList;
        TrinketMeta[] drawn = { drops.GetRandomTrinketPrefabLocked(), drops.GetRandomTrinketPrefabLocked() };
        Assert.Equal(new[] { trinkets[0], trinkets[2] }, drawn.OrderBy(t => t.UniqueID));
        Assert.Null(drops.GetRandomTrinketPrefabLocked());
    }
}
