/*
 * Runs a chest that opens into either an item or a repair reward, picked at setup with even odds.
 * A hidden chest stays invisible and unusable until all ground is discovered or UnHideChest is
 * called. When the discovery event fires, a hidden chest is revealed with a drop, squash, tilt and
 * fade-in animation. Opening first tries a one-time lockpick through the trinket manager and
 * otherwise spends one key. Either way, the chest is replaced by the chosen content tile.
 */
using DG.Tweening;
using UnityEngine;

public class TileChest : Tile
{
	[SerializeField] private bool isHidden;
    
	private bool canBeLockpicked = true;
	private BlueprintManager.TileType contentType;


    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);
        
		popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleTrade, this);
		popup.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteKey);
		popup.Front.SetContent(PopupFront.PopupContentType.Text1, (-1).ToString());
		popup.Front.SetContent(PopupFront.PopupContentType.Text2, "UNLOCK");
		
		// This is a static event subscription; OnDestroy removes it again.
		LevelManager.DiscoveredAllGroundEvent += DiscoveredAllGround;
		
		float spawnPercentageItem = 50f;
		// The roll runs from 0 to 100, so a result of 50 or less gives an item and anything above
		// gives a repair reward.
		if (Random.Range(0f, 100f) <= spawnPercentageItem)
		{
			contentType = BlueprintManager.TileType.Item;
		}
		else
		{
			contentType = BlueprintManager.TileType.Repair;
		}
    }


    private void OnDestroy()
    {
        LevelManager.DiscoveredAllGroundEvent -= DiscoveredAllGround;
    }


    private void DiscoveredAllGround()
    {
        if (isHidden == true)
        {
            SetSpriteEnabled(true);
            
            Sequence mySequence = DOTween.Sequence();
            
            // The sprite starts transparent and 2 units up, then fades to white over 0.4 seconds
            // while it falls back into place over 0.3 seconds.
            iconSprite.color = new Color(1f, 0f, 0f, 0f);
            Vector3 originalPosition = transform.localPosition; 
            transform.localPosition += new Vector3(0f, 2f ,0f);
            mySequence.Insert(0f, iconSprite.DOColor(Color.white, 0.4f));
            mySequence.Insert(0f, transform.DOLocalMove(originalPosition, 0.3f));
            mySequence.Insert(0.2f, transform.DOScale(new Vector3(1.5f, 0.75f, 0f), 0.15f));
            mySequence.Insert(0.35f, transform.DOScale(new Vector3(1f, 1f, 0f), 0.15f));
            mySequence.Insert(0f, transform.DORotate(new Vector3(0f, 0f, 10f), 0.15f));
            mySequence.Insert(0.15f, transform.DORotate(new Vector3(0f, 0f, 0f), 0.35f));
            
            AudioManager.PlayAudio(SoundType.Game_HiddenChestAppear);
        }
        
        // The flag is cleared even for a chest that was already visible, so later Show calls never
        // hide it.
        isHidden = false;
    }
    
    
	internal override void Show()
	{
	    base.Show();
	    
	    if (isHidden == true)
	    {
	    	SetSpriteEnabled(false);
	    }
	}
	
	
	internal void UnHideChest()
	{
		isHidden = false;
		SetSpriteEnabled(true);
	}


    protected override bool CanActivatePopup(Player player)
    {
        if (isHidden)
        {
        	return false;
        }
        return base.CanActivatePopup(player);
    }
    

    internal override void PlayerActivate(Player player)
	{
		// The base activation runs even for a hidden chest, before the hidden check returns.
		base.PlayerActivate(player);
		
		if (isHidden == true)
		{
			return;
		}
		
		if (canBeLockpicked == true)
		{
			// The lockpick chance is used up on the first attempt whether it works or not. A
			// failed roll falls through to paying a key in the same call.
			canBeLockpicked = false;
			if (trinketManager.Chest_LockpickResult() == true)
			{
				Activate();
				return;
			}
		}
		
		if (player.ResourceKey >= 1)
		{
			player.AddResourceKey(-1, true);
			Activate();
		}
	}

	
	private void Activate()
	{
		Tile contentTile = ReplaceTile(contentType, true);
		if (contentType == BlueprintManager.TileType.Repair)
		{
			// A repair reward is marked as a chest reward on the new tile's TileThing component.
			contentTile.GetComponent<TileThing>().SetAsChestReward();
		}
	}
	
	
	internal override bool CanActivateTile(Player player)
	{
	    if (isHidden) // don't do anything until it's visible
	    {
	    	return false;
	    }
	    
		// A pending lockpick makes the chest usable even when the player has no keys.
		if(canBeLockpicked == true && trinketManager.CanPlayer_Lockpick())
		{
			return true;
		}
		
		return player.ResourceKey >= 1;
	}
}
