using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using World = CombatTests.World;

public class HudTests : GameTest
{
    static string TextOf(string name) { return GameObject.Find(name).GetComponentInChildren<TMP_Text>().text; }

    /// <summary>The filled segments of a bar, and how many it shows.</summary>
    static (int filled, int shown) Segments(HealthBar bar)
    {
        Image[] segments = (Image[])Get(bar, "segments");
        return (segments.Count(s => s.gameObject.activeSelf && s.fillAmount == 1f), segments.Count(s => s.gameObject.activeSelf));
    }

    [Fact]
    public void TheHudFollowsHealthResourcesEquipmentAndPickaxe()
    {
        World w = new World { PlayerHealth = 20 };
        w.StartItems.Add(w.ItemPrefab(ItemType.Weapon, 4, 3, block: 1));
        w.Start(new[] { "P." });
        HealthBar health = GameObject.Find("Health_Equipped_Health").GetComponent<HealthBar>();
        CombatTests.Run(1f);
        Assert.Equal("20/20", TextOf("HealthValue"));
        Assert.Equal((10, 10), Segments(health));
        // 13 of 20 shows 6 of 10 segments; 1 of 20 still shows one.
        w.Player.TakeDamageNoCombat(7);
        CombatTests.Run(1f);
        Assert.Equal("13/20", TextOf("HealthValue"));
        Assert.Equal((6, 10), Segments(health));
        w.Player.TakeDamageNoCombat(12);
        CombatTests.Run(1f);
        Assert.Equal((1, 10), Segments(health));
        // A resource counter shows its amount and hides again at zero.
        w.Player.AddResourceWood(3);
        CombatTests.Run(0.5f);
        Assert.Equal("3", TextOf("ResourceWood"));
        Assert.True(GameObject.Find("ResourceWood").GetComponentInChildren<Image>().enabled);
        w.Player.AddResourceWood(-3);
        CombatTests.Run(0.5f);
        Assert.Equal("0", TextOf("ResourceWood"));
        Assert.False(GameObject.Find("ResourceWood").GetComponentInChildren<Image>().enabled);
        // The weapon bar: one segment per point of health, its damage and block; greyed out once lost.
        HealthBarPlayer weapon = w.Canvas.HealthbarWeapon;
        Assert.Equal((4, 4), Segments(weapon));
        Assert.Equal(("3", "1"), (weapon.DamageText.text, weapon.BlockText.text));
        w.Player.HealthWeapon -= 1;
        CombatTests.Run(1f);
        Assert.Equal((3, 4), Segments(weapon));
        w.Player.RemoveItem(ItemType.Weapon);
        Assert.Equal(Color.gray, weapon.Icon.GetComponent<Image>().color);
        Assert.True(weapon.Icon.transform.Find("Disabled").GetComponent<Image>().enabled);
        Assert.False(weapon.DamageObject.activeSelf);
        // The pickaxe group fills with the pickaxe's health.
        Pickaxe stone = w.Prefab("Pickaxe", typeof(Pickaxe)).GetComponent<Pickaxe>();
        Set(stone, "maxHealth", 4);
        Set(stone, "pickaxeTier", Pickaxe.PickaxeTier.Stone);
        Set(w.Gsm.PickaxeManager, "prefabPickaxeStone", stone.gameObject);
        Image fill = GameObject.Find("Pickaxe Group").transform.Find("Fill").GetComponent<Image>();
        Assert.False(fill.enabled);
        w.Player.EquipPickaxe(Pickaxe.PickaxeTier.Stone);
        w.Player.DamagePickaxe();
        Assert.True(fill.enabled);
        Assert.Equal(3 / 4f, fill.fillAmount);
    }

    [Fact]
    public void AnItemChestsPopupOpensAfterAStayAndComparesWithTheEquippedItem()
    {
        World w = new World();
        w.StartItems.Add(w.ItemPrefab(ItemType.Shield, 4, 2, id: "old"));
        w.Package.LoopPackage.ItemDrops.Add(new TableItem { Prefab = w.ItemPrefab(ItemType.Shield, 6, 2, block: 1, id: "new"), Chance = 1 });
        w.Start(new[] { "P." });
        Engine.Frame(0.1f);
        // An opened chest turns its tile into the item tile.
        w.At(1, 0).Tile.ReplaceTile(BlueprintManager.TileType.Item, true);
        Popup popup = w.At(1, 0).Tile.GetComponentInChildren<Popup>(true);
        Assert.False(popup.gameObject.activeSelf);
        w.Step(1, 0);
        CombatTests.Run(0.4f);
        Assert.False(popup.gameObject.activeSelf);
        CombatTests.Run(0.6f);
        Assert.True(popup.gameObject.activeSelf);
        Transform front = popup.Front.transform;
        Assert.Equal("Shield item", front.Find("TextName").GetComponent<TextMeshPro>().text);
        // More health than the equipped shield shows green, the same damage white.
        Assert.Equal(Color.green, front.Find("TextHealthMax").GetComponent<TextMeshPro>().color);
        Assert.Equal(Color.white, front.Find("TextDamage").GetComponent<TextMeshPro>().color);
        Assert.True(front.Find("ImageBlock").GetComponent<SpriteRenderer>().enabled);
        // The world-space bar shows the chest's item, at its own scale; the HUD shows the equipped one.
        GameObject bar = GameObject.Find("EquipPopupBar");
        Assert.Equal((6, 6), Segments(bar.GetComponent<HealthBar>()));
        Assert.Equal(0.5f, bar.transform.localScale.x, 3);
        Assert.Equal("4/4", w.Canvas.HealthbarShield.transform.Find("InfoHealth").GetComponent<TextMeshProUGUI>().text);
        // Taking the item swaps it with the equipped one, which the chest then offers.
        w.Tap("Activate");
        Assert.Equal("new", w.Player.Item(ItemType.Shield).UniqueID);
        w.Step(0, 0);
        CombatTests.Run(0.5f);
        Assert.False(popup.gameObject.activeSelf);
        Assert.False(bar.activeSelf);
        Assert.False(w.Canvas.HealthbarShield.transform.Find("InfoPanel").gameObject.activeSelf);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void TheIntroductionsShowOnTheFirstLevelOnlyAndSwapForCombat(int area, bool shown)
    {
        World w = new World();
        w.Package.LoopPackage.AreaNumber = area;
        w.EnemyPrefab(typeof(EnemyStatic), EnemyManager.EnemyType.Static, 5, 0);
        w.Start(new[] { "P." });
        CanvasGroup controls = GameObject.Find("CanvasIntroductionControls").GetComponent<CanvasGroup>();
        CanvasIntroduction combat = w.Canvas.CanvasIntroductionControls.transform.parent.Find("CanvasIntroductionCombat").GetComponent<CanvasIntroduction>();
        Assert.Equal(shown ? 1f : 0f, controls.alpha);
        Assert.False(combat.gameObject.activeSelf);
        w.Enemies.SpawnEnemy(new Tile.Position(0, 0), EnemyManager.EnemyType.Static);
        Assert.True(Engine.RunUntil(() => w.Player.InCombat, 20));
        CombatTests.Run(1f);
        Assert.Equal(shown, combat.gameObject.activeSelf);
        Assert.Equal(shown ? 1f : 0f, combat.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(!shown, controls.gameObject.activeSelf);
    }

    [Fact]
    public void FloatingTextsShowTheirChangeAndExpire()
    {
        World w = new World().Start(new[] { "P." });
        CombatTests.Run(1.1f);
        w.Player.AddResourceStone(2);
        w.Canvas.CreatePlayerFeedback(w.Player.gameObject, "Hello");
        w.Canvas.CreateTrinketFeedback(w.Player.gameObject, "Glue", null);
        string[] Texts() => w.Canvas.Canvas.GetComponentsInChildren<TMP_Text>().Where(t => t.transform.parent == w.Canvas.Canvas.transform || t.name == "Text").Select(t => t.text).ToArray();
        Assert.Contains("+2", Texts());
        Assert.Contains("Hello", Texts());
        Assert.Contains("Glue", Texts());
        CombatTests.Run(0.6f);
        Assert.Contains("Hello", Texts());
        CombatTests.Run(0.6f);
        Assert.DoesNotContain("+2", Texts());
        Assert.DoesNotContain("Hello", Texts());
        Assert.DoesNotContain("Glue", Texts());
        // A canvas part set to hide after a time hides once and stops.
        GameObject hint = new GameObject("Hint");
        CanvasHideAfterSeconds hide = new GameObject("Hide").AddComponent<CanvasHideAfterSeconds>();
        Set(hide, "time", 0.5f);
        Set(hide, "objectToDisable", hint);
        CombatTests.Run(0.3f);
        Assert.True(hint.activeSelf);
        CombatTests.Run(0.3f);
        Assert.False(hint.activeSelf);
        Assert.False(hide.enabled);
    }

    [Fact]
    public void IconPickersPickSpritesByTheirChances()
    {
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        Sprite[] sprites = { new Sprite { name = "A" }, new Sprite { name = "B" }, new Sprite { name = "C" } };
        GameObject small = new GameObject("Small");
        small.transform.SetParent(prefabs);
        IconPickerSmall picker = small.AddComponent<IconPickerSmall>();
        picker.spriteRenderer = small.AddComponent<SpriteRenderer>();
        picker.Styles = new[] { 1, 0, 3 }.Select((c, i) => new IconPickerSmall.Style { Chance = c, Sprite = sprites[i], PixelDisplaceMin = new Vector2(-2, 0), PixelDisplaceMax = new Vector2(2, 0) }).ToArray();
        var picked = Enumerable.Range(0, 400).Select(_ => Object.Instantiate(small)).ToList();
        Assert.DoesNotContain(picked, p => p.GetComponent<SpriteRenderer>().sprite == sprites[1]);
        Assert.InRange(picked.Count(p => p.GetComponent<SpriteRenderer>().sprite == sprites[0]), 70, 130);
        Assert.All(picked, p => Assert.InRange(p.transform.localPosition.x, -2 / 16f, 2 / 16f));
    }
}
