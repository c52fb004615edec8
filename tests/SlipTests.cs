using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Issue 7: plain slips that gave a wrong result on ordinary input.</summary>
public class SlipTests : GameTest
{
    static readonly string[] Field =
    {
        ".......",
        ".......",
        "P......",
        ".......",
        ".......",
    };

    [Theory]
    [InlineData(3f, 3)]
    [InlineData(2.5f, 2)]
    public void EnemySpawnSpendsEveryWholeSpawnPointAndKeepsTheFraction(float pointsPerSpawn, int spawned)
    {
        LevelRig rig = LevelRig.Build(Field, r =>
        {
            r.Package.LoopPackage.DiscoverySpawnPoints = pointsPerSpawn;
            r.Package.DifficultyPackage.DiscoveryThreshold_EnemySpawn = 1;
        });
        Engine.Frame(0.25f);
        rig.Tap("Right");

        Assert.Equal(spawned, rig.Enemies.Enemies.Count);
        Assert.Equal(pointsPerSpawn - spawned, rig.Discovery.savedSpawnCount, 3);
        Assert.All(rig.Enemies.Enemies, e => Assert.Contains(e.Ground.GetComponent<Ground>(), rig.Gsm.GroundManager.PeekedGround));
    }

    [Fact]
    public void TheTreeThePlayerChopsNeverTakesTheResourceEnemyToken()
    {
        LevelRig rig = LevelRig.Build(new[] { "PT.T" }, r => r.Package.DifficultyPackage.ResourceEnemySpawnMultiplier = 10);
        var chopped = (TileTree)rig.GroundAt(1, 0).Tile;
        var other = (TileTree)rig.GroundAt(3, 0).Tile;
        Set(other, "canContainResourceEnemy", true);
        Engine.Frame(0.25f);
        rig.Tap("Right");
        rig.Tap("Activate");
        rig.Tap("Activate");

        Assert.Equal(2, rig.Player.ResourceWood);
        Assert.False(chopped.ContainsResourceEnemy);
        Assert.True(other.ContainsResourceEnemy);
    }

    [Fact]
    public void TowerLetsGoOfAKilledTargetAndShootsTheNextEnemy()
    {
        // Nothing places a tower in a level, and its Setup reads the level grid, which is only
        // handed to LevelManager after CreateLevel: it is swapped in once the level stands.
        LevelRig rig = LevelRig.Build(new[] { "...P" });
        rig.GroundAt(0, 0).Tile.ReplaceTile(BlueprintManager.TileType.Tower, false);
        Enemy first = rig.Enemies.SpawnEnemy(new Tile.Position(1, 0)).GetComponent<Enemy>();
        Engine.Frame(0.25f);
        Assert.Contains(Object.FindObjectsOfType<Arrow>(), a => (Object)Get(a, "target") == first);

        // Killed: it leaves its ground, and its object is destroyed when the death animation ends.
        first.TakeDamage(first.Health);
        Engine.RunUntil(() => first == null, 10, 0.25f);
        Enemy second = rig.Enemies.SpawnEnemy(new Tile.Position(2, 0)).GetComponent<Enemy>();
        Engine.Frame(0.25f);
        Engine.Frame(0.25f);
        Assert.Contains(Object.FindObjectsOfType<Arrow>(), a => (Object)Get(a, "target") == second);
    }

    [Fact]
    public void SelectingARecipeAfterAHiddenOneShowsItsOwnDescriptionAndCost()
    {
        LevelRig rig = LevelRig.Build(Field);
        GameObject Recipe(string name, Cost cost, Enums.Resource unlock = Enums.Resource.None) =>
            CraftingRig.Recipe<CraftingResource>(name, cost, r => Set(r, "unlockResource", unlock));
        CraftingRig.Setup(rig, new[] { Recipe("Hut", new Cost { Wood = 4 }) },
            new[] { Recipe("Lamp", new Cost { Iron = 1 }, Enums.Resource.Iron), Recipe("Rope", new Cost { Wood = 2 }), Recipe("Wall", new Cost { Stone = 3 }) });
        Engine.Frame(0.25f);
        rig.Tap("Craft");

        EventSystem.current.SetSelectedGameObject(CraftingRig.Panel("Wall"));
        Assert.Equal("Wall", CraftingRig.Description());
        Assert.Equal("3", CraftingRig.CostText("Stone"));
        EventSystem.current.SetSelectedGameObject(CraftingRig.Panel("Rope"));
        Assert.Equal("Rope", CraftingRig.Description());
        Assert.Equal("2", CraftingRig.CostText("Wood"));
        Assert.Equal("0", CraftingRig.CostText("Stone"));
    }

    [Fact]
    public void TakingNoTrinketClearsTheSlot()
    {
        LevelRig rig = LevelRig.Build(Field);
        var trinket = LevelRig.Make<TrinketMeta>("Stick");
        Set(trinket, "uniqueID", "stick");
        rig.Player.TakeTrinket(trinket, rig.Gsm.GamePackage.transform);
        Assert.Same(trinket, rig.Package.TrinketPackage.ActiveTrinket);

        rig.Player.TakeTrinket(null);
        Engine.Frame(0.25f);
        Assert.Null(rig.Package.TrinketPackage.ActiveTrinket);
        Assert.True(trinket == null);
    }
}
