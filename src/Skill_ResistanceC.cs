/*
 * A feint that still lets the player attack and, against any non-boss enemy, asks the combat
 * manager to disable a random shield type. Unlike the other feints, it has no failure message: the
 * call's outcome is not checked, so non-boss use always shows the success text.
 */
using UnityEngine;

public class Skill_ResistanceC : Skill_Base
{
    /// <summary>
    /// Serialized texts; Inspector values take precedence over these defaults.
    /// </summary>
    [SerializeField] private string successText = "Feinted enemy!";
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

        isPlayerAttacking = true;

        AudioManager.PlayAudio(SoundType.Game_CombatFleeFailed);

        if (combatManager.EnemyCombat.IsBoss)
        {
            canvasManager.CreatePlayerFeedback(combatManager.GroundCombat.gameObject, failBossText);
        }
        else
        {
            // No result is read from this call, so the feedback below is fixed.
            combatManager.DisableRandomShieldType();

            string feedback = successText;
            
            canvasManager.CreatePlayerFeedback(combatManager.GroundCombat.gameObject, feedback);
        }
    }
}
