/*
 * Behaves exactly like Enemy because each override only calls the base. Since FindNextGround
 * returns null, it never moves on its own.
 */
using UnityEngine;

public class EnemySpawn : Enemy
{
    internal override void Setup(GameSetupManager gameSetupManager, GameObject startGround)
    {
        base.Setup(gameSetupManager, startGround);
    }

    protected override void Death()
    {
        base.Death();
    }

    internal override void Visible(bool visible)
    {
        base.Visible(visible);
    }
}
