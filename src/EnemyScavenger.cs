/// <summary>
/// Moves exactly like EnemyHunter: it chases within distance 3 and otherwise wanders.
/// </summary>
public class EnemyScavenger : EnemyHunter
{
}
