/*
 * Level exit tile. Once SetDirection has chosen its frames, it loops a frame animation while
 * visible, shows an "EXIT" popup, and asks the game manager to leave the level when the player
 * activates it. Lock and Unlock toggle a locked state that blocks leaving and drives a lock icon
 * that pops in with an elastic scale tween when the tile is shown. EntityEnter rewrites the popup
 * text each time the player steps on, choosing between "LOCKED", "EXIT" and "SAVE & QUIT".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TileExit : Tile
{
    [SerializeField] private Sprite spriteLeft;
    [SerializeField] private Sprite spriteUp;
    [SerializeField] private Sprite spriteRight;
    [SerializeField] private Sprite spriteDown;
    [SerializeField] private Sprite[] spritesHorizontal;
    [SerializeField] private Sprite[] spritesVertical;
    [SerializeField] private float animationSpeed;

    private GameManager gameManager;

    private bool isSetup;
    private bool isLocked;
    private SpriteRenderer lockedIcon;

    private Sprite[] spriteAnimation;
    private int spriteIndex;
    private float animationTimer;

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        gameManager = gameSetupManager.GameManager;

        popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleMessage, this);
        popup.Front.SetContent(PopupFront.PopupContentType.Text1, "EXIT");

        // Expects a child named "Lock" with a SpriteRenderer; the icon stays hidden until Show
        // finds the tile locked.
        lockedIcon = transform.Find("Lock").GetComponent<SpriteRenderer>();
        lockedIcon.enabled = false;
    }

    internal void SetDirection(LevelGenerator.TileManager.ExitSpawnOptions.Direction direction)
    {
        // Left and Right share the horizontal frames, Up and Down the vertical ones; this must run
        // before the tile becomes visible, since UpdateTile indexes spriteAnimation.
        if (direction == LevelGenerator.TileManager.ExitSpawnOptions.Direction.Left)
        {
            spriteAnimation = spritesHorizontal;
        }
        else if (direction == LevelGenerator.TileManager.ExitSpawnOptions.Direction.Up)
        {
            spriteAnimation = spritesVertical;
        }
        else if (direction == LevelGenerator.TileManager.ExitSpawnOptions.Direction.Right)
        {
            spriteAnimation = spritesHorizontal;
        }
        else if (direction == LevelGenerator.TileManager.ExitSpawnOptions.Direction.Down)
        {
            spriteAnimation = spritesVertical;
        }
    }

    protected override void UpdateTile()
    {
        base.UpdateTile();

        if (isVisible)
        {
            // With animationSpeed 0.1 and about 60 updates per second, the timer passes 0.1 on
            // roughly every seventh update, then resets to 0 and advances one frame, wrapping to
            // the first after the last.
            animationTimer += Time.deltaTime;

            if (animationTimer > animationSpeed)
            {
                animationTimer = 0;

                spriteIndex++;
                if (spriteIndex >= spriteAnimation.Length) spriteIndex = 0;
                iconSprite.sprite = spriteAnimation[spriteIndex];
            }
        }
    }

    internal override void Show()
    {
        base.Show();

        if (isLocked)
        {
            lockedIcon.enabled = true;
            // Scale starts at zero so the tween grows the lock to full size over 0.75 seconds.
            lockedIcon.transform.localScale = Vector3.zero;
            lockedIcon.transform.DOScale(new Vector3(1, 1, 1), 0.75f).SetEase(Ease.InOutElastic);
        }
        else
        {
            lockedIcon.sprite = null;
        }
    }

    internal override void PlayerActivate(Player player)
    {
        // A locked exit ignores activation entirely, including the base behaviour.
        if (isLocked) return;

        base.PlayerActivate(player);
        DisablePopup(true);

        gameManager.ExitLevel();
    }

    internal void Lock()
    {
        isLocked = true;
        // Drawn one sorting order above the tile icon so the lock covers it.
        lockedIcon.sortingOrder = iconSprite.sortingOrder + 1;
    }

    internal void Unlock()
    {
        isLocked = false;
        lockedIcon.enabled = false;
    }

    internal override void EntityEnter(Entity entity)
    {
        base.EntityEnter(entity);

        if (popup != null && entity is Player && CanActivatePopup(entity as Player))
        {
            string text = isLocked ? "LOCKED" : "EXIT";
            float width = isLocked ? 1.1f : 1f;

            // The save label applies only to an unlocked exit; its longer text gets a wider font
            // width and a larger frame.
            if (!isLocked && GameManager.TriggeredSave)
            {
                text = "SAVE & QUIT";
                width = 1.7f;

                popup.SetFrameWidth(1.9f);
                popup.SetFrameHeight(0.7f);
            }

            popup.Front.SetContent(PopupFront.PopupContentType.Text1, text);
            popup.Front.SetFontWidth(PopupFront.PopupContentType.Text1, width);
        }
    }
}
