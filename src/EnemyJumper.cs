/*
 * Leaps at the player. Each tick runs the base behaviour and refreshes the grounds within 2 tiles
 * in each straight direction. Every frame, while not in combat or paused, a player-visited ground
 * in that list starts a jump. Once timeJump (0.5 s) has passed, Move sends the enemy straight
 * there, skipping adjacency and the emptiness check. Ticks are ignored while a jump is being
 * prepared or performed.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyJumper :Enemy
{
    [SerializeField] private int vision = 2;
    private bool preparingJump = false;
    private float timeJump = 0.5f;
    private List<Ground> visionGround = new List<Ground>();
    private Ground jumpGround;
    private float timerJump;

    internal override void Setup(GameSetupManager gameSetupManager, GameObject startGround)
    {
        base.Setup(gameSetupManager, startGround);
    }

    protected override GameObject FindNextGround()
    {
        return GetRandomAdjacentGround();
    }

    protected override void Tick()
    {
        if(preparingJump == false && isJumping == false)
        {
            base.Tick();

            GetNeighboringTiles();
        }
    }

    private void Update()
    {
        if (inCombat)
            return;

        if (GameManager.GamePaused == true)
        {
            return;
        }

        // The wind-up is timed by frame time, not by ticks.
        if (preparingJump == true)
        {
            timerJump -= Time.deltaTime;
            if(timerJump <= 0f)
            {
                Move(jumpGround);                
                preparingJump = false;
            }
        }
        else
        {
            for (int i = 0; i < visionGround.Count; i++)
            {
                if (visionGround[i].VisitedByPlayer == true)
                {
                    // PrepareJump clears visionGround, so the loop ends after the first match.
                    PrepareJump(visionGround[i]);
                }
            }
        }
    }

    private void PrepareJump(Ground jumpGround)
    {
        this.jumpGround = jumpGround;
        preparingJump = true;
        timerJump = timeJump;
        visionGround.Clear();
    }

    private void GetNeighboringTiles()
    {
        visionGround.Clear();
        visionGround = GetGroundInVision(vision, Enums.Direction.All);
    }
}
