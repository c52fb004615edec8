/*
 * Runs the player character on the tile grid: it reads input each frame, moves between ground
 * tiles, opens crafting, and drives combat menus. It also holds the equipped body, weapon and
 * shield items, the pickaxe and the resource counts, and draws the character and its item sprites
 * for the current pose. Setup takes an optional save and must come first, because it builds the
 * visual dictionaries, manager references, items and input player that later calls read. Update
 * sends input to one of three handlers, chosen by the isCrafting and inCombat flags. Item health
 * changes pass through UpdateSourceHealth, which can break the item, then refreshes the HUD and
 * checks for death.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Entity subclass; position, ground, sprite, health and maxHealth come from the base class and are
/// used here directly.
/// </summary>
public class Player : Entity
{
    /// <summary>
    /// Reads the equipped body item's health, or 0 when the slot is empty. Writing goes through
    /// UpdateSourceHealth, so a write can break the item. Even with no item equipped, a write still
    /// refreshes the HUD and runs the death check.
    /// </summary>
    public int HealthBody
    {
        get
        {
            if (Item(ItemType.Body) != null) return Item(ItemType.Body).Health;
            return 0;
        }
        set { UpdateSourceHealth(value, ItemType.Body); }
    }

    /// <summary>
    /// Same pattern as HealthBody, for the weapon slot.
    /// </summary>
    public int HealthWeapon
    {
        get
        {
            if (Item(ItemType.Weapon) != null) return Item(ItemType.Weapon).Health;
            return 0;
        }
        set { UpdateSourceHealth(value, ItemType.Weapon); }
    }

    /// <summary>
    /// Same pattern as HealthBody, for the shield slot.
    /// </summary>
    public int HealthShield
    {
        get
        {
            if (Item(ItemType.Shield) != null) return Item(ItemType.Shield).Health;
            return 0;
        }
        set { UpdateSourceHealth(value, ItemType.Shield); }
    }

    /// <summary>
    /// Damage and Block getters are read-only and fall back to 0 for an empty slot, so callers can
    /// add them up without null checks.
    /// </summary>
    public int DamageBody
    {
        get
        {
            if (Item(ItemType.Body) != null) return Item(ItemType.Body).Damage;
            return 0;
        }
    }

    public int DamageWeapon
    {
        get
        {
            if (Item(ItemType.Weapon) != null) return Item(ItemType.Weapon).Damage;
            return 0;
        }
    }

    public int DamageShield
    {
        get
        {
            if (Item(ItemType.Shield) != null) return Item(ItemType.Shield).Damage;
            return 0;
        }
    }

    /// <summary>
    /// Block value of the body item, or 0 when none is equipped.
    /// </summary>
    public int BlockBody
    {
        get
        {
            if (Item(ItemType.Body) != null) return Item(ItemType.Body).Block;
            return 0;
        }
    }

    public int BlockWeapon
    {
        get
        {
            if (Item(ItemType.Weapon) != null) return Item(ItemType.Weapon).Block;
            return 0;
        }
    }

    public int BlockShield
    {
        get
        {
            if (Item(ItemType.Shield) != null) return Item(ItemType.Shield).Block;
            return 0;
        }
    }

    /// <summary>
    /// Returns the field's own dictionary instance, so changes made by callers bypass the HUD and
    /// visual updates that TryTakeItem and RemoveItem perform.
    /// </summary>
    public Dictionary<ItemType, Item> Items => items;

    public bool HasItemBody => Item(ItemType.Body) != null;

    public bool HasItemWeapon => Item(ItemType.Weapon) != null;

    public bool HasItemShield => Item(ItemType.Shield) != null;

    /// <summary>
    /// Start-item prefabs, exposed for editor tooling.
    /// </summary>
    public GameObject[] EditorStartItems => startItems;

    public bool HasMoved => hasMoved;

    /// <summary>
    /// Uses &gt;=, so health above maxHealth also counts as full.
    /// </summary>
    public bool IsFullHealth => health >= maxHealth;

    /// <summary>
    /// Health value captured just before the last AddResourceHealth call. It starts at 10 until the
    /// first call.
    /// </summary>
    public int LastHealth => lastHealth;

    /// <summary>
    /// Only stored here; nothing in this class reads it to change damage.
    /// </summary>
    public bool HasTempArmor
    {
        get => hasTempArmor;
        set => hasTempArmor = value;
    }

    public Rewired.Player Input => input;
    public Pickaxe Pickaxe => pickaxe;

    #region Unity Editor Variables
    /// <summary>
    /// Parent of the item sprite renderers. FaceLeft and FaceRight mirror it through its X scale.
    /// </summary>
    [SerializeField] private GameObject visualsObject;

    /// <summary>
    /// Prefabs instantiated as the starting equipment when there is no save, and for the editor
    /// preview.
    /// </summary>
    [SerializeField] private GameObject[] startItems;

    /// <summary>
    /// Replaces every item sprite while showAnchorPoints is on, so anchor placement can be checked.
    /// </summary>
    [SerializeField] private Sprite spriteVisualDebug;
    [SerializeField] private Sprite spriteNormal;
    /// <summary>
    /// Debug switch: makes UpdateVisual redraw on every call, tints item renderers black and lifts
    /// their sort order by 10.
    /// </summary>
    [SerializeField] private bool showAnchorPoints;
    /// <summary>
    /// With showAnchorPoints on, places item renderers at the raw pose anchor offset by (-1, +1)
    /// and ignores the item's own pivot.
    /// </summary>
    [SerializeField] private bool showAnchorPointsPlayerOnly;
    /// <summary>
    /// Fallback pose sprites, used when SetupVisuals receives no CharacterMeta, as in
    /// EditorSetupItems.
    /// </summary>
    [ArrayElementTitle("Name")]
    [SerializeField] private PoseSprite[] playerSprites = default;
    /// <summary>
    /// One entry per ItemType. Later code indexes Body, Weapon and Shield directly, so all three
    /// must be present, and a duplicate Type makes Dictionary.Add throw.
    /// </summary>
    [ArrayElementTitle("Type")]
    [SerializeField] private PlayerVisuals[] playerVisualsInspector = default;
    #endregion

    #region Variables
    /// <summary>
    /// At most one item per ItemType. It is rebuilt by SetupItems and EditorSetupItems.
    /// </summary>
    private Dictionary<ItemType, Item> items;

    private int direction = 1;
    /// <summary>
    /// The default is replaced in Start by the stored preference.
    /// </summary>
    private bool autoWalkEnabled = true;
    /// <summary>
    /// While true, Update sends input to the crafting handlers and keeps running even while the
    /// game is paused.
    /// </summary>
    private bool isCrafting;
    /// <summary>
    /// Move resets this to 0 and restores the Normal pose whenever it is positive.
    /// </summary>
    private float timePressedSpace;
    /// <summary>
    /// Set by DisableCraftingControls. Update leaves crafting later, on a frame where Activate was
    /// not just pressed.
    /// </summary>
    private bool waitingToDisableCrafting;

    private Rewired.Player input;

    private CombatManager combatManager;
    private CanvasManager canvasManager;
    private GroundManager groundManager;
    private GameManager gameManager;
    private CraftingManager craftingManager;
    private PickaxeManager pickaxeManager;
    private DisplayManager displayManager;
    private TrinketPackage trinketPackage;
    private ScreenShake screenShake;

    private bool hasMoved = false;
    
    // COMBAT
    private int lastHealth = 10;
    private bool hasTempArmor = false;
    /// <summary>
    /// Auto-walk repeat state: the cooldown flag, the step interval read in Start, the countdown,
    /// and the direction held last.
    /// </summary>
    private bool autoWalkCooldown;
    private float autoWalkTime;
    private float autoWalkTimer;
    private Enums.Direction autoWalkLastDirection;
    /// <summary>
    /// When true, a breaking item gets the lucky-save roll in UpdateSourceHealth.
    /// </summary>
    private bool useVerge = true;

    // PICKAXE
    private Pickaxe pickaxe;

    // RESOURCES
    private int resourceWood;
    private int resourceStone;
    private int resourceCopper;
    private int resourceIron;
    private int resourceLeather;
    private int resourceTin;
    private int resourceCoal;
    private int resourceSteel;
    private int resourceBronze;
    private int resourceKey;

    // VISUALS
    private float unit = 1f / 16;
    /// <summary>
    /// Built in SetupVisuals from playerVisualsInspector, keyed by item slot.
    /// </summary>
    private Dictionary<ItemType, PlayerVisuals> playerVisualsDictionary;
    /// <summary>
    /// Pose to sprite and visibility flags, taken from the character meta or from playerSprites.
    /// </summary>
    private Dictionary<EnumPose, PoseSprite> playerSpritesDictionary;
    #endregion

    #region Inspector Classes
    /// <summary>
    /// Inspector-configured renderer for one item slot, with per-pose anchor pixels and a sort
    /// offset relative to the body sprite.
    /// </summary>
    [Serializable]
    private class PlayerVisuals
    {
        public ItemType Type;
        public SpriteRenderer SpriteRenderer;
        public int DisplaceSortOrder;
        public Vector2 PixelAnchor;
        [ArrayElementTitle("Name")] 
        public List<PoseAnchor> PoseAnchors;

        /// <summary>
        /// Built by SetupDictionary from PoseAnchors, so that lookups by pose are direct.
        /// </summary>
        [HideInInspector] public Dictionary<EnumPose, Vector2> DictionaryPoseAnchors;
        /// <summary>
        /// IsShowing and CurrentPose record what the renderer last drew; ShowPose is the pose last
        /// requested by SetPose. UpdateVisual redraws when the two poses differ.
        /// </summary>
        [HideInInspector] public bool IsShowing;
        [HideInInspector] public EnumPose CurrentPose;
        [HideInInspector] public EnumPose ShowPose;
        
        /// <summary>
        /// Recreates the map on each call. Two anchors with the same pose Name make Add throw.
        /// </summary>
        public void SetupDictionary()
        {
            DictionaryPoseAnchors = new Dictionary<EnumPose, Vector2>();
            for (int i = 0; i < PoseAnchors.Count; i++)
            {
                DictionaryPoseAnchors.Add(PoseAnchors[i].Name, PoseAnchors[i].Position);
            }
        }
    }

    /// <summary>
    /// Pixel offset of an item's attach point for one pose; Y grows downward, as UpdateVisual
    /// negates it.
    /// </summary>
    [Serializable]
    public class PoseAnchor
    {
        public EnumPose Name;
        public Vector2 Position;
    }

    /// <summary>
    /// Body poses; each needs a PoseSprite entry, because SetPose and UpdateVisual index the sprite
    /// map directly.
    /// </summary>
    [Serializable]
    public enum EnumPose
    {
        Normal,
        AttackWeapon,
        AttackShield,
        AttackBody,
        Craft,
        Death,
        Float,
        Menu
    }

    /// <summary>
    /// Body sprite for a pose, plus flags saying whether the weapon and shield renderers are drawn
    /// in it. The body item has no flag.
    /// </summary>
    [Serializable]
    public class PoseSprite
    {
        public EnumPose Name;
        public Sprite Sprite;
        public bool ShowItemWeapon;
        public bool ShowItemShield;
    }
    #endregion

    // Game Manager
    private void Start()
    {
        // Flips the sign of the inherited combat offset. Unity calls Start once per component, so
        // the flip happens once.
        combatMoveToPositionX *= -1f;
        // Places the player on its tile at once, without animation. It is skipped if Setup has not
        // assigned the ground manager.
        if (groundManager != null) groundManager.PlayerMoved(this, instant: true);
        
        // Stored as tenths of a second; the default 5 gives a 0.5 s gap between auto-walk steps.
        autoWalkTime = PlayerPrefs.GetInt("autowalk_speed", 5) / 10f;
        autoWalkEnabled = PlayerPrefs.GetInt("autowalk_enabled", 1) == 1;
    }

    // Game Manager
    internal void Setup(GameSetupManager gameSetupManager, GameObject startTile, GameSaveManager.GameSave gameSave)
    {
        // Order matters: the visuals come first because SetPose and UpdateVisualsAll need both
        // dictionaries. The base Setup assigns the managers that the resource, pickaxe and item
        // steps use. Items must exist before their health is pushed back.
        tilePositionDisplace = (Vector3)gameSetupManager.GamePackage.GamePackage.CharacterPackage
            .ActiveCharacterMeta.TilePositionDisplacement;
        SetupVisuals(gameSetupManager.GamePackage.GamePackage.CharacterPackage.ActiveCharacterMeta);
        Setup(gameSetupManager, startTile);
        SetupResources(gameSave);
        SetupPickaxe(gameSave);
        SetupItems(gameSave, gameSetupManager.ItemManager);
        // Writes each item's own health back through the setters, so the break check, the HUD
        // refresh and the death check all run once for the loaded values.
        HealthBody = GetItemHealth(ItemType.Body);
        HealthShield = GetItemHealth(ItemType.Shield);
        HealthWeapon = GetItemHealth(ItemType.Weapon);
        if (gameSave != null)
        {
            // A saved game restores its health; a new game starts at full.
            Health = gameSave.Health;
        }
        else
        {
            Health = maxHealth;
        }
        SetPose(EnumPose.Normal);
        isHealthOverridden = true;

        // Until this runs, input is null, so Update must not reach the input handlers before
        // Setup.
        input = Rewired.ReInput.players.GetPlayer("Player");
    }

    // Game Manager
    internal void LateSetup()
    {
        // Refreshes every resource HUD element once the rest of the scene is set up.
        UpdateHUDResources(CanvasManager.HUDElement.All);
    }

    /// <summary>
    /// Same result as the Health* getters, but reads the dictionary directly.
    /// </summary>
    private int GetItemHealth(ItemType type)
    {
        if (items.ContainsKey(type)) return items[type].Health;
        return 0;
    }

    // Game Manager
    internal override void Setup(GameSetupManager gameSetupManager, GameObject startTile)
    {
        // The base setup runs first; the managers are then cached from the same setup object.
        base.Setup(gameSetupManager, startTile);
        combatManager = gameSetupManager.CombatManager;
        canvasManager = gameSetupManager.CanvasManager;
        gameManager = gameSetupManager.GameManager;
        groundManager = gameSetupManager.GroundManager;
        craftingManager = gameSetupManager.CraftingManager;
        pickaxeManager = gameSetupManager.PickaxeManager;
        displayManager = gameSetupManager.DisplayManager;
        trinketPackage = gameSetupManager.GamePackage.GamePackage.TrinketPackage;
        screenShake = gameSetupManager.GetComponent<ScreenShake>();
    }

    private void Update()
    {
        // The guards run in this order: game over stops everything, pause stops everything except
        // crafting, and disabled controls stop the rest.
        if (GameManager.GameOver) return;
        if (GameManager.GamePaused && !isCrafting) return;
        if (!GameManager.PlayerControlsEnabled) return;

        // Game Paused
        if (isCrafting)
        {
            // Exactly one of the three modes handles input in a frame.
            HandleCraftingInput();
        }
        else if (inCombat)
        {
            HandleCombatInput();
        }
        else
        {
            HandleMovement();
            HandleHolding();
            HandleCraftButton();
        }

        // Handle Crafting Input
        if (waitingToDisableCrafting && isCrafting && !input.GetButtonDown("Activate"))
        {
            // This runs after the handlers, so when a crafting confirm asks to close during the
            // Activate press, the close waits a frame and HandleHolding never receives that press.
            // Closing restores the pose and the tile popup, and recomputes whether the tile can be
            // activated.
            waitingToDisableCrafting = false;
            isCrafting = false;
            SetPose(EnumPose.Normal);
            ground.GetComponent<Ground>().Tile.DisablePopup(false);
            ground.GetComponent<Ground>().Tile.UpdateCanActivateTile(this);
        }
    }

    /// <summary>
    /// Opens crafting on a Craft press. Closing is handled by HandleCraftingInput instead.
    /// </summary>
    private void HandleCraftButton()
    {
        // Handle Craft
        if (input.GetButtonDown("Craft"))
        {
            if (!isCrafting)
            {
                SetPose(EnumPose.Craft);
                ActivateTileHold();
            }
        }
    }

    // Update (Space 1)
    private bool HandleMovement()
    {
        // Priority is Left, Right, Up, Down, so one direction is handled per frame. In auto-walk
        // mode a held button repeats through HandleMove's cooldown. Returns whether any direction
        // was handled.
        if (autoWalkEnabled)
        {
            if (input.GetButton("Left"))
            {
                HandleMove(Enums.Direction.Left);
            }
            else if (input.GetButton("Right"))
            {
                HandleMove(Enums.Direction.Right);
            }
            else if (input.GetButton("Up"))
            {
                HandleMove(Enums.Direction.Up);
            }
            else if (input.GetButton("Down"))
            {
                HandleMove(Enums.Direction.Down);
            }
            else
            {
                // Releasing every button clears the cooldown, so the next press moves at once.
                autoWalkCooldown = false;
                autoWalkLastDirection = Enums.Direction.None;
                return false;
            }
        }
        else
        {
            // Without auto-walk, each press moves one tile.
            if (input.GetButtonDown("Left"))
            {
                HandleMove(Enums.Direction.Left);
            }
            else if (input.GetButtonDown("Right"))
            {
                HandleMove(Enums.Direction.Right);
            }
            else if (input.GetButtonDown("Up"))
            {
                HandleMove(Enums.Direction.Up);
            }
            else if (input.GetButtonDown("Down"))
            {
                HandleMove(Enums.Direction.Down);
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// An Activate press lets the current tile react to the player through PlayerActivateBase.
    /// </summary>
    private void HandleHolding()
    {
        // Handle Space
        if (!inCombat)
        {
            if (input.GetButtonDown("Activate"))
            {
                ActivateTile();
            }
        }
    }

    /// <summary>
    /// Moves the combat menu selection up or down, or confirms it; at most one action per frame.
    /// </summary>
    private void HandleCombatInput()
    {
        // Handle Combat Input
        if (input.GetButtonDown("Up"))
            combatManager.UpdateUISelection(Enums.Direction.Up);

        else if (input.GetButtonDown("Down"))
            combatManager.UpdateUISelection(Enums.Direction.Down);

        else if (input.GetButtonDown("Activate"))
            combatManager.ActivateAction();
    }

    /// <summary>
    /// Craft hides the menu and Activate confirms it. Both checks run, so both can fire in the same
    /// frame.
    /// </summary>
    private void HandleCraftingInput()
    {
        // Hide
        if (input.GetButtonDown("Craft"))
        {
            craftingManager.Hide();
        }

        if (input.GetButtonDown("Activate"))
        {
            craftingManager.HandleConfirm();
        }
    }

    // Input Controller
    internal void HandleMove(Enums.Direction direction)
    {
        // Example with autoWalkTime 0.5: the first held frame moves and sets the timer to 0.5.
        // Later frames subtract deltaTime, and once the timer reaches 0 the cooldown clears and
        // the following frame moves again. Changing direction resets the cooldown, so the turn
        // happens at once.
        if (autoWalkEnabled)
        {
            if (autoWalkLastDirection != direction)
            {
                autoWalkCooldown = false;
                autoWalkLastDirection = direction;
            }
            if (!autoWalkCooldown)
            {
                autoWalkCooldown = true;
                autoWalkTimer = autoWalkTime;
                Move(direction);
            }
            else
            {
                autoWalkTimer -= Time.deltaTime;
                if (autoWalkTimer <= 0) autoWalkCooldown = false;
            }
        }
        else
        {
            Move(direction);
        }
    }

    // Handle Move
    internal void Move(Enums.Direction direction)
    {
        // Set even when the target tile does not exist.
        hasMoved = true;
        Tile.Position newPosition = GetMovementDirection(direction);
        GameObject groundObject = levelManager.GetGroundObject(newPosition);
        // No ground at the target means no move. The facing set by GetMovementDirection still
        // stays.
        if (groundObject == null) return;

        // MOVE
        if (ground != groundObject)
        {
            // Stops any running special tween so it does not fight the walk to the new tile.
            AbortSpecialMovement();
            MoveToGroundPosition(groundObject);
            groundManager.PlayerMoved(this);

            // Play sound
            AudioManager.PlayAudioRandomPitch(SoundType.Game_PlayerWalk, 0.75f, 1.25f);
        }

        // Cancel holding space
        if (timePressedSpace > 0)
        {
            // Any move cancels a hold in progress and restores the Normal pose.
            timePressedSpace = 0;
            SetPose(EnumPose.Normal);
        }

        // The combat check runs even when the target was the current ground.
        combatManager.CheckForCombat(groundObject);
    }

    // Handle Move - Horizontal / Vertical
    private Tile.Position GetMovementDirection(Enums.Direction direction)
    {
        // Grid Y grows upward: Up adds (0, 1) and Down adds (0, -1). Only horizontal moves change
        // facing.
        Tile.Position newPosition = position;

        if (direction == Enums.Direction.Left)
        {
            newPosition += new Tile.Position(-1, 0);
            FaceLeft();
        }
        else if (direction == Enums.Direction.Right)
        {
            newPosition += new Tile.Position(1, 0);
            FaceRight();
        }
        else if (direction == Enums.Direction.Down)
        {
            newPosition += new Tile.Position(0, -1);
        }
        else if (direction == Enums.Direction.Up)
        {
            newPosition += new Tile.Position(0, 1);
        }

        return newPosition;
    }

    /// <summary>
    /// The unflipped art faces left. Both the body sprite and the item parent are mirrored
    /// together, so the item anchors stay aligned.
    /// </summary>
    internal void FaceLeft()
    {
        sprite.flipX = false;
        visualsObject.transform.localScale = new Vector3(1, 1, 1);
    }

    internal void FaceRight()
    {
        sprite.flipX = true;
        visualsObject.transform.localScale = new Vector3(-1, 1, 1);
    }

    /// <summary>
    /// Does nothing when the player has no ground.
    /// </summary>
    private void ActivateTile()
    {
        if (ground != null)
            ground.GetComponent<Ground>().Tile.PlayerActivateBase(this);
    }

    /// <summary>
    /// Setting isCrafting sends the following frames to HandleCraftingInput. The tile popup is
    /// hidden while the menu is open.
    /// </summary>
    private void ActivateTileHold()
    {
        craftingManager.Show();
        isCrafting = true;
        // Play Sound
        AudioManager.PlayAudio(SoundType.Game_MenuCraftOpen);
            
        ground.GetComponent<Ground>().Tile.DisablePopup(true);
    }

    /// <summary>
    /// Only raises the flag; Update does the actual close on a later frame.
    /// </summary>
    internal void DisableCraftingControls()
    {
        waitingToDisableCrafting = true;
    }

    #region Resources
    /// <summary>
    /// Goes through the HealthBody setter, so it can break the body item. With no body item
    /// equipped, the amount is lost, but the feedback still shows it.
    /// </summary>
    internal void AddResourceBody(int amount)
    {
        HealthBody += amount;
        CreateCollectFeedback(amount, Enums.Resource.HealthBody, false);
        displayManager.ShowHealthBody = true;
    }

    /// <summary>
    /// Clamps only at maxHealth, then reports the real change. Health 8, max 10, +5 gives health 10
    /// and shows +2; health 3 and -5 gives -2 and shows -5, and the death check then fires.
    /// </summary>
    internal void AddResourceHealth(int amount, bool isCombat = false)
    {
        lastHealth = health;
        health = Mathf.Min(maxHealth, health + amount);
        amount = health - lastHealth;
        UpdateHUDSources(ItemType.Health);
        CreateCollectFeedback(amount, Enums.Resource.Health, isCombat);
        displayManager.ShowHealth = true;
        HandleIsDead();
    }

    internal void TakeDamageNoCombat(int amount)
    {
        AddResourceHealth(-amount);
        // Tints the sprite red over 0.25 s, and the completion callback fades it back to white.
        sprite.material.DOColor(Colors.Red, 0.25f).OnComplete(TakeDamageNoCombatEnd);
        sprite.transform.DOShakePosition(0.25f, 0.15f, 40, 90, false, true);
        screenShake.Shake();
        // Shows the requested loss again, next to the feedback AddResourceHealth already created
        // from the clamped change.
        CreateCollectFeedback(-amount, Enums.Resource.Health);
    }

    private void TakeDamageNoCombatEnd()
    {
        sprite.material.DOColor(Colors.White, 0.25f);
    }

    #region Resource Items
    /// <summary>
    /// Sets the slot item's health. At 0 or below, the item is either saved at 1 or destroyed and
    /// removed, and the sprites are refreshed.
    /// </summary>
    private void UpdateSourceHealth(int value, ItemType type)
    {
        if (Item(type) != null)
        {
            Item(type).SetHealth(value);
            if (Item(type).Health <= 0)
            {
                if (useVerge)
                {
                    // Range with int bounds excludes the top, so num is 0 to 100, and 26 of those
                    // 101 values (0 to 25) save the item, about 25.7%.
                    int chance = 25;
                    int num = UnityEngine.Random.Range(0, 101);
                    if (num <= chance)
                    {
                        items[type].SetHealth(1);
                        canvasManager.CreatePlayerFeedback(gameObject, new Vector3(0, 1.4f, 0), "LUCKY SAVE!");
                    }
                    else
                    {
                        // The item is destroyed and removed from the map before the visuals
                        // update, so UpdateVisual clears that slot's renderer.
                        Destroy(items[type].gameObject);
                        items.Remove(type);
                        UpdateVisualsAll();
                        AudioManager.PlayAudio(SoundType.Game_ItemBreak);
                    }
                }
                else
                {
                    Destroy(items[type].gameObject);
                    items.Remove(type);
                    UpdateVisualsAll();
                }
            }
        }
        // Runs even when the slot was empty. The death check reads the player's health, not the
        // item's.
        UpdateHUDSources(type);
        HandleIsDead();
    }

    /// <summary>
    /// Full repair; an empty slot is ignored.
    /// </summary>
    internal void RepairItem(ItemType type)
    {
        if (Item(type) != null)
        {
            Item(type).Repair();
            UpdateHUDSources(type);
        }
    }

    /// <summary>
    /// Partial repair only when the item reports it can be repaired.
    /// </summary>
    internal void RepairItemPartly(ItemType type, int amount)
    {
        if (Item(type) != null)
        {
            if (CanRepairItem(type))
            {
                Item(type).RepairPartly(amount);
                UpdateHUDSources(type);
            }
        }
    }
    #endregion
    
    private void UpdateHUDSources(ItemType type)
    {
        canvasManager.UpdateHUDSources(this, type);
    }

    /// <summary>
    /// Health at or below zero counts as dead.
    /// </summary>
    internal bool IsDead()
    {
        return health <= 0;
    }

    /// <summary>
    /// Called after every health change. While health stays at or below 0, each call plays the
    /// sound, notifies the GameManager and starts another death-pose coroutine.
    /// </summary>
    private void HandleIsDead()
    {
        if (IsDead())
        {
            AudioManager.PlayAudio(SoundType.Game_PlayerDeath);
            gameManager.HandlePlayerLost(GameManager.PlayerLostReason.Death);
            StartCoroutine(CoDeathAnimation());
        }
    }

    /// <summary>
    /// The death pose appears half a second after the loss is reported.
    /// </summary>
    private IEnumerator CoDeathAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        SetPose(EnumPose.Death);
    }
    #endregion

    #region Combat
    /// <summary>
    /// Completing the running jump first makes the punch start from the final tile position. The
    /// punch swings 0.5 units along -X over 0.5 s.
    /// </summary>
    internal void AnimateAttack()
    {
        jumpSequence.Complete();
        Vector3 originalPosition = ground.GetComponent<Tile>().OriginalPosition;
        AnimateSpecialMovement(transform.DOPunchPosition(new Vector3(-0.5f, 0, 0), 0.5f, 5, 0));
    }
    #endregion

    #region Items
    /// <summary>
    /// Returns null for an empty slot. Every Health, Damage and Block getter relies on this.
    /// </summary>
    internal Item Item(ItemType type)
    {
        if (items.ContainsKey(type))
            return items[type];
        return null;
    }

    /// <summary>
    /// False both for an empty slot and for an item that refuses repair.
    /// </summary>
    internal bool CanRepairItem(ItemType type)
    {
        return Item(type) != null && Item(type).CanRepair();
    }

    /// <summary>
    /// Returns the previous item in the slot, or null. With destroyOld false, that previous item is
    /// not destroyed and stays a child of the player, so the caller must dispose of it. The new
    /// item is set up without save data.
    /// </summary>
    internal Item TryTakeItem(Item item, bool destroyOld = true, bool ignorePopup = false)
    {
        // Set item
        Item oldItem = Item(item.Type);
        if (destroyOld)
        {
            // Delete old item
            if (oldItem != null) Destroy(oldItem.gameObject);
        }
        items[item.Type] = item;
        item.Setup();
        UpdateHUDSources(item.Type);
        item.transform.SetParent(transform);

        if (!ignorePopup) canvasManager.CreatePlayerFeedback(gameObject, $"{item.ItemName} equipped!");
        UpdateVisualsAll();

        // Display Health
        displayManager.ShowHealthType(item.Type);

        return oldItem;
    }

    // Only called in combat when breaking trade item, remove old item after fight
    internal void RemoveItem(ItemType type, bool showText = true)
    {
        // Expects the slot to be filled; indexing a missing type throws KeyNotFoundException.
        Destroy(items[type].gameObject);
        items.Remove(type);
        UpdateHUDSources(type);
        if (showText) canvasManager.CreatePlayerFeedback(gameObject, $"{type.ToString()} lost!");
        UpdateVisualsAll();

        // Display Health
        displayManager.ShowHealthType(type);
    }
    #endregion

    #region Pickaxe
    /// <summary>
    /// Builds the character preview from the inspector data. The first batch of start items is
    /// destroyed at once with DestroyImmediate and the map is cleared, then a second batch is
    /// instantiated and kept, leaving one instance per start item.
    /// </summary>
    internal void EditorSetupItems(EnumPose pose)
    {
        SetupVisuals(null);
        items = new Dictionary<ItemType, Item>();
        GameObject[] gameObjects = null;
        gameObjects = startItems;

        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i] != null)
            {
                Item item = Instantiate(gameObjects[i]).GetComponent<Item>();
                // Two start items of the same Type make Add throw.
                items.Add(item.Type, item);
                item.transform.SetParent(transform);
            }
        }

        if (items.ContainsKey(ItemType.Weapon)) DestroyImmediate(items[ItemType.Weapon].gameObject);
        if (items.ContainsKey(ItemType.Body)) DestroyImmediate(items[ItemType.Body].gameObject);
        if (items.ContainsKey(ItemType.Shield)) DestroyImmediate(items[ItemType.Shield].gameObject);

        // Remove items again
        items.Clear();
        for (int i = 0; i < startItems.Length; i++)
        {
            if (startItems[i] != null)
            {
                Item item = Instantiate(startItems[i]).GetComponent<Item>();
                items.Add(item.Type, item);
                item.transform.SetParent(transform);
            }
        }

        SetPose(pose);
        // forceUpdate redraws the sprites even when nothing appears changed.
        UpdateVisualsAll(true);
    }

    private void SetupItems(GameSaveManager.GameSave gameSave, ItemManager itemManager)
    {
        // A new game uses the start prefabs; a saved game asks the item manager for prefabs
        // matching the save.
        items = new Dictionary<ItemType, Item>();
        GameObject[] gameObjects = null;

        // If player is starting for the first time, use start items
        if (gameSave == null)
        {
            gameObjects = startItems;
        }
        // If player has a game save use saved items
        else
        {
            gameObjects = itemManager.GetItemsFromSave(gameSave);
        }

        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i] != null)
            {
                Item item = Instantiate(gameObjects[i]).GetComponent<Item>();
                items.Add(item.Type, item);
                item.transform.SetParent(transform);
            }
        }

        // Each equipped item gets the save, which may be null, to restore its own state.
        if (items.ContainsKey(ItemType.Body)) items[ItemType.Body].Setup(gameSave);
        if (items.ContainsKey(ItemType.Weapon)) items[ItemType.Weapon].Setup(gameSave);
        if (items.ContainsKey(ItemType.Shield)) items[ItemType.Shield].Setup(gameSave);
    }
    #endregion

    #region Trinkets
    /// <summary>
    /// The previous trinket object is destroyed before the package takes the new one. A null
    /// trinket just empties the slot.
    /// </summary>
    internal void TakeTrinket(TrinketMeta trinket, Transform containerTransform = null)
    {
        if (trinketPackage.ActiveTrinket != null) Destroy(trinketPackage.ActiveTrinket.gameObject);
        trinketPackage.SetActiveTrinket(trinket, containerTransform);
        
        // A null trinket only clears the slot, with no feedback.
        if (trinket != null)
        {
            canvasManager.CreatePlayerFeedback(gameObject, new Vector3(0, 1f), trinket.Name + " EQUIPPED!");
            MetaManager.SetMinimumDiscovered(trinket);
        }
    }
    #endregion

    private void SetupPickaxe(GameSaveManager.GameSave gameSave)
    {
        // A new game passes tier 0 and health 0. The manager may return no instance, which leaves
        // the player without a pickaxe.
        int health = gameSave == null ? 0 : gameSave.PickaxeHealth;
        int tier = gameSave == null ? 0 : gameSave.PickaxeTier;
        pickaxe = pickaxeManager.GetPickaxeInstance((Pickaxe.PickaxeTier)tier);
        if (pickaxe != null)
        {
            pickaxe.SetupFromSave(health);
        }
        UpdateHUDPickaxe();
    }

    /// <summary>
    /// Damage(1) returns true when the pickaxe breaks. It is then destroyed and the reference is
    /// nulled, so GetPlayerPickaxeTier reports None.
    /// </summary>
    internal void DamagePickaxe()
    {
        if (pickaxe != null)
        {
            // BROKEN
            if (pickaxe.Damage(1))
            {
                canvasManager.CreatePlayerFeedback(gameObject, pickaxe.Name + " destroyed!");
                Destroy(pickaxe.gameObject);
                pickaxe = null;
                AudioManager.PlayAudio(SoundType.Game_ItemBreak);
            }
            UpdateHUDPickaxe();
        }
    }

    // NEW ITEM, etc...
    internal void EquipPickaxe(Pickaxe.PickaxeTier tier, bool enableRepair = false)
    {
        // Repair only applies when asked and when the current pickaxe is at the offered tier or
        // higher. For example, holding tier 2 and offered tier 1 with repair keeps tier 2 and
        // repairs it. Otherwise a new instance replaces the reference, even at a lower tier.
        bool repair = false;
        bool upgrade = false;
        
        string popup = "";

        // You have a pickaxe, we can repair
        if (pickaxe != null && enableRepair && pickaxe.Tier >= tier)
        {
            repair = true;
        }
        // New pickaxe
        else
        {
            upgrade = true;
        }

        if (upgrade)
        {
            pickaxe = pickaxeManager.GetPickaxeInstance(tier);
            if (pickaxe != null)
            {
                popup = pickaxe.Name + " equipped!";
            }
        }
        else if (repair)
        {
            pickaxe.Repair();
            popup = pickaxe.Name + " repaired!";
        }

        // The popup text stays empty when the manager returns no instance for the tier.
        canvasManager.CreatePlayerFeedback(gameObject, popup);

        UpdateHUDPickaxe();
    }

    /// <summary>
    /// None stands for having no pickaxe.
    /// </summary>
    internal Pickaxe.PickaxeTier GetPlayerPickaxeTier()
    {
        if (pickaxe == null) return Pickaxe.PickaxeTier.None;
        return pickaxe.Tier;
    }

    /// <summary>
    /// Receives null when the player has no pickaxe.
    /// </summary>
    private void UpdateHUDPickaxe()
    {
        canvasManager.UpdateHUDPickaxe(pickaxe);
    }

    #region Resources
    public int ResourceWood => resourceWood;

    public int ResourceStone => resourceStone;

    public int ResourceCopper => resourceCopper;

    public int ResourceIron => resourceIron;

    public int ResourceLeather => resourceLeather;

    public int ResourceTin => resourceTin;

    public int ResourceCoal => resourceCoal;

    public int ResourceSteel => resourceSteel;

    public int ResourceBronze => resourceBronze;

    public int ResourceKey => resourceKey;

    /// <summary>
    /// Every count starts at 0 without a save. Each HUD element is then refreshed, in this order.
    /// </summary>
    private void SetupResources(GameSaveManager.GameSave gameSave)
    {
        resourceWood = gameSave == null ? 0 : gameSave.Wood;
        resourceStone = gameSave == null ? 0 : gameSave.Stone;
        resourceCopper = gameSave == null ? 0 : gameSave.Copper;
        resourceIron = gameSave == null ? 0 : gameSave.Iron;
        resourceLeather = gameSave == null ? 0 : gameSave.Leather;
        resourceTin = gameSave == null ? 0 : gameSave.Tin;
        resourceCoal = gameSave == null ? 0 : gameSave.Coal;
        resourceSteel = gameSave == null ? 0 : gameSave.Steel;
        resourceBronze = gameSave == null ? 0 : gameSave.Bronze;
        resourceKey = gameSave == null ? 0 : gameSave.Key;

        UpdateHUDResources(CanvasManager.HUDElement.Stone);
        UpdateHUDResources(CanvasManager.HUDElement.Wood);
        UpdateHUDResources(CanvasManager.HUDElement.Copper);
        UpdateHUDResources(CanvasManager.HUDElement.Iron);
        UpdateHUDResources(CanvasManager.HUDElement.Leather);
        UpdateHUDResources(CanvasManager.HUDElement.Tin);
        UpdateHUDResources(CanvasManager.HUDElement.Coal);
        UpdateHUDResources(CanvasManager.HUDElement.Steel);
        UpdateHUDResources(CanvasManager.HUDElement.Bronze);
        UpdateHUDResources(CanvasManager.HUDElement.Key);
    }

    /// <summary>
    /// Sends the value to the matching Add method. Crystal, Health and any other value not listed
    /// do nothing here.
    /// </summary>
    internal void AddResource(Enums.Resource resource, int amount, bool feedback = true)
    {
        if (resource == Enums.Resource.Wood) AddResourceWood(amount, feedback: feedback);
        else if (resource == Enums.Resource.Stone) AddResourceStone(amount, feedback: feedback);
        else if (resource == Enums.Resource.Copper) AddResourceCopper(amount, feedback: feedback);
        else if (resource == Enums.Resource.Iron) AddResourceIron(amount, feedback: feedback);
        else if (resource == Enums.Resource.Leather) AddResourceLeather(amount, feedback: feedback);
        else if (resource == Enums.Resource.Tin) AddResourceTin(amount, feedback: feedback);
        else if (resource == Enums.Resource.Coal) AddResourceCoal(amount, feedback: feedback);
        else if (resource == Enums.Resource.Steel) AddResourceSteel(amount, feedback: feedback);
        else if (resource == Enums.Resource.Bronze) AddResourceBronze(amount, feedback: feedback);
        else if (resource == Enums.Resource.Key) AddResourceKey(amount, feedback: feedback);
    }

    /// <summary>
    /// Returns 0 for any resource that is not listed, including Crystal.
    /// </summary>
    internal int GetResourceCount(Enums.Resource type)
    {
        if (type == Enums.Resource.Wood) return ResourceWood;
        else if (type == Enums.Resource.Stone) return ResourceStone;
        else if (type == Enums.Resource.Copper) return ResourceCopper;
        else if (type == Enums.Resource.Iron) return ResourceIron;
        else if (type == Enums.Resource.Leather) return ResourceLeather;
        else if (type == Enums.Resource.Tin) return ResourceTin;
        else if (type == Enums.Resource.Coal) return ResourceCoal;
        else if (type == Enums.Resource.Steel) return ResourceSteel;
        else if (type == Enums.Resource.Bronze) return ResourceBronze;
        else if (type == Enums.Resource.Key) return ResourceKey;

        return 0;
    }

    /// <summary>
    /// Adds up the ten counted resources; Crystal is not included.
    /// </summary>
    internal int GetTotalResourceCount()
    {
        return 0 + GetResourceCount(Enums.Resource.Bronze) + GetResourceCount(Enums.Resource.Coal) + GetResourceCount(Enums.Resource.Copper) + GetResourceCount(Enums.Resource.Iron) + GetResourceCount(Enums.Resource.Key) + GetResourceCount(Enums.Resource.Leather) + GetResourceCount(Enums.Resource.Steel) + GetResourceCount(Enums.Resource.Stone) + GetResourceCount(Enums.Resource.Tin) + GetResourceCount(Enums.Resource.Wood);
    }

    /// <summary>
    /// There is no clamp, so a negative amount spends and can drive the count below zero. The
    /// feedback shows the signed amount.
    /// </summary>
    internal void AddResourceWood(int amount, bool feedback = true)
    {
        resourceWood += amount;
        UpdateHUDResources(CanvasManager.HUDElement.Wood);
        if (feedback) CreateCollectFeedback(amount, Enums.Resource.Wood);
    }

    internal void AddResourceStone(int amount, bool feedback = true)
    {
        resourceStone += amount;
        UpdateHUDResources(CanvasManager.HUDElement.Stone);
        if (feedback) CreateCollectFeedback(amount, Enums.Resource.Stone);
    }

    internal void AddResourceCopper(int amount, bool feedback = true)
    {
        resourceCopper += amount;
        UpdateHUDResources(CanvasManager.HUDElement.Copper);
        if (feedback) CreateCollectFeedback(amount, Enums.Resource.Copper);
    }

    internal void AddResourceIron(int amount, bool feedback = true)
    {
        resourceIron += amount;
        UpdateHUDResources(CanvasManager.HUDElement.Iron);
        if (feedback) CreateCollectFeedback(amount, Enums.Resource.Iron);
    }

    internal void AddResourceLeather(int amount, bool feedback = true)
    {
        resourceLeather += amount;
        UpdateHUDResources(CanvasManager.HUDElement.Leather);
        if (feedback) CreateCollectFeedback(amount, Enums.Resource.Leather);
    }

    internal void AddResourceTin(int amount, bool feedback = true)
    {
        resourceTin += amount;
        UpdateHUDResources(CanvasManager.HUDElement.Tin);
        if (feedback) CreateCollectFeedback(amount, Enums.Resource.Tin);
    }

    internal void AddResourceCoal(int amount, bool feedback = true)
    {
        resourceCoal += amount;
        UpdateHUDResources(CanvasManager.HUDElement.Coal);
        if (feedback) CreateCollectFeedback(amount, Enums.Resource.Coal);
    }

    internal void AddResourceSteel(int amount, bool feedback = true)
    {
        resourceSteel += amount;
        UpdateHUDResources(CanvasManager.HUDElement.Steel);
        if (feedback) CreateCollectFeedback(amount, Enums.Resource.Steel);
    }

    internal void AddResourceBronze(int amount, bool feedback = true)
    {
        resourceBronze += amount;
        UpdateHUDResources(CanvasManager.HUDElement.Bronze);
        if (feedback) CreateCollectFeedback(amount, Enums.Resource.Bronze);
    }

    internal void AddResourceKey(int amount, bool feedback = true)
    {
        resourceKey += amount;
        UpdateHUDResources(CanvasManager.HUDElement.Key);
        if (feedback) CreateCollectFeedback(amount, Enums.Resource.Key);
    }

    /// <summary>
    /// Crystals go to the saved meta currency rather than to a field here, so no HUD element is
    /// refreshed.
    /// </summary>
    internal void AddResourceCrystal(int amount, bool feedback = true)
    {
        MetaCurrencyManager.AddSavedCurrency(amount);
        if (feedback) CreateCollectFeedback(amount, Enums.Resource.Crystal);
    }

    private void UpdateHUDResources(CanvasManager.HUDElement resource)
    {
        canvasManager.UpdateHUDResources(this, resource);
    }

    /// <summary>
    /// Health lost in combat uses damage feedback at a fixed offset, with no sign added. Every
    /// other case adds a "+" for amounts of 0 or more, so 3 shows "+3" and 0 shows "+0".
    /// </summary>
    private void CreateCollectFeedback(int amount, Enums.Resource type, bool isCombat = false)
    {
        if (type == Enums.Resource.Health && isCombat)
        {
            canvasManager.CreateDamageFeedback(gameObject, new Vector3(0.2f, 1.1f), amount.ToString(), type);
        }
        else if (amount >= 0)
            canvasManager.CreateCollectFeedback(gameObject, "+" + amount.ToString(), type);
        else
            canvasManager.CreateCollectFeedback(gameObject, amount.ToString(), type);
    }
    #endregion

    #region Visuals
    /// <summary>
    /// Clears every item renderer, so nothing is drawn until UpdateVisual runs. Sprites come from
    /// the character meta, or from the inspector array when it is null.
    /// </summary>
    private void SetupVisuals(CharacterMeta characterMeta)
    {
        // Setup visuals dictionary
        playerVisualsDictionary = new Dictionary<ItemType, PlayerVisuals>();
        for (int i = 0; i < playerVisualsInspector.Length; i++)
        {
            playerVisualsInspector[i].SetupDictionary();
            playerVisualsDictionary.Add(playerVisualsInspector[i].Type, playerVisualsInspector[i]);
            playerVisualsInspector[i].SpriteRenderer.sprite = null;
        }
        
        // Set Sprites
        if (characterMeta != null) SetupSpriteDictionary(characterMeta.PlayerSprites);
        else SetupSpriteDictionary(playerSprites);
    }

    /// <summary>
    /// A pose listed twice makes Add throw.
    /// </summary>
    private void SetupSpriteDictionary(PoseSprite[] poses)
    {
        playerSpritesDictionary = new Dictionary<EnumPose, PoseSprite>();
        for (int i = 0; i < poses.Length; i++)
        {
            playerSpritesDictionary.Add(poses[i].Name, poses[i]);
        }
    }

    /// <summary>
    /// Sets the body sprite, records the requested pose on all three slots, applies the pose's
    /// weapon and shield visibility, then redraws. Body visibility is not changed here.
    /// </summary>
    internal void SetPose(EnumPose pose)
    {
        if (playerSpritesDictionary.ContainsKey(pose))
        {
            sprite.sprite = playerSpritesDictionary[pose].Sprite;
        }
        else Debug.Log(pose + " does not exist in pose dictionary");
        playerVisualsDictionary[ItemType.Weapon].ShowPose = pose;
        playerVisualsDictionary[ItemType.Shield].ShowPose = pose;
        playerVisualsDictionary[ItemType.Body].ShowPose = pose;
        SetVisualsVisible(ItemType.Weapon, playerSpritesDictionary[pose].ShowItemWeapon);
        SetVisualsVisible(ItemType.Shield, playerSpritesDictionary[pose].ShowItemShield);
        UpdateVisualsAll();
    }

    /// <summary>
    /// Throws if the pose has no entry.
    /// </summary>
    internal Sprite GetPoseSprite(EnumPose pose)
    {
        return playerSpritesDictionary[pose].Sprite;
    }

    private void SetVisualsAllVisible(bool visible)
    {
        SetVisualsVisible(ItemType.Body, visible);
        SetVisualsVisible(ItemType.Weapon, visible);
        SetVisualsVisible(ItemType.Shield, visible);
    }

    /// <summary>
    /// Only slots that hold an item are touched, so an empty slot keeps its cleared renderer.
    /// </summary>
    private void SetVisualsVisible(ItemType type, bool visible)
    {
        if (Items.ContainsKey(type))
        {
            playerVisualsDictionary[type].SpriteRenderer.enabled = visible;
            playerVisualsDictionary[type].IsShowing = visible;
        }
    }

    private void UpdateVisualsAll(bool forceUpdate = false)
    {
        UpdateVisual(ItemType.Body, forceUpdate);
        UpdateVisual(ItemType.Shield, forceUpdate);
        UpdateVisual(ItemType.Weapon, forceUpdate);
    }

    /// <summary>
    /// Only weapon and shield can enter the first branch, and only when the pose flags them. The
    /// body slot is only ever cleared here when empty. A redraw happens when the renderer is
    /// hidden, forced, showing a different sprite, set for a different pose, or in anchor debug
    /// mode.
    /// </summary>
    private void UpdateVisual(ItemType type, bool forceUpdate = false)
    {
        if ((playerSpritesDictionary[playerVisualsDictionary[type].ShowPose].ShowItemWeapon && type == ItemType.Weapon) ||
            (playerSpritesDictionary[playerVisualsDictionary[type].ShowPose].ShowItemShield && type == ItemType.Shield))
        {
            if (Items.ContainsKey(type) && 
                ((!playerVisualsDictionary[type].IsShowing || forceUpdate || 
                  Items[type].SpriteVisual != playerVisualsDictionary[type].SpriteRenderer.sprite ||
                  playerVisualsDictionary[type].CurrentPose != playerVisualsDictionary[type].ShowPose)
                  || showAnchorPoints))
            {
                Vector2 originalPixelAnchor = Items[type].PixelVisualAnchor;
                Sprite sprite = Items[type].SpriteVisual;
                playerVisualsDictionary[type].CurrentPose = playerVisualsDictionary[type].ShowPose;

                if (showAnchorPoints)
                {
                    sprite = spriteVisualDebug;
                    playerVisualsDictionary[type].SpriteRenderer.color = Color.black;
                }

                playerVisualsDictionary[type].SpriteRenderer.sprite = sprite;
                playerVisualsDictionary[type].IsShowing = true;
                
                if (((playerSpritesDictionary[playerVisualsDictionary[type].ShowPose].ShowItemWeapon && type == ItemType.Weapon) ||
                     (playerSpritesDictionary[playerVisualsDictionary[type].ShowPose].ShowItemShield && type == ItemType.Shield)) &&
                    playerVisualsDictionary[type].DictionaryPoseAnchors.ContainsKey(playerVisualsDictionary[type].CurrentPose))
                {
                    // Example: item pivot (8, 4) px and pose anchor (16, 8) px give a pivot of
                    // (0.5, 0.25) and an anchor of (1, -0.5). The local position is then (-0.5 +
                    // 1, 0.25 - 0.5) = (0.5, -0.25).
                    Vector2 imagePrivotPixel = new Vector2(unit * originalPixelAnchor.x, unit * originalPixelAnchor.y);
                    Vector2 itemCollectPosition = new Vector2(playerVisualsDictionary[type].DictionaryPoseAnchors[playerVisualsDictionary[type].CurrentPose].x * unit, -playerVisualsDictionary[type].DictionaryPoseAnchors[playerVisualsDictionary[type].CurrentPose].y * unit);
                    playerVisualsDictionary[type].SpriteRenderer.transform.localPosition = new Vector3(-imagePrivotPixel.x + itemCollectPosition.x, imagePrivotPixel.y + itemCollectPosition.y, 0);
                    // Sort order follows the body sprite plus the slot's offset, so items can sit
                    // in front of or behind the body.
                    playerVisualsDictionary[type].SpriteRenderer.sortingOrder = this.sprite.sortingOrder + playerVisualsDictionary[type].DisplaceSortOrder;

                    if (showAnchorPoints)
                    {
                        playerVisualsDictionary[type].SpriteRenderer.sortingOrder += 10;

                        if (showAnchorPointsPlayerOnly)
                        {
                            playerVisualsDictionary[type].SpriteRenderer.transform.localPosition = new Vector3(itemCollectPosition.x - 1f, itemCollectPosition.y + 1f, 0);
                        }
                    }
                }
            }
            else if (!Items.ContainsKey(type))
            {
                // The item is gone, so the renderer is blanked and marked as matching the
                // requested pose, which stops repeated redraws.
                playerVisualsDictionary[type].SpriteRenderer.sprite = null;
                playerVisualsDictionary[type].IsShowing = false;
                playerVisualsDictionary[type].CurrentPose = playerVisualsDictionary[type].ShowPose;
            }
        }
        else
        {
            if (!Items.ContainsKey(type))
            {
                playerVisualsDictionary[type].SpriteRenderer.sprite = null;
                playerVisualsDictionary[type].IsShowing = false;
                playerVisualsDictionary[type].CurrentPose = playerVisualsDictionary[type].ShowPose;
            }
        }
    }

    /// <summary>
    /// Keeps the item renderers layered relative to the body whenever the base class changes the
    /// body's sort order.
    /// </summary>
    protected override void UpdateSpriteSortingOrder()
    {
        base.UpdateSpriteSortingOrder();
        playerVisualsDictionary[ItemType.Body].SpriteRenderer.sortingOrder = sprite.sortingOrder + playerVisualsDictionary[ItemType.Body].DisplaceSortOrder;
        playerVisualsDictionary[ItemType.Weapon].SpriteRenderer.sortingOrder = sprite.sortingOrder + playerVisualsDictionary[ItemType.Weapon].DisplaceSortOrder;
        playerVisualsDictionary[ItemType.Shield].SpriteRenderer.sortingOrder = sprite.sortingOrder + playerVisualsDictionary[ItemType.Shield].DisplaceSortOrder;
    }
    #endregion
}
