/*
 * Builds the game scene in code and wakes a GameSetupManager on it, then drives the player by
 * pressing controller actions. BuildScene makes the camera, canvas, audio and tile and manager
 * prefabs, one-row level tables and the level generator's group data. It activates the setup
 * object last, so Awake sees every prefab already wired. Prefabs live under one inactive holder
 * shared by all tests. BeforeAwake collects changes that tests and Foe register before Play;
 * BuildScene runs them once just before waking and then clears them. Walk and Place find ground by
 * a breadth-first search over neighbouring tiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LevelGenerator;
using UnityEngine;
using UnityEngine.Tilemaps;
using TileType = BlueprintManager.TileType;

/// <summary>The game scene as its file and prefabs hold it, built for any test, and the player's input on it.</summary>
public abstract partial class GameTest
{
    /// <summary>A group of three rows of five nodes.</summary>
    protected const string Group = "0,0 1,0 2,0 3,0 4,0 0,1 1,1 2,1 3,1 4,1 0,2 1,2 2,2 3,2 4,2";

    /// <summary>
    /// Created on first use by Prefabs and kept for the whole run, so prefabs from earlier tests
    /// stay under it.
    /// </summary>
    static Transform prefabs;
    /// <summary>
    /// Every type of the game's assembly and of Unity's engine assembly, the pool that T searches
    /// for component names.
    /// </summary>
    static readonly Type[] types = typeof(Tile).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()).ToArray();

    static Type T(string name)
    {
        // A full-name match is tried first, so names such as "UnityEngine.Grid" resolve exactly;
        // otherwise the first type with that short name wins, and null comes back if none matches.
        return types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
    }

    /// <summary>The holder of prefabs: inactive (as an asset), so what it holds never wakes or updates; its clones do.</summary>
    static GameObject Prefabs
    {
        get
        {
            // Unity's overloaded null check also makes a new holder if the old one was destroyed.
            if (prefabs == null)
            {
                prefabs = new GameObject("Prefabs").transform;
                prefabs.gameObject.SetActive(false);
                // DontDestroyOnLoad keeps the holder through scene loads.
                UnityEngine.Object.DontDestroyOnLoad(prefabs.gameObject);
            }
            return prefabs.gameObject;
        }
    }

    /// <summary>A prefab, with components whose empty serialized references get their own part (as O).</summary>
    internal static GameObject P(string name, params string[] components)
    {
        // Same as O, with the holder as parent, so the prefab's own components stay asleep until
        // it is instantiated.
        return O(name, Prefabs.transform, components);
    }

    /// <summary>A plain prefab holding the given components.</summary>
    internal static GameObject Prefab(string name, params Type[] types)
    {
        // Unlike P, this leaves serialized references empty.
        return Child(Prefabs, name, types);
    }

    /// <summary>The AudioManager prefab: a sound player and a two-source music player with a clip for every type.</summary>
    internal static AudioManager Audio()
    {
        GameObject root = Child(null, "AudioManager");
        // Components added while the root is inactive do not wake yet; activating it at the end
        // lets Awake see the fields set in between.
        root.SetActive(false);
        var container = root.AddComponent<AudioContainer>();
        // Distinct keeps one entry per enum value, since Enum.GetValues repeats a value for every
        // name that aliases it.
        container.SoundEffects = Enum.GetValues<SoundType>().Distinct().Select(t => new AudioContainer.SoundEffect { SoundType = t, Audio = new AudioClip { name = t.ToString() } }).ToArray();
        container.MusicTracks = Enum.GetValues<MusicType>().Distinct().Select(t => new AudioContainer.MusicTrack { MusicType = t, Audio = new AudioClip { name = t.ToString(), length = 10 } }).ToArray();
        var sounds = Child(root, "AudioPlayer", typeof(AudioSource), typeof(AudioPlayer)).GetComponent<AudioPlayer>();
        // The music player gets two audio sources.
        var music = Child(root, "MusicPlayer", typeof(AudioSource), typeof(AudioSource), typeof(MusicPlayer)).GetComponent<MusicPlayer>();
        // Both players share the one container, so sounds and music come from the same clip lists.
        sounds.audioContainer = music.audioContainer = container;
        AudioManager manager = Set(root.AddComponent<AudioManager>(), "AudioPlayer", sounds);
        Set(manager, "MusicPlayer", music);
        root.SetActive(true);
        return manager;
    }

    internal static GameObject Child(GameObject parent, string name, params Type[] types)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the scene root.
        go.transform.SetParent(parent?.transform);
        foreach (Type t in types)
        {
            go.AddComponent(t);
        }
        return go;
    }

    /// <summary>A prefab holding component C, its fields set from name and value pairs.</summary>
    internal static C P<C>(params object[] fields) where C : Component
    {
        // The prefab is named after C and built from C's full name, so T finds exactly that type
        // before the field pairs are applied.
        return S(P(typeof(C).Name, typeof(C).FullName).GetComponent<C>(), fields);
    }

    /// <summary>A new object at a path below parent, with components whose empty serialized references get their own part.</summary>
    internal static GameObject O(string path, Transform parent, params string[] components)
    {
        GameObject go = null;
        string[] parts = path.Split('/');
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i];
            // Every part but the last reuses an existing child with that name, so
            // "CanvasCraft/Main" goes under the CanvasCraft already made; the last part is always
            // new, so two calls with the same path make two siblings.
            go = i == parts.Length - 1 ? null : parent?.Find(part)?.gameObject;
            if (go == null)
            {
                go = new GameObject(part);
                // Children of a UI object get a RectTransform so they lay out like the rest of the
                // canvas.
                if (parent is RectTransform)
                {
                    go.AddComponent<RectTransform>();
                }
                // Passing false keeps the new object's local position instead of its world
                // position.
                go.transform.SetParent(parent, false);
            }
            parent = go.transform;
        }
        // Each name is resolved by T; a name T cannot find makes AddComponent fail.
        foreach (Component c in components.Select(c => go.AddComponent(T(c))))
        {
            // Walks from the component's class up through its bases and stops at Unity's own
            // classes, so MonoBehaviour's fields are never touched.
            for (Type t = c.GetType(); t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            {
                // Picks serialized fields of GameObject type, or of a component type from a
                // different assembly than the class declaring them (for example a SpriteRenderer
                // on a game class). Fields named prefab… are skipped, so every prefab reference is
                // set explicitly by the caller.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.Name.StartsWith("prefab")
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && (f.FieldType == typeof(GameObject) || f.FieldType.IsSubclassOf(typeof(Component)) && f.FieldType.Assembly != t.Assembly)))
                {
                    // A component the object already has is reused; because every object has a
                    // Transform, a Transform field ends up pointing at the object itself.
                    Component own = f.FieldType == typeof(GameObject) ? null : c.GetComponent(f.FieldType);
                    // Only empty fields are filled, so values set earlier are kept.
                    if (f.GetValue(c) as UnityEngine.Object == null)
                    {
                        GameObject child = own != null ? null : O(f.Name, c.transform);
                        // For example, an empty SpriteRenderer field named icon gets a child
                        // "icon" with a new SpriteRenderer, and a GameObject field simply gets the
                        // new child.
                        f.SetValue(c, own ?? (f.FieldType == typeof(GameObject) ? child : (object)(child.GetComponent(f.FieldType) ?? child.AddComponent(f.FieldType))));
                    }
                }
            }
        }
        return go;
    }

    /// <summary>Objects below parent from "Path:Comp,Comp" entries; a {a,b} in a path makes one entry of each.</summary>
    internal static void UI(Transform parent, string spec)
    {
        // Entries are separated by ';' and trimmed, which also drops the line breaks of a
        // multi-line spec; an entry without ':' makes an object with no components.
        foreach (string[] entry in spec.Split(';').Select(e => e.Trim().Split(':')))
        {
            int open = entry[0].IndexOf('{'), close = entry[0].IndexOf('}');
            // Only the first pair of braces is expanded: "Tilemap {Ground,Details}" gives "Tilemap
            // Ground" and "Tilemap Details".
            foreach (string name in open < 0 ? new[] { entry[0] } : entry[0].Substring(open + 1, close - open - 1).Split(',').Select(n => entry[0].Substring(0, open) + n + entry[0].Substring(close + 1)))
            {
                O(name, parent, entry.Length > 1 ? entry[1].Split(',') : new string[0]);
            }
        }
    }

    /// <summary>
    /// Shorthand for GetComponent, used when wiring the generator and popup below.
    /// </summary>
    static T C<T>(GameObject go) where T : Component { return go.GetComponent<T>(); }

    /// <summary>The blueprint of the loops of the scene being built, for BeforeAwake to change.</summary>
    internal static LoopPackageBlueprint Blueprint;

    /// <summary>Run by the next BuildScene just before the GameSetupManager wakes, to change the scene's prefabs as a test needs.</summary>
    internal static Action<GameSetupManager> BeforeAwake;

    /// <summary>
    /// The game scene as its file and prefabs would hold it: camera, canvas, grid, audio and a
    /// GameSetupManager with every manager prefab, each tile type's prefab holding the tile class
    /// named after it. The level is generated from one group of nodes ("x,y" each). The run has
    /// loops areas of levelCount levels, and the given items (the first drops from item tiles).
    /// Awake builds the level.
    /// </summary>
    internal static GameSetupManager BuildScene(string groupNodes, int levelCount = 2, GameObject[] items = null, int loops = 1, params GameObject[] startItems)
    {
        // Null items become an empty array, so the item table and the registration loops below
        // need no null checks.
        items = items ?? new GameObject[0];
        GameObject camera = O("Main Camera", null, "Camera", "Toolbox.CameraFollow", "Prime31.SpriteLightKitImageEffect");
        camera.tag = "MainCamera";
        O("SpriteLightCamera", camera.transform, "Camera", "Prime31.SpriteLightKit");
        // Makes the event system, the grid with its GridInformation, and two tilemaps named
        // "Tilemap Ground" and "Tilemap Details".
        UI(null, "EventSystem:UnityEngine.EventSystems.EventSystem; Grid:UnityEngine.Grid,GridInformation; Tilemap {Ground,Details}:Tilemap");

        Audio();

        var canvas = O("Canvas", null, "RectTransform", "Canvas", "CanvasScaler").transform;
        canvas.gameObject.tag = "MainCanvas";
        // Brace groups expand to one object per name, for example ResourceWood through
        // ResourceKey, each with a CanvasGroup and a ResourceHUD. "Health_Equipped_Special/Icon"
        // is placed under the Health_Equipped_Special object that the brace entry made earlier,
        // because O reuses the parts of a path that already exist.
        UI(canvas, @"CanvasTileHUD; CanvasHUD:CanvasGroup; CanvasGameOver:CanvasGroup; CanvasCombat; CanvasExit/Content/ButtonNo:Button; CanvasBoss:CanvasGroup;
            CanvasEnding; CanvasError; CanvasIntroduction{Controls,Combat,Craft}:CanvasGroup,CanvasIntroduction;
            Resource{Wood,Stone,Copper,Iron,Leather,Tin,Coal,Steel,Bronze,Key}:CanvasGroup,ResourceHUD;
            Health_Equipped_{Body,Weapon,Shield,Special}:HealthBarPlayer; Health_Equipped_Special/Icon:Image; Health_Equipped_Special/Name:TextMeshProUGUI;
            Health_Equipped_Health:HealthBar; Health_Equipped_Health/HealthValue:TextMeshProUGUI; Pickaxe Group:PickaxeUI;
            HUDBottom; ResourceAnchor{Start,End}; Protection{Body,Weapon,Shield}; ProtectionIcon{Body,Weapon,Shield}:Image;
            EnemyName:TextMeshProUGUI; EnemyInfo; ContentGameOver; AnchorGameOver{Start,End};
            HealthbarEnemy:HealthBar; {EnemyHealthValue,EnemyDamageValue,BossDamageValue,CombatMarkerText}:TextMeshProUGUI; {EnemyIconDamage,BossIconDamage}:Image;
            ShieldAnchor{Weapon,Armor,Shield}; CombatMarker:CanvasGroup; MarkerPosition{Body,Weapon,Shield,Special};
            CanvasCraft:CanvasGroup; CanvasCraft/Main; AnchorCraft{Start,End}; CraftMarker; CraftButtons; CraftDisplay; CraftDisplayTrinket;
            CraftCostText{Wood,Stone,Copper,Iron,Leather,Tin,Coal,Steel,Bronze}:TextMeshProUGUI; CraftCostIcon{Wood,Stone,Copper,Iron,Leather,Tin,Coal,Steel,Bronze}:Image;
            {CraftTextDescription,CraftHealthCount,DisplayTrinketDescription,DisplayTrinketDescription2}:TextMeshProUGUI; {CraftImageItemIcon,DisplayTrinketImage}:Image;
            HealthbarCraft:HealthBar; ButtonsRow{0,1,2,3,4,5_Trinket}:GridLayoutGroup");
        // O filled each health bar's Icon, BackgroundMain and SubSection with plain child objects;
        // this gives them images and the bar ten segment images.
        foreach (HealthBar bar in canvas.GetComponentsInChildren<HealthBar>())
        {
            bar.Icon.AddComponent<UnityEngine.UI.Image>();
            O("Disabled", bar.Icon.transform, "Image");
            O("BackgroundImage", bar.BackgroundMain.transform, "Image");
            bar.SubSection.AddComponent<UnityEngine.UI.Image>();
            Set(bar, "segments", Enumerable.Range(0, 10).Select(i => O("Segment" + i, bar.transform, "Image").GetComponent<UnityEngine.UI.Image>()).ToArray());
        }
        UI(GameObject.Find("CombatMarker").transform, "Icon; Background");

        // Prefabs of the tiles, the ground and what the managers instantiate.
        var blueprint = P<BlueprintManager>();
        // Tile types whose class is not named Tile plus the type's name, mapped to the class they
        // use instead.
        var classes = new Dictionary<TileType, string> { { TileType.HiddenChest, "TileChest" }, { TileType.Repair, "TileThing" }, { TileType.WeaponSmith, "TileRepairStation" }, { TileType.TreeStump, "TileSpawn" } };
        // Only types with a mapped class or an existing Tile… class get a prefab; other types get
        // no prefab here.
        blueprint.NormalTiles = Enum.GetValues(typeof(TileType)).Cast<TileType>().Where(t => classes.ContainsKey(t) || T("Tile" + t) != null).Select(t =>
        {
            GameObject tile = P(t.ToString(), classes.TryGetValue(t, out string c) ? c : "Tile" + t);
            UI(tile.transform, "{Icon,Lock,IconChest}:SpriteRenderer");
            return new BlueprintManager.TilePrefabNormal { Type = t, Prefab = tile };
        }).ToArray();
        // Fails through First if the type got no prefab above.
        GameObject Of(TileType t) { return blueprint.NormalTiles.First(n => n.Type == t).Prefab; }
        Set(Of(TileType.HiddenChest).GetComponent<TileChest>(), "isHidden", true);
        S(Of(TileType.Exit).GetComponent<TileExit>(), "spritesHorizontal", new[] { new Sprite() }, "spritesVertical", new[] { new Sprite() });
        // The ground's prefab-named reference is set here because O never fills prefab fields; the
        // Sprite child is added separately.
        GameObject ground = P<Ground>("prefabBackgroundHider", P("BackgroundHider")).gameObject;
        O("Sprite", ground.transform, "SpriteRenderer");
        GameObject popup = P("Popup", "Popup");
        S(C<Popup>(popup), "front", O("front", popup.transform, "PopupFront").GetComponent<PopupFront>(), "frame", O("frame", popup.transform, "PopupFrame").GetComponent<PopupFrame>());
        O("frame/Background", popup.transform, "SpriteRenderer");
        GameObject text = P("Text", "RectTransform", "TextMeshProUGUI", "TextPlayerGather", "TextPlayerFeedback", "TextPlayerTrinket");
        GameObject icon = P("BackgroundIcon");
        UI(icon.transform, "Icon:SpriteRenderer,Wind; IconSecondary:SpriteRenderer; BackgroundIconSmall:SpriteRenderer,DistanceDarkness");
        S(icon.AddComponent<BackgroundIcon>(), "prefabBackgroundIconCollider", P("IconCollider", "BoxCollider2D", "BackgroundColoring", "BackgroundIconCollider"));
        Set(icon.GetComponentInChildren<DistanceDarkness>(true), "backgroundIconObject", C<BackgroundIcon>(icon));
        S(icon.AddComponent<IconPickerBig>(), "child1", icon.transform.Find("Icon").gameObject, "Styles", new[] { new IconPickerBig.Style { Chance = 1, Sprite = new Sprite(), SpriteFaded = new Sprite(), IsBig = true } });

        // The run's package: loops alike, whose blueprint reads level 0 of every table.
        var theme = P<ThemeSettings>();
        (theme.BackgroundMainObject, theme.BackgroundTileLight, theme.BackgroundTileDark, theme.BackgroundTileShadow) = (icon, ScriptableObject.CreateInstance<RuleTile>(), ScriptableObject.CreateInstance<RuleTile>(), ScriptableObject.CreateInstance<RuleTile>());
        theme.Effects.AddRange(new[] { ThemeSettings.ThemeEffects.GodRay, ThemeSettings.ThemeEffects.Fairies });
        var loop = P<LoopPackageBlueprintContainer>();
        loop.LoopPackageBlueprint.Theme = theme;
        Blueprint = loop.LoopPackageBlueprint;
        var package = P<GamePackageContainer>();
        package.tag = "GamePackageContainer";
        // The same loop object is repeated once per loop, so all loops share one theme and one
        // blueprint.
        Set(package.GamePackage.SessionPackage, "prefabLoops", Enumerable.Repeat(loop.gameObject, loops).ToArray());
        var table = P<LevelPackageTable>();
        // Every private array field of the table gets a one-element array whose element is newly
        // made, and any arrays inside that element start empty. Every table therefore has only row
        // 0, which Row reads.
        foreach (FieldInfo f in typeof(LevelPackageTable).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType.IsArray))
        {
            Array row = Array.CreateInstance(f.FieldType.GetElementType(), 1);
            row.SetValue(Activator.CreateInstance(f.FieldType.GetElementType()), 0);
            foreach (FieldInfo a in row.GetValue(0).GetType().GetFields().Where(a => a.FieldType.IsArray))
            {
                a.SetValue(row.GetValue(0), Array.CreateInstance(a.FieldType.GetElementType(), 0));
            }
            f.SetValue(table, row);
        }
        // Reads row 0 of the named table; the cast fails if the field's element type is not R.
        R Row<R>(string name) { return ((R[])Get(table, name))[0]; }
        Row<TableLoopLength>("TableLoopLength").Length = levelCount;
        // Both Min and Max are 1.
        Row<TableMinMax>("TableLevelSize").Size = new MinMax { Min = 1, Max = 1 };
        Row<TableBoss>("TableBoss").Boss = EnemyManager.EnemyType.None;
        Row<TableFloat>("TableEnemyHealthModifier").Value = 1;
        Row<TableLoot>("TableLoot").Loot = Enum.GetValues(typeof(Enums.Loot)).Cast<Enums.Loot>().ToArray();
        // Only the first item has chance 1; the others are registered with chance 0.
        Row<TableItems>("TableItems").TableItem = items.Select((item, i) => new TableItem { Prefab = item, Chance = i == 0 ? 1 : 0 }).ToArray();
        foreach (string name in new[] { "Berries", "Chest", "Repair", "Spawn", "Traps", "Places" })
        {
            // Each of the six TableCount rows is given a new MinMax in place of the element's
            // default.
            Row<TableMinMax>("TableCount" + name).Size = new MinMax();
        }
        var character = P<CharacterMeta>("prefabSkill", P<Skill_Base>(), "uniqueID", "hero",
            "playerSprites", Enum.GetValues(typeof(Player.EnumPose)).Cast<Player.EnumPose>().Select(p => new Player.PoseSprite { Name = p }).ToArray());

        // The level generator, with its group data.
        Resources.Register("Levels/groupSets", new TextAsset("<GroupContainer><Groups><GroupModel><Nodes>"
            + string.Concat(groupNodes.Split(' ').Select(n => "<NodeModel><Position><x>" + n.Split(',')[0] + "</x><y>" + n.Split(',')[1] + "</y></Position></NodeModel>"))
            + "</Nodes></GroupModel></Groups></GroupContainer>"));
        GameObject generator = P("LevelGenerator", "LevelGenerator.Generator", "ScenarioGenerator", "ScenarioManager", "GroupManager", "PlaceManager", "LevelGenerator.TileManager", "LevelExporter");
        S(C<Generator>(generator), "tileManager", C<TileManager>(generator), "levelExporter", C<LevelExporter>(generator), "scenarioManager", C<ScenarioManager>(generator),
            "scenarioGenerator", C<ScenarioGenerator>(generator), "placeManager", C<PlaceManager>(generator));
        S(C<ScenarioManager>(generator), "groupManager", C<GroupManager>(generator), "placeManager", C<PlaceManager>(generator));
        S(C<TileManager>(generator), "prefabBlueprintManager", blueprint.gameObject, "placeManager", C<PlaceManager>(generator), "resourceStates", new List<ResourceState> { new ResourceState() },
            "prefabGroupGenerator", P<GroupGenerator.GroupGenerator>("maxGroupSize", 20).gameObject);

        // The managers: each prefab holds the component its field is named after.
        var setup = new GameObject("GameSetupManager");
        setup.SetActive(false);
        var gsm = setup.AddComponent<GameSetupManager>();
        setup.AddComponent<ScreenShake>();
        // Every private field prefabX whose X names a type gets a prefab named X holding component
        // X, for example prefabEnemyManager; the next statement then replaces the fields that need
        // other contents.
        foreach (FieldInfo f in typeof(GameSetupManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.Name.StartsWith("prefab") && T(f.Name.Substring(6)) != null))
        {
            f.SetValue(gsm, P(f.Name.Substring(6), f.Name.Substring(6)));
        }
        S(gsm, "prefabLevelGenerator", generator, "prefabBlueprintManager", blueprint.gameObject, "prefabLevelPackageTable", table.gameObject, "prefabDebugGamePackageContainer", package.gameObject,
            "prefabDebugCharacter", character.gameObject, "prefabTrinketListDebug", P("TrinketList", "TrinketList"));
        // Same lookup as the static M, over this scene's setup object.
        M M<M>() where M : Component { return ((GameObject)Get(gsm, "prefab" + typeof(M).Name)).GetComponent<M>(); }
        S(M<LevelFactory>(), "tileSizePixels", new Vector2(16, 16), "prefabGround", ground);
        Type visuals = typeof(Player).GetNestedType("PlayerVisuals", BindingFlags.NonPublic);
        // The nested PlayerVisuals type is private, so it is made by reflection; each slot goes at
        // index (int)slot, which must lie within the array's three places.
        Array slots = Array.CreateInstance(visuals, 3);
        foreach (ItemType slot in new[] { ItemType.Body, ItemType.Weapon, ItemType.Shield })
        {
            slots.SetValue(S(Activator.CreateInstance(visuals), "Type", slot, "PoseAnchors", new List<Player.PoseAnchor>(),
                "SpriteRenderer", O(slot.ToString(), M<Player>().transform, "SpriteRenderer").GetComponent<SpriteRenderer>()), (int)slot);
        }
        // The default health of 10 holds unless a BeforeAwake change sets maxHealth, which happens
        // later and so takes precedence.
        S(M<Player>(), "maxHealth", 10, "startItems", startItems, "playerVisualsInspector", slots);
        S(M<CombatManager>(), "prefabEnemyShieldIcon", P("ShieldIcon", "Image", "EnemyArmorIcon"), "prefabItemNoArmor", P<Item>("type", ItemType.Body, "uniqueID", "NoArmor", "maxHealth", 1, "maxDamage", 1).gameObject)
            .gameObject.AddComponent<CombatSelectionMarkerHandler>();
        S(M<CanvasManager>(), "prefabTextPlayerGather", text, "prefabTextPlayerCombat", text, "prefabTextPlayerDamage", text,
            "prefabTextPlayerFeedback", text, "prefabTextPlayerTrinket", text, "canvasManagerCraft", M<CanvasManager>().gameObject.AddComponent<CanvasManagerCraft>());
        foreach (string f in new[] { "SimpleMessage", "SimpleTrade", "SimpleTradeTwoIcons", "SimpleMessageTwoTexts", "SimpleTradeCost", "BuyTrinket", "EquipItem" })
        {
            Set(M<PopupManager>(), "prefab" + f, popup);
        }
        S(M<FadeManager>(), "prefabFadeCanvas", P("FadeCanvas", "RectTransform", "CanvasGroup"), "fadeTime", 0.5f);
        S(M<TickManager>(), "tickSpeed", 1f);
        // The exclamation sprite is named "!", the name tests read from a ground's mark.
        S(M<DiscoveryManager>(), "prefabQuestionMark", S(P("Mark", "SpriteRenderer", "Mark").GetComponent<Mark>(), "spriteExclamationMark", new Sprite { name = "!" }).gameObject);
        S(M<MushroomManager>(), "prefabMushroom", P("Mushroom", "Mushroom"));
        S(M<CraftingManager>(), "prefabSaveStateCraft", P("SaveStateCraft", "SaveStateCraft"));
        S(M<BackgroundManager>(), "frameTilesHorizontal", 3, "frameTilesVertical", 2, "prefabTile", P<TileBackground>("prefabBackgroundHiderWater", P("Hider")).gameObject,
            "groundWater", ScriptableObject.CreateInstance<UnityEngine.Tilemaps.Tile>(), "groundWater2", ScriptableObject.CreateInstance<UnityEngine.Tilemaps.Tile>());
        S(M<LightManager>(), "prefabSunray", P("Sunray", "SpriteRenderer", "LightSunray"), "prefabParticles", P("Particles"), "countSunray", 3, "sunrayMinDistance", 1f);
        // Items are registered as "Items/0", "Items/1" and so on, matching their order in
        // TableItems.
        for (int i = 0; i < items.Length; i++)
        {
            Resources.Register("Items/" + i, items[i]);
        }
        BeforeAwake?.Invoke(gsm);
        // Cleared so that changes registered for this scene are not run again for the next one.
        BeforeAwake = null;
        // Activation runs Awake, which builds the level while the registered resources are still
        // available.
        setup.SetActive(true);
        foreach (string path in items.Select((_, i) => "Items/" + i).Append("Levels/groupSets"))
        {
            // The item and group resources are removed after Awake, so they cannot carry over into
            // the next scene.
            Resources.Unregister(path);
        }
        return gsm;
    }

    /// <summary>A group of nodes filling a rectangle.</summary>
    internal static string Nodes(int width, int height)
    {
        // Node i sits at (i % width, i / width): Nodes(3, 2) gives "0,0 1,0 2,0 0,1 1,1 2,1".
        return string.Join(" ", Enumerable.Range(0, width * height).Select(i => i % width + "," + i / width));
    }

    /// <summary>BuildScene's level, played once its fade-in has ended.</summary>
    internal static GameSetupManager Play(string groupNodes = Group, int levelCount = 2, GameObject[] items = null, params GameObject[] startItems)
    {
        GameSetupManager gsm = BuildScene(groupNodes, levelCount, items, 1, startItems);
        // The result of RunUntil is ignored, so Play returns after the limit even if the game
        // still reports game over.
        Engine.RunUntil(() => !GameManager.GameOver, 20);
        return gsm;
    }

    /// <summary>The component of a GameSetupManager's manager prefab, as a test changes it before Awake.</summary>
    internal static M M<M>(GameSetupManager gsm) where M : Component
    {
        return ((GameObject)Get(gsm, "prefab" + typeof(M).Name)).GetComponent<M>();
    }

    /// <summary>The first row of a level table of the scene.</summary>
    internal static R Row<R>(GameSetupManager gsm, string table)
    {
        return ((R[])Get(M<LevelPackageTable>(gsm), table))[0];
    }

    /// <summary>An enemy prefab of classes ("A,B"), its fields set from name and value pairs, which the next scene's enemy manager knows and its loop allows.</summary>
    internal static Enemy Foe(EnemyManager.EnemyType type, string variant, params object[] fields)
    {
        // The prefab is named after the enemy type and holds each class listed in variant;
        // enemyName is put before the caller's pairs.
        Enemy enemy = S(P(type.ToString(), variant.Split(',')).GetComponent<Enemy>(), new object[] { "enemyName", type.ToString() }.Concat(fields).ToArray());
        BeforeAwake += gsm =>
        {
            EnemyManager manager = M<EnemyManager>(gsm);
            // Falls back to an empty array when the manager's list is still null, so the first Foe
            // can append.
            var known = (EnemyManager.EnemyContainer[])Get(manager, "enemyContainer") ?? new EnemyManager.EnemyContainer[0];
            Set(manager, "enemyContainer", known.Append(new EnemyManager.EnemyContainer { Type = type, Prefab = enemy.gameObject }).ToArray());
            // Adding the type to TableEnemies is what lets SpawnEnemy produce it; types never
            // passed to Foe give null.
            Row<TableEnemies>(gsm, "TableEnemies").Types = Row<TableEnemies>(gsm, "TableEnemies").Types.Append(type).ToArray();
        };
        return enemy;
    }

    /// <summary>For BeforeAwake: the boss canvas's cinema panels, as the scene holds them.</summary>
    internal static CanvasBoss BossCanvas()
    {
        // GameObject.Find needs the canvas that BuildScene has already made, so this belongs
        // inside BeforeAwake.
        Transform canvas = GameObject.Find("CanvasBoss").transform;
        CanvasBoss cinema = canvas.gameObject.AddComponent<CanvasBoss>();
        foreach (string f in "panelTop panelBottom anchorCinemaTopStart anchorCinemaTopEnd anchorCinemaBottomStart anchorCinemaBottomEnd panelHealth anchorHealthStart anchorHealthEnd".Split(' '))
        {
            // The canvas's RectTransform makes O give each panel a RectTransform, which
            // GetComponent then returns.
            Set(cinema, f, O(f, canvas).GetComponent<RectTransform>());
        }
        return Set(cinema, "objectBorders", O("Borders", canvas));
    }

    /// <summary>Runs frames of 0.1 s for the given time.</summary>
    internal static void Run(float seconds)
    {
        // Time is summed in steps of 0.1 s, so each second asked for is roughly ten frames.
        for (float t = 0; t < seconds; t += 0.1f)
        {
            Engine.Frame(0.1f);
        }
    }

    /// <summary>Presses an action of the player's controller for one frame, then lets a frame pass.</summary>
    internal static void Tap(string action)
    {
        Rewired.Player input = Rewired.ReInput.players.GetPlayer("Player");
        input.PressButton(action);
        input.ReleaseButton(action);
        Engine.Frame(0.1f);
        // The press and release come before any frame; the two frames that follow let the game
        // read the action and act on it.
        Engine.Frame(0.1f);
    }

    /// <summary>
    /// The key names paired with their unit moves; their order decides which neighbour the search
    /// visits first.
    /// </summary>
    static readonly (string, Tile.Position)[] steps = { ("Left", new Tile.Position(-1, 0)), ("Right", new Tile.Position(1, 0)), ("Down", new Tile.Position(0, -1)), ("Up", new Tile.Position(0, 1)) };

    /// <summary>The ground reachable from start, nearest first, each with the position it is reached from.</summary>
    static Dictionary<Tile.Position, Tile.Position> Reach(GameSetupManager gsm, Tile.Position start)
    {
        // Breadth-first search: each position is recorded with the neighbour it was first reached
        // from, and a neighbour counts only if it has ground.
        var from = new Dictionary<Tile.Position, Tile.Position> { [start] = start };
        var queue = new Queue<Tile.Position>(from.Keys);
        while (queue.Count > 0)
        {
            Tile.Position p = queue.Dequeue();
            foreach (Tile.Position next in steps.Select(s => p + s.Item2).Where(n => gsm.LevelManager.GetGroundObject(n) != null && !from.ContainsKey(n)))
            {
                from[next] = p;
                queue.Enqueue(next);
            }
        }
        return from;
    }

    /// <summary>Walks the player over the level's ground to a tile, one direction key at a time.</summary>
    internal static void Walk(GameSetupManager gsm, Tile.Position to)
    {
        // The search starts at the destination, so from[p] is the next step from p toward it; each
        // tap presses the key that leads there.
        Dictionary<Tile.Position, Tile.Position> from = Reach(gsm, to);
        while (!(gsm.Player.Position == to))
        {
            // Fails with a missing key if the player's ground cannot be reached from the
            // destination.
            Tap(steps.First(s => from[gsm.Player.Position] == gsm.Player.Position + s.Item2).Item1);
        }
    }

    /// <summary>Turns the empty tiles nearest the player into tiles of the given types, as the game's ReplaceTile does.</summary>
    internal static Tile[] Place(GameSetupManager gsm, params TileType[] types)
    {
        // Empty tiles in search order from the player, the player's own tile included if it is
        // empty; asking for more types than there are empty tiles runs past the array.
        Tile[] empty = Reach(gsm, gsm.Player.Position).Keys.Select(p => gsm.LevelManager.GetGroundObject(p).GetComponent<Ground>().Tile).Where(t => t.TileType == TileType.Empty).ToArray();
        return types.Select((t, i) => empty[i].ReplaceTile(t, false)).ToArray();
    }

    /// <summary>Sets fields of a tile type's prefab as the inspector would, before its tiles are made.</summary>
    internal static void Configure(GameSetupManager gsm, TileType type, params object[] fields)
    {
        // Later tiles of this type copy the changed prefab; tiles that already exist keep their
        // values.
        S(gsm.BlueprintManager.GetPrefabForType(type).GetComponent<Tile>(), fields);
    }

    internal static Tile FindTile(GameSetupManager gsm, TileType type)
    {
        // Returns the first tile of that type in LevelGround's order and fails if the level has
        // none.
        return gsm.LevelFactory.LevelGround.Select(g => g.Tile).First(t => t.TileType == type);
    }
}
