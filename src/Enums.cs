/// <summary>
/// Groups the game's shared enumerations: resource kinds, loot kinds, movement directions and
/// damage sources. The numbers come from declaration order, so inserting a member shifts every
/// later value, which matters wherever these are stored as integers, as Unity does for serialized
/// enum fields.
/// </summary>
public class Enums
{
    public enum Resource
    {
        None,
        Wood,
        Stone,
        HealthBody,
        HealthWeapon,
        HealthShield,
        DamageBody,
        DamageWeapon,
        DamageShield,
        Copper,
        Iron,
        Leather,
        Tin,
        Coal,
        Steel,
        Bronze,
        Key,
        Crystal,
        Health,
    }

    public enum Loot
    {
        None,
        Damage,
        Wood,
        Stone,
        Copper,
        Iron,
        Leather,
        PickaxeCopper,
        PickaxeIron,
        Tin,
        Coal,
        Steel,
        Bronze,
        Key,
        PickaxeStone,
        PickaxeBronze,
        Crystal
    }

    public enum Direction
    {
        None,
        Left,
        Right,
        Up,
        Down,
        All
    }

    public enum DamageSource
    {
        Neutral,
        Body,
        Weapon,
        Shield,
    }
}
