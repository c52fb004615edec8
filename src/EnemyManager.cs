/*
 * Creates, tracks and removes the level's enemies. Setup indexes enemy prefabs by type and must
 * run before any spawn. SpawnEnemy then checks the type against the loop's allowed list, places
 * the prefab on an existing ground object, and scales its health and damage from loop settings.
 * Resource enemies are placed beside their resource tile, and tree or stone tiles can be given a
 * resource-enemy token. RemoveEnemy unregisters an enemy and hands out its loot after a delay,
 * while CheckGroundWillBeEmpty reports whether a position is claimed by an enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public List<GameObject> EnemyObjects
    {
        get
        {
            return enemyObjects;
        }
    }
    public List<Enemy> Enemies
    {
        get
        {
            return enemies;
        }
    }

    [SerializeField]
    private EnemyContainer[] enemyContainer;

    [SerializeField]
    private GameObject buff_mushroom;

    /// <summary>
    /// Parallel lists kept in step by AddEnemy and RemoveEnemy. The public getters return these
    /// same list objects.
    /// </summary>
    private List<GameObject> enemyObjects = new List<GameObject>();
    private List<Enemy> enemies = new List<Enemy>();
    
    private Dictionary<EnemyType, GameObject> enemyDictionary;

    private GameSetupManager gameSetupManager;
    private LevelManager levelManager;
    private Player player;

    /// <summary>
    /// Unity serializes enum fields in the inspector containers as integers, so inserting or
    /// reordering members changes what existing assets refer to. None serves as "no enemy" in
    /// SpawnEnemy and DiscoveryManager.
    /// </summary>
    public enum EnemyType
    {
        Boar, ResourceTree, ResourceStone, Scavenger, Spawn, Hunter, BuildingHunter, SpawnGnome, Static, StaticBoss,
        TrapArrow, Shooter, Jumper, BossTest, BossSpawnTest, BossSpawnPickaxe, BossSpawnBoar, Boss_1, Boss_2, Boss_3,
        Boss_Necken, None, Badger, Fox, Lynx, Moose, Wolf, Wolverine, Drowned, NeckenSpawn_Wolf, NeckenSpawn_Moose, NeckenSpawn_Fox
    }

    void Update()
    {
        
    }

    internal void Setup(GameSetupManager gameSetupManager)
    {
        this.gameSetupManager = gameSetupManager;
        levelManager = gameSetupManager.LevelManager;
        player = gameSetupManager.Player;
        // This is a static event, so OnDestroy unsubscribes to stop it from calling a destroyed
        // manager.
        TileSpawn.TileSpawnDestroyed += TileSpawnDestroyed;

        enemyDictionary = new Dictionary<EnemyType, GameObject>();
        for (int i = 0; i < enemyContainer.Length; i++)
        {
            // Dictionary.Add throws if a type appears twice in enemyContainer.
            enemyDictionary.Add(enemyContainer[i].Type, enemyContainer[i].Prefab);
        }
    }

    internal GameObject SpawnEnemy(Tile.Position position, EnemyType enemyType = EnemyType.Boar, bool forceAllowed = false)
    {
        if (enemyType == EnemyType.None)
        {
            return null;
        }

        // forceAllowed skips the loop's allowed list, but the None check above always applies.
        if (!forceAllowed)
        {
            List<EnemyType> allowedTypes = gameSetupManager.GamePackage.GamePackage.LoopPackage.AllowedEnemies;
            bool isAllowed = false;
            for (int i = 0; i < allowedTypes.Count; i++)
            {
                if (enemyType == allowedTypes[i])
                {
                    isAllowed = true;
                    break;
                }
            }
            if (!isAllowed)
            {
                return null;
            }
        }

        GameObject ground = levelManager.GetGroundObject(position);
        if (ground != null)
        {
            var instance = Instantiate(GetEnemyTypePrefab(enemyType));
            var enemy = instance.GetComponent<Enemy>();
            enemy.Setup(gameSetupManager, ground);
            AddEnemy(instance);

            // Health is scaled and truncated, so 10 × 1.25 = 12.5 becomes 12. The damage modifier
            // is the loop's area number, passed unchanged.
            float healthMod = GetHealthModifier();
            int maxHealth = (int)(enemy.Health * healthMod);
            int damageMod = GetDamageModifier();
            enemy.SetMaxHealthFromModifier(maxHealth, damageMod);
            return enemy.gameObject;
        }
        return null;
    }

    private float GetHealthModifier()
    {
        return gameSetupManager.GamePackage.GamePackage.LoopPackage.EnemyHealthModifier;
    }

    private int GetDamageModifier()
    {
        return gameSetupManager.GamePackage.GamePackage.LoopPackage.AreaNumber;
    }

    /// <summary>
    /// Returns null for a type missing from enemyContainer, and SpawnEnemy passes that result
    /// straight to Instantiate.
    /// </summary>
    private GameObject GetEnemyTypePrefab(EnemyType enemyType)
    {
        if (enemyDictionary.ContainsKey(enemyType))
        {
            return enemyDictionary[enemyType];
        }
        return null;
    }

    internal GameObject SpawnResourceEnemy(Tile tile, Enums.Resource resource)
    {
        Tile.Position position = tile.GroundPosition;
        List<GameObject> tileOptions = new List<GameObject>();
        // Checks the four orthogonal neighbours; one qualifies if its ground object exists and its
        // tile is not Void.
        AddPossibleSpawnTile(position + new Tile.Position(-1, 0), ref tileOptions);
        AddPossibleSpawnTile(position + new Tile.Position(1, 0), ref tileOptions);
        AddPossibleSpawnTile(position + new Tile.Position(0, 1), ref tileOptions);
        AddPossibleSpawnTile(position + new Tile.Position(0, -1), ref tileOptions);
        if (tileOptions.Count > 0)
        {
            position = tileOptions[Random.Range(0, tileOptions.Count)].GetComponent<Ground>().Position;
        }
        else
        {
            // If no neighbour qualifies, the enemy spawns on the resource tile's own position.
            Debug.Log("Something went super ultra wrong");
        }
        // Wood gives ResourceTree; Stone, Copper, Tin and Iron give ResourceStone; any other
        // resource gives Boar. SpawnEnemy still rejects types the loop does not allow.
        EnemyType enemyType = EnemyType.Boar;
        if (resource == Enums.Resource.Wood)
        {
            enemyType = EnemyType.ResourceTree;
        }
        else if (resource == Enums.Resource.Stone || resource == Enums.Resource.Copper || resource == Enums.Resource.Tin
            || resource == Enums.Resource.Iron)
        {
            enemyType = EnemyType.ResourceStone;
        }
        var instance = SpawnEnemy(position, enemyType);
        if (instance != null && instance.GetComponent<Enemy>() is EnemyResource)
        {
            // The enemy defends the resource tile's ground, not the tile it stands on.
            instance.GetComponent<EnemyResource>().SetupGroundToDefend(tile.Ground);
        }
        return instance;
    }

    private void AddPossibleSpawnTile(Tile.Position position, ref List<GameObject> tileOptions)
    {
        var targetTile = levelManager.GetGroundObject(position);
        if (targetTile != null && targetTile.GetComponent<Ground>().Tile.TileType != BlueprintManager.TileType.Void)
        {
            tileOptions.Add(targetTile);
        }
    }

    internal void AddEnemy(GameObject enemy)
    {
        enemyObjects.Add(enemy);
        enemies.Add(enemy.GetComponent<Enemy>());
    }

    internal void RemoveEnemy(Enemy enemy)
    {
        // The enemy leaves its ground before it is unregistered. The reward runs as a coroutine on
        // this manager.
        enemy.Ground.GetComponent<Ground>().EntityLeave(enemy, true);
        enemyObjects.Remove(enemy.gameObject);
        enemies.Remove(enemy);
        List<LootManager.LootReward> loot = enemy.AvailableLoot;
        StartCoroutine(CoHandleReward(loot));
        if (enemy.IsBoss)
        {
            gameSetupManager.BossManager.HandleBossDead();
        }
    }

    IEnumerator CoHandleReward(List<LootManager.LootReward> loot)
    {
        // After 2 seconds, a dead player gets nothing. With empty loot, Range(0,2) gives 0 or 1 (a
        // 50% chance), and Range(1,4) gives 1–3 leather.
        yield return new WaitForSeconds(2f);
        if (player.IsDead())
        {
            yield break;
        }
        if (loot.Count == 0)
        {
            if (Random.Range(0,2) == 0)
            {
                player.AddResourceLeather(Random.Range(1,4));
            }
        }
        else
        {
            gameSetupManager.LootManager.GiveRandomLoot(loot);
        }
    }

    internal void CreateResourceEnemyTokenOnTile(Enums.Resource resource, Player player)
    {
        List<Tile> list = new List<Tile>();
        // Scans every cell of Level and skips null cells.
        for (int x = 0; x < levelManager.Level.GetLength(0); x++)
        {
            for (int y = 0; y < levelManager.Level.GetLength(1); y++)
            {
                GameObject objectTile = levelManager.Level[x, y];
                if (objectTile != null)
                {
                    Tile tile = objectTile.GetComponent<Ground>().Tile;
                    if (tile is TileResource)
                    {
                        TileResource tileResource = tile as TileResource;
                        // Only a tile that can hold a token and holds none takes it, and never the
                        // tile under the player.
                        if ((tileResource.CanContainResourceEnemy && !tileResource.ContainsResourceEnemy && tileResource.GroundPosition != player.Position) &&
                            ((tileResource is TileTree && resource == Enums.Resource.Wood && tileResource.IsActive) ||
                            (tileResource is TileStone && resource == Enums.Resource.Stone && tileResource.IsActive)))
                        {
                            list.Add(tile);
                        }
                    }
                }
            }
        }
        // When no tile qualifies, for example for any resource other than Wood or Stone, no token
        // is added.
        if (list.Count > 0)
        {
            Tile targetTile = list[Random.Range(0, list.Count)];
            if (targetTile is TileTree)
            {
                (targetTile as TileTree).AddResourceEnemy();
            }
            else if (targetTile is TileStone)
            {
                (targetTile as TileStone).AddResourceEnemy();
            }
        }
    }

    private void TileSpawnDestroyed(TileSpawn tile)
    {
        
    }

    private void OnDestroy()
    {
        TileSpawn.TileSpawnDestroyed -= TileSpawnDestroyed;
    }

    internal bool CheckGroundWillBeEmpty(Tile.Position position)
    {
        // Returns false when any enemy other than an EnemySpawn is moving onto position, or, when
        // not moving, stands there by its own Position or its ground's Position. With no enemies,
        // it returns true.
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i] is EnemySpawn)
            {
                continue;
            }
            if (enemies[i].NextGround != null && enemies[i].NextGround.Position == position)
            {
                return false;
            }
            if (enemies[i].NextGround == null && enemies[i].Position == position)
            {
                return false;
            }
            if (enemies[i].NextGround == null && enemies[i].Ground.GetComponent<Ground>().Position == position)
            {
                Debug.Log("This happened!");
                return false;
            }
        }

        return true;
    }

    [System.Serializable]
    public class EnemyContainer
    {
        public GameObject Prefab;
        public EnemyType Type;
    }

    internal GameObject GetInstance_BuffMushroom()
    {
        // Each call creates a new instance, which the caller owns.
        return Instantiate(buff_mushroom);
    }
}
