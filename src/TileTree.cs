/*
 * A wood resource tile. Each activation spends a charge and gives the player yield wood plus any
 * trinket bonus, and the tile deactivates at zero charges. Activate refills exactly one charge and
 * shows the popup again if the player has visited. An optional bird token is shown and destroyed
 * along with the tile.
 */
using UnityEngine;

public class TileTree : TileResource
{
    [SerializeField]
    GameObject prefabBird;
    [SerializeField]
    int yield;

    GameObject bird;

    #region Setup

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);
    }

    #endregion Setup

    #region Player Interactions

    internal override void PlayerActivate(Player player)
    {
        if(charges > 0)
        {
            charges--;
            // This local shadows the field; with yield 2 and a trinket bonus of 1, the player gets
            // 3 wood.
            int yield = this.yield + trinketManager.AddWood_Tree();
            player.AddResourceWood(yield, true);
            
            if(charges <= 0)
            {
                // Running out of charges also hides the popup, through the Deactivate override.
                Deactivate();
            }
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
        
        // Sets the charges to one whatever the tile held before, so it regrows one harvest at a
        // time.
        charges = 1;
        // The popup reappears only on a tile the player has already visited.
        if (VisitedByPlayer)
            SetPopupActive(true);
    }

    protected override bool CanActivatePopup(Player player)
    {
        // The popup is offered only while a charge remains.
        return charges > 0;
    }

    internal override void Tick()
    {
        base.Tick();
    }

    #endregion Player Interactions

    #region Game Events

    internal override void SetupResourceEnemy()
    {
        base.SetupResourceEnemy();
        // The bird is unparented, so RemoveEnemyToken destroys it explicitly.
        bird = Instantiate(prefabBird, transform.position, Quaternion.identity);
        bird.GetComponent<Bird>().Setup(this);
    }

    protected override void RemoveEnemyToken()
    {
        Destroy(bird);
        bird = null;
    }

    internal override void Show()
    {
        base.Show();
        if(bird != null)
            bird.GetComponent<Bird>().Show();
    }

    #endregion Game Events
}
