using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameAnalyticsSDK;
using LevelGenerator;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using Xunit;
using TileType = BlueprintManager.TileType;

/// <summary>Job 9, and the level scene that the tile and surroundings tests build on.</summary>
public class LevelRunTests : GameTest
{
    static Transform prefabs;
    static readonly Type[] types = typeof(Tile).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()).ToArray();

    /// <summary>A game or stand-in type by full name, else by short name.</summary>
    static Type T(string name)
    {
        return types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
    }

    /// <summary>A prefab: kept under an inactive holder, so it never wakes or updates itself.</summary>
    internal static GameObject P(string name, params string[] components)
    {
        if (prefabs == null)
        {
            prefabs = new GameObject("Prefabs").transform;
            prefabs.gameObject.SetActive(false);
            UnityEngine.Object.DontDestroyOnLoad(prefabs.gameObject);
        }
        var go = new GameObject(name);
        go.transform.SetParent(prefabs);
        foreach (string c in components)
        {
            Fill(go.AddComponent(T(c)));
        }
        return go;
    }

    /// <summary>A scene object under parent (a path below it), with components whose empty references get children.</summary>
    internal static GameObject O(string path, Transform parent, params string[] components)
    {
        GameObject go = null;
        foreach (string part in path.Split('/'))
        {
            Transform t = parent?.Find(part);
            go = t != null ? t.gameObject : new GameObject(part);
            if (t == null && parent != null)
            {
                if (parent is RectTransform)
                {
                    go.AddComponent<RectTransform>();
                }
                go.transform.SetParent(parent, false);
            }
            parent = go.transform;
        }
        foreach (string c in components)
        {
            Fill(go.AddComponent(T(c)));
        }
        return go;
    }

    /// <summary>As the scene would: each empty serialized reference to a part (not a prefab) points at a child made for it.</summary>
    static void Fill(Component c)
    {
        for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                bool part = !f.Name.StartsWith("prefab") && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly != typeof(Tile).Assembly);
                if (part && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) as UnityEngine.Object == null)
                {
                    Component own = f.FieldType == typeof(GameObject) ? null : c.GetComponent(f.FieldType);
                    GameObject child = own != null ? null : O(f.Name, c.transform);
                    f.SetValue(c, own != null ? own : f.FieldType == typeof(GameObject) ? child : (object)(child.GetComponent(f.FieldType) ?? child.AddComponent(f.FieldType)));
                }
            }
        }
    }

    /// <summary>Several objects at once: "Name:Comp,Comp" entries, a {a,b} group expands to one entry each.</summary>
    static void UI(Transform parent, string spec)
    {
        foreach (string line in spec.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
        {
            string[] parts = line.Split(':');
            int open = parts[0].IndexOf('{');
            IEnumerable<string> names = open < 0 ? new[] { parts[0] }
                : parts[0].Substring(open + 1, parts[0].IndexOf('}') - open - 1).Split(',').Select(n => parts[0].Substring(0, open) + n + parts[0].Substring(parts[0].IndexOf('}') + 1));
            foreach (string name in names)
            {
                O(name, parent, parts.Length > 1 ? parts[1].Split(',') : new string[0]);
            }
        }
    }

    /// <summary>Sets serialized fields as the inspector would: pairs of name and value.</summary>
    internal static T S<T>(T target, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
        {
            Set(target, (string)pairs[i], pairs[i + 1]);
        }
        return target;
    }

    static T C<T>(GameObject go) where T : Component { return go.GetComponent<T>(); }

    /// <summary>A tile prefab of a tile class, with its icon (and the exit's lock).</summary>
    static GameObject NewTilePrefab(string type)
    {
        GameObject go = P(type, type);
        O("Icon", go.transform, "SpriteRenderer");
        O("Lock", go.transform, "SpriteRenderer");
        O("IconChest", go.transform, "SpriteRenderer");
        return go;
    }

    /// <summary>
    /// The game scene as its file and prefabs would hold it: camera, canvas, grid, audio and a
    /// GameSetupManager with every manager prefab. The level is generated from one group of nodes
    /// (each "x,y"); each tile type's prefab holds the tile class named after it. The run has
    /// loops areas of levelCount levels and the given items (the first one drops from item
    /// tiles). Awake builds the level.
    /// </summary>
    internal static GameSetupManager BuildScene(string groupNodes, int levelCount = 2, GameObject[] items = null, int loops = 1, params GameObject[] startItems)
    {
        items = items ?? new GameObject[0];
        GameObject camera = O("Main Camera", null, "Camera", "Toolbox.CameraFollow", "Prime31.SpriteLightKitImageEffect");
        camera.tag = "MainCamera";
        O("SpriteLightCamera", camera.transform, "Camera", "Prime31.SpriteLightKit");
        O("EventSystem", null, "UnityEngine.EventSystems.EventSystem");
        O("Grid", null, "UnityEngine.Grid", "UnityEngine.Tilemaps.GridInformation");
        O("Tilemap Ground", null, "UnityEngine.Tilemaps.Tilemap");
        O("Tilemap Details", null, "UnityEngine.Tilemaps.Tilemap");

        GameObject audio = new GameObject("AudioManager");
        audio.SetActive(false);
        var container = audio.AddComponent<AudioContainer>();
        container.SoundEffects = Enum.GetValues(typeof(SoundType)).Cast<SoundType>().Select(s => new AudioContainer.SoundEffect { SoundType = s }).ToArray();
        container.MusicTracks = Enum.GetValues(typeof(MusicType)).Cast<MusicType>().Select(m => new AudioContainer.MusicTrack { MusicType = m, Audio = new AudioClip { length = 60f } }).ToArray();
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioSource>();
        var audioManager = audio.AddComponent<AudioManager>();
        S(audioManager, "AudioPlayer", S(audio.AddComponent<AudioPlayer>(), "audioContainer", container), "MusicPlayer", audio.AddComponent<MusicPlayer>());
        C<MusicPlayer>(audio).audioContainer = container;
        audio.SetActive(true);

        var canvas = O("Canvas", null, "RectTransform", "Canvas", "UnityEngine.UI.CanvasScaler").transform;
        canvas.gameObject.tag = "MainCanvas";
        UI(canvas, @"CanvasTileHUD; CanvasHUD:CanvasGroup; CanvasGameOver:CanvasGroup; CanvasCombat; CanvasExit/Content/ButtonNo:Button; CanvasBoss:CanvasGroup;
            CanvasEnding; CanvasError; CanvasIntroduction{Controls,Combat,Craft}:CanvasGroup,CanvasIntroduction;
            Resource{Wood,Stone,Copper,Iron,Leather,Tin,Coal,Steel,Bronze,Key}:CanvasGroup,ResourceHUD;
            Health_Equipped_{Body,Weapon,Shield,Special}:HealthBarPlayer; Health_Equipped_Special/Icon:Image; Health_Equipped_Special/Name:TextMeshProUGUI;
            Health_Equipped_Health:HealthBar; Health_Equipped_Health/HealthValue:TextMeshProUGUI; Pickaxe Group:PickaxeUI;
            HUDBottom; ResourceAnchorStart; ResourceAnchorEnd; Protection{Body,Weapon,Shield}; ProtectionIcon{Body,Weapon,Shield}:Image;
            EnemyName:TextMeshProUGUI; EnemyInfo; ContentGameOver; AnchorGameOver{Start,End};
            HealthbarEnemy:HealthBar; {EnemyHealthValue,EnemyDamageValue,BossDamageValue,CombatMarkerText}:TextMeshProUGUI; {EnemyIconDamage,BossIconDamage}:Image;
            ShieldAnchor{Weapon,Armor,Shield}; CombatMarker:CanvasGroup; MarkerPosition{Body,Weapon,Shield,Special};
            CanvasCraft:CanvasGroup; CanvasCraft/Main; AnchorCraft{Start,End}; CraftMarker; CraftButtons; CraftDisplay; CraftDisplayTrinket;
            CraftCostText{Wood,Stone,Copper,Iron,Leather,Tin,Coal,Steel,Bronze}:TextMeshProUGUI; CraftCostIcon{Wood,Stone,Copper,Iron,Leather,Tin,Coal,Steel,Bronze}:Image;
            {CraftTextDescription,CraftHealthCount,DisplayTrinketDescription,DisplayTrinketDescription2}:TextMeshProUGUI; {CraftImageItemIcon,DisplayTrinketImage}:Image;
            HealthbarCraft:HealthBar; ButtonsRow{0,1,2,3,4,5_Trinket}:GridLayoutGroup");
        foreach (HealthBar bar in canvas.GetComponentsInChildren<HealthBar>())
        {
            bar.Icon.AddComponent<UnityEngine.UI.Image>();
            O("Disabled", bar.Icon.transform, "Image");
        }

        // Prefabs of the tiles, the ground and what the managers instantiate.
        var blueprint = P("BlueprintManager", "BlueprintManager");
        var classes = new Dictionary<TileType, string> { { TileType.HiddenChest, "TileChest" }, { TileType.Repair, "TileThing" }, { TileType.WeaponSmith, "TileRepairStation" }, { TileType.TreeStump, "TileSpawn" } };
        C<BlueprintManager>(blueprint).NormalTiles = Enum.GetValues(typeof(TileType)).Cast<TileType>().Where(t => classes.ContainsKey(t) || T("Tile" + t) != null)
            .Select(t => new BlueprintManager.TilePrefabNormal { Type = t, Prefab = NewTilePrefab(classes.TryGetValue(t, out string c) ? c : "Tile" + t) }).ToArray();
        GameObject TilePrefabOf(TileType type) { return C<BlueprintManager>(blueprint).NormalTiles.First(n => n.Type == type).Prefab; }
        Set(C<TileChest>(TilePrefabOf(TileType.HiddenChest)), "isHidden", true);
        S(C<TileExit>(TilePrefabOf(TileType.Exit)), "spritesHorizontal", new[] { new Sprite() }, "spritesVertical", new[] { new Sprite() });
        GameObject ground = P("Ground", "Ground");
        O("Sprite", ground.transform, "SpriteRenderer");
        Set(C<Ground>(ground), "prefabBackgroundHider", P("BackgroundHider"));
        GameObject popup = P("SimpleMessage", "Popup");
        S(C<Popup>(popup), "front", O("front", popup.transform, "PopupFront").GetComponent<PopupFront>(), "frame", O("frame", popup.transform, "PopupFrame").GetComponent<PopupFrame>());
        O("frame/Background", popup.transform, "SpriteRenderer");
        GameObject text = P("Text", "RectTransform", "TextMeshProUGUI", "TextPlayerGather", "TextPlayerFeedback", "TextPlayerTrinket");
        GameObject icon = P("BackgroundIcon");
        O("Icon", icon.transform, "SpriteRenderer", "Wind");
        O("IconSecondary", icon.transform, "SpriteRenderer");
        O("BackgroundIconSmall", icon.transform, "SpriteRenderer", "DistanceDarkness");
        S(icon.AddComponent<BackgroundIcon>(), "prefabBackgroundIconCollider", P("IconCollider", "BoxCollider2D", "BackgroundColoring", "BackgroundIconCollider"));
        Set(C<DistanceDarkness>(icon.transform.Find("BackgroundIconSmall").gameObject), "backgroundIconObject", C<BackgroundIcon>(icon));
        S(icon.AddComponent<IconPickerBig>(), "child1", icon.transform.Find("Icon").gameObject, "Styles", new[] { new IconPickerBig.Style { Chance = 1, Sprite = new Sprite(), SpriteFaded = new Sprite(), IsBig = true } });

        // The run's package: one loop whose blueprint reads level 0 of every table.
        var theme = C<ThemeSettings>(P("Theme", "ThemeSettings"));
        theme.BackgroundMainObject = icon;
        theme.BackgroundTileLight = ScriptableObject.CreateInstance<RuleTile>();
        theme.BackgroundTileDark = ScriptableObject.CreateInstance<RuleTile>();
        theme.BackgroundTileShadow = ScriptableObject.CreateInstance<RuleTile>();
        theme.Effects.Add(ThemeSettings.ThemeEffects.GodRay);
        var loop = P("Loop", "LoopPackageBlueprintContainer");
        C<LoopPackageBlueprintContainer>(loop).LoopPackageBlueprint.Theme = theme;
        var package = P("GamePackageContainer", "GamePackageContainer");
        package.tag = "GamePackageContainer";
        Set(C<GamePackageContainer>(package).GamePackage.SessionPackage, "prefabLoops", Enumerable.Repeat(loop, loops).ToArray());
        var table = P("LevelPackageTable", "LevelPackageTable");
        foreach (FieldInfo f in typeof(LevelPackageTable).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType.IsArray))
        {
            Array row = Array.CreateInstance(f.FieldType.GetElementType(), 1);
            row.SetValue(Activator.CreateInstance(f.FieldType.GetElementType()), 0);
            foreach (FieldInfo a in row.GetValue(0).GetType().GetFields().Where(a => a.FieldType.IsArray))
            {
                a.SetValue(row.GetValue(0), Array.CreateInstance(a.FieldType.GetElementType(), 0));
            }
            f.SetValue(C<LevelPackageTable>(table), row);
        }
        R Row<R>(string name) { return ((R[])Get(C<LevelPackageTable>(table), name))[0]; }
        Row<TableLoopLength>("TableLoopLength").Length = levelCount;
        Row<TableMinMax>("TableLevelSize").Size = new MinMax { Min = 1, Max = 1 };
        Row<TableBoss>("TableBoss").Boss = EnemyManager.EnemyType.None;
        Row<TableLoot>("TableLoot").Loot = Enum.GetValues(typeof(Enums.Loot)).Cast<Enums.Loot>().ToArray();
        Row<TableItems>("TableItems").TableItem = items.Select((item, i) => new TableItem { Prefab = item, Chance = i == 0 ? 1 : 0 }).ToArray();
        foreach (string name in new[] { "Berries", "Chest", "Repair", "Spawn", "Traps", "Places" })
        {
            Row<TableMinMax>("TableCount" + name).Size = new MinMax();
        }
        var character = P("Character", "CharacterMeta");
        S(C<CharacterMeta>(character), "prefabSkill", C<Skill_Base>(P("Skill", "Skill_Base")), "uniqueID", "hero",
            "playerSprites", Enum.GetValues(typeof(Player.EnumPose)).Cast<Player.EnumPose>().Select(p => new Player.PoseSprite { Name = p }).ToArray());

        // The level generator: one group, no places, no resources unless a test adds them.
        Resources.Register("Levels/groupSets", new TextAsset("<GroupContainer><Groups><GroupModel><ID>0</ID><Nodes>"
            + string.Concat(groupNodes.Split(' ').Select(n => "<NodeModel><Position><x>" + n.Split(',')[0] + "</x><y>" + n.Split(',')[1] + "</y></Position></NodeModel>"))
            + "</Nodes></GroupModel></Groups></GroupContainer>"));
        var generator = P("LevelGenerator", "LevelGenerator.Generator", "LevelGenerator.ScenarioGenerator", "LevelGenerator.ScenarioManager", "LevelGenerator.GroupManager",
            "LevelGenerator.PlaceManager", "LevelGenerator.TileManager", "LevelGenerator.LevelExporter");
        S(generator.GetComponent<Generator>(), "tileManager", C<TileManager>(generator), "levelExporter", C<LevelExporter>(generator), "scenarioManager", C<ScenarioManager>(generator),
            "scenarioGenerator", C<ScenarioGenerator>(generator), "placeManager", C<PlaceManager>(generator));
        S(C<ScenarioManager>(generator), "groupManager", C<GroupManager>(generator), "placeManager", C<PlaceManager>(generator));
        S(C<TileManager>(generator), "prefabBlueprintManager", blueprint, "placeManager", C<PlaceManager>(generator), "resourceStates", new List<ResourceState> { new ResourceState() },
            "prefabGroupGenerator", S(P("GroupGenerator", "GroupGenerator.GroupGenerator").GetComponent<GroupGenerator.GroupGenerator>(), "maxGroupSize", 20).gameObject);

        // The managers: each prefab holds the component its field is named after.
        var setup = new GameObject("GameSetupManager");
        setup.SetActive(false);
        var gsm = setup.AddComponent<GameSetupManager>();
        setup.AddComponent<ScreenShake>();
        foreach (FieldInfo f in typeof(GameSetupManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.Name.StartsWith("prefab") && f.Name != "prefabLevelGenerator"))
        {
            string name = f.Name.Substring(6);
            Type type = T(name);
            if (type != null && f.GetValue(gsm) == null)
            {
                f.SetValue(gsm, P(name, name));
            }
        }
        S(gsm, "prefabLevelGenerator", generator, "prefabBlueprintManager", blueprint, "prefabLevelPackageTable", table, "prefabDebugGamePackageContainer", package,
            "prefabDebugCharacter", character, "prefabTrinketListDebug", P("TrinketList", "TrinketList"));
        GameObject Prefab(string field) { return (GameObject)Get(gsm, field); }
        S(C<LevelFactory>(Prefab("prefabLevelFactory")), "tileSizePixels", new Vector2(16, 16), "prefabGround", ground);
        S(C<Player>(Prefab("prefabPlayer")), "maxHealth", 10, "startItems", startItems);
        Type visuals = typeof(Player).GetNestedType("PlayerVisuals", BindingFlags.NonPublic);
        Array slots = Array.CreateInstance(visuals, 3);
        foreach (ItemType slot in new[] { ItemType.Body, ItemType.Weapon, ItemType.Shield })
        {
            slots.SetValue(S(Activator.CreateInstance(visuals), "Type", slot, "PoseAnchors", new List<Player.PoseAnchor>(),
                "SpriteRenderer", O(slot.ToString(), Prefab("prefabPlayer").transform, "SpriteRenderer").GetComponent<SpriteRenderer>()), (int)slot);
        }
        Set(C<Player>(Prefab("prefabPlayer")), "playerVisualsInspector", slots);
        Prefab("prefabCombatManager").AddComponent<CombatSelectionMarkerHandler>();
        S(C<CanvasManager>(Prefab("prefabCanvasManager")), "prefabTextPlayerGather", text, "prefabTextPlayerCombat", text, "prefabTextPlayerDamage", text,
            "prefabTextPlayerFeedback", text, "prefabTextPlayerTrinket", text, "canvasManagerCraft", Prefab("prefabCanvasManager").AddComponent<CanvasManagerCraft>());
        foreach (string f in new[] { "SimpleMessage", "SimpleTrade", "SimpleTradeTwoIcons", "SimpleMessageTwoTexts", "SimpleTradeCost", "BuyTrinket", "EquipItem" })
        {
            Set(C<PopupManager>(Prefab("prefabPopupManager")), "prefab" + f, popup);
        }
        S(C<FadeManager>(Prefab("prefabFadeManager")), "prefabFadeCanvas", P("FadeCanvas", "RectTransform", "CanvasGroup"), "fadeTime", 0.5f);
        S(C<TickManager>(Prefab("prefabTickManager")), "tickSpeed", 1f);
        S(C<DiscoveryManager>(Prefab("prefabDiscoveryManager")), "prefabQuestionMark", P("Mark", "SpriteRenderer", "Mark"));
        S(C<MushroomManager>(Prefab("prefabMushroomManager")), "prefabMushroom", P("Mushroom", "Mushroom"));
        S(C<CraftingManager>(Prefab("prefabCraftingManager")), "prefabSaveStateCraft", P("SaveStateCraft", "SaveStateCraft"));
        S(C<BackgroundManager>(Prefab("prefabBackgroundManager")), "frameTilesHorizontal", 3, "frameTilesVertical", 2,
            "prefabTile", S(P("TileBackground", "TileBackground").GetComponent<TileBackground>(), "prefabBackgroundHiderWater", P("Hider")).gameObject,
            "groundWater", ScriptableObject.CreateInstance<UnityEngine.Tilemaps.Tile>(), "groundWater2", ScriptableObject.CreateInstance<UnityEngine.Tilemaps.Tile>());
        S(C<LightManager>(Prefab("prefabLightManager")), "prefabSunray", P("Sunray", "SpriteRenderer", "LightSunray"), "prefabParticles", P("Particles"), "countSunray", 3, "sunrayMinDistance", 1f);
        for (int i = 0; i < items.Length; i++)
        {
            Resources.Register("Items/" + i, items[i]);
        }
        setup.SetActive(true);
        foreach (string path in items.Select((_, i) => "Items/" + i).Append("Levels/groupSets"))
        {
            Resources.Unregister(path);
        }
        return gsm;
    }

    /// <summary>Presses an action of the player's controller for one frame, then lets a frame pass.</summary>
    internal static void Tap(string action)
    {
        Rewired.Player input = Rewired.ReInput.players.GetPlayer("Player");
        input.PressButton(action);
        input.ReleaseButton(action);
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
    }

    /// <summary>Walks the player over the level's ground to a tile, one direction key at a time.</summary>
    internal static void Walk(GameSetupManager gsm, Tile.Position to)
    {
        var from = new Dictionary<Tile.Position, Tile.Position>();
        var queue = new Queue<Tile.Position>(new[] { to });
        var steps = new[] { ("Left", new Tile.Position(1, 0)), ("Right", new Tile.Position(-1, 0)), ("Down", new Tile.Position(0, 1)), ("Up", new Tile.Position(0, -1)) };
        while (queue.Count > 0)
        {
            Tile.Position p = queue.Dequeue();
            foreach (var (_, d) in steps)
            {
                if (gsm.LevelManager.GetGroundObject(p + d) != null && !from.ContainsKey(p + d) && !(p + d == to))
                {
                    from[p + d] = p;
                    queue.Enqueue(p + d);
                }
            }
        }
        while (!(gsm.Player.Position == to))
        {
            Tile.Position next = from[gsm.Player.Position];
            Tap(steps.First(s => gsm.Player.Position == next + s.Item2).Item1);
        }
    }

    /// <summary>Turns the empty tiles nearest the player into tiles of the given types, as the game's ReplaceTile does.</summary>
    internal static Tile[] Place(GameSetupManager gsm, params TileType[] types)
    {
        var seen = new List<Tile.Position> { gsm.Player.Position };
        for (int i = 0; i < seen.Count; i++)
        {
            foreach (Tile.Position d in new[] { new Tile.Position(1, 0), new Tile.Position(-1, 0), new Tile.Position(0, 1), new Tile.Position(0, -1) })
            {
                if (gsm.LevelManager.GetGroundObject(seen[i] + d) != null && !seen.Any(p => p == seen[i] + d))
                {
                    seen.Add(seen[i] + d);
                }
            }
        }
        Tile[] empty = seen.Select(p => gsm.LevelManager.GetGroundObject(p).GetComponent<Ground>().Tile).Where(t => t.TileType == TileType.Empty).ToArray();
        return types.Select((t, i) => empty[i].ReplaceTile(t, false)).ToArray();
    }

    /// <summary>The prefab of a tile type's tile, to set its fields as the inspector would.</summary>
    internal static T TilePrefab<T>(GameSetupManager gsm, TileType type) where T : Tile
    {
        return gsm.BlueprintManager.GetPrefabForType(type).GetComponent<T>();
    }

    internal static Tile FindTile(GameSetupManager gsm, TileType type)
    {
        return gsm.LevelFactory.LevelGround.Select(g => g.Tile).First(t => t.TileType == type);
    }

    const string Group = "0,0 1,0 2,0 3,0 4,0 0,1 1,1 2,1 3,1 4,1 0,2 1,2 2,2 3,2 4,2";

    [Fact]
    public void LevelFadesInPausesAndExitsToTheNextLevelThenTheEnd()
    {
        // No save: the first level of the first area, its managers set up and the player on the start tile.
        GameSetupManager gsm = BuildScene(Group);
        Assert.Equal((0, 0, false), (gsm.AreaIndex, gsm.LevelIndex, gsm.IsLastLevelInArea));
        Assert.Equal(TileType.PlayerStart, gsm.Player.Ground.GetComponent<Ground>().Tile.TileType);
        Assert.Equal("NewProgressionEvent(Start, Area 0, Level 0)", GameAnalytics.Calls.Last().ToString());

        // Fade in: the game waits until the fade panel has moved away.
        Assert.True(GameManager.GameOver);
        Assert.True(Engine.RunUntil(() => !GameManager.GameOver, 20));

        // Cancel pauses and shows the exit menu with "No" selected; Cancel again resumes.
        GameObject exitMenu = GameObject.Find("Canvas").transform.Find("CanvasExit").gameObject;
        Assert.False(exitMenu.activeSelf);
        Tap("Cancel");
        Assert.True(GameManager.GamePaused);
        Assert.True(exitMenu.activeSelf);
        Assert.Equal("ButtonNo", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
        Tap("Cancel");
        Assert.False(GameManager.GamePaused);
        Assert.False(exitMenu.activeSelf);

        // The exit fades out, saves the run and loads the next level's scene.
        gsm.Player.AddResourceWood(3);
        Tile exit = FindTile(gsm, TileType.Exit);
        Walk(gsm, exit.GroundPosition);
        Tap("Activate");
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Scene", 20));

        // The next scene continues the saved run on its last level; its exit ends the game.
        gsm = BuildScene(Group);
        Assert.Equal((0, 1, true), (gsm.AreaIndex, gsm.LevelIndex, gsm.IsLastLevelInArea));
        Assert.Equal(3, gsm.Player.ResourceWood);
        Engine.RunUntil(() => !GameManager.GameOver, 20);
        Walk(gsm, FindTile(gsm, TileType.Exit).GroundPosition);
        Tap("Activate");
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "EndScreenResult", 20));
    }

    [Fact]
    public void DebugDataReplaysItsAreaAndAnAreasLastLevelLeadsToTheNextArea()
    {
        new GameObject("GameSaveManager").AddComponent<GameSaveManager>().SetDebugData(1, 0);
        GameSetupManager gsm = BuildScene(Group, 1, null, 3);
        Assert.Equal((1, 0, true), (gsm.AreaIndex, gsm.LevelIndex, gsm.IsLastLevelInArea));
        Assert.False(gsm.GameSaveManager.IsDebug());
        Engine.RunUntil(() => !GameManager.GameOver, 20);
        gsm.Player.AddResourceStone(2);
        Walk(gsm, FindTile(gsm, TileType.Exit).GroundPosition);
        Tap("Activate");
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "NextArea", 20));
        GameSaveManager.GameSave save = new GameObject().AddComponent<GameSaveManager>().LoadProgress();
        Assert.Equal((1, 0, 0, 2, false), (save.LastAreaIndex, save.LastLevelIndex, save.LastAreaMaxLevelIndex, save.Stone, save.IsSuppressed));
    }
}
