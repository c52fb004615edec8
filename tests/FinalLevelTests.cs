using System.Linq;
using UnityEngine;
using Xunit;
using TileType = BlueprintManager.TileType;
using EnemyType = EnemyManager.EnemyType;

/// <summary>The final level, and the spawn and exit entry tiles, in a level BuildScene builds.</summary>
public class FinalLevelTests : GameTest
{
    /// <summary>Before the scene wakes: the area's boss, and the enemy prefabs known to the enemy manager, the exit guard's among them.</summary>
    static void Prepare(EnemyType boss, params (EnemyType, string, int)[] enemies)
    {
        foreach ((EnemyType type, string variant, int health) in enemies.Append((EnemyType.StaticBoss, "EnemyStatic", 2)))
        {
            Foe(type, variant, "maxHealth", health);
        }
        BeforeAwake += gsm => Row<TableBoss>(gsm, "TableBoss").Boss = boss;
    }

    [Fact]
    public void TheNeckenDrownsThePlayerBesideTheRockAndTheEndingShows()
    {
        Prepare(EnemyType.Boss_Necken);
        BeforeAwake += gsm =>
        {
            // The rock's tile, the player's "Sprite" and the boss canvas, as the game's prefabs and scene hold them.
            var blueprint = M<BlueprintManager>(gsm);
            GameObject rock = P("NeckenRock", "TileNeckenWater");
            O("Icon", rock.transform, "SpriteRenderer");
            blueprint.NormalTiles = blueprint.NormalTiles.Append(new BlueprintManager.TilePrefabNormal { Type = TileType.NeckenRock, Prefab = rock }).ToArray();
            ((GameObject)Get(gsm, "prefabPlayer")).transform.Find("sprite").name = "Sprite";
            BossCanvas();
            // The Necken figure with its outline and hand particles; the player's particles and floating figure.
            GameObject figure = P("Necken", "SpriteRenderer", "NeckenStatic");
            O("SpriteInvincibility", figure.transform, "SpriteRenderer");
            NeckenStatic statue = S(figure.GetComponent<NeckenStatic>(), "spriteStanding", new Sprite { name = "stand" }, "spriteAttacking", new Sprite { name = "attack" });
            foreach (string f in new[] { "particleLeftHand", "particleRightHand", "particleBack" })
            {
                ((GameObject)Get(statue, f)).AddComponent<ParticleSystemRenderer>();
            }
            GameObject particles = P("PlayerParticles");
            O("ParticlesBack", particles.transform, "ParticleSystemRenderer");
            O("ParticlesFront", particles.transform, "ParticleSystemRenderer");
            S(M<NeckenLevelManager>(gsm), "prefabNeckenBoss", figure, "prefabPlayerWaterMask", P("WaterMask"),
                "prefabParticlesPlayer", particles, "prefabPlayerFloating", P("Floating", "SpriteRenderer"));
        };

        // The last level of the Necken's area: the river holds the rock, the exit is locked, and
        // neither a boss nor the exit's guard appears.
        GameSetupManager gsm = Play(Group, 1);
        NeckenLevelManager necken = gsm.NeckenLevelManager;
        NeckenStatic statue = (NeckenStatic)Get(necken, "neckenStatic");
        SpriteRenderer figure = statue.GetComponent<SpriteRenderer>();
        Vector2Int rock = gsm.LevelFactory.NeckenRockGroundPosition, beside = gsm.LevelFactory.NeckenLeftGroundPosition;
        Ground rockGround = gsm.LevelManager.GetGroundFromIndex(rock.x, rock.y);
        Assert.Equal(TileType.NeckenRock, rockGround.Tile.TileType);
        Assert.Equal(rock.x + 1, beside.x);
        Assert.False(figure.enabled);
        Assert.True((bool)Get(gsm.LevelFactory.LevelTileExit, "isLocked"));
        Assert.False(gsm.BossManager.BossIsAlive);
        Assert.Empty(FindTile(gsm, TileType.ExitEntry).Ground.Entities);

        // Stepping beside the rock shows the Necken and starts its stages with the game paused:
        // the cinema, then the Necken stands, turns to the player and casts.
        Walk(gsm, new Tile.Position(beside.x, beside.y));
        Assert.True(figure.enabled);
        Assert.True(GameManager.GamePaused);
        int Stage() { return (int)Get(necken, "eventIndex"); }
        Assert.True(Engine.RunUntil(() => figure.sprite?.name == "stand", 40));
        Assert.Equal(1, Stage());
        Assert.True(GameObject.Find("CanvasBoss").activeSelf);
        Assert.True(Engine.RunUntil(() => figure.sprite.name == "attack", 40));
        Assert.Equal(3, Stage());
        Assert.True(figure.flipX);
        Assert.True(((GameObject)Get(statue, "particleMainObject")).activeSelf);

        // The spell takes the player, who then walks into the water onto the rock and sinks.
        Assert.True(Engine.RunUntil(() => gsm.Player.transform.Find("PlayerParticles(Clone)") != null, 30));
        Assert.True(Engine.RunUntil(() => Stage() == 9, 60));
        Assert.Equal(rockGround.Position, gsm.Player.Position);
        float y = gsm.Player.transform.position.y;
        Assert.True(Engine.RunUntil(() => GameObject.Find("CanvasEnding") != null, 60));
        Assert.Equal(y - 0.75f, gsm.Player.transform.position.y, 3);

        // The ending: the HUD gives way to the ending canvas, the player floats in the water.
        Assert.Equal(10, Stage());
        Assert.False(GameObject.Find("Canvas").transform.Find("CanvasHUD").gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("Floating(Clone)"));
        Assert.True(GameManager.GamePaused);
    }

    [Fact]
    public void TheSpawnTilePutsOutItsBuildingToBeatAndTheExitEntryItsGuard()
    {
        Prepare(EnemyType.None, (EnemyType.Spawn, "EnemySpawn", 3));
        GameObject weapon = P<Item>("type", ItemType.Weapon, "uniqueID", "axe", "maxHealth", 5, "maxDamage", 3).gameObject;
        GameObject coat = P<Item>("type", ItemType.Body, "uniqueID", "coat", "maxHealth", 5).gameObject;
        GameSetupManager gsm = Play(Group, 2, null, coat, weapon);

        // Not the last level: the exit entry puts its guard on itself.
        Enemy guard = Assert.IsType<EnemyStatic>(FindTile(gsm, TileType.ExitEntry).Ground.Entities.Single());
        Assert.Contains(guard, gsm.EnemyManager.Enemies);

        // A spawn tile puts its building on itself; activated, the building is fought and, beaten, pays three iron.
        Tile spawn = Place(gsm, TileType.TreeStump)[0];
        Engine.Frame(0.1f);
        EnemySpawn building = Assert.IsType<EnemySpawn>(spawn.Ground.Entities.Single());
        Walk(gsm, spawn.GroundPosition);
        Tap("Activate");
        Assert.True(gsm.Player.InCombat);
        while (gsm.CombatManager.GetComponent<CombatSelectionMarkerHandler>().MarkerIndex != 1)
        {
            Tap("Down");
        }
        Tap("Activate");
        Assert.True(Engine.RunUntil(() => !gsm.Player.InCombat, 40));
        Assert.Equal(0, building.Health);
        Assert.Equal(3, gsm.Player.ResourceIron);

        // A beaten spawn is not fought again.
        Tap("Activate");
        Assert.False(gsm.Player.InCombat);
        Assert.Equal(3, gsm.Player.ResourceIron);
    }
}
