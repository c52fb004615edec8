/*
 * Runs the Necken encounter: a hidden figure beside a rock tile that appears when the tiles next
 * to it are discovered, and a scripted cutscene that plays when the player steps on one of them.
 * Setup places the Necken and builds a list of timed stages chosen by difficulty. UpdateMovement
 * reveals the Necken and starts the sequence. Update counts down the shared eventTimer and calls
 * UpdateEventStage, which walks each stage through its phases and fires its delegate. On normal
 * difficulty the player drowns and the ending shows; on hard a Boss is spawned, and its attack
 * callbacks append more stages to the same list.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class NeckenLevelManager : MonoBehaviour
{
    [SerializeField] GameObject prefabNeckenBoss;
    [SerializeField] GameObject prefabPlayerWaterMask;
    [SerializeField] GameObject prefabParticlesPlayer;
    [SerializeField] GameObject prefabPlayerFloating;
    [SerializeField] GameObject prefabBoss;

    /// <summary>
    /// Hard-mode Boss created at the Necken's position on reveal; the later hard stages trigger its
    /// attacks and teleport it.
    /// </summary>
    Boss neckenBossTemp;

    GameObject neckenBoss;
    Ground groundLeft;
    Ground groundRight;
    Ground groundRock;

    Player player;
    BossManager bossManager;
    GameManager gameManager;
    CanvasManager canvasManager;
    NeckenStatic neckenStatic;
    GameObject playerFloating; // Not prefab, dynamically created.
    CharacterMeta characterMeta;

    /// <summary>
    /// Ordered stages of the cutscene. Hard-mode attack callbacks append to it after the sequence
    /// starts, and eventIndex points at the stage held in currentEvent.
    /// </summary>
    List<NeckenEventStage> events = new List<NeckenEventStage>();
    /// <summary>
    /// runEventTimer gates the countdown in Update; eventTimer holds the seconds left in the
    /// current phase of currentEvent.
    /// </summary>
    bool runEventTimer = false;
    float eventTimer = 0f;
    NeckenEventStage currentEvent = null;
    int eventIndex;
    bool isHard;

    bool eventsTriggered = false;  // Trigger events only once as player walk in and outside tile.
    /// <summary>
    /// Records which side tile the player stepped on; this decides which way the player faces and
    /// walks.
    /// </summary>
    bool enterWaterRight = false;
    
    GameObject playerParticles;

    [System.Serializable]
    public delegate void EventStageDelegate();

    /// <summary>
    /// Set once the Necken has been revealed, so the reveal scan in UpdateMovement succeeds at most
    /// once.
    /// </summary>
    bool showNecken = false;

    /// <summary>
    /// Must run before UpdateMovement. It resolves the shared managers, spawns the Necken offset by
    /// its Displace from the rock position, locks the level exit, and looks up the left, right and
    /// rock ground tiles the encounter watches.
    /// </summary>
    internal void Setup(GameSetupManager gameSetupManager)
    {
        player = gameSetupManager.Player;
        bossManager = gameSetupManager.BossManager;
        gameManager = gameSetupManager.GameManager;
        canvasManager = gameSetupManager.CanvasManager;
        characterMeta = gameSetupManager.GamePackage.GamePackage.CharacterPackage.ActiveCharacterMeta;

        neckenBoss = Instantiate(prefabNeckenBoss);
        neckenStatic = neckenBoss.GetComponent<NeckenStatic>();

        Vector3 position = (Vector3)gameSetupManager.LevelFactory.NeckenRockPosition + neckenStatic.Displace;
        neckenBoss.transform.position = position;

        gameSetupManager.LevelFactory.LevelTileExit.Lock();
        
        SpriteRenderer neckenSpriteRenderer = neckenBoss.GetComponent<SpriteRenderer>();
        // The Necken stays invisible until UpdateMovement reveals it.
        neckenSpriteRenderer.enabled = false;

        var leftPosition = gameSetupManager.LevelFactory.NeckenLeftGroundPosition;
        var rightPosition = gameSetupManager.LevelFactory.NeckenRightGroundPosition;

        groundLeft = gameSetupManager.LevelManager.GetGroundFromIndex(leftPosition.x, leftPosition.y);
        groundRight = gameSetupManager.LevelManager.GetGroundFromIndex(rightPosition.x, rightPosition.y);
        groundRock = gameSetupManager.LevelManager.GetGroundFromIndex(gameSetupManager.LevelFactory.NeckenRockGroundPosition.x, gameSetupManager.LevelFactory.NeckenRockGroundPosition.y);

        neckenStatic.Setup(groundRock);
        // Stores a new original position for the rock tile, 0.5 units lower with z set to 0, after
        // neckenStatic.Setup has received the tile.
        groundRock.OverrideOriginalPosition(new Vector3(
            groundRock.OriginalPosition.x,
            groundRock.OriginalPosition.y - 0.5f,
            0));

        // Exact, case-sensitive name match; any other difficulty name gets the normal sequence.
        isHard = gameSetupManager.GamePackage.GamePackage.DifficultyPackage.Name == "Hard";

        // The first six stages are the same on both difficulties. Times are in seconds: a stage
        // waits InDuration, runs its delegate, then waits Duration plus its OutDuration. For
        // example, after CinemaView runs, stage 1's Duration of 1 and stage 2's InDuration of 1
        // put NeckenStand about 2 seconds later, plus stage 1's OutDuration and a frame per phase
        // change.
        if (!isHard)
        {
            events.Add(new NeckenEventStage { InDuration = 0, Duration = 1, MethodDelegate = Common_Stage1_CinemaView });
            events.Add(new NeckenEventStage { InDuration = 1, Duration = 0.5f, MethodDelegate = Common_Stage2_NeckenStand });
            events.Add(new NeckenEventStage { InDuration = 0.5f, Duration = 0.5f, MethodDelegate = Common_Stage3_NeckenTurn });
            events.Add(new NeckenEventStage { InDuration = 1, Duration = 1, MethodDelegate = Common_Stage4_NeckenAttack });
            events.Add(new NeckenEventStage { InDuration = 1, Duration = 1, MethodDelegate = Common_Stage5_PlayerDownPose });
            events.Add(new NeckenEventStage { InDuration = 1, Duration = 1, MethodDelegate = Common_Stage6_NeckenStand });
            // Zero in and main durations start the walk right after the previous stage, separated
            // only by the one-frame phase steps.
            events.Add(new NeckenEventStage { InDuration = 0, Duration = 0, MethodDelegate = Normal_Stage7_MoveToWater });
            events.Add(new NeckenEventStage { InDuration = 0, Duration = 0.1f, MethodDelegate = Normal_Stage8_WaterAudio });
            events.Add(new NeckenEventStage { InDuration = 0, Duration = 0.25f, MethodDelegate = Normal_Stage8_TouchWater });
            events.Add(new NeckenEventStage { InDuration = 0, Duration = 1, MethodDelegate = Normal_Stage8_DrownPlayer });
            events.Add(new NeckenEventStage { InDuration = 2, Duration = 1, MethodDelegate = Normal_Stage9_ShowEnding });
        }
        else
        {
            events.Add(new NeckenEventStage { InDuration = 0, Duration = 1, MethodDelegate = Common_Stage1_CinemaView });
            events.Add(new NeckenEventStage { InDuration = 1, Duration = 0.5f, MethodDelegate = Common_Stage2_NeckenStand });
            events.Add(new NeckenEventStage { InDuration = 0.5f, Duration = 0.5f, MethodDelegate = Common_Stage3_NeckenTurn });
            events.Add(new NeckenEventStage { InDuration = 1, Duration = 1, MethodDelegate = Common_Stage4_NeckenAttack });
            events.Add(new NeckenEventStage { InDuration = 1, Duration = 1, MethodDelegate = Common_Stage5_PlayerDownPose });
            events.Add(new NeckenEventStage { InDuration = 1, Duration = 1, MethodDelegate = Common_Stage6_NeckenStand });
            events.Add(new NeckenEventStage { InDuration = 1, Duration = 1, MethodDelegate = Hard_Stage7_PlayerParticle });
            events.Add(new NeckenEventStage { InDuration = 1, Duration = 1, MethodDelegate = Hard_Stage8_PlayerStandPose });
            events.Add(new NeckenEventStage { InDuration = 1, Duration = 1, MethodDelegate = Hard_Stage9_NeckenInvinsible });
            events.Add(new NeckenEventStage { InDuration = 1, Duration = 1, MethodDelegate = Hard_Stage10_NeckenSpawn });
            events.Add(new NeckenEventStage { InDuration = 1, Duration = 1, MethodDelegate = Hard_Stage11_ReleaseCinema });
        }
    }

    /// <summary>
    /// Takes the discovered tiles and the tile object the player is on, which must carry a Ground
    /// component. The reveal check runs before the trigger check, so one call can both show the
    /// Necken and start the cutscene.
    /// </summary>
    internal void UpdateMovement(List<Ground> discoveredTiles, GameObject playerPosition)
    {
        if (!showNecken)
        {
            for (int i = 0; i < discoveredTiles.Count; i++)
            {
                // Seeing either side tile is enough; the null checks skip a side whose lookup gave
                // null.
                if (groundLeft != null && discoveredTiles[i] == groundLeft ||
                    groundRight != null && discoveredTiles[i] == groundRight)
                {
                    showNecken = true;
                    SpriteRenderer neckenSpriteRenderer = neckenBoss.GetComponent<SpriteRenderer>();
                    neckenSpriteRenderer.enabled = true;   // Shows necken

                    // Fades in from fully transparent to a green tint over 1 second, then to
                    // untinted white over another second.
                    neckenSpriteRenderer.color = Color.clear;
                    Sequence glowSequence = DOTween.Sequence();
                    glowSequence.Append(neckenSpriteRenderer.DOColor(new Color(0.0f, 0.95f, 0.1f, 1.0f), 1.0f));
                    glowSequence.Append(neckenSpriteRenderer.DOColor(new Color(1.0f, 1.0f, 1.0f, 1.0f), 1.0f));

                    // Hard mode spawns the Boss at the Necken's spot now and hands it to the
                    // BossManager; Hard_Stage10 and later stages depend on it.
                    if (isHard)
                    {
                        neckenBossTemp = Instantiate(prefabBoss, neckenBoss.transform.position, Quaternion.identity).GetComponent<Boss>();
                        neckenBossTemp.Setup(gameManager.GameSetupManager, groundRock.gameObject);
                        bossManager.SetBoss(neckenBossTemp);
                    }
                    break;
                }
            }
        }

        Tile.Position playerPositionIndex = playerPosition.GetComponent<Ground>().Position;

        // Standing on the left tile sends the player left into the water; the right tile sends it
        // right.
        if (groundLeft != null && playerPosition == groundLeft.gameObject)
        {
            Trigger_MovePlayerToWater(false);
        }
        else if (groundRight != null && playerPosition == groundRight.gameObject)
        {
            Trigger_MovePlayerToWater(true);
        }
    }

    /// <summary>
    /// Starts the cutscene once; eventsTriggered ignores later visits to either side tile. The game
    /// is paused, and UpdateEventStage is called directly so stage 1 enters its in phase at once.
    /// </summary>
    void Trigger_MovePlayerToWater(bool right)
    {
        if (!eventsTriggered)
        {
            eventsTriggered = true;
            enterWaterRight = right;

            gameManager.PauseGame();

            if (!isHard)
            {
                // Normal mode only: a sprite mask placed 0.5 units below the rock, with the
                // player's sprite set to show only outside masks, hides the player as the drown
                // stage slides it down into the mask.
                var dropDownMask = Instantiate(prefabPlayerWaterMask);
                dropDownMask.transform.position = groundRock.transform.position + new Vector3(0, -0.5f, 0);

                Transform sprite = player.transform.Find("Sprite");
                SpriteRenderer spriteRenderer = sprite.GetComponent<SpriteRenderer>();

                spriteRenderer.maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
            }

            runEventTimer = true;

            UpdateEventStage();
        }
    }

    /// <summary>
    /// Advances currentEvent by one phase each time the timer runs out. A stage in its default
    /// state enters InDuration; InDuration moves to Duration and fires the delegate; Duration moves
    /// to OutDuration; anything else marks it Done and stops the timer. After Done it moves to the
    /// next stage, if there is one, and restarts the timer. eventTimer is left at or below zero, so
    /// the next frame starts the new stage's in phase.
    /// </summary>
    void UpdateEventStage()
    {
        // First call after the trigger starts at stage 0.
        if (currentEvent == null)
        {
            eventIndex = 0;
            currentEvent = events[eventIndex];
        }
        
        if (currentEvent.State == default(NeckenEventStage.DurationState))
        {
            currentEvent.State = NeckenEventStage.DurationState.InDuration;
            eventTimer = currentEvent.InDuration;
        }
        else if (currentEvent.State == NeckenEventStage.DurationState.InDuration)
        {
            currentEvent.State = NeckenEventStage.DurationState.Duration;
            eventTimer = currentEvent.Duration;

            currentEvent.MethodDelegate();
        }
        else if (currentEvent.State == NeckenEventStage.DurationState.Duration)
        {
            currentEvent.State = NeckenEventStage.DurationState.OutDuration;
            eventTimer = currentEvent.OutDuration;
        }
        else
        {
            currentEvent.State = NeckenEventStage.DurationState.Done;
            runEventTimer = false;
        }

        if (!runEventTimer)
        {
            if (currentEvent.State == NeckenEventStage.DurationState.Done)
            {
                // At the last stage the timer stays off and currentEvent stays Done. If a
                // hard-mode callback later appends stages and sets runEventTimer, the next call
                // passes through the Done branch again. This check then finds the new stage at
                // eventIndex + 1 and continues.
                if (events.Count - 1 > eventIndex)
                {
                    eventIndex++;
                    currentEvent = events[eventIndex];
                    runEventTimer = true;
                }
            }
        }
    }

    private void Update()
    {
        if (runEventTimer)
        {
            // Any overshoot below zero is not carried into the next phase, since each phase sets
            // eventTimer outright.
            eventTimer -= Time.deltaTime;

            if (eventTimer <= 0f)
            {
                UpdateEventStage();
            }
        }

        // The floating player from the ending moves down 0.005 units every frame while it exists.
        if (playerFloating != null)
        {
            playerFloating.transform.Translate(new Vector3(0, -0.005f, 0));
        }
    }

    private void Common_Stage1_CinemaView()
    {
        // Turns the player toward the side of the tile it stepped on.
        bossManager.ShowCinema();

        // Set player looking at necken
        if (enterWaterRight)
        {
            player.FaceRight();
        }
        else
        {
            player.FaceLeft();
        }
    }

    private void Common_Stage2_NeckenStand()
    {
        neckenStatic.SetPoseStanding();
    }

    private void Common_Stage3_NeckenTurn()
    {
        // Runs only when the player came from the left tile; otherwise the Necken keeps its
        // current facing.
        if (!enterWaterRight)
        {
            neckenStatic.FaceRight();
        }
    }

    private void Common_Stage4_NeckenAttack()
    {
        // Necken attacking
        neckenStatic.SetPoseAttacking();
        neckenStatic.ParticlesSetActive(true);

        AudioManager.PlayAudio(SoundType.Game_NeckenSpell);
    }

    private void Common_Stage5_PlayerDownPose()
    {
        
        // Puts the player in the death pose and attaches the spell particles at its local origin;
        // later stages switch them off.
        player.SetPose(Player.EnumPose.Death);

        playerParticles = Instantiate(prefabParticlesPlayer);
        playerParticles.transform.SetParent(player.transform);
        playerParticles.transform.localPosition = Vector3.zero;

        // Sorting order to make sure arms sprite appear below it.
        Transform particlesBack = playerParticles.transform.Find("ParticlesBack");
        Renderer backRenderer = particlesBack.GetComponent<Renderer>();
        // The back layer draws one order below the player and the front layer one above, so the
        // player sprite sits between them.
        backRenderer.sortingOrder = player.GetSortOrder() - 1;
        

        Transform particlesFront = playerParticles.transform.Find("ParticlesFront");
        Renderer frontRenderer = particlesFront.GetComponent<Renderer>();
        frontRenderer.sortingOrder = player.GetSortOrder() + 1;
    }

    private void Common_Stage6_NeckenStand()
    {
        // Necken back to stand pose.
        neckenStatic.SetPoseStanding();
        neckenStatic.ParticlesSetActive(false);
    }

    private void Normal_Stage7_MoveToWater()
    {
        // Player move forward.
        Enums.Direction dir = enterWaterRight ? Enums.Direction.Right : Enums.Direction.Left;
        // Restores the normal pose before the walk; the direction follows the side tile.
        player.SetPose(Player.EnumPose.Normal);
        player.Move(dir);
    }

    private void Normal_Stage8_WaterAudio()
    {
        AudioManager.PlayAudio(SoundType.Game_PlayerJumpIntoWater);
    }

    private void Normal_Stage8_TouchWater()
    {
        player.SetPose(Player.EnumPose.Death);
        // Depends on playerParticles created in stage 5; the particles are hidden, not destroyed.
        playerParticles.gameObject.SetActive(false);    // stop particles
    }

    /// <summary>
    /// Tweens the player 0.75 units down over 2 seconds, sinking it into the water mask. This
    /// stage's Duration of 1 and the ending's InDuration of 2 leave at least 3 seconds before the
    /// ending shows.
    /// </summary>
    private void Normal_Stage8_DrownPlayer()
    {
        // Move player down
        player.transform.DOMoveY(player.transform.position.y - 0.75f, 2f);
    }

    /// <summary>
    /// Last normal-mode stage. It hides the cinema and game UI, shows the ending and makes the
    /// cursor visible. It leaves a sprite of the player, using its Float pose sprite and sort
    /// order, 0.5 units below it, which Update then moves down.
    /// </summary>
    private void Normal_Stage9_ShowEnding()
    {
        bossManager.HideCinema();
        canvasManager.ShowUI(false);
        canvasManager.ShowEnding(true);

        Vector3 cameraPosition = new Vector3(Camera.main.transform.position.x / 2, Camera.main.transform.position.y - 7, 0);
        
        Cursor.visible = true;

        // Spawn player floating object
        playerFloating = Instantiate(prefabPlayerFloating);
        playerFloating.transform.position = player.transform.position + new Vector3(0, -0.5f, 0);

        SpriteRenderer prefabSpriteRenderer = playerFloating.GetComponent<SpriteRenderer>();
        prefabSpriteRenderer.sortingOrder = player.GetSortOrder();
        prefabSpriteRenderer.sprite = player.GetPoseSprite(Player.EnumPose.Float);
    }

    private void Hard_Stage7_PlayerParticle()
    {
        // Necken particles to be disabled
        playerParticles.gameObject.SetActive(false);

        // Hides the particles attached in stage 5. Instead of drowning, the player returns to its
        // normal pose in the next stage.
        AudioManager.PlayAudio(SoundType.Game_NeckenPlayerDispell);
    }

    private void Hard_Stage8_PlayerStandPose()
    {
        player.SetPose(Player.EnumPose.Normal);
    }

    private void Hard_Stage9_NeckenInvinsible()
    {
        neckenStatic.SetInvinsible_Standing();

        AudioManager.PlayAudio(SoundType.Game_NeckenInvinsible);
    }

    /// <summary>
    /// Relies on neckenBossTemp from the hard-mode reveal. The listener is added before the attack
    /// is triggered, so when its enemies are all killed, OnFirstAttack_AllEnemiesKilled appends the
    /// next stages.
    /// </summary>
    private void Hard_Stage10_NeckenSpawn()
    {
        neckenStatic.SetPoseAttacking();
        neckenStatic.SetInvinsible_Attacking();

        neckenBossTemp.AttackFirst.OnAllEnemiesKilled.AddListener(OnFirstAttack_AllEnemiesKilled);
        neckenBossTemp.TriggerFirstAttack();
    }

    private void Hard_Stage11_ReleaseCinema()
    {
    }

    /// <summary>
    /// Restarts the stopped stage timer and appends a 3 second wait, the cinema view, the second
    /// attack and an empty closing stage; UpdateEventStage picks them up after the current last
    /// stage.
    /// </summary>
    private void OnFirstAttack_AllEnemiesKilled()
    {
        runEventTimer = true;
        events.Add(new NeckenEventStage { InDuration = 0, Duration = 3, MethodDelegate = Hard_Stage12_Wait });
        events.Add(new NeckenEventStage { InDuration = 0, Duration = 1, MethodDelegate = Hard_Stage13_ActivateCinema });
        events.Add(new NeckenEventStage { InDuration = 0, Duration = 1, MethodDelegate = Hard_Stage14_NeckenSpawn });
        events.Add(new NeckenEventStage { InDuration = 0, Duration = 1, MethodDelegate = Hard_Stage11_ReleaseCinema });
    }

    /// <summary>
    /// Does nothing; the stage's Duration supplies the pause.
    /// </summary>
    private void Hard_Stage12_Wait()
    {
    }

    private void Hard_Stage13_ActivateCinema()
    {
        bossManager.ShowCinema();
    }

    private void Hard_Stage14_NeckenSpawn()
    {
        // Same pattern as the first attack: the listener is added before triggering, so the second
        // kill callback can append the final stages.
        neckenBossTemp.AttackSecond.OnAllEnemiesKilled.AddListener(OnSecondAttack_AllEnemiesKilled);
        neckenBossTemp.TriggerSecondAttack();
    }

    /// <summary>
    /// Appends a 3 second wait, the stage that makes the Necken vulnerable, and the teleport stage.
    /// </summary>
    private void OnSecondAttack_AllEnemiesKilled()
    {
        runEventTimer = true;
        events.Add(new NeckenEventStage { InDuration = 0, Duration = 3, MethodDelegate = Hard_Stage12_Wait });
        events.Add(new NeckenEventStage { InDuration = 0, Duration = 1, MethodDelegate = Hard_Stage15_NeckenVulnerable });
        events.Add(new NeckenEventStage { InDuration = 0, Duration = 1, MethodDelegate = Hard_Stage16_NeckenTeleport });
    }

    private void Hard_Stage15_NeckenVulnerable()
    {
        neckenStatic.SetNoInvinsible();
        neckenStatic.SetPoseStanding();
    }

    private void Hard_Stage16_NeckenTeleport()
    {
        // Hides the Necken's static object and teleports the Boss, ending the scripted sequence.
        neckenStatic.gameObject.SetActive(false);

        Debug.Log("Show real boss");
        neckenBossTemp.Teleport();
    }
}
