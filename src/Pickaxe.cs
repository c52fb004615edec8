/*
 * Tracks a pickaxe's tier, display data and durability. Setup or SetupFromSave sets health first;
 * after that, Damage wears it down and Repair restores it to the maximum.
 */
using UnityEngine;

public class Pickaxe : MonoBehaviour {
    #region Fields
    [SerializeField] private Sprite spriteIcon = null;

    [SerializeField] private PickaxeTier pickaxeTier = PickaxeTier.None;
    /// <summary>
    /// Serialized field that hides the inherited object name, so the Name property returns this
    /// value rather than the GameObject's name.
    /// </summary>
    [SerializeField] private string name = null;
    [SerializeField] private int maxHealth = 0;
    [SerializeField] private Color uiColor = default;

    private int health = 0;
    #endregion

    #region Properties
    public Sprite SpriteIcon => this.spriteIcon;

    public PickaxeTier Tier => this.pickaxeTier;

    public int MaxHealth => this.maxHealth;

    public int Health => this.health;

    public string Name => this.name;

    public Color UiColor => this.uiColor;

    #endregion

    #region Methods
    #region Public
    internal void Setup() {
        this.health = this.maxHealth;
    }

    internal void Repair() {
        this.health = this.maxHealth;
    }

    /// <summary>
    /// Save values are taken as they are, with no clamp to maxHealth.
    /// </summary>
    internal void SetupFromSave(int saveHealth) {
        this.health = saveHealth;
    }

    /// <summary>
    /// Health is floored at zero and the result reports breakage: with 3 health, 5 damage leaves 0
    /// and returns true, while 2 damage leaves 1 and returns false.
    /// </summary>
    internal bool Damage(int damage) {
        this.health = Mathf.Max(this.health - damage, 0);
        if (this.health != 0) {
            return false;
        }

        return true;
    }

    #endregion
    #endregion
    public enum PickaxeTier {
        None = 0,
        Stone = 1,
        Copper = 2,
        Bronze = 3,
        Iron = 4
    }
}
