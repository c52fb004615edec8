/*
 * One-time shop that swaps the player's shield for a random one of the next tier in exchange for
 * wood. Setup builds two popups, and SetShownPopup points the inherited popup field at one of
 * them: the trade popup when an upgrade exists, otherwise an information popup reading "REQUIRES
 * SHIELD" or "MAXED". PlayerActivate tests popup == popupNormal, so it depends on SetShownPopup
 * having run for this player, which EntityEnter and CanActivateTile both do.
 */
using UnityEngine;

public class TileShieldShop : Tile
{
    [SerializeField] private int costWood;

    private bool canBeActivated = true;

    private ItemManager itemManager;

    private Popup popupNormal;
    private Popup popupInactive;

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        itemManager = gameSetupManager.ItemManager;

        popupNormal = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleTrade, this);
        popupNormal.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteWood);
        popupNormal.Front.SetContent(PopupFront.PopupContentType.Text1, (-costWood).ToString());
        popupNormal.Front.SetContent(PopupFront.PopupContentType.Text2, "UPGRADE SHIELD");
        popupNormal.SetFrameWidth(1.5f);
        popupNormal.SetFrameHeight(1.3f);
        popupNormal.Front.SetFontWidth(PopupFront.PopupContentType.Text2, 1.4f);

        popupInactive = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleMessageTwoTexts, this);
        popupInactive.Front.SetContent(PopupFront.PopupContentType.Text1, "REQUIRES SHIELD");
        popupInactive.Front.SetContent(PopupFront.PopupContentType.Text2, "UPGRADE SHIELD");
        popupInactive.Front.SetFontSize(PopupFront.PopupContentType.Text1, 1.6f);
    }

    private bool SetShownPopup(Entity entity)
    {
        // Starts true, so an entity that is not a Player leaves the normal popup selected.
        bool canBeUpgraded = true;

        if (entity is Player)
        {
            Player p = entity as Player;

            if (p.HasItemShield)
            {
                ItemConstructor.Tier tier = p.Item(ItemType.Shield).ItemTier;

                // An upgrade exists only if the item manager has a shield prefab for the tier
                // after the current one; with none, the info popup shows "MAXED".
                canBeUpgraded = itemManager.GetRandomPrefabFromTier(ItemType.Shield, tier + 1) != null;

                if (!canBeUpgraded)
                {
                    popupInactive.Front.SetContent(PopupFront.PopupContentType.Text1, "MAXED");
                }
            }
            else
            {
                canBeUpgraded = false;
                popupInactive.Front.SetContent(PopupFront.PopupContentType.Text1, "REQUIRES SHIELD");
            }
        }

        if (canBeUpgraded)
        {
            popup = popupNormal;
        }
        else
        {
            popup = popupInactive;
        }

        return canBeUpgraded;
    }

    internal override void EntityEnter(Entity entity)
    {
        // Chosen before the base entry logic so the base sees the right popup.
        SetShownPopup(entity);

        base.EntityEnter(entity);
    }

    internal override void PlayerActivate(Player player)
    {
        // The popup check turns away players with no upgrade path even when they have the wood.
        if (canBeActivated && player.HasItemShield && popup == popupNormal)
        {
            if (player.ResourceWood > costWood - 1)
            {
                // Wood is taken first, then canBeActivated closes the shop, so the purchase runs
                // at most once.
                player.AddResourceWood(-costWood, true);
                canBeActivated = false;
                ItemConstructor.Tier tier = player.Item(ItemType.Shield).ItemTier;
                // The tier is read again here, from the shield the player carries now.
                GameObject prefabUpgradedItem = itemManager.GetRandomPrefabFromTier(ItemType.Shield, tier + 1);
                GameObject upgradedItem = Instantiate(prefabUpgradedItem);
                // The new shield is a fresh instance of the next-tier prefab handed to the player;
                // the returned item is not kept.
                player.TryTakeItem(upgradedItem.GetComponent<Item>(), true);

                SetPopupActive(false);
                depleted = true;
                if (light != null) light.enabled = false;

                base.PlayerActivate(player);
            }
        }
    }

    protected override bool CanActivatePopup(Player player = null)
    {
        // Only reports whether the shop is still open; which popup appears is set separately by
        // SetShownPopup.
        return canBeActivated;
    }

    internal override bool CanActivateTile(Player player)
    {
        SetShownPopup(player);

        // The same three conditions as PlayerActivate, checked right after SetShownPopup has
        // refreshed the popup choice for this player.
        if (canBeActivated && player.HasItemShield && popup == popupNormal)
        {
            if (player.ResourceWood > costWood - 1)
            {
                return true;
            }
        }

        return false;
    }
}
