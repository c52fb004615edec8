/*
 * An escape attempt whose success comes from a per-combat draw pool of one success and three
 * failures. The attempt never attacks. On success, combat is broken off and the player takes no
 * damage. On failure, combat continues and playerTakesDamage keeps the caller's value.
 */
using UnityEngine;

public class Skill_EscapeA : Skill_Base
{
    private RandomDistribution randomDistribution;
    private CanvasManager canvasManager;
    private CombatManager combatManager;
    
    internal override void Setup(GameSetupManager creator) {
        base.Setup(creator);
        canvasManager = creator.CanvasManager;
        combatManager = creator.CombatManager;
        player = creator.Player;
    }

    internal override void SetupCombatStart() {
        base.SetupCombatStart();

        // A fresh pool at each combat start means the odds never carry over between fights;
        // SetupCombatStart must run before Activate.
        randomDistribution = new RandomDistribution();
        // Drawing without replacement means, in each block of four attempts, exactly one succeeds;
        // after three failures the fourth try is certain to escape.
        randomDistribution.Fill(new int[] { 1, 0, 0, 0 });
    }

    internal override void Activate(ref bool isPlayerAttacking, ref bool isCombatContinuing, ref bool playerTakesDamage, ref bool playerDealsNormalDamage, ref bool isEnemyAttacking)
    {
        base.Activate(ref isPlayerAttacking, ref isCombatContinuing, ref playerTakesDamage, ref playerDealsNormalDamage, ref isEnemyAttacking);

        isPlayerAttacking = false; // Render attack action useless

        if (randomDistribution.Next() == 1)
        {
            canvasManager.CreatePlayerFeedback(combatManager.GroundCombat.gameObject, new Vector3(0, 1, 0), "Escaped!");
            combatManager.BreakCombat();
            // BreakCombat is called before the flag is cleared, so the combat manager ends the
            // fight on the same call.
            isCombatContinuing = false;
            playerTakesDamage = false;
        }
        else
        {
            AudioManager.PlayAudio(SoundType.Game_CombatFleeFailed);

            canvasManager.CreatePlayerFeedback(combatManager.GroundCombat.gameObject, new Vector3(0, 1, 0), "Failed!");
            // playerTakesDamage is not written here, so the enemy's hit still lands if the caller
            // allowed it.
            isCombatContinuing = true;
        }
    }
}
