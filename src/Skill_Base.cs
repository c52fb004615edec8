/*
 * Base component for combat skills. It exposes menu and combat text, an icon and a
 * resource-display flag set in the Inspector, and three virtual hooks: Setup once with the
 * GameSetupManager, SetupCombatStart at the start of each combat, and Activate when the skill is
 * used. Activate reports its outcome by writing the five ref flags back to the caller. The base
 * hooks do nothing, so every skill keeps the caller's values for any flag it does not set.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_Base : MonoBehaviour
{
    [SerializeField] private string menuSkillName;
    [SerializeField] private string menuSkillDescription;
    [SerializeField] private string menuSkillDescriptionSecondary;
    [SerializeField] private Sprite iconSprite;
    [SerializeField] private string combatName;
    [SerializeField] private string combatDescription;
    [SerializeField] private bool overrideShowResourcesInCombat;

    /// <summary>
    /// Stays null until a subclass assigns it, which each shown subclass does in Setup; the methods
    /// below need it set first.
    /// </summary>
    protected Player player;
    
    public string MenuSkillName { get { return menuSkillName; } }
    public string MenuSkillDescription { get { return menuSkillDescription; } }
    public string MenuSkillDescriptionSecondary { get { return menuSkillDescriptionSecondary; } }
    public Sprite IconSprite { get { return iconSprite; } }
    public string CombatName { get { return combatName; } }
    public string CombatDescription { get { return combatDescription; } }
    public bool OverrideShowResourcesInCombat { get { return overrideShowResourcesInCombat; } }

    internal virtual void Setup(GameSetupManager creator)
    { }

    internal virtual void SetupCombatStart()
    { }

    internal virtual void Activate(ref bool isPlayerAttacking, 
                                    ref bool isCombatContinuing, 
                                    ref bool playerTakesDamage,
                                    ref bool playerDealsNormalDamage,
                                    ref bool isEnemyAttacking)
    { }

    /// <summary>
    /// Picks one equipped item slot at random, lowers that slot's health by one, and returns
    /// whether any slot was eligible.
    /// </summary>
    protected bool TakeOneRandomItemDamage()
    {
        //Generate list of items in inventory
        List<Item> items = new List<Item>();

        //Get one of each item occupying inventory slots
        if (player.HasItemBody && !player.HasTempArmor)
        {
            // Body armour can be picked only while no temporary armour is worn.
            items.Add(player.Item(ItemType.Body));
        }
        if (player.HasItemShield)
        {
            items.Add(player.Item(ItemType.Shield));
        }
        if (player.HasItemWeapon)
        {
            items.Add(player.Item(ItemType.Weapon));
        }

        //Do things if items are occupying slots
        if (items.Count > 0)
        {
            // Each collected slot is equally likely; with body and weapon equipped and no
            // temporary armour, each has a one-in-two chance.
            Item chosenItem = items[Random.Range(0, items.Count)];
            if (chosenItem.Type == ItemType.Body)
            {
                player.HealthBody -= 1;
            }
            else if (chosenItem.Type == ItemType.Shield)
            {
                player.HealthShield -= 1;

            }
            else if (chosenItem.Type == ItemType.Weapon)
            {
                player.HealthWeapon -= 1;
            }

            // True means exactly one point of item damage was applied.
            return true;
        }

        // No eligible slot means no damage, and the method reports false.
        return false;
    }
}
