/*
 * A rage attack that keeps the player's normal attack and keeps combat going, and picks a random
 * direction from the player's equipped slots. Unlike the variant that feeds on a defeated enemy,
 * it gives no bonus resource.
 */
using UnityEngine;
using static Enums;

public class Skill_RageB : Skill_Base
{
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
    }

    internal override void Activate(ref bool isPlayerAttacking, ref bool isCombatContinuing, ref bool playerTakesDamage, ref bool playerDealsNormalDamage, ref bool isEnemyAttacking)
    {
        base.Activate(ref isPlayerAttacking, ref isCombatContinuing, ref playerTakesDamage, ref playerDealsNormalDamage, ref isEnemyAttacking);

        isPlayerAttacking = true;
        Enemy enemy = combatManager.EnemyCombat;

        // The pick requires at least one of body, weapon or shield to be equipped.
        Direction enemyLastDirection = GetRandomAttack();

        isCombatContinuing = true;
    }

    /// <summary>
    /// Body maps to Left, weapon to Up and shield to Right. Each filled slot is equally likely;
    /// with only body equipped the result is always Left.
    /// </summary>
    private Direction GetRandomAttack()
    {
        System.Collections.Generic.List<Direction> directions = new System.Collections.Generic.List<Direction>();
        if (player.HasItemBody)
        {
            directions.Add(Direction.Left);
        }
        if (player.HasItemWeapon)
        {
            directions.Add(Direction.Up);
        }
        if (player.HasItemShield)
        {
            directions.Add(Direction.Right);
        }

        return directions[Random.Range(0, directions.Count)];
    }
}
