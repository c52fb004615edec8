using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static BossTests;

/// <summary>Job 19 (game over and the end of the game), and the level's start and HUD rules it rests on.</summary>
public class EndOfGameTests : GameTest
{
    [Fact]
    public void GameOverIsShownAndRestartClearsTheRun()
    {
        var run = new Run(area: 2);
        GameObject hud = Child(null, "CanvasHUD", typeof(CanvasGroup)), tileHud = Child(null, "CanvasTileHUD");
        GameObject gameOver = Child(null, "CanvasGameOver", typeof(CanvasGroup)), content = Child(gameOver, "ContentGameOver");
        gameOver.SetActive(false);
        Set(run.Canvas, "canvasHud", hud);
        Set(run.Canvas, "canvasTileHud", tileHud);
        Set(run.Canvas, "canvasGameOver", gameOver);
        Set(run.Canvas, "gameOverContent", content);
        Set(run.Canvas, "canvasIntroductionControls", Child(null, "CanvasIntroductionControls", typeof(CanvasGroup), typeof(CanvasIntroduction)).GetComponent<CanvasIntroduction>());
        Set(run.Canvas, "anchorPositionGameOverStart", Rect(null, "AnchorGameOverStart", -300));
        Set(run.Canvas, "anchorPositionGameOverEnd", Rect(null, "AnchorGameOverEnd", 20));
        Set(run.Player, "items", new Dictionary<ItemType, Item>());
        run.Gsm.GameSaveManager.SaveProgress(run.Player, isSuppressed: false);
        Engine.RunUntil(() => false, 10);
        var music = AudioManager.Instance.GetComponentInChildren<MusicPlayer>();
        Assert.Equal(new[] { MusicType.Theme2_Loop1, MusicType.Theme2_Loop2 }, music.playlist);

        run.Game.HandlePlayerLost(GameManager.PlayerLostReason.Death);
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

        // The game-over menu's restart button wipes the saved run and loads a fresh level.
        Assert.NotNull(run.Gsm.GameSaveManager.LoadProgress());
        Child(null, "ButtonRestart", typeof(CanvasMenuActions)).GetComponent<CanvasMenuActions>().RestartLevel();
        Assert.Null(run.Gsm.GameSaveManager.LoadProgress());
        Engine.Frame(0.1f);
        Assert.Equal("Scene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FinishedGameMarksTheCharacterCompleted()
    {
        // The end screen opened on its own (no run) shows the cursor and marks nothing.
        Cursor.visible = false;
        Child(null, "EndScreenManager", typeof(EndScreenManager));
        Assert.True(Cursor.visible);

        var run = new Run(area: 6);
        Set(run.Gsm, "isLastLevelInArea", true);
        Set(run.Player, "items", new Dictionary<ItemType, Item>());
        GamePackage game = run.Package.GamePackage;
        game.DifficultyPackage = DifficultyPackage.GetDifficultyHard();
        CharacterMeta freja = game.CharacterPackage.ActiveCharacterMeta;
        Set(freja, "endingCharacterUnlock", Set(Prefab("Bjorn", typeof(CharacterMeta)).GetComponent<CharacterMeta>(), "uniqueID", "bjorn"));
        Set(freja, "steam_achievement_characterComplete", "FREJA_DONE");
        Set(freja, "steam_achievement_characterComplete_hard", "FREJA_DONE_HARD");
        GameObject steam = Child(null, "SteamController");
        steam.SetActive(false);
        Set(steam.AddComponent<SteamController>(), "prefabSteamManager", Prefab("SteamManager", typeof(SteamManager)));
        steam.SetActive(true);
        Engine.Frame(0.1f);
        Assert.False(MetaManager.GetCharacterStatusCompletedHard("freja"));

        // Hard: the exit of the last level of the last loop leads to the end screen.
        run.Game.ProgressGame();
        Engine.Frame(0.1f);
        Assert.Equal("EndScreenResult", SceneManager.GetActiveScene().name);
        Child(null, "EndScreenManager", typeof(EndScreenManager));
        Assert.True(MetaManager.GetCharacterStatusCompletedHard("freja"));
        Assert.False(MetaManager.GetCharacterStatusCompletedNormal("freja"));
        Assert.Equal((int)CharacterMeta.CharacterStatus.Unlocked, MetaManager.GetCharacterStatus("bjorn"));
        Assert.Equal(new[] { "FREJA_DONE_HARD" }, Steamworks.SteamUserStats.StoredAchievements);

        // Normal: the ending canvas's button goes to the end screen directly.
        game.DifficultyPackage = DifficultyPackage.GetDifficultyNormal();
        Child(null, "ButtonEnding", typeof(CanvasMenuActions)).GetComponent<CanvasMenuActions>().GotoEndScreenResult();
        Engine.Frame(0.1f);
        Child(null, "EndScreenManager", typeof(EndScreenManager));
        Assert.True(MetaManager.GetCharacterStatusCompletedNormal("freja"));
        Assert.Contains("FREJA_DONE", Steamworks.SteamUserStats.StoredAchievements);
        SteamController.UseSteam = false;
    }

    [Fact]
    public void EachLevelStartsWithTheStaticFlagsReset()
    {
        // A level left in the middle of a boss stage: paused, controls off.
        GameManager.GameOver = GameManager.GamePaused = GameManager.TriggeredSave = true;
        GameManager.PlayerControlsEnabled = false;
        new Run();
        Assert.False(GameManager.GameOver || GameManager.GamePaused || GameManager.TriggeredSave);
        Assert.True(GameManager.PlayerControlsEnabled);
    }

    [Fact]
    public void CombatSlidesHealthBarsInInTurnAndKeepsTheDisplaySetting()
    {
        var run = new Run();
        var health = Rect(null, "Health_Equipped_Health").gameObject.AddComponent<HealthBar>();
        var body = Rect(null, "Health_Equipped_Body").gameObject.AddComponent<HealthBarPlayer>();
        body.gameObject.SetActive(false);
        Set(run.Canvas, "healthbarHealth", health);
        Set(run.Canvas, "healthbarBody", body);

        // The health bar is already shown, so the body bar slides in without waiting for it.
        run.Canvas.ShowHealthBarsCombat();
        Engine.Frame(0.1f);
        Assert.True(body.gameObject.activeSelf);
        Assert.True(body.transform.position.x > -400f);

        // With the health bar hidden by the display setting, combat slides it in and out again.
        Set(run.Gsm.DisplayManager, "showHealth", false);
        health.gameObject.SetActive(false);
        run.Canvas.ShowHealthBarsCombat();
        Assert.True(health.gameObject.activeSelf);
        Assert.False(run.Gsm.DisplayManager.ShowHealth);
        run.Canvas.HideHealthBarsCombat();
        Assert.True(Engine.RunUntil(() => !health.gameObject.activeSelf && !body.gameObject.activeSelf, 20));
    }
}
