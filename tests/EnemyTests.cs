/*
 * Checks enemies in a level that BuildScene builds. Each test first registers its enemy prefabs
 * with Foe and its scene changes through BeforeAwake, because those only take effect when Play
 * wakes the scene. It then advances time with Run, moves the player with Walk and Tap, and asserts
 * health, positions, loot and combat state. Field is a ten-by-four block of ground, giving room to
 * move along the player's row.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using TileType = BlueprintManager.TileType;
using Reward = LootManager.LootReward;

/// <summary>Enemies spawn, move, fight and pay out in a level that BuildScene builds.</summary>
public class EnemyTests : GameTest
{
    /// <summary>
    /// Nodes(10, 4) lists the 40 nodes of a rectangle 10 wide and 4 high, row by row.
    /// </summary>
    static readonly string Field = Nodes(10, 4);

    [Fact]
    public void EnemiesSpawnFromPointsAndSpawnTilesAndPayTheirLootWhenKilled()
    {
        // Each Foe call adds its type to the enemy manager and to TableEnemies when the scene
        // wakes, so SpawnEnemy accepts only these three types.
        Foe(EnemyManager.EnemyType.Spawn, "EnemySpawn", "maxHealth", 5);
        // The gnome's loot row has AmountMin and AmountMax both 2 and Chance 1, so a kill pays
        // exactly 2 wood.
        Foe(EnemyManager.EnemyType.SpawnGnome, "EnemySpawnUnit", "maxHealth", 4, "minDamage", 1, "maxDamage", 1, "ticksToMove", 1,
            "availableLoot", new[] { new Reward { LootType = Enums.Loot.Wood, AmountMin = 2, AmountMax = 2, Chance = 1 } });
        Foe(EnemyManager.EnemyType.Boar, "EnemyStatic", "maxHealth", 4, "minDamage", 1, "maxDamage", 1);
        CombatTests.Hero();
        // These run after BuildScene's own table defaults, so the 1.5 health modifier replaces the
        // default of 1.
        BeforeAwake += gsm =>
        {
            Row<TableFloat>(gsm, "TableEnemyHealthModifier").Value = 1.5f;
            Row<TableFloat>(gsm, "TableDiscoverySpawnPoints").Value = 1f;
            // A single Boar entry with chance 1 makes the spawn point's enemy a boar.
            S(M<DiscoveryManager>(gsm), "spawnContainer", new[] { new DiscoveryManager.EnemySpawnContainer { Type = EnemyManager.EnemyType.Boar, Chance = 1 } });
        };
        GameSetupManager gsm = Play();
        EnemyManager enemies = gsm.EnemyManager;
        // Configure changes the TreeStump prefab, so the tile placed next picks up a spawn every
        // tick with at most one living enemy.
        Configure(gsm, TileType.TreeStump, "tickSpawnTime", 1, "maxEnemies", 1);
        // Place turns the empty tile nearest the player into the spawn tile and returns it.
        Ground spawn = Place(gsm, TileType.TreeStump)[0].Ground;
        Engine.Frame(0.1f);
        Assert.IsType<EnemySpawn>(spawn.Entities.Single());
        // Ten discovery points trigger both a spawn point, on a peeked ground with its question
        // mark, and the spawn tile.
        gsm.DiscoveryManager.AddDiscoveryPoints(10);
        // Single fails unless exactly one gnome stands on the spawn tile's ground.
        Enemy gnome = spawn.Entities.OfType<EnemySpawnUnit>().Single();
        Enemy boar = enemies.Enemies.OfType<EnemyStatic>().Single();
        Assert.Contains(boar.Ground.GetComponent<Ground>(), gsm.GroundManager.PeekedGround);
        Assert.Equal("!", boar.Ground.GetComponent<Ground>().Mark.GetComponent<SpriteRenderer>().sprite.name);
        // Health is scaled by the loop, damage raised by the area number.
        Assert.Equal((int)(4 * 1.5f), gnome.MaxHealth);
        // The two terms are the prefab's damage of 1 and an increase of 1, so every roll gives 2.
        Assert.Equal(1 + 1, gnome.GetRandomDamage);
        // A type the loop does not allow, or a place without ground, spawns nothing.
        Assert.Null(enemies.SpawnEnemy(gsm.Player.Position, EnemyManager.EnemyType.Hunter));
        Assert.Null(enemies.SpawnEnemy(new Tile.Position(-1, -1), EnemyManager.EnemyType.Boar));
        // A tower's arrow kills the gnome; its loot is paid two seconds later.
        Arrow arrow = new GameObject("Arrow", typeof(SpriteRenderer), typeof(Arrow)).GetComponent<Arrow>();
        Set(arrow, "sprite", arrow.GetComponent<SpriteRenderer>());
        Set(arrow, "speed", 10f);
        // The arrow's 6 equals the gnome's scaled health of (int)(4 * 1.5) = 6, so a single hit
        // kills it.
        arrow.Setup(6, gnome, 0);
        Run(0.5f);
        Assert.DoesNotContain(gnome, enemies.Enemies);
        Assert.Equal(0, gsm.Player.ResourceWood);
        // Only after this further two seconds has the delayed payout of 2 wood arrived.
        Run(2f);
        Assert.Equal(2, gsm.Player.ResourceWood);
        // The spawn tile has room again and puts out the next gnome.
        gsm.DiscoveryManager.AddDiscoveryPoints(10);
        // With maxEnemies at 1, the dead gnome's place is free again, so new points give exactly
        // one more.
        Assert.Single(spawn.Entities.OfType<EnemySpawnUnit>());
    }

    /// <summary>
    /// x is the spawn column relative to the player, seconds the time run, endX the expected column
    /// afterwards (or -1 once the enemy has left the manager's list), and combat whether the player
    /// should then be fighting.
    /// </summary>
    [Theory]
    [InlineData(typeof(EnemyStatic), 3, 3.5f, 3, false)]
    [InlineData(typeof(EnemyBoar), 4, 1.5f, 3, false)]
    [InlineData(typeof(EnemyHunter), 3, 3.5f, 0, true)]
    [InlineData(typeof(EnemyJumper), 2, 1.8f, 0, true)]
    [InlineData(typeof(EnemyResource), 4, 1.5f, 4, false)]
    [InlineData(typeof(EnemyShooter), 3, 3f, 2, false)]
    [InlineData(typeof(EnemyBossHunterVanish), 3, 2.5f, -1, false)]
    public void EachVariantMovesItsOwnWay(Type variant, int x, float seconds, int endX, bool combat)
    {
        // EnemyResource is registered as ResourceTree; every other variant is registered under the
        // Boar type.
        EnemyManager.EnemyType type = variant == typeof(EnemyResource) ? EnemyManager.EnemyType.ResourceTree : EnemyManager.EnemyType.Boar;
        // The jumper waits 5 ticks between moves where the others wait 1.
        Enemy prefab = Foe(type, variant.Name, "maxHealth", 5, "ticksToMove", variant == typeof(EnemyJumper) ? 5 : 1);
        if (variant == typeof(EnemyShooter))
        {
            Set(prefab, "prefabArrow", P("ShooterArrow", "SpriteRenderer", "TrapArrow"));
        }
        // Player health of 20 lets the shooter's hit of 10 show as 10 left rather than a death.
        BeforeAwake += gsm => S(M<Player>(gsm), "maxHealth", 20);
        GameSetupManager gsm = Play(Field);
        int start = gsm.Player.Position.X;
        Tile At(int dx) => gsm.LevelManager.GetGroundFromIndex(start + dx, gsm.Player.Position.Y).Tile;
        // A resource enemy comes out beside its resource tile and guards it.
        Tile.Position at = At(x).GroundPosition;
        Enemy enemy = variant == typeof(EnemyResource)
            ? gsm.EnemyManager.SpawnResourceEnemy(At(x), Enums.Resource.Wood).GetComponent<Enemy>()
            : gsm.EnemyManager.SpawnEnemy(at, type).GetComponent<Enemy>();
        // The Manhattan distance from the spawn point is 1 for the resource enemy, which appears
        // next to its tile, and 0 for the rest.
        Assert.Equal(variant == typeof(EnemyResource) ? 1 : 0, Math.Abs(enemy.Position.X - at.X) + Math.Abs(enemy.Position.Y - at.Y));
        Run(seconds);
        // For EnemyBossHunterVanish the expected -1 means it is no longer in Enemies when the time
        // is up.
        Assert.Equal(endX, gsm.EnemyManager.Enemies.Contains(enemy) ? enemy.Position.X - start : -1);
        Assert.Equal(combat, gsm.Player.InCombat);
        // Only the shooter's arrow reaches the player, for 10.
        Assert.Equal(variant == typeof(EnemyShooter) ? 10 : 20, gsm.Player.Health);
    }

    [Fact]
    public void AnArrowTrapFiresDownItsLongestLineHurtsAndIsBeatenInCombat()
    {
        Foe(EnemyManager.EnemyType.TrapArrow, "EnemyTrapArrow", "maxHealth", 3);
        BeforeAwake += gsm => S(M<Player>(gsm), "maxHealth", 20);
        // The weapon gear is a start item, so the player has it when combat begins.
        GameSetupManager gsm = Play(Field, 2, null, CombatTests.Gear(ItemType.Weapon, 5, 4));
        Player player = gsm.Player;
        Tile.Position start = player.Position, right = start + new Tile.Position(1, 0);
        Configure(gsm, TileType.TrapArrow, "prefabArrow", P("Arrow", "SpriteRenderer", "TrapArrow"));
        // The trap replaces the tile just left of the player's start.
        TileTrapArrow trap = (TileTrapArrow)gsm.LevelManager.GetGroundObject(start + new Tile.Position(-1, 0)).GetComponent<Ground>().Tile.ReplaceTile(TileType.TrapArrow, false);
        Engine.Frame(0.1f);
        Assert.Equal(Enums.Direction.Right, trap.direction);
        Assert.IsType<EnemyTrapArrow>(trap.Ground.Entities.Single());
        // Nothing fires before the player has moved; then the arrow hits on the player's ground.
        Run(1f);
        Assert.Equal(20, player.Health);
        // The move to the right is what lets the trap fire at all.
        Walk(gsm, right);
        Run(1f);
        // The arrow costs 10 of the 20, and no arrow object remains once it has hit.
        Assert.Equal(20 - 10, player.Health);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<TrapArrow>());
        // On the trap the player takes it on; beaten, it pays one iron and stays spent.
        Walk(gsm, trap.GroundPosition);
        Tap("Activate");
        Assert.True(player.InCombat);
        Run(0.6f);
        Tap("Down");
        Tap("Activate");
        // RunUntil gives up after 40 steps if the fight has not ended.
        Engine.RunUntil(() => !player.InCombat, 40);
        Assert.Equal(1, player.ResourceIron);
        Walk(gsm, right);
        // Three seconds back in the trap's line pass without new damage, because a beaten trap
        // stays spent.
        Run(3f);
        Assert.Equal(20 - 10, player.Health);
    }

    /// <summary>
    /// Staying on the trap costs 10; stepping off before it snaps costs nothing; with the slippers
    /// trinket, staying costs nothing either.
    /// </summary>
    [Theory]
    [InlineData(null, false, 20 - 10)]
    [InlineData(null, true, 20)]
    [InlineData(typeof(Trinket_Slippers), false, 20)]
    public void ABearTrapSnapsOnThePlayerStillOnIt(Type trinket, bool stepOff, int health)
    {
        CombatTests.Hero(null, trinket);
        BeforeAwake += gsm => S(M<Player>(gsm), "maxHealth", 20);
        GameSetupManager gsm = Play();
        Tile.Position start = gsm.Player.Position;
        // The 0.5 s trap timer ends well within the Run(1f) that follows.
        Configure(gsm, TileType.TrapBear, "trapTimer", 0.5f);
        Tile trap = Place(gsm, TileType.TrapBear)[0];
        Walk(gsm, trap.GroundPosition);
        if (stepOff)
        {
            Walk(gsm, start);
        }
        Run(1f);
        Assert.Equal(health, gsm.Player.Health);
        // A trap snaps once.
        Walk(gsm, trap.GroundPosition);
        Run(1f);
        Assert.Equal(health, gsm.Player.Health);
    }

    [Fact]
    public void AFairyDriftsWithinItsRangeAndSortsByHeight()
    {
        GameObject fairy = new GameObject("Fairy");
        Transform x = new GameObject("AnchorX").transform, y = new GameObject("AnchorY").transform;
        x.SetParent(fairy.transform);
        y.SetParent(x);
        fairy.transform.position = new Vector3(0, 1.5f, 0);
        SpriteRenderer body = new GameObject("Body").AddComponent<SpriteRenderer>();
        Fairy component = Set(fairy.AddComponent<Fairy>(), "rendererBody", body);
        Set(component, "rendererLightNarrow", new GameObject("Narrow").AddComponent<SpriteRenderer>());
        Set(component, "rendererLightWide", new GameObject("Wide").AddComponent<SpriteRenderer>());
        // Thirty samples of AnchorX's local x, one every 0.2 s, cover six seconds of drifting.
        float[] xs = Enumerable.Range(0, 30).Select(_ => { Run(0.2f); return x.localPosition.x; }).ToArray();
        Assert.All(xs, v => Assert.InRange(v, -5f, 5f));
        // More than ten different values show that the fairy keeps moving rather than standing
        // still.
        Assert.True(xs.Distinct().Count() > 10);
        Assert.Equal(1f, x.localPosition.y, 3);
        // The expected 850 is written as 1000 - 150 for a fairy placed at height 1.5.
        Assert.Equal(1000 - 150, body.sortingOrder);
    }
}
