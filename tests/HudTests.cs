/*
 * Checks what the level's HUD, pop-ups and floating texts show against the game state behind them.
 * Each test hooks setup into BeforeAwake, starts a level with Play, changes the player or spawns
 * things, and advances time with Run or Engine frames. It then reads texts, colours, fill amounts
 * and active flags, finding objects by name. Bars are read through their private segments array by
 * reflection, so the names and fields set up before Awake must match the ones looked up later.
 * Random picks depend on the fixed seed that the base class sets.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The HUD, pop-ups and texts of a level that BuildScene builds.</summary>
public class HudTests : GameTest
{
    /// <summary>
    /// GameObject.Find returns null for a name that isn't in the scene, so a missing object fails
    /// here with an exception rather than a clean assertion.
    /// </summary>
    static string TextOf(string name) { return GameObject.Find(name).GetComponentInChildren<TMP_Text>().text; }

    /// <summary>The filled segments of a bar, and how many it shows.</summary>
    static (int filled, int shown) Segments(HealthBar bar)
    {
        // The private array is read by reflection. A segment counts as filled only at a fillAmount
        // of exactly 1, so a partly filled segment is counted as shown but not filled. Inactive
        // segments count in neither total.
        Image[] segments = (Image[])Get(bar, "segments");
        return (segments.Count(s => s.gameObject.activeSelf && s.fillAmount == 1f), segments.Count(s => s.gameObject.activeSelf));
    }

    [Fact]
    public void TheHudFollowsHealthResourcesEquipmentAndPickaxe()
    {
        // Runs against the manager before the level wakes, so the player starts with 20 maximum
        // health, which is what the checks below read.
        BeforeAwake += gsm => S(M<Player>(gsm), "maxHealth", 20);
        // The equipped weapon has 4 health, 3 damage and 1 block. The weapon bar checks further
        // down read these numbers back.
        GameSetupManager gsm = Play(Group, 2, null, CombatTests.Gear(ItemType.Weapon, 4, 3, block: 1));
        Player player = gsm.Player;
        HealthBar health = GameObject.Find("Health_Equipped_Health").GetComponent<HealthBar>();
        Run(1f);
        Assert.Equal("20/20", TextOf("HealthValue"));
        // With 20 health over 10 segments, each segment stands for 2 health, so full health fills
        // all 10.
        Assert.Equal((10, 10), Segments(health));
        // 13 of 20 shows 6 of 10 segments; 1 of 20 still shows one.
        player.TakeDamageNoCombat(7);
        Run(1f);
        Assert.Equal("13/20", TextOf("HealthValue"));
        Assert.Equal((6, 10), Segments(health));
        player.TakeDamageNoCombat(12);
        Run(1f);
        // Health is now 13 - 12 = 1.
        Assert.Equal((1, 10), Segments(health));
        // A resource counter shows its amount and hides again at zero.
        player.AddResourceWood(3);
        Run(0.5f);
        Assert.Equal("3", TextOf("ResourceWood"));
        Assert.True(GameObject.Find("ResourceWood").GetComponentInChildren<Image>().enabled);
        // A negative amount is how the counter is brought back to zero.
        player.AddResourceWood(-3);
        Run(0.5f);
        Assert.Equal("0", TextOf("ResourceWood"));
        Assert.False(GameObject.Find("ResourceWood").GetComponentInChildren<Image>().enabled);
        // The weapon bar: one segment per point of health, its damage and block; greyed out once lost.
        HealthBarPlayer weapon = gsm.CanvasManager.HealthbarWeapon;
        // One segment per point of weapon health, so the 4-health weapon shows 4 segments, all
        // filled.
        Assert.Equal((4, 4), Segments(weapon));
        Assert.Equal(("3", "1"), (weapon.DamageText.text, weapon.BlockText.text));
        // Lowering the weapon's health through the player property empties one of its 4 segments.
        player.HealthWeapon -= 1;
        Run(1f);
        Assert.Equal((3, 4), Segments(weapon));
        // The checks that follow run without a Run call, so removing the item updates the icon and
        // damage display at once.
        player.RemoveItem(ItemType.Weapon);
        Assert.Equal(Color.gray, weapon.Icon.GetComponent<Image>().color);
        Assert.True(weapon.Icon.transform.Find("Disabled").GetComponent<Image>().enabled);
        Assert.False(weapon.DamageObject.activeSelf);
        // The pickaxe group fills with the pickaxe's health.
        S(gsm.PickaxeManager, "prefabPickaxeStone", P<Pickaxe>("maxHealth", 4, "pickaxeTier", Pickaxe.PickaxeTier.Stone).gameObject);
        Image fill = (Image)Get(GameObject.Find("Pickaxe Group").GetComponent<PickaxeUI>(), "healthFill");
        Assert.False(fill.enabled);
        player.EquipPickaxe(Pickaxe.PickaxeTier.Stone);
        player.DamagePickaxe();
        Assert.True(fill.enabled);
        // One hit takes the 4-health pickaxe to 3, which is a fill of 3/4 = 0.75.
        Assert.Equal(3 / 4f, fill.fillAmount);
    }

    [Fact]
    public void AnItemChestsPopupOpensAfterAStayAndComparesWithTheEquippedItem()
    {
        BeforeAwake += gsm =>
        {
            // The weapon pop-up: a frame with its "Background" and a front with its texts and images.
            GameObject popup = P("EquipItem", "Popup"), front = O("Front", popup.transform, "Popup_Weapon"), frame = O("Frame", popup.transform, "PopupFrame");
            // Creates the named children that the weapon front reads. The asserts below look up
            // TextName, TextHealthMax, TextDamage and ImageBlock by these names.
            UI(front.transform, "{TextName,TextDamage,TextHealthMax,TextDamageMax,TextBlock}:TextMeshPro; {ImageIcon,ImageBlock}:SpriteRenderer; AnchorHealthBar");
            O("Background", frame.transform, "SpriteRenderer");
            S(popup.GetComponent<Popup>(), "front", front.GetComponent<Popup_Weapon>(), "frame", frame.GetComponent<PopupFrame>());
            Set(M<PopupManager>(gsm), "prefabEquipItem", popup);
            // The world-space canvas with the bar it shows beside the pop-up, at half scale.
            GameObject world = O("CanvasWorldspace", null, "RectTransform", "CanvasWorldspace");
            HealthBar bar = O("Group/EquipPopupBar", world.transform, "HealthBar").GetComponent<HealthBar>();
            // Ten image segments. The chest's 6-health shield later shows 6 of them active.
            Set(bar, "segments", Enumerable.Range(0, 10).Select(i => O("Segment" + i, bar.transform, "Image").GetComponent<Image>()).ToArray());
            bar.Icon.AddComponent<Image>();
            bar.transform.parent.gameObject.AddComponent<CanvasGroup>();
            // The half scale is asserted later, to check that showing the bar leaves it as set
            // here.
            bar.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            S(world.GetComponent<CanvasWorldspace>(), "equipPopupWorldspace", bar.gameObject);
        };
        // The chest offers a shield with 6 health, 2 damage and 1 block. The equipped shield has 4
        // health and 2 damage. The ids "new" and "old" tell them apart after the swap.
        GameObject[] drops = { CombatTests.Gear(ItemType.Shield, 6, 2, block: 1, id: "new") };
        GameSetupManager gsm = Play(Group, 2, drops, CombatTests.Gear(ItemType.Shield, 4, 2, id: "old"));
        Tile.Position start = gsm.Player.Position;
        // An opened chest turns its tile into the item tile.
        Tile tile = Place(gsm, BlueprintManager.TileType.Item)[0];
        Popup popup = tile.GetComponentInChildren<Popup>(true);
        Assert.False(popup.gameObject.activeSelf);
        Walk(gsm, tile.GroundPosition);
        // After 0.3 s on the tile the pop-up is still closed. By 0.9 s it has opened, so it waits
        // for a stay on the tile rather than opening on arrival.
        Run(0.3f);
        Assert.False(popup.gameObject.activeSelf);
        Run(0.6f);
        Assert.True(popup.gameObject.activeSelf);
        Transform front = popup.Front.transform;
        Assert.Equal("Shield item", front.Find("TextName").GetComponent<TextMeshPro>().text);
        // More health than the equipped shield shows green, the same damage white.
        Assert.Equal(Color.green, front.Find("TextHealthMax").GetComponent<TextMeshPro>().color);
        Assert.Equal(Color.white, front.Find("TextDamage").GetComponent<TextMeshPro>().color);
        // The block image is on because the offered shield has a block of 1.
        Assert.True(front.Find("ImageBlock").GetComponent<SpriteRenderer>().enabled);
        // The world-space bar shows the chest's item, at its own scale; the HUD shows the equipped one.
        GameObject bar = GameObject.Find("EquipPopupBar");
        Assert.Equal((6, 6), Segments(bar.GetComponent<HealthBar>()));
        Assert.Equal(0.5f, bar.transform.localScale.x, 3);
        HealthBarPlayer shield = gsm.CanvasManager.HealthbarShield;
        Assert.Equal("4/4", ((TextMeshProUGUI)Get(shield, "infoHealth")).text);
        // Taking the item swaps it with the equipped one, which the chest then offers.
        Tap("Activate");
        Assert.Equal("new", gsm.Player.Item(ItemType.Shield).UniqueID);
        // Walking back off the item tile closes the pop-up, the world-space bar and the shield's
        // HUD info panel.
        Walk(gsm, start);
        Run(0.5f);
        Assert.False(popup.gameObject.activeSelf);
        Assert.False(bar.activeSelf);
        Assert.False(((GameObject)Get(shield, "infoPanel")).activeSelf);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void TheIntroductionsShowOnTheFirstLevelOnlyAndSwapForCombat(int area, bool shown)
    {
        // A static foe with 5 health is registered, so that SpawnEnemy below can start a fight
        // next to the player.
        Foe(EnemyManager.EnemyType.Static, "EnemyStatic", "maxHealth", 5);
        // Area 0 counts as the first level. Area 1 runs the same steps with both introductions
        // staying hidden.
        BeforeAwake += gsm => Blueprint.AreaNumber = area;
        GameSetupManager gsm = Play();
        CanvasGroup controls = GameObject.Find("CanvasIntroductionControls").GetComponent<CanvasGroup>();
        CanvasIntroduction combat = controls.transform.parent.Find("CanvasIntroductionCombat").GetComponent<CanvasIntroduction>();
        Assert.Equal(shown ? 1f : 0f, controls.alpha);
        Assert.False(combat.gameObject.activeSelf);
        gsm.EnemyManager.SpawnEnemy(gsm.Player.Position, EnemyManager.EnemyType.Static);
        // RunUntil reports whether combat started within its limit, so a fight that never begins
        // fails here rather than at the later checks.
        Assert.True(Engine.RunUntil(() => gsm.Player.InCombat, 20));
        Run(1f);
        Assert.Equal(shown, combat.gameObject.activeSelf);
        Assert.Equal(shown ? 1f : 0f, combat.GetComponent<CanvasGroup>().alpha);
        // When introductions are shown, combat swaps them: the controls one is deactivated and the
        // combat one appears.
        Assert.Equal(!shown, controls.gameObject.activeSelf);
    }

    [Fact]
    public void FloatingTextsShowTheirChangeAndExpire()
    {
        BeforeAwake += gsm =>
        {
            // Builds a floating-text prefab and sets lifetime 1 s on its last MonoBehaviour. Each
            // text below should therefore outlive the 0.6 s check and be gone by the 1.2 s one.
            GameObject Text(string name, string type) => S(P(name, "RectTransform", "TextMeshProUGUI", type).GetComponents<MonoBehaviour>().Last(), "lifetime", 1f).gameObject;
            GameObject trinket = Text("Trinket", "TextPlayerTrinket");
            UI(trinket.transform, "Text:TextMeshProUGUI; Image:Image");
            S(M<CanvasManager>(gsm), "prefabTextPlayerGather", Text("Gather", "TextPlayerGather"), "prefabTextPlayerFeedback", Text("Feedback", "TextPlayerFeedback"), "prefabTextPlayerTrinket", trinket);
        };
        GameSetupManager gsm = Play();
        CanvasManager canvas = gsm.CanvasManager;
        Run(1.1f);
        gsm.Player.AddResourceStone(2);
        canvas.CreatePlayerFeedback(gsm.Player.gameObject, "Hello");
        canvas.CreateTrinketFeedback(gsm.Player.gameObject, "Glue", null);
        // Keeps only texts that sit directly under the canvas, plus any object named Text, which
        // is where the trinket text lies inside its prefab.
        string[] Texts() => canvas.Canvas.GetComponentsInChildren<TMP_Text>().Where(t => t.transform.parent == canvas.Canvas.transform || t.name == "Text").Select(t => t.text).ToArray();
        Assert.Contains("+2", Texts());
        Assert.Contains("Hello", Texts());
        Assert.Contains("Glue", Texts());
        // At 0.6 s the 1 s texts are still up. After a further 0.6 s (1.2 s in total) all three
        // have expired.
        Run(0.6f);
        Assert.Contains("Hello", Texts());
        Run(0.6f);
        Assert.DoesNotContain("+2", Texts());
        Assert.DoesNotContain("Hello", Texts());
        Assert.DoesNotContain("Glue", Texts());
        // A canvas part set to hide after a time hides once and stops.
        GameObject hint = new GameObject("Hint");
        CanvasHideAfterSeconds hide = new GameObject("Hide").AddComponent<CanvasHideAfterSeconds>();
        // Hides the hint after 0.5 s. It is still active at 0.3 s, inactive at 0.6 s, and the
        // component has turned itself off.
        Set(hide, "time", 0.5f);
        Set(hide, "objectToDisable", hint);
        Run(0.3f);
        Assert.True(hint.activeSelf);
        Run(0.3f);
        Assert.False(hint.activeSelf);
        Assert.False(hide.enabled);
    }

    [Fact]
    public void IconPickersPickSpritesByTheirChances()
    {
        Transform prefabs = new GameObject("Prefabs").transform;
        // The template sits under an inactive parent, so only the 400 copies, which Instantiate
        // places active at the root, do their own picking.
        prefabs.gameObject.SetActive(false);
        Sprite[] sprites = { new Sprite { name = "A" }, new Sprite { name = "B" }, new Sprite { name = "C" } };
        GameObject small = new GameObject("Small");
        small.transform.SetParent(prefabs);
        IconPickerSmall picker = small.AddComponent<IconPickerSmall>();
        picker.spriteRenderer = small.AddComponent<SpriteRenderer>();
        // Chances 1, 0 and 3 sum to 4. Over 400 copies, sprite A should come up about 100 times,
        // which the check accepts between 70 and 130. Sprite B, with chance 0, should never
        // appear.
        picker.Styles = new[] { 1, 0, 3 }.Select((c, i) => new IconPickerSmall.Style { Chance = c, Sprite = sprites[i], PixelDisplaceMin = new Vector2(-2, 0), PixelDisplaceMax = new Vector2(2, 0) }).ToArray();
        var picked = Enumerable.Range(0, 400).Select(_ => Object.Instantiate(small)).ToList();
        Assert.DoesNotContain(picked, p => p.GetComponent<SpriteRenderer>().sprite == sprites[1]);
        Assert.InRange(picked.Count(p => p.GetComponent<SpriteRenderer>().sprite == sprites[0]), 70, 130);
        // A displacement of -2 to 2 pixels becomes -0.125 to 0.125 local units at 16 pixels per
        // unit.
        Assert.All(picked, p => Assert.InRange(p.transform.localPosition.x, -2 / 16f, 2 / 16f));
    }
}
