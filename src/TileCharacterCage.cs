/*
 * Runs a cage tile that unlocks a character for good when the player pays keys. Setup builds a
 * trade popup that shows the key cost. A successful PlayerActivate spends the keys, records the
 * unlock in meta progress, marks the tile depleted and hides the popup. It also reports a Steam
 * achievement when Steam is in use and initialized.
 */
using UnityEngine;

public class TileCharacterCage : Tile
{
	[SerializeField] private CharacterMeta characterToUnlock;
	[SerializeField] private int costKeys;
	[SerializeField] private string steam_achievement_characterUnlock;


    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
	{
	    base.Setup(gameSetupManager, position, tileType);
	    

		popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleTrade, this);
		popup.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteKey);
		// The cost is shown negated, so a costKeys of 3 reads as -3.
		popup.Front.SetContent(PopupFront.PopupContentType.Text1, (-costKeys).ToString());
		popup.Front.SetContent(PopupFront.PopupContentType.Text2, "RELEASE PRISONER");
		popup.Front.SetFontWidth(PopupFront.PopupContentType.Text2, 1.5f);
		popup.SetFrameWidth(1.8f);
		popup.SetFrameHeight(1.2f);
	}


	internal override void PlayerActivate(Player player)
	{
		// depleted blocks a second unlock. With too few keys nothing happens at all, not even the
		// base activation.
		if (depleted == false && player.ResourceKey >= costKeys)
		{
			player.AddResourceKey(-costKeys, false);
			
			MetaManager.SetCharacterStatus(characterToUnlock.UniqueID, CharacterMeta.CharacterStatus.Unlocked);
			
			depleted = true;
			
			SetPopupActive(false);
			gameSetupManager.CanvasManager.CreateCollectFeedback(player.gameObject, "Freja Unlocked!", Enums.Resource.None);

			if (SteamController.UseSteam && SteamController.Instance.IsSteamInitialized)
			{
				SteamController.Instance.UnlockSteamAchievement(steam_achievement_characterUnlock);
			}

			base.PlayerActivate(player);
		}
	}
	
	protected override bool CanActivatePopup(Player player = null)
	{
		// The popup is offered until the unlock has happened, whatever the player's key count.
		return !depleted;
	}
}
