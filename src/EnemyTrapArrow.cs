/*
 * An enemy whose Setup and Visible overrides only pass their arguments on to the inherited
 * behaviour.
 */
using UnityEngine;

public class EnemyTrapArrow : Enemy
{
    internal override void Setup(GameSetupManager gameSetupManager, GameObject startGround)
    {
        base.Setup(gameSetupManager, startGround);
    }

    internal override void Visible(bool visible)
    {
        base.Visible(visible);
    }
}
