using UnityEngine;
using DG.Tweening;
using System.Collections;
public class TileTrapBear : Tile
{
    [SerializeField]
    private float trapTimer;
    [SerializeField]
    private Sprite spriteTriggering;
    [SerializeField]
    private SoundType soundClose;
    [SerializeField]
    private SoundType soundHurt;
    private bool isTriggered;
    /// <summary>
    /// Cleared when the trap closes; it then stays false, so both the entry check and the countdown
    /// stop for good.
    /// </summary>
    private bool isActive = true;
    private Player player;

    internal override void Setup(GameSetupManager gameSetupManager, Tile.Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);
        this.player = gameSetupManager.Player;
    }

    internal override void EntityEnter(Entity entity)
    {
        base.EntityEnter(entity);
        // Springs only if the ground is discovered, the entering entity is the player, the trap is
        // still armed and the trinket manager's Trigger_Trap returns true.
        if (ground.Discovered && entity is Player && !isTriggered && isActive && gameSetupManager.TrinketManager.Trigger_Trap())
        {
            this.Trigger();
        }
    }

    internal void Trigger()
    {
        // Set at once, before the delayed sprite swap, so re-entering cannot start a second
        // coroutine; the countdown in UpdateTile also starts this frame.
        isTriggered = true;
        base.StartCoroutine(DelayStartTrigger());
    }

    private IEnumerator DelayStartTrigger()
    {
        yield return new WaitForSeconds(0.25f);
        this.iconSprite.sprite = spriteTriggering;
    }

    protected override void UpdateTile()
    {
        base.UpdateTile();
        if (this.isTriggered && isActive)
        {
            // Counts down the serialized value itself, so with trapTimer 1.5 the trap closes about
            // 1.5 seconds after triggering.
            this.trapTimer -= Time.deltaTime;
            if (this.trapTimer <= 0f)
            {
                isActive = false;
                this.iconSprite.sprite = this.spriteUsed;
                transform.DOShakePosition(0.25f, 0.25f, 50);
                // Damage depends on VisitedByPlayer when the timer runs out, not at the moment of
                // triggering.
                if (VisitedByPlayer)
                {
                    player.TakeDamageNoCombat(10);
                    AudioManager.PlayAudio(soundHurt);
                }
                else
                    AudioManager.PlayAudio(soundClose);
            }
        }
    }


}
