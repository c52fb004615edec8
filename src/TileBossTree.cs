/*
 * Runs a boss tree that is chopped one charge per activation, with no tool needed. Its first tile
 * update spawns a hunter enemy. Using up the charges raises Destroyed_Event and shuts off the
 * popup.
 */
using UnityEngine;
using UnityEngine.Events;

public class TileBossTree : TileResource
{
    [System.Serializable] public class DestroyedEvent : UnityEvent<TileBossTree> {}
	
	private CanvasManager canvasManager;
	private bool lateSetupComplete = false;
	
	public DestroyedEvent Destroyed_Event;


    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
		base.Setup(gameSetupManager, position, tileType);
		
		canvasManager = gameSetupManager.CanvasManager;
		
		// The event is created in Setup and replaces any listeners set before, so subscribers must
		// attach after Setup runs.
		Destroyed_Event = new DestroyedEvent();
		
		popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleMessage, this);
		popup.Front.SetContent(PopupFront.PopupContentType.Text1, "CHOP");
    }
    
	
	protected override void UpdateTile()
	{
		if (lateSetupComplete == false)
		{
			// The flag limits the hunter spawn to the first UpdateTile call, however often the
			// tile updates later.
			lateSetupComplete = true;
			EnemyHunter enemy = gameSetupManager.EnemyManager.SpawnEnemy(GroundPosition, EnemyManager.EnemyType.Hunter, true).GetComponent<EnemyHunter>();
			enemy.FadeInSpecial = true;
		}
		
		base.UpdateTile();
	}
	

    internal override void PlayerActivate(Player player)
    {
        if (charges > 0)
        {
            charges--;

            if (charges <= 0)
            {
                Deactivate();
            }
        }
        
        base.PlayerActivate(player);
    }


    protected override void Deactivate()
    {
        base.Deactivate();
        
        Destroyed_Event.Invoke(this);
        canShowPopup = false;
        DisablePopup(true);
    }
}
