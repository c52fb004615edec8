/*
 * Base for boss attacks: Setup stores the boss and the level and enemy managers, and subclasses
 * start the attack in Trigger, which needs Setup to have run first.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class BossAttack : MonoBehaviour
{
    protected Boss boss;
    protected LevelManager levelManager;
    protected EnemyManager enemyManager;

    public UnityEvent OnComplete;
    public UnityEvent OnAllEnemiesKilled;

    internal abstract void Trigger();

    internal virtual void Setup(Boss boss, GameSetupManager gameSetupManager)
    {
        this.boss = boss;
        this.levelManager = gameSetupManager.LevelManager;
        this.enemyManager = gameSetupManager.EnemyManager;

        // Fresh events here drop any listeners added earlier, so subscribe after Setup.
        this.OnComplete = new UnityEvent();
        this.OnAllEnemiesKilled = new UnityEvent();
    }
}
