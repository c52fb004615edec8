/*
 * A shop tile upgrades the player's weapon by one tier for costStoneRare iron. It builds two
 * popups in Setup, and SetShownPopup picks one whenever an entity enters or activation is checked.
 * The trade popup is chosen when the player has a weapon and a next-tier prefab exists; otherwise
 * the inactive popup reads REQUIRES WEAPON or MAXED. PlayerActivate repeats the checks, including
 * that the trade popup is selected, then spends the iron, gives a random next-tier weapon and
 * depletes the shop.
 */
using UnityEngine;

public class TileWeaponShop : Tile
{
    [SerializeField]
    private int costStoneRare;

    private ItemManager itemManager;
    private bool canBeActivated = true;

    private Popup popupNormal;
    private Popup popupInactive;

    #region Setup

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        itemManager = gameSetupManager.ItemManager;

        popupNormal = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleTrade, this);
        popupNormal.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteIron);
        popupNormal.Front.SetContent(PopupFront.PopupContentType.Text1, (-costStoneRare).ToString());
        popupNormal.Front.SetContent(PopupFront.PopupContentType.Text2, "UPGRADE");
        popupNormal.SetFrameWidth(1.4f);
        popupNormal.Front.SetFontWidth(PopupFront.PopupContentType.Text2, 1.2f);


        popupInactive = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleMessageTwoTexts, this);
        popupInactive.Front.SetContent(PopupFront.PopupContentType.Text1, "REQUIRES WEAPON");
        popupInactive.Front.SetContent(PopupFront.PopupContentType.Text2, "UPGRADE");
        popupInactive.Front.SetFontSize(PopupFront.PopupContentType.Text1, 1.6f);
    }

    /// <summary>
    /// Entities that are not players leave valid true, so the normal popup is selected for them.
    /// </summary>
    bool SetShownPopup(Entity entity)
    {
        bool valid = true;

        if (entity is Player)
        {
            Player player = entity as Player;

            if (player.HasItemWeapon)
            {
                ItemConstructor.Tier nextTier = player.Item(ItemType.Weapon).ItemTier + 1;
                // A next tier with no prefab means the weapon is already at the top tier.
                valid = itemManager.GetRandomPrefabFromTier(ItemType.Weapon, nextTier) != null; // only work when we are not at the highest tier

                if (valid == false)
                    popupInactive.Front.SetContent(PopupFront.PopupContentType.Text1, "MAXED");
            }
            else
            {
                valid = false;
                // Restores the text, since an earlier call may have left MAXED on the shared
                // popup.
                popupInactive.Front.SetContent(PopupFront.PopupContentType.Text1, "REQUIRES WEAPON");
            }
        }

        if (valid)
            popup = popupNormal;
        else
            popup = popupInactive;

        return valid;
    }

    internal override void EntityEnter(Entity entity)
    {
        SetShownPopup(entity);
        base.EntityEnter(entity);
    }

    #endregion Setup

    #region Player Interactions

    internal override void PlayerActivate(Player player)
    {
        // The popup check ties activation to the result of the most recent SetShownPopup call.
        if (canBeActivated && player.HasItemWeapon && popup == popupNormal && player.ResourceIron >= costStoneRare)
        {
            player.AddResourceIron(-costStoneRare, true);

            canBeActivated = false;
            ItemConstructor.Tier nextTier = player.Item(ItemType.Weapon).ItemTier + 1;
            // A fresh random prefab is drawn, which may differ from the one that passed the check
            // in SetShownPopup.
            GameObject item = Instantiate(itemManager.GetRandomPrefabFromTier(ItemType.Weapon, nextTier));
            player.TryTakeItem(item.GetComponent<Item>(), true, false);


            SetPopupActive(false);
            depleted = true;
            if (light != null)
                light.enabled = false;

            base.PlayerActivate(player);
        }
    }

    protected override bool CanActivatePopup(Player player = null)
    {
        return canBeActivated == true;
    }

    #endregion Player Interactions

    #region Game Events

    internal override bool CanActivateTile(Player player)
    {
        // Refreshes the popup choice first, so the check below sees the player's current weapon.
        SetShownPopup(player);
        if (canBeActivated && player.HasItemWeapon && popup == popupNormal && player.ResourceIron >= costStoneRare)
        {
            return true;
        }
        return false;
    }

    #endregion Game Events
}
