/*
 * Four regression tests build a level through the GameTest helpers, drive it with taps or direct
 * calls, then check one outcome each: spawning from fractional spawn points, which tree keeps a
 * resource-enemy token, the crafting panel's text after the selection changes, and clearing the
 * active trinket.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static CraftingTests;

/// <summary>Plain slips that gave a wrong result on ordinary input.</summary>
public class SlipTests : GameTest
{
    /// <summary>
    /// With 2.5 points, two whole points become boars and 0.5 stays in savedSpawnCount; with 3
    /// points, three boars spawn and 0 is kept.
    /// </summary>
    [Theory]
    [InlineData(3f, 3)]
    [InlineData(2.5f, 2)]
    public void EnemySpawnSpendsEveryWholeSpawnPointAndKeepsTheFraction(float pointsPerSpawn, int spawned)
    {
        Foe(EnemyManager.EnemyType.Boar, "Enemy", "maxHealth", 3, "ticksToMove", 1000);
        BeforeAwake += gsm =>
        {
            Row<TableFloat>(gsm, "TableDiscoverySpawnPoints").Value = pointsPerSpawn;
            S(M<DiscoveryManager>(gsm), "spawnContainer", new[] { new DiscoveryManager.EnemySpawnContainer { Type = EnemyManager.EnemyType.Boar, Chance = 1 } });
        };
        GameSetupManager gsm = Play(Nodes(7, 5));
        // A threshold of 1 lets the single step right reach it.
        Set(gsm.DiscoveryManager, "discoveryThreshold_EnemySpawn", 1);
        Tap("Right");

        Assert.Equal(spawned, gsm.EnemyManager.Enemies.Count);
        Assert.Equal(pointsPerSpawn - spawned, gsm.DiscoveryManager.savedSpawnCount, 3);
        // Spawned enemies must stand on ground the player has just peeked, not anywhere in the
        // level.
        Assert.All(gsm.EnemyManager.Enemies, e => Assert.Contains(e.Ground.GetComponent<Ground>(), gsm.GroundManager.PeekedGround));
    }

    [Fact]
    public void TheTreeThePlayerChopsNeverTakesTheResourceEnemyToken()
    {
        GameSetupManager gsm = Play();
        Configure(gsm, BlueprintManager.TileType.Tree, "resource", Enums.Resource.Wood, "maxCharges", 3, "yield", 1);
        Tile[] trees = Place(gsm, BlueprintManager.TileType.Tree, BlueprintManager.TileType.Tree, BlueprintManager.TileType.Tree);
        var chopped = (TileTree)trees[0];
        var other = (TileTree)trees[1];
        var plain = (TileTree)trees[2];
        Set(chopped, "canContainResourceEnemy", true);
        Set(other, "canContainResourceEnemy", true);
        Walk(gsm, chopped.GroundPosition);
        Tap("Activate");
        Tap("Activate");

        // Two activations chop twice at yield 1; a token placed meanwhile must go to the other
        // eligible tree, never the one being chopped.
        Assert.Equal(2, gsm.Player.ResourceWood);
        Assert.False(chopped.ContainsResourceEnemy);
        Assert.True(other.ContainsResourceEnemy);
        // A further token still skips the tree whose canContainResourceEnemy was left false.
        gsm.EnemyManager.CreateResourceEnemyTokenOnTile(Enums.Resource.Wood, gsm.Player);
        Assert.False(plain.ContainsResourceEnemy);
    }

    [Fact]
    public void SelectingARecipeAfterAHiddenOneShowsItsOwnDescriptionAndCost()
    {
        // Lamp alone has an unlock resource; Rope and Wall follow it in the second list.
        GameObject Recipe(string name, Cost cost, Enums.Resource unlock = Enums.Resource.None) => Recipe<CraftingResource>(name, cost, "unlockResource", unlock);
        Crafts(new[] { Recipe("Hut", new Cost { Wood = 4 }) },
            new[] { Recipe("Lamp", new Cost { Iron = 1 }, Enums.Resource.Iron), Recipe("Rope", new Cost { Wood = 2 }), Recipe("Wall", new Cost { Stone = 3 }) });
        Play();
        Tap("Craft");

        EventSystem.current.SetSelectedGameObject(Panel("Wall"));
        Assert.Equal("Wall", Description());
        Assert.Equal("3", CostText("Stone"));
        // Going from Wall to Rope must reset the Stone cost to 0 rather than keep Wall's 3.
        EventSystem.current.SetSelectedGameObject(Panel("Rope"));
        Assert.Equal("Rope", Description());
        Assert.Equal("2", CostText("Wood"));
        Assert.Equal("0", CostText("Stone"));
    }

    [Fact]
    public void TakingNoTrinketClearsTheSlot()
    {
        GameSetupManager gsm = Play();
        var trinket = S(new GameObject("Stick").AddComponent<TrinketMeta>(), "uniqueID", "stick");
        gsm.Player.TakeTrinket(trinket, gsm.GamePackage.transform);
        Assert.Same(trinket, gsm.GamePackage.GamePackage.TrinketPackage.ActiveTrinket);

        // After a frame the dropped trinket is destroyed, and Unity's overloaded == then reports
        // it as null.
        gsm.Player.TakeTrinket(null);
        Engine.Frame(0.25f);
        Assert.Null(gsm.GamePackage.GamePackage.TrinketPackage.ActiveTrinket);
        Assert.True(trinket == null);
    }
}
