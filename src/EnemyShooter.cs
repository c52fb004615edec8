/*
 * Hunter that shoots arrows along straight lines. Ticks move it like EnemyHunter and, while
 * Moving, refresh the grounds within vision tiles in each direction. Each frame, a sighted
 * player-visited ground switches it to Aiming and stops movement. After timeAiming it fires an
 * arrow towards that ground, then spends timeReenableMove in Resetting before movement resumes. If
 * either the player or this enemy is in combat, the state is forced to Resetting, and the frame
 * ends before any timer changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyShooter : EnemyHunter
{
    /// <summary>
    /// Moving can see and move; Aiming waits to fire; Resetting waits before moving again.
    /// </summary>
    enum State { Moving, Aiming, Resetting }

    [SerializeField] private GameObject prefabArrow;

    [SerializeField] private int vision = 3;
    [SerializeField] private float timeAiming = 1;
    [SerializeField] private float timeReenableMove = 1;

    private bool isSetup = false;

    private List<Ground> visionGround = new List<Ground>();

    private GameSetupManager gameSetupManager;
    private float timerAiming;
    private Tile.Position firePosition;

    private float timerReenableMove = 0f;
    State state;

    internal override void Setup(GameSetupManager gameSetupManager, GameObject startGround)
    {
        base.Setup(gameSetupManager, startGround);
        this.gameSetupManager = gameSetupManager;
    }

    protected override void Tick()
    {
        base.Tick();

        if (state != State.Moving)
            return;

        visionGround.Clear();

        visionGround = GetGroundInVision(vision, Enums.Direction.All);
    }

    private void Update()
    {
        if (GameManager.GamePaused == true)
        {
            return;
        }

        // Returns before any timer runs. A reset left over from earlier may therefore end on the
        // first frame after combat.
        if (gameSetupManager.Player.InCombat)
        {
            state = State.Resetting;
            return;
        }

        if (inCombat)
        {
            state = State.Resetting;
            return;
        }

        if (state == State.Moving)
        {
            // Every matching ground calls StartFire, so the last match wins. In the vision order
            // that means down over up over left over right, and the farther tile over the nearer.
            for (int i = 0; i < visionGround.Count; i++)
            {
                if (visionGround[i].VisitedByPlayer == true)
                {
                    StartFire(visionGround[i].Position);
                }
            }
        }

        // The state blocks run in sequence within one frame. A shot moves to Resetting, and the
        // reset countdown starts in that same frame.
        if (state == State.Aiming)
        {
            timerAiming -= Time.deltaTime;
            if (timerAiming <= 0)
            {
                Fire(firePosition);
                timerReenableMove = timeReenableMove;
                state = State.Resetting;
            }
        }


        if (state == State.Resetting)
        {
            timerReenableMove -= Time.deltaTime;
            if (timerReenableMove <= 0)
            {
                state = State.Moving;
                canMove = true;
            }
        }
    }

    private void StartFire(Tile.Position playerPosition)
    {
        canMove = false;
        timerAiming = timeAiming;
        firePosition = playerPosition;
        state = State.Aiming;
    }

    /// <summary>
    /// Horizontal difference takes precedence over vertical. A zero difference leaves the direction
    /// at None.
    /// </summary>
    private void Fire(Tile.Position aimPosition)
    {
        Enums.Direction fireDirection = Enums.Direction.None;

        Tile.Position diffrence = aimPosition - ground.GetComponent<Ground>().Position;
        if (diffrence.X > 0)
            fireDirection = Enums.Direction.Right;
        else if (diffrence.X < 0)
            fireDirection = Enums.Direction.Left;
        else if (diffrence.Y > 0)
            fireDirection = Enums.Direction.Up;
        else if (diffrence.Y < 0)
            fireDirection = Enums.Direction.Down;

        GameObject arrow = Instantiate(prefabArrow, transform.position, Quaternion.identity);

        // The direction is set before the arrow's Setup runs.
        arrow.GetComponent<TrapArrow>().SetupDirection(fireDirection);
        arrow.GetComponent<TrapArrow>().Setup(gameSetupManager, ground.gameObject);

        AudioManager.PlayAudio(SoundType.Game_ShootArrow);
    }
}
