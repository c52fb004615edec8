/*
 * Spawns up to enemiesToSpawn enemies of one type next to the boss, trying one spawn per delayed
 * coroutine step. Trigger resets the count and starts a chain of CoTrigger steps. Each step calls
 * SpawnEnemyNearSelf and then starts the next step while slots remain. OnComplete fires when the
 * count runs out. Spawned enemies are tracked in enemyList, and OnAllEnemiesKilled fires once that
 * list empties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossAttack_Necken_SpawnEnemies : BossAttack
{
    [SerializeField]
    private int enemiesToSpawn = 4;
    [SerializeField]
    private int range = 2;
    [SerializeField]
    private EnemyManager.EnemyType enemyType;
    private List<Enemy> enemyList = new List<Enemy>();
    private int remainingToSpawn;

    internal override void Trigger()
    {
        remainingToSpawn = enemiesToSpawn;
        StartCoroutine(CoTrigger());
    }

    private IEnumerator CoTrigger()
    {
        // Slight delay to avoid all triggering exactly the same;
        float randomDelay = UnityEngine.Random.Range(0.25f, 0.75f);
        yield return new WaitForSeconds(randomDelay);

        int spawnCount = SpawnEnemyNearSelf(range, 1);
        remainingToSpawn -= spawnCount;
        // A step that finds no free tile still uses up a slot, so the chain ends after at most
        // enemiesToSpawn steps. With 4 slots, results 1,0,1,1 leave 3,2,1,0 remaining, and only
        // three enemies appear.
        if(spawnCount == 0)
        {
            remainingToSpawn--;
        }

		if(remainingToSpawn > 0)
        {
            StartCoroutine(CoTrigger());
        }

        if(remainingToSpawn <= 0)
        {
            OnComplete.Invoke();
        }
    }

    private int SpawnEnemyNearSelf(int range, int maxSpawn)
    {
        List<Tile.Position> nearbyPositions = boss.GetNearbyPositions(range);
        int spawnCount = 0;

        for(int i = 0; i < nearbyPositions.Count; i++)
		{
            GameObject g = levelManager.GetGroundObject(nearbyPositions[i]);
			if(g == null)
			{
				//No ground here
				continue;
			}

			Tile t = g.GetComponent<Ground>().Tile;

			if(t.VisitedByEnemy || t.VisitedByPlayer)
			{
				continue;
			}
			
			// Once maxSpawn is reached the loop keeps running but skips every other tile, so the
			// first free position in the boss's list gets the spawn.
			if(spawnCount >= maxSpawn)
			{
				continue;
			}
			
            GameObject newEnemy = enemyManager.SpawnEnemy(t.GroundPosition, enemyType, true);
            enemyList.Add(newEnemy.GetComponent<Enemy>());
            spawnCount++;

            newEnemy.GetComponent<Enemy>().Death_Event.AddListener(SpawnKilled);
            
            AudioManager.PlayAudioRandomPitch(SoundType.Game_BossSpawnEntities, 0.75f, 1.25f);
        }

        return spawnCount;
    }

    /// <summary>
    /// Each death unhooks this handler, removes the enemy's first entry and raises the event when
    /// no tracked enemy remains.
    /// </summary>
    private void SpawnKilled(Enemy enemy)
    {
        enemy.Death_Event.RemoveListener(SpawnKilled);

        for(int i = 0; i < enemyList.Count; i++)
        {
            if(enemyList[i] == enemy)
            {
                enemyList.RemoveAt(i);
                break;
            }
        }

        if(enemyList.Count == 0)
        {
            OnAllEnemiesKilled.Invoke();
        }
    }
}
