/*
 * Runs one level's flow: it resets the shared static flags on setup, picks music, toggles the exit
 * menu from the Cancel button, handles a loss, and fades out before saving and loading the next
 * scene. Start and Update read the GameSetupManager stored by Setup, so Setup has to run first.
 * LateSetup then starts the level with a fade-in. GameOver is also held true while a fade runs.
 * Leaving a level goes through ExitLevel, then the fade-out completion, then ProgressGame, which
 * saves through GameSaveManager and picks the scene.
 */
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{

    public static bool GameOver = false;
	public static bool GamePaused = false;
	public static bool PlayerControlsEnabled = true;
	public static bool TriggeredSave = false;
    
	internal enum PlayerLostReason {
		Death,
		ObjectiveDestroyed
	}

	GameSetupManager gameSetupManager;
    public GameSetupManager GameSetupManager { get { return gameSetupManager; } }
    GameSaveManager gameSaveManager;
    CanvasManager canvasManager;

	internal void Setup(GameSetupManager gameSetupManager) {
		this.gameSetupManager = gameSetupManager;
		this.gameSaveManager = gameSetupManager.GameSaveManager;
		canvasManager = gameSetupManager.CanvasManager;

		// Static fields keep their values when Unity loads a new scene, so each level's Setup
		// resets them; otherwise a previous level's game over or pause would carry into this one.
		GameOver = false;
		GamePaused = false;
		PlayerControlsEnabled = true;
		TriggeredSave = false;
		Cursor.visible = false;

        // These checks only log, naming which link in the chain to the theme or to the light
        // camera is absent.
        if (gameSetupManager == null) {
            Debug.LogError("Gamesetupmanager is null");
        }
        else {
            if (gameSetupManager.GamePackage == null) {
                Debug.LogError("GamePackage is null");
            }
            else {
                if (gameSetupManager.GamePackage.Theme == null) {
                    Debug.LogError("Theme is null");
                }
            }
        }

        if (Camera.main.transform.Find("SpriteLightCamera") == null) {
            Debug.LogError("SpriteLightCamera is null");
        }
        else {
            if (Camera.main.transform.Find("SpriteLightCamera").GetComponent<Camera>() == null) {
                Debug.LogError("Camera component is null");
            }
        }

        ThemeSettings settings = gameSetupManager.GamePackage.Theme;
		Camera.main.transform.Find("SpriteLightCamera").GetComponent<Camera>().backgroundColor = settings.LightColor;
	}

	void Start() {
		// Music starts only on level index 0, chosen by area number: 1 to 2 play Theme2, 3 to 4
		// Theme3, 5 to 6 Theme4, and above 6 nothing starts, so area 3 plays Theme3; later levels
		// resume the playlist instead.
		if (gameSetupManager.LevelIndex == 0) { 
			int AreaNumber = gameSetupManager.GamePackage.GamePackage.SessionPackage.CurrentLoop.Blueprint.AreaNumber;

			if (AreaNumber <= 2) {
				gameSetupManager.MusicManager.PlayMusic_Theme2();
			} else if (AreaNumber <= 4) {
				gameSetupManager.MusicManager.PlayMusic_Theme3();
			} else if (AreaNumber <= 6) {
				gameSetupManager.MusicManager.PlayMusic_Theme4();
			}
		} else {
			AudioManager.MusicResumePlaylist();
		}
	}

	internal void LateSetup() {
		StartLevel();
	}

	internal void PauseGame() {
		GamePaused = true;
	}
	internal void ResumeGame() {
		GamePaused = false;
		Cursor.visible = false;
	}
	
	/// <summary>
	/// Sets GameOver and GamePaused together; the Cancel toggle below leaves the pause on while
	/// GameOver is true.
	/// </summary>
	internal void HandlePlayerLost(PlayerLostReason reason) {
		GamePaused = true;
		GameOver = true;
        gameSetupManager.CombatManager.HandlePlayerLost();
        gameSetupManager.CanvasManager.HandlePlayerLost(reason);
		AudioManager.MusicClearPlaylist(true);
		AudioManager.PlayAudio(SoundType.Game_GameOver);
		Cursor.visible = true;

        // Events
        gameSetupManager.CustomEventsData.SendEvents();
        AnalyticsManager.EventLevelFail(gameSetupManager);

        if (TriggeredSave) {
            AnalyticsManager.Save_FailedSuppression();
        }
    }

	void Update() {
		// Cancel first closes the crafting menu if it is shown, and only otherwise toggles the
		// exit menu; the joystick check lets the menu preselect its first button for controller
		// input.
		if (gameSetupManager.Player.Input.GetButtonDown("Cancel")) {
			bool isController = gameSetupManager.Player.Input.IsCurrentInputSource("Cancel", ControllerType.Joystick);

			if(canvasManager.CanvasManagerCraft.IsCanvasShownCraft) {
				AudioManager.PlayAudio(SoundType.Game_MenuCraftClose);
				gameSetupManager.CraftingManager.Hide();
			} else {
				if (GamePaused == false) {
					PauseGame();
					AudioManager.PlayAudio(SoundType.Game_MenuExitOpen);
					gameSetupManager.CanvasManager.ShowExit(show: true, selectFirst: isController);
					Cursor.visible = true;
				} else if (!GameOver) {
					ResumeGame();
					gameSetupManager.CanvasManager.ShowExit(show: false, selectFirst: false);
				}
			}
		}
	}

	internal void StartLevel() {
		// GameOver stays true from the start of the fade-in until OnFadeInComplete clears it; the
		// handler is subscribed before FadeIn so a completion raised during that call is still
		// seen.
		GameOver = true;
        FadeManager.FadeInComplete += OnFadeInComplete;
		gameSetupManager.FadeManager.FadeIn();
	}

    private void OnFadeInComplete() {
        // The handler removes itself from the static event, so it runs once per StartLevel and is
        // not left bound to this object after the scene changes.
        FadeManager.FadeInComplete -= OnFadeInComplete;
        GameOver = false;
    }

	internal void ExitLevel() {
		// Same pattern as StartLevel: GameOver stays set while the fade-out runs, and the
		// completion handler unsubscribes itself before calling ProgressGame.
		GameOver = true;
        FadeManager.FadeOutComplete += OnFadeOutComplete;
        gameSetupManager.FadeManager.FadeOut();

        // Events
        gameSetupManager.CustomEventsData.SendEvents();
        AnalyticsManager.EventLevelComplete(gameSetupManager);
    }

    private void OnFadeOutComplete()
    {
        FadeManager.FadeOutComplete -= OnFadeOutComplete;
        ProgressGame();
    }

	internal void ProgressGame() {
		Player player = gameSetupManager.Player;
		GamePackage gamePackage = gameSetupManager.GamePackage.GamePackage;
		LoopPackage loopPackage = gameSetupManager.GamePackage.GamePackage.LoopPackage;

        // A triggered save writes a suppressed save and loads Menu; otherwise TriggeredSave is
        // false, so the saves below are never suppressed, and the last level of an area loads
        // NextArea, or EndScreenResult after the session's last loop, while any other level
        // reloads Scene.
        if (TriggeredSave) {
            AnalyticsManager.Save_ActivatedSuppression();
            gameSaveManager.SaveProgress(player, isSuppressed: true);
            SceneManager.LoadScene("Menu");
        } else {
            if (gameSetupManager.IsLastLevelInArea) {

                gameSaveManager.SaveProgress(player, isSuppressed: TriggeredSave, loopCompleted: true);

                if (!gamePackage.SessionPackage.IsCurrentLoopTheLast())
                {
                    SceneManager.LoadScene("NextArea");
                }
                else
                {
                    SceneManager.LoadScene("EndScreenResult");
                }
            } else {
                gameSaveManager.SaveProgress(player, isSuppressed: TriggeredSave);
                SceneManager.LoadScene("Scene");
            }
        }
	}

    /// <summary>
    /// Deleting the stored session before the reload means a later LoadProgress returns null.
    /// </summary>
    internal void ResetGame() {
		gameSaveManager.FlushProgress();
		SceneManager.LoadScene("Scene");
	}

	internal void FlushSave() {
		gameSaveManager.FlushProgress();
	}
}
