/*
 * A feint that still lets the player attack and tries to strip one of the enemy's shields. Bosses
 * are immune and get their own message. Against other enemies, the combat manager's shield removal
 * reports success or failure, and that result picks which feedback text appears. The sound plays
 * in every case.
 */
using UnityEngine;

public class Skill_ResistanceA : Skill_Base
{
    /// <summary>
    /// These three messages are serialized, so Inspector values replace these defaults on placed
    /// components.
    /// </summary>
    [SerializeField] private string successText = "Feinted enemy!";
    [SerializeField] private string failText = "Completely feinted already!";
    [SerializeField] private string failBossText = "Can't feint enemy!";

    private CanvasManager canvasManager;
    private CombatManager combatManager;

    internal override void Setup(GameSetupManager creator) {
        base.Setup(creator);
        canvasManager = creator.CanvasManager;
        combatManager = creator.CombatManager;
        player = creator.Player;
    }

    internal override void Activate(ref bool isPlayerAttacking, ref bool isCombatContinuing, ref bool playerTakesDamage, ref bool playerDealsNormalDamage, ref bool isEnemyAttacking)
    {
        base.Activate(ref isPlayerAttacking, ref isCombatContinuing, ref playerTakesDamage, ref playerDealsNormalDamage, ref isEnemyAttacking);
        
        // Set before the boss check, so the player attacks even when the feint is refused.
        isPlayerAttacking = true;

        AudioManager.PlayAudio(SoundType.Game_CombatFleeFailed);

        if (combatManager.EnemyCombat.IsBoss)
        {
            canvasManager.CreatePlayerFeedback(combatManager.GroundCombat.gameObject, failBossText);
        }
        else
        {
            string feedback;
            // A false result means no shield was left to remove, which the failure text reports.
            if (combatManager.RemoveLastShieldRandom())
            {
                feedback = successText;
            }
            else
            {
                feedback = failText;
            }

            canvasManager.CreatePlayerFeedback(combatManager.GroundCombat.gameObject, feedback);
        }
    }
}
