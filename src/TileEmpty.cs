/*
 * Floor tile that can carry a mushroom the player eats for health. The mushroom and its "EAT"
 * popup are attached later through SetupMushroom rather than in Setup, so until then the tile has
 * no popup. hasMushroom is set only alongside that popup, which lets DestroyMushroom and Show rely
 * on both existing.
 */
using UnityEngine;

public class TileEmpty : Tile
{
    private GameObject mushroom;
    private PopupManager popupManager;

    private bool hasMushroom;

    public bool HasMushroom { get { return hasMushroom; } }
    public GameObject Mushroom { get { return mushroom; } }

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);
    }

    internal void SetupMushroom(GameObject mushroom)
    {
        this.mushroom = mushroom;
        hasMushroom = true;
        this.mushroom.GetComponent<Mushroom>().Setup(isVisible, iconSortingOrder, transform);

        popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleMessage, this);
        popup.Front.SetContent(PopupFront.PopupContentType.Text1, "EAT");
    }

    internal override void PlayerActivate(Player player)
    {
        base.PlayerActivate(player);

        // Eating needs missing health: at full health the mushroom stays and nothing is used up,
        // though the base activation above has already run.
        if (hasMushroom && !player.IsFullHealth)
        {
            DestroyMushroom();
            // Heals by a fixed 5.
            player.AddResourceHealth(5);
            AudioManager.PlayAudio(SoundType.Game_TileMushroom2);
        }
    }

    internal void DestroyMushroom()
    {
        // Guarded so a repeat call after the mushroom is gone does nothing.
        if (hasMushroom)
        {
            hasMushroom = false;
            Destroy(mushroom);
            mushroom = null;
            popup.SetActive(false);
        }
    }

    internal override void Show()
    {
        base.Show();

        if (hasMushroom)
        {
            mushroom.GetComponent<Mushroom>().Show();
        }
    }

    protected override bool CanActivatePopup(Player player = null)
    {
        // Reads player.IsFullHealth, so a non-null player must be passed despite the null default.
        return !player.IsFullHealth && hasMushroom;
    }
}
