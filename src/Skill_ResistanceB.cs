/*
 * A feint that still lets the player attack and asks the combat manager to stop re-randomizing the
 * enemy's shields each turn. Bosses are immune. For other enemies, the manager's boolean result
 * chooses between the success text and the already-feinted text, and the same sound plays either
 * way.
 */
using UnityEngine;

public class Skill_ResistanceB : Skill_Base
{
    /// <summary>
    /// Serialized messages, so values set in the Inspector override these defaults.
    /// </summary>
    [SerializeField] private string successText = "Feinted enemy!";
    [SerializeField] private string failText = "Enemy feinted already!";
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

        // Assigned before the boss check, so a refused feint still leaves the player's attack in
        // place.
        isPlayerAttacking = true;
        
        AudioManager.PlayAudio(SoundType.Game_CombatFleeFailed);

        if (combatManager.EnemyCombat.IsBoss)
        {
            canvasManager.CreatePlayerFeedback(combatManager.GroundCombat.gameObject, failBossText);
        }
        else
        {
            string feedback;
            // False means this effect was already in force, so the text says the enemy is already
            // feinted.
            if (combatManager.DisableRandomizeShieldsEachTurn())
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
