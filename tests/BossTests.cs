using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using TileType = BlueprintManager.TileType;
using EnemyType = EnemyManager.EnemyType;

/// <summary>Job 18 (bosses), and the scene stand-ins the tests of jobs 18, 19 and 21 share.</summary>
public class BossTests : GameTest
{
    static GameObject holder;

    /// <summary>A prefab: an object under an inactive holder, so that only its clones wake and run.</summary>
    internal static GameObject Prefab(string name, params Type[] types)
    {
        if (holder == null)
        {
            holder = new GameObject("Prefabs");
            holder.SetActive(false);
            UnityEngine.Object.DontDestroyOnLoad(holder);
        }
        return Child(holder, name, types);
    }

    internal static GameObject Child(GameObject parent, string name, params Type[] types)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        foreach (Type t in types)
        {
            go.AddComponent(t);
        }
        return go;
    }

    internal static RectTransform Rect(GameObject parent, string name, float y = 0)
    {
        var rect = Child(parent, name, typeof(RectTransform)).GetComponent<RectTransform>();
        rect.localPosition = new Vector3(0, y, 0);
        return rect;
    }

    /// <summary>The AudioManager prefab: a sound player and a two-source music player with a clip for every type.</summary>
    internal static AudioManager Audio()
    {
        GameObject root = Child(null, "AudioManager");
        root.SetActive(false);
        var container = root.AddComponent<AudioContainer>();
        container.SoundEffects = Enum.GetValues<SoundType>().Distinct().Select(t => new AudioContainer.SoundEffect { SoundType = t, Audio = new AudioClip { name = t.ToString() } }).ToArray();
        container.MusicTracks = Enum.GetValues<MusicType>().Distinct().Select(t => new AudioContainer.MusicTrack { MusicType = t, Audio = new AudioClip { name = t.ToString(), length = 10 } }).ToArray();
        var sounds = Child(root, "AudioPlayer", typeof(AudioSource), typeof(AudioPlayer)).GetComponent<AudioPlayer>();
        var music = Child(root, "MusicPlayer", typeof(AudioSource), typeof(AudioSource), typeof(MusicPlayer)).GetComponent<MusicPlayer>();
        sounds.audioContainer = music.audioContainer = container;
        AudioManager manager = Set(root.AddComponent<AudioManager>(), "AudioPlayer", sounds);
        Set(manager, "MusicPlayer", music);
        root.SetActive(true);
        return manager;
    }

    internal static IEnumerable<string> PlayedSounds()
    {
        return AudioManager.Instance.GetComponentsInChildren<AudioSource>().SelectMany(s => s.PlayedOneShots).Select(c => c.name);
    }

    /// <summary>
    /// One level's managers as GameSetupManager.Awake makes and hands them out, on objects made in
    /// code; the GameSetupManager itself stays inactive, as its Awake would build a whole level.
    /// </summary>
    internal sealed class Run
    {
        internal readonly GameSetupManager Gsm;
        internal readonly GamePackageContainer Package;
        internal readonly GameManager Game;
        internal readonly Player Player;
        internal readonly CanvasManager Canvas;
        internal LevelFactory Factory;
        internal EnemyManager Enemies;
        internal BossManager Bosses;

        internal Run(int area = 1, int levelIndex = 0, GamePackageContainer package = null)
        {
            if (AudioManager.Instance == null)
            {
                Audio();
            }
            if (Camera.main == null)
            {
                GameObject camera = Child(null, "Main Camera", typeof(Camera), typeof(Toolbox.CameraFollow));
                camera.tag = "MainCamera";
                Child(camera, "SpriteLightCamera", typeof(Camera));
            }
            Package = package ?? NewPackage(area, 1);
            GameObject gsm = Child(null, "GameSetupManager");
            gsm.SetActive(false);
            Gsm = gsm.AddComponent<GameSetupManager>();
            Set(Gsm, "gamePackageContainer", Package);
            Set(Gsm, "levelIndex", levelIndex);
            Set(Gsm, "customEventsData", new CustomEventsData(Gsm));
            Add<MusicManager>("musicManager");
            Player = Add<Player>("player");
            Player.enabled = false;
            Set(Player, "input", Rewired.ReInput.players.GetPlayer("Player"));
            Set(Add<CombatManager>("combatManager"), "player", Player);
            Canvas = Add<CanvasManager>("canvasManager");
            Set(Canvas, "gameSetupManager", Gsm);
            Add<DisplayManager>("displayManager").Setup(Gsm, null);
            Add<GameSaveManager>("gameSaveManager").Setup(Gsm);
            Game = Add<GameManager>("gameManager");
            Game.Setup(Gsm);
        }

        internal T Add<T>(string field) where T : Component
        {
            T component = Child(null, typeof(T).Name + "(Clone)", typeof(T)).GetComponent<T>();
            Set(Gsm, field, component);
            return component;
        }

        /// <summary>A package whose last loop (of the given count) is the current one, with an active character.</summary>
        internal static GamePackageContainer NewPackage(int area, int loops)
        {
            var loop = Prefab("Loop", typeof(ThemeSettings), typeof(LoopPackageBlueprintContainer)).GetComponent<LoopPackageBlueprintContainer>();
            loop.LoopPackageBlueprint.Theme = loop.GetComponent<ThemeSettings>();
            loop.LoopPackageBlueprint.AreaNumber = area;
            var package = Child(null, "GamePackageContainer", typeof(GamePackageContainer)).GetComponent<GamePackageContainer>();
            package.tag = "GamePackageContainer";
            GamePackage game = package.GamePackage;
            Set(game.SessionPackage, "prefabLoops", Enumerable.Repeat(loop.gameObject, loops).ToArray());
            game.SessionPackage.Setup(package);
            game.SessionPackage.SetLoopIndex(loops - 1);
            game.SessionPackage.PrepareNextLoop();
            game.LoopPackage.AreaNumber = area;
            game.LoopPackage.LevelCount = 3;
            game.LoopPackage.EnemyHealthModifier = 1;
            game.DifficultyPackage = DifficultyPackage.GetDifficultyNormal();
            Set(game.CharacterPackage, "activeCharacterMeta", Set(Prefab("Freja", typeof(CharacterMeta)).GetComponent<CharacterMeta>(), "uniqueID", "freja"));
            return package;
        }

        /// <summary>
        /// A level of empty tiles with the given special ones, built by LevelFactory from a
        /// LevelModel, with the enemy prefabs by type.
        /// </summary>
        internal void BuildLevel(int size, Dictionary<EnemyType, GameObject> enemies, params (int X, int Y, TileType Type)[] special)
        {
            Set(Child(null, "TickManager(Clone)", typeof(TickManager)).GetComponent<TickManager>(), "tickSpeed", 0.5f).Setup();
            GameObject popup = Prefab("Popup", typeof(Popup)), frame = Child(popup, "Frame", typeof(PopupFrame));
            Child(frame, "Background", typeof(SpriteRenderer));
            Set(Set(popup.GetComponent<Popup>(), "front", Child(popup, "Front", typeof(PopupFront)).GetComponent<PopupFront>()), "frame", frame.GetComponent<PopupFrame>());
            Set(Add<PopupManager>("popupManager"), "prefabSimpleMessage", popup);

            GameObject blueprints = Child(null, "BlueprintManager");
            blueprints.SetActive(false);
            BlueprintManager blueprint = blueprints.AddComponent<BlueprintManager>();
            blueprint.NormalTiles = new[] { (TileType.Empty, typeof(TileEmpty)), (TileType.Exit, typeof(TileExit)), (TileType.BossSpawn, typeof(TileBossSpawn)), (TileType.TrapBear, typeof(TileTrapBear)) }
                .Select(t => new BlueprintManager.TilePrefabNormal { Type = t.Item1, Prefab = TilePrefab(t.Item1.ToString(), t.Item2) }).ToArray();
            blueprints.SetActive(true);
            Set(Gsm, "blueprintManager", blueprint);

            GameObject ground = Prefab("Ground", typeof(Ground));
            Child(ground, "Sprite", typeof(SpriteRenderer));
            Set(ground.GetComponent<Ground>(), "prefabBackgroundHider", Prefab("BackgroundHider"));
            Factory = Set(Add<LevelFactory>("levelFactory"), "prefabGround", ground);
            Set(Factory, "tileSizePixels", new Vector2(16, 16));
            var model = new LevelModel { ArrayX = size, ArrayY = size };
            for (int i = 0; i < size * size; i++)
            {
                TileType type = special.Where(s => s.X == i % size && s.Y == i / size).Select(s => s.Type).DefaultIfEmpty(TileType.Empty).First();
                model.Tiles.Add(new TileModel { X = i % size, Y = i / size, Type = type });
            }
            LevelManager levels = Add<LevelManager>("levelManager");
            levels.SetupEarly();
            Factory.Setup(Gsm);
            Factory.CreateLevel(model);
            levels.Setup(Gsm, Factory.Level);

            Enemies = Set(Add<EnemyManager>("enemyManager"), "enemyContainer", enemies.Select(e => new EnemyManager.EnemyContainer { Type = e.Key, Prefab = e.Value }).ToArray());
            Enemies.Setup(Gsm);
            Set(Gsm.CombatManager, "enemyManager", Enemies);
            Bosses = Add<BossManager>("bossManager");
        }

        static GameObject TilePrefab(string name, Type tile)
        {
            GameObject prefab = Prefab(name, tile);
            Child(prefab, "Icon", typeof(SpriteRenderer));
            Child(prefab, "Lock", typeof(SpriteRenderer));
            return prefab;
        }

        internal Ground GroundAt(int x, int y)
        {
            return Factory.Level[x, y].GetComponent<Ground>();
        }

        /// <summary>The boss canvas and health readouts that CanvasManager and BossManager find by name in the scene.</summary>
        internal CanvasBoss BossCanvas()
        {
            GameObject canvasObject = Child(null, "CanvasBoss", typeof(RectTransform), typeof(CanvasGroup), typeof(CanvasBoss));
            canvasObject.SetActive(false);
            var canvasBoss = canvasObject.GetComponent<CanvasBoss>();
            foreach (string field in "panelTop panelBottom anchorCinemaTopStart anchorCinemaTopEnd anchorCinemaBottomStart anchorCinemaBottomEnd panelHealth anchorHealthStart".Split(' '))
            {
                Set(canvasBoss, field, Rect(canvasObject, field));
            }
            Set(canvasBoss, "anchorHealthEnd", Rect(canvasObject, "anchorHealthEnd", 50));
            Set(canvasBoss, "objectBorders", Child(canvasObject, "Borders"));
            Set(Canvas, "canvasBoss", canvasObject);
            Set(Canvas, "canvasBossGroup", canvasObject.GetComponent<CanvasGroup>());
            Set(Canvas, "canvas", Child(null, "Canvas", typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>());
            GameObject text = Prefab("TextPlayerCombat", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(TextPlayerGather));
            Set(Canvas, "prefabTextPlayerCombat", text);
            Set(Child(null, "HealthbarBoss", typeof(HealthBarBoss)).GetComponent<HealthBarBoss>(), "invincibleObject", Child(null, "BossInvincible"));
            Child(null, "BossHealthValue", typeof(TextMeshProUGUI));
            Child(null, "BossName", typeof(TextMeshProUGUI));
            return canvasBoss;
        }
    }

    static GameObject EnemyPrefab(string name, int health, params Type[] types)
    {
        GameObject prefab = Prefab(name, types);
        var enemy = prefab.GetComponent<Enemy>();
        Set(enemy, "sprite", Child(prefab, "Sprite", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
        Set(enemy, "maxHealth", health);
        Set(enemy, "enemyName", name);
        return prefab;
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;
    }

    [Fact]
    public void BossStagesRunFromSightingToDeath()
    {
        var run = new Run();
        GameObject boss = EnemyPrefab("Troll", 20, typeof(BossAttack_SpawnTraps), typeof(BossAttack_SpawnEnemies), typeof(Boss));
        Set(boss.GetComponent<Boss>(), "attackFirst", boss.GetComponent<BossAttack_SpawnTraps>());
        Set(boss.GetComponent<Boss>(), "attackSecond", Set(boss.GetComponent<BossAttack_SpawnEnemies>(), "enemyType", EnemyType.BossSpawnBoar));
        Set(boss.GetComponent<Boss>(), "appearSoundType", SoundType.Game_BossAppear1);
        GameObject minion = EnemyPrefab("Minion", 3, typeof(Enemy));
        run.BuildLevel(9, new Dictionary<EnemyType, GameObject> { [EnemyType.Boss_1] = boss, [EnemyType.BossSpawnTest] = minion, [EnemyType.BossSpawnBoar] = minion },
            (4, 4, TileType.BossSpawn), (8, 8, TileType.Exit));
        GameObject canvasBoss = run.BossCanvas().gameObject;
        run.Package.GamePackage.LoopPackage.Boss = EnemyType.Boss_1;
        Set(run.Gsm, "isLastLevelInArea", true);
        var exit = (TileExit)run.GroundAt(8, 8).Tile;

        run.Bosses.Setup(run.Gsm);
        Boss troll = run.Bosses.CurrentBoss;
        Assert.Equal(new Tile.Position(4, 4), troll.Position);
        Assert.Equal("Troll", Text("BossName"));
        Assert.Equal("20", Text("BossHealthValue"));
        Assert.True((bool)Get(exit, "isLocked"));
        Assert.True(troll.IsInvincible);

        // First sighting: the cinema pauses the game while the first attack lays six bear traps
        // near the boss, then a spawn; once it completes, play resumes and the health panel shows.
        run.GroundAt(4, 4).HandleDiscovery(true);
        Assert.True(GameManager.GamePaused);
        Assert.True(canvasBoss.activeSelf);
        Assert.Contains("Game_BossAppear1", PlayedSounds());
        Assert.True(Engine.RunUntil(() => !GameManager.GamePaused, 100));
        Assert.Equal(6, run.Factory.LevelGround.Count(g => g.Tile is TileTrapBear));
        Assert.Equal(2, run.Enemies.Enemies.Count);
        Engine.RunUntil(() => false, 10);
        Assert.True(((RectTransform)Get(canvasBoss.GetComponent<CanvasBoss>(), "panelHealth")).gameObject.activeSelf);

        // A hit past half health stops at half: the boss turns invincible, freezes the player and
        // after two seconds teleports and spawns its second wave; controls return when it is done.
        troll.TakeDamage(15);
        Assert.Equal(10, troll.Health);
        Assert.Equal("10", Text("BossHealthValue"));
        Assert.True(troll.IsInvincible);
        Assert.False(GameManager.PlayerControlsEnabled);
        Assert.True(Engine.RunUntil(() => GameManager.PlayerControlsEnabled, 200));
        Assert.NotEqual(new Tile.Position(4, 4), troll.Position);
        Assert.Equal(2 + 4, run.Enemies.Enemies.Count);

        // Its death unlocks the exit and fades the boss canvas away.
        Engine.RunUntil(() => !GameManager.GamePaused, 100);
        troll.TakeDamage(10);
        Assert.False(run.Bosses.BossIsAlive);
        Assert.False((bool)Get(exit, "isLocked"));
        Assert.True(Engine.RunUntil(() => !canvasBoss.activeSelf, 10));
    }

    [Fact]
    public void ChasingBossMovesOnlyOnceSeenAndTowardThePlayer()
    {
        var run = new Run();
        GameObject chaser = EnemyPrefab("Chaser", 10, typeof(BossChasing));
        Set(chaser.GetComponent<BossChasing>(), "cinemaByDefault", false);
        run.BuildLevel(9, new Dictionary<EnemyType, GameObject> { [EnemyType.Boss_2] = chaser }, (4, 4, TileType.BossSpawn), (8, 8, TileType.Exit));
        run.BossCanvas();
        run.Package.GamePackage.LoopPackage.Boss = EnemyType.Boss_2;
        Set(run.Gsm, "isLastLevelInArea", true);
        run.Bosses.Setup(run.Gsm);
        Boss boss = run.Bosses.CurrentBoss;

        // Unseen, it stays put through several ticks.
        Engine.RunUntil(() => false, 20);
        Assert.Equal(new Tile.Position(4, 4), boss.Position);

        // Seen, with the player three tiles to the right on revealed ground, it steps toward him.
        Ground playerGround = run.GroundAt(7, 4);
        playerGround.HandleDiscovery(true);
        playerGround.EntityEnter(run.Player);
        run.GroundAt(4, 4).HandleDiscovery(true);
        Assert.True(Engine.RunUntil(() => boss.Position != new Tile.Position(4, 4), 20));
        Assert.Equal(new Tile.Position(5, 4), boss.Position);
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
