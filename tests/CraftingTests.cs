using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The crafting screen in a level that BuildScene builds.</summary>
public class CraftingTests : GameTest
{
    /// <summary>A recipe prefab of class R, named after its description, with more fields from name and value pairs.</summary>
    internal static GameObject Recipe<R>(string name, Cost cost, params object[] fields) where R : CraftingButton
    {
        return S(P(name, "Image", typeof(R).Name).GetComponent<R>(), new object[] { "description", name, "cost", cost }.Concat(fields).ToArray()).gameObject;
    }

    /// <summary>Before the next scene wakes: the rows of recipe prefabs as the crafting manager's inspector lists them.</summary>
    internal static void Crafts(params GameObject[][] rows)
    {
        BeforeAwake += gsm => S(M<CraftingManager>(gsm), "craftingButtonsStructuredRows", rows.Select(r => new CraftingManager.CraftingButtonRow { CraftingButtons = r }).ToArray(),
            "prefabCraftButtonGeneric", P("Panel", "RectTransform", "Image", "CraftingButtonUI"));
    }

    internal static string Description() => GameObject.Find("CraftTextDescription").GetComponent<TextMeshProUGUI>().text;

    internal static string CostText(string resource) => GameObject.Find("CraftCostText" + resource).GetComponent<TextMeshProUGUI>().text;

    /// <summary>The panel the screen made for a recipe, named after its prefab.</summary>
    internal static GameObject Panel(string recipe) => GameObject.Find(recipe);

    [Fact]
    public void CraftKeyOpensTheRecipesAndCraftingPaysAndGivesTheItem()
    {
        GameObject axe = P<Item>("type", ItemType.Weapon, "uniqueID", "Axe", "itemName", "Axe", "maxHealth", 12, "maxDamage", 4).gameObject;
        GameObject sword = Recipe<CraftingWeapon>("Sword", new Cost { Wood = 3 }, "prefabItem", axe);
        GameObject plank = Recipe<CraftingResource>("Plank", new Cost { Wood = 2 }, "resource", Enums.Resource.Stone, "amount", 1);
        GameObject lamp = Recipe<CraftingResource>("Lamp", new Cost { Iron = 1 }, "unlockResource", Enums.Resource.Iron);
        GameObject gem = Recipe<CraftingResource>("Gem", new Cost { Wood = 9 });
        Item[] tiers = new[] { "Tunic", "Mail" }.Select(n => P<Item>("type", ItemType.Body, "uniqueID", n, "itemName", n)).ToArray();
        GameObject upgrade = Recipe<CraftingUpgrade>("Upgrade", new Cost(), "tierCosts", new[] { new Cost(), new Cost { Wood = 1 } }, "tierItems", tiers);
        Crafts(new[] { sword, plank, gem }, new[] { lamp }, new[] { upgrade });
        GameSetupManager gsm = Play();
        Player player = gsm.Player;
        CanvasManagerCraft screen = gsm.CanvasManager.CanvasManagerCraft;
        player.AddResourceWood(5);

        Tap("Craft");
        Assert.True(GameManager.GamePaused);
        Assert.True(screen.IsCanvasShownCraft);
        Assert.Equal("Axe", Description());
        Assert.Equal("3", CostText("Wood"));
        Assert.Null(Panel("Lamp"));
        Assert.Equal(Color.white, Panel("Plank").GetComponentInChildren<CraftingResource>().GetComponent<Image>().color);
        Assert.NotEqual(Color.white, Panel("Gem").GetComponentInChildren<CraftingResource>().GetComponent<Image>().color);
        // With no body item worn, the upgrade offers the first tier above the base.
        EventSystem.current.SetSelectedGameObject(Panel("Upgrade"));
        Assert.Equal("Mail", Description());

        // Too dear: pressing it does nothing and the screen stays open.
        EventSystem.current.SetSelectedGameObject(Panel("Gem"));
        Assert.Equal("9", CostText("Wood"));
        Panel("Gem").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(5, player.ResourceWood);
        Assert.True(screen.IsCanvasShownCraft);

        EventSystem.current.SetSelectedGameObject(Panel("Sword"));
        Panel("Sword").GetComponent<Button>().onClick.Invoke();
        Engine.Frame(0.25f);
        Assert.Equal(5 - 3, player.ResourceWood);
        Assert.Equal("Axe", player.Item(ItemType.Weapon).ItemName);
        Assert.Equal(12, player.HealthWeapon);
        Assert.False(GameManager.GamePaused);
        Assert.False(screen.IsCanvasShownCraft);

        // Controls are back: the player walks again, and a second recipe can be crafted.
        Tile.Position start = player.Position;
        Tap("Right");
        Assert.Equal(start + new Tile.Position(1, 0), player.Position);
        Tap("Craft");
        Panel("Plank").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(0, player.ResourceWood);
        Assert.Equal(1, player.ResourceStone);
    }

    [Fact]
    public void UnlockedRecipesStayShownRepairPaysForWearAndSaveIsMarked()
    {
        GameObject lamp = Recipe<CraftingResource>("Lamp", new Cost { Iron = 1 }, "unlockResource", Enums.Resource.Iron, "resource", Enums.Resource.Stone, "amount", 1);
        GameObject mend = Recipe<CraftingRepair>("Mend", new Cost(), "itemType", ItemType.Body);
        GameObject save = Recipe<CraftingSuppressSave>("Save", new Cost { Stone = 1 });
        Crafts(new[] { mend, lamp, save });
        GameSetupManager gsm = Play(Group, 2, null, P<Item>("type", ItemType.Body, "uniqueID", "Tunic", "maxHealth", 10, "maxDamage", 1,
            "costRepairPerDamage", new Cost { Wood = 1 }, "costRepairPerTime", new Cost { Wood = 2 }).gameObject);
        Player player = gsm.Player;
        O("SaveIcon/Image", null, "Image").GetComponent<Image>().enabled = false;
        player.AddResourceWood(10);
        player.AddResourceIron(1);
        player.HealthBody = 6;

        // The first repair pays 1 wood per missing point; later ones also 2 per earlier repair.
        Tap("Craft");
        Assert.Equal("4", CostText("Wood"));
        Panel("Mend").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(10, player.HealthBody);
        Assert.Equal(6, player.ResourceWood);
        player.HealthBody = 9;
        Engine.Frame(0.25f);
        Tap("Craft");
        Assert.Equal("3", CostText("Wood"));
        Panel("Lamp").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(0, player.ResourceIron);
        Assert.Equal(1, player.ResourceStone);

        // Shown once, the lamp stays on the screen without iron; the Craft key closes it again.
        Engine.Frame(0.25f);
        Tap("Craft");
        Assert.NotNull(Panel("Lamp"));
        Panel("Save").GetComponent<Button>().onClick.Invoke();
        Assert.True(GameManager.TriggeredSave);
        Assert.Equal(0, player.ResourceStone);
        Assert.Contains(GameAnalyticsSDK.GameAnalytics.Calls, c => Equals(c.Args[0], "Save:Crafted"));
        Engine.Frame(0.25f);
        Tap("Craft");
        Tap("Craft");
        Assert.False(gsm.CanvasManager.CanvasManagerCraft.IsCanvasShownCraft);
        Assert.False(GameManager.GamePaused);
    }
}
