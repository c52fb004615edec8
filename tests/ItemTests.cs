using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using World = CombatTests.World;
using Reward = LootManager.LootReward;

public class ItemTests : GameTest
{
    static readonly string[] Map = { "P.." };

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
    public void DamageFallsWithWearAndRepairRestoresIt()
    {
        Item item = MakeItem(10, 7, 3);
        Assert.Equal(7, item.Damage);
        item.SetHealth(4);
        Assert.Equal(7 - 6 / 3, item.Damage);
        Assert.Equal(3, item.GetDamageWithShieldReduction(2));
        Assert.Equal(0, item.GetDamageWithShieldReduction(9));
        item.Repair();
        Assert.Equal(10, item.Health);
        Assert.Equal(1, item.TimesRepaired);
        Assert.Equal(7, item.Damage);
    }

    [Fact]
    public void ARunContinuedFromASaveGetsItsItemsBackWornAndPricesTheirRepair()
    {
        World w = new World();
        GameObject sword = w.ItemPrefab(ItemType.Weapon, 10, 7, step: 3, id: "sword");
        Set(sword.GetComponent<Item>(), "costRepairPerDamage", new Cost { Wood = 1 });
        Set(sword.GetComponent<Item>(), "costRepairPerTime", new Cost { Iron = 2 });
        Resources.Register("Items/sword", sword);
        Resources.Register("Items/mail", w.ItemPrefab(ItemType.Body, 8, 2, block: 1, id: "mail"));
        // The saved shield's id names no item, so that slot stays empty.
        w.Start(Map, save: new GameSaveManager.GameSave { Health = 6, HealthWeapon = 4, RepairedWeapon = 2, HealthBody = 8, ItemUidWeapon = "sword", ItemUidBody = "mail", ItemUidShield = "gone" });
        Item weapon = w.Player.Item(ItemType.Weapon);
        Assert.Equal(4, weapon.Health);
        Assert.Equal(7 - (10 - 4) / 3, weapon.Damage);
        Assert.Equal(8, w.Player.HealthBody);
        Assert.False(w.Player.HasItemShield);
        Assert.Equal(6, w.Player.Health);
        Assert.Equal((7 - 2).ToString(), w.Canvas.HealthbarWeapon.DamageText.text);
        Cost cost = weapon.GetRepairCost();
        Assert.Equal((10 - 4) * 1, cost.Wood);
        Assert.Equal(2 * 2, cost.Iron);
        w.Player.RepairItem(ItemType.Weapon);
        Assert.Equal(7, w.Player.DamageWeapon);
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
        item.SetHealth(-3);
        Assert.Equal(0, item.Health);
        Assert.Equal(1, item.Damage);
        item.SetHealth(99);
        Assert.Equal(10, item.Health);
        item.SetHealth(3);
        Assert.Equal(2 * 7, item.GetRepairCost().Stone);
        Assert.Equal(0, item.GetRepairCost().Copper);
        item.RepairPartly(20);
        Assert.Equal(10, item.Health);
        Assert.Equal(0, item.TimesRepaired);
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
        World w = new World().Start(Map);
        Cost cost = new Cost { Wood = 3, Iron = 1, Key = 2 };
        Assert.Equal(3, cost.GetNumberOfCosts());
        w.Player.AddResourceWood(5);
        w.Player.AddResourceIron(1);
        w.Player.AddResourceKey(1);
        Assert.False(cost.PlayerCanAfford(w.Player));
        w.Player.AddResourceKey(1);
        Assert.True(cost.PlayerCanAfford(w.Player));
        cost.HandlePayment(w.Player);
        Assert.Equal(new[] { 2, 0, 0 }, new[] { w.Player.ResourceWood, w.Player.ResourceIron, w.Player.ResourceKey });
        Assert.Equal("2", GameObject.Find("ResourceWood").GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.True(new Cost().PlayerCanAfford(w.Player));
        cost.SetValue(Enums.Resource.Crystal, 9);
        Assert.Equal(0, cost.GetValue(Enums.Resource.Crystal));
        cost.SetValue(Enums.Resource.Tin, 4);
        Assert.Equal(4, cost.GetValue(Enums.Resource.Tin));
    }

    [Fact]
    public void LootRollsKeepToTheLoopsAllowedLootAndTheirChances()
    {
        World w = new World();
        w.Package.LoopPackage.AllowedLoot.AddRange(new[] { Enums.Loot.Wood, Enums.Loot.Stone, Enums.Loot.Damage });
        w.Start(Map);
        LootManager loot = w.Gsm.LootManager;
        // Iron is not allowed in this loop: it leaves the caller's list and is never given.
        var list = new List<Reward> { new Reward { LootType = Enums.Loot.Iron, AmountMin = 5, AmountMax = 5, Chance = 100 }, new Reward { LootType = Enums.Loot.Wood, AmountMin = 2, AmountMax = 3, Chance = 1 } };
        Assert.Equal(Enums.Loot.Wood, loot.GiveRandomLoot(list));
        Assert.Single(list);
        Assert.InRange(w.Player.ResourceWood, 2, 3);
        Assert.Equal(0, w.Player.ResourceIron);
        Assert.Equal(Enums.Loot.None, loot.GiveRandomLoot(new List<Reward> { new Reward { LootType = Enums.Loot.Iron, Chance = 1 } }));
        Assert.Equal(Enums.Loot.Iron, loot.GiveRandomLoot(new List<Reward> { new Reward { LootType = Enums.Loot.Iron, AmountMin = 4, AmountMax = 4, Chance = 1 } }, ignoreAllowed: true));
        Assert.Equal(4, w.Player.ResourceIron);
        // None always stays; with every chance 0 the first entry is rolled.
        Assert.Equal(Enums.Loot.None, loot.GiveRandomLoot(new List<Reward> { new Reward { LootType = Enums.Loot.None, Chance = 1 } }));
        Assert.Equal(Enums.Loot.Damage, loot.GiveRandomLoot(new List<Reward> { new Reward { LootType = Enums.Loot.Damage }, new Reward { LootType = Enums.Loot.Wood } }));
        Assert.Equal(10 - 5, w.Player.Health);
        // Leather gloves turn the loot damage away.
        w.Package.TrinketPackage.SetActiveTrinket(new GameObject("Gloves", typeof(TrinketMeta), typeof(Trinket_LeatherGloves)).GetComponent<TrinketMeta>());
        loot.GiveRandomLoot(new List<Reward> { new Reward { LootType = Enums.Loot.Damage, Chance = 1 } });
        Assert.Equal(10 - 5, w.Player.Health);
        // Three wood chances to one stone chance.
        int wood = w.Player.ResourceWood;
        var weighted = new List<Reward> { new Reward { LootType = Enums.Loot.Wood, AmountMin = 1, AmountMax = 1, Chance = 3 }, new Reward { LootType = Enums.Loot.Stone, AmountMin = 1, AmountMax = 1, Chance = 1 } };
        for (int i = 0; i < 400; i++)
        {
            loot.GiveRandomLoot(weighted);
        }
        Assert.Equal(400, w.Player.ResourceWood - wood + w.Player.ResourceStone);
        Assert.InRange(w.Player.ResourceStone, 70, 130);
    }

    [Fact]
    public void ItemManagerDrawsFromTheLoopsPoolsAndTiers()
    {
        World w = new World();
        GameObject tier1 = w.ItemPrefab(ItemType.Weapon, 5, 3, id: "t1");
        GameObject hidden = w.ItemPrefab(ItemType.Weapon, 5, 3, id: "t1-hidden");
        GameObject shield = w.ItemPrefab(ItemType.Shield, 5, 3, id: "shield");
        Set(tier1.GetComponent<Item>(), "itemTier", ItemConstructor.Tier.Tier1);
        Set(tier1.GetComponent<Item>(), "dropChance", new DropChance { Chance = 5 });
        Set(hidden.GetComponent<Item>(), "itemTier", ItemConstructor.Tier.Tier1);
        Resources.Register("Items/t1", tier1);
        Resources.Register("Items/hidden", hidden);
        w.Package.LoopPackage.ItemDrops.AddRange(new[] { new TableItem { Prefab = shield, Chance = 1 }, new TableItem { Prefab = tier1, Chance = 3 } });
        w.Package.LoopPackage.AllowAllThings = true;
        w.Start(Map);
        ItemManager items = w.Gsm.ItemManager;
        // Only items with a drop chance above 0 are offered for their tier; no item of a tier gives null.
        Assert.All(Enumerable.Range(0, 10), _ => Assert.Same(tier1, items.GetRandomPrefabFromTier(ItemType.Weapon, ItemConstructor.Tier.Tier1)));
        Assert.Null(items.GetRandomPrefabFromTier(ItemType.Weapon, ItemConstructor.Tier.Tier2));
        List<GameObject> drops = Enumerable.Range(0, 100).Select(_ => items.GetRandomItemPrefab()).ToList();
        Assert.All(drops, d => Assert.Contains(d, new[] { shield, tier1 }));
        Assert.Contains(shield, drops);
        Assert.Contains(tier1, drops);
        List<Thing.ThingType> things = Enumerable.Range(0, 300).Select(_ => items.GetRandomAvailableThingType()).Distinct().ToList();
        Assert.Equal((int)Thing.ThingType.Count - 1, things.Count);
        Assert.DoesNotContain(Thing.ThingType.None, things);
        Resources.Unregister("Items/t1");
        Resources.Unregister("Items/hidden");
    }

    [Fact]
    public void TheTrinketDropListOffersEachTrinketOnceAndNeverTheStartingOne()
    {
        World w = new World();
        TrinketMeta[] trinkets = Enumerable.Range(0, 3).Select(i => Set(new GameObject("Trinket" + i).AddComponent<TrinketMeta>(), "uniqueID", "t" + i)).ToArray();
        w.Package.TrinketPackage.AvailableTrinkets.AddRange(trinkets);
        w.Package.TrinketPackage.SetActiveTrinket(trinkets[1]);
        w.Start(Map);
        TrinketMeta[] drawn = { w.Gsm.TrinketDropList.GetRandomTrinketPrefabLocked(), w.Gsm.TrinketDropList.GetRandomTrinketPrefabLocked() };
        Assert.Equal(new[] { trinkets[0], trinkets[2] }, drawn.OrderBy(t => t.name));
        Assert.Null(w.Gsm.TrinketDropList.GetRandomTrinketPrefabLocked());
    }
}
