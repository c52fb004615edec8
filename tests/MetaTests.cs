/*
 * Tests the character and trinket menus, the meta currency and the unlock rules, all of which read
 * and write per-uid statuses and a currency through MetaManager and MetaCurrencyManager. The
 * containers clone an icon prefab per list entry, and a click reaches the menu manager through the
 * icon's click component. Statuses stored before a menu wakes decide what each icon shows, and the
 * static NeedsReload flag makes a re-enabled menu rebuild from storage.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Status = CharacterMeta.CharacterStatus;
using TrinketStatus = TrinketMeta.TrinketStatus;

public class MetaTests : SceneTest
{
    /// <summary>A menu icon prefab: a button with an "Image" child, a selection marker (hidden) and a question mark.</summary>
    GameObject IconPrefab<TClick>() where TClick : Component
    {
        // The selection marker starts disabled so that only the menu turns it on. The click
        // component is added last, once the marker and the "?" text it refers to exist.
        var icon = Prefab("Icon");
        icon.AddComponent<Image>();
        icon.AddComponent<Button>();
        Ui<Image>("Image", icon);
        var marker = Ui<Image>("Selected", icon);
        marker.enabled = false;
        return Add<TClick>(icon, "imageSelected", marker, "textQuestionmark", Ui<TextMeshProUGUI>("?", icon)).gameObject;
    }

    /// <summary>
    /// Reads the marker through the click component's imageSelected field, so it reflects what the
    /// menu marked.
    /// </summary>
    static bool Marked<TClick>(GameObject icon) where TClick : Component { return ((Image)Get(icon.GetComponent<TClick>(), "imageSelected")).enabled; }

    [Fact]
    public void CharacterMenuSelectsOnlyUnlockedCharactersAndKeepsTheirStatus()
    {
        // Statuses are stored before the menu wakes: cat is Discovered, and ann is completed on
        // normal without any status being set.
        MetaManager.SetCharacterStatus("cat", Status.Discovered);
        MetaManager.SetCharacterStatusCompletedNormal("ann");
        var completed = new Sprite();
        // ann starts unlocked, bob has a locked description, and cat uses defaults.
        var list = Add<CharacterList>(Prefab("Characters"), "characterPrefabs", new List<CharacterMeta>
            { CharacterPrefab("ann", "startUnlocked", true), CharacterPrefab("bob", "characterLockedDescription", "Freed from a cage"), CharacterPrefab("cat") });
        var container = Add<CharacterContainer>(new GameObject("Container"), "prefabCharacterIcon", IconPrefab<CharacterIconClick>());
        TextMeshProUGUI name = Text(), description = Text(), playName = Text(), playTrinket = Text();
        var menu = Add<CharacterMenuManager>(new GameObject("CharacterMenu"), "characterName", name, "characterFlavor", Text(), "characterDescription", description,
            "skillDescription", Text(), "skillDescriptionSecondary", Text(), "skillName", Text(), "skillIcon", Ui<Image>("Skill"), "container", container,
            "prefabCharacterList", list, "skillSection", new GameObject("Section"), "spriteCompletedNormal", completed);
        // The play menu wakes with no selection: the starting characters unlock and the first is chosen.
        Add<MenuCanvasPlay>(new GameObject("Play"), "imageTrinket", Ui<Image>("T"), "imageCharacter", Ui<Image>("C"), "imageSkill", Ui<Image>("S"),
            "textCharacterName", playName, "textSkillName", Text(), "textTrinketName", playTrinket, "characterMenuManager", menu);
        // With nothing selected, the play menu shows ann and "None" in the empty trinket slot, and
        // ann is stored as Unlocked.
        Assert.Equal("Name ann|None", playName.text + "|" + playTrinket.text);
        Assert.Equal((int)Status.Unlocked, MetaManager.GetCharacterStatus("ann"));
        Engine.Frame(0.1f);
        var icons = container.CurrentCharacterIcons;
        void Click(int i) => icons[i].GetComponent<CharacterIconClick>().ButtonClicked();
        // bob was never stored, so he is Hidden. ann's completed-normal record gives her icon the
        // completed sprite, and bob's inner image is turned off.
        Assert.Equal(new[] { Status.Unlocked, Status.Hidden, Status.Discovered }, container.CurrentCharacters.Select(c => c.Status));
        Assert.Same(completed, icons[0].GetComponent<Image>().sprite);
        Assert.False(icons[1].transform.Find("Image").GetComponent<Image>().enabled);

        // Only the unlocked ann becomes the selection. Clicking hidden bob shows "???" with his
        // locked description. Clicking cat shows her name, but the selection and marker stay on
        // ann.
        Click(0);
        Assert.Equal("ann", CharacterMenuManager.SelectedCharacter.UniqueID);
        Click(1);
        Assert.Equal("???|Freed from a cage", name.text + "|" + description.text);
        Click(2);
        Assert.Equal("Name cat", name.text);
        Assert.Equal("ann", CharacterMenuManager.SelectedCharacter.UniqueID);
        Assert.True(Marked<CharacterIconClick>(icons[0]));

        // Unlock acts on the character on show, which is cat. It stores her as Unlocked and
        // whitens her inner image, after which a click selects her and moves the marker.
        menu.ButtonUnlock();
        Assert.Equal((int)Status.Unlocked, MetaManager.GetCharacterStatus("cat"));
        Assert.Equal(Color.white, icons[2].transform.Find("Image").GetComponent<Image>().color);
        Click(2);
        Assert.Equal("cat", CharacterMenuManager.SelectedCharacter.UniqueID);
        Assert.Equal(new[] { false, false, true }, icons.Select(Marked<CharacterIconClick>));

        // After a run the menu reloads from the stored statuses, with no selection.
        CharacterMenuManager.NeedsReload = true;
        // Disabling and re-enabling with the flag set reloads the menu: the selection is cleared
        // and cat stays Unlocked from storage.
        menu.gameObject.SetActive(false);
        menu.gameObject.SetActive(true);
        Assert.True(CharacterMenuManager.SelectedCharacter == null);
        Assert.Equal(new[] { Status.Unlocked, Status.Hidden, Status.Unlocked }, container.CurrentCharacters.Select(c => c.Status));
    }

    [Fact]
    public void TrinketMenuUnlocksWhatTheCurrencyPaysForAndSelectsIt()
    {
        // 50 currency; cheap (30) and dear (100) are Discovered, and unseen (10) is left Hidden.
        MetaCurrencyManager.SetSavedCurrency(50);
        MetaManager.SetTrinketStatus("cheap", TrinketStatus.Discovered);
        MetaManager.SetTrinketStatus("dear", TrinketStatus.Discovered);
        var list = Add<TrinketList>(Prefab("Trinkets"), "trinketPrefabs", new List<TrinketMeta> { TrinketPrefab("cheap", 30), TrinketPrefab("dear", 100), TrinketPrefab("unseen", 10) });
        var container = Add<TrinketContainer>(new GameObject("Container"), "prefabTrinketIcon", IconPrefab<TrinketIconClick>());
        TextMeshProUGUI shown = Text(), name = Text(), cost = Text();
        var unlock = Ui<Button>("Unlock");
        var menu = Add<TrinketMenuManager>(new GameObject("TrinketMenu"), "trinketName", name, "trinketFlavor", Text(), "trinketDescription", Text(), "trinketCost", cost,
            "trinketCostIcon", Ui<Image>("CostIcon"), "container", container, "prefabTrinketList", list, "buttonUnlock", unlock, "buttonSelect", Ui<Button>("Select"),
            "menuMetaCurrency", Add<MenuMetaCurrency>(new GameObject("Currency"), "text", shown));
        Engine.Frame(0.1f);
        var icons = container.CurrentTrinketIcons;
        void Click(int i) => icons[i].GetComponent<TrinketIconClick>().ButtonClicked();
        Assert.Equal("50", shown.text);

        // dear costs 100, more than 50, so Unlock is shown but disabled and the cost turns red;
        // pressing it changes neither the currency nor the status.
        Click(1);
        Assert.True(unlock.gameObject.activeSelf);
        Assert.False(unlock.interactable);
        Assert.Equal(Color.red, cost.color);
        menu.ButtonUnlock();
        Assert.Equal(50, MetaCurrencyManager.GetSavedCurrency());
        Assert.Equal((int)TrinketStatus.Discovered, MetaManager.GetTrinketStatus("dear"));
        // A hidden trinket shows "???" and no Unlock button at all.
        Click(2);
        Assert.Equal("???", name.text);
        Assert.False(unlock.gameObject.activeSelf);

        // cheap costs 30 and is affordable: 50 − 30 = 20, which is saved and shown. The trinket is
        // stored as Unlocked, selected, and alone marked.
        Click(0);
        Assert.True(unlock.interactable);
        menu.ButtonUnlock();
        Assert.Equal(20, MetaCurrencyManager.GetSavedCurrency());
        Assert.Equal("20", shown.text);
        Assert.Equal((int)TrinketStatus.Unlocked, MetaManager.GetTrinketStatus("cheap"));
        Assert.Equal("cheap", TrinketMenuManager.SelectedTrinket.UniqueID);
        Assert.Equal(new[] { true, false, false }, icons.Select(Marked<TrinketIconClick>));

        TrinketMenuManager.NeedsReload = true;
        menu.gameObject.SetActive(false);
        menu.gameObject.SetActive(true);
        // The reload reads all three statuses back from storage.
        Assert.Equal(new[] { TrinketStatus.Unlocked, TrinketStatus.Discovered, TrinketStatus.Hidden }, container.CurrentTrinkets.Select(t => t.Status));
    }

    [Fact]
    public void MetaCurrencyAddsUpNeverFallsBelowZeroAndIsShown()
    {
        var shown = Text();
        var view = Add<MenuMetaCurrency>(new GameObject("Currency"), "text", shown);
        // With nothing saved, the view shows 0.
        Assert.Equal("0", shown.text);
        var body = new GameObject("Player");
        // The player's object stays inactive, so the Player never wakes; its crystal calls still
        // add to the saved currency: 3 + 4 = 7, shown after the view is re-enabled.
        body.SetActive(false);
        var player = body.AddComponent<Player>();
        player.AddResourceCrystal(3, false);
        player.AddResourceCrystal(4, false);
        view.gameObject.SetActive(false);
        view.gameObject.SetActive(true);
        Assert.Equal("7", shown.text);
        // 7 − 5 = 2, and a second removal of 5 stops at 0 rather than going negative.
        MetaCurrencyManager.RemoveSavedCurrency(5);
        Assert.Equal(2, MetaCurrencyManager.GetSavedCurrency());
        MetaCurrencyManager.RemoveSavedCurrency(5);
        Assert.Equal(0, MetaCurrencyManager.GetSavedCurrency());
        player.AddResourceCrystal(6, false);
        // The reset discards the 6 just added, and UpdateValue refreshes the text without a
        // re-enable.
        MetaCurrencyManager.ResetSavedCurrency();
        view.UpdateValue();
        Assert.Equal("0", shown.text);
    }

    [Fact]
    public void UnlockRulesRaiseDiscoveryOnlyFromHiddenAndChainTheCharacterTiles()
    {
        var trinket = TrinketPrefab("lamp");
        // The minimum raises Hidden to Discovered, but it does not lower Unlocked; resetting the
        // list returns the trinket to Hidden.
        MetaManager.SetMinimumDiscovered(trinket);
        Assert.Equal((int)TrinketStatus.Discovered, MetaManager.GetTrinketStatus("lamp"));
        MetaManager.SetTrinketStatus("lamp", TrinketStatus.Unlocked);
        MetaManager.SetMinimumDiscovered(trinket);
        Assert.Equal((int)TrinketStatus.Unlocked, MetaManager.GetTrinketStatus("lamp"));
        MetaManager.ResetAllTrinkets(new List<TrinketMeta> { trinket });
        Assert.Equal((int)TrinketStatus.Hidden, MetaManager.GetTrinketStatus("lamp"));

        CharacterMeta cage = CharacterPrefab("cage"), bjorn = CharacterPrefab("bjorn");
        var rules = Add<UniqueTileRules>(Prefab("Rules"), "characterUnlocked_CharacterCage", cage, "characterUnlocked_CharacterBjorn", bjorn);
        // The cage tile is allowed until cage is unlocked. The Bjorn tile is allowed only once
        // cage is unlocked, and not after Bjorn is unlocked too.
        Assert.Equal((true, false), (rules.IsAllowed_CharacterCage(), rules.IsAllowed_CharacterBjorn()));
        MetaManager.SetCharacterStatus("cage", Status.Unlocked);
        Assert.Equal((false, true), (rules.IsAllowed_CharacterCage(), rules.IsAllowed_CharacterBjorn()));
        MetaManager.SetCharacterStatus("bjorn", Status.Unlocked);
        MetaManager.SetCharacterStatusCompletedNormal("cage");
        Assert.Equal((false, false), (rules.IsAllowed_CharacterCage(), rules.IsAllowed_CharacterBjorn()));
        // Resetting a list holding only cage clears cage's status and its normal completion but
        // leaves bjorn Unlocked.
        MetaManager.ResetAllCharacters(new List<CharacterMeta> { cage });
        Assert.Equal((true, false), (rules.IsAllowed_CharacterCage(), rules.IsAllowed_CharacterBjorn()));
        Assert.False(MetaManager.GetCharacterStatusCompletedNormal("cage"));
        Assert.Equal((int)Status.Unlocked, MetaManager.GetCharacterStatus("bjorn"));
    }
}
