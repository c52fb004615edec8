/*
 * An escape attempt with one-in-four odds per block of attempts, where each failure costs a tenth
 * of the player's resources. Escape success comes from a per-combat draw pool of one success and
 * three failures, as with the simpler escape. On failure, the number of units to lose is rounded
 * up from 10% of the total count. Those units are spread at random over the resource types listed
 * in Setup, and the whole charge is then paid through a Cost object in one step.
 */
using UnityEngine;
using System.Collections.Generic;
using static Enums;

public class Skill_EscapeC : Skill_Base
{
    private RandomDistribution randomDistribution;
    private CanvasManager canvasManager;
    private CombatManager combatManager;

    private List<Resource> resourceList;

    internal override void Setup(GameSetupManager creator) {
        base.Setup(creator);
        canvasManager = creator.CanvasManager;
        combatManager = creator.CombatManager;
        player = creator.Player;
        // These are the only types a failed escape can take from.
        resourceList = new List<Resource>() {
            Resource.Bronze, Resource.Coal, Resource.Copper, Resource.Iron,
            Resource.Key, Resource.Leather,
            Resource.Steel, Resource.Stone, Resource.Tin, Resource.Wood };
    }

    internal override void SetupCombatStart() {
        base.SetupCombatStart();

        randomDistribution = new RandomDistribution();
        // Rebuilt each combat, so in every block of four attempts exactly one escapes.
        randomDistribution.Fill(new int[] { 1, 0, 0, 0 });
    }

    internal override void Activate(ref bool isPlayerAttacking, ref bool isCombatContinuing, ref bool playerTakesDamage, ref bool playerDealsNormalDamage, ref bool isEnemyAttacking)
    {
        base.Activate(ref isPlayerAttacking, ref isCombatContinuing, ref playerTakesDamage, ref playerDealsNormalDamage, ref isEnemyAttacking);

        isPlayerAttacking = false;

        if (randomDistribution.Next() == 1)
        {
            canvasManager.CreatePlayerFeedback(combatManager.GroundCombat.gameObject, new Vector3(0, 1, 0), "Escaped!");
            combatManager.BreakCombat();
            isCombatContinuing = false;
        }
        else
        {
            AudioManager.PlayAudio(SoundType.Game_CombatFleeFailed);

            float percentageDropped = 0.1f;
            int resourcesInInventory = player.GetTotalResourceCount();

            // Rounded up, so any non-empty inventory loses at least one unit: 25 resources gives
            // ceil(2.5) = 3, and 1 resource gives 1; 0 resources gives 0 and skips the loop.
            float resourcesDropped = Mathf.Ceil(resourcesInInventory * percentageDropped);

            Debug.Log($"Dropped: {resourcesDropped}/{resourcesInInventory}");

            Cost price = new Cost();
            List<Resource> resourcesToChooseFrom = new List<Resource>();
            resourcesToChooseFrom.AddRange(resourceList);

            // Each pass charges one unit. When a picked type cannot give any more, it is dropped
            // from the candidates and the pass is repeated by undoing the increment, so the loop
            // still charges the full count.
            for (int i = 0; i < resourcesDropped; i++)
            {
                Resource chosenResource = resourcesToChooseFrom[Random.Range(0, resourcesToChooseFrom.Count)];
                // A unit is charged only while the player's count exceeds what is already charged
                // for that type, so a type is never charged more than the player holds; with 2
                // stone, at most 2 can be charged.
                if (player.GetResourceCount(chosenResource) > 0 && player.GetResourceCount(chosenResource) - price.GetValue(chosenResource) > 0)
                {
                    price.SetValue(chosenResource, price.GetValue(chosenResource) + 1);
                }
                else
                {
                    resourcesToChooseFrom.Remove(chosenResource);
                    i--;
                    continue;
                }
            }

            // All picks are paid together here, so the player's counts stay unchanged while the
            // loop checks them against the growing charge.
            price.HandlePayment(player);

            canvasManager.CreatePlayerFeedback(combatManager.GroundCombat.gameObject, new Vector3(0, 1, 0), "Failed!");
            isCombatContinuing = true;
        }
    }
}
