/*
 * Runs a tower that shoots arrows at enemies inside a fixed pattern of nearby ground cells. Setup
 * gathers those cells once from the level grid. On each Tick without a target, the tower picks a
 * random enemy standing on a gathered cell that enemies have visited. It then fires one arrow per
 * tick while that target stays on a gathered cell with health left, and drops the target
 * otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileBuildingTower : TileBuilding
{
	[SerializeField] private GameObject prefabArrow;
	[SerializeField] private int damage;

	private List<Ground> nearbyGround;
	private bool hasTarget;
	private Enemy target;
	
	
	internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
	{
	    base.Setup(gameSetupManager, position, tileType);

		nearbyGround = new List<Ground>();
		
		GameObject[,] level = gameSetupManager.LevelManager.Level;
		
		// The pattern covers 13 cells: the center, the cells at distance 1 and 2 along each axis,
		// and the four diagonals.
		AddNeighbor(level, position); //center
		
		AddNeighbor(level, position + new Position(1, 0)); // direct
		AddNeighbor(level, position + new Position(-1, 0));
		AddNeighbor(level, position + new Position(0, 1));
		AddNeighbor(level, position + new Position(0, -1));
		
		AddNeighbor(level, position + new Position(2, 0));
		AddNeighbor(level, position + new Position(-2, 0));
		AddNeighbor(level, position + new Position(0, 2));
		AddNeighbor(level, position + new Position(0, -2));
		
		AddNeighbor(level, position + new Position(1, 1));
		AddNeighbor(level, position + new Position(1, -1));
		AddNeighbor(level, position + new Position(-1, 1));	
		AddNeighbor(level, position + new Position(-1, -1));
	}
	

	private void AddNeighbor(GameObject[,] level, Position groundPosition)
	{
		// Cells outside the grid or empty in the level are skipped, so a tower near an edge covers
		// fewer cells.
		if (groundPosition.X >= 0 && groundPosition.X < level.GetLength(0) && groundPosition.Y >= 0 && groundPosition.Y < level.GetLength(1) && level[groundPosition.X, groundPosition.Y] != null)
		{
			nearbyGround.Add(level[groundPosition.X, groundPosition.Y].GetComponent<Ground>());
		}
	}


	internal override void Tick()
	{
		base.Tick();
		
		if (hasTarget == false)
		{
			List<Enemy> enemyTargets = new List<Enemy>();
			for (int i = 0; i < nearbyGround.Count; i++)
			{
				if (nearbyGround[i].VisitedByEnemy == true)
				{
					for (int j = 0; j < nearbyGround[i].Entities.Count; j++)
					{
						if (nearbyGround[i].Entities[j] is Enemy)
						{
							enemyTargets.Add(nearbyGround[i].Entities[j] as Enemy);
						}
					}
				}
			}
			
			if (enemyTargets.Count > 0)
			{
				// Random.Range with int bounds excludes the upper bound, so every index from 0 to
				// Count - 1 can be picked.
				target = enemyTargets[Random.Range(0, enemyTargets.Count)];
				hasTarget = true;
			}
		}
		
		if (hasTarget == true)
		{
			bool targetVisitedByTower = false;
			for (int i = 0; i < nearbyGround.Count; i++)
			{
				// The target must still stand on one of the gathered cells, or it is released
				// below.
				if (target.Ground.GetComponent<Ground>() == nearbyGround[i])
				{
					targetVisitedByTower = true;
					break;
				}
			}
			if (targetVisitedByTower == true)
			{
				if (target != null && target.Health > 0)
				{
					GameObject arrowGO = Instantiate(prefabArrow);
					arrowGO.transform.position = transform.position;
					Arrow arrow = arrowGO.GetComponent<Arrow>();
					
					arrow.Setup(damage, target, iconSortingOrder);
					
					// Health is read again after the arrow is set up. A target already at zero is
					// released now; otherwise it is kept for the next tick.
					if (target.Health <= 0)
					{
						ReleaseTarget();
					}
				}
				else
				{
					ReleaseTarget();
				}
			}
			else
			{
				ReleaseTarget();
			}
		}
	}

	private void ReleaseTarget()
	{
		hasTarget = false;
		target = null;
	}
}
