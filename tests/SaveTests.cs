/*
 * Follows a run from the main menu's WorldManager through save, resume and analytics. Helpers
 * build the menu world with normal and hard two-area packages, a level scene replayed from debug
 * data with a chosen difficulty, character and trinket, and a level table holding the rows a
 * first-area blueprint reads. Tests save a player through GameSaveManager and read the state back,
 * check the PlayerPrefs file for session keys, and compare the recorded GameAnalytics and Unity
 * Analytics calls with exact strings. The last test keeps one lasting SteamController across a
 * scene load.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using SimpleMenu;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using TileT = BlueprintManager.TileType;
using EnemyT = EnemyManager.EnemyType;

public class SaveTests : SceneTest
{
    /// <summary>
    /// A level of the given area and level of a run of four-level areas, replayed from debug data, with
    /// the difficulty, character and trinket the menu chose; its player holds a sword.
    /// </summary>
    GameSetupManager InLevel(DifficultyPackage difficulty, string character, string trinket, int area, int level)
    {
        // The debug data is set before the scene is built so that the level starts at the given
        // area and level; the blueprint's area number is 1-based, so area 1 becomes 2.
        new GameObject("GameSaveManager").AddComponent<GameSaveManager>().SetDebugData(area, level);
        BeforeAwake += gsm => Blueprint.AreaNumber = area + 1;
        GameSetupManager setup = BuildScene(Group, 4, null, area + 1, P<Item>("type", ItemType.Weapon, "uniqueID", "sword", "maxHealth", 10, "maxDamage", 5, "reductionStep", 3).gameObject);
        GamePackage game = setup.GamePackage.GamePackage;
        // Difficulty, character and trinket are attached after the build, under the package
        // container; a null trinket leaves no active trinket.
        game.DifficultyPackage = difficulty;
        game.CharacterPackage.SetActiveCharacter(Object.Instantiate(CharacterPrefab(character)), setup.GamePackage.transform);
        game.TrinketPackage.SetActiveTrinket(trinket == null ? null : Object.Instantiate(TrinketPrefab(trinket)), setup.GamePackage.transform);
        return setup;
    }

    /// <summary>The level's player with 5 wood, 3 stone, a key, health 7, the sword repaired once at 6 of 10, and a copper pickaxe at 4.</summary>
    static Player Equip(GameSetupManager setup)
    {
        Player player = setup.Player;
        player.AddResourceWood(5);
        player.AddResourceStone(3);
        player.AddResourceKey(1);
        // The weapon is repaired once, then set to 6 health. The copper pickaxe has a maximum of
        // 9, and 5 damage leaves 4, the value the save test reads back.
        player.Item(ItemType.Weapon).Repair();
        (player.Health, player.HealthWeapon) = (7, 6);
        S(setup.PickaxeManager, "prefabPickaxeCopper", P<Pickaxe>("pickaxeTier", Pickaxe.PickaxeTier.Copper, "maxHealth", 9).gameObject);
        player.EquipPickaxe(Pickaxe.PickaxeTier.Copper);
        player.Pickaxe.Damage(5);
        return player;
    }

    string[] SessionKeys()
    {
        // Saving first makes the file on disk hold the current prefs; only lines containing
        // "session_" are returned.
        PlayerPrefs.Save();
        return File.ReadAllLines(Path.Combine(DataFolder, "PlayerPrefs.txt")).Where(line => line.Contains("session_")).ToArray();
    }

    /// <summary>The main menu's WorldManager with a normal and a hard package of two areas, the help menu and the unique tile rules.</summary>
    WorldManager World()
    {
        var areas = Areas("Forest", "Hills");
        var first = areas[0];
        (first.LoopLength, first.LevelSize, first.IncreaseSizeIncrease, first.EnemyHealthModifier, first.IncreaseEnemyHealthModifier) = (Level.Level1, Level.Level0, Level.Level1, Level.Level0, Level.Level1);
        (first.DiscoverySpawnPoints, first.IncreaseDiscoverySpawnPoints, first.UniqueTiles, areas[1].UniqueTiles) = (Level.Level0, Level.Level2, Level.Level1, Level.Level2);
        var rules = Add<UniqueTileRules>(Prefab("Rules"), "characterUnlocked_CharacterCage", CharacterPrefab("cage"), "characterUnlocked_CharacterBjorn", CharacterPrefab("bjorn"));
        Ui<EventSystem>("EventSystem");
        var menus = new GameObject("MenuManager");
        menus.AddComponent<MainMenuActions>();
        new GameObject("GameSaveManager").AddComponent<GameSaveManager>();
        var trinkets = Add<TrinketList>(Prefab("Trinkets"), "trinketPrefabs", new List<TrinketMeta> { TrinketPrefab("lamp"), TrinketPrefab("bell") });
        // Created last, once the EventSystem, menus, save manager, trinket list, help menu and
        // rules exist for it to wake with.
        return Add<WorldManager>(new GameObject("World"), "prefabGamePackageContainerFull", PackagePrefab("Full", areas), "prefabGamePackageContainerHard", PackagePrefab("Hard", areas),
            "MenuManager", menus.AddComponent<MenuManager>(), "prefabTrinketList", trinkets.gameObject, "HelpMenu", MakeMenu("Help", false), "prefabUniqueTileRules", rules.gameObject);
    }

    /// <summary>Level tables with the rows the first area's blueprint reads; its unset levels are Level.Test.</summary>
    static LevelPackageTable Table()
    {
        TableMinMax Size(Level level, int size) => new TableMinMax { Level = level, Size = new LevelGenerator.MinMax { Min = size, Max = size } };
        TableFloat Value(Level level, float value) => new TableFloat { Level = level, Value = value };
        TableLoopTiles[] Tiles(params TileT[] tiles) => new[] { new TableLoopTiles { Tiles = tiles } };
        var fields = new List<object> {
            "TableLoopLength", new[] { new TableLoopLength { Level = Level.Level1, Length = 5 } }, "TableLevelSize", new[] { Size(Level.Level0, 8), Size(Level.Level2, 12) },
            "TableThings", new[] { new TableThings { Things = new Thing.ThingType[0] } }, "TableResourceTileDistribution", new[] { new TableResourceTileDistribution() },
            "TableTilesResource", Tiles(TileT.Tree), "TableTilesLoot", Tiles(TileT.Chest), "TableTilesShops", Tiles(), "TableTilesDangerous", Tiles(),
            "TablePlaces", new[] { new TableLoopPlaces { Places = new LevelGenerator.NamePlace[0] } }, "TableLoot", new[] { new TableLoot { Loot = new Enums.Loot[0] } },
            "TableEnemyHealthModifier", new[] { Value(Level.Level0, 1.5f), Value(Level.Level2, 2.5f) }, "TableDiscoverySpawnPoints", new[] { Value(Level.Level0, 0.3f) },
            "TableEnemies", new[] { new TableEnemies { Types = new[] { EnemyT.Boar } } }, "TableItems", new[] { new TableItems { TableItem = new TableItem[0] } },
            "TableBoss", new[] { new TableBoss { Boss = EnemyT.Boss_1 } }, "TableUniqueTiles", new[] { new TableUniqueTiles { Level = Level.Level1, Tiles = new[] { TileT.CharacterCage, TileT.Character_Bjorn } } } };
        // The six count rows all use Level.Test with size 2.
        foreach (string count in new[] { "Berries", "Chest", "Repair", "Spawn", "Traps", "Places" })
        {
            fields.AddRange(new object[] { "TableCount" + count, new[] { Size(Level.Test, 2) } });
        }
        return Add<LevelPackageTable>(new GameObject("LevelPackageTable"), fields.ToArray());
    }

    [Fact]
    public void NewRunBuildsThePackagesFromTheBlueprintAndTablesAndLoadsTheGame()
    {
        // Selections made before the world wakes are what the new run is expected to take.
        CharacterMenuManager.SelectedCharacter = Object.Instantiate(CharacterPrefab("hero"));
        TrinketMenuManager.SelectedTrinket = Object.Instantiate(TrinketPrefab("lamp"));
        var world = World();
        Engine.Frame(0.1f);
        var difficulty = Ui<Button>("Difficulty");
        var label = Ui<TextMeshProUGUI>("Label", difficulty.gameObject);
        // Two presses show NORMAL and a third shows HARD, which selects the Hard package below.
        world.SetNextDifficulty(difficulty);
        world.SetNextDifficulty(difficulty);
        Assert.Equal("NORMAL", label.text);
        world.SetNextDifficulty(difficulty);
        Assert.Equal("HARD", label.text);
        var save = GameObject.Find("GameSaveManager").GetComponent<GameSaveManager>();
        save.SetDebugData(1, 0);

        // The press opens help and instantiates the Hard package with hero, lamp, both available
        // trinkets, and the first loop's blueprint as the game blueprint; no scene loads yet.
        world.ButtonPressStartSession();
        Assert.True(((SimpleMenu.Menu)Get(world, "HelpMenu")).IsOpen);
        var package = GameObject.FindGameObjectWithTag("GamePackageContainer").GetComponent<GamePackageContainer>();
        GamePackage game = package.GamePackage;
        Assert.Equal(("Hard(Clone)", "Hard"), (package.name, game.DifficultyPackage.Name));
        Assert.Equal(("hero", "lamp"), (game.CharacterPackage.ActiveCharacterMeta.UniqueID, game.TrinketPackage.ActiveTrinket.UniqueID));
        Assert.Equal(new[] { "lamp", "bell" }, game.TrinketPackage.AvailableTrinkets.Select(t => t.UniqueID));
        Assert.Same(game.SessionPackage.Loops[0].Blueprint, game.Blueprint);
        Assert.Equal(Level.Level0, game.SessionPackage.Loops[1].Blueprint.UniqueTiles);
        Assert.Equal("", Scene);
        // Starting clears the debug flag set above and loads the game scene, and the package,
        // character and rules survive the load.
        world.Click_StartSession();
        Assert.False(save.IsDebug());
        Engine.Frame(0.1f);
        Assert.Equal("Scene", Scene);
        Assert.True(package != null && game.CharacterPackage.ActiveCharacterMeta != null && game.UniqueTileRules != null);

        // The game scene loads level 2 of the first area from the tables, into the loop package an
        // earlier loop allowing every tile, thing and place has left.
        game.LoopPackage.AllowAllTiles = game.LoopPackage.AllowAllThings = game.LoopPackage.AllowAllPlaces = true;
        // Area index 0 maps to area number 1. The asserted 12 and 2.5 are the Level2 table rows,
        // 0.3 is the only discovery row, and 5 comes from the single loop-length row.
        game.LoadPackage(0, 2, Table());
        LoopPackage loop = game.LoopPackage;
        // Loading clears the allow-all flags carried over from the earlier loop.
        Assert.False(loop.AllowAllTiles || loop.AllowAllThings || loop.AllowAllPlaces);
        Assert.Equal((1, 5, 12, 2.5f, 0.3f, EnemyT.Boss_1), (loop.AreaNumber, loop.LevelCount, loop.LevelSize.Min, loop.EnemyHealthModifier, loop.DiscoverySpawnPoints, loop.Boss));
        Assert.Equal(new[] { TileT.Tree, TileT.Chest, TileT.Empty, TileT.Exit, TileT.ExitEntry, TileT.PlayerStart, TileT.CharacterCage, TileT.Character_Bjorn }, loop.AllowedTiles);
        // Bjorn's slot becomes Empty, which matches the rules allowing only the cage tile while no
        // character is unlocked.
        Assert.Equal(new[] { TileT.CharacterCage, TileT.Empty }, loop.UniqueTiles);
        Assert.Equal(new[] { EnemyT.Boar, EnemyT.ResourceStone, EnemyT.ResourceTree, EnemyT.Spawn, EnemyT.SpawnGnome, EnemyT.TrapArrow }, loop.AllowedEnemies);
    }

    [Fact]
    public void ContinueResumesTheSuppressedRunWithItsCharacterTrinketAndDifficulty()
    {
        // Registered so that resuming can find the character and trinket prefabs by uid under
        // these paths.
        Resources.Register("Characters/hero", CharacterPrefab("hero").gameObject);
        Resources.Register("Characters/bob", CharacterPrefab("bob").gameObject);
        Resources.Register("Trinkets/lamp", TrinketPrefab("lamp").gameObject);
        var world = World();
        // With no saved run, Continue neither loads a scene nor creates a package.
        world.ButtonContinueSuppressedSave();
        Engine.Frame(0.1f);
        Assert.Equal("", Scene);
        Assert.Null(GameObject.FindGameObjectWithTag("GamePackageContainer"));

        // A suppressed save of hard area 1, level 2, with bob and lamp; Continue then rebuilds
        // exactly that.
        var setup = InLevel(DifficultyPackage.GetDifficultyHard(), "bob", "lamp", 1, 2);
        setup.GameSaveManager.SaveProgress(Equip(setup), isSuppressed: true);
        world.ButtonContinueSuppressedSave();
        Engine.Frame(0.1f);
        Assert.Equal("Scene", Scene);
        var package = GameObject.FindGameObjectWithTag("GamePackageContainer").GetComponent<GamePackageContainer>();
        GamePackage game = package.GamePackage;
        Assert.Equal(("Hard(Clone)", "Hard"), (package.name, game.DifficultyPackage.Name));
        Assert.Equal(("bob", "lamp"), (game.CharacterPackage.ActiveCharacterMeta.UniqueID, game.TrinketPackage.ActiveTrinket.UniqueID));
        // A fresh GameSaveManager reads the same suppressed save, so the state lives in prefs and
        // not in the manager.
        var saved = new GameObject("GameSaveManager").AddComponent<GameSaveManager>().LoadProgress();
        Assert.Equal((true, 1, 2), (saved.IsSuppressed, saved.LastAreaIndex, saved.LastLevelIndex));
        foreach (string path in new[] { "Characters/hero", "Characters/bob", "Trinkets/lamp" })
        {
            Resources.Unregister(path);
        }
    }

    [Fact]
    public void SaveProgressWritesTheRunReadsItBackAndFlushClearsEveryKey()
    {
        var setup = InLevel(DifficultyPackage.GetDifficultyHard(), "hero", "lamp", 1, 2);
        GameSaveManager save = setup.GameSaveManager;
        // Nothing is loaded before the first save.
        Assert.Null(save.LoadProgress());
        Player player = Equip(setup);
        // Showing weapon health is saved as ShowHealth 1, ShowWeapon 1 and ShowShield 0.
        setup.DisplayManager.ShowHealthType(ItemType.Weapon);
        save.SaveProgress(player, isSuppressed: false);
        var s = save.LoadProgress();
        Assert.Equal((5, 3, 1, 0, 7), (s.Wood, s.Stone, s.Key, s.Iron, s.Health));
        Assert.Equal((6, 1, "sword", 0, ""), (s.HealthWeapon, s.RepairedWeapon, s.ItemUidWeapon, s.HealthBody, s.ItemUidBody));
        Assert.Equal((4, (int)Pickaxe.PickaxeTier.Copper), (s.PickaxeHealth, s.PickaxeTier));
        Assert.Equal((1, 1, 0), (s.ShowHealth, s.ShowWeapon, s.ShowShield));
        // LastAreaMaxLevelIndex is 3 because the areas have four levels, indexed 0 to 3.
        Assert.Equal((2, 1, 3), (s.LastLevelIndex, s.LastAreaIndex, s.LastAreaMaxLevelIndex));
        Assert.False(s.IsSuppressed || save.IsSuppressed());
        Assert.Null(save.LoadSuppressedData());
        var display = new GameObject("Display").AddComponent<DisplayManager>();
        display.Setup(setup, s);
        Assert.True(display.ShowHealthWeapon && !display.ShowHealthShield);

        // Save and quit keeps the run suppressed, with its character, trinket and difficulty.
        save.SaveProgress(player, isSuppressed: true);
        var resume = save.LoadSuppressedData();
        // Hard is saved as difficulty 3, and the character, trinket and position come back
        // unchanged.
        Assert.Equal(("hero", "lamp", 3, 2, 1), (resume.SuppressedCharacterUid, resume.SuppressedTrinkedUid, resume.Difficulty, resume.LastLevelIndex, resume.LastAreaIndex));
        save.SetDebugData(2, 0);
        Assert.Equal((2, 0), (save.LoadDebugData().LastAreaIndex, save.LoadDebugData().LastLevelIndex));
        Assert.NotEmpty(SessionKeys());
        // Flushing removes every session_ key and with it the progress, suppressed and debug
        // states.
        save.FlushProgress();
        Assert.Empty(SessionKeys());
        Assert.Null(save.LoadProgress());
        Assert.False(save.IsSuppressed() || save.IsDebug());
    }

    [Fact]
    public void QuittingKeepsOnlyASuppressedRunAndDifficultiesAreSavedByName()
    {
        DifficultyPackage normal = DifficultyPackage.GetDifficultyNormal(), hard = DifficultyPackage.GetDifficultyHard();
        // Hard needs more for berries but less for mushrooms and enemy spawns, and it multiplies
        // resource enemy spawns more than normal does.
        Assert.True(hard.DiscoveryThreshold_Berries > normal.DiscoveryThreshold_Berries && hard.DiscoveryThreshold_Mushroom < normal.DiscoveryThreshold_Mushroom
            && hard.DiscoveryThreshold_EnemySpawn < normal.DiscoveryThreshold_EnemySpawn && hard.ResourceEnemySpawnMultiplier > normal.ResourceEnemySpawnMultiplier);
        GameSetupManager setup = InLevel(normal, "hero", null, 0, 1);
        Player player = setup.Player;
        GameSaveManager quit = setup.GameSaveManager;
        // Select is lazy: the saves run only when Assert.Equal enumerates the result. Normal saves
        // as 2, hard as 3, demo as 1, and an unknown name as 0.
        var saved = new[] { normal, hard, DifficultyPackage.GetDifficultyDemo(), new DifficultyPackage { Name = "Custom" } }.Select(d =>
        {
            setup.GamePackage.GamePackage.DifficultyPackage = d;
            quit.SaveProgress(player, isSuppressed: true);
            return quit.LoadSuppressedData().Difficulty;
        });
        Assert.Equal(new[] { 2, 3, 1, 0 }, saved);

        // A run without a trinket saves its uid as "".
        Assert.Equal("", quit.LoadSuppressedData().SuppressedTrinkedUid);
        // Quitting keeps a suppressed run, but after a non-suppressed save it leaves no progress.
        quit.gameObject.SendMessage("OnApplicationQuit");
        Assert.True(quit.IsSuppressed());
        quit.SaveProgress(player, isSuppressed: false);
        quit.gameObject.SendMessage("OnApplicationQuit");
        Assert.Null(quit.LoadProgress());
    }

    [Fact]
    public void AnalyticsReportsMenuSessionAndLevelEventsWithTheirValues()
    {
        new GameObject("MainMenu").AddComponent<MainMenuAnalytics>();
        var actions = new GameObject("MenuManager").AddComponent<MainMenuActions>();
        Engine.Frame(0.1f);
        actions.StartSessionAnalytics();
        actions.GotoSteam();
        var setup = InLevel(DifficultyPackage.GetDifficultyNormal(), "hero", null, 1, 2);
        setup.GameSaveManager.SaveProgress(Equip(setup), isSuppressed: false);
        CustomEventsData data = setup.CustomEventsData;
        (data.Combat_BodyAttackCount, data.Combat_WeaponAttackCount, data.Combat_SkillAttackCount, data.Craft_CraftedOnce) = (2, 1, 3, true);
        GameManager.TriggeredSave = true;

        // Leaving the level through the exit menu reports it as failed and clears the save.
        new GameObject("CanvasExit").AddComponent<CanvasMenuActions>().GotoMenu();
        Engine.Frame(0.1f);
        // Progression events use the area index ("Area 1"), while the behaviour events use the
        // area number ("Area 2"). The Replace and TrimEnd calls strip each call's wrapper so the
        // list compares plain strings.
        Assert.Equal(new[] { "MainMenu:Started", "Controller:Keyboard", "Click:SteamLink", "Progression:Start, Area 1, Level 2", "Combat:UsedMixedAttacks, 1", "Combat:BodyAttacks, 2",
            "Combat:WeaponAttacks, 1", "Combat:ShieldAttacks, 0", "Combat:SkillAttacks, 3", "Behaviour:Combat:VariedAttacks:Area 2 Level 2, 1",
            "Behaviour:Craft:Crafted:Area 2 Level 2, 1", "Progression:Fail, Area 1, Level 2", "Save:Failed, 1" },
            GameAnalytics.Calls.Select(c => c.ToString().Replace("NewDesignEvent(", "").Replace("NewProgressionEvent(", "Progression:").TrimEnd(')')));
        Assert.Equal("Menu", Scene);
        // Leaving through the exit menu after a triggered save clears the saved progress.
        Assert.Null(setup.GameSaveManager.LoadProgress());
        // The static flag is reset here because it outlives the test.
        GameManager.TriggeredSave = false;

        Toolbox.UnityAnalytics.SendEvent("Menu", new Dictionary<string, object> { ["area"] = 2 });
        Toolbox.UnityAnalytics.SendEvent("Quit");
        Assert.Equal(new[] { "CustomEvent(Menu, {area=2})", "CustomEvent(Quit)" }, UnityEngine.Analytics.Analytics.Calls.Select(c => c.ToString()));
    }

    [Theory]
    [InlineData(2, 0, 0, 0, "0")]
    [InlineData(1, 1, 0, 0, "1")]
    [InlineData(0, 0, 0, 3, null)]
    public void MixedAttacksAreReportedOnlyForLevelsWithPlainAttacks(int body, int weapon, int shield, int skill, string mixed)
    {
        // Area index 0, level 0, labelled "Area 1 Level 0" in the behaviour event.
        CustomEventsData data = InLevel(DifficultyPackage.GetDifficultyNormal(), "hero", null, 0, 0).CustomEventsData;
        (data.Combat_BodyAttackCount, data.Combat_WeaponAttackCount, data.Combat_ShieldAttackCount, data.Combat_SkillAttackCount) = (body, weapon, shield, skill);
        data.SendEvents();
        var sent = GameAnalytics.Calls.Select(c => c.ToString()).ToList();
        // The mixed value is the single digit before the closing parenthesis, taken with
        // Substring(Length − 2, 1). Skill attacks alone send no event, so null is expected.
        Assert.Equal(mixed, sent.Where(c => c.StartsWith("NewDesignEvent(Combat:UsedMixedAttacks, ")).Select(c => c.Substring(c.Length - 2, 1)).SingleOrDefault());
        Assert.Equal(mixed == null ? null : "NewDesignEvent(Behaviour:Combat:VariedAttacks:Area 1 Level 0, " + mixed + ")", sent.SingleOrDefault(c => c.Contains("VariedAttacks")));
    }

    [Fact]
    public void SteamAchievementsUnlockOnceUnderOneLastingController()
    {
        var steamManager = Prefab("SteamManager");
        steamManager.AddComponent<SteamManager>();
        try
        {
            // Two controllers share one prefab: before any frame, Steam is in use but not yet
            // initialized.
            var steam = Add<SteamController>(new GameObject("SteamController"), "prefabSteamManager", steamManager);
            var second = Add<SteamController>(new GameObject("SteamController"), "prefabSteamManager", steamManager);
            Assert.True(SteamController.UseSteam && !steam.IsSteamInitialized);
            // After one frame the first controller is initialized and is the Instance, and the
            // second is destroyed.
            Engine.Frame(0.1f);
            Assert.True(steam.IsSteamInitialized);
            Assert.True(second == null);
            Assert.Same(steam, SteamController.Instance);

            // Unlocking CAGE twice, with a debug lock in between, leaves each achievement stored
            // once.
            steam.UnlockSteamAchievement("BOSS_1");
            steam.UnlockSteamAchievement("CAGE");
            steam.DEBUG_LockSteamAchievement("BOSS_1");
            steam.UnlockSteamAchievement("CAGE");
            Assert.Equal(new[] { "BOSS_1", "CAGE" }, Steamworks.SteamUserStats.StoredAchievements.OrderBy(a => a));
            // The controller survives the scene load.
            SceneManager.LoadScene("Menu");
            Engine.Frame(0.1f);
            Assert.True(steam != null);
        }
        finally
        {
            // UseSteam is static, so it is turned off even when an assertion fails, keeping later
            // tests off Steam.
            SteamController.UseSteam = false;
        }
    }
}
