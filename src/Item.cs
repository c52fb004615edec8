/*
 * Defines an equippable item with its drop range, repair costs and combat stats, plus a
 * serializable DropChance record. Setup sets health once, either from a save or at full, and then
 * derives the current damage and the damage-height table. Damage falls by one point for every
 * reductionStep points of missing health and never goes below 1. Repair, partial repair and
 * SetHealth change health and recompute damage, and GetRepairCost prices a repair from the missing
 * health and the number of past repairs.
 */
using System;
using UnityEngine;

/// <summary>
/// Plain serializable record: a chance value together with the range of levels it applies to.
/// </summary>
[System.Serializable]
public class DropChance {
    #region Fields
    public int Chance;
    public int MinLevel;
    public int MaxLevel;
    #endregion
}

public class Item : MonoBehaviour {
    #region Fields
    [SerializeField] private string itemName = null;
    [SerializeField] private Cost costRepairPerDamage = null;
    [SerializeField] private Cost costRepairPerTime = null;
    [SerializeField] private DropChance dropChance = null;

    [SerializeField] private Sprite spriteVisual = null;
    [SerializeField] private Sprite spriteOutline = null;
    [SerializeField] private Vector2 pixelVisualAnchor = Vector2.zero;

    [Header("Generic settings")]
    [SerializeField] private ItemConstructor.Tier itemTier = ItemConstructor.Tier.Tier0;
    [SerializeField] private ItemType type = 0;
    [SerializeField] private int reductionStep = 0;
    [SerializeField] private int block = 0;
    [SerializeField] private int maxHealth = 0;
    [SerializeField] private int maxDamage = 0;
    [SerializeField] [UniqueIdentifier] private string uniqueID = null;
    
    private int health = 0;
    private int damage = 0;

    private int timesRepaired = 0;
    private bool isSetup = false;

    private int[] damageHeightArray;
    #endregion

    #region Properties
    public int Health => this.health;
    public int Damage => this.damage;
    public int MaxHealth => this.maxHealth;
    public ItemType Type => this.type;
    public int TimesRepaired => this.timesRepaired;
    public string UniqueID => this.uniqueID;
    public string ItemName => this.itemName;
    public DropChance DropChance => this.dropChance;
    public Cost CostRepairPerDamage => this.costRepairPerDamage;
    public Cost CostRepairPerTime => this.costRepairPerTime;
    public Sprite SpriteVisual => this.spriteVisual;
    public Sprite SpriteOutline => this.spriteOutline;
    public Vector2 PixelVisualAnchor => this.pixelVisualAnchor;
    public ItemConstructor.Tier ItemTier => this.itemTier;
    public int[] DamageHeightArray => this.damageHeightArray;
    public int Block => this.block;
    #endregion

    #region Methods
    #region Public

    void OnValidate() {
    }

    /// <summary>
    /// The isSetup guard means health and the repair count are set on the first call only, but
    /// damage and the height table are recomputed on every call.
    /// </summary>
    internal void Setup(GameSaveManager.GameSave gameSave = null) {
        if (this.uniqueID == "") {
            Debug.LogError(this.ItemName + " does not have a GUID set");
        }

        if (!this.isSetup) {
            this.isSetup = true;

            // For a save with any item type other than Body, Weapon or Shield, health and the
            // repair count keep their current values.
            if (gameSave != null) {
                if (this.type == ItemType.Body) {
                    this.health = gameSave.HealthBody;
                    this.timesRepaired = gameSave.RepairedBody;
                }
                else if (this.type == ItemType.Weapon) {
                    this.health = gameSave.HealthWeapon;
                    this.timesRepaired = gameSave.RepairedWeapon;
                }
                else if (this.type == ItemType.Shield) {
                    this.health = gameSave.HealthShield;
                    this.timesRepaired = gameSave.RepairedShield;
                }
            }
            else {
                this.health = this.maxHealth;
                this.timesRepaired = 0;
            }
        }
        this.UpdateDamage();
        this.SetDamageHeightArray();

    }

    /// <summary>
    /// Entry i records how many damage steps have been crossed by health i, with at most ten
    /// entries. With maxHealth 10, maxDamage 5 and reductionStep 2 the result is
    /// [0,0,1,1,2,2,3,3,4,4], because integer division makes damage rise every second health point.
    /// </summary>
    internal void SetDamageHeightArray ()
    {
        int[] _dmgHeightArray = new int[Mathf.Min(this.maxHealth, 10)];
        //0 HP == 0 Damg
        _dmgHeightArray[0] = 0;
        for (int i = 1; i < _dmgHeightArray.Length; i++) {
            if (this.reductionStep != 0) {
                int damageLower = System.Math.Max(this.maxDamage - (this.maxHealth - i) / this.reductionStep, 1);
                // This is the damage at one more point of health; the entry goes up only when that
                // damage is higher than at i.
                int damageHigher = System.Math.Max(this.maxDamage - (this.maxHealth - (i + 1)) / this.reductionStep, 1);
                _dmgHeightArray[i] = ((damageHigher > damageLower) ? (_dmgHeightArray[i - 1] + 1) : _dmgHeightArray[i - 1]);
            }
            else {
                _dmgHeightArray[i] = 0;
            }

        }
        this.damageHeightArray = _dmgHeightArray;
    }

    /// <summary>
    /// Unlike Setup, this does not set isSetup, so a later Setup call can still load values from a
    /// save.
    /// </summary>
    internal void SetupFromTile() {
        if (!this.isSetup) {
            this.health = this.maxHealth;
            this.timesRepaired = 0;
            this.UpdateDamage();
        }
    }

    /// <summary>
    /// Cost is the per-repair price times the repairs already made, plus the per-damage price times
    /// the missing health. For example, 2 wood per repair with 3 repairs plus 1 wood per point with
    /// 4 missing gives 10 wood.
    /// </summary>
    internal Cost GetRepairCost() {
        Cost _cost = new Cost {
            Wood = this.costRepairPerTime.Wood * this.timesRepaired,
            Stone = this.costRepairPerTime.Stone * this.timesRepaired,
            Copper = this.costRepairPerTime.Copper * this.timesRepaired,
            Iron = this.costRepairPerTime.Iron * this.timesRepaired,
            Leather = this.costRepairPerTime.Leather * this.timesRepaired,
            Tin = this.costRepairPerTime.Tin * this.timesRepaired,
            Bronze = this.costRepairPerTime.Bronze * this.timesRepaired,
            Coal = this.costRepairPerTime.Coal * this.timesRepaired,
            Steel = this.costRepairPerTime.Steel * this.timesRepaired
        };

        int _damage = this.maxHealth - this.health;
        _cost.Wood += this.costRepairPerDamage.Wood * _damage;
        _cost.Stone += this.costRepairPerDamage.Stone * _damage;
        _cost.Copper += this.costRepairPerDamage.Copper * _damage;
        _cost.Iron += this.costRepairPerDamage.Iron * _damage;
        _cost.Leather += this.costRepairPerDamage.Leather * _damage;
        _cost.Tin += this.costRepairPerDamage.Tin * _damage;
        _cost.Bronze += this.costRepairPerDamage.Bronze * _damage;
        _cost.Coal += this.costRepairPerDamage.Coal * _damage;
        _cost.Steel += this.costRepairPerDamage.Steel * _damage;

        return _cost;
    }

    internal int GetMissingHealth() {
        return this.maxHealth - this.health;
    }

    internal void SetHealth(int value) {
        this.health = value;
        // Health is clamped to the range 0 to maxHealth.
        this.health = (int)Mathf.Clamp(value, 0.0f, this.maxHealth);
        this.UpdateDamage();
    }

    private void UpdateDamage() {

        if (reductionStep != 0)
        {
            // With maxDamage 5, maxHealth 10, health 6 and reductionStep 2, missing health 4 gives
            // 5 - 2 = 3. A reductionStep of 0 keeps damage at its maximum.
            this.damage = Mathf.Max(this.maxDamage - (this.maxHealth - this.health) / this.reductionStep, 1);
        }
        else
        {
            this.damage = this.maxDamage;
        }
    }

    internal int GetMaxDamage() {
        return this.maxDamage;
    }

    internal bool CanRepair() {
        return this.health < this.maxHealth;
    }

    /// <summary>
    /// A full repair raises the repair count and so the next per-repair cost; RepairPartly does not
    /// raise it.
    /// </summary>
    internal void Repair() {
        this.health = this.maxHealth;
        this.timesRepaired++;
        this.UpdateDamage();
    }

    internal void RepairPartly(int amount) {
        this.health += amount;
        // Health is capped only at the top, so RepairPartly never raises health above maxHealth.
        this.health = Mathf.Min(this.health, this.maxHealth);
        this.UpdateDamage();
    }

    internal int GetDamageModifierShields(int shieldCount) {
        return shieldCount;
    }

    /// <summary>
    /// Each shield removes one point of damage, and the result never drops below 0. With 3 damage
    /// and 5 shields the result is 0.
    /// </summary>
    internal int GetDamageWithShieldReduction(int shieldCount) {
        return Mathf.Max(this.damage - this.GetDamageModifierShields(shieldCount), 0);
    }
    #endregion
    #endregion
}
