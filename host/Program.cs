// The start: does the engine's part for the level generator (its prefab built in code), generates one
// level through Generator.SetupLevel, reads the level file back and prints it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using LevelGenerator;
using UnityEngine;
using UnityEngine.UI;
using TileType = BlueprintManager.TileType;

/// <summary>
/// Everything runs from Main in one pass: it wires the generator objects by reflection, generates
/// one level, reads the file back, draws the map with y growing upward, and prints tile and
/// resource counts.
/// </summary>
static class Program
{
    // One character per BlueprintManager.TileType, in the enum's order.
    const string Chars = " _.tsiwauEbHfTcY@RCIGVOhMWSex>nFZK~=B*&QJ#kqj+";

    static int Main(string[] args)
    {
        // Option fails only when a flag is followed by something that is not an int, such as
        // --seed abc; that prints the usage text and exits with code 2. A missing --seed takes
        // Environment.TickCount. A missing --size leaves 0, which BuildLoop reads as the default 5
        // to 7 size range.
        if (!Option(args, "--seed", Environment.TickCount, out int seed) || !Option(args, "--size", 0, out int size))
        {
            Console.Error.WriteLine("Usage: dotnet run --project host -- [--seed N] [--size N]");
            return 2;
        }
        // The seed is printed with the result, so the same UnityEngine.Random seed can be passed
        // back with --seed.
        UnityEngine.Random.InitState(seed);

        GameObject prefabs = new GameObject("Prefabs");
        // The objects the generator gets as its prefabs hang under this inactive object, like
        // prefab assets that are not live in the scene. The resource counter is added to it later
        // as well.
        prefabs.SetActive(false);
        Generator generator = BuildGenerator(prefabs.transform);
        LoopPackage loop = BuildLoop(size);

        // SetupLevel makes the level at once: no frame has to run before or after it.
        File.Delete(Path.Combine(Application.persistentDataPath, "level.dat"));
        try
        {
            // An exception from generation is logged and ends the run with exit code 1, before
            // anything is read back.
            generator.SetupLevel(0, "level.dat", loop);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return 1;
        }
        BlueprintManager blueprintManager = new GameObject("BlueprintManager").AddComponent<BlueprintManager>();
        // A new BlueprintManager, not the one under the prefabs, reads the file. Because the old
        // file was deleted before generation, only a file written in this run can be read here.
        LevelModel level = blueprintManager.GetLevelModel("level.dat");
        if (level == null)
        {
            Console.Error.WriteLine("No level was made (seed " + seed + ").");
            return 1;
        }

        char[,] map = new char[level.ArrayX, level.ArrayY];
        // Background water is drawn first and Tiles after it, so where both have a tile in one
        // cell, the Tiles entry wins.
        foreach (TileModel tile in level.BackgroundWater.Concat(level.Tiles))
        {
            // Positions outside the array are skipped rather than throwing. The (int) casts drop
            // any fraction, so an X of 2.7 lands in column 2.
            if (tile.X >= 0 && tile.Y >= 0 && tile.X < level.ArrayX && tile.Y < level.ArrayY)
            {
                map[(int)tile.X, (int)tile.Y] = Char(tile.Type);
            }
        }
        Console.WriteLine("Level (seed " + seed + ", " + generator.LevelGroupCount + " groups, " + level.ArrayX + "x" + level.ArrayY + "):");
        // Rows print from the highest y down, so y grows upward on screen.
        for (int y = level.ArrayY - 1; y >= 0; y--)
        {
            // Cells no tile reached still hold '\0' and print as spaces, and TrimEnd drops the
            // blanks at the end of each row.
            Console.WriteLine(new string(Enumerable.Range(0, level.ArrayX).Select(x => map[x, y] == '\0' ? ' ' : map[x, y]).ToArray()).TrimEnd());
        }
        // Each tile type present is listed once, in enum order, with its map character.
        Console.WriteLine("Legend: " + string.Join("  ", level.Tiles.Concat(level.BackgroundWater).Select(t => t.Type).Distinct().OrderBy(t => t).Select(t => Char(t) + " " + t)));
        Console.WriteLine("Exit direction: " + level.ExitDirection);
        // Only water and bridge tiles among the background water are counted; any other types
        // there are left out of these two numbers.
        Console.WriteLine(level.AddWater
            ? "Water: " + level.BackgroundWater.Count(t => t.Type == TileType.Water) + " water and " + level.BackgroundWater.Count(t => t.Type == TileType.Bridge) + " bridge tiles, from (" + level.WaterStartX + "," + level.WaterStartY + ") to (" + level.WaterEndX + "," + level.WaterEndY + ")"
            : "Water: none");

        // The counts as the resource distribution test scene shows them, in its text fields.
        ResourceDistributionTestManager counter = prefabs.AddComponent<ResourceDistributionTestManager>();
        // Each non-public instance field of type Text gets its own Text component, so the private
        // CountTiles method has a Text to write each count into.
        FieldInfo[] texts = typeof(ResourceDistributionTestManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(Text)).ToArray();
        foreach (FieldInfo field in texts)
        {
            field.SetValue(counter, prefabs.AddComponent<Text>());
        }
        typeof(ResourceDistributionTestManager).GetMethod("CountTiles", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(counter, new object[] { level });
        // Each label is the field name with its first nine characters (the length of "textCount")
        // cut off, so a field textCountFoo prints "Foo" followed by its text. textCountGroups is
        // left out because the group count is already printed above from LevelGroupCount.
        Console.WriteLine("Resources: " + string.Join(", ", texts.Where(f => f.Name != "textCountGroups").Select(f => f.Name.Substring("textCount".Length) + " " + ((Text)f.GetValue(counter)).text)));
        return 0;
    }

    /// <summary>The number after name, or fallback when name is not given; false when it is not a number.</summary>
    static bool Option(string[] args, string name, int fallback, out int value)
    {
        // The fallback is returned with true when the name is absent or is the last argument.
        // Otherwise the result is that of int.TryParse, which leaves 0 in value on failure, so
        // --size x gives false and 0.
        int i = Array.IndexOf(args, name);
        value = fallback;
        return i < 0 || i + 1 >= args.Length || int.TryParse(args[i + 1], out value);
    }

    static char Char(TileType type)
    {
        // Values past the end of Chars print as '?'.
        return (int)type < Chars.Length ? Chars[(int)type] : '?';
    }

    /// <summary>The level generator object as its prefab holds it, its references set as the inspector sets them.</summary>
    static Generator BuildGenerator(Transform prefabs)
    {
        GameObject groupGenerator = new GameObject("GroupGenerator");
        groupGenerator.transform.SetParent(prefabs);
        // Only maxGroupSize is set on the group generator; its other fields keep their defaults.
        Set(groupGenerator.AddComponent<GroupGenerator.GroupGenerator>(), "maxGroupSize", 10);
        GameObject blueprintManager = new GameObject("BlueprintManager");
        blueprintManager.transform.SetParent(prefabs);
        blueprintManager.AddComponent<BlueprintManager>();

        // All of the generator's parts share one object. The Set calls below copy the references
        // the inspector would hold, by field name.
        GameObject go = new GameObject("Generator");
        Generator generator = go.AddComponent<Generator>();
        ScenarioGenerator scenarioGenerator = go.AddComponent<ScenarioGenerator>();
        ScenarioManager scenarioManager = go.AddComponent<ScenarioManager>();
        GroupManager groupManager = go.AddComponent<GroupManager>();
        PlaceManager placeManager = go.AddComponent<PlaceManager>();
        PlaceContent placeContent = go.AddComponent<PlaceContent>();
        TileManager tileManager = go.AddComponent<TileManager>();
        LevelExporter levelExporter = go.AddComponent<LevelExporter>();

        Set(generator, "tileManager", tileManager);
        Set(generator, "levelExporter", levelExporter);
        Set(generator, "scenarioManager", scenarioManager);
        Set(generator, "scenarioGenerator", scenarioGenerator);
        Set(generator, "placeManager", placeManager);
        Set(scenarioManager, "groupManager", groupManager);
        Set(scenarioManager, "placeManager", placeManager);
        Set(tileManager, "prefabGroupGenerator", groupGenerator);
        Set(tileManager, "prefabBlueprintManager", blueprintManager);
        Set(tileManager, "placeManager", placeManager);
        // There are three richness levels, with count ranges 1–3, 3–5 and 5–7. Each tuple's items
        // fill richness, minCount and maxCount in turn; the calls chain because Set returns its
        // target.
        Set(tileManager, "resourceStates", new[] { (ResourceState.ResourceRichness.Poor, 1, 3), (ResourceState.ResourceRichness.Normal, 3, 5), (ResourceState.ResourceRichness.Rich, 5, 7) }
            .Select(r => Set(Set(Set(new ResourceState(), "richness", r.Item1), "minCount", r.Item2), "maxCount", r.Item3)).ToList());
        // Each entry lists tile types with the cells they may take, relative to the place. Mine
        // lists Stone twice, which gives two Stone tiles in tiles but only one Stone entry in
        // positions.
        Set(placeContent, "places", new[]
        {
            Place(NamePlace.House_Workbench, (TileType.House, new[] { (0, 0), (1, 0) }), (TileType.WorkBench, new[] { (0, 1), (1, 1), (0, -1) })),
            Place(NamePlace.RepairStation, (TileType.Repair, new[] { (0, 0) }), (TileType.WeaponSmith, new[] { (1, 0), (0, 1) })),
            Place(NamePlace.WeaponShop, (TileType.WeaponShop, new[] { (0, 0) })),
            Place(NamePlace.Mine, (TileType.Mine, new[] { (0, 0) }), (TileType.Stone, new[] { (1, 0), (-1, 0) }), (TileType.Stone, new[] { (1, 0), (-1, 0) })),
        });
        return generator;
    }

    /// <summary>A place as the inspector holds it: its tiles in order, and per tile type the cells it may take.</summary>
    static Place Place(NamePlace name, params (TileType type, (int x, int y)[] cells)[] tiles)
    {
        // tiles keeps every entry in order, duplicates included. positions has one PlaceTile per
        // distinct type, in first-seen order, and takes only the cells of that type's first entry:
        // Mine gives tiles Mine, Stone, Stone and positions Mine (0,0), Stone (1,0),(-1,0).
        Place place = Set(Set(new Place(), "name", name), "tiles", tiles.Select(t => t.type).ToArray());
        place.positions = tiles.GroupBy(t => t.type)
            .Select(g => Set(Set(new PlaceTile(), "type", g.Key), "positions", g.First().cells.Select(c => new Tile.Position(c.x, c.y)).ToArray())).ToArray();
        return place;
    }

    /// <summary>A loop package with values of the kind the level tables give for a first area.</summary>
    static LoopPackage BuildLoop(int size)
    {
        // A --size above 0 fixes both ends of LevelSize to that value; 0 or less keeps the 5 to 7
        // range. Gamble is the only unique tile type, and no boss is set.
        LoopPackage loop = new LoopPackage
        {
            IsInLoop = true,
            LevelCount = 3,
            LevelSize = size > 0 ? MinMax(size, size) : MinMax(5, 7),
            CountBerries = MinMax(1, 2),
            CountChest = MinMax(1, 2),
            CountRepair = MinMax(0, 1),
            CountSpawn = MinMax(1, 2),
            CountTraps = MinMax(0, 1),
            CountPlaces = MinMax(1, 3),
            AllowAllTiles = true,
            AllowedPlaces = new[] { NamePlace.House_Workbench, NamePlace.RepairStation, NamePlace.WeaponShop, NamePlace.Mine }.ToList(),
            UniqueTiles = new[] { TileType.Gamble }.ToList(),
            Boss = EnemyManager.EnemyType.None,
            ResourceTileDistribution = new TableResourceTileDistribution(),
        };
        // Weight i goes to TileWeights[i] by index, so the order here follows the table's entries.
        // Any entries past the seventh keep the values the new table gave them.
        int[] weights = { 12, 2, 10, 2, 4, 3, 1 };
        for (int i = 0; i < weights.Length; i++)
        {
            loop.ResourceTileDistribution.TileWeights[i].Weight = weights[i];
        }
        return loop;
    }

    static MinMax MinMax(int min, int max)
    {
        return new MinMax { Min = min, Max = max };
    }

    static T Set<T>(T target, string field, object value)
    {
        // GetField searches typeof(T), the static type at the call, for public or non-public
        // instance fields. A private field declared on a base class is not found, and a name that
        // is not found gives null, so SetValue then throws a NullReferenceException.
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }
}
