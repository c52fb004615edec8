using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using TileType = BlueprintManager.TileType;
using EnemyType = EnemyManager.EnemyType;

/// <summary>Bosses, and the played-sound reader the end-of-game and audio tests share.</summary>
public class BossTests : GameTest
{
    internal static RectTransform Rect(GameObject parent, string name, float y = 0)
    {
        var rect = Child(parent, name, typeof(RectTransform)).GetComponent<RectTransform>();
        rect.localPosition = new Vector3(0, y, 0);
        return rect;
    }

    internal static IEnumerable<string> PlayedSounds()
    {
        return AudioManager.Instance.GetComponentsInChildren<AudioSource>().SelectMany(s => s.PlayedOneShots).Select(c => c.name);
    }

    /// <summary>Before the next scene wakes: the area's boss, the boss canvas and its health readouts.</summary>
    static void Lair(EnemyType boss)
    {
        BeforeAwake += gsm =>
        {
            Row<TableBoss>(gsm, "TableBoss").Boss = boss;
            Transform canvas = BossCanvas().transform.parent;
            Transform bar = O("HealthbarBoss", canvas, "HealthBarBoss").transform;
            Set(bar.GetComponent<HealthBarBoss>(), "segments", Enumerable.Range(0, 10).Select(i => O("Segment" + i, bar, "Image").GetComponent<UnityEngine.UI.Image>()).ToArray());
            UI(canvas, "{BossHealthValue,BossName}:TextMeshProUGUI");
        };
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;
    }

    /// <summary>How many of the boss bar's ten segments are filled, parts of one counted as parts.</summary>
    static float BossBarFill()
    {
        return ((UnityEngine.UI.Image[])Get(GameObject.Find("HealthbarBoss").GetComponent<HealthBarBoss>(), "segments")).Sum(s => s.fillAmount);
    }

    /// <summary>Beats every enemy but the boss, as the player's hits would.</summary>
    static void BeatSpawns(GameSetupManager gsm, Boss boss)
    {
        foreach (Enemy spawn in gsm.EnemyManager.Enemies.Where(e => e != boss).ToArray())
        {
            spawn.TakeDamage(spawn.Health);
        }
    }

    [Fact]
    public void BossStagesRunFromSightingToDeath()
    {
        Enemy boss = Foe(EnemyType.Boss_1, "BossAttack_SpawnTraps,BossAttack_SpawnEnemies,Boss", "maxHealth", 20, "enemyName", "Troll", "appearSoundType", SoundType.Game_BossAppear1);
        Set(boss, "attackFirst", boss.GetComponent<BossAttack_SpawnTraps>());
        Set(boss, "attackSecond", Set(boss.GetComponent<BossAttack_SpawnEnemies>(), "enemyType", EnemyType.BossSpawnBoar));
        Foe(EnemyType.BossSpawnTest, "Enemy", "maxHealth", 3);
        Foe(EnemyType.BossSpawnBoar, "Enemy", "maxHealth", 3);
        Lair(EnemyType.Boss_1);
        GameSetupManager gsm = Play(Nodes(9, 9), 1);
        GameObject canvasBoss = gsm.CanvasManager.CanvasBoss;
        var exit = gsm.LevelFactory.LevelTileExit;
        Boss troll = gsm.BossManager.CurrentBoss;
        Tile.Position lair = troll.Position;
        Assert.Equal(FindTile(gsm, TileType.BossSpawn).GroundPosition, lair);
        Assert.Equal("Troll", Text("BossName"));
        Assert.Equal("20", Text("BossHealthValue"));
        Assert.True((bool)Get(exit, "isLocked"));
        Assert.True(troll.IsInvincible);

        // First sighting: the cinema pauses the game while the first attack lays six bear traps
        // near the boss, then a spawn; once it completes, play resumes and the health panel shows.
        troll.Ground.GetComponent<Ground>().HandleDiscovery(true);
        Assert.True(GameManager.GamePaused);
        Assert.True(canvasBoss.activeSelf);
        Assert.Contains("Game_BossAppear1", PlayedSounds());
        Assert.True(Engine.RunUntil(() => !GameManager.GamePaused, 100));
        Assert.Equal(6, gsm.LevelFactory.LevelGround.Count(g => g.Tile is TileTrapBear));
        Assert.Equal(2, gsm.EnemyManager.Enemies.Count);
        Engine.RunUntil(() => false, 10);
        Assert.True(((RectTransform)Get(canvasBoss.GetComponent<CanvasBoss>(), "panelHealth")).gameObject.activeSelf);
        Assert.Equal(10f, BossBarFill());

        // Beating the spawned enemy lifts the invincibility. A hit past half health stops at half
        // (five of ten segments): the boss turns invincible again, freezes the player and after
        // two seconds teleports and spawns its second wave; controls return when it is done.
        Assert.True(troll.IsInvincible);
        BeatSpawns(gsm, troll);
        Assert.False(troll.IsInvincible);
        troll.TakeDamage(15);
        Assert.Equal(10, troll.Health);
        Assert.Equal("10", Text("BossHealthValue"));
        Assert.Equal(5f, BossBarFill());
        Assert.True(troll.IsInvincible);
        Assert.False(GameManager.PlayerControlsEnabled);
        Assert.True(Engine.RunUntil(() => GameManager.PlayerControlsEnabled, 200));
        Assert.NotEqual(lair, troll.Position);
        Assert.Equal(1 + 4, gsm.EnemyManager.Enemies.Count);

        // Once the wave is beaten, its death unlocks the exit and fades the boss canvas away.
        Engine.RunUntil(() => !GameManager.GamePaused, 100);
        BeatSpawns(gsm, troll);
        Assert.False(troll.IsInvincible);
        troll.TakeDamage(10);
        Assert.False(gsm.BossManager.BossIsAlive);
        Assert.False((bool)Get(exit, "isLocked"));
        Assert.True(Engine.RunUntil(() => !canvasBoss.activeSelf, 10));
    }

    [Fact]
    public void ChasingBossMovesOnlyOnceSeenAndTowardThePlayer()
    {
        Foe(EnemyType.Boss_2, "BossChasing", "maxHealth", 10, "cinemaByDefault", false);
        Lair(EnemyType.Boss_2);
        GameSetupManager gsm = Play(Nodes(9, 9), 1);
        Boss boss = gsm.BossManager.CurrentBoss;
        Tile.Position lair = boss.Position;
        int Distance() => Math.Abs(boss.Position.X - gsm.Player.Position.X) + Math.Abs(boss.Position.Y - gsm.Player.Position.Y);

        // Unseen, it stays put through several ticks.
        Engine.RunUntil(() => false, 20);
        Assert.Equal(lair, boss.Position);

        // Seen, it steps toward the player.
        int far = Distance();
        boss.Ground.GetComponent<Ground>().HandleDiscovery(true);
        Assert.True(Engine.RunUntil(() => boss.Position != lair, 20));
        Assert.Equal(far - 1, Distance());
    }

    [Fact]
    public void CombatMarkerFinishesItsMoveBeforeTheNext()
    {
        GameObject marker = Child(null, "CombatMarker", typeof(CanvasGroup));
        Child(marker, "Icon");
        Child(marker, "Background");
        Child(null, "CombatMarkerText", typeof(TextMeshProUGUI));
        string[] slots = { "Body", "Weapon", "Shield", "Special" };
        for (int i = 0; i < slots.Length; i++)
        {
            Rect(null, "MarkerPosition" + slots[i], -10 * i);
        }
        var handler = Child(null, "CombatManager", typeof(CombatSelectionMarkerHandler)).GetComponent<CombatSelectionMarkerHandler>();
        var player = Child(null, "Player", typeof(Player)).GetComponent<Player>();
        player.enabled = false;
        handler.Setup(player);
        handler.ShowMarker(true);

        Assert.False(handler.TryMoveMarker(Enums.Direction.Left));
        Assert.True(handler.TryMoveMarker(Enums.Direction.Down));
        Assert.True(handler.TryMoveMarker(Enums.Direction.Down));
        // The first move has landed on the weapon slot before the second one starts from there.
        Assert.Equal(-10f, marker.transform.position.y, 3);
        Engine.RunUntil(() => false, 5);
        Assert.Equal(-20f, marker.transform.position.y, 3);
        Assert.Equal("BASH", GameObject.Find("CombatMarkerText").GetComponent<TextMeshProUGUI>().text);
        Assert.True(handler.TryMoveMarker(Enums.Direction.Down));
        Assert.True(handler.TryMoveMarker(Enums.Direction.Down));
        Assert.Equal(0, handler.MarkerIndex);
    }
}
