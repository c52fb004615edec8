/*
 * Builds splash, menu, options and progression-map scenes in code, advances time with Engine.Frame
 * or Engine.RunUntil, and asserts the scene that loads, the UI state and the stored preferences.
 * SceneTest supplies the building blocks: Add sets serialized fields while the object is inactive
 * so its Awake sees them, Prefab objects serve as templates that only their clones bring to life,
 * and the constructor clears the static selection and flags that menus share. Each MenuTests case
 * composes these helpers, usually creating the EventSystem first so that menus can move the
 * selection.
 */
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using SimpleMenu;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Scene objects and prefabs made in code. A prefab sits under an inactive root kept across scene
/// loads, as an asset outside the scene: it never wakes, and its clones do.
/// </summary>
public abstract class SceneTest : GameTest
{
    /// <summary>
    /// Static fields outlive a scene, so each test starts with no selected character or trinket and
    /// with the reload and save flags cleared; a selection or flag left by an earlier test would
    /// otherwise change what the menus show.
    /// </summary>
    protected SceneTest()
    {
        CharacterMenuManager.SelectedCharacter = null;
        TrinketMenuManager.SelectedTrinket = null;
        CharacterMenuManager.NeedsReload = TrinketMenuManager.NeedsReload = GameManager.TriggeredSave = false;
    }

    /// <summary>
    /// Tests compare this to "" to check that no scene load has happened yet.
    /// </summary>
    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Adds a component whose serialized fields are set before it wakes, as a loaded scene or prefab has them.</summary>
    protected static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        // The object is deactivated while the component is added, so its Awake and OnEnable wait
        // until every field is set. The former active state is then restored, so an object that
        // was already inactive does not wake here.
        bool active = go.activeSelf;
        go.SetActive(false);
        T c = go.AddComponent<T>();
        // The fields alternate between name and value, so { "cost", 30 } sets one field; the array
        // must hold an even count. Pairs are applied in order, so a later pair for the same field
        // wins.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Set(c, (string)fields[i], fields[i + 1]);
        }
        go.SetActive(active);
        return c;
    }

    /// <summary>
    /// Unlike Add, the component is added to an active object and wakes at once with default
    /// fields. A null parent leaves the object at the scene root.
    /// </summary>
    protected static T Ui<T>(string name, GameObject parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        return go.AddComponent<T>();
    }

    protected static TextMeshProUGUI Text(string name = "Text") { return Ui<TextMeshProUGUI>(name); }

    /// <summary>
    /// The CanvasGroup is what the menu test checks for interactable and blocksRaycasts. The child
    /// button, named after the menu, becomes selectedButton, which the test expects to be selected
    /// when the menu opens.
    /// </summary>
    protected static SimpleMenu.Menu MakeMenu(string name, bool startEnabled)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.AddComponent<CanvasGroup>();
        return Add<SimpleMenu.Menu>(go, "startEnabled", startEnabled, "selectedButton", Ui<Button>(name + " button", go));
    }

    /// <summary>A canvas tagged MainCanvas and a FadeManager with its fade panel prefab.</summary>
    protected FadeManager Fade(float fadeTime)
    {
        // The tagged canvas is created before the FadeManager is added, so it already exists when
        // the manager wakes with its panel prefab and fade time.
        var canvas = new GameObject("Canvas") { tag = "MainCanvas" };
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();
        var panel = Prefab("Fade");
        panel.AddComponent<RectTransform>();
        panel.AddComponent<CanvasGroup>();
        return Add<FadeManager>(new GameObject("FadeManager"), "prefabFadeCanvas", panel, "fadeTime", fadeTime);
    }

    protected CharacterMeta CharacterPrefab(string uid, params object[] fields)
    {
        // Each character gets its own skill prefab, and its names are derived from the uid: for
        // "hero", "Name hero" and "Skill hero". Extra pairs are appended after these, so they can
        // override them.
        var skill = Add<Skill_Base>(Prefab("Skill " + uid), "menuSkillName", "Skill " + uid);
        return Add<CharacterMeta>(Prefab(uid), new object[] { "uniqueID", uid, "characterName", "Name " + uid, "prefabSkill", skill }.Concat(fields).ToArray());
    }

    protected TrinketMeta TrinketPrefab(string uid, int cost = 0)
    {
        // Cost defaults to 0, and the name follows the same "Name uid" pattern the tests assert
        // against.
        return Add<TrinketMeta>(Prefab(uid), "uniqueID", uid, "trinketName", "Name " + uid, "cost", cost);
    }

    /// <summary>A package container prefab, tagged as the game finds it, with one loop prefab per area.</summary>
    protected GameObject PackagePrefab(string name, params LoopPackageBlueprint[] areas)
    {
        var prefab = Prefab(name);
        prefab.tag = "GamePackageContainer";
        // Each area becomes its own loop prefab carrying its blueprint. The loop objects are
        // written, in the order the areas are given, into the session package of the container's
        // GamePackage.
        var loops = areas.Select(a => Add<LoopPackageBlueprintContainer>(Prefab(a.Name), "LoopPackageBlueprint", a).gameObject).ToArray();
        Set(Add<GamePackageContainer>(prefab).GamePackage.SessionPackage, "prefabLoops", loops);
        return prefab;
    }

    protected static LoopPackageBlueprint[] Areas(params string[] names)
    {
        // Area numbers are 1-based positions: Areas("Forest", "Hills") gives Forest 1 and Hills 2.
        return names.Select((n, i) => new LoopPackageBlueprint { Name = n, AreaNumber = i + 1 }).ToArray();
    }
}

public class MenuTests : SceneTest
{
    [Fact]
    public void SplashAsksConsentOnceThenStartsAnalyticsAndLoadsTheMenu()
    {
        Ui<EventSystem>("EventSystem");
        // Built twice, each time with a fresh consent form, analytics initializer and OK button.
        // The 0.5 s delay is what the frame times below are measured against.
        Splash.SplashTimer MakeSplash()
        {
            var consent = new GameObject("Consent");
            return Add<Splash.SplashTimer>(new GameObject("Splash"), "timeDelay", 0.5f, "sceneDestination", "Menu", "canvasConsent", consent,
                "gameAnalyticsInitializer", new GameObject("GA").AddComponent<GameAnalyticsInitializer>(), "buttonOk", Ui<Button>("Ok", consent).gameObject);
        }
        var splash = MakeSplash();
        var form = (GameObject)Get(splash, "canvasConsent");
        Assert.False(form.activeSelf);
        // At 0.3 s the form is still hidden, which is short of the 0.5 s delay. At 0.6 s it has
        // appeared and the OK button holds the selection.
        Engine.Frame(0.3f);
        Assert.False(form.activeSelf);
        Engine.Frame(0.3f);
        Assert.True(form.activeSelf);
        Assert.Same(Get(splash, "buttonOk"), EventSystem.current.currentSelectedGameObject);
        // Without consent, even a further second neither loads a scene nor makes any analytics
        // call.
        Engine.Frame(1f);
        Assert.Equal("", Scene);
        Assert.Empty(GameAnalytics.Calls);

        // Accepting stores the consent as an encrypted 1, initializes analytics with its custom
        // dimension, and loads the destination scene.
        splash.SetConsentAndGotoScene();
        Engine.Frame(0.1f);
        Assert.Equal("Menu", Scene);
        Assert.Equal(1, PlayerPrefsUtility.GetEncryptedInt("playerConsents", 0));
        Assert.Equal(new[] { "Initialize()", "SetCustomDimension01(Steam-Full)" }, GameAnalytics.Calls.Select(c => c.ToString()));

        // The next launch finds the consent: no form, analytics at once, the scene after the delay.
        var again = MakeSplash();
        form = (GameObject)Get(again, "canvasConsent");
        Engine.Frame(0.3f);
        // Four calls: the two from the first launch plus the same two again, made before this
        // splash's delay has run out.
        Assert.Equal(4, GameAnalytics.Calls.Count);
        Assert.True(again != null);
        Engine.Frame(0.3f);
        Assert.False(form.activeSelf);
        // Unity's overloaded == reports a destroyed object as null. The second splash existed
        // before the delay ended and is gone after the scene change.
        Assert.True(again == null);
    }

    [Fact]
    public void MenusOpenOneAtATimeTheFadeLoadsTheSceneAndContinueNeedsASavedRun()
    {
        Ui<EventSystem>("EventSystem");
        // Only Main starts enabled, and the manager is told that Main is the current menu.
        SimpleMenu.Menu main = MakeMenu("Main", true), options = MakeMenu("Options", false);
        var managerObject = new GameObject("MenuManager");
        var manager = Add<MenuManager>(managerObject, "CurrentMenu", main);
        var actions = Add<MainMenuActions>(managerObject, "fadeManager", Fade(0.5f));
        var opened = new List<string>();
        // MenuChanged passes the name of each opened menu, so the list records the order of
        // changes.
        manager.MenuChanged += opened.Add;
        Engine.Frame(0.1f);
        Assert.True(main.IsOpen && main.gameObject.activeSelf && main.GetComponent<CanvasGroup>().interactable);
        Assert.False(options.gameObject.activeSelf);

        // Opening Options fully closes Main, making it inactive and turning off its raycasts, and
        // selects Options' own button.
        manager.ShowMenu(options);
        Engine.Frame(0.1f);
        Assert.False(main.IsOpen || main.gameObject.activeSelf || main.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.True(options.IsOpen && options.gameObject.activeSelf);
        Assert.Same(options.selectedButton.gameObject, EventSystem.current.currentSelectedGameObject);
        // ShowMenu(null) closes the current menu without opening another and adds no entry to the
        // list.
        manager.ShowMenu(null);
        Assert.False(options.gameObject.activeSelf);
        Assert.Equal(new[] { "Main", "Options" }, opened);

        // Continue: greyed out without a saved run; carried-over save states are cleared.
        Button MakeContinue()
        {
            // A fresh MainMenuManager wakes in each call, so each button reflects the prefs as
            // they are at that moment.
            var button = Ui<Button>("Continue");
            Ui<TextMeshProUGUI>("Label", button.gameObject);
            Add<MainMenuManager>(new GameObject("MainMenu"), "buttonContinue", button);
            Engine.Frame(0.1f);
            return button;
        }
        new GameObject("GameSaveManager").AddComponent<GameSaveManager>();
        // A SaveState-tagged object left over from a run; the test expects the main menu to
        // destroy it on start.
        var leftover = new GameObject("SaveStateCraft") { tag = "SaveState" };
        var none = MakeContinue();
        Assert.False(none.interactable);
        Assert.Equal(Color.gray, none.GetComponentInChildren<TextMeshProUGUI>().color);
        Assert.True(leftover == null);
        // An encrypted session_is_suppressed of 1 is what turns Continue from grey and disabled to
        // white and enabled.
        PlayerPrefsUtility.SetEncryptedInt("session_is_suppressed", 1);
        var saved = MakeContinue();
        Assert.True(saved.interactable);
        Assert.Equal(Color.white, saved.GetComponentInChildren<TextMeshProUGUI>().color);

        // A scene change waits for the fade-out.
        actions.GotoSceneFadeOut("Scene");
        // One tenth of a second into the 0.5 s fade nothing has loaded; RunUntil then waits, with
        // a limit of 6, for the load.
        Engine.Frame(0.1f);
        Assert.Equal("", Scene);
        Assert.True(Engine.RunUntil(() => Scene == "Scene", 6));
    }

    [Fact]
    public void OptionsStoreVolumeAutoWalkResolutionAndFullScreenAndResetClearsProgress()
    {
        Ui<EventSystem>("EventSystem");
        Resolution Mode(int width, int height, int hertz) => new Resolution { width = width, height = height, refreshRate = hertz };
        // Three modes, with the first, 1280x720 60 Hz, at index 0, which is the one shown first.
        Screen.resolutions = new[] { Mode(1280, 720, 60), Mode(1920, 1080, 60), Mode(1920, 1080, 144) };
        PlayerPrefs.SetFloat(AudioManager.PREFS_VOLUME_AUDIO, 0.5f);
        var audio = new GameObject("AudioManager");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioSource>();
        // The two AudioSources on this object are both checked for volume later.
        var sounds = Add<AudioContainer>(audio, "SoundEffects", new[] { new AudioContainer.SoundEffect { SoundType = SoundType.Test } });
        Add<AudioManager>(audio, "AudioPlayer", Add<AudioPlayer>(audio, "audioContainer", sounds), "MusicPlayer", Add<MusicPlayer>(audio));

        var trinkets = Add<TrinketList>(Prefab("Trinkets"), "trinketPrefabs", new List<TrinketMeta> { TrinketPrefab("lamp") });
        var characters = Add<CharacterList>(Prefab("Characters"), "characterPrefabs", new List<CharacterMeta> { CharacterPrefab("hero") });
        // Each call builds new options that read the stored prefs when they wake; a second call
        // therefore shows only what was persisted.
        MenuCanvasOptions MakeOptions()
        {
            var options = Add<MenuCanvasOptions>(new GameObject("Options"), "buttonResetNo", new GameObject("No"), "textValueAudio", Text(), "textValueMusic", Text(),
                "textValueAutoWalk", Text(), "panelConfirmReset", Ui<RectTransform>("Confirm").gameObject, "panelBlockerReset", new GameObject("Blocker"),
                "prefabTrinketList", trinkets.gameObject, "prefabCharacterList", characters.gameObject, "resolutionManager", new GameObject("Resolution").AddComponent<ResolutionManager>(),
                "textResolution", Text(), "toggleFullScreen", Ui<Toggle>("Full"), "toggleAutoWalkEnabled", Ui<Toggle>("Walk"));
            Engine.Frame(0.1f);
            return options;
        }
        // Joins the audio, music, auto-walk and resolution texts with the two toggle states, so
        // one string compares the whole screen.
        string Shown(MenuCanvasOptions o) => string.Join("|", new[] { "textValueAudio", "textValueMusic", "textValueAutoWalk", "textResolution" }.Select(f => ((TMP_Text)Get(o, f)).text))
            + "|" + ((Toggle)Get(o, "toggleAutoWalkEnabled")).isOn + "|" + ((Toggle)Get(o, "toggleFullScreen")).isOn;

        var options = MakeOptions();
        // A stored volume of 0.5 shows as 5, and music starts at 10. Audio then steps by 0.1 per
        // unit: 0.5 + 1 gives 0.6, and +9 stops at 1.0, which shows as 10.
        Assert.Equal("5|10|0.5|1280x720 60 Hz|True|True", Shown(options));
        Assert.Equal("v" + Application.version + " (Closure)", Add<VersionText>(Text().gameObject).GetComponent<TextMeshProUGUI>().text);
        options.ChangeVolumeAudioMenu(1);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat(AudioManager.PREFS_VOLUME_AUDIO), 4);
        options.ChangeVolumeAudioMenu(9);
        // Music goes from 10 down 3 to 7, and both AudioSources end at a volume of 0.7.
        options.ChangeVolumeMusicMenu(-3);
        Assert.All(audio.GetComponents<AudioSource>(), s => Assert.Equal(0.7f, s.volume, 4));
        // Auto-walk shows as 0.5 and moves 2 steps to a stored 7. A step of -20 then stops at 1,
        // which shows as 0.1 in the final string.
        options.ChangeSpeedAutoWalk(2);
        Assert.Equal(7, PlayerPrefs.GetInt(MenuCanvasOptions.AUTOWALKSPEED_PREFS));
        options.ChangeSpeedAutoWalk(-20);
        ((Toggle)Get(options, "toggleAutoWalkEnabled")).isOn = false;
        options.ToggleAutoWalk();
        // Previous from the first mode lands on 1920x1080 60 Hz, which Apply sets on the screen.
        options.OnResolutionPrevious();
        options.OnApplyResolution();
        Assert.Equal(1920, Screen.width);
        ((Toggle)Get(options, "toggleFullScreen")).isOn = false;
        options.ToggleFullscreen();
        Assert.False(Screen.fullScreen);
        Assert.Equal("10|7|0.1|1920x1080 60 Hz|False|False", Shown(options));
        // Fresh options read the same values, so every change was persisted.
        Assert.Equal("10|7|0.1|1920x1080 60 Hz|False|False", Shown(MakeOptions()));

        // On a screen with fewer modes the saved index is past the list: Apply falls back to the first.
        Screen.resolutions = new[] { Mode(1280, 720, 60) };
        MakeOptions().OnApplyResolution();
        Assert.Equal(1280, Screen.width);

        // Reset progress asks first; only the confirmation clears currency, trinkets and characters.
        MetaCurrencyManager.SetSavedCurrency(40);
        MetaManager.SetTrinketStatus("lamp", TrinketMeta.TrinketStatus.Unlocked);
        MetaManager.SetCharacterStatus("hero", CharacterMeta.CharacterStatus.Unlocked);
        MetaManager.SetCharacterStatusCompletedHard("hero");
        CharacterMenuManager.SelectedCharacter = characters.CharacterPrefabs[0];
        TrinketMenuManager.SelectedTrinket = trinkets.TrinketPrefabs[0];
        // Asking shows the confirm panel and puts the selection on No; cancelling leaves the 40
        // currency untouched.
        options.ResetProgressShowConfirm();
        Assert.True(((GameObject)Get(options, "panelConfirmReset")).activeSelf);
        Assert.Same(Get(options, "buttonResetNo"), EventSystem.current.currentSelectedGameObject);
        options.ResetProgressCancelled();
        Assert.Equal(40, MetaCurrencyManager.GetSavedCurrency());
        options.ResetProgressShowConfirm();
        options.ResetProgressConfirmed();
        Assert.False(((GameObject)Get(options, "panelBlockerReset")).activeSelf);
        // The sum is expected to be 0 only because the currency and both statuses are each back to
        // zero after the reset.
        Assert.Equal(0, MetaCurrencyManager.GetSavedCurrency() + MetaManager.GetTrinketStatus("lamp") + MetaManager.GetCharacterStatus("hero"));
        Assert.False(MetaManager.GetCharacterStatusCompletedHard("hero"));
        // The reset also flags both menus to reload and clears both selections.
        Assert.True(CharacterMenuManager.NeedsReload && TrinketMenuManager.NeedsReload && CharacterMenuManager.SelectedCharacter == null && TrinketMenuManager.SelectedTrinket == null);
    }

    [Fact]
    public void ProgressionMapShowsTheReachedAreaThenLoadsTheGame()
    {
        var container = Object.Instantiate(PackagePrefab("Package", Areas("Forest", "Hills", "Lake", "Peak"))).GetComponent<GamePackageContainer>();
        SessionPackage session = container.GamePackage.SessionPackage;
        // Setup must run before SetLoopIndex. Index 1 is Hills, which is not the last of the four
        // areas.
        session.Setup(container);
        session.SetLoopIndex(1);
        Assert.False(session.IsCurrentLoopTheLast());
        var pose = new Sprite();
        // The hero's pose sprite is what the map's player icon is expected to show.
        var hero = Object.Instantiate(CharacterPrefab("hero", "playerSprites", new[] { new Player.PoseSprite { Sprite = pose } }));
        container.GamePackage.CharacterPackage.SetActiveCharacter(hero, container.transform);

        // Renderer i sits at x = 2i, so any x position on the map identifies the area index.
        SpriteRenderer[] Renderers(string name, int count) => Enumerable.Range(0, count).Select(i =>
        {
            var r = Ui<SpriteRenderer>(name + i);
            r.transform.position = new Vector3(2 * i, 0, 0);
            return r;
        }).ToArray();
        SpriteRenderer[] outlines = Renderers("Region", 5), icons = Renderers("Area", 8);
        var player = new GameObject("PlayerIcon");
        var playerSprite = Ui<SpriteRenderer>("Sprite", player);
        var current = new Sprite();
        var frame = new GameObject("Frame");
        var areaName = Ui<TextMeshPro>("AreaName");
        var path = Ui<LineRenderer>("Path");
        var fade = Fade(0.5f);
        Add<ProgressionMenuManager>(new GameObject("Map"), "timerToFade", 5f, "fadeManager", fade, "mainMenuActions", Add<MainMenuActions>(new GameObject("Actions"), "fadeManager", fade),
            "spriteRegionOutlines", outlines, "spriteAreaIcons", icons, "spriteCurrentLocation", current, "playerIcon", player, "pathRenderer", path,
            "textAreaName", areaName, "frameArea", frame, "frameAreaYDisplace", 1f);
        Engine.Frame(0.1f);
        // Only the Hills outline is on. The path runs through icons 0 to 2, so its last point is
        // at x = 2 × 2 = 4. The frame sits over icon 1 at x = 2, lifted by frameAreaYDisplace 1.
        Assert.Equal(new[] { false, true, false, false, false }, outlines.Select(o => o.enabled));
        Assert.Equal(new[] { true, true, true, false }, icons.Take(4).Select(i => i.sprite == current));
        Assert.Same(pose, playerSprite.sprite);
        Assert.Equal(3, path.positionCount);
        Assert.Equal(4f, path.GetPosition(2).x);
        Assert.Equal("Hills", areaName.text);
        Assert.Equal(new Vector3(2, 1, 0), frame.transform.position);

        // Later the name switches to Lake, the frame moves to x = 4 and the player icon walks
        // there; only after that does the scene load.
        Assert.True(Engine.RunUntil(() => areaName.text == "Lake", 40));
        Assert.Equal(new Vector3(4, 1, 0), frame.transform.position);
        Assert.True(Engine.RunUntil(() => player.transform.position.x >= 4f, 20));
        Assert.Equal("", Scene);
        Assert.True(Engine.RunUntil(() => Scene == "Scene", 10));
        // The package container and the instantiated hero survive the scene load.
        Assert.True(container != null && hero != null);
    }
}
