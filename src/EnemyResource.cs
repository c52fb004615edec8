/*
 * Guards one ground set with SetupGroundToDefend. On that ground it wanders to a random empty
 * neighbour. Away from it, it returns straight there if the ground is predicted empty, and
 * otherwise waits. Without setup it logs a message and never moves.
 */
using UnityEngine;

public class EnemyResource : Enemy
{
    Ground groundToDefend;

    internal void SetupGroundToDefend(Ground ground)
    {
        groundToDefend = ground;
    }

    protected override GameObject FindNextGround()
    {
        if (groundToDefend == null)
        {
            Debug.Log("Tile to defend not setup");
            return null;
        }

        if (ground.GetComponent<Ground>() == groundToDefend)
            return GetRandomAdjacentGround();

        if (CheckGroundWillBeEmpty(groundToDefend.Position))
            return groundToDefend.gameObject;
        return null;
    }
}
