/*
 * Runs full combat turns in a live scene and checks the arithmetic of health, wear, shields,
 * skills and trinkets. Hero and Gear prepare the scene before it wakes, Fight chains them with a
 * static enemy spawned on the player's tile and waits for combat to start, and Turn drives the
 * selection marker with simulated key taps. The trinket test instead calls the trinket manager's
 * rule methods directly, without combat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : GameTest
{
    /// <summary>Before the next scene wakes: area 1, and the character's skill and trinket when given.</summary>
    internal static void Hero(Type skill = null, Type trinket = null)
    {
        // Hooked onto BeforeAwake, so Hero must be called before Play or BuildScene for the
        // settings to apply to that scene.
        BeforeAwake += gsm =>
        {
            Blueprint.AreaNumber = 1;
            if (skill != null)
            {
                // Replaces the skill prefab on the debug character's CharacterMeta with a new
                // prefab built from the given Skill_Base type.
                Set(((GameObject)Get(gsm, "prefabDebugCharacter")).GetComponent<CharacterMeta>(), "prefabSkill", P(skill.Name, skill.Name).GetComponent<Skill_Base>());
            }
            if (trinket != null)
            {
                Set(gsm, "prefabDebugTrinket", P(trinket.Name, "TrinketMeta", trinket.Name));
            }
        };
    }

    /// <summary>An item prefab of a type with its health, damage, reduction step and block.</summary>
    internal static GameObject Gear(ItemType type, int health, int damage, int step = 0, int block = 0, string id = null)
    {
        // Without an id the uniqueID falls back to the type name, so two items of one type share
        // it unless ids are given.
        return P<Item>("type", type, "itemName", type + " item", "uniqueID", id ?? type.ToString(), "maxHealth", health, "maxDamage", damage, "reductionStep", step, "block", block).gameObject;
    }

    /// <summary>A level in area 1 with the player, holding the items, and one enemy on its ground, in combat after the first tick.</summary>
    static (GameSetupManager, Enemy) Fight(int enemyHealth, int enemyDamage, Type skill = null, Type trinket = null, int shields = 0, params (ItemType type, int health, int damage, int block)[] items)
    {
        // The minimum and maximum damage are both set to enemyDamage, so every enemy hit uses that
        // one base value.
        Enemy prefab = Foe(EnemyManager.EnemyType.Static, "EnemyStatic", "maxHealth", enemyHealth, "minDamage", enemyDamage, "maxDamage", enemyDamage, "ticksToMove", 1);
        if (shields > 0)
        {
            Set(prefab.gameObject.AddComponent<Defence_Basic>(), "shieldCount", shields);
        }
        Hero(skill, trinket);
        // Each tuple becomes an item prefab with reductionStep left at 0.
        GameSetupManager gsm = Play(Group, 2, null, items.Select(i => Gear(i.type, i.health, i.damage, block: i.block)).ToArray());
        // Spawned on the player's own position, so combat can start without the player moving.
        Enemy enemy = gsm.EnemyManager.SpawnEnemy(gsm.Player.Position, EnemyManager.EnemyType.Static).GetComponent<Enemy>();
        // Fails the test if combat has not begun within 20 ticks.
        Assert.True(Engine.RunUntil(() => gsm.Player.InCombat, 20));
        Run(0.6f);
        return (gsm, enemy);
    }

    /// <summary>Moves the combat marker to a slot (0 body, 1 weapon, 2 shield, 3 skill) and plays the turn.</summary>
    static void Turn(GameSetupManager gsm, int slot)
    {
        // The marker only moves down, so the requested slot must be reachable that way from where
        // the marker currently stands.
        while (gsm.CombatManager.GetComponent<CombatSelectionMarkerHandler>().MarkerIndex != slot)
        {
            Tap("Down");
        }
        Tap("Activate");
        // Waits up to 40 ticks for the turn to finish; the result is not asserted, so later checks
        // read whatever state the turn has reached.
        Engine.RunUntil(() => !(bool)Get(gsm.CombatManager, "playingCombatTurn"), 40);
    }

    [Fact]
    public void WeaponTurnsWearTheWeaponHurtBothSidesAndTheWinEndsCombat()
    {
        // The enemy has 7 health and hits for 3 + area 1; the weapon hits for 4 and blocks 1.
        (GameSetupManager gsm, Enemy enemy) = Fight(7, 3, items: (ItemType.Weapon, 6, 4, 1));
        Assert.Equal("7/7", GameObject.Find("EnemyHealthValue").GetComponent<TextMeshProUGUI>().text);
        // Without body armour the player fights in temporary armour, the "PUNCH" slot.
        Assert.True(gsm.Player.HasTempArmor);
        Assert.Equal("PUNCH", GameObject.Find("CombatMarkerText").GetComponent<TextMeshProUGUI>().text);
        // A shield bash without a shield is refused and plays no turn.
        Turn(gsm, 2);
        Assert.Equal(7, enemy.Health);
        Assert.Equal(10, gsm.Player.Health);
        Turn(gsm, 1);
        Assert.Equal(7 - 4, enemy.Health);
        Assert.Equal(6 - 1, gsm.Player.HealthWeapon);
        // The enemy hits for 3 + 1 = 4, the weapon's block of 1 lowers that to 3, so health falls
        // from 10 to 7.
        Assert.Equal(10 - (3 + 1 - 1), gsm.Player.Health);
        Assert.True(gsm.Player.InCombat);
        Turn(gsm, 1);
        // 3 health minus a 4-point hit stops at 0, and the dead enemy lands no return hit, so the
        // player stays at 7.
        Assert.Equal(0, enemy.Health);
        Assert.Equal(6 - 2, gsm.Player.HealthWeapon);
        Assert.Equal(10 - 3, gsm.Player.Health);
        Assert.False(gsm.Player.InCombat);
        // The temporary armour is not kept as a body item once combat ends.
        Assert.False(gsm.Player.HasItemBody);
        Assert.DoesNotContain(enemy, gsm.EnemyManager.Enemies);
    }

    [Fact]
    public void AHitThePlayerCannotSurviveEndsTheRunInCombat()
    {
        (GameSetupManager gsm, Enemy enemy) = Fight(7, 20, items: (ItemType.Weapon, 6, 4, 0));
        Turn(gsm, 1);
        // 20 + 1 damage against 10 health kills the player, while the player's own 4-point hit
        // still lands on the enemy.
        Assert.True(gsm.Player.IsDead());
        Assert.Equal(7 - 4, enemy.Health);
        Assert.True(GameManager.GameOver);
        Assert.True((bool)Get(gsm.CombatManager, "playerIsDead"));
        // Two seconds give the game-over canvas time to appear.
        Run(2f);
        Assert.True(GameObject.Find("CanvasGameOver").activeSelf);
    }

    [Fact]
    public void ShieldsSplitOverThreeTypesReduceTheirTypeAndBreakOneAHit()
    {
        // Four shields; the feint skill stops their re-roll each turn.
        (GameSetupManager gsm, Enemy enemy) = Fight(30, 0, typeof(Skill_ResistanceB), shields: 4, items: (ItemType.Weapon, 9, 5, 0));
        // Reads the enemy's three private shield counters, for body, weapon and shield, in that
        // order.
        int[] Counts() => new[] { "armorShieldCount", "weaponShieldCount", "shieldShieldCount" }.Select(f => (int)Get(gsm.CombatManager, f)).ToArray();
        int[] split = Counts();
        Assert.Equal(4, split.Sum());
        Turn(gsm, 1);
        // Each weapon shield takes one point off the 5-point hit, down to no less than zero; for
        // example, 2 weapon shields leave 5 - 2 = 3 damage.
        int health = 30 - Math.Max(5 - split[1], 0);
        Assert.Equal(health, enemy.Health);
        int[] rerolled = Counts();
        // The split can change after the turn, but the total drops by one only when a weapon
        // shield was hit.
        Assert.Equal(split[1] > 0 ? 3 : 4, rerolled.Sum());
        // Using the skill deals no damage, and the counts that follow show that the split stayed
        // the same.
        Turn(gsm, 3);
        Assert.Equal(health, enemy.Health);
        Assert.Equal(rerolled, Counts());
        Turn(gsm, 1);
        Assert.Equal(health - Math.Max(5 - rerolled[1], 0), enemy.Health);
        // Only the weapon count drops, and it does not go below zero.
        Assert.Equal(new[] { rerolled[0], Math.Max(rerolled[1] - 1, 0), rerolled[2] }, Counts());
        // Each remaining shield has one visible armour icon.
        Assert.Equal(Counts().Sum(), UnityEngine.Object.FindObjectsOfType<EnemyArmorIcon>().Count(i => i.Visible));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(3)]
    public void FeintBreaksOnlyShownShieldsAndTheFightGoesOn(int shields)
    {
        (GameSetupManager gsm, Enemy enemy) = Fight(30, 0, typeof(Skill_ResistanceA), shields: shields, items: (ItemType.Weapon, 9, 5, 0));
        int Count() => (int)Get(gsm.CombatManager, "enemyNumberOfShieldsCurrent");
        // The turn is played by hand instead of with Turn, so the shield count can be checked
        // while the turn is still running.
        while (gsm.CombatManager.GetComponent<CombatSelectionMarkerHandler>().MarkerIndex != 3)
        {
            Tap("Down");
        }
        Tap("Activate");
        Assert.True(Engine.RunUntil(() => Count() != shields, 20));
        // The feint removes exactly one shield, whether the enemy started with 1 or 3.
        Assert.Equal(shields - 1, Count());
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<TextPlayerFeedback>(), t => t.GetComponent<TextMeshProUGUI>().text == "Feinted enemy!");
        Assert.Equal(Count(), UnityEngine.Object.FindObjectsOfType<EnemyArmorIcon>().Count(i => i.Visible));
        // The turn must end before the next Turn call can work the marker.
        Assert.True(Engine.RunUntil(() => !(bool)Get(gsm.CombatManager, "playingCombatTurn"), 40));
        Turn(gsm, 1);
        Assert.True(enemy.Health < 30);
        Assert.True(gsm.Player.InCombat);
    }

    [Theory]
    [InlineData(typeof(Skill_BowA), null, 3, 2, 10 - 3, 10, true, true)]
    [InlineData(typeof(Skill_BowA), null, 3, 0, 10, 10 - 4, true, true)]
    [InlineData(typeof(Skill_EscapeB), null, 3, 0, 10, 10, false, false)]
    [InlineData(null, typeof(Trinket_Whetstone), 1, 0, 10 - (4 + 1), 10 - 4, true, true)]
    [InlineData(null, typeof(Trinket_LifeBracelet), 0, 0, 10 - (1 + 1), 10 - 4, true, true)]
    public void SkillsAndTrinketsChangeATurn(Type skill, Type trinket, int slot, int wood, int enemyHealth, int playerHealth, bool inCombat, bool keepsWeapon)
    {
        // The enemy hits for 3 + area 1; the weapon for 4, the temporary armour for 1.
        (GameSetupManager gsm, Enemy enemy) = Fight(10, 3, skill, trinket, items: (ItemType.Weapon, 6, 4, 0));
        // Wood is added only for the first bow row, which spends 2; in the second bow row the
        // skill deals nothing and the enemy's 4-point hit lands.
        gsm.Player.AddResourceWood(wood);
        Turn(gsm, slot);
        Assert.Equal(enemyHealth, enemy.Health);
        Assert.Equal(playerHealth, gsm.Player.Health);
        Assert.Equal(inCombat, gsm.Player.InCombat);
        Assert.Equal(keepsWeapon, gsm.Player.HasItemWeapon);
        // With the wood values used here (0 or 2), the bow spends 2 wood, which leaves none.
        Assert.Equal(wood >= 2 ? 0 : wood, gsm.Player.ResourceWood);
    }

    [Fact]
    public void TrinketsAnswerTheirRulesAndNoTrinketTheNeutralOnes()
    {
        // With no trinket active, the rules give the neutral answers checked on the next three
        // lines.
        GameSetupManager gsm = Play();
        TrinketPackage package = gsm.GamePackage.GamePackage.TrinketPackage;
        TrinketManager trinkets = gsm.TrinketManager;
        // Each call makes a new TrinketMeta and sets it as the one active trinket, which replaces
        // the previous one; that is why the trap rule passes again after the gloves are set.
        void Use(Type type) => package.SetActiveTrinket(new GameObject(type.Name, typeof(TrinketMeta), type).GetComponent<TrinketMeta>());
        Assert.True(trinkets.Trigger_Trap() && trinkets.ResultEnemySpawn_Tree() && trinkets.ResultEnemySpawn_Stone());
        Assert.False(trinkets.ResultAvoidDamage_Shield() || trinkets.ResultAvoidDamage_Looting() || trinkets.CanPlayer_Lockpick() || trinkets.Chest_LockpickResult());
        Assert.Equal(0, trinkets.AddWood_Tree() + trinkets.AddHealth_Berries() + trinkets.DamageWeapon_Extra() + trinkets.DamageBody_Extra() + trinkets.DamageShield_Extra());
        Use(typeof(Trinket_Slippers));
        Assert.False(trinkets.Trigger_Trap());
        Use(typeof(Trinket_LeatherGloves));
        Assert.True(trinkets.ResultAvoidDamage_Looting() && trinkets.Trigger_Trap());
        Use(typeof(Trinket_LockPick));
        Assert.True(trinkets.CanPlayer_Lockpick());
        // Out of 1010 rolls, a chance of c percent passes about (c + 1) * 10 of them.
        foreach ((Type trinket, Func<bool> rule, int chance) in new (Type, Func<bool>, int)[]
        {
            (typeof(Trinket_LockPick), trinkets.Chest_LockpickResult, 25), (typeof(Trinket_Glue), trinkets.ResultAvoidDamage_Shield, 20),
            (typeof(Trinket_WoodcuttersCap), () => trinkets.AddWood_Tree() == 1, 25), (typeof(Trinket_Basket), () => trinkets.AddHealth_Berries() == 1, 50),
            (typeof(Trinket_UnusualStick), trinkets.ResultEnemySpawn_Tree, 50), (typeof(Trinket_StoneFigurine), trinkets.ResultEnemySpawn_Stone, 50),
        })
        {
            Use(trinket);
            // For a 25 percent chance this expects 260 passes, accepting anything from 200 to 320.
            Assert.InRange(Enumerable.Range(0, 1010).Count(_ => rule()), (chance + 1) * 10 - 60, (chance + 1) * 10 + 60);
        }
    }
}
