using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : GameTest
{
    /// <summary>
    /// One level made in code the way GameSetupManager.Awake makes it: its managers, the canvas
    /// objects CanvasManager and CombatManager find by name, the audio singleton, and a level of
    /// ground tiles read from a map ('P' start, '.' empty, 'A' arrow trap, 'B' bear trap) with the
    /// player on the start. Prefabs sit under an inactive holder, as assets never wake.
    /// </summary>
    internal sealed class World
    {
        public readonly Transform Prefabs;
        public readonly GameSetupManager Gsm;
        public readonly GamePackage Package = new GamePackage();
        public readonly List<GameObject> StartItems = new List<GameObject>();
        public readonly List<EnemyManager.EnemyContainer> EnemyTypes = new List<EnemyManager.EnemyContainer>();
        public Player Player;
        public CombatManager Combat;
        public EnemyManager Enemies;
        public CanvasManager Canvas;
        public LevelManager Level;
        public LevelFactory Factory;
        public Transform Root;
        public int PlayerHealth = 10;
        public Rewired.Player Input => Rewired.ReInput.players.GetPlayer("Player");

        public World()
        {
            GameManager.GameOver = GameManager.GamePaused = false;
            GameManager.PlayerControlsEnabled = true;
            CombatManager.PlayerCombat = null;
            Prefabs = new GameObject("Prefabs").transform;
            Prefabs.gameObject.SetActive(false);
            GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(Toolbox.CameraFollow));
            camera.tag = "MainCamera";
            new GameObject("SpriteLightCamera", typeof(Camera)).transform.SetParent(camera.transform);
            GameObject game = new GameObject("GameSetupManager");
            game.SetActive(false);
            Gsm = game.AddComponent<GameSetupManager>();
            game.AddComponent<ScreenShake>();
            MakeAudio();
            Root = MakeCanvas();
            LoopPackage loop = Package.LoopPackage;
            loop.AreaNumber = 1;
            loop.EnemyHealthModifier = 1f;
            loop.AllowedEnemies = new List<EnemyManager.EnemyType>();
            loop.AllowedLoot = new List<Enums.Loot>();
            loop.AllowedThings = new List<Thing.ThingType>();
            loop.ItemDrops = new List<TableItem>();
            Package.TrinketPackage = new TrinketPackage { AvailableTrinkets = new List<TrinketMeta>() };
            Package.CharacterPackage = new CharacterPackage();
            Package.DifficultyPackage = DifficultyPackage.GetDifficultyNormal();
        }

        static GameObject New(string name, Transform parent, params Type[] types)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent);
            foreach (Type t in types)
            {
                go.AddComponent(t);
            }
            return go;
        }

        public GameObject Prefab(string name, params Type[] types) { return New(name, Prefabs, types); }

        static T Text<T>(string name, Transform parent) where T : Component { return New(name, parent, typeof(T)).GetComponent<T>(); }

        void MakeAudio()
        {
            GameObject audio = new GameObject("Audio");
            audio.SetActive(false);
            AudioContainer container = audio.AddComponent<AudioContainer>();
            container.SoundEffects = Enum.GetValues(typeof(SoundType)).Cast<SoundType>().Distinct().Select(s => new AudioContainer.SoundEffect { SoundType = s }).ToArray();
            audio.AddComponent<AudioSource>();
            audio.AddComponent<AudioSource>();
            AudioPlayer player = audio.AddComponent<AudioPlayer>();
            player.audioContainer = container;
            AudioManager manager = audio.AddComponent<AudioManager>();
            Set(manager, "AudioPlayer", player);
            Set(manager, "MusicPlayer", audio.AddComponent<MusicPlayer>());
            audio.SetActive(true);
        }

        Transform MakeCanvas()
        {
            Transform root = New("Canvas", null, typeof(Canvas)).transform;
            ((RectTransform)root).sizeDelta = new Vector2(800, 600);
            foreach (string name in new[] { "CanvasTileHUD", "CanvasExit", "CanvasEnding", "CanvasError", "HUDBottom", "ResourceAnchorStart", "ResourceAnchorEnd", "ProtectionBody", "ProtectionWeapon", "ProtectionShield", "EnemyInfo", "ContentGameOver", "AnchorGameOverStart", "AnchorGameOverEnd", "ShieldAnchorWeapon", "ShieldAnchorArmor", "ShieldAnchorShield", "MarkerPositionBody", "MarkerPositionWeapon", "MarkerPositionShield", "MarkerPositionSpecial", "AnchorCraftStart", "AnchorCraftEnd", "CraftMarker" })
            {
                New(name, root);
            }
            foreach (string name in new[] { "CanvasHUD", "CanvasGameOver", "CanvasCombat" })
            {
                New(name, root, typeof(CanvasGroup));
            }
            New("Main", New("CanvasCraft", root, typeof(CanvasGroup)).transform);
            foreach (string name in new[] { "ProtectionIconBody", "ProtectionIconWeapon", "ProtectionIconShield", "EnemyIconDamage", "BossIconDamage" })
            {
                New(name, root, typeof(Image));
            }
            foreach (string name in new[] { "EnemyName", "EnemyHealthValue", "EnemyDamageValue", "BossDamageValue", "CombatMarkerText" })
            {
                New(name, root, typeof(TextMeshProUGUI));
            }
            GameObject marker = New("CombatMarker", root, typeof(CanvasGroup));
            New("Icon", marker.transform);
            New("Background", marker.transform);
            CanvasBoss boss = New("CanvasBoss", root, typeof(CanvasGroup), typeof(CanvasBoss)).GetComponent<CanvasBoss>();
            Set(boss, "panelHealth", New("PanelHealth", boss.transform).transform);
            foreach (string name in new[] { "Controls", "Combat", "Craft" })
            {
                CanvasIntroduction intro = New("CanvasIntroduction" + name, root, typeof(CanvasGroup), typeof(CanvasIntroduction)).GetComponent<CanvasIntroduction>();
                foreach (string field in new[] { "panelRect", "inPosition", "outPosition" })
                {
                    Set(intro, field, New(field, intro.transform).transform);
                }
            }
            foreach (string name in new[] { "Wood", "Stone", "Copper", "Iron", "Leather", "Tin", "Coal", "Steel", "Bronze", "Key" })
            {
                ResourceHUD hud = New("Resource" + name, root, typeof(CanvasGroup), typeof(ResourceHUD)).GetComponent<ResourceHUD>();
                Set(hud, "valuePro", Text<TextMeshProUGUI>("Value", hud.transform));
                Set(hud, "icon", Text<Image>("Icon", hud.transform));
            }
            foreach (string name in new[] { "Body", "Weapon", "Shield", "Special" })
            {
                Bar("Health_Equipped_" + name, root, typeof(HealthBarPlayer));
            }
            Text<TextMeshProUGUI>("HealthValue", Bar("Health_Equipped_Health", root, typeof(HealthBar)).transform);
            Bar("HealthbarEnemy", root, typeof(HealthBar));
            PickaxeUI pickaxe = New("Pickaxe Group", root, typeof(PickaxeUI)).GetComponent<PickaxeUI>();
            Set(pickaxe, "icon", Text<Image>("Icon", pickaxe.transform));
            Set(pickaxe, "healthFill", Text<Image>("Fill", pickaxe.transform));
            Text<TextMeshProUGUI>("Name", GameObject.Find("Health_Equipped_Special").transform);
            CanvasWorldspace world = New("CanvasWorldspace", null, typeof(CanvasWorldspace)).GetComponent<CanvasWorldspace>();
            GameObject equipBar = Bar("EquipPopupBar", New("Group", world.transform, typeof(CanvasGroup)).transform, typeof(HealthBar)).gameObject;
            equipBar.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            Set(world, "equipPopupWorldspace", equipBar);
            Set(world, "equipPopupWorldspaceAnchor", New("Anchor", world.transform));
            return root;
        }

        /// <summary>A bar with ten segments, its icon (with the "Disabled" child), damage, block and info panel.</summary>
        public static HealthBar Bar(string name, Transform parent, Type type)
        {
            HealthBar bar = (HealthBar)New(name, parent, type).GetComponent(type);
            Transform t = bar.transform;
            Set(bar, "segments", Enumerable.Range(0, 10).Select(i => Text<Image>("Segment" + i, t)).ToArray());
            Set(bar, "bar", New("Bar", t));
            Set(bar, "border", Text<Image>("Border", t));
            GameObject background = New("BackgroundMain", t);
            New("BackgroundImage", background.transform, typeof(Image));
            Set(bar, "backgroundMain", background);
            Set(bar, "subSection", New("SubSection", t, typeof(Image)));
            GameObject icon = New("Icon", t, typeof(Image));
            New("Disabled", icon.transform, typeof(Image));
            Set(bar, "icon", icon);
            Set(bar, "damageObject", New("Damage", t));
            Set(bar, "blockObject", New("Block", t));
            Set(bar, "damageText", Text<TextMeshProUGUI>("DamageText", t));
            Set(bar, "blockText", Text<TextMeshProUGUI>("BlockText", t));
            Set(bar, "damageModifierText", Text<TextMeshProUGUI>("ModifierText", t));
            if (bar is HealthBarPlayer)
            {
                Set(bar, "infoPanel", New("InfoPanel", t));
                Set(bar, "infoName", Text<TextMeshProUGUI>("InfoName", t));
                Set(bar, "infoHealth", Text<TextMeshProUGUI>("InfoHealth", t));
            }
            return bar;
        }

        public GameObject ItemPrefab(ItemType type, int health, int damage, int step = 0, int block = 0, string id = null)
        {
            Item item = Prefab(type + "Item", typeof(Item)).GetComponent<Item>();
            Set(item, "type", type);
            Set(item, "itemName", type + " item");
            Set(item, "uniqueID", id ?? type.ToString());
            Set(item, "maxHealth", health);
            Set(item, "maxDamage", damage);
            Set(item, "reductionStep", step);
            Set(item, "block", block);
            return item.gameObject;
        }

        /// <summary>An enemy prefab of the given variant registered with the enemy manager under its type.</summary>
        public GameObject EnemyPrefab<T>(EnemyManager.EnemyType type, int health, int damage, int ticksToMove = 1, params LootManager.LootReward[] loot) where T : Enemy
        {
            return EnemyPrefab(typeof(T), type, health, damage, ticksToMove, loot);
        }

        public GameObject EnemyPrefab(Type variant, EnemyManager.EnemyType type, int health, int damage, int ticksToMove = 1, params LootManager.LootReward[] loot)
        {
            GameObject go = Prefab(type.ToString(), typeof(SpriteRenderer), variant);
            Enemy enemy = (Enemy)go.GetComponent(variant);
            Set(enemy, "sprite", go.GetComponent<SpriteRenderer>());
            Set(enemy, "enemyName", type.ToString());
            Set(enemy, "maxHealth", health);
            Set(enemy, "minDamage", damage);
            Set(enemy, "maxDamage", damage);
            Set(enemy, "ticksToMove", ticksToMove);
            Set(enemy, "availableLoot", loot);
            EnemyTypes.Add(new EnemyManager.EnemyContainer { Prefab = go, Type = type });
            Package.LoopPackage.AllowedEnemies.Add(type);
            return go;
        }

        /// <summary>A premade pop-up: a frame with its "Background" and a front of the given type with its children.</summary>
        GameObject PopupPrefab(Type front, params string[] children)
        {
            Popup popup = Prefab(front.Name, typeof(Popup)).GetComponent<Popup>();
            GameObject frontObject = New("Front", popup.transform, front);
            foreach (string child in children)
            {
                New(child, frontObject.transform, child.StartsWith("Image") ? typeof(SpriteRenderer) : child.StartsWith("Text") ? typeof(TextMeshPro) : typeof(RectTransform));
            }
            GameObject frame = New("Frame", popup.transform, typeof(PopupFrame));
            New("Background", frame.transform, typeof(SpriteRenderer));
            Set(popup, "front", frontObject.GetComponent(front));
            Set(popup, "frame", frame.GetComponent<PopupFrame>());
            return popup.gameObject;
        }

        GameObject TilePrefab(Type type)
        {
            GameObject go = Prefab(type.Name, type);
            New("Icon", go.transform, typeof(SpriteRenderer));
            return go;
        }

        T Manager<T>(string field) where T : Component
        {
            T manager = new GameObject(typeof(T).Name).AddComponent<T>();
            Set(Gsm, field, manager);
            return manager;
        }

        /// <summary>Sets up the managers in GameSetupManager.Awake's order for the given map, skill and trinket.</summary>
        public World Start(string[] map, Type skill = null, Type trinket = null, GameSaveManager.GameSave save = null)
        {
            GameObject theme = new GameObject("Theme", typeof(ThemeSettings), typeof(LoopPackageBlueprintContainer));
            theme.GetComponent<LoopPackageBlueprintContainer>().LoopPackageBlueprint = new LoopPackageBlueprint { Theme = theme.GetComponent<ThemeSettings>() };
            Set(Package.SessionPackage, "currentLoop", theme.GetComponent<LoopPackageBlueprintContainer>());
            GameObject character = new GameObject("Character");
            character.SetActive(false);
            CharacterMeta meta = character.AddComponent<CharacterMeta>();
            Set(meta, "prefabSkill", Prefab("Skill", skill ?? typeof(Skill_Base)).GetComponent<Skill_Base>());
            Set(meta, "playerSprites", Enum.GetValues(typeof(Player.EnumPose)).Cast<Player.EnumPose>().Select(p => new Player.PoseSprite { Name = p, ShowItemWeapon = true, ShowItemShield = true }).ToArray());
            character.SetActive(true);
            Package.CharacterPackage.SetActiveCharacter(meta);
            if (trinket != null)
            {
                Package.TrinketPackage.SetActiveTrinket(new GameObject("Trinket", typeof(TrinketMeta), trinket).GetComponent<TrinketMeta>());
            }
            GamePackageContainer container = new GameObject("GamePackageContainer").AddComponent<GamePackageContainer>();
            container.GamePackage = Package;
            Set(Gsm, "gamePackageContainer", container);
            Set(Gsm, "customEventsData", new CustomEventsData(Gsm));

            GameObject ground = Prefab("Ground", typeof(Ground));
            New("Sprite", ground.transform, typeof(SpriteRenderer));
            Set(ground.GetComponent<Ground>(), "prefabBackgroundHider", Prefab("Hider"));
            GameObject arrow = Prefab("Arrow", typeof(SpriteRenderer), typeof(TrapArrow));
            Set(arrow.GetComponent<TrapArrow>(), "sprite", arrow.GetComponent<SpriteRenderer>());
            GameObject trapArrow = TilePrefab(typeof(TileTrapArrow));
            Set(trapArrow.GetComponent<TileTrapArrow>(), "prefabArrow", arrow);
            GameObject trapBear = TilePrefab(typeof(TileTrapBear));
            Set(trapBear.GetComponent<TileTrapBear>(), "trapTimer", 0.5f);
            GameObject spawn = TilePrefab(typeof(TileSpawn));
            Set(spawn.GetComponent<TileSpawn>(), "tickSpawnTime", 1);
            Set(spawn.GetComponent<TileSpawn>(), "maxEnemies", 1);
            GameObject chest = TilePrefab(typeof(TileItem));
            New("IconChest", chest.transform, typeof(SpriteRenderer));
            GameObject blueprints = new GameObject("BlueprintManager");
            blueprints.SetActive(false);
            BlueprintManager blueprint = blueprints.AddComponent<BlueprintManager>();
            blueprint.NormalTiles = new[]
            {
                new BlueprintManager.TilePrefabNormal { Type = BlueprintManager.TileType.Empty, Prefab = TilePrefab(typeof(Tile)) },
                new BlueprintManager.TilePrefabNormal { Type = BlueprintManager.TileType.TrapArrow, Prefab = trapArrow },
                new BlueprintManager.TilePrefabNormal { Type = BlueprintManager.TileType.TrapBear, Prefab = trapBear },
                new BlueprintManager.TilePrefabNormal { Type = BlueprintManager.TileType.TreeStump, Prefab = spawn },
                new BlueprintManager.TilePrefabNormal { Type = BlueprintManager.TileType.Item, Prefab = chest },
            };
            blueprints.SetActive(true);
            Set(Gsm, "blueprintManager", blueprint);

            Player = Instantiate(PlayerPrefab()).GetComponent<Player>();
            Set(Gsm, "player", Player);
            Factory = Manager<LevelFactory>("levelFactory");
            Set(Factory, "tileSizePixels", new Vector2(16, 16));
            Set(Factory, "prefabGround", ground);
            Combat = Manager<CombatManager>("combatManager");
            Combat.gameObject.AddComponent<CombatSelectionMarkerHandler>();
            GameObject shieldIcon = Prefab("ShieldIcon", typeof(Image), typeof(EnemyArmorIcon));
            Set(Combat, "prefabEnemyShieldIcon", shieldIcon);
            Set(Combat, "prefabItemNoArmor", ItemPrefab(ItemType.Body, 1, 1, id: "NoArmor"));
            TickManager ticks = new GameObject("TickManager").AddComponent<TickManager>();
            Set(ticks, "tickSpeed", 1f);
            Level = Manager<LevelManager>("levelManager");
            Enemies = Manager<EnemyManager>("enemyManager");
            Set(Enemies, "enemyContainer", EnemyTypes.ToArray());
            Set(Enemies, "buff_mushroom", Prefab("Buff"));
            Canvas = Manager<CanvasManager>("canvasManager");
            Set(Canvas, "canvasManagerCraft", new GameObject("CanvasManagerCraft").AddComponent<CanvasManagerCraft>());
            foreach (string field in new[] { "prefabTextPlayerGather", "prefabTextPlayerCombat" })
            {
                Set(Canvas, field, Prefab(field, typeof(TextMeshProUGUI), typeof(TextPlayerGather)));
            }
            Set(Canvas, "prefabTextPlayerFeedback", Prefab("Feedback", typeof(TextMeshProUGUI), typeof(TextPlayerFeedback)));
            Set(Canvas, "prefabTextPlayerTrinket", Prefab("Trinket", typeof(TextPlayerTrinket)));
            ItemManager items = Manager<ItemManager>("itemManager");
            TrinketDropList drops = Manager<TrinketDropList>("trinketDropList");
            DisplayManager display = Manager<DisplayManager>("displayManager");
            PickaxeManager pickaxes = Manager<PickaxeManager>("pickaxeManager");
            TrinketManager trinkets = Manager<TrinketManager>("trinketManager");
            LootManager loot = Manager<LootManager>("lootManager");
            Manager<BossManager>("bossManager");
            Manager<GroundManager>("groundManager");
            DiscoveryManager discovery = Manager<DiscoveryManager>("discoveryManager");
            Set(discovery, "spawnContainer", new[] { new DiscoveryManager.EnemySpawnContainer { Type = EnemyManager.EnemyType.Boar, Chance = 1 } });
            Mark mark = Prefab("Mark", typeof(SpriteRenderer), typeof(Mark)).GetComponent<Mark>();
            Set(mark, "spriteExclamationMark", new Sprite { name = "!" });
            Set(discovery, "prefabQuestionMark", mark.gameObject);
            PopupManager popups = Manager<PopupManager>("popupManager");
            Set(popups, "prefabSimpleMessage", PopupPrefab(typeof(Popup_Text), "Text"));
            Set(popups, "prefabEquipItem", PopupPrefab(typeof(Popup_Weapon), "TextName", "TextDamage", "TextHealthMax", "TextDamageMax", "TextBlock", "ImageIcon", "ImageBlock", "AnchorHealthBar"));
            GameManager gameManager = Manager<GameManager>("gameManager");
            Set(Gsm, "levelIndex", 1);

            drops.Setup(Gsm);
            display.Setup(Gsm, null);
            ticks.Setup();
            Canvas.Setup(Gsm);
            items.Setup(Gsm);
            pickaxes.Setup(Gsm);
            discovery.Setup(Gsm, null);
            Level.SetupEarly();
            Factory.Setup(Gsm);
            Factory.CreateLevel(Model(map));
            Level.Setup(Gsm, Factory.Level);
            Combat.Setup(Gsm, Player);
            trinkets.Setup(Gsm);
            Player.Setup(Gsm, Factory.PlayerStartPosition, save);
            Enemies.Setup(Gsm);
            gameManager.Setup(Gsm);
            loot.Setup(Gsm);
            Camera.main.GetComponent<Toolbox.CameraFollow>().Setup(Player.transform);
            Canvas.LateSetup();
            return this;
        }

        static LevelModel Model(string[] map)
        {
            LevelModel model = new LevelModel { ArrayX = map[0].Length, ArrayY = map.Length };
            for (int row = 0; row < map.Length; row++)
            {
                for (int x = 0; x < map[row].Length; x++)
                {
                    BlueprintManager.TileType type = map[row][x] switch
                    {
                        'P' => BlueprintManager.TileType.PlayerStart,
                        '.' => BlueprintManager.TileType.Empty,
                        'A' => BlueprintManager.TileType.TrapArrow,
                        'B' => BlueprintManager.TileType.TrapBear,
                        'S' => BlueprintManager.TileType.TreeStump,
                        'I' => BlueprintManager.TileType.Item,
                        _ => BlueprintManager.TileType.Void,
                    };
                    model.Tiles.Add(new TileModel { Type = type, X = x, Y = map.Length - 1 - row });
                }
            }
            return model;
        }

        GameObject PlayerPrefab()
        {
            GameObject go = Prefab("Player", typeof(SpriteRenderer), typeof(Player));
            Player player = go.GetComponent<Player>();
            Set(player, "sprite", go.GetComponent<SpriteRenderer>());
            Set(player, "maxHealth", PlayerHealth);
            Set(player, "startItems", StartItems.ToArray());
            GameObject visuals = New("Visuals", go.transform);
            Set(player, "visualsObject", visuals);
            Type visualType = typeof(Player).GetNestedType("PlayerVisuals", System.Reflection.BindingFlags.NonPublic);
            Array array = Array.CreateInstance(visualType, 3);
            foreach (ItemType type in new[] { ItemType.Body, ItemType.Weapon, ItemType.Shield })
            {
                object entry = Activator.CreateInstance(visualType);
                visualType.GetField("Type").SetValue(entry, type);
                visualType.GetField("SpriteRenderer").SetValue(entry, New(type.ToString(), visuals.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
                visualType.GetField("PoseAnchors").SetValue(entry, new List<Player.PoseAnchor>());
                array.SetValue(entry, (int)type);
            }
            Set(player, "playerVisualsInspector", array);
            return go;
        }

        /// <summary>The ground at a map position.</summary>
        public Ground At(int x, int y) { return Level.GetGroundObject(new Tile.Position(x, y)).GetComponent<Ground>(); }

        /// <summary>Puts the player on another ground the way Player.Move does, without the reveal of GroundManager (job 10).</summary>
        public void Step(int x, int y)
        {
            typeof(Entity).GetMethod("MoveToGroundPosition", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Player, new object[] { At(x, y).gameObject, true });
            Set(Player, "hasMoved", true);
        }

        /// <summary>Presses an action through the input stand-in for one frame.</summary>
        public void Tap(string action)
        {
            Input.PressButton(action);
            Engine.Frame(0.1f);
            Input.ReleaseButton(action);
        }

        static void Set(object target, string field, object value) { GameTest.Set(target, field, value); }

        static GameObject Instantiate(GameObject prefab) { return UnityEngine.Object.Instantiate(prefab); }
    }

    /// <summary>Runs frames of 0.1 s for the given time.</summary>
    internal static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            Engine.Frame(0.1f);
        }
    }

    /// <summary>A level with the player and one enemy of its own ground, in combat after the first tick.</summary>
    static (World, Enemy) Fight(int enemyHealth, int enemyDamage, Type skill = null, Type trinket = null, int shields = 0, params (ItemType type, int health, int damage, int block)[] items)
    {
        World w = new World();
        w.StartItems.AddRange(items.Select(i => w.ItemPrefab(i.type, i.health, i.damage, block: i.block)));
        GameObject prefab = w.EnemyPrefab<EnemyStatic>(EnemyManager.EnemyType.Static, enemyHealth, enemyDamage);
        if (shields > 0)
        {
            Set(prefab.AddComponent<Defence_Basic>(), "shieldCount", shields);
        }
        w.Start(new[] { "P.." }, skill, trinket);
        Enemy enemy = w.Enemies.SpawnEnemy(new Tile.Position(0, 0), EnemyManager.EnemyType.Static).GetComponent<Enemy>();
        Assert.True(Engine.RunUntil(() => w.Player.InCombat, 20));
        Run(0.6f);
        return (w, enemy);
    }

    /// <summary>Moves the combat marker to a slot (0 body, 1 weapon, 2 shield, 3 skill) and plays the turn.</summary>
    static void Turn(World w, int slot)
    {
        while (w.Combat.GetComponent<CombatSelectionMarkerHandler>().MarkerIndex != slot)
        {
            w.Tap("Down");
        }
        w.Tap("Activate");
        Engine.RunUntil(() => !(bool)Get(w.Combat, "playingCombatTurn"), 40);
    }

    [Fact]
    public void WeaponTurnsWearTheWeaponHurtBothSidesAndTheWinEndsCombat()
    {
        // The enemy has 7 health and hits for 3 + area 1; the weapon hits for 4 and blocks 1.
        (World w, Enemy enemy) = Fight(7, 3, items: (ItemType.Weapon, 6, 4, 1));
        Assert.Equal("7/7", GameObject.Find("EnemyHealthValue").GetComponent<TextMeshProUGUI>().text);
        // Without body armour the player fights in temporary armour, the "PUNCH" slot.
        Assert.True(w.Player.HasTempArmor);
        Assert.Equal("PUNCH", GameObject.Find("CombatMarkerText").GetComponent<TextMeshProUGUI>().text);
        // A shield bash without a shield is refused and plays no turn.
        Turn(w, 2);
        Assert.Equal(7, enemy.Health);
        Assert.Equal(10, w.Player.Health);
        Turn(w, 1);
        Assert.Equal(7 - 4, enemy.Health);
        Assert.Equal(6 - 1, w.Player.HealthWeapon);
        Assert.Equal(10 - (3 + 1 - 1), w.Player.Health);
        Assert.True(w.Player.InCombat);
        Turn(w, 1);
        Assert.Equal(0, enemy.Health);
        Assert.Equal(6 - 2, w.Player.HealthWeapon);
        Assert.Equal(10 - 3, w.Player.Health);
        Assert.False(w.Player.InCombat);
        Assert.False(w.Player.HasItemBody);
        Assert.DoesNotContain(enemy, w.Enemies.Enemies);
    }

    [Fact]
    public void AHitThePlayerCannotSurviveEndsTheRunInCombat()
    {
        (World w, Enemy enemy) = Fight(7, 20, items: (ItemType.Weapon, 6, 4, 0));
        Turn(w, 1);
        Assert.True(w.Player.IsDead());
        Assert.Equal(7 - 4, enemy.Health);
        Assert.True(GameManager.GameOver);
        Assert.True((bool)Get(w.Combat, "playerIsDead"));
        Run(2f);
        Assert.True(GameObject.Find("CanvasGameOver").activeSelf);
    }

    [Fact]
    public void ShieldsSplitOverThreeTypesReduceTheirTypeAndBreakOneAHit()
    {
        // Four shields; the feint skill stops their re-roll each turn.
        (World w, Enemy enemy) = Fight(30, 0, typeof(Skill_ResistanceB), shields: 4, items: (ItemType.Weapon, 9, 5, 0));
        int[] Counts() => new[] { "armorShieldCount", "weaponShieldCount", "shieldShieldCount" }.Select(f => (int)Get(w.Combat, f)).ToArray();
        int[] split = Counts();
        Assert.Equal(4, split.Sum());
        Turn(w, 1);
        int health = 30 - Math.Max(5 - split[1], 0);
        Assert.Equal(health, enemy.Health);
        int[] rerolled = Counts();
        Assert.Equal(split[1] > 0 ? 3 : 4, rerolled.Sum());
        Turn(w, 3);
        Assert.Equal(health, enemy.Health);
        Assert.Equal(rerolled, Counts());
        Turn(w, 1);
        Assert.Equal(health - Math.Max(5 - rerolled[1], 0), enemy.Health);
        Assert.Equal(new[] { rerolled[0], Math.Max(rerolled[1] - 1, 0), rerolled[2] }, Counts());
        Assert.Equal(Counts().Sum(), UnityEngine.Object.FindObjectsOfType<EnemyArmorIcon>().Count(i => i.Visible));
    }

    [Theory]
    [InlineData(typeof(Skill_BowA), null, 3, 2, 10 - 3, 10, true, true)]
    [InlineData(typeof(Skill_BowA), null, 3, 0, 10, 10 - 4, true, true)]
    [InlineData(typeof(Skill_EscapeB), null, 3, 0, 10, 10, false, false)]
    [InlineData(null, typeof(Trinket_Whetstone), 1, 0, 10 - (4 + 1), 10 - 4, true, true)]
    [InlineData(null, typeof(Trinket_LifeBracelet), 0, 0, 10 - (1 + 1), 10 - 4, true, true)]
    public void SkillsAndTrinketsChangeATurn(Type skill, Type trinket, int slot, int wood, int enemyHealth, int playerHealth, bool inCombat, bool keepsWeapon)
    {
        // The enemy hits for 3 + area 1; the weapon for 4, the temporary armour for 1.
        (World w, Enemy enemy) = Fight(10, 3, skill, trinket, items: (ItemType.Weapon, 6, 4, 0));
        w.Player.AddResourceWood(wood);
        Turn(w, slot);
        Assert.Equal(enemyHealth, enemy.Health);
        Assert.Equal(playerHealth, w.Player.Health);
        Assert.Equal(inCombat, w.Player.InCombat);
        Assert.Equal(keepsWeapon, w.Player.HasItemWeapon);
        Assert.Equal(wood >= 2 ? 0 : wood, w.Player.ResourceWood);
    }
}
