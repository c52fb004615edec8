/*
 * Runs a boss crystal that a pickaxe of at least a set tier breaks one charge at a time, and each
 * hit wears the pickaxe. On its first tile update it spawns a stone enemy set to defend this
 * ground. When the charges run out it raises Destroyed_Event and turns its popup off.
 */
using UnityEngine;
using UnityEngine.Events;

public class TileBossCrystal : TileResource
{
    [System.Serializable] public class DestroyedEvent : UnityEvent<TileBossCrystal> {}
    
	[SerializeField] private Pickaxe.PickaxeTier minimumTierRequired;
	
	private CanvasManager canvasManager;
	private bool lateSetupComplete = false;
	
	public DestroyedEvent Destroyed_Event;


    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
		base.Setup(gameSetupManager, position, tileType);
		
		canvasManager = gameSetupManager.CanvasManager;
		
		// A new event is built here and replaces any listeners set earlier, so subscribers must
		// attach after Setup.
		Destroyed_Event = new DestroyedEvent();
		
		popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleMessage, this);
		popup.Front.SetContent(PopupFront.PopupContentType.Text1, "BREAK");
    }
    
	
	protected override void UpdateTile()
	{
		// The flag limits the defender spawn to the first UpdateTile call.
		if (lateSetupComplete == false)
		{
			lateSetupComplete = true;
			
			EnemyResource enemy = gameSetupManager.EnemyManager.SpawnEnemy(GroundPosition, EnemyManager.EnemyType.ResourceStone, true).GetComponent<EnemyResource>();
			enemy.SetupGroundToDefend(ground);
			enemy.FadeInSpecial = true;
		}
		
		base.UpdateTile();
	}
	

    internal override void PlayerActivate(Player player)
    {
		if (charges > 0)
        {
        	// A tier of None means no requirement. Otherwise a missing pickaxe or a lower tier
        	// fails the hit before any charge is spent or the pickaxe is damaged.
        	if (minimumTierRequired > Pickaxe.PickaxeTier.None &&(player.Pickaxe == null || player.Pickaxe.Tier < minimumTierRequired))
			{
				FailGather();
				return;
			}
        	
	        charges--;
			player.DamagePickaxe();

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
    
	
	private void FailGather()
	{
		canvasManager.CreatePlayerFeedback(gameObject, "Better pickaxe required!");
    }
}
