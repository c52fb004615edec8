/*
 * Wanders: each move goes to a random adjacent ground predicted to be empty.
 */
using UnityEngine;

public class EnemyBoar : Enemy
{
    protected override GameObject FindNextGround()
    {
        return GetRandomAdjacentGround();
    }
}
