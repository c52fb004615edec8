using System;
using System.Linq;
using UnityEngine;
using Xunit;
using World = CombatTests.World;
using Reward = LootManager.LootReward;

public class EnemyTests : GameTest
{
    static Enemy EnemyAt(World w, int x) { return w.Enemies.Enemies.FirstOrDefault(e => e.Position.X == x && !(e is EnemySpawn)); }

    [Fact]
    public void EnemiesSpawnFromPointsAndSpawnTilesAndPayTheirLootWhenKilled()
    {
        World w = new World();
        w.Package.LoopPackage.EnemyHealthModifier = 1.5f;
        w.Package.LoopPackage.DiscoverySpawnPoints = 1f;
        w.Package.LoopPackage.AllowedLoot.Add(Enums.Loot.Wood);
        w.EnemyPrefab(typeof(EnemySpawn), EnemyManager.EnemyType.Spawn, 5, 0);
        w.EnemyPrefab(typeof(EnemySpawnUnit), EnemyManager.EnemyType.SpawnGnome, 4, 1, 1, new Reward { LootType = Enums.Loot.Wood, AmountMin = 2, AmountMax = 2, Chance = 1 });
        w.EnemyPrefab(typeof(EnemyStatic), EnemyManager.EnemyType.Boar, 4, 1);
        // The player stands apart: the gap at x 1 holds no ground.
        w.Start(new[] { "P S.." });
        Engine.Frame(0.1f);
        Assert.IsType<EnemySpawn>(w.At(2, 0).Entities.Single());
        // A ground peeked at by the ground manager, with its question mark, is a spawn point; ten
        // discovery points trigger both the spawn point and the spawn tile.
        GroundManager grounds = new GameObject("GroundManager").AddComponent<GroundManager>();
        Set(w.Gsm.DiscoveryManager, "groundManager", grounds);
        grounds.PeekedGround.Add(w.At(4, 0));
        UnityEngine.Object.Instantiate(w.Prefabs.Find("Mark").gameObject).GetComponent<Mark>().Setup(w.At(4, 0));
        w.Gsm.DiscoveryManager.AddDiscoveryPoints(10);
        Enemy gnome = EnemyAt(w, 2);
        Assert.IsType<EnemySpawnUnit>(gnome);
        Assert.IsType<EnemyStatic>(EnemyAt(w, 4));
        Assert.Equal("!", w.At(4, 0).Mark.GetComponent<SpriteRenderer>().sprite.name);
        // Health is scaled by the loop, damage raised by the area number.
        Assert.Equal((int)(4 * 1.5f), gnome.MaxHealth);
        Assert.Equal(1 + 1, gnome.GetRandomDamage);
        // A type the loop does not allow, or a place without ground, spawns nothing.
        Assert.Null(w.Enemies.SpawnEnemy(new Tile.Position(3, 0), EnemyManager.EnemyType.Hunter));
        Assert.Null(w.Enemies.SpawnEnemy(new Tile.Position(1, 0), EnemyManager.EnemyType.Boar));
        // A tower's arrow kills the gnome; its loot is paid two seconds later.
        Arrow arrow = new GameObject("Arrow", typeof(SpriteRenderer), typeof(Arrow)).GetComponent<Arrow>();
        Set(arrow, "sprite", arrow.GetComponent<SpriteRenderer>());
        Set(arrow, "speed", 10f);
        arrow.Setup(6, gnome, 0);
        CombatTests.Run(0.5f);
        Assert.DoesNotContain(gnome, w.Enemies.Enemies);
        Assert.Equal(0, w.Player.ResourceWood);
        CombatTests.Run(2f);
        Assert.Equal(2, w.Player.ResourceWood);
        // The spawn tile has room again and puts out the next gnome.
        w.Gsm.DiscoveryManager.AddDiscoveryPoints(10);
        Assert.IsType<EnemySpawnUnit>(EnemyAt(w, 2));
    }

    [Theory]
    [InlineData(typeof(EnemyStatic), 3, 3.5f, 3, false)]
    [InlineData(typeof(EnemyBoar), 4, 1.5f, 3, false)]
    [InlineData(typeof(EnemyHunter), 3, 1.5f, 2, false)]
    [InlineData(typeof(EnemyHunter), 3, 3.5f, 0, true)]
    [InlineData(typeof(EnemyJumper), 2, 1.8f, 0, true)]
    [InlineData(typeof(EnemyResource), 3, 1.5f, 4, false)]
    [InlineData(typeof(EnemyShooter), 3, 3f, 2, false)]
    [InlineData(typeof(EnemyBossHunterVanish), 3, 2.5f, -1, false)]
    public void EachVariantMovesItsOwnWay(Type variant, int x, float seconds, int endX, bool combat)
    {
        World w = new World { PlayerHealth = 20 };
        EnemyManager.EnemyType type = variant == typeof(EnemyResource) ? EnemyManager.EnemyType.ResourceTree : EnemyManager.EnemyType.Boar;
        GameObject prefab = w.EnemyPrefab(variant, type, 5, 0, variant == typeof(EnemyJumper) ? 5 : 1);
        if (variant == typeof(EnemyShooter))
        {
            GameObject arrow = w.Prefab("ShooterArrow", typeof(SpriteRenderer), typeof(TrapArrow));
            Set(arrow.GetComponent<TrapArrow>(), "sprite", arrow.GetComponent<SpriteRenderer>());
            Set(prefab.GetComponent<EnemyShooter>(), "prefabArrow", arrow);
        }
        w.Start(new[] { "P...." });
        w.At(0, 0).HandleDiscovery(true);
        // A resource enemy comes out beside its resource tile and guards it.
        Enemy enemy = variant == typeof(EnemyResource)
            ? w.Enemies.SpawnResourceEnemy(w.At(4, 0).Tile, Enums.Resource.Wood).GetComponent<Enemy>()
            : w.Enemies.SpawnEnemy(new Tile.Position(x, 0), type).GetComponent<Enemy>();
        Assert.Equal(x, enemy.Position.X);
        CombatTests.Run(seconds);
        Assert.Equal(endX, w.Enemies.Enemies.Contains(enemy) ? enemy.Position.X : -1);
        Assert.Equal(combat, w.Player.InCombat);
        // Only the shooter's arrow reaches the player, for 10.
        Assert.Equal(variant == typeof(EnemyShooter) ? 10 : 20, w.Player.Health);
    }

    [Fact]
    public void AnArrowTrapFiresDownItsLongestLineHurtsAndIsBeatenInCombat()
    {
        World w = new World { PlayerHealth = 20 };
        w.StartItems.Add(w.ItemPrefab(ItemType.Weapon, 5, 4));
        w.EnemyPrefab(typeof(EnemyTrapArrow), EnemyManager.EnemyType.TrapArrow, 3, 0);
        w.Start(new[] { "A.P" });
        w.At(0, 0).HandleDiscovery(true);
        Engine.Frame(0.1f);
        TileTrapArrow trap = (TileTrapArrow)w.At(0, 0).Tile;
        Assert.Equal(Enums.Direction.Right, trap.direction);
        Assert.IsType<EnemyTrapArrow>(w.At(0, 0).Entities.Single());
        // Nothing fires before the player has moved; then the arrow hits on the player's ground.
        CombatTests.Run(1f);
        Assert.Equal(20, w.Player.Health);
        w.Step(1, 0);
        CombatTests.Run(1f);
        Assert.Equal(20 - 10, w.Player.Health);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<TrapArrow>());
        // On the trap the player takes it on; beaten, it pays one iron and stays spent.
        w.Step(0, 0);
        w.Tap("Activate");
        Assert.True(w.Player.InCombat);
        CombatTests.Run(0.6f);
        w.Tap("Down");
        w.Tap("Activate");
        Engine.RunUntil(() => !w.Player.InCombat, 40);
        Assert.Equal(1, w.Player.ResourceIron);
        w.Step(1, 0);
        CombatTests.Run(3f);
        Assert.Equal(20 - 10, w.Player.Health);
    }

    [Theory]
    [InlineData(null, false, 20 - 10)]
    [InlineData(null, true, 20)]
    [InlineData(typeof(Trinket_Slippers), false, 20)]
    public void ABearTrapSnapsOnThePlayerStillOnIt(Type trinket, bool stepOff, int health)
    {
        World w = new World { PlayerHealth = 20 };
        w.Start(new[] { "PB" }, trinket: trinket);
        w.At(1, 0).HandleDiscovery(true);
        w.Step(1, 0);
        CombatTests.Run(0.2f);
        if (stepOff)
        {
            w.Step(0, 0);
        }
        CombatTests.Run(1f);
        Assert.Equal(health, w.Player.Health);
        // A trap snaps once.
        w.Step(1, 0);
        CombatTests.Run(1f);
        Assert.Equal(health, w.Player.Health);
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
        float[] xs = Enumerable.Range(0, 30).Select(_ => { CombatTests.Run(0.2f); return x.localPosition.x; }).ToArray();
        Assert.All(xs, v => Assert.InRange(v, -5f, 5f));
        Assert.True(xs.Distinct().Count() > 10);
        Assert.Equal(1f, x.localPosition.y, 3);
        Assert.Equal(1000 - 150, body.sortingOrder);
    }
}
