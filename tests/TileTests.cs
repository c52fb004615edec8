using System.Linq;
using UnityEngine;
using Xunit;
using TileType = BlueprintManager.TileType;

/// <summary>The player gathers from and trades with tiles placed in a built level.</summary>
public class TileTests : GameTest
{
    static readonly string Wide = Nodes(6, 4);

    static LootManager.LootReward[] Loot(Enums.Loot type, int amount)
    {
        return new[] { new LootManager.LootReward { LootType = type, AmountMin = amount, AmountMax = amount, Chance = 1 } };
    }

    static void Use(GameSetupManager gsm, Tile tile, int times = 1)
    {
        Walk(gsm, tile.GroundPosition);
        for (int i = 0; i < times; i++)
        {
            Tap("Activate");
        }
    }

    [Fact]
    public void GatheringGivesWoodOreAndHealthAndSpendsChargesAndPickaxeWear()
    {
        GameSetupManager gsm = Play(Wide);
        Player player = gsm.Player;
        S(gsm.PickaxeManager, "prefabPickaxeStone", P<Pickaxe>("pickaxeTier", Pickaxe.PickaxeTier.Stone, "maxHealth", 2).gameObject);
        Configure(gsm, TileType.Tree, "resource", Enums.Resource.Wood, "maxCharges", 2, "yield", 3);
        Configure(gsm, TileType.Mine, "costWood", 3, "availableLoot", Loot(Enums.Loot.PickaxeStone, 1));
        Configure(gsm, TileType.Stone, "resource", Enums.Resource.Stone, "maxCharges", 1, "minimumTierRequired", Pickaxe.PickaxeTier.Stone, "lootTier1", Loot(Enums.Loot.Copper, 2));
        Configure(gsm, TileType.Berries, "startCharges", 1, "maxCharges", 1);
        Tile[] tiles = Place(gsm, TileType.Tree, TileType.Stone, TileType.Mine, TileType.Berries);

        // Two charges of three wood each; the third chop finds the tree spent.
        Use(gsm, tiles[0], 3);
        Assert.Equal(6, player.ResourceWood);
        Assert.Equal("6", ((TMPro.TextMeshProUGUI)Get(GameObject.Find("ResourceWood").GetComponent<ResourceHUD>(), "valuePro")).text);

        // The stone needs a pickaxe: without one nothing is mined and its charge is kept.
        Use(gsm, tiles[1]);
        Assert.Equal(0, player.ResourceCopper);

        // The mine trades three wood for a stone pickaxe, which the ore then wears down by one.
        Use(gsm, tiles[2]);
        Assert.Equal((3, Pickaxe.PickaxeTier.Stone, 2), (player.ResourceWood, player.Pickaxe.Tier, player.Pickaxe.Health));
        Use(gsm, tiles[1], 2);
        Assert.Equal((2, 1), (player.ResourceCopper, player.Pickaxe.Health));
        Assert.Equal(0.5f, ((UnityEngine.UI.Image)Get(GameObject.Find("Pickaxe Group").GetComponent<PickaxeUI>(), "healthFill")).fillAmount);

        // Berries heal five once.
        player.Health = 4;
        Use(gsm, tiles[3], 2);
        Assert.Equal(9, player.Health);
    }

    static GameObject Item(ItemType type, ItemConstructor.Tier tier)
    {
        return P<Item>("type", type, "uniqueID", type + " " + tier, "itemTier", tier, "maxHealth", 4, "maxDamage", 2,
            "dropChance", new DropChance { Chance = 1 }, "costRepairPerDamage", new Cost { Wood = 2 }).gameObject;
    }

    [Fact]
    public void ShopsAndWorkshopsTradeResourcesForGoods()
    {
        GameSetupManager gsm = Play(Wide);
        Player player = gsm.Player;
        var trinket = P<TrinketMeta>("uniqueID", "stick", "trinketName", "Lucky Stick");
        gsm.GamePackage.GamePackage.TrinketPackage.AvailableTrinkets.Add(trinket);
        Configure(gsm, TileType.CrystalShop, "cost", 4);
        Configure(gsm, TileType.TrinketShop, "cost", 3);
        Configure(gsm, TileType.Gamble, "initialCostWood", 1, "additionalCostWood", 1, "availableLoot", Loot(Enums.Loot.Key, 1));
        Configure(gsm, TileType.FurnaceBronze, "costCopper", 2, "costTin", 1, "yieldBronze", 1);
        Configure(gsm, TileType.FurnaceSteel, "costIron", 2, "costCoal", 1, "yieldSteel", 1);
        Configure(gsm, TileType.RockBreaker, "costStone", 1, "availableLoot", Loot(Enums.Loot.Leather, 2));
        Tile[] tiles = Place(gsm, TileType.CrystalShop, TileType.TrinketShop, TileType.Gamble, TileType.FurnaceBronze, TileType.FurnaceSteel, TileType.RockBreaker);
        player.AddResourceWood(10);
        player.AddResourceCopper(2);
        player.AddResourceTin(1);
        player.AddResourceIron(2);
        player.AddResourceStone(1);

        // One crystal for four wood, once; the trinket for three wood, once.
        Use(gsm, tiles[0], 2);
        Assert.Equal((6, 1), (player.ResourceWood, MetaCurrencyManager.GetSavedCurrency()));
        Use(gsm, tiles[1], 2);
        Assert.Equal(3, player.ResourceWood);
        Assert.Equal("stick", gsm.GamePackage.GamePackage.TrinketPackage.ActiveTrinket.UniqueID);
        Assert.Equal((int)TrinketMeta.TrinketStatus.Discovered, MetaManager.GetTrinketStatus("stick"));

        // Each gamble costs one wood more than the last.
        Use(gsm, tiles[2], 3);
        Assert.Equal((0, 2), (player.ResourceWood, player.ResourceKey));

        // The furnaces forge their metal; without coal the steel furnace takes nothing.
        Use(gsm, tiles[3]);
        Assert.Equal((0, 0, 1), (player.ResourceCopper, player.ResourceTin, player.ResourceBronze));
        Use(gsm, tiles[4]);
        Assert.Equal((2, 0), (player.ResourceIron, player.ResourceSteel));

        // The rock breaker opens a stone for its loot.
        Use(gsm, tiles[5]);
        Assert.Equal((0, 2), (player.ResourceStone, player.ResourceLeather));
    }

    [Fact]
    public void ItemsAreTakenUpgradedRepairedAndHandedOver()
    {
        GameObject[] items = { Item(ItemType.Weapon, ItemConstructor.Tier.Tier0), Item(ItemType.Weapon, ItemConstructor.Tier.Tier1), Item(ItemType.Shield, ItemConstructor.Tier.Tier1) };
        GameSetupManager gsm = Play(Wide, 2, items, Item(ItemType.Shield, ItemConstructor.Tier.Tier0));
        Player player = gsm.Player;
        Configure(gsm, TileType.WeaponShop, "costStoneRare", 2);
        Configure(gsm, TileType.ShieldShop, "costWood", 3);
        Configure(gsm, TileType.WeaponSmith, "itemRepairType", ItemType.Weapon);
        var bjorn = P<CharacterMeta>("uniqueID", "bjorn");
        Configure(gsm, TileType.Character_Bjorn, "characterToUnlock", bjorn);
        Tile[] tiles = Place(gsm, TileType.WeaponShop, TileType.Item, TileType.ShieldShop, TileType.WeaponSmith, TileType.Character_Bjorn);

        // Without a weapon the weapon shop sells nothing; the item tile then gives the first weapon.
        player.AddResourceIron(2);
        Use(gsm, tiles[0]);
        Assert.Equal((2, false), (player.ResourceIron, player.HasItemWeapon));
        Use(gsm, tiles[1], 2);
        Assert.Equal("Weapon Tier0", player.Item(ItemType.Weapon).UniqueID);
        Use(gsm, tiles[0]);
        Assert.Equal((0, ItemConstructor.Tier.Tier1), (player.ResourceIron, player.Item(ItemType.Weapon).ItemTier));
        player.AddResourceWood(3);
        Use(gsm, tiles[2]);
        Assert.Equal((0, ItemConstructor.Tier.Tier1), (player.ResourceWood, player.Item(ItemType.Shield).ItemTier));

        // Repairs cost half the item's repair cost: two missing health at two wood each.
        player.HealthWeapon = 2;
        player.AddResourceWood(2);
        Use(gsm, tiles[3]);
        Assert.Equal((0, 4, 1), (player.ResourceWood, player.HealthWeapon, player.Item(ItemType.Weapon).TimesRepaired));

        // Bjorn takes weapon and shield, is unlocked and leaves an empty tile.
        Use(gsm, tiles[4]);
        Assert.False(player.HasItemWeapon || player.HasItemShield);
        Assert.Equal((int)CharacterMeta.CharacterStatus.Unlocked, MetaManager.GetCharacterStatus("bjorn"));
        Engine.Frame(0.1f);
        Assert.Equal(TileType.Empty, player.Ground.GetComponent<Ground>().Tile.TileType);
    }

    [Fact]
    public void HousesCagesChestsThingsAndMushroomsGiveTheirRewards()
    {
        GameSetupManager gsm = Play(Wide, 2, new[] { Item(ItemType.Body, ItemConstructor.Tier.Tier0) });
        Player player = gsm.Player;
        GameObject key = P("Key", "Thing");
        O("Sprite", key.transform, "SpriteRenderer");
        S(key.GetComponent<Thing>(), "type", Thing.ThingType.Key, "amount", 1);
        S(gsm.ItemManager, "thingRegistry", new[] { new ItemManager.ThingIndex { Thing = key.GetComponent<Thing>() } });
        gsm.ItemManager.currentThingDropPool.Add(Thing.ThingType.Key);
        var used = new Sprite();
        Configure(gsm, TileType.House, "availableLoot", Loot(Enums.Loot.Key, 2));
        Configure(gsm, TileType.Corpse, "availableLoot", Loot(Enums.Loot.Stone, 1), "spritePairs", new[] { new TileCorpse.SpritePair { Normal = new Sprite(), Used = used } });
        Configure(gsm, TileType.CharacterCage, "costKeys", 2, "characterToUnlock", P<CharacterMeta>("uniqueID", "freja"));
        Tile[] tiles = Place(gsm, TileType.Chest, TileType.House, TileType.Corpse, TileType.CharacterCage, TileType.Repair);

        // A chest without a key stays shut; the house and the corpse are looted once each.
        Use(gsm, tiles[0]);
        Assert.Same(tiles[0], tiles[0].Ground.Tile);
        Use(gsm, tiles[1], 2);
        Use(gsm, tiles[2], 2);
        Assert.Equal((2, 1), (player.ResourceKey, player.ResourceStone));
        Assert.Same(used, tiles[2].transform.Find("Icon").GetComponent<SpriteRenderer>().sprite);

        // The cage takes two keys and unlocks its prisoner; the thing gives a key, which opens the chest.
        Use(gsm, tiles[3]);
        Assert.Equal((0, (int)CharacterMeta.CharacterStatus.Unlocked), (player.ResourceKey, MetaManager.GetCharacterStatus("freja")));
        Use(gsm, tiles[4], 2);
        Assert.Equal(1, player.ResourceKey);
        Use(gsm, tiles[0]);
        Assert.Equal(0, player.ResourceKey);
        Assert.True(tiles[0].Ground.Tile is TileItem || tiles[0].Ground.Tile is TileThing);

        // Discovery grows a mushroom on an empty tile, which heals five when eaten.
        gsm.DiscoveryManager.AddDiscoveryPoints(gsm.GamePackage.GamePackage.DifficultyPackage.DiscoveryThreshold_Mushroom);
        TileEmpty mushroom = gsm.LevelFactory.LevelGround.Select(g => g.Tile).OfType<TileEmpty>().Single(t => t.HasMushroom);
        player.Health = 3;
        Use(gsm, mushroom);
        Assert.Equal((8, false), (player.Health, mushroom.HasMushroom));

        // Once every ground is discovered the hidden chest shows itself.
        Tile hidden = FindTile(gsm, TileType.HiddenChest);
        Assert.True((bool)Get(hidden, "isHidden"));
        foreach (Ground ground in gsm.LevelFactory.LevelGround.Where(g => !g.Discovered).ToArray())
        {
            Walk(gsm, ground.Position);
        }
        Assert.False((bool)Get(hidden, "isHidden"));
    }

    [Fact]
    public void PickaxesWearAndBreakAndItemTilesSwap()
    {
        GameSetupManager gsm = Play(Wide, 2, new[] { Item(ItemType.Weapon, ItemConstructor.Tier.Tier1) }, Item(ItemType.Weapon, ItemConstructor.Tier.Tier0));
        Player player = gsm.Player;

        // A found pickaxe of the same tier repairs the one held, a better one replaces it, and wear breaks it.
        S(gsm.PickaxeManager, "prefabPickaxeStone", P<Pickaxe>("pickaxeTier", Pickaxe.PickaxeTier.Stone, "maxHealth", 2).gameObject,
            "prefabPickaxeCopper", P<Pickaxe>("pickaxeTier", Pickaxe.PickaxeTier.Copper, "maxHealth", 3).gameObject);
        player.EquipPickaxe(Pickaxe.PickaxeTier.Stone, true);
        Pickaxe stone = player.Pickaxe;
        player.DamagePickaxe();
        player.EquipPickaxe(Pickaxe.PickaxeTier.Stone, true);
        Assert.Equal((stone, 2), (player.Pickaxe, player.Pickaxe.Health));
        player.EquipPickaxe(Pickaxe.PickaxeTier.Copper, true);
        Assert.Equal((Pickaxe.PickaxeTier.Copper, 3), (player.Pickaxe.Tier, player.Pickaxe.Health));
        Assert.False(player.Pickaxe.Damage(1) || player.Pickaxe.Damage(1));
        player.DamagePickaxe();
        Assert.Null(player.Pickaxe);
        Assert.False(((UnityEngine.UI.Image)Get(GameObject.Find("Pickaxe Group").GetComponent<PickaxeUI>(), "icon")).enabled);

        // An item tile swaps its item for the one the player holds, and back.
        Tile chest = Place(gsm, TileType.Item)[0];
        Use(gsm, chest);
        Assert.Equal((ItemConstructor.Tier.Tier1, ItemConstructor.Tier.Tier0), (player.Item(ItemType.Weapon).ItemTier, ((Item)Get(chest, "currentItem")).ItemTier));
        Tap("Activate");
        Assert.Equal(ItemConstructor.Tier.Tier0, player.Item(ItemType.Weapon).ItemTier);

        // Boss crystals need a good enough pickaxe and wear it; boss trees report their felling.
        player.EquipPickaxe(Pickaxe.PickaxeTier.Stone);
        Configure(gsm, TileType.BossCrystal, "maxCharges", 1, "minimumTierRequired", Pickaxe.PickaxeTier.Copper);
        Configure(gsm, TileType.BossTree, "maxCharges", 1);
        Tile[] boss = Place(gsm, TileType.BossCrystal, TileType.BossTree);
        int felled = 0;
        ((TileBossCrystal)boss[0]).Destroyed_Event.AddListener(_ => felled++);
        ((TileBossTree)boss[1]).Destroyed_Event.AddListener(_ => felled++);
        boss[0].PlayerActivateBase(player);
        Assert.Equal((0, 2), (felled, player.Pickaxe.Health));
        player.EquipPickaxe(Pickaxe.PickaxeTier.Copper);
        boss[0].PlayerActivateBase(player);
        boss[1].PlayerActivateBase(player);
        Assert.Equal((2, 2), (felled, player.Pickaxe.Health));
    }
}
