/// <summary>
/// Moves exactly like EnemyMoveRandom, to a random empty adjacent ground.
/// </summary>
public class EnemyBossPickaxe : EnemyMoveRandom
{
}
