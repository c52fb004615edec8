/// <summary>
/// Tells the spawn tile set by SetSpawnOwner that it died, then runs the inherited death steps.
/// </summary>
public class EnemySpawnUnit : EnemyMoveRandom
{
    private TileSpawn tileSpawn;
    internal void SetSpawnOwner(TileSpawn ownerSpawn)
    {
        tileSpawn = ownerSpawn;
    }

    protected override void Death()
    {
        tileSpawn.HandleEnemyKilled(gameObject);
        base.Death();
    }
}
