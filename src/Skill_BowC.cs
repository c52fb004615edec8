/*
 * The strongest bow shot in this set, costing 2 wood and 2 copper for 9 direct damage to the
 * enemy. On success the turn becomes this shot only, with no enemy attack, no damage to the player
 * and combat continuing. Otherwise nothing is spent, a combat text appears, and the caller's flags
 * stand.
 */
using UnityEngine;

public class Skill_BowC : Skill_Base
{
    private CanvasManager canvasManager;
    private CombatManager combatManager;

    internal override void Setup(GameSetupManager creator)
    {
        base.Setup(creator);
        canvasManager = creator.CanvasManager;
        combatManager = creator.CombatManager;
        player = creator.Player;
    }

    internal override void SetupCombatStart()
    {
        base.SetupCombatStart();
    }

    internal override void Activate(ref bool isPlayerAttacking, 
        ref bool isCombatContinuing, 
        ref bool playerTakesDamage,
        ref bool playerDealsNormalDamage,
        ref bool isEnemyAttacking)
    {
        base.Activate(ref isPlayerAttacking, ref isCombatContinuing, ref playerTakesDamage, ref playerDealsNormalDamage, ref isEnemyAttacking);

        // The check needs both amounts at 2 or more; 3 wood with 1 copper takes the else branch.
        if (player.ResourceWood >= 2 && player.ResourceCopper >= 2)
        {
            isPlayerAttacking = true;
            playerTakesDamage = false;
            isCombatContinuing = true;
            playerDealsNormalDamage = false;
            isEnemyAttacking = false;

            AudioManager.PlayAudio(SoundType.Game_CombatFleeFailed);

            player.AddResourceWood(-2, false);
            player.AddResourceCopper(-2, false);
            // The direct damage replaces the normal hit, so playerDealsNormalDamage was cleared
            // above.
            combatManager.EnemyCombat.TakeDamage(9);
        }
        else
        {
            AudioManager.PlayAudio(SoundType.Game_CombatFleeFailed);
            
            // The flags are left as passed, and neither resource is touched.
            canvasManager.CreateCombatText(combatManager.GroundCombat.gameObject, "Not enough resources!", Enums.Resource.None);
        }
    }
}
