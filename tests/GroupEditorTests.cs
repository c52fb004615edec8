using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GroupGenerator;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static BossTests;

/// <summary>The group editor writes the very file the game's group loader reads.</summary>
public class GroupEditorTests : GameTest
{
    static readonly string GroupFile = Path.Combine(Application.dataPath, "Resources", "Levels", "groupSets.xml");

    static void Click(int button, Vector3 world)
    {
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));
        Input.PressMouseButton(button);
        Engine.Frame(0.1f);
        Input.ReleaseMouseButton(button);
        Engine.RunUntil(() => false, 6);
    }

    static bool Has(GroupModel group, int x, int y)
    {
        return group.Nodes.Any(n => n.Position.x == x && n.Position.y == y);
    }

    static GroupModel Saved(int id)
    {
        return FileManager.LoadGroupContainer().Groups.SingleOrDefault(g => g.ID == id);
    }

    [Fact]
    public void GroupIsGrownPaintedSavedListedPickedAndDeleted()
    {
        string original = File.ReadAllText(GroupFile);
        try
        {
            EditGroups();
        }
        finally
        {
            File.WriteAllText(GroupFile, original);
        }
    }

    void EditGroups()
    {
        int count = FileManager.LoadGroupContainer().Groups.Count, id = FileManager.GetNextIDFromFile();
        Child(null, "Main Camera", typeof(Camera)).tag = "MainCamera";
        Child(null, "EventSystem", typeof(EventSystem));
        GameObject node = Prefab("Node");
        GameObject editor = Child(null, "GroupGenerator");
        editor.SetActive(false);
        var generator = editor.AddComponent<GroupGenerator.GroupGenerator>();
        foreach (var (field, value) in new (string, int)[] { ("baseChance", 80), ("dropChance", 5), ("maxGroupSize", 7), ("minimumNodeCount", 4), ("chanceIncreaseOnFail", 5) })
        {
            Set(generator, field, value);
        }
        Set(generator, "prefabNode", node);
        GroupList list = Set(Set(editor.AddComponent<GroupList>(), "prefabNode", node), "groupsPerRow", 4);
        Set(list, "displace", new Vector3(10, -10, 0));
        var input = editor.AddComponent<GroupGeneratorInput>();
        Set(Set(Set(input, "groupGenerator", generator), "groupList", list), "buttonTextList", Child(null, "ButtonList", typeof(Text)).GetComponent<Text>());
        editor.SetActive(true);

        // A new group is grown under the next free ID; a left click paints a node, a right click
        // rubs one out.
        Engine.Frame(0.1f);
        GroupModel grown = generator.GenerateToModel();
        Assert.Equal(id, grown.ID);
        Assert.True(grown.Nodes.Count >= 4);
        Assert.False(Has(grown, 1, 5));
        Click(0, new Vector3(1, 5));
        Assert.True(Has(generator.GenerateToModel(), 1, 5));

        // Saved, it is in the file the game loads its groups from (the level generator's source).
        input.CanvasSave();
        Assert.Equal(count + 1, FileManager.LoadGroupContainer().Groups.Count);
        Assert.True(Has(Saved(id), 1, 5));
        DateTime written = File.GetLastWriteTimeUtc(GroupFile);
        input.CanvasSave();
        Assert.Equal(written, File.GetLastWriteTimeUtc(GroupFile));

        // Edited and saved again, it replaces its entry.
        Click(1, new Vector3(1, 5));
        Assert.Equal(GroupGenerator.GroupGenerator.GroupState.Edited, generator.State);
        input.CanvasSave();
        Assert.Equal(count + 1, FileManager.LoadGroupContainer().Groups.Count);
        Assert.False(Has(Saved(id), 1, 5));

        // The list shows every saved group; a click picks the nearest one back into the editor.
        input.CanvasSwitchState();
        var listed = (List<GameObject>)Get(list, "groups");
        Assert.Equal(count + 1, listed.Count);
        Click(0, listed[count].transform.position + new Vector3(3.5f, 3.5f));
        Assert.Equal(GroupGenerator.GroupGenerator.GroupState.Saved, generator.State);
        Assert.Equal(id, generator.GenerateToModel().ID);

        // Deleted, it leaves the file, and its ID is free again.
        input.CanvasDelete();
        Assert.Null(Saved(id));
        Assert.Equal(count, FileManager.LoadGroupContainer().Groups.Count);
        Assert.Equal(id, FileManager.GetNextIDFromFile());
    }
}
