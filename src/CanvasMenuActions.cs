/*
 * Menu button handlers that find the spawned game manager by object name to restart, resume or
 * leave the level, or to load the result scene. Leaving sends the level's custom events and a
 * level-fail event, flushes the save, then loads the menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CanvasMenuActions : MonoBehaviour
{
  /// <summary>
  /// Find matches this exact name, so the handlers rely on the manager existing under this clone
  /// name.
  /// </summary>
  private string gameManagerName = "GameManager(Clone)";

  public void RestartLevel()
  {
    GameObject gmObj = GameObject.Find(gameManagerName);
    GameManager gm = gmObj.GetComponent<GameManager>();
    gm.ResetGame();
  }
  //This is for exiting the game and going to the menu
  public void GotoMenu()
  {
    GameObject gmObj = GameObject.Find(gameManagerName);
    GameManager gm = gmObj.GetComponent<GameManager>();
    gm.GameSetupManager.CustomEventsData.SendEvents();
    AnalyticsManager.EventLevelFail(gm.GameSetupManager);

    // An extra suppression event is sent when GameManager.TriggeredSave is set, before the save is
    // flushed.
    if (GameManager.TriggeredSave)
    {
      AnalyticsManager.Save_FailedSuppression();
    }
    gm.FlushSave();
    SceneManager.LoadScene("Menu");
  }

  public void ResumeGame()
  {
    GameObject gmObj = GameObject.Find(gameManagerName);
    GameManager gm = gmObj.GetComponent<GameManager>();
    gm.ResumeGame();

    // The setup manager is looked up by a different name than the game manager. Its ShowExit is
    // called with both flags false after the game resumes.
    GameObject gameSetupObj = GameObject.Find("GameSetupManager");
    GameSetupManager gameSetup = gameSetupObj.GetComponent<GameSetupManager>();
    gameSetup.CanvasManager.ShowExit(false, false);
  }

  public void GotoEndScreenResult()
  {
    SceneManager.LoadScene("EndScreenResult");
  }
}
