/*
 * Runs a tile that unlocks a character when the player hands over both a weapon and a shield.
 * Setup builds a two-icon trade popup with its count texts left blank. On success both items are
 * removed and the unlock is recorded. The tile is then marked depleted and replaced by an empty
 * tile, and a Steam achievement is reported when Steam is in use and initialized.
 */
using UnityEngine;

public class TileCharacter_Bjorn : Tile
{
	[SerializeField] private CharacterMeta characterToUnlock;
	[SerializeField] private string steam_achievement_characterUnlock;


    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
	{
	    base.Setup(gameSetupManager, position, tileType);
	    

		popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleTradeTwoIcons, this);
		popup.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteWeapon);
		// The blank texts leave both icons without any count beside them.
		popup.Front.SetContent(PopupFront.PopupContentType.Text1, "");
		popup.Front.SetContent(PopupFront.PopupContentType.Image2, gameSetupManager.PopupManager.SpriteShield);
		popup.Front.SetContent(PopupFront.PopupContentType.Text2, "");
		popup.Front.SetContent(PopupFront.PopupContentType.Text3, "HAND OVER");
		popup.Front.SetFontWidth(PopupFront.PopupContentType.Text3, 1.5f);
		popup.Front.SetFontHeight(PopupFront.PopupContentType.Text3, 0.25f);
		popup.SetFrameWidth(1.7f);
		popup.SetFrameHeight(1.2f);
		popup.Front.SetContentPosition(PopupFront.PopupContentType.Image1, new Vector2(-0.379f, 0.06f));
		popup.Front.SetContentPosition(PopupFront.PopupContentType.Image2, new Vector2(0.411f, 0.06f));
	}


	internal override void PlayerActivate(Player player)
	{
		// Both items must be held; if either is missing the call does nothing, including the base
		// activation.
		if (depleted == false && player.HasItemWeapon && player.HasItemShield)
		{
			player.RemoveItem(ItemType.Shield, false);
			player.RemoveItem(ItemType.Weapon, false);
			
			MetaManager.SetCharacterStatus(characterToUnlock.UniqueID, CharacterMeta.CharacterStatus.Unlocked);

			depleted = true;
			
			SetPopupActive(false);
			gameSetupManager.CanvasManager.CreateCollectFeedback(player.gameObject, "Bjorn Unlocked!", Enums.Resource.None);
			
			if (SteamController.UseSteam && SteamController.Instance.IsSteamInitialized)
			{
				SteamController.Instance.UnlockSteamAchievement(steam_achievement_characterUnlock);
			}

			// The tile is swapped for an empty one before the base activation runs on this
			// instance.
			ReplaceTile(BlueprintManager.TileType.Empty, false);
			base.PlayerActivate(player);
		}
	}
	
	
	protected override bool CanActivatePopup(Player player = null)
	{
		// Each popup check also moves the action text to a fixed spot, then allows the popup until
		// the tile is depleted.
		popup.Front.SetContentPosition(PopupFront.PopupContentType.Text3, new Vector2(0f, 0.477f));
		return !depleted;
	}
}
