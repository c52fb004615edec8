/*
 * Runs a grid enemy that acts on the shared tick event. Setup subscribes Tick to TickManager.Tick,
 * builds the loot list and sets up an optional Defence_Base with the current area number; Death
 * removes that subscription. On each tick a living enemy that is out of combat does one thing, in
 * this priority: it clears a stun, consumes a mushroom it found, bashes a building it found, or
 * counts down and moves to the ground chosen by the overridable FindNextGround. Move records the
 * building or mushroom on the new ground, and later ticks act on it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

public class Enemy : Entity
{
    [SerializeField] private string enemyName;
    /// <summary>
    /// Offset of the buff icon in pixels. GetBuffPosition turns it into local units.
    /// </summary>
    [SerializeField] private Vector2Int buffIconPixelPosition = new Vector2Int(0, 5);
    /// <summary>
    /// Number of ticks between move attempts. tickMoveTimer counts down from this value.
    /// </summary>
    [SerializeField] private int ticksToMove;
    /// <summary>
    /// The damage range is inclusive at both ends. GetDamage adds 1 to maxDamage because the
    /// integer Random.Range excludes its upper bound.
    /// </summary>
    [SerializeField] protected int minDamage;
    [SerializeField] protected int maxDamage;
    [SerializeField] protected bool canBreakCombat = false;
    [ArrayElementTitleAttribute("LootType")]
    [SerializeField] private LootManager.LootReward[] availableLoot;

    public DeathEvent Death_Event;

    public Ground NextGround => nextGround;
    public bool CanBreakCombat => canBreakCombat;
    public bool Stunned => stunned;

    public string EnemyName => enemyName;

    public bool IsBoss => isBoss;

    public List<LootManager.LootReward> AvailableLoot => availableLootList;
    public bool FadeInSpecial { get => fadeInSpecial; set => fadeInSpecial = value; }

    /// <summary>
    /// Rolls a new value on every read, so read it once per hit.
    /// </summary>
    public int GetRandomDamage => GetDamage(); 
    public int MinDamage => minDamage; 
    public int MaxDamage => maxDamage;


    /// <summary>
    /// Returns 0 when no Defence_Base component was found in Setup.
    /// </summary>
    public int ShieldCount
    {
        get
        {
            if (defence == null)
                return 0;
            else
                return defence.GetShieldCount();
        }
    }

    /// <summary>
    /// When false, Tick still counts the timer down but skips the move without resetting the timer.
    /// The enemy then moves on the first tick after this becomes true again.
    /// </summary>
    protected bool canMove = true;
    protected bool isBoss = false;
    protected bool isBuffed = false;
    protected bool isInvincible = false;
    protected bool fadeInSpecial = false;

    protected CombatManager combatManager;
    protected EnemyManager enemyManager;
    protected CanvasManager canvasManager;

    private int tickMoveTimer = 0;
    private TileBuilding tileBuilding = null;

    /// <summary>
    /// Set by CheckTileBuilding after a move. While it is set, Tick bashes the building instead of
    /// moving.
    /// </summary>
    private bool foundBuilding = false;
    /// <summary>
    /// Set when the building breaks. It is cleared together with foundBuilding once a tween
    /// completes.
    /// </summary>
    private bool destroyedBuilding = false;

    private bool foundMushroom = false;
    /// <summary>
    /// Makes the next tick do nothing. CombatAborted sets it.
    /// </summary>
    bool stunned = false;

    private TileEmpty mushroomTile;
    private Ground nextGround;
    /// <summary>
    /// Horizontal step taken on arrival at a building tile. EndTileCombat applies the negated value
    /// to step back.
    /// </summary>
    private float combatTileMoveToPositionX = -0.5f;
    private float combatTileMoveDuration = 0.5f;
    /// <summary>
    /// Built from availableLoot in Setup, so adding or removing entries leaves the serialized array
    /// unchanged.
    /// </summary>
    private List<LootManager.LootReward> availableLootList;

    Defence_Base defence;

    /// <summary>
    /// Call this before the enemy ticks, takes damage or dies. It creates Death_Event, so any
    /// listeners must subscribe after this runs.
    /// </summary>
    internal override void Setup(GameSetupManager gameSetupManager, GameObject startGround)
    {
        base.Setup(gameSetupManager, startGround);

        TickManager.Tick += Tick;

        Death_Event = new DeathEvent();

        // The first move attempt happens after a full ticksToMove countdown.
        tickMoveTimer = ticksToMove;

        combatManager = gameSetupManager.CombatManager;
        enemyManager = gameSetupManager.EnemyManager;
        this.canvasManager = gameSetupManager.CanvasManager;

        nextGround = startGround.GetComponent<Ground>();

        availableLootList = new List<LootManager.LootReward>();
        availableLootList.AddRange(availableLoot);

        int area = gameSetupManager.GamePackage.GamePackage.LoopPackage.AreaNumber;

        defence = GetComponent<Defence_Base>();
        if (defence)
        {
            defence.Setup(area);
        }
    }

    private int GetDamage()
    {
        // Example: minDamage 2, maxDamage 4 and damageModifier 1 give a value from 3 to 5.
        return (UnityEngine.Random.Range(minDamage, maxDamage + 1) + damageModifier);
    }

    internal override void Visible(bool visible)
    {
        base.Visible(visible);

        // Toggles the buff icon only when the inherited isVisible differs from the last state
        // stored in isVisibleBuff.
        if (buff != null)
        {
            if (isVisibleBuff == false && isVisible == true)
                buff.SetActive(true);
            if (isVisibleBuff == true && isVisible == false)
                buff.SetActive(false);
            isVisibleBuff = isVisible;
        }
    }

    /// <summary>
    /// Only one action runs per tick. Each branch that acts returns early, so a stun, a mushroom or
    /// a building each use up a whole tick.
    /// </summary>
    protected virtual void Tick()
    {
        if (inCombat || health <= 0)
            return;

        if (stunned)
        {
            stunned = false;
            return;
        }

        // The mushroom was found during Move. It is consumed on this tick instead of moving.
        if (foundMushroom)
        {
            if (mushroomTile != null)
                mushroomTile.DestroyMushroom();
            mushroomTile = null;
            foundMushroom = false;
            UpgradeFromMushroom();
            return;
        }

        // Bashes once per tick until Damage reports that the building broke. foundBuilding stays
        // set, so no movement happens until AnimationTweenComplete clears it.
        if (foundBuilding)
        {
            if (tileBuilding != null)
            {
                //bash against wall animation
                AnimateSpecialMovement(transform.DOPunchPosition(new Vector3(0.5f, 0, 0), 0.5f, 1, 1));

                if (tileBuilding.Damage())
                {
                    destroyedBuilding = true;
                    return;
                }
            }
        }
        else
        {
            tickMoveTimer--;

            if (tickMoveTimer <= 0)
            {
                // Leaves the timer at zero or below, so the move is retried on the next tick.
                if (canMove == false)
                    return;

                Ground currentGround = ground.GetComponent<Ground>();
                GameObject moveTo = FindNextGround();

                Ground moveToGround = null;
                if (moveTo != null)
                    moveToGround = moveTo.GetComponent<Ground>();

                // Skips the move when FindNextGround returned null or the current ground.
                if (moveToGround != null && moveToGround != currentGround)
                    Move(moveToGround);

                tickMoveTimer = ticksToMove;
            }
        }
    }

    /// <summary>
    /// Subclasses and the base tick both use this. nextGround exposes the target through NextGround
    /// only while the move is being set up, and is null afterwards.
    /// </summary>
    protected void Move(Ground moveToGround)
    {
        Ground currentGround = ground.GetComponent<Ground>();

        nextGround = moveToGround;

        // Equal X keeps the current facing.
        if (nextGround.Position.X < currentGround.Position.X)
            FaceLeft();
        else if (nextGround.Position.X > currentGround.Position.X)
            FaceRight();

        MoveToGroundPosition(nextGround.gameObject);

        // The combat check runs before the building and mushroom checks for the new ground.
        combatManager.CheckForCombat(ground.gameObject);

        CheckTileBuilding();
        CheckMushroom();

        nextGround = null;
    }

    /// <summary>
    /// Buffed enemies ignore mushrooms. Only a full mushroom counts, and it is consumed on the next
    /// tick.
    /// </summary>
    void CheckMushroom()
    {
        if (isBuffed)
            return;

        Ground currentGround = ground.GetComponent<Ground>();
        TileEmpty tileEmpty = currentGround.Tile.GetComponent<TileEmpty>();

        if (tileEmpty != null)
        {
            if (tileEmpty.HasMushroom == true && tileEmpty.Mushroom.GetComponent<Mushroom>().IsFull == true)
            {
                foundMushroom = true;
                mushroomTile = tileEmpty;
            }
        }
    }

    internal void SetBuffed()
    {
        UpgradeFromMushroom();
    }

    /// <summary>
    /// Runs at most once per enemy. Example: maxHealth 10 becomes 10 + ceil(2.0) = 12, and 11
    /// becomes 11 + ceil(2.2) = 14. Health is then fully restored.
    /// </summary>
    protected virtual void UpgradeFromMushroom()
    {
        if (isBuffed == false)
        {
            isBuffed = true;
            maxHealth += Mathf.CeilToInt(maxHealth * 0.2f);
            health = maxHealth;

            buff = enemyManager.GetInstance_BuffMushroom();
            buff.transform.SetParent(transform);
            buff.transform.localPosition = GetBuffPosition();
            buffSprite = buff.transform.Find("Sprite").GetComponent<SpriteRenderer>();

            sequenceMushroomBuff = DOTween.Sequence();

            // The enemy grows by 0.2 on each axis over 0.5 s. The red flash and the icon pop-in
            // (from 0.5 s to 1 s) are only added when the enemy is visible.
            sequenceMushroomBuff.Insert(0f, transform.DOScale(transform.localScale + new Vector3(0.2f, 0.2f, 0.2f), 0.5f));

            if (isVisible)
            {
                sequenceMushroomBuff.Insert(0f, sprite.DOColor(Color.red, 0.5f));
                sequenceMushroomBuff.Insert(1f, sprite.DOColor(Color.white, 0.5f));

                buffSprite.transform.localScale = Vector3.zero;
                sequenceMushroomBuff.Insert(0.5f, buffSprite.transform.DOScale(1f, 0.5f));
            }

            // Keeps isVisibleBuff in step with the icon's state so Visible can toggle it correctly
            // later.
            buff.SetActive(isVisible);
            isVisibleBuff = isVisible;

            UpdateSpriteSortingOrder();
        }
    }

    private Vector3 GetBuffPosition()
    {
        // One pixel is 1/16 unit. The default (0, 5) gives (0, 0.3125, 0).
        float pixelsPerUnit = 0.0625f;
        return new Vector3(
            pixelsPerUnit * buffIconPixelPosition.x,
            pixelsPerUnit * buffIconPixelPosition.y,
            0f);
    }

    protected override void UpdateSpriteSortingOrder()
    {
        base.UpdateSpriteSortingOrder();
        if (buffSprite != null)
        {
            // Keeps the buff icon drawn directly above the enemy sprite.
            buffSprite.sortingOrder = sprite.sortingOrder + 1;            
        }
    }

    /// <summary>
    /// Returning null means a plain Enemy never moves on its own. Subclasses override this to
    /// choose a target ground.
    /// </summary>
    protected virtual GameObject FindNextGround()
    {
        return null;
    }

    protected virtual Ground LateFindNextGround()
    {
        return nextGround;
    }

    void CheckTileBuilding()
    {
        // Broken buildings are ignored. Any other tile clears both building fields.
        tileBuilding = ground.GetComponent<Ground>().Tile.GetComponent<TileBuilding>();
        if (tileBuilding != null && tileBuilding.IsBroken == false)
        {
            foundBuilding = true;
        }
        else
        {
            tileBuilding = null;
            foundBuilding = false;
        }
    }

    /// <summary>
    /// After landing on an unbroken building, the enemy steps aside to bash it.
    /// </summary>
    protected override void JumpComplete()
    {
        base.JumpComplete();
        if (foundBuilding == true)
        {
            SetupTileCombat();
        }
    }

    protected void SetupTileCombat()
    {
        // Steps 0.5 units left and faces right, towards the tile's centre.
        AnimateSpecialMovement(transform.DOMove(transform.position + new Vector3(combatTileMoveToPositionX, 0, 0), combatTileMoveDuration));
        FaceRight();
    }

    protected void EndTileCombat()
    {
        Debug.Log("EndTileCombat");
        AnimateSpecialMovement(transform.DOMove(transform.position + new Vector3(-combatTileMoveToPositionX, 0, 0), combatTileMoveDuration));
    }

    internal void FaceLeft()
    {
        sprite.flipX = false;
    }

    internal void FaceRight()
    {
        sprite.flipX = true;
    }

    /// <summary>
    /// Runs after each animation tween. The enemy leaves building combat only once the building is
    /// destroyed. The last two start positions are shifted here for JumpInPlace.
    /// </summary>
    protected override void AnimationTweenComplete()
    {
        base.AnimationTweenComplete();
        if (foundBuilding == true && destroyedBuilding == true)
        {
            foundBuilding = false;
            destroyedBuilding = false;
            EndTileCombat();
        }
        lastJumpInPlaceStartPosition = jumpInPlaceStartPosition;
        jumpInPlaceStartPosition = transform.position;
    }

    /// <summary>
    /// Picks uniformly among the four orthogonal neighbours that exist and that EnemyManager
    /// predicts will be empty. Returns null when none qualify.
    /// </summary>
    protected GameObject GetRandomAdjacentGround()
    {
        List<GameObject> moveOptions = new List<GameObject>();

        AddMoveOptionGround(position + new Tile.Position(-1, 0), ref moveOptions);
        AddMoveOptionGround(position + new Tile.Position(1, 0), ref moveOptions);
        AddMoveOptionGround(position + new Tile.Position(0, 1), ref moveOptions);
        AddMoveOptionGround(position + new Tile.Position(0, -1), ref moveOptions);

        if (moveOptions.Count > 0)
            return moveOptions[UnityEngine.Random.Range(0, moveOptions.Count)];

        return null;
    }

    void AddMoveOptionGround(Tile.Position position, ref List<GameObject> moveOptions)
    {
        GameObject g = levelManager.GetGroundObject(position);
        if (g != null)
        {
            if (CheckGroundWillBeEmpty(position))
                moveOptions.Add(g);
        }
    }

    protected bool CheckGroundWillBeEmpty(Tile.Position position)
    {
        return enemyManager.CheckGroundWillBeEmpty(position);
    }

    /// <summary>
    /// Shows the loss as text such as "-5" next to the enemy.
    /// </summary>
    internal virtual void TakeDamage(int damage)
    {
        Health -= damage;
        canvasManager.CreateDamageFeedback(gameObject, new Vector3(0.25f, 1, 0), "-" + damage.ToString(), Enums.Resource.Health);
    }

    protected override void Death()
    {
        base.Death();

        // Listeners run before the enemy leaves its ground and before it is removed from
        // EnemyManager.
        Death_Event.Invoke(this);

        // A ground is left only when not in combat.
        if (inCombat == false)
            ground.GetComponent<Ground>().EntityLeave(this, true);
        enemyManager.RemoveEnemy(this);

        // Unsubscribing here matches the subscription in Setup, so a dead enemy stops ticking.
        TickManager.Tick -= Tick;

        DeathAnimation();
    }

    protected virtual void DeathAnimation()
    {
        // Slides 1 unit right while fading to transparent red over 0.5 s, then destroys the
        // object.
        transform.DOMoveX(transform.position.x + 1, 0.5f).OnComplete(OnCompleteDeathAnimation);
        sprite.material.DOColor(new Color(1, 0, 0, 0), 0.5f);
    }

    protected virtual void OnCompleteDeathAnimation()
    {
        Destroy(gameObject);
    }

    [System.Serializable]
    public class DeathEvent : UnityEvent<Enemy> { };

    /// <summary>
    /// Returns offsets ring by ring by Manhattan distance, nearest first. The totals are 4, 12, 24
    /// and 40 for ranges 1 to 4. A range of 0 or less gives an empty list, and ranges above 4 match
    /// range 4. Positions are not checked against the level.
    /// </summary>
    internal List<Tile.Position> GetNearbyPositions(int range)
    {
        List<Tile.Position> options = new List<Tile.Position>();

        if (range >= 1)
        {
            options.Add(position + new Tile.Position(1, 0));
            options.Add(position + new Tile.Position(-1, 0));
            options.Add(position + new Tile.Position(0, 1));
            options.Add(position + new Tile.Position(0, -1));

        }
        if (range >= 2)
        {
            options.Add(position + new Tile.Position(2, 0));
            options.Add(position + new Tile.Position(-2, 0));
            options.Add(position + new Tile.Position(0, 2));
            options.Add(position + new Tile.Position(0, -2));

            options.Add(position + new Tile.Position(1, 1));
            options.Add(position + new Tile.Position(1, -1));
            options.Add(position + new Tile.Position(-1, 1));
            options.Add(position + new Tile.Position(-1, -1));
        }
        if (range >= 3)
        {
            options.Add(position + new Tile.Position(-2, -1));
            options.Add(position + new Tile.Position(-2, 1));
            options.Add(position + new Tile.Position(2, -1));
            options.Add(position + new Tile.Position(2, 1));
            options.Add(position + new Tile.Position(-1, 2));
            options.Add(position + new Tile.Position(1, 2));
            options.Add(position + new Tile.Position(-1, -2));
            options.Add(position + new Tile.Position(1, -2));
            options.Add(position + new Tile.Position(3, 0));
            options.Add(position + new Tile.Position(-3, 0));
            options.Add(position + new Tile.Position(0, -3));
            options.Add(position + new Tile.Position(0, 3));
        }
        if (range >= 4)
        {
            options.Add(position + new Tile.Position(4, 0));
            options.Add(position + new Tile.Position(-4, 0));
            options.Add(position + new Tile.Position(3, 1));
            options.Add(position + new Tile.Position(3, -1));
            options.Add(position + new Tile.Position(-3, 1));
            options.Add(position + new Tile.Position(-3, -1));
            options.Add(position + new Tile.Position(2, 2));
            options.Add(position + new Tile.Position(2, -2));
            options.Add(position + new Tile.Position(-2, 2));
            options.Add(position + new Tile.Position(-2, -2));
            options.Add(position + new Tile.Position(1, 3));
            options.Add(position + new Tile.Position(1, -3));
            options.Add(position + new Tile.Position(-1, 3));
            options.Add(position + new Tile.Position(-1, -3));
            options.Add(position + new Tile.Position(0, 4));
            options.Add(position + new Tile.Position(0, -4));
        }

        return options;
    }

    /// <summary>
    /// A ground counts as holding the player's trail when it is discovered and visited by the
    /// player. A missing ground counts as false.
    /// </summary>
    protected bool CheckForPlayer(Tile.Position groundPosition)
    {
        GameObject ground = levelManager.GetGroundObject(groundPosition);
        if (ground == null)
            return false;

        Ground g = ground.GetComponent<Ground>();

        if (g != null && g.Discovered == true && g.VisitedByPlayer == true)
            return true;

        return false;
    }

    /// <summary>
    /// Offers at most one horizontal and one vertical step towards the target. Example: a
    /// difference of (2, -3) offers (+1, 0) and (0, -1). Steps predicted not empty are dropped, and
    /// one is picked at random. Returns null at the target itself, or when the picked step has no
    /// ground.
    /// </summary>
    protected GameObject GetEmptyPositionTowards(Tile.Position targetPosition)
    {
        List<Tile.Position> options = new List<Tile.Position>();

        Tile.Position diffrence = targetPosition - position;
        if (diffrence.X > 0)
        {
            options.Add(position + new Tile.Position(1, 0));
        }
        else if (diffrence.X < 0)
        {
            options.Add(position + new Tile.Position(-1, 0));
        }
        if (diffrence.Y > 0)
        {
            options.Add(position + new Tile.Position(0, 1));
        }
        else if (diffrence.Y < 0)
        {
            options.Add(position + new Tile.Position(0, -1));
        }

        for (int i = options.Count - 1; i >= 0; i--)
        {
            if (CheckGroundWillBeEmpty(options[i]) == false)
                options.RemoveAt(i);
        }

        if (options.Count > 0)
        {
            Tile.Position t = options[UnityEngine.Random.Range(0, options.Count)];
            GameObject g = levelManager.GetGroundObject(t);
            if (g != null)
                return g;
        }

        return null;
    }


    /// <summary>
    /// Makes the enemy skip its next tick.
    /// </summary>
    internal virtual void CombatAborted()
    {
        stunned = true;
    }

    /// <summary>
    /// Each iteration handles one of four directions, and only if the requested direction matches
    /// it or is All. Up to vision tiles are collected in that direction. Missing tiles are skipped
    /// without ending the line. Example: vision 2 with All gives at most 8 grounds, in the order
    /// right, left, up, down.
    /// </summary>
    internal List<Ground> GetGroundInVision(int vision, Enums.Direction direction)
    {
        List<Ground> groundInVision = new List<Ground>();

        for (int i = 0; i < 4; i++)
        {
            Enums.Direction currentDir = Enums.Direction.None;
            Tile.Position dir = this.Position;
            if (i == 0 && (direction == Enums.Direction.Right || direction == Enums.Direction.All))
            {
                dir = new Tile.Position(1, 0);
                currentDir = Enums.Direction.Right;
            }
            else if (i == 1 && (direction == Enums.Direction.Left || direction == Enums.Direction.All))
            {
                dir = new Tile.Position(-1, 0);
                currentDir = Enums.Direction.Left;
            }
            else if (i == 2 && (direction == Enums.Direction.Up || direction == Enums.Direction.All))
            {
                dir = new Tile.Position(0, 1);
                currentDir = Enums.Direction.Up;
            }
            else if (i == 3 && (direction == Enums.Direction.Down || direction == Enums.Direction.All))
            {
                dir = new Tile.Position(0, -1);
                currentDir = Enums.Direction.Down;
            }

            if (currentDir != Enums.Direction.None)
            {
                for (int j = 0; j < vision; j++)
                {
                    GameObject groundTileObject = levelManager.GetGroundObject(ground.GetComponent<Ground>().Position + new Tile.Position(dir.X * (j + 1), dir.Y * (j + 1)));

                    if (groundTileObject != null)
                    {
                        groundInVision.Add(groundTileObject.GetComponent<Ground>());
                    }
                }
            }
        }
        return groundInVision;
    }
    /// <summary>
    /// Starts as transparent red, offset 1 unit to a random side, then slides back over 0.5 s.
    /// Alpha reaches 1 in 0.25 s and the colour turns white over 1 s.
    /// </summary>
    protected void FadeInFromSide()
    {
        float fadeDuration = 0.25f;

        sprite.color = new Color(1, 0, 0, 0);
        sprite.material.DOFade(1, fadeDuration);
        sprite.DOColor(Color.white, 1);

        int getLeftRight = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;
        float offset = 1f;
        transform.position += new Vector3(getLeftRight * offset, 0, 0);
        transform.DOLocalMoveX(transform.position.x - getLeftRight * offset, 0.5f);
    }

    protected override void FadeIn()
    {
        if (fadeInSpecial == false)
            base.FadeIn();
        else
            FadeInFromSide();
    }

    /// <summary>
    /// Hops only if the start position changed between the last two tween completions. The landing
    /// x gets a random 0 to 0.3125 offset. Example: a roll of 2 gives 2 × 0.0625 = 0.125.
    /// </summary>
    internal void JumpInPlace()
    {
        if (lastJumpInPlaceStartPosition != jumpInPlaceStartPosition)
        {
            float jumpFrames = 5;
            float jumpDistance = 0.25f / 4f;
            float randomSpaceCorrection = UnityEngine.Random.Range(0, jumpFrames) * jumpDistance;
            Vector3 startPosition = jumpInPlaceStartPosition + new Vector3(randomSpaceCorrection, 0, 0);
            transform.DOJump(startPosition, 0.25f, 1, 0.25f);
        }
    }

    /// <summary>
    /// Both values are updated in AnimationTweenComplete.
    /// </summary>
    Vector3 lastJumpInPlaceStartPosition;
    Vector3 jumpInPlaceStartPosition;

    DG.Tweening.Sequence sequenceMushroomBuff;

    /// <summary>
    /// buff and buffSprite stay null until the enemy is buffed.
    /// </summary>
    GameObject buff;
    SpriteRenderer buffSprite;
    bool isVisibleBuff = false;
}
