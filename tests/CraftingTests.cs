using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The crafting screen's scene objects and recipe prefabs, joined to a LevelRig.</summary>
internal static class CraftingRig
{
    internal static GameObject Recipe<T>(string name, Cost cost, Action<T> configure = null) where T : CraftingButton
    {
        var go = LevelRig.Prefab(name, typeof(Image), typeof(T));
        GameTest.Set(go.GetComponent<T>(), "description", name);
        GameTest.Set(go.GetComponent<T>(), "cost", cost);
        configure?.Invoke(go.GetComponent<T>());
        return go;
    }

    /// <summary>Rows of recipe prefabs as the inspector lists them, then CraftingManager.Setup.</summary>
    internal static void Setup(LevelRig rig, params GameObject[][] rows)
    {
        foreach (string r in new[] { "Wood", "Stone", "Copper", "Iron", "Leather", "Tin", "Coal", "Steel", "Bronze" })
        {
            LevelRig.Make<TextMeshProUGUI>("CraftCostText" + r);
            LevelRig.Make<Image>("CraftCostIcon" + r);
        }
        foreach (string n in new[] { "CraftTextDescription", "CraftHealthCount", "DisplayTrinketDescription", "DisplayTrinketDescription2" }) LevelRig.Make<TextMeshProUGUI>(n);
        foreach (string n in new[] { "CraftImageItemIcon", "DisplayTrinketImage" }) LevelRig.Make<Image>(n);
        foreach (string n in new[] { "CraftButtons", "CraftDisplay", "CraftDisplayTrinket", "CraftMarker" }) new GameObject(n);
        foreach (string n in new[] { "ButtonsRow0", "ButtonsRow1", "ButtonsRow2", "ButtonsRow3", "ButtonsRow4", "ButtonsRow5_Trinket" }) LevelRig.Make<GridLayoutGroup>(n);
        var bar = LevelRig.Make<HealthBar>("HealthbarCraft");
        GameTest.Set(bar, "damageText", LevelRig.Make<TextMeshProUGUI>()); GameTest.Set(bar, "blockText", LevelRig.Make<TextMeshProUGUI>());
        GameTest.Set(bar, "blockObject", new GameObject("Block"));
        var canvasCraft = new GameObject("CanvasCraft", typeof(RectTransform), typeof(CanvasGroup));
        new GameObject("Main").transform.SetParent(canvasCraft.transform);
        LevelRig.Make<RectTransform>("AnchorCraftStart"); LevelRig.Make<RectTransform>("AnchorCraftEnd");
        var canvasManagerCraft = LevelRig.Make<CanvasManagerCraft>();
        GameTest.Set(rig.Canvas, "canvasManagerCraft", canvasManagerCraft);
        foreach (string n in new[] { "Controls", "Craft" })
        {
            var intro = new GameObject("CanvasIntroduction" + n, typeof(CanvasGroup)).AddComponent<CanvasIntroduction>();
            intro.Setup(rig.Gsm);
            GameTest.Set(rig.Canvas, "canvasIntroduction" + n, intro);
        }

        CraftingManager crafting = rig.Crafting;
        var rowObjects = new CraftingManager.CraftingButtonRow[rows.Length];
        for (int i = 0; i < rows.Length; i++) rowObjects[i] = new CraftingManager.CraftingButtonRow { CraftingButtons = rows[i] };
        GameTest.Set(crafting, "craftingButtonsStructuredRows", rowObjects);
        GameTest.Set(crafting, "prefabCraftButtonGeneric", LevelRig.Prefab("Panel", typeof(RectTransform), typeof(Image), typeof(CraftingButtonUI)));
        GameTest.Set(crafting, "prefabSaveStateCraft", LevelRig.Prefab("SaveState", typeof(SaveStateCraft)));
        crafting.Setup(rig.Gsm);
        canvasManagerCraft.Setup(rig.Canvas);
    }

    internal static string Description() => GameObject.Find("CraftTextDescription").GetComponent<TextMeshProUGUI>().text;

    internal static string CostText(string resource) => GameObject.Find("CraftCostText" + resource).GetComponent<TextMeshProUGUI>().text;

    /// <summary>The panel the screen made for a recipe, named after its prefab.</summary>
    internal static GameObject Panel(string recipe) => GameObject.Find(recipe);
}

public class CraftingTests : GameTest
{
    [Fact]
    public void CraftKeyOpensTheRecipesAndCraftingPaysAndGivesTheItem()
    {
        LevelRig rig = LevelRig.Build(new[] { "P.." });
        GameObject axe = LevelRig.ItemPrefab(ItemType.Weapon, "Axe", 12, 4);
        GameObject sword = CraftingRig.Recipe<CraftingWeapon>("Sword", new Cost { Wood = 3 }, r => GameTest.Set(r, "prefabItem", axe));
        GameObject plank = CraftingRig.Recipe<CraftingResource>("Plank", new Cost { Wood = 2 }, r => { GameTest.Set(r, "resource", Enums.Resource.Stone); GameTest.Set(r, "amount", 1); });
        GameObject lamp = CraftingRig.Recipe<CraftingResource>("Lamp", new Cost { Iron = 1 }, r => GameTest.Set(r, "unlockResource", Enums.Resource.Iron));
        GameObject gem = CraftingRig.Recipe<CraftingResource>("Gem", new Cost { Wood = 9 });
        CraftingRig.Setup(rig, new[] { sword, plank, gem }, new[] { lamp });
        rig.Player.AddResourceWood(5);
        Engine.Frame(0.25f);

        rig.Tap("Craft");
        Assert.True(GameManager.GamePaused);
        Assert.True(rig.Canvas.CanvasManagerCraft.IsCanvasShownCraft);
        Assert.Equal("Axe", CraftingRig.Description());
        Assert.Equal("3", CraftingRig.CostText("Wood"));
        Assert.Null(CraftingRig.Panel("Lamp"));
        Assert.Equal(Color.white, CraftingRig.Panel("Plank").GetComponentInChildren<CraftingResource>().GetComponent<Image>().color);
        Assert.NotEqual(Color.white, CraftingRig.Panel("Gem").GetComponentInChildren<CraftingResource>().GetComponent<Image>().color);

        // Too dear: pressing it does nothing and the screen stays open.
        EventSystem.current.SetSelectedGameObject(CraftingRig.Panel("Gem"));
        Assert.Equal("9", CraftingRig.CostText("Wood"));
        CraftingRig.Panel("Gem").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(5, rig.Player.ResourceWood);
        Assert.True(rig.Canvas.CanvasManagerCraft.IsCanvasShownCraft);

        EventSystem.current.SetSelectedGameObject(CraftingRig.Panel("Sword"));
        CraftingRig.Panel("Sword").GetComponent<Button>().onClick.Invoke();
        Engine.Frame(0.25f);
        Assert.Equal(5 - 3, rig.Player.ResourceWood);
        Assert.Equal("Axe", rig.Player.Item(ItemType.Weapon).ItemName);
        Assert.Equal(12, rig.Player.HealthWeapon);
        Assert.False(GameManager.GamePaused);
        Assert.False(rig.Canvas.CanvasManagerCraft.IsCanvasShownCraft);

        // Controls are back: the player walks again, and a second recipe can be crafted.
        rig.Tap("Right");
        Assert.Equal(new Tile.Position(1, 0), rig.Player.Position);
        rig.Tap("Craft");
        CraftingRig.Panel("Plank").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(0, rig.Player.ResourceWood);
        Assert.Equal(1, rig.Player.ResourceStone);
    }
    [Fact]
    public void UnlockedRecipesStayShownRepairPaysForWearAndSaveIsMarked()
    {
        LevelRig rig = LevelRig.Build(new[] { "P.." }, r =>
        {
            Item body = r.ItemPrefabs[ItemType.Body].GetComponent<Item>();
            GameTest.Set(body, "costRepairPerDamage", new Cost { Wood = 1 });
            GameTest.Set(body, "costRepairPerTime", new Cost { Wood = 2 });
        });
        GameObject lamp = CraftingRig.Recipe<CraftingResource>("Lamp", new Cost { Iron = 1 }, r =>
        {
            GameTest.Set(r, "unlockResource", Enums.Resource.Iron); GameTest.Set(r, "resource", Enums.Resource.Stone); GameTest.Set(r, "amount", 1);
        });
        GameObject mend = CraftingRig.Recipe<CraftingRepair>("Mend", new Cost(), r => GameTest.Set(r, "itemType", ItemType.Body));
        GameObject save = CraftingRig.Recipe<CraftingSuppressSave>("Save", new Cost { Stone = 1 });
        CraftingRig.Setup(rig, new[] { mend, lamp, save });
        new GameObject("SaveIcon");
        LevelRig.Child<Image>(GameObject.Find("SaveIcon"), "Image").enabled = false;
        rig.Player.AddResourceWood(10);
        rig.Player.AddResourceIron(1);
        rig.Player.HealthBody = 6;
        Engine.Frame(0.25f);

        // The first repair pays 1 wood per missing point; later ones also 2 per earlier repair.
        rig.Tap("Craft");
        Assert.Equal("4", CraftingRig.CostText("Wood"));
        CraftingRig.Panel("Mend").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(10, rig.Player.HealthBody);
        Assert.Equal(6, rig.Player.ResourceWood);
        rig.Player.HealthBody = 9;
        Engine.Frame(0.25f);
        rig.Tap("Craft");
        Assert.Equal("3", CraftingRig.CostText("Wood"));
        CraftingRig.Panel("Lamp").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(0, rig.Player.ResourceIron);
        Assert.Equal(1, rig.Player.ResourceStone);

        // Shown once, the lamp stays on the screen without iron; the Craft key closes it again.
        Engine.Frame(0.25f);
        rig.Tap("Craft");
        Assert.NotNull(CraftingRig.Panel("Lamp"));
        CraftingRig.Panel("Save").GetComponent<Button>().onClick.Invoke();
        Assert.True(GameManager.TriggeredSave);
        Assert.Equal(0, rig.Player.ResourceStone);
        Assert.Contains(GameAnalyticsSDK.GameAnalytics.Calls, c => (string)c.Args[0] == "Save:Crafted");
        Engine.Frame(0.25f);
        rig.Tap("Craft");
        rig.Tap("Craft");
        Assert.False(rig.Canvas.CanvasManagerCraft.IsCanvasShownCraft);
        Assert.False(GameManager.GamePaused);
    }
}
