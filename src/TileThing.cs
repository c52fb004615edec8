/*
 * A tile holds one random pickup thing from the item manager, placed as a child object. Its popup
 * offers a repair amount with a matching sprite, or says PICKUP. If no thing type is available,
 * the tile flags itself and turns into an empty tile on its first update. Activating hands the
 * thing to the player, destroys it and hides the popup, after which the tile can no longer
 * activate. Marking it as a chest reward reveals a chest icon and raises the amount for most
 * types.
 */
using UnityEngine;

public class TileThing : Tile
{
    #region Variables

    /// <summary>
    /// Inclusive bounds for the extra chest amount; SetAsChestReward adds 1 to the max because the
    /// int overload of Random.Range excludes its upper bound.
    /// </summary>
    int chestRewardExtraMin = 1;
    int chestRewardExtraMax = 5;

    #endregion Variables

    #region Settings

    private Thing.ThingType type;
    private Thing thing;
    /// <summary>
    /// Set when no thing type is available; UpdateTile acts on it.
    /// </summary>
    private bool replaceImmediately = false;
    private bool isChestReward;

    #endregion Settings

    #region Setup

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        ItemManager itemManager = gameSetupManager.ItemManager;
        type = itemManager.GetRandomAvailableThingType();
        if (type == Thing.ThingType.None)
        {
            Debug.Log("No available thing");
            replaceImmediately = true;
            // Returning here leaves thing and popup unset and canShowPopup false.
            return;
        }

        GameObject prefAsset = itemManager.GetThingPrefab(type);
        // GetComponent can return null, which is why thing is checked before use.
        thing = Instantiate(prefAsset).GetComponent<Thing>();
        if(thing != null)
        {
            thing.transform.SetParent(transform);
            thing.Setup();
            // The zero local position is set after parenting, so the thing sits at the tile's
            // centre.
            thing.transform.localPosition = Vector3.zero;
        }

        // Repair things get a trade popup showing "+" and the amount, plus a sprite for the
        // repaired slot.
        if (thing != null &&
            (thing.Type == Thing.ThingType.RepairShield ||
            thing.Type == Thing.ThingType.RepairWeapon ||
            thing.Type == Thing.ThingType.RepairArmor))
        {
            popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleTrade, this);
            popup.Front.SetContent(PopupFront.PopupContentType.Text1, "+" + thing.Amount.ToString());
            popup.Front.SetContent(PopupFront.PopupContentType.Text2, "REPAIR");
            if (thing.Type == Thing.ThingType.RepairShield)
                popup.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteShield);
            else if (thing.Type == Thing.ThingType.RepairWeapon)
                popup.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteWeapon);
            else if (thing.Type == Thing.ThingType.RepairArmor)
                popup.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteBody);
        }
        else
        {
            popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleMessage, this);
            popup.Front.SetContent(PopupFront.PopupContentType.Text1, "PICKUP");
        }

        canShowPopup = true;
    }

    internal void SetAsChestReward()
    {
        // Needs a child named IconChest; Find returns null without one and the chained call
        // throws.
        transform.Find("IconChest").GetComponent<SpriteRenderer>().enabled = true;
        isChestReward = true;
        if (thing != null)
        {
            thing.Show();
            // Repair things and crystals keep their amount; every other type gets the bonus.
            if (thing.Type != Thing.ThingType.RepairShield &&
                thing.Type != Thing.ThingType.RepairWeapon &&
                thing.Type != Thing.ThingType.RepairArmor &&
                thing.Type != Thing.ThingType.Crystal)
            {
                // With the bounds 1 and 5, an amount of 2 becomes a value from 3 to 7.
                thing.Amount += Random.Range(chestRewardExtraMin, chestRewardExtraMax + 1);
            }
        }
    }

    protected override void SetIconSortingOrder(int groundSortingOrder)
    {
        base.SetIconSortingOrder(groundSortingOrder);
        if (thing != null)
            thing.SetIconSortingOrder(groundSortingOrder);
        // The chest icon is drawn one order above the ground so it sits on top.
        transform.Find("IconChest").GetComponent<SpriteRenderer>().sortingOrder = groundSortingOrder + 1;
    }

    #endregion Setup

    #region Player Interactions

    internal override void Show()
    {
        base.Show();

        if (thing != null)
            thing.Show();
    }

    internal override void PlayerActivate(Player player)
    {
        base.PlayerActivate(player);
        Activate(player);
    }

    private void Activate (Player player)
    {
        // A second activation does nothing, because thing is cleared after the first.
        if (thing != null)
        {
            thing.Activate(player);
            // The thing is destroyed only after Activate has applied it to the player.
            Destroy(thing.gameObject);
            thing = null;
            SetPopupActive(false);
        }
    }

    #endregion Player Interactions

    #region Game Events

    protected override void UpdateTile()
    {
        // A tile without a thing turns into an empty tile instead of running the normal update.
        if(replaceImmediately)
            ReplaceTile(BlueprintManager.TileType.Empty, false);
        else
            base.UpdateTile();
    }

    internal override bool CanActivateTile(Player player)
    {
        // Both conditions must hold: a thing is still present and its own CanActivate check
        // passes.
        return thing != null && thing.CanActivate(player);
    }

    protected override bool CanActivatePopup(Player player = null)
    {
        return thing != null;
    }

    #endregion Game Events
}
