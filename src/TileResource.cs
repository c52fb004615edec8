/*
 * Models a resource tile (wood, stone or ore) that the player activates to collect a resource,
 * optionally hiding a resource enemy. Setup fills charges, stores the current icon sprite, caches
 * managers and builds an action popup labelled by tile type. Enemies are handled in two stages:
 * AddResourceEnemy marks the tile, and SetupResourceEnemy runs only while the tile is active,
 * either at once or on a later Activate. PlayerActivate then spawns the enemy unless a trinket
 * check blocks it, clears both flags either way, and reports a collected resource while charges
 * remain.
 */
using UnityEngine;

public class TileResource : Tile
{
    [SerializeField] protected Enums.Resource resource;
    [SerializeField] protected Sprite brokenSprite;
    [SerializeField] protected bool canContainResourceEnemy;
    [SerializeField] protected int maxCharges;
    [SerializeField] private SoundType[] soundEffects;

    /// <summary>
    /// PlayerActivate acts on an enemy only when both this flag and hasSetupResourceEnemy are true.
    /// </summary>
    protected bool containsResourceEnemy;
    protected bool hasSetupResourceEnemy;
    protected bool isActive = true;
    /// <summary>
    /// Set from maxCharges in Setup; PlayerActivate reports a collected resource only while this is
    /// positive.
    /// </summary>
    protected int charges;

    private GreedManager greedManager;
    private EnemyManager enemyManager;

    /// <summary>
    /// Kept so Activate can restore the icon after it has been changed.
    /// </summary>
    private Sprite normalSprite;

    public bool ContainsResourceEnemy
    {
        get
        {
            return containsResourceEnemy;
        }
    }

    public bool CanContainResourceEnemy
    {
        get {
            return canContainResourceEnemy; 
        }
    }

    public bool IsActive
    {
        get
        {
            return isActive;
        }
    }

    // Basic methods -------------------------------

    /// <summary>The basic Setup overwriting method common to most Tiles. Use on tile initialization.</summary>
    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        charges = maxCharges;

        normalSprite = iconSprite.sprite;

        enemyManager = gameSetupManager.EnemyManager;
        greedManager = gameSetupManager.GreedManager;

        // Trees get "CHOP", and stone and ores get "BREAK"; any other tile type keeps the preset's
        // content.
        popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleMessage, this);
        if (tileType == BlueprintManager.TileType.Tree)
        {
            popup.Front.SetContent(PopupFront.PopupContentType.Text1, "CHOP");
        }
        else if (tileType == BlueprintManager.TileType.TreeBig)
        {
            popup.Front.SetContent(PopupFront.PopupContentType.Text1, "CHOP");
        }
        else if (tileType == BlueprintManager.TileType.Stone)
        {
            popup.Front.SetContent(PopupFront.PopupContentType.Text1, "BREAK");
        }
        else if (tileType == BlueprintManager.TileType.StoneBig)
        {
            popup.Front.SetContent(PopupFront.PopupContentType.Text1, "BREAK");
        }
        else if (tileType == BlueprintManager.TileType.Copper)
        {
            popup.Front.SetContent(PopupFront.PopupContentType.Text1, "BREAK");
        }
        else if (tileType == BlueprintManager.TileType.Iron)
        {
            popup.Front.SetContent(PopupFront.PopupContentType.Text1, "BREAK");
        }
        else if (tileType == BlueprintManager.TileType.Tin)
        {
            popup.Front.SetContent(PopupFront.PopupContentType.Text1, "BREAK");
        }


        RandomizeSound();
    }

    protected void RandomizeSound()
    {
        // With an empty array, soundActivate is left unchanged, so an empty array is never
        // indexed.
        if (soundEffects.Length > 0)
        {
            // The int overload of Random.Range excludes its maximum, so the index falls in [0,
            // Length).
            soundActivate = soundEffects[Random.Range(0, soundEffects.Length)];
        }
    }

    internal override void PlayerActivate(Player player)
    {
        base.PlayerActivate(player);

        // Needs setup to have run, meaning the tile was active when the enemy was added or has
        // been activated since.
        if (containsResourceEnemy && hasSetupResourceEnemy)
        {
            bool isEnemySpawnResource_Blocked = false;
            if(resource == Enums.Resource.Wood)
            {
                // A false trinket result blocks the spawn, so the token is removed and no enemy
                // appears.
                isEnemySpawnResource_Blocked = !gameSetupManager.TrinketManager.ResultEnemySpawn_Tree();
            } else if(resource == Enums.Resource.Stone || resource == Enums.Resource.Copper || resource == Enums.Resource.Tin || resource == Enums.Resource.Iron)
            {
                isEnemySpawnResource_Blocked = !gameSetupManager.TrinketManager.ResultEnemySpawn_Stone();
            }

            // Other resource types never set the flag, so their enemies always spawn.
            if(!isEnemySpawnResource_Blocked)
            {
                enemyManager.SpawnResourceEnemy(this, resource);
                // Clearing both flags means each AddResourceEnemy yields at most one spawn or
                // removal.
                containsResourceEnemy = false;
                hasSetupResourceEnemy = false;
                TriggerSpawn();
            } else
            {
                containsResourceEnemy = false;
                hasSetupResourceEnemy = false;
                RemoveEnemyToken();
            }
        }

        // Picks the sound for the next activation.
        RandomizeSound();

        if (charges > 0)
        {
            greedManager.PlayerCollectedResource(resource);
        }
        
    }

    internal override bool CanActivateTile(Player player)
    {
        // depleted is set by Deactivate and cleared by Activate.
        if(depleted)
        {
            return false;
        }

        return true;
    }

    protected virtual void TriggerSpawn()
    {
        AudioManager.PlayAudio(SoundType.Game_EnemySpawnResource);
        RemoveEnemyToken();
    }

    protected virtual void RemoveEnemyToken()
    {
        // Hook for subclasses; the base tile shows no token to remove.
        return;
    }

    protected virtual void Deactivate()
    {
        isActive = false;
        depleted = true;
    }

    protected virtual void Activate()
    {
        isActive = true;
        depleted = false;
        iconSprite.sprite = normalSprite;

        // An enemy added while the tile was inactive gets set up here.
        if(containsResourceEnemy && !hasSetupResourceEnemy)
        {
            SetupResourceEnemy();
        }
    }

    internal void AddResourceEnemy()
    {
        // A second call while an enemy is pending is ignored.
        if (containsResourceEnemy)
        {
            return;
        }

        containsResourceEnemy = true;

        // Reset so that an inactive tile defers setup until Activate.
        hasSetupResourceEnemy = false;

        if (isActive)
        {
            SetupResourceEnemy();
        }
    }

    /// <summary>
    /// The base version only records that setup happened; overrides can add the visible enemy.
    /// </summary>
    internal virtual void SetupResourceEnemy() {
        hasSetupResourceEnemy = true;
    }
}
