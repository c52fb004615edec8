/*
 * Spawns enemies next to the boss one delayed step at a time, taking each enemy's type from
 * enemyTypes in order, so the list sets the spawn sequence. Trigger resets the remaining count and
 * the type index, then starts the CoTrigger chain. OnComplete fires when the count runs out.
 * OnAllEnemiesKilled fires once every tracked enemy has died.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossAttack_Necken_SpawnEnemiesOrder : BossAttack
{
    [SerializeField]
    private int enemiesToSpawn = 4;
    [SerializeField]
    private int range = 2;
    [SerializeField]
    private List<EnemyManager.EnemyType> enemyTypes;
    private List<Enemy> enemyList = new List<Enemy>();
    private int remainingToSpawn;
    private int spawnIndex;

    internal override void Trigger()
    {
        remainingToSpawn = enemiesToSpawn;
        spawnIndex = 0;
        StartCoroutine(CoTrigger());
    }

    private IEnumerator CoTrigger()
    {
        // Slight delay to avoid all triggering exactly the same;
        float randomDelay = UnityEngine.Random.Range(0.25f, 0.75f);
        yield return new WaitForSeconds(randomDelay);

        int spawnCount = SpawnEnemyNearSelf(range, 1);
        remainingToSpawn -= spawnCount;
        // A failed step still uses up a slot: with 4 slots, results 1,1,0,1 end the chain after
        // four steps with three enemies.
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
			
			// Past maxSpawn the remaining tiles are skipped, so each step places at most one enemy
			// on the first free tile in the boss's list.
			if(spawnCount >= maxSpawn)
			{
				continue;
			}

            // spawnIndex starts at zero on each trigger and never wraps, so enemyTypes needs at
            // least as many entries as the enemies that will spawn, or this throws.
            EnemyManager.EnemyType spawnType = enemyTypes[spawnIndex];
            // A step that places nothing does not advance spawnIndex, so types go only to enemies
            // that actually appear.
            spawnIndex++;

            GameObject newEnemy = enemyManager.SpawnEnemy(t.GroundPosition, spawnType, true);
            enemyList.Add(newEnemy.GetComponent<Enemy>());
            spawnCount++;

            newEnemy.GetComponent<Enemy>().Death_Event.AddListener(SpawnKilled);
            
            AudioManager.PlayAudioRandomPitch(SoundType.Game_BossSpawnEntities, 0.75f, 1.25f);
        }

        return spawnCount;
    }

    /// <summary>
    /// Unhooks the dead enemy, drops its entry from enemyList and fires the event once the list is
    /// empty.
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
