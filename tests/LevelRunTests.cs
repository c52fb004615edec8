using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using TileType = BlueprintManager.TileType;

/// <summary>A level built by GameSetupManager.Awake is played, paused and left.</summary>
public class LevelRunTests : GameTest
{
    [Fact]
    public void LevelFadesInPausesAndExitsToTheNextLevelThenTheEnd()
    {
        // No save: the first level of the first area, its managers set up and the player on the start tile.
        Image tickImage = O("TickIcon", null, "Image").GetComponent<Image>();
        S(tickImage.gameObject.AddComponent<TickIcon>(), "image", tickImage, "enable", true);
        GameSetupManager gsm = BuildScene(Group);
        Assert.Equal((0, 0, false), (gsm.AreaIndex, gsm.LevelIndex, gsm.IsLastLevelInArea));
        Assert.Equal(TileType.PlayerStart, gsm.Player.Ground.GetComponent<Ground>().Tile.TileType);
        Assert.Equal("NewProgressionEvent(Start, Area 0, Level 0)", GameAnalytics.Calls.Last().ToString());

        // Fade in: the game waits until the fade panel has moved away.
        Assert.True(GameManager.GameOver);
        Assert.True(Engine.RunUntil(() => !GameManager.GameOver, 20));

        // An enabled tick icon shows for two frames on each tick.
        Assert.True(Engine.RunUntil(() => tickImage.enabled, 20));
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
        Assert.False(tickImage.enabled);

        // Cancel pauses and shows the exit menu, with "No" selected for a controller only; Cancel again resumes.
        GameObject exitMenu = GameObject.Find("Canvas").transform.Find("CanvasExit").gameObject;
        Assert.False(exitMenu.activeSelf);
        Tap("Cancel");
        Assert.True(GameManager.GamePaused);
        Assert.True(exitMenu.activeSelf);
        Assert.Null(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        Tap("Cancel");
        Assert.False(GameManager.GamePaused);
        Assert.False(exitMenu.activeSelf);
        Assert.Null(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);

        // The exit fades out, saves the run and loads the next level's scene.
        gsm.Player.AddResourceWood(3);
        Tile exit = FindTile(gsm, TileType.Exit);
        Walk(gsm, exit.GroundPosition);
        Tap("Activate");
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Scene", 20));

        // The next scene continues the saved run on its last level; its exit ends the game.
        gsm = BuildScene(Group);
        Assert.Equal((0, 1, true), (gsm.AreaIndex, gsm.LevelIndex, gsm.IsLastLevelInArea));
        Assert.Equal(3, gsm.Player.ResourceWood);
        Engine.RunUntil(() => !GameManager.GameOver, 20);
        Walk(gsm, FindTile(gsm, TileType.Exit).GroundPosition);
        Tap("Activate");
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "EndScreenResult", 20));
    }

    [Fact]
    public void DebugDataReplaysItsAreaAndAnAreasLastLevelLeadsToTheNextArea()
    {
        new GameObject("GameSaveManager").AddComponent<GameSaveManager>().SetDebugData(1, 0);
        GameSetupManager gsm = BuildScene(Group, 1, null, 3);
        Assert.Equal((1, 0, true), (gsm.AreaIndex, gsm.LevelIndex, gsm.IsLastLevelInArea));
        Assert.False(gsm.GameSaveManager.IsDebug());
        Engine.RunUntil(() => !GameManager.GameOver, 20);
        gsm.Player.AddResourceStone(2);
        Walk(gsm, FindTile(gsm, TileType.Exit).GroundPosition);
        Tap("Activate");
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "NextArea", 20));
        GameSaveManager.GameSave save = new GameObject().AddComponent<GameSaveManager>().LoadProgress();
        Assert.Equal((1, 0, 0, 2, false), (save.LastAreaIndex, save.LastLevelIndex, save.LastAreaMaxLevelIndex, save.Stone, save.IsSuppressed));
    }
}
