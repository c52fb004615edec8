/*
 * An escape that always succeeds if the player has a shield or weapon, at the cost of losing one
 * of them. One equipped slot out of shield and weapon is picked at random and removed, then combat
 * is broken off with the escape sound. With neither equipped, the escape is refused with feedback
 * and combat continues. Body armour is never taken, and in both branches the player does not
 * attack this turn.
 */
using UnityEngine;

using static Enums;

public class Skill_EscapeB : Skill_Base
{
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

        //Generate list of shields and weapons in inventory
        System.Collections.Generic.List<Item> items = new System.Collections.Generic.List<Item>();

        //Get one of each item occupying inventory slots
        if (player.HasItemShield)
        {
            // Only shield and weapon slots are candidates; body armour is left out.
            items.Add(player.Item(ItemType.Shield));
        }
        if (player.HasItemWeapon)
        {
            items.Add(player.Item(ItemType.Weapon));
        }

        //Do things if items are occupying slots
        if (items.Count > 0)
        {
            // With both equipped, each is taken with a one-in-two chance; with one equipped, that
            // one is always taken.
            Item chosenItem = items[Random.Range(0, items.Count)];
            player.RemoveItem(chosenItem.Type, true);

            isPlayerAttacking = false;

            canvasManager.CreatePlayerFeedback(combatManager.GroundCombat.gameObject, new Vector3(0, 1, 0), "Escaped!");

            // The combat manager is told to break off the fight before isCombatContinuing is
            // cleared for the caller.
            combatManager.BreakCombat();
            isCombatContinuing = false;
            AudioManager.PlayAudio(SoundType.Game_CombatFlee);
        }
        else
        {
            // playerTakesDamage is left as passed in, so a refused escape does not protect the
            // player from the enemy's attack.
            canvasManager.CreatePlayerFeedback(combatManager.GroundCombat.gameObject, new Vector3(0, 1, 0), "Requires weapon or shield!");
            AudioManager.PlayAudio(SoundType.Game_CombatFleeFailed);

            isPlayerAttacking = false;
            isCombatContinuing = true;
        }
    }
}
