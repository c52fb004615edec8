/*
 * Keeps the shortest known step distance from a cell to the house and to the spawn. int.MaxValue
 * means no distance is known yet, and a setter only accepts a value smaller than the stored one.
 */
using UnityEngine;

public class SimplePathfinding : MonoBehaviour
{
  public int distanceToHouse = int.MaxValue;
  public int distanceToSpawn = int.MaxValue;

  public int DistanceToHouse => this.distanceToHouse;

  public int DistanceToSpawn => this.distanceToSpawn;

  internal void SetupDistanceToHouse(int distance)
  {
    if (distance >= this.distanceToHouse)
      return;
    this.distanceToHouse = distance;
  }

  internal void SetupDistanceToSpawn(int distance)
  {
    if (distance >= this.distanceToSpawn)
      return;
    this.distanceToSpawn = distance;
  }
}
