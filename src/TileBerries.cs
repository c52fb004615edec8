/*
 * Runs a healing tile that spends one charge per activation to heal the player. Each berries
 * discovery event gives back one charge, up to the cap. Setup swaps any popup from the base setup
 * for this tile's own message popup. EntityEnter picks which popup to show from the player's
 * health before the base enter logic runs. Both activation checks need a charge left and a player
 * below full health.
 */
using DG.Tweening;
using UnityEngine;

public class TileBerries : TileResource
{
    [SerializeField] private int startCharges;
    
    private Player player;
    
    private Popup popupNormal;
    private Popup popupInactive;


    internal override void Setup(GameSetupManager gameManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameManager, position, tileType);

		// The tile starts with the serialized charge count, not with maxCharges.
		charges = startCharges;
		player = gameManager.Player;
        
        popupNormal = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleMessage, this);
        
        // Any popup made by the base setup is destroyed, so only the popups chosen in
        // SetShownPopup are used.
        if (popup != null)
        {
        	GameObject.Destroy(popup.gameObject);
        	popup = null;
        }
        
        if (tileType == BlueprintManager.TileType.Berries)
        {
	        popupNormal.Front.SetContent(PopupFront.PopupContentType.Text1, "EAT");
        }

        // Subscribes to a static event; the handler is removed in OnDestroy.
        DiscoveryManager.DiscoveryEvent_Berries += DiscoveryEvent;
    }


    private void OnDestroy()
    {
        DiscoveryManager.DiscoveryEvent_Berries -= DiscoveryEvent;
    }


    internal override void EntityEnter(Entity entity)
    {
	    // The popup is chosen before the base enter logic runs, so that logic sees the popup that
	    // fits the player's health.
	    SetShownPopup(entity);
        
        base.EntityEnter(entity);
    }


    private bool SetShownPopup(Entity entity)
    {
        bool canInteract = true;

        if (entity is Player)
		{
			if ((entity as Player).IsFullHealth == false)
			{
				popup = popupNormal;
			}
			else
			{
				popup = popupInactive;
				canInteract = false;
			}
		}

		return canInteract;
    }


    internal override void PlayerActivate(Player player)
    {
        if (charges > 0 && player.IsFullHealth == false)
        {
	        charges--;
			
			// The heal is a base of 5 plus the trinket bonus, so a bonus of 2 heals 7.
			int healthToAdd = 5 + trinketManager.AddHealth_Berries();
			
			player.AddResourceHealth(healthToAdd, false);
			
			if (charges <= 0)
			{
				Deactivate();
			}
        }
        
        // This is checked after healing, so a heal that fills the player hides the popup even when
        // charges remain.
        if (player.IsFullHealth == true)
        {
        	SetPopupActive(false);
        }
        
        base.PlayerActivate(player);
    }


    protected override void Deactivate()
    {
        base.Deactivate();
        SetPopupActive(false);
    }

    protected override void Activate()
    {
    	base.Activate();
        
        // Each event adds one charge and never goes past maxCharges; at 3 of 3 it only rechecks
        // the popup.
        if (charges < maxCharges)
        {
            charges++;
        }
        
        if (VisitedByPlayer && player.IsFullHealth == false)
        {
            SetPopupActive(true);
        }
    }

    protected override bool CanActivatePopup(Player player)
    {
        return charges > 0 && player.IsFullHealth == false;
    }
    
    internal void DiscoveryEvent()
    {
    	Activate();
    }

    internal override bool CanActivateTile(Player player)
    {
        return charges > 0 && player.IsFullHealth == false;
    }
}
