/*
 * Runs a station that repairs one item type in exchange for resources. It keeps two popups: a
 * trade popup with the current cost for a repairable item, and a message popup that says why no
 * repair is possible. SetShownPopup picks between them when the player enters, activates or leaves
 * combat. UpdateCost refreshes the shared cost object that both the trade popup and the activation
 * checks read.
 */
using UnityEngine;

public class TileRepairStation : Tile
{
    
	[SerializeField]
	private ItemType itemRepairType;
	private Cost cost;
	private Popup popupNormal;
	private Popup popupInactive;
	private CanvasManager canvasManager;


    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);
        
        cost = new Cost();
		popupInactive = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleMessageTwoTexts, this );
		canvasManager = gameSetupManager.CanvasManager; 
		popupNormal = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleTradeCost, this);
		if (itemRepairType == ItemType.Weapon)
		{
			popupNormal.Front.SetContent(PopupFront.PopupContentType.Text1, "REPAIR WEAPON");
			popupNormal.SetFrameWidth(1.4f);
			popupNormal.Front.SetFontWidth(PopupFront.PopupContentType.Text1, 1.2f);
			
			// On the inactive popup Text2 names the action, and Text1 is filled later in
			// SetShownPopup with the reason.
			popupInactive.Front.SetContent(PopupFront.PopupContentType.Text2, "REPAIR WEAPON");
		}
		else if (itemRepairType == ItemType.Shield)
		{
			popupNormal.Front.SetContent(PopupFront.PopupContentType.Text1, "REPAIR SHIELD");
			popupInactive.Front.SetContent(PopupFront.PopupContentType.Text2, "REPAIR SHIELD");
		}
    }

	

    private bool SetShownPopup(Entity entity)
    {
        bool canInteract = true;

        if (entity is Player)
		{
			Player player = entity as Player;
			// There are three outcomes. A repairable item selects the trade popup, an item that
			// cannot be repaired shows FULL HEALTH, and no item shows NO ITEM. Only the first
			// allows interaction, and a non-player entity leaves popup unchanged and returns true.
			if (player.Item(itemRepairType) != null)
			{
				if (player.Item(itemRepairType).CanRepair())
				{
					popup = popupNormal;
				}
				else
				{
					popup = popupInactive;
					popup.Front.SetContent(PopupFront.PopupContentType.Text1, "FULL HEALTH");
					canInteract = false;
				}
			}
			else
			{
				popup = popupInactive;
				popup.Front.SetContent(PopupFront.PopupContentType.Text1, "NO ITEM");
				canInteract = false;
			}
		}

		return canInteract;
    }


    internal override void EntityEnter(Entity entity)
    {
	    bool canInteract = SetShownPopup(entity);
        base.EntityEnter(entity);
        
        // The cost is refreshed only for a player who has visited and can interact; otherwise it
        // keeps its last values.
        if (VisitedByPlayer && entity is Player && canInteract)
		{
			Player player = entity as Player;
			UpdateCost(player);
		}
    }
    private void UpdateCost(Player player)
    {
        Item item = player.Item(itemRepairType);
        if (item == null)
        {
        	return;
        }
	    
	    item.GetMissingHealth();
		Cost repairCost = item.GetRepairCost();
		
		// Each resource costs half the item's repair cost, rounded up, so a repair cost of 5 wood
		// becomes 3 wood and 0 stays 0.
		float repairCostPercentage = 0.5f;
		
		cost.Wood = Mathf.CeilToInt(repairCost.Wood * repairCostPercentage);
		cost.Stone = Mathf.CeilToInt(repairCost.Stone * repairCostPercentage);
		cost.Copper = Mathf.CeilToInt(repairCost.Copper * repairCostPercentage);
		cost.Tin = Mathf.CeilToInt(repairCost.Tin * repairCostPercentage);
		cost.Bronze = Mathf.CeilToInt(repairCost.Bronze * repairCostPercentage);
		cost.Coal = Mathf.CeilToInt(repairCost.Coal * repairCostPercentage);
		cost.Leather = Mathf.CeilToInt(repairCost.Leather * repairCostPercentage);
		cost.Iron = Mathf.CeilToInt(repairCost.Iron * repairCostPercentage);
		cost.Steel = Mathf.CeilToInt(repairCost.Steel * repairCostPercentage);

		// The cost is pushed only to whichever popup is current, so the message popup can receive
		// it too.
		if (popup != null)
		{
			popup.SetCost(cost);
		}
    }


    internal override void PlayerActivate(Player player)
	{
		base.PlayerActivate(player);
		
		// The base activation runs first. The repair then needs a repairable item and enough
		// resources for the cost from the last UpdateCost.
		if (player.CanRepairItem(itemRepairType) && cost.PlayerCanAfford(player))
		{
			cost.HandlePayment(player);
			player.RepairItem(itemRepairType);
			// The cost is recomputed from the repaired item, so the popup and later checks use its
			// new values.
			UpdateCost(player);
			
			if (itemRepairType == ItemType.Shield)
			{
				canvasManager.CreatePlayerFeedback(gameObject, "Shield repaired!");
			}
			else if (itemRepairType == ItemType.Weapon)
			{
				canvasManager.CreatePlayerFeedback(gameObject, "Weapon repaired!");
			}
		}
		
		// Once nothing is left to repair the popup is hidden, whether or not a repair just
		// happened.
		if (player.CanRepairItem(itemRepairType) == false)
		{
			SetPopupActive(false);
		}

		SetShownPopup(player);
	}
    
    protected override bool CanActivatePopup(Player player)
    {
    	return true;
    }

    internal override void SetCombat( bool combat, Player player )
    {
    	// On leaving combat the popup choice and the cost are rebuilt from the item's current
    	// state.
    	if (combat == false)
    	{
    		SetShownPopup(player);
    		UpdateCost(player);
    	}
    	
        base.SetCombat(combat, player);
    }
    
    internal override bool CanActivateTile(Player player)
    {
        // Both must hold, and cost holds the values computed at the last UpdateCost.
        return cost.PlayerCanAfford(player) && player.CanRepairItem(itemRepairType);
    }
}
