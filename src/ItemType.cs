/// <summary>
/// Item categories; None is declared last, so its underlying value is 5.
/// </summary>
public enum ItemType
{
    Body,
    Weapon,
    Shield,
    Health,
    Skill,
    None
}
