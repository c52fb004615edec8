/*
 * Drives the level editor through simulated mouse and keyboard input, then checks the grid, the
 * tile objects, the statistics text and the saved file. Each test first builds the editor with
 * Scene, which registers the tile and menu prefabs and the sprites as resources, wires the manager
 * and runs two frames. After that, the helpers At, Click, Key and Pick send input one frame at a
 * time, and Level and TileObject read the results back. The constructor clears the grid's static
 * field, and xUnit makes a new instance for each test, so every test starts with no grid.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DemBuilder;
using LevelGenerator;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using EditorGrid = DemBuilder.Grid;
using EditorManager = DemBuilder.GameManager;
using TileType = BlueprintManager.TileType;

/// <summary>The level editor scene (DemBuilder).</summary>
public class LevelEditorTests : GameTest
{
    /// <summary>
    /// Separate sprite instances, so Assert.Same can tell which one a renderer shows: tree and
    /// stone are registered as tile sprites, and rat is preset on the tile prefab's ExtraIcon.
    /// </summary>
    readonly Sprite tree = new Sprite(), stone = new Sprite(), rat = new Sprite();

    public LevelEditorTests()
    {
        // The grid is a static singleton that would outlive the previous test's scene.
        typeof(EditorGrid).GetField("grid", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// Sets the tag in the initializer and then parents the object; a null parent leaves it at the
    /// scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>The editor scene: prefabs under an inactive holder, camera, labels, managers; one frame run.</summary>
    EditorManager Scene()
    {
        var prefabs = Make("Prefabs");
        // The holder is deactivated before its children are made, so the templates tagged Tile and
        // MenuObject stay inactive, and FindGameObjectsWithTag, which returns only active objects,
        // leaves them out of the later counts.
        prefabs.SetActive(false);
        var tile = Make("Tile", prefabs.transform, "Tile");
        tile.AddComponent<SpriteRenderer>();
        tile.AddComponent<TileScript>();
        Make("Icon", tile.transform).AddComponent<SpriteRenderer>();
        // The second test expects this rat sprite to be cleared by a right click on the Extra
        // layer.
        Make("ExtraIcon", tile.transform).AddComponent<SpriteRenderer>().sprite = rat;
        Resources.Register("Prefabs/Tile", tile);
        var entry = Make("TileMenuObject", prefabs.transform, "MenuObject");
        entry.AddComponent<Image>();
        entry.AddComponent<MenuObjectScript>();
        Make("Icon", entry.transform).AddComponent<Image>();
        Resources.Register("Prefabs/TileMenuObject", entry);
        Resources.Register("Sprites/Tiles/tree", tree);
        Resources.Register("Sprites/Tiles/stone", stone);

        Make("Camera", null, "MainCamera").AddComponent<Camera>().gameObject.AddComponent<MoveCamera>();
        Make("MenuSheet", null, "MenuSheet");
        foreach (string label in new[] { "TileType", "HoveringType", "HoveringExtraType", "HoveringPosition" })
        {
            Make(label).AddComponent<GUIText>();
        }
        var manager = Make("GameManager").AddComponent<EditorManager>();
        // Wires the save folder and the file-name field; the first test edits this Text to choose
        // the name that F6 saves under.
        Set(manager, "filePath", "Levels");
        Set(manager, "fileInputText", Make("FileName").AddComponent<Text>());
        Make("StatisticsText").AddComponent<Text>();
        Make("StatisticsManager").AddComponent<StatisticsManager>();
        Make("GuiManager").AddComponent<GuiManager>();
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
        return manager;
    }

    /// <summary>Puts the mouse over the centre of tile index (x, y).</summary>
    static void At(int x, int y)
    {
        // The centre of tile index (x, y) is ((x + 0.5) * 1.3, (y + 0.5) * 1.3) in world space, so
        // (2, 1) maps to (3.25, 1.95), which the main camera turns into screen coordinates;
        // TileObject uses the same formula, so the two helpers agree.
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3((x + 0.5f) * 1.3f, (y + 0.5f) * 1.3f)));
    }

    static void Click(int button, int x, int y)
    {
        // The button is held for exactly one frame and released afterwards, so the editor sees one
        // click per call.
        At(x, y);
        Input.PressMouseButton(button);
        Engine.Frame(0.1f);
        Input.ReleaseMouseButton(button);
    }

    static void Key(KeyCode key)
    {
        // Like Click, the key is down for one frame only.
        Input.PressKey(key);
        Engine.Frame(0.1f);
        Input.ReleaseKey(key);
    }

    static void Pick(string entry)
    {
        // If no palette entry has that name, Find returns null and the GetComponent call throws,
        // which fails the test.
        GameObject.Find("MenuIcon_" + entry).GetComponent<MenuObjectScript>().OnMouseDown();
    }

    static string Level(EditorGrid grid)
    {
        // Each tile becomes a word such as "Stone@0,2", in the order GenerateLevel returns them,
        // and the words are joined with spaces.
        return string.Join(" ", grid.GenerateLevel().Select(t => $"{t.Type}@{t.Position.x},{t.Position.y}"));
    }

    static GameObject TileObject(int x, int y)
    {
        // Single fails the test when no active Tile object, or more than one, sits at that centre;
        // the cast to Vector2 ignores z.
        return GameObject.FindGameObjectsWithTag("Tile").Single(o => (Vector2)o.transform.position == new Vector2((x + 0.5f) * 1.3f, (y + 0.5f) * 1.3f));
    }

    [Fact]
    public void EditorPlacesChangesRemovesMarksSavesAndLoadsTiles()
    {
        EditorManager manager = Scene();
        EditorGrid grid = manager.grid;
        // The palette holds one entry fewer than there are TileType values.
        Assert.Equal(Enum.GetValues(typeof(TileType)).Length - 1, GameObject.FindGameObjectsWithTag("MenuObject").Length);

        Pick("Tree");
        // A negative index is accepted; (-1, 0) later becomes the player start.
        Click(0, -1, 0);
        Click(0, 0, 2);
        Click(0, 2, 1);
        Pick("Stone");
        // Left-clicking the occupied tile at (0, 2) with Stone selected replaces the tree; the
        // right click then takes the tree at (2, 1) out of the level.
        Click(0, 0, 2);
        Click(1, 2, 1);
        Assert.Equal("Wood: 1 (3)\nStone: 1 (3)\nGold: 0 (0)", GameObject.Find("StatisticsText").GetComponent<Text>().text);
        Assert.Same(stone, TileObject(0, 2).transform.Find("Icon").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Tile").Length);

        At(5, 5);
        // H over the empty spot (5, 5) adds nothing to the level; H over the tree at (-1, 0) turns
        // it into the PlayerStart.
        Key(KeyCode.H);
        At(-1, 0);
        Key(KeyCode.H);
        Assert.Equal("PlayerStart@-1,0 Stone@0,2", Level(grid));

        Text fileName = (Text)Get(manager, "fileInputText");
        Key(KeyCode.F6);
        // With the file-name field still empty, F6 writes nothing.
        Assert.Empty(Directory.GetFiles(DataFolder));
        fileName.text = "edited";
        Key(KeyCode.F6);
        LevelModel saved = LevelExporter.LoadLevel("edited");
        // The tiles span x from -1 to 0 and y from 0 to 2, so the saved level is 2 wide and 3
        // high.
        Assert.Equal((2, 3), (saved.ArrayX, saved.ArrayY));

        // An unsaved edit is discarded by loading the saved level.
        Click(0, 1, 0);
        // This stone at (1, 0) is not in the file.
        Assert.Equal("PlayerStart@-1,0 Stone@0,2 Stone@1,0", Level(grid));
        Key(KeyCode.F8);
        // F8 drops the unsaved stone, and the saved tiles return shifted one column, from (-1, 0)
        // and (0, 2) to (0, 0) and (1, 2), because the file stores coordinates from 0.
        Assert.Equal("PlayerStart@0,0 Stone@1,2", Level(grid));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Tile").Length);
        Assert.Same(stone, TileObject(1, 2).transform.Find("Icon").GetComponent<SpriteRenderer>().sprite);
        // The statistics are rebuilt from the loaded level, which has no trees.
        Assert.Equal("Wood: 0 (0)\nStone: 1 (3)\nGold: 0 (0)", GameObject.Find("StatisticsText").GetComponent<Text>().text);
    }

    [Fact]
    public void LayerButtonRebuildsPaletteRightClickOnExtraKeepsTileAndCameraPansAndZooms()
    {
        EditorManager manager = Scene();
        Pick("Stone");
        Click(0, 1, 1);
        // The button is added after the scene has started, so one frame runs before it is clicked.
        var layerButton = Make("LayerButton").AddComponent<ChangeLayerScript>();
        Engine.Frame(0.1f);
        layerButton.OnMouseDown();
        Engine.Frame(0.1f);
        Assert.Equal(EditorLayerType.Extra, manager.LayerType);
        Assert.Equal(Enum.GetValues(typeof(TileExtraType)).Length - 1, GameObject.FindGameObjectsWithTag("MenuObject").Length);
        // Before the right click, the stone still carries the rat from the prefab.
        Assert.Same(rat, TileObject(1, 1).transform.Find("ExtraIcon").GetComponent<SpriteRenderer>().sprite);
        // On the Extra layer a right click clears only the extra icon; the stone stays in the
        // level.
        Click(1, 1, 1);
        Assert.Equal("Stone@1,1", Level(manager.grid));
        Assert.Null(TileObject(1, 1).transform.Find("ExtraIcon").GetComponent<SpriteRenderer>().sprite);

        Input.PressKey(MyInputs.CameraUp);
        Input.SetAxis(MyInputs.CameraZoomAxis, 1f);
        Engine.Frame(0.1f);
        Input.ReleaseKey(MyInputs.CameraUp);
        // One 0.1 s frame with CameraUp held and the zoom axis at 1 moves the camera from y 0 to
        // 0.1 and halves the orthographic size from Unity's default of 5.
        Assert.Equal(0.1f, Camera.main.transform.position.y, 4);
        Assert.Equal(5f - 2.5f, Camera.main.orthographicSize, 4);
    }
}
