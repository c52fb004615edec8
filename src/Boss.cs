/*
 * Runs a two-phase boss fight that splits the boss's health in half. Setup links each attack's
 * completion event to the boss manager and records the normal sprite before any invincible sprite
 * replaces it. TakeDamage holds health at the halfway mark for that one hit. When health reaches
 * it, the boss turns invincible and, if it has a second attack, player controls are turned off;
 * two seconds later the cinema is shown, the boss teleports and the second attack starts, and
 * controls come back when that attack finishes. The first attack starts when the boss is first
 * seen, and Death can unlock a Steam achievement.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System.Linq;

public class Boss : Enemy
{
    [SerializeField]
    private Sprite invincibleSprite = null;

    [SerializeField]
    private bool invincibleByDefault = true;
    [SerializeField]
    private BossAttack attackFirst = null;
    [SerializeField]
    private bool attackByDefault = true;

    [SerializeField]
    private BossAttack attackSecond = null;

    [SerializeField]
    private bool cinemaByDefault = true;

    [SerializeField]
    private bool healthbarByDefault = true;

    [SerializeField]
    private InvincibleObject[] invincibleObjects;

    [SerializeField]
    private SoundType appearSoundType;

    [SerializeField]
    private bool isNecken = false;

    [SerializeField]
    private string steam_achievement_defeat;

    private Sprite normalSprite = null;

    /// <summary>
    /// Health value where the first phase ends. It is half of max health, then set to zero after
    /// the switch, so from then on the clamp in TakeDamage only stops health from going below zero.
    /// </summary>
    private int stageThreshold = 0;
    private BossManager bossManager;

    private LevelFactory levelFactory;

    /// <summary>
    /// Set the first time the boss becomes visible. It is protected so subclasses can read and
    /// change it.
    /// </summary>
    protected bool isDiscovered = false;

    /// <summary>
    /// Marks that a delayed second attack is pending. AttackSecondTrigger clears it, so the attack
    /// runs only once.
    /// </summary>
    private bool waitForSecondAttackTrigger = false;
    /// <summary>
    /// True from Move until JumpComplete, so a new teleport cannot start during a jump.
    /// </summary>
    private bool isTeleporting = false;

    /// <summary>
    /// Largest per-axis tile distance allowed for a teleport target, so the allowed area is a
    /// square around the boss.
    /// </summary>
    private int maxTeleportDistance = 6;

    public bool IsInvincible
    {
        get { return isInvincible; }
        // The setter goes through SetInvincible, so the manager, the sprite and the invincible
        // objects stay in step with the flag.
        set { SetInvincible(value); }
    }

    public bool HealthbarByDefault => healthbarByDefault;

    public BossAttack AttackFirst => attackFirst;
    public BossAttack AttackSecond => attackSecond;

    public bool IsNecken => isNecken;

    internal override void Setup(GameSetupManager gameSetupManager, GameObject startGround)
    {
        base.Setup(gameSetupManager, startGround);

        levelFactory = gameSetupManager.LevelFactory;

        // Only logs the problem; each attack is wired up only if it is present.
        if (attackFirst == null || attackSecond == null)
        {
            Debug.LogError("Boss does not have 2 attack patterns!");
        }

        if (attackFirst != null)
        {
            attackFirst.Setup(this, gameSetupManager);
            attackFirst.OnComplete.AddListener(OnAttackFirstComplete);
        }
        if (attackSecond != null)
        {
            attackSecond.Setup(this, gameSetupManager);
            attackSecond.OnComplete.AddListener(OnAttackSecondComplete);
        }

        bossManager = gameSetupManager.BossManager;

        // Must run before the invincible sprite is applied below, so SetInvincible(false) can
        // restore this sprite later.
        normalSprite = sprite.sprite;
        isBoss = true;

        if (invincibleByDefault)
        {
            IsInvincible = true;
        }

        // Hides the effect renderers until the first time Visible(true) turns them on.
        SetInvincibleEffects(false);
    }

    internal override void SetMaxHealthFromModifier(int newMaxHealth, int damageModifier)
    {
        // Rounds up to an even number so half is exact. For example, 15 becomes 16, which gives a
        // threshold of 8.
        if (IsOdd(newMaxHealth))
        {
            newMaxHealth++;
        }

        maxHealth = newMaxHealth;
        health = maxHealth;

        stageThreshold = maxHealth / 2;
        this.damageModifier = damageModifier;
    }

    bool IsOdd(int value)
    {
        return value % 2 != 0;
    }

    internal void SetInvincible(bool invincible)
    {
        isInvincible = invincible;
        // Needs bossManager to be set, which Setup does before it first calls this.
        bossManager.HandleBossInvincible(invincible);

        if (isInvincible)
        {
            sprite.sprite = invincibleSprite;
            canBreakCombat = true;
            for(int i=0; i<invincibleObjects.Length; i++)
            {
                invincibleObjects[i].Object.SetActive(true);
            }
        }
        else
        {
            sprite.sprite = normalSprite;
            canBreakCombat = false;
            for (int i = 0; i < invincibleObjects.Length; i++)
            {
                invincibleObjects[i].Object.SetActive(false);
            }
        }
    }

    internal override void TakeDamage(int damage)
    {
        // Caps damage at the distance to the threshold. For example, with health 16, threshold 8
        // and a hit of 10, only 8 is applied and health stops at 8.
        damage = Mathf.Min(health - stageThreshold, damage);
        base.TakeDamage(damage);

        // The boss with this flag set skips the health bar update and the phase switch.
        if (!isNecken)
        {
            bossManager.BossUpdateHealthbar(health);

            // With the threshold at zero, the health > 0 check stops the switch from firing again
            // at death.
            if (health == stageThreshold && health > 0)
            {
                stageThreshold = 0;
                SetInvincible(true);
                if (attackSecond != null)
                {
                    StartCoroutine(CoAttackSecondTrigger());
                    // Setting this after StartCoroutine is fine, because the coroutine stops at
                    // its first wait before it reads the flag.
                    waitForSecondAttackTrigger = true;
                    GameManager.PlayerControlsEnabled = false;
                }
            }
        }
    }

    void AttackSecondTrigger()
    {
        if (waitForSecondAttackTrigger)
        {
            waitForSecondAttackTrigger = false;
            bossManager.ShowCinema();
            // Teleport may do nothing, for example when no tile qualifies. The second attack still
            // starts.
            Teleport();
            attackSecond.Trigger();
        }
    }

    IEnumerator CoAttackSecondTrigger()
    {
        // WaitForSeconds uses scaled time, so any change to Time.timeScale changes this delay.
        yield return new WaitForSeconds(2f);
        AttackSecondTrigger();
    }

    internal override void Visible(bool visible)
    {
        base.Visible(visible);

        if (visible)
        {
            if (!isDiscovered)
            {
                isDiscovered = true;

                if (cinemaByDefault)
                {
                    bossManager.HandleBossDiscovered();
                }
                if (attackByDefault)
                {
                    if (attackFirst != null)
                    {
                        attackFirst.Trigger();
                    }
                }

                // Offsets are worked out from the boss sprite's sorting order at the moment it is
                // discovered.
                UpdateInvincibleSortOrder();
                SetInvincibleEffects(true);

                AudioManager.PlayAudio(appearSoundType);
            }
        }
    }

    internal void TriggerFirstAttack()
    {
        attackFirst.Trigger();
    }

    internal void TriggerSecondAttack()
    {
        attackSecond.Trigger();
    }

    void OnAttackFirstComplete()
    {
        bossManager.AttackComplete();
    }

    void OnAttackSecondComplete()
    {
        bossManager.AttackComplete();
        // Turns back on the controls that were turned off at the phase switch.
        GameManager.PlayerControlsEnabled = true;
    }

    /// <summary>
    /// Changes only the renderers. SetInvincible turns the objects on and off, so an effect shows
    /// only when both allow it.
    /// </summary>
    void SetInvincibleEffects(bool enabled)
    {
        for (int i = 0; i < invincibleObjects.Length; i++)
        {
            ParticleSystemRenderer ps = invincibleObjects[i].Object.GetComponent<ParticleSystemRenderer>();
            SpriteRenderer sr = invincibleObjects[i].Object.GetComponent<SpriteRenderer>();
            if(sr != null)
            {
                sr.enabled = enabled;
            }
            if(ps != null)
            {
                ps.enabled = enabled;
            }
        }
    }

    private void UpdateInvincibleSortOrder()
    {
        for (int i = 0; i < invincibleObjects.Length; i++)
        {
            SpriteRenderer sr = invincibleObjects[i].Object.GetComponent<SpriteRenderer>();
            ParticleSystemRenderer ps = invincibleObjects[i].Object.GetComponent<ParticleSystemRenderer>();
            if (sr != null)
            {
                // For example, a boss order of 5 with a delta of -1 gives 4, which draws the
                // object behind the boss.
                sr.sortingOrder = this.sprite.sortingOrder + invincibleObjects[i].SortOrderDelta;
            }
            if (ps != null)
            {
                ps.sortingOrder = this.sprite.sortingOrder + invincibleObjects[i].SortOrderDelta;
            }
        }
    }

    internal void Teleport()
    {
        // prevent multiple teleports
        if (isTeleporting)
        {
            return;
        }

        List<Ground> validGround = GetValidTeleportGround();
        if (validGround.Count == 0)
        {
            return;
        }

        // The integer Random.Range leaves out its upper bound, so any index can be picked.
        Ground position = validGround[Random.Range(0, validGround.Count)];
        Move(position);
        isTeleporting = true;

        AudioManager.PlayAudioRandomPitch(SoundType.Game_BossJump, 0.75f, 1.25f);
    }

    protected override void JumpComplete()
    {
        base.JumpComplete();
        // Allows teleporting again once the jump has finished.
        isTeleporting = false;
    }

    List<Ground> GetValidTeleportGround()
    {
        List<Ground> allGround = levelFactory.LevelGround;
        Tile.Position position = Position;

        List<Ground> validGround = new List<Ground>();
        for (int i = 0; i < allGround.Count; i++)
        {
            // Only tiles with no entities qualify. From (3,3), the tile (9,0) qualifies because dx
            // is 6 and dy is 3, while (10,3) does not.
            if (allGround[i].Entities.Count <= 0 &&
                Mathf.Abs(position.X - allGround[i].Position.X) <= maxTeleportDistance &&
                Mathf.Abs(position.Y - allGround[i].Position.Y) <= maxTeleportDistance)
            {
                validGround.Add(allGround[i]);
            }
        }
        return validGround;
    }

    protected override void Death()
    {
        base.Death();

        if (SteamController.UseSteam)
        {
            if (SteamController.Instance.IsSteamInitialized)
            {
                // An empty achievement id means no unlock is attempted.
                if(steam_achievement_defeat != "")
                {
                    string achievement = steam_achievement_defeat;
                    SteamController.Instance.UnlockSteamAchievement(achievement);
                }
            }
        }
    }

    /// <summary>
    /// Pairs an effect object with its sorting offset from the boss sprite.
    /// </summary>
    [System.Serializable]
    public class InvincibleObject
    {
        public GameObject Object;
        public int SortOrderDelta;
    }
}
