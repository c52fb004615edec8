/*
 * Spawns and tracks a single boss on the last level of an area, and keeps the level exit locked
 * until the boss dies. Setup runs first: it stores the GameSetupManager and, only when a boss is
 * enabled, finds the boss UI, locks the exit, spawns the boss and fills in its name and health
 * bar. The first time the boss is discovered, a cinema points the camera at it and pauses the
 * game. AttackComplete resumes play one second later and returns the camera to the player.
 * HandleBossDead clears the boss, unlocks the exit and hides the boss canvas.
 */
using Toolbox;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class BossManager: MonoBehaviour {
    private bool enableBoss = false;
    private GameSetupManager gameSetupManager;

    private Boss currentBoss = null;
    private HealthBarBoss healthbarBoss;
    private TextMeshProUGUI healthBoss;
    private bool discoveredBoss = false;
    private int bossMaxHealth;

    public bool BossIsAlive {
        get { return currentBoss != null; }
    }

    public Boss CurrentBoss {
        get { return currentBoss; }
    }

    public HealthBarBoss HealthbarBoss {
        get {
            return healthbarBoss;
        }
    }

    internal void Setup(GameSetupManager gameSetupManager) {
        LoopPackage loopPackage = gameSetupManager.GamePackage.GamePackage.LoopPackage;
        // A boss is enabled only on the area's last level, and only when the loop package names a
        // boss other than None or Boss_Necken; otherwise enableBoss stays false.
        if (gameSetupManager.IsLastLevelInArea && loopPackage.Boss != EnemyManager.EnemyType.None && loopPackage.Boss != EnemyManager.EnemyType.Boss_Necken) {
            enableBoss = true;
        }

        // Stored before the early return so that later handlers such as HandleBossDead and
        // ShowCinema can still reach the managers when no boss was spawned.
        this.gameSetupManager = gameSetupManager;

        if (!enableBoss) {
            return;
        }

        healthbarBoss = GameObject.Find("HealthbarBoss").GetComponent<HealthBarBoss>();
        healthBoss = GameObject.Find("BossHealthValue").GetComponent<TextMeshProUGUI>();
        // Order matters: SetupUI reads currentBoss, which CreateBoss sets, and its health update
        // writes to the bar and text found above.
        LockExit();
        CreateBoss();
        SetupUI();
    }

    private void SetupUI() {
        TextMeshProUGUI bossName = GameObject.Find("BossName").GetComponent<TextMeshProUGUI>();
        bossName.text = currentBoss.EnemyName;
        BossUpdateHealthbar(currentBoss.Health);
    }

    private void CreateBoss() {
        EnemyManager.EnemyType bossTypeToAdd = gameSetupManager.GamePackage.GamePackage.LoopPackage.Boss;
        TileBossSpawn levelTileBossSpawn = gameSetupManager.LevelFactory.LevelTileBossSpawn;
        // Spawned on the ground position of the level's boss spawn tile. The max health is cached
        // here so the bar scale stays fixed as Health drops.
        GameObject boss = gameSetupManager.EnemyManager.SpawnEnemy(levelTileBossSpawn.Ground.Position, bossTypeToAdd, true);
        currentBoss = boss.GetComponent<Boss>();
        bossMaxHealth = currentBoss.MaxHealth;
        Debug.Log(bossTypeToAdd + " spawned");
    }

    internal void SetBoss(Boss boss) {
        this.currentBoss = boss;
    }

    internal void HandleBossDead() {
        currentBoss = null;
        UnlockExit();
        gameSetupManager.CanvasManager.SetBossCanvas(false);
    }

    internal void HandleBossInvincible(bool invincible) {
        if (healthbarBoss) {
            healthbarBoss.SetInvincible(invincible);
        }
    }

    internal void HandleBossDiscovered() {
        // The flag makes discovery trigger the cinema only once; later calls do nothing.
        if (!discoveredBoss) {
            discoveredBoss = true;
            ShowCinema();
        }
    }

    internal void ShowCinema() {
        gameSetupManager.CanvasManager.SetBossCanvas(true);
        if (currentBoss) {
            if (currentBoss.IsNecken) {
                gameSetupManager.CanvasManager.CanvasBoss.GetComponent<CanvasBoss>().ShowHealth(false);
            }
            //Cinema camera settings
            CameraFollow cinemaCameraFollow = Camera.main.GetComponent<CameraFollow>();
            cinemaCameraFollow.SetTarget(currentBoss.transform);
            // Only the first two parameters change; the camera's current smoothing values are
            // passed back unchanged.
            cinemaCameraFollow.SetParameters(0.1f, 0.1f, cinemaCameraFollow.XSmooth, cinemaCameraFollow.YSmooth);
        }
        gameSetupManager.GameManager.PauseGame();
    }

    internal void HideCinema() {
        CameraFollow cinemaCameraFollow = Camera.main.GetComponent<CameraFollow>();
        cinemaCameraFollow.SetTarget(gameSetupManager.Player.transform);

        //Follow camera settings
        cinemaCameraFollow.ResetParameters();

        gameSetupManager.CanvasManager.BossHideCinema();
    }

    internal void AttackComplete() {
        StartCoroutine(WaitToResume());
    }

    /// <summary>
    /// Waits one second after the boss's attack, then resumes play and restores the player camera.
    /// The health bar is shown again only for bosses with HealthbarByDefault.
    /// </summary>
    private IEnumerator WaitToResume() {
        yield return new WaitForSeconds(1f);
        gameSetupManager.GameManager.ResumeGame();
        HideCinema();
        if (currentBoss && currentBoss.HealthbarByDefault) {
            gameSetupManager.CanvasManager.BossShowHealth();
        }
    }

    internal void BossUpdateHealthbar(int health) {
        int realCurrentHealth = 0;
        if (currentBoss != null) {
            realCurrentHealth = currentBoss.Health;
        }
        int maxHealthBar = 2;
        int numberBars = 10;
        // The bar always spans 20 units. With bossMaxHealth 200 the unit is (200 / 2) / 10 = 10,
        // so Health 150 gives 15 of 20. The bar reads currentBoss.Health, while the text shows the
        // health argument.
        float currentProportionalValue = ((float)bossMaxHealth / (float)maxHealthBar) / numberBars;
        float currentValue = (realCurrentHealth / currentProportionalValue);
        float maxBarValue = bossMaxHealth / currentProportionalValue;
        healthbarBoss.SetBarValue((int)currentValue, 0, 0, (int)maxBarValue, new int[numberBars], false, false);
        healthBoss.text = health.ToString();

        // At zero health, or once the boss has been cleared, the health display is hidden after
        // the bar finishes animating; the listener removes itself when it runs.
        if (realCurrentHealth == 0) {
            healthbarBoss.BarAnimationCompleted.AddListener(WaitHealthAnimationCompleted);
        }
    }

    private void WaitHealthAnimationCompleted() {
        healthbarBoss.BarAnimationCompleted.RemoveListener(WaitHealthAnimationCompleted);
        gameSetupManager.CanvasManager.CanvasBoss.GetComponent<CanvasBoss>().ShowHealth(false);
    }

    private void LockExit() {
        gameSetupManager.LevelFactory.LevelTileExit.Lock();
    }

    private void UnlockExit() {
        gameSetupManager.LevelFactory.LevelTileExit.Unlock();
    }
}
