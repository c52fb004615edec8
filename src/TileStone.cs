/*
 * A mineable resource tile. Each activation spends one charge and rolls loot from one of four
 * reward tables, chosen by the player's pickaxe tier. When minimumTierRequired is above zero,
 * players without a good enough pickaxe get feedback instead. Setup copies the serialized arrays
 * into lists for the loot manager. Metal drops wear the pickaxe, the last charge deactivates the
 * tile and hides its popup, and an optional bird token is shown and destroyed along with the tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileStone : TileResource
{
    [SerializeField]
    GameObject prefabBird;
    [SerializeField]
    private Pickaxe.PickaxeTier minimumTierRequired;

    /// <summary>
    /// Reward tables for pickaxe tiers 0 to 3, picked in PlayerActivate.
    /// </summary>
    [ArrayElementTitle("LootType")]
    [SerializeField]
    LootManager.LootReward[] lootTier0;
    [ArrayElementTitle("LootType")]
    [SerializeField]
    LootManager.LootReward[] lootTier1;
    [ArrayElementTitle("LootType")]
    [SerializeField]
    LootManager.LootReward[] lootTier2;
    [ArrayElementTitle("LootType")]
    [SerializeField]
    LootManager.LootReward[] lootTier3;


    /// <summary>
    /// List copies built in Setup from the serialized arrays; AddRange throws if an array is null.
    /// </summary>
    protected List<LootManager.LootReward> lootListTier0;
    protected List<LootManager.LootReward> lootListTier1;
    protected List<LootManager.LootReward> lootListTier2;
    protected List<LootManager.LootReward> lootListTier3;

    GameObject bird;
    private LootManager lootManager;
    private CanvasManager canvasManager;

    #region Setup

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);
        lootManager = gameSetupManager.LootManager;
        canvasManager = gameSetupManager.CanvasManager;

        lootListTier0 = new List<LootManager.LootReward>();
        lootListTier0.AddRange(lootTier0);

        lootListTier1 = new List<LootManager.LootReward>();
        lootListTier1.AddRange(lootTier1);

        lootListTier2 = new List<LootManager.LootReward>();
        lootListTier2.AddRange(lootTier2);

        lootListTier3 = new List<LootManager.LootReward>();
        lootListTier3.AddRange(lootTier3);
    }

    #endregion Setup

    #region Player Interactions

    private void FailGather()
    {
        canvasManager.CreatePlayerFeedback(gameObject, "Better pickaxe required!");
    }

    internal override void PlayerActivate(Player player)
    {
        // With no charges left nothing is mined, but base.PlayerActivate still runs.
        if (charges > 0)
        {
            // check if player has the tools to reem the iron
            if (minimumTierRequired > 0)
            {
                // if this resource requires a pickaxe, run this
                if (player.Pickaxe == null || player.Pickaxe.Tier < minimumTierRequired)
                {
                    // if player does not have the required tool, fail gathering
                    FailGather();
                    // Returns before a charge is spent and before base.PlayerActivate runs.
                    return;
                }
            }

            // The charge is spent before the roll, so a None result still uses it up.
            charges--;

            // Any tier outside 0 to 3 matches no branch, so loot stays None and the charge is lost
            // without a reward.
            int tier = (int)player.GetPlayerPickaxeTier();
            Enums.Loot loot = Enums.Loot.None;
            // cases :  will have to add for each pickaxe tier added
            if (tier == 0)
                loot = lootManager.GiveRandomLoot(lootListTier0);
            else if (tier == 1)
                loot = lootManager.GiveRandomLoot(lootListTier1);
            else if (tier == 2)
                loot = lootManager.GiveRandomLoot(lootListTier2);
            else if (tier == 3)
                loot = lootManager.GiveRandomLoot(lootListTier3);

            // Only copper, iron and tin drops wear the pickaxe; every other result, including
            // None, leaves it intact.
            if(loot == Enums.Loot.Copper ||
                loot == Enums.Loot.Iron ||
                loot == Enums.Loot.Tin)
            {
                player.DamagePickaxe();
            }

            if (charges <= 0)
            {
                Deactivate();
            }
        }
        base.PlayerActivate(player);
    }

    /// <summary>
    /// Also hides the popup so the spent tile stops offering activation.
    /// </summary>
    protected override void Deactivate()
    {
        base.Deactivate();
        SetPopupActive(false);
    }

    /// <summary>
    /// The popup is offered only while charges remain.
    /// </summary>
    protected override bool CanActivatePopup(Player player)
    {
        return charges > 0;
    }

    #endregion Player Interactions

    #region Game Events

    internal override void SetupResourceEnemy()
    {
        base.SetupResourceEnemy();
        // The bird is created at the tile's position without a parent, so RemoveEnemyToken has to
        // destroy it explicitly.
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
        // The bird is shown only if it has not been removed.
        if (bird != null)
            bird.GetComponent<Bird>().Show();
    }

    #endregion Game Events
}
