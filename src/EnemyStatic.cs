/// <summary>
/// An enemy type that adds nothing to the base enemy behaviour.
/// </summary>
public class EnemyStatic : Enemy
{
}
