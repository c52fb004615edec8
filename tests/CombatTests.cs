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
    /// One level made in code as GameSetupManager.Awake makes it: its managers, the canvas objects
    /// CanvasManager and CombatManager find by name, the audio singleton, and ground tiles from a map
    /// ('P' start, '.' empty, 'A' arrow trap, 'B' bear trap, 'S' spawn, ' ' none). Prefabs sit under
    /// an inactive holder, as assets never wake.
    /// </summary>
    internal sealed class World
    {
        public readonly Transform Prefabs = Inactive("Prefabs").transform;
        public readonly GameSetupManager Gsm = Inactive("GameSetupManager").AddComponent<GameSetupManager>();
        public readonly GamePackage Package = new GamePackage();
        public readonly List<GameObject> StartItems = new List<GameObject>();
        readonly List<EnemyManager.EnemyContainer> enemyTypes = new List<EnemyManager.EnemyContainer>();
        public Player Player;
        public CombatManager Combat;
        public EnemyManager Enemies;
        public CanvasManager Canvas;
        public LevelManager Level;
        public int PlayerHealth = 10;
        public Rewired.Player Input => Rewired.ReInput.players.GetPlayer("Player");

        public World()
        {
            ResetStatics();
            Engine.Resetting += ResetStatics;
            GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(Toolbox.CameraFollow)) { tag = "MainCamera" };
            new GameObject("SpriteLightCamera", typeof(Camera)).transform.SetParent(camera.transform);
            Gsm.gameObject.AddComponent<ScreenShake>();
            GameObject audio = Inactive("Audio", typeof(AudioSource), typeof(AudioSource));
            AudioContainer sounds = audio.AddComponent<AudioContainer>();
            sounds.SoundEffects = Enum.GetValues(typeof(SoundType)).Cast<SoundType>().Distinct().Select(t => new AudioContainer.SoundEffect { SoundType = t }).ToArray();
            sounds.MusicTracks = Enum.GetValues(typeof(MusicType)).Cast<MusicType>().Distinct().Select(t => new AudioContainer.MusicTrack { MusicType = t, Audio = new AudioClip { length = 60 } }).ToArray();
            S(audio.AddComponent<AudioManager>(), "AudioPlayer", S(audio.AddComponent<AudioPlayer>(), "audioContainer", sounds), "MusicPlayer", S(audio.AddComponent<MusicPlayer>(), "audioContainer", sounds));
            audio.SetActive(true);
            MakeCanvas();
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

        /// <summary>The game's static flags and events back as at start, here and when the test's engine is reset.</summary>
        static void ResetStatics()
        {
            Engine.Resetting -= ResetStatics;
            GameManager.GameOver = GameManager.GamePaused = GameManager.TriggeredSave = false;
            GameManager.PlayerControlsEnabled = true;
            CombatManager.PlayerCombat = null;
            TickManager.Tick = null;
            DiscoveryManager.DiscoveryEvent = DiscoveryManager.DiscoveryEvent_Berries = DiscoveryManager.DiscoveryEvent_Mushroom = null;
            LevelManager.DiscoveredAllGroundEvent = null;
        }

        static GameObject Inactive(string name, params Type[] types)
        {
            GameObject go = new GameObject(name, types);
            go.SetActive(false);
            return go;
        }

        static GameObject New(string name, Transform parent, params Type[] types)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent);
            Array.ForEach(types, t => go.AddComponent(t));
            return go;
        }

        static T New<T>(string name, Transform parent) where T : Component { return New(name, parent, typeof(T)).GetComponent<T>(); }

        public GameObject Prefab(string name, params Type[] types) { return New(name, Prefabs, types); }

        void MakeCanvas()
        {
            Transform root = New("Canvas", null, typeof(Canvas)).transform;
            ((RectTransform)root).sizeDelta = new Vector2(800, 600);
            foreach (string name in ("CanvasTileHUD CanvasExit CanvasEnding CanvasError HUDBottom ResourceAnchorStart ResourceAnchorEnd ProtectionBody ProtectionWeapon ProtectionShield EnemyInfo ContentGameOver " +
                "AnchorGameOverStart AnchorGameOverEnd ShieldAnchorWeapon ShieldAnchorArmor ShieldAnchorShield MarkerPositionBody MarkerPositionWeapon MarkerPositionShield MarkerPositionSpecial AnchorCraftStart AnchorCraftEnd CraftMarker").Split(' '))
            {
                New(name, root);
            }
            Array.ForEach("CanvasHUD CanvasGameOver CanvasCombat".Split(' '), name => New(name, root, typeof(CanvasGroup)));
            Array.ForEach("ProtectionIconBody ProtectionIconWeapon ProtectionIconShield EnemyIconDamage BossIconDamage".Split(' '), name => New(name, root, typeof(Image)));
            Array.ForEach("EnemyName EnemyHealthValue EnemyDamageValue BossDamageValue CombatMarkerText".Split(' '), name => New(name, root, typeof(TextMeshProUGUI)));
            New("Main", New("CanvasCraft", root, typeof(CanvasGroup)).transform);
            Transform marker = New("CombatMarker", root, typeof(CanvasGroup)).transform;
            New("Icon", marker);
            New("Background", marker);
            CanvasBoss boss = New("CanvasBoss", root, typeof(CanvasGroup), typeof(CanvasBoss)).GetComponent<CanvasBoss>();
            S(boss, "panelHealth", New("PanelHealth", boss.transform).transform);
            foreach (string name in new[] { "Controls", "Combat", "Craft" })
            {
                Transform intro = New("CanvasIntroduction" + name, root, typeof(CanvasGroup), typeof(CanvasIntroduction)).transform;
                S(intro.GetComponent<CanvasIntroduction>(), "panelRect", New<RectTransform>("Panel", intro), "inPosition", New<RectTransform>("In", intro), "outPosition", New<RectTransform>("Out", intro));
            }
            foreach (string name in "Wood Stone Copper Iron Leather Tin Coal Steel Bronze Key".Split(' '))
            {
                Transform hud = New("Resource" + name, root, typeof(CanvasGroup), typeof(ResourceHUD)).transform;
                S(hud.GetComponent<ResourceHUD>(), "valuePro", New<TextMeshProUGUI>("Value", hud), "icon", New<Image>("Icon", hud));
            }
            Array.ForEach("Body Weapon Shield Special".Split(' '), name => Bar("Health_Equipped_" + name, root, typeof(HealthBarPlayer)));
            New<TextMeshProUGUI>("Name", GameObject.Find("Health_Equipped_Special").transform);
            New<TextMeshProUGUI>("HealthValue", Bar("Health_Equipped_Health", root, typeof(HealthBar)).transform);
            Bar("HealthbarEnemy", root, typeof(HealthBar));
            Transform pickaxe = New("Pickaxe Group", root, typeof(PickaxeUI)).transform;
            S(pickaxe.GetComponent<PickaxeUI>(), "icon", New<Image>("Icon", pickaxe), "healthFill", New<Image>("Fill", pickaxe));
            CanvasWorldspace world = New<CanvasWorldspace>("CanvasWorldspace", null);
            HealthBar equipBar = Bar("EquipPopupBar", New("Group", world.transform, typeof(CanvasGroup)).transform, typeof(HealthBar));
            equipBar.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            S(world, "equipPopupWorldspace", equipBar.gameObject, "equipPopupWorldspaceAnchor", New("Anchor", world.transform));
        }

        /// <summary>A bar with ten segments, its icon (with the "Disabled" child), damage, block and info panel.</summary>
        public static HealthBar Bar(string name, Transform parent, Type type)
        {
            Transform t = New(name, parent, type).transform;
            GameObject background = New("BackgroundMain", t), icon = New("Icon", t, typeof(Image));
            New("BackgroundImage", background.transform, typeof(Image));
            New("Disabled", icon.transform, typeof(Image));
            S(t.GetComponent(type), "segments", Enumerable.Range(0, 10).Select(i => New<Image>("Segment" + i, t)).ToArray(), "bar", New("Bar", t), "border", New<Image>("Border", t),
                "backgroundMain", background, "subSection", New("SubSection", t, typeof(Image)), "icon", icon, "damageObject", New("Damage", t), "blockObject", New("Block", t),
                "damageText", New<TextMeshProUGUI>("DamageText", t), "blockText", New<TextMeshProUGUI>("BlockText", t), "damageModifierText", New<TextMeshProUGUI>("ModifierText", t));
            if (type == typeof(HealthBarPlayer))
            {
                S(t.GetComponent(type), "infoPanel", New("InfoPanel", t), "infoName", New<TextMeshProUGUI>("InfoName", t), "infoHealth", New<TextMeshProUGUI>("InfoHealth", t));
            }
            return t.GetComponent<HealthBar>();
        }

        public GameObject ItemPrefab(ItemType type, int health, int damage, int step = 0, int block = 0, string id = null)
        {
            return S(Prefab(type + "Item", typeof(Item)).GetComponent<Item>(), "type", type, "itemName", type + " item", "uniqueID", id ?? type.ToString(),
                "maxHealth", health, "maxDamage", damage, "reductionStep", step, "block", block).gameObject;
        }

        /// <summary>An enemy prefab of the given variant, allowed in the loop and known to the enemy manager under its type.</summary>
        public GameObject EnemyPrefab(Type variant, EnemyManager.EnemyType type, int health, int damage, int ticksToMove = 1, params LootManager.LootReward[] loot)
        {
            GameObject go = Prefab(type.ToString(), typeof(SpriteRenderer), variant);
            S(go.GetComponent(variant), "sprite", go.GetComponent<SpriteRenderer>(), "enemyName", type.ToString(), "maxHealth", health, "minDamage", damage, "maxDamage", damage,
                "ticksToMove", ticksToMove, "availableLoot", loot);
            enemyTypes.Add(new EnemyManager.EnemyContainer { Prefab = go, Type = type });
            Package.LoopPackage.AllowedEnemies.Add(type);
            return go;
        }

        /// <summary>A premade pop-up: a frame with its "Background" and a front of the given type with its children.</summary>
        GameObject PopupPrefab(Type front, params string[] children)
        {
            Popup popup = Prefab(front.Name, typeof(Popup)).GetComponent<Popup>();
            GameObject frontObject = New("Front", popup.transform, front), frame = New("Frame", popup.transform, typeof(PopupFrame));
            Array.ForEach(children, child => New(child, frontObject.transform, child.StartsWith("Image") ? typeof(SpriteRenderer) : child.StartsWith("Text") ? typeof(TextMeshPro) : typeof(RectTransform)));
            New("Background", frame.transform, typeof(SpriteRenderer));
            return S(popup, "front", frontObject.GetComponent(front), "frame", frame.GetComponent<PopupFrame>()).gameObject;
        }

        BlueprintManager.TilePrefabNormal TileOf(BlueprintManager.TileType type, Type component, params object[] fields)
        {
            GameObject go = Prefab(component.Name, component);
            New("Icon", go.transform, typeof(SpriteRenderer));
            New("IconChest", go.transform, typeof(SpriteRenderer));
            S(go.GetComponent(component), fields);
            return new BlueprintManager.TilePrefabNormal { Type = type, Prefab = go };
        }

        T Manager<T>(string field, params object[] fields) where T : Component
        {
            T manager = S(new GameObject(typeof(T).Name).AddComponent<T>(), fields);
            Set(Gsm, field, manager);
            return manager;
        }

        /// <summary>Sets up the managers in GameSetupManager.Awake's order for the given map, skill, trinket and save.</summary>
        public World Start(string[] map, Type skill = null, Type trinket = null, GameSaveManager.GameSave save = null)
        {
            GameObject theme = new GameObject("Theme", typeof(ThemeSettings), typeof(LoopPackageBlueprintContainer));
            theme.GetComponent<LoopPackageBlueprintContainer>().LoopPackageBlueprint = new LoopPackageBlueprint { Theme = theme.GetComponent<ThemeSettings>() };
            S(Package.SessionPackage, "currentLoop", theme.GetComponent<LoopPackageBlueprintContainer>());
            GameObject character = Inactive("Character");
            Package.CharacterPackage.SetActiveCharacter(S(character.AddComponent<CharacterMeta>(), "prefabSkill", Prefab("Skill", skill ?? typeof(Skill_Base)).GetComponent<Skill_Base>(),
                "playerSprites", Enum.GetValues(typeof(Player.EnumPose)).Cast<Player.EnumPose>().Select(p => new Player.PoseSprite { Name = p, ShowItemWeapon = true, ShowItemShield = true }).ToArray()));
            character.SetActive(true);
            if (trinket != null)
            {
                Package.TrinketPackage.SetActiveTrinket(new GameObject("Trinket", typeof(TrinketMeta), trinket).GetComponent<TrinketMeta>());
            }
            Set(Gsm, "gamePackageContainer", new GameObject("GamePackageContainer").AddComponent<GamePackageContainer>());
            Gsm.GamePackage.GamePackage = Package;
            Set(Gsm, "customEventsData", new CustomEventsData(Gsm));
            GameObject ground = Prefab("Ground", typeof(Ground));
            New("Sprite", ground.transform, typeof(SpriteRenderer));
            S(ground.GetComponent<Ground>(), "prefabBackgroundHider", Prefab("Hider"));
            GameObject arrow = Prefab("Arrow", typeof(SpriteRenderer), typeof(TrapArrow));
            S(arrow.GetComponent<TrapArrow>(), "sprite", arrow.GetComponent<SpriteRenderer>());
            GameObject blueprints = Inactive("BlueprintManager");
            blueprints.AddComponent<BlueprintManager>().NormalTiles = new[]
            {
                TileOf(BlueprintManager.TileType.Empty, typeof(Tile)), TileOf(BlueprintManager.TileType.TrapArrow, typeof(TileTrapArrow), "prefabArrow", arrow),
                TileOf(BlueprintManager.TileType.TrapBear, typeof(TileTrapBear), "trapTimer", 0.5f), TileOf(BlueprintManager.TileType.TreeStump, typeof(TileSpawn), "tickSpawnTime", 1, "maxEnemies", 1),
                TileOf(BlueprintManager.TileType.Item, typeof(TileItem)),
            };
            blueprints.SetActive(true);
            Set(Gsm, "blueprintManager", blueprints.GetComponent<BlueprintManager>());
            Player = UnityEngine.Object.Instantiate(PlayerPrefab()).GetComponent<Player>();
            Set(Gsm, "player", Player);
            LevelFactory factory = Manager<LevelFactory>("levelFactory", "tileSizePixels", new Vector2(16, 16), "prefabGround", ground);
            Combat = Manager<CombatManager>("combatManager", "prefabEnemyShieldIcon", Prefab("ShieldIcon", typeof(Image), typeof(EnemyArmorIcon)), "prefabItemNoArmor", ItemPrefab(ItemType.Body, 1, 1, id: "NoArmor"));
            Combat.gameObject.AddComponent<CombatSelectionMarkerHandler>();
            TickManager ticks = S(new GameObject("TickManager").AddComponent<TickManager>(), "tickSpeed", 1f);
            Level = Manager<LevelManager>("levelManager");
            Enemies = Manager<EnemyManager>("enemyManager", "enemyContainer", enemyTypes.ToArray(), "buff_mushroom", Prefab("Buff"));
            GameObject trinketText = Prefab("Trinket", typeof(TextPlayerTrinket));
            New("Text", trinketText.transform, typeof(TextMeshProUGUI));
            New("Image", trinketText.transform, typeof(Image));
            Canvas = Manager<CanvasManager>("canvasManager", "canvasManagerCraft", new GameObject("CanvasManagerCraft").AddComponent<CanvasManagerCraft>(), "prefabTextPlayerTrinket", trinketText,
                "prefabTextPlayerGather", Prefab("Gather", typeof(TextMeshProUGUI), typeof(TextPlayerGather)), "prefabTextPlayerCombat", Prefab("Combat", typeof(TextMeshProUGUI), typeof(TextPlayerGather)),
                "prefabTextPlayerFeedback", Prefab("Feedback", typeof(TextMeshProUGUI), typeof(TextPlayerFeedback)));
            foreach (Transform text in Prefabs)
            {
                if (text.GetComponent<TextPlayerGather>() || text.GetComponent<TextPlayerFeedback>() || text.GetComponent<TextPlayerTrinket>())
                {
                    S(text.GetComponents<MonoBehaviour>().Last(), "lifetime", 1f);
                }
            }
            ItemManager items = Manager<ItemManager>("itemManager");
            TrinketDropList drops = Manager<TrinketDropList>("trinketDropList");
            DisplayManager display = Manager<DisplayManager>("displayManager");
            TrinketManager trinkets = Manager<TrinketManager>("trinketManager");
            LootManager loot = Manager<LootManager>("lootManager");
            GameManager gameManager = Manager<GameManager>("gameManager");
            Manager<PickaxeManager>("pickaxeManager");
            Manager<BossManager>("bossManager");
            Manager<MusicManager>("musicManager");
            DiscoveryManager discovery = Manager<DiscoveryManager>("discoveryManager", "spawnContainer", new[] { new DiscoveryManager.EnemySpawnContainer { Type = EnemyManager.EnemyType.Boar, Chance = 1 } },
                "prefabQuestionMark", S(Prefab("Mark", typeof(SpriteRenderer), typeof(Mark)).GetComponent<Mark>(), "spriteExclamationMark", new Sprite { name = "!" }).gameObject);
            Manager<PopupManager>("popupManager", "prefabSimpleMessage", PopupPrefab(typeof(Popup_Text), "Text"),
                "prefabEquipItem", PopupPrefab(typeof(Popup_Weapon), "TextName", "TextDamage", "TextHealthMax", "TextDamageMax", "TextBlock", "ImageIcon", "ImageBlock", "AnchorHealthBar"));

            drops.Setup(Gsm);
            display.Setup(Gsm, null);
            ticks.Setup();
            Canvas.Setup(Gsm);
            items.Setup(Gsm);
            discovery.Setup(Gsm, null);
            Level.SetupEarly();
            factory.Setup(Gsm);
            factory.CreateLevel(Model(map));
            Level.Setup(Gsm, factory.Level);
            Combat.Setup(Gsm, Player);
            trinkets.Setup(Gsm);
            Player.Setup(Gsm, factory.PlayerStartPosition, save);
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
                    BlueprintManager.TileType type = (BlueprintManager.TileType)Enum.Parse(typeof(BlueprintManager.TileType), map[row][x] switch
                    {
                        'P' => "PlayerStart", '.' => "Empty", 'A' => "TrapArrow", 'B' => "TrapBear", 'S' => "TreeStump", _ => "Void",
                    });
                    model.Tiles.Add(new TileModel { Type = type, X = x, Y = map.Length - 1 - row });
                }
            }
            return model;
        }

        GameObject PlayerPrefab()
        {
            GameObject go = Prefab("Player", typeof(SpriteRenderer), typeof(Player));
            Transform visuals = New("Visuals", go.transform).transform;
            Type visualType = typeof(Player).GetNestedType("PlayerVisuals", System.Reflection.BindingFlags.NonPublic);
            Array array = Array.CreateInstance(visualType, 3);
            foreach (ItemType type in new[] { ItemType.Body, ItemType.Weapon, ItemType.Shield })
            {
                array.SetValue(S(Activator.CreateInstance(visualType), "Type", type, "SpriteRenderer", New<SpriteRenderer>(type.ToString(), visuals), "PoseAnchors", new List<Player.PoseAnchor>()), (int)type);
            }
            S(go.GetComponent<Player>(), "sprite", go.GetComponent<SpriteRenderer>(), "maxHealth", PlayerHealth, "startItems", StartItems.ToArray(), "visualsObject", visuals.gameObject, "playerVisualsInspector", array);
            return go;
        }

        /// <summary>The ground at a map position.</summary>
        public Ground At(int x, int y) { return Level.GetGroundObject(new Tile.Position(x, y)).GetComponent<Ground>(); }

        /// <summary>Puts the player on another ground as Player.Move does, without GroundManager's reveal (job 10).</summary>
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
        GameObject prefab = w.EnemyPrefab(typeof(EnemyStatic), EnemyManager.EnemyType.Static, enemyHealth, enemyDamage);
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

    [Fact]
    public void TrinketsAnswerTheirRulesAndNoTrinketTheNeutralOnes()
    {
        GameObject game = new GameObject("GameSetupManager");
        game.SetActive(false);
        GameSetupManager gsm = game.AddComponent<GameSetupManager>();
        GamePackageContainer container = new GameObject("GamePackageContainer").AddComponent<GamePackageContainer>();
        container.GamePackage.TrinketPackage = new TrinketPackage();
        Set(gsm, "gamePackageContainer", container);
        TrinketManager trinkets = new GameObject("TrinketManager").AddComponent<TrinketManager>();
        trinkets.Setup(gsm);
        void Use(Type type) => container.GamePackage.TrinketPackage.SetActiveTrinket(new GameObject(type.Name, typeof(TrinketMeta), type).GetComponent<TrinketMeta>());
        Assert.True(trinkets.Trigger_Trap() && trinkets.ResultEnemySpawn_Tree() && trinkets.ResultEnemySpawn_Stone());
        Assert.False(trinkets.ResultAvoidDamage_Shield() || trinkets.ResultAvoidDamage_Looting() || trinkets.CanPlayer_Lockpick() || trinkets.Chest_LockpickResult());
        Assert.Equal(0, trinkets.AddWood_Tree() + trinkets.AddHealth_Berries() + trinkets.DamageWeapon_Extra() + trinkets.DamageBody_Extra() + trinkets.DamageShield_Extra());
        Use(typeof(Trinket_Slippers));
        Assert.False(trinkets.Trigger_Trap());
        Use(typeof(Trinket_LeatherGloves));
        Assert.True(trinkets.ResultAvoidDamage_Looting() && trinkets.Trigger_Trap());
        Use(typeof(Trinket_LockPick));
        Assert.True(trinkets.CanPlayer_Lockpick());
        // Out of 1010 rolls, a chance of c percent passes about (c + 1) * 10 of them.
        foreach ((Type trinket, Func<bool> rule, int chance) in new (Type, Func<bool>, int)[]
        {
            (typeof(Trinket_LockPick), trinkets.Chest_LockpickResult, 25), (typeof(Trinket_Glue), trinkets.ResultAvoidDamage_Shield, 20),
            (typeof(Trinket_WoodcuttersCap), () => trinkets.AddWood_Tree() == 1, 25), (typeof(Trinket_Basket), () => trinkets.AddHealth_Berries() == 1, 50),
            (typeof(Trinket_UnusualStick), trinkets.ResultEnemySpawn_Tree, 50), (typeof(Trinket_StoneFigurine), trinkets.ResultEnemySpawn_Stone, 50),
        })
        {
            Use(trinket);
            Assert.InRange(Enumerable.Range(0, 1010).Count(_ => rule()), (chance + 1) * 10 - 60, (chance + 1) * 10 + 60);
        }
    }
}
