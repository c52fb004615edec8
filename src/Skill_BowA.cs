/*
 * A bow shot that costs 2 wood and deals 3 damage straight to the enemy. It replaces the normal
 * attack for that turn: the enemy does not strike back, the player takes no damage, and combat
 * goes on. Without enough wood, only a combat text appears, and the caller's flags stay as they
 * were.
 */
using UnityEngine;

public class Skill_BowA : Skill_Base
{
    private CanvasManager canvasManager;
    private CombatManager combatManager;

    internal override void Setup(GameSetupManager creator) {
        base.Setup(creator);
        canvasManager = creator.CanvasManager;
        combatManager = creator.CombatManager;
        // The player reference is set here, so Setup must run before Activate.
        player = creator.Player;
    }

    internal override void SetupCombatStart() {
        base.SetupCombatStart();
    }

    internal override void Activate(ref bool isPlayerAttacking, ref bool isCombatContinuing, ref bool playerTakesDamage, ref bool playerDealsNormalDamage, ref bool isEnemyAttacking)
    {
        base.Activate(ref isPlayerAttacking, ref isCombatContinuing, ref playerTakesDamage, ref playerDealsNormalDamage, ref isEnemyAttacking);
        
        // Exactly 2 wood is enough; for example, 2 wood drops to 0 after the shot.
        if (player.ResourceWood >= 2)
        {
            isPlayerAttacking = true;
            isEnemyAttacking = false;
            playerTakesDamage = false;
            isCombatContinuing = true;
            playerDealsNormalDamage = false;

            AudioManager.PlayAudio(SoundType.Game_CombatFleeFailed);

            player.AddResourceWood(-2, false);
            // This fixed damage is applied directly, which is why playerDealsNormalDamage is
            // cleared above.
            combatManager.EnemyCombat.TakeDamage(3);
        }
        else
        {
            AudioManager.PlayAudio(SoundType.Game_CombatFleeFailed);

            // On this branch no flag is written, so the turn goes ahead on whatever the caller
            // passed in.
            canvasManager.CreateCombatText(combatManager.GroundCombat.gameObject, "Not enough wood!", Enums.Resource.None);
        }
    }
}
