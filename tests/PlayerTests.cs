using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;
using static GameTest;

/// <summary>
/// A small level with the game's managers set up in GameSetupManager's order. Prefabs are made in
/// code on an inactive shelf; the managers whose Setup only gathers scene objects by name (canvas,
/// combat, background) are handed those objects instead.
/// </summary>
internal class LevelRig
{
    internal GameSetupManager Gsm;
    internal GamePackage Package;
    internal Player Player;
    internal LevelManager Level;
    internal DiscoveryManager Discovery;
    internal EnemyManager Enemies;
    internal CanvasManager Canvas;
    internal CraftingManager Crafting;
    internal readonly Rewired.Player Input = Rewired.ReInput.players.GetPlayer("Player");
    internal readonly Dictionary<char, GameObject> TilePrefabs = new Dictionary<char, GameObject>();
    internal readonly Dictionary<ItemType, GameObject> ItemPrefabs = new Dictionary<ItemType, GameObject>();
    static GameObject shelf;

    /// <summary>A prefab: it sits on an inactive shelf, so it never wakes, and Instantiate clones it.</summary>
    internal static GameObject Prefab(string name, params Type[] types)
    {
        if (shelf == null) { shelf = new GameObject("Shelf"); shelf.SetActive(false); }
        var go = new GameObject(name);
        go.transform.SetParent(shelf.transform);
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    internal static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    internal static T Make<T>(string name = null) where T : Component => new GameObject(name ?? typeof(T).Name).AddComponent<T>();

    internal static GameObject ItemPrefab(ItemType type, string name, int maxHealth, int maxDamage)
    {
        var go = Prefab(name, typeof(Item));
        var item = go.GetComponent<Item>();
        Set(item, "type", type); Set(item, "uniqueID", name); Set(item, "itemName", name);
        Set(item, "maxHealth", maxHealth); Set(item, "maxDamage", maxDamage);
        return go;
    }

    internal Ground GroundAt(int x, int y) => Level.GetGroundFromIndex(x, y);

    internal int Discovered() => Gsm.LevelFactory.LevelGround.Count(g => g.Discovered);

    /// <summary>Presses an action for one frame and releases it again.</summary>
    internal void Tap(string action)
    {
        Input.PressButton(action);
        Engine.Frame(0.25f);
        Input.ReleaseButton(action);
        Engine.Frame(0.25f);
    }

    /// <summary>
    /// Rows top to bottom: '.' empty, 'P' player start, 'T' tree, ' ' void; a tower prefab is there
    /// for ReplaceTile. configure runs before any Setup, to change packages and prefabs.
    /// </summary>
    internal static LevelRig Build(string[] rows, Action<LevelRig> configure = null)
    {
        var rig = new LevelRig();
        // The scene's persistent and camera objects.
        var audio = new GameObject("AudioManager");
        audio.SetActive(false);
        audio.AddComponent<AudioSource>(); audio.AddComponent<AudioSource>();
        var audioPlayer = audio.AddComponent<AudioPlayer>();
        var audioManager = audio.AddComponent<AudioManager>();
        Set(audioManager, "AudioPlayer", audioPlayer); Set(audioManager, "MusicPlayer", audio.AddComponent<MusicPlayer>());
        audio.SetActive(true);
        audioPlayer.Disable();
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(Prime31.SpriteLightKitImageEffect)) { tag = "MainCamera" };
        Child<Prime31.SpriteLightKit>(camera, "SpriteLightCamera").gameObject.AddComponent<Camera>();
        new GameObject("EventSystem", typeof(EventSystem));

        // The run's package, as the menus leave it.
        var theme = Make<ThemeSettings>();
        var loop = Make<LoopPackageBlueprintContainer>();
        loop.LoopPackageBlueprint.Theme = theme;
        loop.LoopPackageBlueprint.AreaNumber = 7; // past the areas with a theme, so GameManager.Start plays none
        var container = Make<GamePackageContainer>();
        GamePackage package = rig.Package = container.GamePackage;
        Set(package.SessionPackage, "currentLoop", loop);
        package.LoopPackage.AreaNumber = 1;
        package.LoopPackage.EnemyHealthModifier = 1;
        package.LoopPackage.Boss = EnemyManager.EnemyType.None;
        package.LoopPackage.AllowedEnemies = new List<EnemyManager.EnemyType> { EnemyManager.EnemyType.Boar };
        package.DifficultyPackage = DifficultyPackage.GetDifficultyNormal();
        var character = new GameObject("Character");
        character.SetActive(false);
        var meta = character.AddComponent<CharacterMeta>();
        Set(meta, "playerSprites", ((Player.EnumPose[])Enum.GetValues(typeof(Player.EnumPose))).Select(p => new Player.PoseSprite { Name = p }).ToArray());
        package.CharacterPackage.SetActiveCharacter(meta, container.transform);

        // The managers GameSetupManager.Awake instantiates from its prefabs.
        var gsmObject = new GameObject("GameSetupManager");
        gsmObject.SetActive(false);
        var gsm = rig.Gsm = gsmObject.AddComponent<GameSetupManager>();
        Set(gsm, "gamePackageContainer", container);
        T M<T>(string field) where T : Component { var c = Make<T>(); Set(gsm, field, c); return c; }
        var display = M<DisplayManager>("displayManager");
        var discovery = rig.Discovery = M<DiscoveryManager>("discoveryManager");
        var groundManager = M<GroundManager>("groundManager");
        var canvas = rig.Canvas = M<CanvasManager>("canvasManager");
        var pickaxes = M<PickaxeManager>("pickaxeManager");
        var level = rig.Level = M<LevelManager>("levelManager");
        var factory = M<LevelFactory>("levelFactory");
        var combat = M<CombatManager>("combatManager");
        var trinkets = M<TrinketManager>("trinketManager");
        var enemies = rig.Enemies = M<EnemyManager>("enemyManager");
        var background = M<BackgroundManager>("backgroundManager");
        var game = M<GameManager>("gameManager");
        var lights = M<LightManager>("lightManager");
        var greed = M<GreedManager>("greedManager");
        var popups = M<PopupManager>("popupManager");
        rig.Crafting = M<CraftingManager>("craftingManager");
        Set(gsm, "customEventsData", new CustomEventsData(gsm));
        var ticks = Make<TickManager>();

        // Prefabs the managers hold.
        var groundPrefab = Prefab("Ground", typeof(Ground));
        Child<SpriteRenderer>(groundPrefab, "Sprite");
        Set(groundPrefab.GetComponent<Ground>(), "prefabBackgroundHider", Prefab("Hider"));
        Set(factory, "prefabGround", groundPrefab);
        Set(factory, "tileSizePixels", new Vector2(16, 16));
        GameObject TilePrefab(char c, Type type)
        {
            var go = rig.TilePrefabs[c] = Prefab(type.Name, type);
            Child<SpriteRenderer>(go, "Icon");
            return go;
        }
        TilePrefab('.', typeof(TileEmpty));
        var tree = TilePrefab('T', typeof(TileTree)).GetComponent<TileTree>();
        var bird = Prefab("Bird", typeof(SpriteRenderer), typeof(Bird));
        Set(bird.GetComponent<Bird>(), "sprite", bird.GetComponent<SpriteRenderer>());
        Set(tree, "prefabBird", bird); Set(tree, "resource", Enums.Resource.Wood);
        Set(tree, "maxCharges", 3); Set(tree, "yield", 1);
        var tower = TilePrefab('R', typeof(TileBuildingTower)).GetComponent<TileBuildingTower>();
        var arrow = Prefab("Arrow", typeof(SpriteRenderer), typeof(Arrow));
        Set(arrow.GetComponent<Arrow>(), "sprite", arrow.GetComponent<SpriteRenderer>());
        Set(tower, "prefabArrow", arrow); Set(tower, "damage", 1);
        var popup = Prefab("Popup", typeof(Popup));
        var frame = Child<PopupFrame>(popup, "Frame");
        Child<SpriteRenderer>(frame.gameObject, "Background");
        Set(popup.GetComponent<Popup>(), "frame", frame);
        Set(popup.GetComponent<Popup>(), "front", Child<PopupFront>(popup, "Front"));
        Set(popups, "prefabSimpleMessage", popup);
        var enemy = Prefab("Boar", typeof(SpriteRenderer), typeof(Enemy));
        Set(enemy.GetComponent<Enemy>(), "sprite", enemy.GetComponent<SpriteRenderer>());
        Set(enemy.GetComponent<Enemy>(), "maxHealth", 3);
        Set(enemy.GetComponent<Enemy>(), "ticksToMove", 1000);
        Set(enemies, "enemyContainer", new[] { new EnemyManager.EnemyContainer { Prefab = enemy, Type = EnemyManager.EnemyType.Boar } });
        Set(discovery, "prefabQuestionMark", Prefab("Mark", typeof(SpriteRenderer), typeof(Mark)));
        Set(discovery, "spawnContainer", new[] { new DiscoveryManager.EnemySpawnContainer { Type = EnemyManager.EnemyType.Boar, Chance = 1 } });
        rig.ItemPrefabs[ItemType.Body] = ItemPrefab(ItemType.Body, "Tunic", 10, 1);
        rig.ItemPrefabs[ItemType.Weapon] = ItemPrefab(ItemType.Weapon, "Stick", 10, 2);
        rig.ItemPrefabs[ItemType.Shield] = ItemPrefab(ItemType.Shield, "Lid", 10, 1);

        // The player prefab: body sprite, gear visuals and start items.
        var playerObject = new GameObject("Player");
        var player = rig.Player = playerObject.AddComponent<Player>();
        Set(gsm, "player", player);
        Set(player, "sprite", playerObject.AddComponent<SpriteRenderer>());
        Set(player, "maxHealth", 10);
        Set(player, "visualsObject", Child<Transform>(playerObject, "Visuals").gameObject);
        Type visualsType = typeof(Player).GetNestedType("PlayerVisuals", BindingFlags.NonPublic);
        Array visuals = Array.CreateInstance(visualsType, 3);
        for (int i = 0; i < 3; i++)
        {
            object v = Activator.CreateInstance(visualsType);
            Set(v, "Type", (ItemType)i);
            Set(v, "SpriteRenderer", Child<SpriteRenderer>(playerObject, "Gear" + i));
            Set(v, "PoseAnchors", new List<Player.PoseAnchor>());
            visuals.SetValue(v, i);
        }
        Set(player, "playerVisualsInspector", visuals);
        Set(player, "startItems", rig.ItemPrefabs.Values.ToArray());

        // The HUD objects CanvasManager.Setup finds in the scene.
        var canvasObject = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        Set(canvas, "canvas", canvasObject.GetComponent<Canvas>());
        Set(canvas, "gameSetupManager", gsm);
        foreach (string r in new[] { "Wood", "Stone", "Copper", "Iron", "Leather", "Tin", "Coal", "Steel", "Bronze", "Key" })
        {
            var hud = new GameObject("Resource" + r, typeof(RectTransform), typeof(CanvasGroup)).AddComponent<ResourceHUD>();
            Set(hud, "icon", Make<Image>()); Set(hud, "valuePro", Make<TextMeshProUGUI>());
            Set(canvas, "resourceHUD" + r, hud);
        }
        foreach (string bar in new[] { "Body", "Weapon", "Shield" })
        {
            var hb = Make<HealthBarPlayer>("Health_Equipped_" + bar);
            Set(hb, "infoPanel", new GameObject("Info")); Set(hb, "infoName", Make<TextMeshProUGUI>()); Set(hb, "infoHealth", Make<TextMeshProUGUI>());
            Set(canvas, "healthbar" + bar, hb);
        }
        Set(canvas, "healthbarHealth", Make<HealthBar>());
        Set(canvas, "playerHealthValue", Make<TextMeshProUGUI>());
        var pickaxeUI = Make<PickaxeUI>();
        Set(pickaxeUI, "icon", Make<Image>()); Set(pickaxeUI, "healthFill", Make<Image>());
        Set(canvas, "pickaxeUI", pickaxeUI);
        foreach (string text in new[] { "Gather", "Combat", "Feedback", "Trinket" })
        {
            Type t = text == "Feedback" ? typeof(TextPlayerFeedback) : text == "Trinket" ? typeof(TextPlayerTrinket) : typeof(TextPlayerGather);
            Set(canvas, "prefabTextPlayer" + text, Prefab(text, typeof(RectTransform), typeof(TextMeshProUGUI), t));
        }

        var model = new LevelModel { ArrayX = rows[0].Length, ArrayY = rows.Length };
        for (int y = 0; y < rows.Length; y++)
        {
            for (int x = 0; x < rows[0].Length; x++)
            {
                char c = rows[rows.Length - 1 - y][x];
                var type = c == 'P' ? BlueprintManager.TileType.PlayerStart : c == 'T' ? BlueprintManager.TileType.Tree
                    : c == '.' ? BlueprintManager.TileType.Empty : BlueprintManager.TileType.Void;
                model.Tiles.Add(new TileModel { X = x, Y = y, Type = type });
            }
        }
        configure?.Invoke(rig);
        var blueprintObject = new GameObject("BlueprintManager");
        blueprintObject.SetActive(false);
        var blueprints = blueprintObject.AddComponent<BlueprintManager>();
        blueprints.NormalTiles = new[] { ('.', BlueprintManager.TileType.Empty), ('T', BlueprintManager.TileType.Tree), ('R', BlueprintManager.TileType.Tower) }
            .Select(p => new BlueprintManager.TilePrefabNormal { Type = p.Item2, Prefab = rig.TilePrefabs[p.Item1] }).ToArray();
        blueprintObject.SetActive(true);
        Set(gsm, "blueprintManager", blueprints);

        // GameSetupManager.Awake's Setup order.
        display.Setup(gsm, null);
        ticks.Setup();
        discovery.Setup(gsm, model);
        groundManager.Setup(gsm);
        pickaxes.Setup(gsm);
        level.SetupEarly();
        factory.Setup(gsm);
        factory.CreateLevel(model);
        level.Setup(gsm, factory.Level);
        Set(combat, "player", player); Set(combat, "enemyManager", enemies);
        trinkets.Setup(gsm);
        player.Setup(gsm, factory.PlayerStartPosition, null);
        foreach (var hud in UnityEngine.Object.FindObjectsOfType<ResourceHUD>()) hud.Setup(Vector2.zero, new Vector2(0, 1));
        player.LateSetup();
        enemies.Setup(gsm);
        Set(background, "backgrounds", new GameObject[model.ArrayX, model.ArrayY]);
        Set(background, "backgroundsUnfaded", new List<GameObject>());
        Set(background, "tileMap", Make<Tilemap>());
        game.Setup(gsm);
        lights.Setup(gsm);
        greed.Setup(gsm);
        return rig;
    }
}

public class PlayerTests : GameTest
{
    static readonly string[] Field =
    {
        ".........",
        ".........",
        "P........",
        ".........",
        ".........",
    };

    [Fact]
    public void HeldDirectionWalksOverTilesRevealingGroundAndCountingDiscovery()
    {
        LevelRig rig = LevelRig.Build(Field);
        int discoveries = 0;
        DiscoveryManager.DiscoveryEvent += () => discoveries++;
        Engine.Frame(0.25f);
        Assert.True(rig.GroundAt(2, 2).Discovered);
        Assert.False(rig.GroundAt(3, 2).Discovered);
        Assert.True(rig.GroundAt(3, 2).IsPeeking);
        Assert.NotNull(rig.GroundAt(3, 2).Mark);
        int atStart = rig.Discovered();

        // Held for 7 frames of 0.25 s with the default 0.5 s auto-walk delay: steps on frames 1, 4
        // and 7.
        rig.Input.PressButton("Right");
        for (int i = 0; i < 7; i++) Engine.Frame(0.25f);
        rig.Input.ReleaseButton("Right");
        Engine.Frame(0.25f);

        Assert.Equal(new Tile.Position(3, 2), rig.Player.Position);
        Assert.Same(rig.GroundAt(3, 2).gameObject, rig.Player.Ground);
        Assert.Contains(rig.Player, rig.GroundAt(3, 2).Entities);
        Assert.DoesNotContain(rig.Player, rig.GroundAt(0, 2).Entities);
        Assert.True(rig.GroundAt(5, 2).Discovered);
        Assert.False(rig.GroundAt(6, 2).Discovered);
        // Every newly discovered tile is a point, and each 10 points raise one discovery event.
        Assert.Equal((rig.Discovered() - atStart) / 10, discoveries);
        Assert.Equal((rig.Discovered() - atStart) % 10, (int)Get(rig.Discovery, "discoveryCurrent"));

        // A step off the level is ignored.
        for (int i = 0; i < 4; i++) rig.Tap("Left");
        Assert.Equal(new Tile.Position(0, 2), rig.Player.Position);
    }

    [Fact]
    public void WithAutoWalkOffAHeldDirectionStepsOncePerPress()
    {
        PlayerPrefs.SetInt("autowalk_enabled", 0);
        LevelRig rig = LevelRig.Build(Field);
        Engine.Frame(0.25f);
        rig.Input.PressButton("Right");
        for (int i = 0; i < 7; i++) Engine.Frame(0.25f);
        rig.Input.ReleaseButton("Right");
        Assert.Equal(new Tile.Position(1, 2), rig.Player.Position);
        rig.Tap("Right");
        Assert.Equal(new Tile.Position(2, 2), rig.Player.Position);
    }

    [Fact]
    public void DiscoveringGroundShowsWhatStandsOnItAndClearsItsMark()
    {
        LevelRig rig = LevelRig.Build(new[] { "......", "P....." });
        int allDiscovered = 0;
        LevelManager.DiscoveredAllGroundEvent += () => allDiscovered++;
        Engine.Frame(0.25f);
        GameObject mark = rig.GroundAt(2, 1).Mark;
        Assert.NotNull(mark);
        Enemy enemy = rig.Enemies.SpawnEnemy(new Tile.Position(2, 1)).GetComponent<Enemy>();
        Assert.Equal(0f, enemy.GetComponent<SpriteRenderer>().material.color.a);

        rig.Tap("Right");
        Assert.True(rig.GroundAt(2, 1).Discovered);
        Assert.Equal(1f, enemy.GetComponent<SpriteRenderer>().material.color.a);
        Assert.Null(rig.GroundAt(2, 1).Mark);
        Assert.True(mark == null);
        Assert.Equal(0, allDiscovered);

        for (int i = 0; i < 3; i++) rig.Tap("Right");
        Assert.Equal(rig.Gsm.LevelFactory.LevelGround.Count, rig.Discovered());
        Assert.Equal(1, allDiscovered);
    }
}
