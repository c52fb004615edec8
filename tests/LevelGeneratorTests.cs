/*
 * Tests the level generator at three levels: whole generated levels, single private TileManager
 * steps, and the two test scenes. GeneratorPrefab puts Generator, TileManager, ScenarioManager,
 * PlaceManager and their helpers on one object and sets their references to each other. Tests
 * instantiate that prefab, call SetupLevel and read the written file back through
 * BlueprintManager. Other tests fill the private fields that a TileManager step uses and call the
 * step by reflection. The two scene tests use PackagePrefabs, whose level table has a single row
 * per table, and run one frame so that the scene's manager generates a level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LevelGenerator;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using TileType = BlueprintManager.TileType;

public class LevelGeneratorTests : GameTest
{
    /// <summary>The level generator prefab: its components referencing each other, one place, one resource state of three tiles.</summary>
    GameObject GeneratorPrefab()
    {
        GameObject groupGenerator = Prefab("GroupGenerator");
        // Group generator template with groups of at most 10 nodes; the tile manager gets it as a
        // prefab reference rather than an instance.
        Set(groupGenerator.AddComponent<GroupGenerator.GroupGenerator>(), "maxGroupSize", 10);
        GameObject blueprintManager = Prefab("BlueprintManager");
        blueprintManager.AddComponent<BlueprintManager>();
        GameObject go = Prefab("Generator");
        var generator = go.AddComponent<Generator>();
        var placeManager = go.AddComponent<PlaceManager>();
        var scenarioManager = go.AddComponent<ScenarioManager>();
        var tileManager = go.AddComponent<TileManager>();
        // Each cross-reference is set by field name; Generator, ScenarioManager and TileManager
        // all receive the same PlaceManager instance.
        Set(generator, "scenarioGenerator", go.AddComponent<ScenarioGenerator>());
        Set(generator, "levelExporter", go.AddComponent<LevelExporter>());
        Set(generator, "scenarioManager", scenarioManager);
        Set(generator, "tileManager", tileManager);
        Set(generator, "placeManager", placeManager);
        Set(scenarioManager, "groupManager", go.AddComponent<GroupManager>());
        Set(scenarioManager, "placeManager", placeManager);
        // The house with a workbench from House is the only place offered.
        Set(go.AddComponent<PlaceContent>(), "places", new[] { House() });
        Set(tileManager, "prefabGroupGenerator", groupGenerator);
        Set(tileManager, "prefabBlueprintManager", blueprintManager);
        Set(tileManager, "placeManager", placeManager);
        // One resource state with minimum and maximum both 3, so each group gets three resource
        // tiles; four groups give the twelve trees counted below.
        Set(tileManager, "resourceStates", new List<ResourceState> { Set(Set(new ResourceState(), "minCount", 3), "maxCount", 3) });
        return go;
    }

    static Place House()
    {
        // Each PlaceTile lists candidate cells for its type: the house may take (0, 0) or (1, 0),
        // and the bench (0, 0) or (0, 1). The two sets overlap at (0, 0), and a later test checks
        // the two tiles never share a cell.
        var house = Set(new PlaceTile(), "type", TileType.House);
        Set(house, "positions", new[] { new Tile.Position(0, 0), new Tile.Position(1, 0) });
        var bench = Set(new PlaceTile(), "type", TileType.WorkBench);
        Set(bench, "positions", new[] { new Tile.Position(0, 0), new Tile.Position(0, 1) });
        var place = Set(Set(new Place(), "name", NamePlace.House_Workbench), "tiles", new[] { TileType.House, TileType.WorkBench });
        place.positions = new[] { house, bench };
        return place;
    }

    static MinMax Range(int n)
    {
        // With Min equal to Max, any value drawn from this range is n.
        return new MinMax { Min = n, Max = n };
    }

    static LoopPackage Loop(int groups, int chests)
    {
        // A three-level loop where only the number of groups and chests varies: no berries,
        // repairs, spawns, traps or boss, and exactly one place, the allowed house.
        var loop = new LoopPackage
        {
            AllowAllTiles = true, LevelCount = 3, LevelSize = Range(groups), CountBerries = Range(0), CountChest = Range(chests), CountRepair = Range(0),
            CountSpawn = Range(0), CountTraps = Range(0), CountPlaces = Range(1), Boss = EnemyManager.EnemyType.None,
            AllowedPlaces = new List<NamePlace> { NamePlace.House_Workbench }, UniqueTiles = new List<TileType>(),
            ResourceTileDistribution = new TableResourceTileDistribution(),
        };
        // The first resource weight is raised to 1000; the first test expects all twelve resource
        // tiles to be trees.
        loop.ResourceTileDistribution.TileWeights[0].Weight = 1000;
        return loop;
    }

    /// <summary>A game package prefab with one loop whose blueprint names Level.Test everywhere, and a level table with one
    /// Level.Test row per table: the given number of groups and berries, resources split between trees and stones.</summary>
    (GameObject package, GameObject table) PackagePrefabs(int groups, int berries)
    {
        GameObject loop = Prefab("Loop");
        loop.AddComponent<LoopPackageBlueprintContainer>();
        GameObject package = Prefab("GamePackageContainer");
        package.tag = "GamePackageContainer";
        // The package's session gets the single loop prefab as its loop list.
        Set(package.AddComponent<GamePackageContainer>().GamePackage.SessionPackage, "prefabLoops", new[] { loop });

        GameObject tableObject = Prefab("LevelPackageTable");
        var table = tableObject.AddComponent<LevelPackageTable>();
        // Every private array field of the table gets one row, built by reflection so that no
        // field names are listed here; the specific rows are adjusted afterwards.
        foreach (FieldInfo f in typeof(LevelPackageTable).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType.IsArray))
        {
            object row = Activator.CreateInstance(f.FieldType.GetElementType());
            foreach (FieldInfo r in row.GetType().GetFields())
            {
                // In each row, array fields become empty arrays and MinMax fields become a zero
                // range; every other field is written back with its own value, so it stays
                // unchanged.
                r.SetValue(row, r.FieldType.IsArray ? Array.CreateInstance(r.FieldType.GetElementType(), 0) : r.FieldType == typeof(MinMax) ? Range(0) : r.GetValue(row));
            }
            // Array.CreateInstance makes an array of the row's exact element type, since
            // FieldInfo.SetValue rejects an object[] for a typed array field.
            Array rows = Array.CreateInstance(row.GetType(), 1);
            rows.SetValue(row, 0);
            f.SetValue(table, rows);
        }
        ((TableMinMax[])Get(table, "TableLevelSize"))[0].Size = Range(groups);
        ((TableMinMax[])Get(table, "TableCountBerries"))[0].Size = Range(berries);
        ((TableLoopLength[])Get(table, "TableLoopLength"))[0].Length = 3;
        ((TableBoss[])Get(table, "TableBoss"))[0].Boss = EnemyManager.EnemyType.None;
        List<TableResourceTileDistribution.TileWeight> weights = ((TableResourceTileDistribution[])Get(table, "TableResourceTileDistribution"))[0].TileWeights;
        // Tree and stone get equal weight, so the distribution test checks only that their counts
        // add up to twelve.
        weights.First(w => w.Tile == TileType.Tree).Weight = 1000;
        weights.First(w => w.Tile == TileType.Stone).Weight = 1000;
        return (package, tableObject);
    }

    static int Count(LevelModel level, TileType type)
    {
        return level.Tiles.Count(t => t.Type == type);
    }

    [Fact]
    public void SetupLevelWritesALevelFileThatReadsBackWithTilesExitAndWater()
    {
        Generator generator = UnityEngine.Object.Instantiate(GeneratorPrefab()).GetComponent<Generator>();
        // Five chests for four groups: the start group takes none and no group takes two, so three are placed.
        generator.SetupLevel(0, "level.dat", Loop(4, 5));
        // A fresh BlueprintManager reads the written file back.
        LevelModel level = new GameObject("BlueprintManager").AddComponent<BlueprintManager>().GetLevelModel("level.dat");

        Assert.NotNull(level);
        Assert.Equal(4, generator.LevelGroupCount);
        Assert.Equal(3, Count(level, TileType.Chest));
        Assert.Equal(1, Count(level, TileType.PlayerStart));
        Assert.Equal(4 * 3, level.Tiles.Count(t => t.Type == TileType.Tree));
        Assert.Equal(level.Tiles.Count, level.Tiles.Select(t => (t.X, t.Y)).Distinct().Count());
        Assert.Equal(level.Tiles.Count, level.Tiles.Select(t => t.ID).Distinct().Count());
        // Coordinates start at 0 on both axes and reach ArrayX - 1 and ArrayY - 1, so the array
        // size fits the tiles exactly.
        Assert.Equal((0f, 0f), (level.Tiles.Min(t => t.X), level.Tiles.Min(t => t.Y)));
        Assert.Equal(level.ArrayX - 1, level.Tiles.Max(t => t.X));
        Assert.Equal(level.ArrayY - 1, level.Tiles.Max(t => t.Y));

        TileModel exit = level.Tiles.Single(t => t.Type == TileType.Exit);
        TileModel entry = level.Tiles.Single(t => t.Type == TileType.ExitEntry);
        // The exit lies one step from its entry in ExitDirection: for example, an entry at (4, 7)
        // facing Up puts the exit at (4, 8).
        var step = new Dictionary<TileManager.ExitSpawnOptions.Direction, (float, float)>
        {
            { TileManager.ExitSpawnOptions.Direction.Left, (-1, 0) }, { TileManager.ExitSpawnOptions.Direction.Right, (1, 0) },
            { TileManager.ExitSpawnOptions.Direction.Up, (0, 1) }, { TileManager.ExitSpawnOptions.Direction.Down, (0, -1) },
        }[level.ExitDirection];
        Assert.Equal((entry.X + step.Item1, entry.Y + step.Item2), (exit.X, exit.Y));

        // The river runs straight down one column from its start to its end; where it crosses land it is a tile.
        Assert.True(level.AddWater);
        Assert.All(level.BackgroundWater, w => Assert.Equal(level.WaterStartX, (int)w.X));
        // One water cell per row from WaterEndY up to WaterStartY: a start of 9 and an end of 2
        // give 8 cells.
        Assert.Equal(level.WaterStartY - level.WaterEndY + 1, level.BackgroundWater.Count);
        // The number of water cells covered by a tile must equal the number of Water and Bridge
        // tiles.
        Assert.Equal(level.BackgroundWater.Count(w => level.Tiles.Any(t => t.X == w.X && t.Y == w.Y)), level.Tiles.Count(t => t.Type == TileType.Water || t.Type == TileType.Bridge));
    }

    [Fact]
    public void ASecondLevelFromTheSameGeneratorHasWaterOnlyWithARiver()
    {
        Generator generator = UnityEngine.Object.Instantiate(GeneratorPrefab()).GetComponent<Generator>();
        var tileManager = generator.GetComponent<TileManager>();
        generator.SetupLevel(0, "first.dat", Loop(4, 0));
        // The first level gets a river.
        Assert.True(tileManager.SuccessfulWater);

        // The generator's retries and later levels reuse the same tile manager.
        generator.SetupLevel(0, "second.dat", Loop(4, 0));
        // After the second level, the water list is non-empty exactly when that level got a river.
        Assert.Equal(tileManager.SuccessfulWater, tileManager.GlobalWaterList.Count > 0);
    }

    [Fact]
    public void TheRiverCanStartInTheLastCandidateColumn()
    {
        var tileManager = new GameObject("TileManager").AddComponent<TileManager>();
        var starts = new HashSet<float>();
        for (int i = 0; i < 20; i++)
        {
            // The three candidate columns are set again before each draw, so every draw starts
            // from the same list. If the picks were uniform, the chance of missing a column in 20
            // draws would be about 3 × (2/3)^20 ≈ 0.0009.
            Set(tileManager, "possibleWaterStartPosition", new List<Vector2> { new Vector2(0, 3), new Vector2(1, 3), new Vector2(2, 3) });
            typeof(TileManager).GetMethod("PickWaterStartPosition", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tileManager, null);
            starts.Add(tileManager.WaterStartPosition.x);
        }
        Assert.Equal(new HashSet<float> { 0, 1, 2 }, starts);
    }

    [Fact]
    public void InTheNeckensLevelTheStartTakesTheGroupNodeFarthestFromTheRock()
    {
        // The group sits at (10, 0) and the rock at (12, 0): node (5, 0) lies 3 from it, node (0, 0) only 2.
        var tileManager = new GameObject("TileManager").AddComponent<TileManager>();
        tileManager.Tiles.Add(new NodeTile { Position = new Vector2(12, 0), Type = TileType.NeckenRock });
        Set(tileManager, "currentScenarioGroup", new GroupBlueprint { Position = new Vector2(10, 0) });
        Set(tileManager, "currentAvailableList", new List<Vector2> { new Vector2(0, 0), new Vector2(5, 0) });
        var placed = new List<NodeTile>();
        Set(tileManager, "currentGroupTiles", placed);
        // HandleStart is private and takes a plan whose boss is the Necken; the fields set above
        // are the only state this test gives it.
        typeof(TileManager).GetMethod("HandleStart", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(tileManager, new object[] { new ScenarioPlan { Boss = EnemyManager.EnemyType.Boss_Necken } });
        Assert.Equal(new Vector2(5, 0), placed.Single(t => t.Type == TileType.PlayerStart).Position);
    }

    /// <summary>
    /// A serializable TileModel subtype declared only inside this test class.
    /// </summary>
    [Serializable]
    class ForeignTile : TileModel
    {
    }

    [Fact]
    public void LoadLevelGivesNullForAMissingFileAndForAFileHoldingAForeignType()
    {
        var level = new LevelModel();
        level.Tiles.Add(new ForeignTile());
        // Exporting still succeeds and writes a non-empty file, even though loading that file must
        // fail.
        Assert.True(LevelExporter.ExportLevel(level, "foreign.dat"));
        Assert.True(new FileInfo(Path.Combine(DataFolder, "foreign.dat")).Length > 0);

        Assert.Null(LevelExporter.LoadLevel("foreign.dat"));
        Assert.Null(LevelExporter.LoadLevel("missing.dat"));
    }

    [Fact]
    public void ResourceDistributionTestSceneCountsTheResourceTilesOfAGeneratedLevel()
    {
        (GameObject package, GameObject table) = PackagePrefabs(4, 2);
        // Only the package is instantiated; the generator, table and blueprint manager are handed
        // to the manager as prefabs.
        UnityEngine.Object.Instantiate(package);
        var manager = new GameObject("ResourceDistributionTest").AddComponent<ResourceDistributionTestManager>();
        Set(manager, "prefabLevelGenerator", GeneratorPrefab());
        Set(manager, "prefabLevelPackageTable", table);
        Set(manager, "prefabBlueprintManager", Prefab("BlueprintManager").AddComponent<BlueprintManager>().gameObject);
        var texts = new Dictionary<string, Text>();
        // Each private Text field gets its own Text, stored in texts under the field's name so the
        // asserts can look it up by that name.
        foreach (FieldInfo f in typeof(ResourceDistributionTestManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(Text)))
        {
            Set(manager, f.Name, texts[f.Name] = new GameObject(f.Name).AddComponent<Text>());
        }

        Engine.Frame(0.1f);

        // Some counts end in an asterisk, as "6*" does; TrimEnd removes it before parsing.
        int Value(string name) => int.Parse(texts[name].text.TrimEnd('*'));
        Assert.Equal("4", texts["textCountGroups"].text);
        // Berries go to groups other than the start, one each; each berry tile gives 3 health.
        Assert.Equal("2", texts["textCountBerries"].text);
        Assert.Equal("6*", texts["textCountResourceHealth"].text);
        // Three resource tiles per group, each a tree or a stone by the table's weights.
        Assert.Equal(4 * 3, Value("textCountTree") + Value("textCountStone"));
        // Each tree yields 3 wood and each stone 3 stone: 5 trees and 7 stones would give 15 wood
        // and 21 stone.
        Assert.Equal(3 * Value("textCountTree"), Value("textCountResourceWood"));
        Assert.Equal(3 * Value("textCountStone"), Value("textCountResourceStone"));
        Assert.Equal(0, Value("textCountIron") + Value("textCountTreeBig"));
    }

    [Fact]
    public void LevelGeneratorTestSceneGeneratesALevelFromTheGamePackagesLoop()
    {
        (GameObject package, GameObject table) = PackagePrefabs(5, 1);
        // Named Generator so that GameObject.Find below can locate the instance.
        UnityEngine.Object.Instantiate(GeneratorPrefab()).name = "Generator";
        var manager = new GameObject("Manager").AddComponent<Manager>();
        Set(manager, "gamePackage", package.GetComponent<GamePackageContainer>());
        Set(manager, "prefabLevelPackageTable", table);

        Engine.Frame(0.1f);

        // The loop's level size of 5 comes from the table's TableLevelSize row, and the generator
        // used the same number as its group count.
        LoopPackage loop = UnityEngine.Object.FindObjectOfType<GamePackageContainer>().GamePackage.LoopPackage;
        Assert.True(loop.IsInLoop);
        Assert.Equal(5, loop.LevelSize.Max);
        Assert.Equal(5, GameObject.Find("Generator").GetComponent<Generator>().LevelGroupCount);
        Assert.True(File.Exists(Path.Combine(DataFolder, "level.dat")));
    }

    [Fact]
    public void APlaceFitsOnlyWhereEveryTileLandsOnANodeOfTheGroup()
    {
        var blueprint = new PlaceBlueprint();
        // A house at (0, 0) with a bench to its right at (1, 0).
        blueprint.Tiles.Add(new NodeTile { Type = TileType.House, Position = new Vector2(0, 0) });
        blueprint.Tiles.Add(new NodeTile { Type = TileType.WorkBench, Position = new Vector2(1, 0) });
        List<GroupGenerator.NodeModel> Nodes(params (int x, int y)[] cells) => cells.Select(c => new GroupGenerator.NodeModel { Position = new Vector2(c.x, c.y) }).ToList();

        Vector2 position = new Vector2(-1, -1);
        // From start (4, 4) the bench would need (5, 4), which is missing; from (4, 5) it lands on
        // (5, 5), so that start fits and is returned through position.
        Assert.True(GroupManager.PlaceFitsInGroup(ref position, blueprint, Nodes((4, 4), (4, 5), (5, 5))));
        Assert.Equal(new Vector2(4, 5), position);
        // Without (5, 5), no start has a node to its right.
        Assert.False(GroupManager.PlaceFitsInGroup(ref position, blueprint, Nodes((4, 4), (4, 5), (4, 6))));
        // A null blueprint gives false even for a pair of nodes side by side.
        Assert.False(GroupManager.PlaceFitsInGroup(ref position, null, Nodes((4, 4), (5, 4))));
    }

    [Fact]
    public void APlacesTilesTakeDistinctCellsAndATileWithoutCellsIsLeftOutOrSpoilsThePlace()
    {
        var placeManager = new GameObject("Places").AddComponent<PlaceManager>();
        Place house = House();
        // The crowded place names three houses but has only the house's PlaceTile with its two
        // cells; the broken place names a Gamble tile that has no PlaceTile.
        Place crowded = Set(Set(new Place(), "name", NamePlace.Village), "tiles", new[] { TileType.House, TileType.House, TileType.House });
        crowded.positions = new[] { house.positions[0] };
        Place broken = Set(Set(new Place(), "name", NamePlace.Gamble), "tiles", new[] { TileType.Gamble });
        broken.positions = new PlaceTile[0];
        Set(placeManager.gameObject.AddComponent<PlaceContent>(), "places", new[] { house, crowded, broken });

        // Cells are chosen at random, so ten draws check that the house and bench never both take
        // the shared cell (0, 0).
        for (int i = 0; i < 10; i++)
        {
            PlaceBlueprint blueprint = placeManager.GetPlaceBlueprint(NamePlace.House_Workbench);
            Assert.Equal(new[] { TileType.House, TileType.WorkBench }, blueprint.Tiles.Select(t => t.Type));
            Assert.NotEqual(blueprint.Tiles[0].Position, blueprint.Tiles[1].Position);
        }
        // Three houses for two cells: the third is left out.
        Assert.Equal(2, placeManager.GetPlaceBlueprint(NamePlace.Village).Tiles.Count);
        // A tile type with no cells spoils the whole place, so no blueprint is returned.
        Assert.Null(placeManager.GetPlaceBlueprint(NamePlace.Gamble));
    }
}
