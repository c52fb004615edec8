/*
 * Base for pieces that stand on Ground tiles, tracking tile position, health, visibility and a
 * combat stance, and animating moves with DOTween. Setup runs first: it reads the start tile,
 * resets health unless overridden, hides the sprite and snaps onto the tile. MoveToGroundPosition
 * leaves the old tile, enters the new one, then snaps or jumps, and a finished jump applies any
 * combat stance that was deferred. Setting Health clamps it and calls Death at zero, while setting
 * InCombat steps the sprite sideways or back through one tracked tween.
 */
using DG.Tweening;
using UnityEngine;

public class Entity : MonoBehaviour
{
    /// <summary>
    /// The setter calls SetupCombat even for an unchanged value; combatIsSetup keeps repeats from
    /// moving twice.
    /// </summary>
    public bool InCombat
    {
        get { return inCombat; }
        set
        {
            inCombat = value;
            SetupCombat();
        }
    }

    public GameObject Ground { get { return ground; } }
    public int MaxHealth { get { return maxHealth; } }
    /// <summary>
    /// Writes go through UpdateHealth, so with maxHealth 10 setting 14 stores 10, and setting -3
    /// stores 0 and calls Death.
    /// </summary>
    public int Health
    {
        get { return health; }
        set
        {
            health = value;
            UpdateHealth();
        }
    }
    public Tile.Position Position { get { return position; } }

    // constants | used by all subclasses
    protected float jumpDuration = 0.25f;
    protected float jumpHeight = 0.75f;
    /// <summary>
    /// Random offset added to jumpHeight, so a full-height jump peaks between 0.6 and 0.9.
    /// </summary>
    protected float jumpVariety = 0.15f;
    protected float combatMoveToPositionX = 0.5f;
    protected float combatMoveToPositionDuration = 0.2f;

    // editor properties | used by all subclasses
    [SerializeField] protected int maxHealth;
    /// <summary>
    /// Added to the tile's OriginalPosition wherever the entity is placed or moved.
    /// </summary>
    [SerializeField] protected Vector3 tilePositionDisplace;
    [SerializeField] protected SpriteRenderer sprite; // all subclasses will need to fade in and out

    // local props | used by all subclasses
    protected LevelManager levelManager;
    protected Tile.Position position;
    protected GameObject ground;

    protected int health;
    protected bool inCombat;
    protected bool isVisible = true;

    protected Sequence jumpSequence;
    protected bool combatIsSetup;
    protected bool isJumping;

    /// <summary>
    /// When true, Setup keeps the current health instead of resetting it to maxHealth.
    /// </summary>
    protected bool isHealthOverridden;
    protected int damageModifier;

    private Tween animationTween;

    internal virtual void Setup(GameSetupManager gameSetupManager, GameObject startGround)
    {
        var tile = startGround.GetComponent<Ground>();
        position = tile.Position;
        levelManager = gameSetupManager.LevelManager;

        if (!isHealthOverridden) health = maxHealth;
        // With ground already set, the move below calls EntityLeave and then EntityEnter on this
        // same start tile.
        ground = startGround;
        // Hiding first leaves isVisible false, so the Visible call at the end of the move fades in
        // only on a discovered tile.
        Hide(true);
        MoveToGroundPosition(ground, true);
    }

    internal virtual void SetMaxHealthFromModifier(int newMaxHealth, int damageModifier)
    {
        this.maxHealth = newMaxHealth;
        // Assigns the field directly, skipping the clamp and the Death check that the Health
        // setter performs.
        this.health = maxHealth;
        this.damageModifier = damageModifier;
    }

    /// <summary>
    /// Acts only on a change: true to false fades out, false to true fades in, and a repeated value
    /// does nothing.
    /// </summary>
    internal virtual void Visible(bool visible)
    {
        if (isVisible && !visible)
            Hide(false);
        if (!isVisible & visible)
            FadeIn();
        isVisible = visible;
    }

    protected virtual void FadeIn()
    {
        sprite.material.DOFade(1f, 0.25f);
    }

    protected void Hide(bool instant = false)
    {
        if (instant)
            sprite.material.color = new Color(1, 1, 1, 0);
        else
            sprite.material.DOFade(0f, 0.25f);
        isVisible = false;
    }

    protected virtual void SetupCombat()
    {
        // Entering combat mid-jump is deferred; JumpComplete calls this again once isJumping is
        // cleared.
        if (inCombat && isJumping) return;

        // Targets use the tile's original position rather than wherever the transform currently
        // is.
        var tilePos = (Vector3)ground.GetComponent<Ground>().OriginalPosition + tilePositionDisplace;

        if (inCombat && !combatIsSetup)
        {
            AbortSpecialMovement();
            AnimateSpecialMovement(transform.DOMove(tilePos + new Vector3(combatMoveToPositionX, 0, 0), combatMoveToPositionDuration));
            combatIsSetup = true;
        }

        // Only a living entity steps back onto its tile; one at zero health stays where it is.
        if (!inCombat && combatIsSetup && health > 0)
        {
            AnimateSpecialMovement(transform.DOMove(tilePos, combatMoveToPositionDuration));
            combatIsSetup = false;
        }
    }

    /// <summary>
    /// Takes over an already running tweener; any previous one is rewound first, so only one is
    /// tracked.
    /// </summary>
    protected void AnimateSpecialMovement(Tweener tween)
    {
        if (animationTween != null) AbortSpecialMovement();
        animationTween = tween;
        animationTween.OnComplete(AnimationTweenComplete);
    }
    protected virtual void AnimationTweenComplete()
    { }

    /// <summary>
    /// Rewind returns the tween's target to its start values and pauses it.
    /// </summary>
    protected void AbortSpecialMovement()
    {
        if (animationTween != null)
        {
            animationTween.Rewind();
            animationTween = null;
        }
    }

    protected virtual void Death()
    {
        // Stops both animations so nothing keeps moving a dead entity; subclasses reach this
        // through base.Death().
        animationTween.Kill();
        jumpSequence.Kill();
    }

    protected virtual void UpdateHealth()
    {
        health = (int)Mathf.Clamp(health, 0, maxHealth);
        if (health <= 0) Death();
    }

    protected virtual void MoveToGroundPosition(GameObject newTileObject, bool snap = false)
    {
        if (ground != null)
            ground.GetComponent<Ground>().EntityLeave(this);

        ground = newTileObject;
        var tile = ground.GetComponent<Ground>();
        position = tile.Position;
        tile.EntityEnter(this);
        var groundPosition = tile.OriginalPosition;

        if (jumpSequence != null)
        {
            // Completing with callbacks jumps a move still under way to its end and runs
            // JumpComplete before the new move starts.
            jumpSequence.Complete(true);
            jumpSequence = null;
        }

        if (snap)
            transform.position = (Vector3)groundPosition + tilePositionDisplace;
        else
        {
            var heightVar = Random.Range(-jumpVariety, jumpVariety);
            float modifiedHeight = jumpHeight;
            // E.g. standing at y 1.0 and moving to a tile at y 2.0: 1.5 is below 2.0, so the peak
            // is 0.375 plus the variety.
            if (transform.position.y + 0.5f < groundPosition.y) // if we are jumping into a tile above, jump only half height
                modifiedHeight /= 2;
            jumpSequence = transform.DOJump((Vector3)groundPosition + tilePositionDisplace, modifiedHeight + heightVar, 1, jumpDuration)
            .OnComplete(JumpComplete);
            isJumping = true;
        }

        UpdateSpriteSortingOrder();
        Visible(ground.GetComponent<Ground>().Discovered);
    }

    protected virtual void JumpComplete()
    {
        isJumping = false;
        if (inCombat && !combatIsSetup)
            SetupCombat();
    }

    protected virtual void UpdateSpriteSortingOrder()
    {
        var tileOrder = ground.GetComponent<Ground>().Tile.IconSortingOrder;
        // Draws above the tile icon: with icon order 10 a Player gets 13, an EnemySpawn 11, a
        // TrapArrow 17 and others 12.
        sprite.sortingOrder = tileOrder + 2;
        if (this is Player) sprite.sortingOrder += 1;
        if (this is EnemySpawn) sprite.sortingOrder -= 1;
        if (this is TrapArrow) sprite.sortingOrder += 5;
    }

    internal int GetSortOrder()
    {
        return sprite.sortingOrder;
    }
}
