using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static BossTests;

/// <summary>Game over and the end of the game, and the level's start and HUD rules they rest on.</summary>
public class EndOfGameTests : GameTest
{
    /// <summary>Before the next scene wakes: enemy health raised one table level a level, to 2 at level 1.</summary>
    static void RaiseEnemyHealth()
    {
        BeforeAwake += gsm =>
        {
            Blueprint.IncreaseEnemyHealthModifier = Level.Level1;
            Set(M<LevelPackageTable>(gsm), "TableEnemyHealthModifier", new[] { Row<TableFloat>(gsm, "TableEnemyHealthModifier"), new TableFloat { Level = Level.Level0, Value = 2 } });
        };
    }

    [Fact]
    public void GameOverIsShownAndRestartClearsTheRun()
    {
        BeforeAwake += gsm => Blueprint.AreaNumber = 2;
        GameSetupManager gsm = Play();
        Transform canvas = gsm.CanvasManager.Canvas.transform;
        GameObject hud = canvas.Find("CanvasHUD").gameObject, tileHud = canvas.Find("CanvasTileHUD").gameObject;
        GameObject gameOver = canvas.Find("CanvasGameOver").gameObject, content = canvas.Find("ContentGameOver").gameObject;
        canvas.Find("AnchorGameOverStart").localPosition = new Vector3(0, -300, 0);
        canvas.Find("AnchorGameOverEnd").localPosition = new Vector3(0, 20, 0);
        gsm.GameSaveManager.SaveProgress(gsm.Player, isSuppressed: false);
        Engine.RunUntil(() => false, 10);
        var music = AudioManager.Instance.GetComponentInChildren<MusicPlayer>();
        Assert.Equal(new[] { MusicType.Theme2_Loop1, MusicType.Theme2_Loop2 }, music.playlist);

        gsm.GameManager.HandlePlayerLost(GameManager.PlayerLostReason.Death);
        Assert.True(GameManager.GameOver && GameManager.GamePaused);
        Assert.False(tileHud.activeSelf);
        Assert.Empty(music.playlist);
        Assert.Contains("Game_GameOver", PlayedSounds());
        Assert.Contains(GameAnalytics.Calls, c => c.Method == "NewProgressionEvent" && (GAProgressionStatus)c.Args[0] == GAProgressionStatus.Fail);
        Engine.RunUntil(() => false, 10);
        Assert.False(gameOver.activeSelf);
        Assert.Equal(0f, hud.GetComponent<CanvasGroup>().alpha);
        Engine.RunUntil(() => false, 12);
        Assert.True(gameOver.activeSelf);
        Assert.Equal(1f, gameOver.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(20f, content.transform.localPosition.y, 3);

        // Cancel on the game-over screen neither resumes the game nor opens the exit menu over it.
        Tap("Cancel");
        Tap("Cancel");
        Assert.True(GameManager.GamePaused && Cursor.visible);
        Assert.False(canvas.Find("CanvasExit").gameObject.activeSelf);

        // The game-over menu's restart button wipes the saved run and loads a fresh level.
        Assert.NotNull(gsm.GameSaveManager.LoadProgress());
        Child(null, "ButtonRestart", typeof(CanvasMenuActions)).GetComponent<CanvasMenuActions>().RestartLevel();
        Assert.Null(gsm.GameSaveManager.LoadProgress());
        Engine.Frame(0.1f);
        Assert.Equal("Scene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RestartAfterGameOverStartsLevelZeroWithItsBaseValues()
    {
        RaiseEnemyHealth();
        new GameObject("GameSaveManager").AddComponent<GameSaveManager>().SetDebugData(0, 1);
        GameSetupManager gsm = Play(Group, 3);
        Assert.Equal((1, 2f), (gsm.LevelIndex, gsm.GamePackage.GamePackage.LoopPackage.EnemyHealthModifier));
        gsm.GameManager.HandlePlayerLost(GameManager.PlayerLostReason.Death);
        new GameObject("ButtonRestart").AddComponent<CanvasMenuActions>().RestartLevel();
        Engine.Frame(0.1f);
        RaiseEnemyHealth();
        gsm = BuildScene(Group, 3);
        Assert.Equal((0, 1f), (gsm.LevelIndex, gsm.GamePackage.GamePackage.LoopPackage.EnemyHealthModifier));
    }

    [Fact]
    public void FinishedGameMarksTheCharacterCompleted()
    {
        // The end screen opened on its own (no run) shows the cursor and marks nothing.
        Cursor.visible = false;
        Child(null, "EndScreenManager", typeof(EndScreenManager));
        Assert.True(Cursor.visible);

        BeforeAwake += gsm => Blueprint.AreaNumber = 6;
        GameSetupManager gsm = Play(Group, 1);
        GamePackage game = gsm.GamePackage.GamePackage;
        game.DifficultyPackage = DifficultyPackage.GetDifficultyHard();
        CharacterMeta hero = game.CharacterPackage.ActiveCharacterMeta;
        Set(hero, "endingCharacterUnlock", P<CharacterMeta>("uniqueID", "bjorn"));
        Set(hero, "steam_achievement_characterComplete", "HERO_DONE");
        Set(hero, "steam_achievement_characterComplete_hard", "HERO_DONE_HARD");
        try
        {
            GameObject steam = Child(null, "SteamController");
            steam.SetActive(false);
            Set(steam.AddComponent<SteamController>(), "prefabSteamManager", Prefab("SteamManager", typeof(SteamManager)));
            steam.SetActive(true);
            Engine.Frame(0.1f);
            Assert.False(MetaManager.GetCharacterStatusCompletedHard("hero"));

            // Hard: the exit of the last level of the last loop leads to the end screen.
            gsm.GameManager.ProgressGame();
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "EndScreenResult", 20));
            Child(null, "EndScreenManager", typeof(EndScreenManager));
            Assert.True(MetaManager.GetCharacterStatusCompletedHard("hero"));
            Assert.False(MetaManager.GetCharacterStatusCompletedNormal("hero"));
            Assert.Equal((int)CharacterMeta.CharacterStatus.Unlocked, MetaManager.GetCharacterStatus("bjorn"));
            Assert.Equal(new[] { "HERO_DONE_HARD" }, Steamworks.SteamUserStats.StoredAchievements);

            // Normal: the ending canvas's button goes to the end screen directly.
            game.DifficultyPackage = DifficultyPackage.GetDifficultyNormal();
            Child(null, "ButtonEnding", typeof(CanvasMenuActions)).GetComponent<CanvasMenuActions>().GotoEndScreenResult();
            Engine.Frame(0.1f);
            Child(null, "EndScreenManager", typeof(EndScreenManager));
            Assert.True(MetaManager.GetCharacterStatusCompletedNormal("hero"));
            Assert.Contains("HERO_DONE", Steamworks.SteamUserStats.StoredAchievements);
        }
        finally
        {
            SteamController.UseSteam = false;
        }
    }

    [Fact]
    public void EachLevelStartsWithTheStaticFlagsReset()
    {
        // A level left in the middle of a boss stage: paused, controls off.
        GameManager.GameOver = GameManager.GamePaused = GameManager.TriggeredSave = true;
        GameManager.PlayerControlsEnabled = false;
        BuildScene(Group);
        Assert.False(GameManager.GamePaused || GameManager.TriggeredSave);
        Assert.True(GameManager.PlayerControlsEnabled);
        Assert.True(Engine.RunUntil(() => !GameManager.GameOver, 20));
    }

    [Fact]
    public void CombatSlidesHealthBarsInInTurnAndKeepsTheDisplaySetting()
    {
        CanvasManager canvas = Play().CanvasManager;
        HealthBar health = GameObject.Find("Health_Equipped_Health").GetComponent<HealthBar>();
        HealthBarPlayer body = canvas.HealthbarBody;
        body.gameObject.SetActive(false);

        // The health bar is already shown, so the body bar slides in without waiting for it.
        canvas.ShowHealthBarsCombat();
        Engine.Frame(0.1f);
        Assert.True(body.gameObject.activeSelf);
        Assert.True(body.transform.position.x > -400f);

        // With the health bar hidden by the display setting, combat slides it in and out again.
        DisplayManager display = Object.FindObjectOfType<DisplayManager>();
        Set(display, "showHealth", false);
        health.gameObject.SetActive(false);
        canvas.ShowHealthBarsCombat();
        Assert.True(health.gameObject.activeSelf);
        Assert.False(display.ShowHealth);
        canvas.HideHealthBarsCombat();
        Assert.True(Engine.RunUntil(() => !health.gameObject.activeSelf && !body.gameObject.activeSelf, 20));
    }
}
