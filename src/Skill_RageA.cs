/*
 * A rage attack that keeps the player's normal attack and keeps combat going. It also picks a
 * random direction from the equipped slots. If the enemy's health is already at or below zero when
 * the skill is used, it shows a combat text and gives the player one body resource.
 */
using UnityEngine;
using static Enums;

public class Skill_RageA : Skill_Base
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
    
        Direction enemyLastDirection = GetRandomAttack();
        
        // The health check runs before any attack this skill makes, so it reacts to the enemy's
        // state as it stands on entry.
        if (combatManager.EnemyCombat.Health <= 0)
        {
            canvasManager.CreateCombatText(combatManager.GroundCombat.gameObject, "NOMNOMNOM", Enums.Resource.None);
            player.AddResourceBody(1);
        }

        isCombatContinuing = true;
    }

    /// <summary>
    /// Maps body to Left, weapon to Up and shield to Right, and returns one of the filled slots
    /// with equal chance. With weapon and shield equipped, Up and Right each have a one-in-two
    /// chance. At least one slot must be filled, because an empty list cannot be indexed.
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
