/*
 * A shop tile sells one trinket, drawn from the trinket drop list during setup, for cost wood. If
 * the list has nothing left, setup disables and depletes the shop, and Show later replaces it with
 * a crystal shop. A successful purchase takes the wood and hands a new trinket instance to the
 * player. It then shows feedback and leaves the shop depleted with its light off, so each shop
 * sells only once.
 */
using UnityEngine;

public class TileTrinketShop : Tile
{
    [SerializeField]
    private int cost;

    private bool canBeActivated = true;
    private Popup popupNormal;
    private int areaNumber;
    private TrinketMeta prefabTrinket;
    private CanvasManager canvasManager;
    private bool replace = false;

    #region Setup

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        canvasManager = gameSetupManager.CanvasManager;

        // Each draw removes the trinket from the shared list, so shops in one game never offer the
        // same trinket.
        prefabTrinket = gameSetupManager.TrinketDropList.GetRandomTrinketPrefabLocked(); // get trinket from the drop list

        if (prefabTrinket != null)
        {
            popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.BuyTrinket, this);

            popup.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteWood);
            // The cost is shown negated; a cost of 10 displays "-10".
            popup.Front.SetContent(PopupFront.PopupContentType.Text1, (-cost).ToString());
            popup.Front.SetContent(PopupFront.PopupContentType.Image2, prefabTrinket.SpriteBorder);
            popup.Front.SetContent(PopupFront.PopupContentType.Text2, "BUY");
        }
        else
        {
            // An empty drop list leaves the shop inert; the replacement is deferred to Show.
            canBeActivated = false; // remove the popup and the ability to activate shop
            SetPopupActive(false);
            depleted = true;
            if (light != null)
                light.enabled = false;

            replace = true;
            return;
        }
    }

    #endregion Setup

    #region Player Interactions

    internal override void PlayerActivate(Player player)
    {
        // Same condition as CanActivateTile; canBeActivated is cleared at once, so only one
        // purchase can happen.
        if (player.ResourceWood >= cost && canBeActivated == true)
        {
            canBeActivated = false;
            player.AddResourceWood(-cost, false);

            TrinketMeta newTrinket = Instantiate(prefabTrinket).GetComponent<TrinketMeta>();
            
            // The trinket is handed over along with the GamePackage transform.
            player.TakeTrinket(newTrinket, gameSetupManager.GamePackage.transform);

            SetPopupActive(false);
            depleted = true;
            if (light != null)
                light.enabled = false;

            canvasManager.CreateTrinketFeedback(gameObject, newTrinket.Name, newTrinket.SpriteBorder);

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
        if (player.ResourceWood >= cost && canBeActivated == true)
        {
            return true;
        }
        return false;
    }

    internal override void Show()
    {
        base.Show();
        // The swap to a crystal shop happens on Show, not during Setup.
        if(replace)
        {
            Debug.Log("I replaced");
            ReplaceTile(BlueprintManager.TileType.CrystalShop, false);
        }
    }
    #endregion Game Events
}
