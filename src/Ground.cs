/*
 * Manages one ground cell of the board: it owns a sprite, a tile parented under that sprite, and
 * the list of entities standing on it. Setup must run first because it caches the sprite renderer
 * that every other method uses. After Setup the cell is hidden; HandlePeek shows it
 * half-transparent, and HandleDiscovery reveals it for good with a random tint and a background
 * hider. EntityEnter and EntityLeave keep the entity list and the visited flags in step, lower the
 * sprite while anything stands on it, and forward each event to the tile.
 */
using System.Collections.Generic;
using DG.Tweening;
using static Enums;
using UnityEngine;

public class Ground : MonoBehaviour {
    #region Fields
    [SerializeField] private float elevationAmount = 0.25f;
    [SerializeField] private float elevationMoveSpeed = 0.125f;
    [SerializeField] private float elevationDelayTime = 0.2f;

    [SerializeField] private Sprite spriteWater = null;
    [SerializeField] private GameObject prefabBackgroundHider = null;

    private List<Entity> entities = new List<Entity>();
    private Tile.Position position;
    private Tweener elevationTweener;
    private SpriteRenderer sprite;
    private Vector2 originalPosition;
    private bool elevated;
    private bool visitedByEnemy;
    private bool visitedByPlayer;
    private Tile tile;

    private bool isDiscovered;
    private bool isPeeking;
    private GameObject mark;
    private bool isWater;
    private GameObject backgroundHider;
    private float randomColorLowerEnd;
    #endregion

    #region Properties
    public Tile.Position Position => this.position;
    public Vector2 OriginalPosition => this.originalPosition;
    public List<Entity> Entities => this.entities;
    public Tile Tile => this.tile;
    public bool VisitedByPlayer => this.visitedByPlayer;
    public bool VisitedByEnemy => this.visitedByEnemy;
    public bool Discovered => this.isDiscovered;
    public bool IsPeeking => this.isPeeking;
    public GameObject Mark { get => this.mark; set => this.mark = value; }
    public float ElevationAmount => this.elevationAmount;
    #endregion

    #region Methods
    #region Public
    /// <summary>
    /// Order matters here: the sorting order has to be set before SetupTile hands it to the tile,
    /// and the position is cached only after the tile is attached; the final HandleDiscovery(false)
    /// leaves the cell hidden.
    /// </summary>
    internal void Setup(
        GameSetupManager gameSetupManager,
        Tile.Position position,
        Tile tile,
        Sprite groundSprite) {
        this.position = position;
        this.sprite = this.transform.Find("Sprite").GetComponent<SpriteRenderer>();
        // Lower cells draw in front. For a world y of 2.5 the order is 1000 - 250 = 750, and for y
        // = -1 it is 1100.
        this.sprite.sortingOrder = 1000 - Mathf.RoundToInt(this.transform.position.y * 100.0f);
        this.sprite.sprite = groundSprite;
        this.randomColorLowerEnd = gameSetupManager.GamePackage.Theme.GroundRandomColorLowerEnd;
        this.sprite.color = gameSetupManager.GamePackage.Theme.GroundBaseColor;

        // Bridges count as water, so they also get the water sprite and skip the random tint in
        // Show.
        if (tile.TileType == BlueprintManager.TileType.Water || tile.TileType == BlueprintManager.TileType.Bridge) {
            this.isWater = true;
        }

        if (this.isWater) {
            this.sprite.sprite = this.spriteWater;
        }

        if (tile.TileType == BlueprintManager.TileType.NeckenRock) {
            this.SetupNeckenRock();
        }

        // Setup calls SetupTile without replaced, so the appear effect runs only when a tile is
        // swapped in later.
        this.SetupTile(tile);
        this.originalPosition = this.transform.position;
        this.HandleDiscovery(false);
    }

    void SetupNeckenRock() {
        this.sprite.sprite = null;
    }

    /// <summary>
    /// Only the first switch from undiscovered to discovered reveals the cell. Passing false while
    /// undiscovered hides it, and passing false after discovery only clears the flag without hiding
    /// anything.
    /// </summary>
    internal void HandleDiscovery(bool value) {
        if (!this.isDiscovered && value) {
            // HandlePeek(false) only clears the peeking flag, so the cell stops counting as a peek
            // once it is discovered.
            this.HandlePeek(false);
            this.Show();
            this.AddBackgroundHider();
        }

        if (!this.isDiscovered && !value) {
            this.Hide();
        }

        this.isDiscovered = value;
    }

    /// <summary>
    /// Peeking animates only on the change from false to true; repeated true calls just keep the
    /// flag set.
    /// </summary>
    internal void HandlePeek(bool peek) {
        if (!this.isPeeking && peek) {
            this.sprite.enabled = true;
            this.sprite.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            this.tile.Peek();
            // Two independent offsets give a duration between 0.2 and 0.8 seconds, so cells
            // revealed together pop in at different times.
            float _duration = 0.5f
                + Random.Range(0.0f, 0.3f)
                - Random.Range(0.0f, 0.3f);
            // The sprite grows from zero to full size with an elastic ease, while its material is
            // half transparent.
            this.sprite.transform.localScale = Vector3.zero;
            this.sprite.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), _duration).SetEase(Ease.InOutElastic);
            
            this.AddBackgroundHider();
        }

        this.isPeeking = peek;
    }

    /// <summary>
    /// Creates the hider at most once per cell. It is parented to and centered on the cell, so both
    /// peek and discovery can call this safely.
    /// </summary>
    private void AddBackgroundHider() {
        if (this.backgroundHider == null) {
            this.backgroundHider = Instantiate(this.prefabBackgroundHider);
            this.backgroundHider.transform.SetParent(this.transform);
            this.backgroundHider.transform.localPosition = Vector3.zero;
        }
    }

    void Hide() {
        this.sprite.enabled = false;
        this.tile.Hide();
    }

    void Show() {
        this.sprite.enabled = true;
        Color _toColor = Color.white;

        // Land gets a random tint with each channel drawn from the theme's lower bound up to 1.
        // For example, with a bound of 0.8 every channel lands between 0.8 and 1.
        if (!this.isWater) {
            _toColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            _toColor.r = Random.Range(this.randomColorLowerEnd, 1.0f);
            _toColor.g = Random.Range(this.randomColorLowerEnd, 1.0f);
            _toColor.b = Random.Range(this.randomColorLowerEnd, 1.0f);
        }
        else {
            // Water resets the renderer color to white and tweens its material to plain white.
            this.sprite.color = Color.white;
        }

        // This fades the material color over 0.25 seconds; it is a separate value from the
        // renderer color set in Setup.
        this.sprite.material.DOColor(_toColor, 0.25f);
        this.tile.Show();

        // This will make the entities on top of a revealed ground object visible again, in case they
        // were hidden due to an encounter
        for (int i = 0; i < this.entities.Count; ++i) {
            this.entities[i].Visible(true);
        }
    }

    /// <summary>
    /// Also called with replaced set to true when a new tile replaces the old one at runtime; that
    /// path runs the tile's replacement setup and its appear effect.
    /// </summary>
    internal void SetupTile(Tile tile, bool replaced = false) {
        this.tile = tile;
        // The tile receives this cell's sorting order, so it has to be called after Setup has
        // computed that order.
        this.tile.SetGround(this, this.sprite.sortingOrder);
        this.tile.transform.SetParent(this.sprite.transform);
        this.tile.transform.localPosition = Vector3.zero;
        this.RenameGameObject();

        if (replaced) {
            this.tile.SetupReplaced();
            this.tile.DoAppearEffect();
        }
    }

    /// <summary>
    /// The ground object is renamed after its tile; a tile named "GrassTile(Clone)" gives "Ground
    /// Grass".
    /// </summary>
    private void RenameGameObject() {
        string _tileName = this.tile.name;
        _tileName = _tileName.Replace("(Clone)", "");
        _tileName = _tileName.Replace("Tile", "");
        this.gameObject.name = "Ground " + _tileName;
    }

    internal void OverrideOriginalPosition(Vector3 newPosition) {
        this.originalPosition = newPosition;
    }

    /// <summary>
    /// Only the changes from empty to occupied and back do anything, guarded by the elevated flag.
    /// With an elevationAmount of 0.25 the sprite's local y goes to -0.25 and later back to 0.
    /// </summary>
    void UpdateElevation(bool animateMovement = true) {
        if (this.entities.Count > 0 && !this.elevated) {
            this.elevated = true;

            if (!animateMovement) {
                // Without animation the sprite jumps down at once and no tweener is stored.
                this.sprite.transform.localPosition = new Vector2(0.0f, -this.elevationAmount);
            }
            else {
                this.elevationTweener = this.sprite.transform
                .DOLocalMove(new Vector2(0.0f, -this.elevationAmount), this.elevationMoveSpeed)
                .SetDelay(this.elevationDelayTime);
            }
        }
        else if (this.entities.Count == 0 && this.elevated) {
            // Any pending downward tween is completed first, so it cannot keep running against the
            // return tween.
            if (this.elevationTweener != null) {
                this.elevationTweener.Complete();
                this.elevationTweener = null;
            }

            this.elevated = false;
            this.sprite.transform.DOLocalMove(Vector3.zero, this.elevationMoveSpeed);
        }
    }

    /// <summary>
    /// The visited flags are only ever set here; EntityLeave rebuilds them from the entities that
    /// remain.
    /// </summary>
    internal void EntityEnter(Entity entity, bool animateMovement = true) {
        this.entities.Add(entity);

        // Enemy is tested before Player, so an entity that matches both only sets the enemy flag.
        if (entity is Enemy) {
            this.visitedByEnemy = true;
        }
        else if (entity is Player) {
            this.visitedByPlayer = true;
        }

        this.UpdateElevation(animateMovement);
        this.tile.EntityEnterBase(entity);
    }

    /// <summary>
    /// List.Remove drops only the first matching entry. Callers can pass false for updateElevation
    /// to keep the sprite lowered.
    /// </summary>
    internal virtual void EntityLeave(Entity entity, bool updateElevation = true) {
        this.entities.Remove(entity);
        // Both flags are cleared and then rebuilt from whoever is still on the cell, so they
        // describe current occupants rather than past visits.
        visitedByEnemy = false;
        visitedByPlayer = false;

        for (int i = 0; i < this.entities.Count; ++i) {
            if (this.entities[i] is Enemy) {
                this.visitedByEnemy = true;
            }
            else if (this.entities[i] is Player) {
                this.visitedByPlayer = true;
            }
        }

        if (updateElevation) {
            this.UpdateElevation();
        }

        this.tile.EntityLeave(entity);
    }

    #endregion
    #endregion
}
