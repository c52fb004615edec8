/*
 * Builds a whole level scene when this object wakes. It creates each manager from an assigned
 * prefab, most as children of this object, and reads the save to pick the area and level to play.
 * It then loads the matching package, runs the level generator and reads its result back as a
 * level model. The managers are set up in a fixed order; each receives this object and reaches the
 * others through its read-only properties, so a manager can rely only on those set up before it.
 * If the level fails to load, setup stops after logging, and otherwise the LateSetup calls and the
 * level start analytics event come last.
 */
using System.Collections.Generic;
using UnityEngine;
using LevelGenerator;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;

public class GameSetupManager : MonoBehaviour
{
    /// <summary>
    /// Prefabs are assigned in the Inspector. The debug container, character and trinket prefabs
    /// and the debug trinket list are used only when the scene has no object tagged
    /// GamePackageContainer, and prefabDebugTrinket may be left empty.
    /// </summary>
    [SerializeField] private GameObject prefabGameManager = null;
    [SerializeField] private GameObject prefabDebugGamePackageContainer = null;
    [SerializeField] private GameObject prefabDebugCharacter = null;
    [SerializeField] private GameObject prefabDebugTrinket = null;
    [SerializeField] private GameObject prefabBlueprintManager = null;
    [SerializeField] private GameObject prefabLevelFactory = null;
    [SerializeField] private GameObject prefabPlayer = null;
    [SerializeField] private GameObject prefabLevelManager = null;
    [SerializeField] private GameObject prefabTickManager = null;
    [SerializeField] private GameObject prefabCombatManager = null;
    [SerializeField] private GameObject prefabEnemyManager = null;
    [SerializeField] private GameObject prefabEnemy = null;
    [SerializeField] private GameObject prefabBackgroundManager = null;
    [SerializeField] private GameObject prefabCanvasManager = null;
    [SerializeField] private GameObject prefabActionHUDManager = null;
    [SerializeField] private GameObject prefabMushroomManager = null;
    [SerializeField] private GameObject prefabObjectiveManager = null;
    [SerializeField] private GameObject prefabPathfindingSetupManager = null;
    [SerializeField] private GameObject prefabLevelGenerator = null;
    [SerializeField] private GameObject prefabDiscoveryManager = null;
    [SerializeField] private GameObject prefabItemManager = null;
    [SerializeField] private GameObject prefabGameSaveManager = null;
    [SerializeField] private GameObject prefabLightManager = null;
    [SerializeField] private GameObject prefabCraftingManager = null;
    [SerializeField] private GameObject prefabGroundManager = null;
    [SerializeField] private GameObject prefabDebugManager = null;
    [SerializeField] private GameObject prefabGreedManager = null;
    [SerializeField] private GameObject prefabPopupManager = null;
    [SerializeField] private GameObject prefabLootManager = null;
    [SerializeField] private GameObject prefabLevelPackageTable = null;
    [SerializeField] private GameObject prefabFadeManager = null;
    [SerializeField] private GameObject prefabResourceHUDManager = null;
    [SerializeField] private GameObject prefabPickaxeManager = null;
    [SerializeField] private GameObject prefabMusicManager = null;
    [SerializeField] private GameObject prefabBossManager = null;
    [SerializeField] private GameObject prefabDisplayManager = null;
    [SerializeField] private GameObject prefabTrinketDropList = null;
    [SerializeField] private GameObject prefabTrinketListDebug = null;
    [SerializeField] private GameObject prefabTrinketManager = null;
    [SerializeField] private GameObject prefabNeckenLevelManager = null;

    /// <summary>
    /// Set in Awake, before any manager's Setup runs, and not changed anywhere else in this class.
    /// </summary>
    private bool isLastLevelInArea = false;
    private int areaIndex = 0;
    private int levelIndex = 0;
    /// <summary>
    /// One sixteenth of a unit, so PixelPosition(8) gives 8 × 0.0625 = 0.5 units.
    /// </summary>
    public const float PIXEL_SIXE = 0.0625f;

    public static float PixelPosition(float pixels)
    {
        return pixels * PIXEL_SIXE;
    }

    /// <summary>
    /// Read-only accessors through which each manager's Setup reaches the others. Each returns null
    /// until Awake has created that manager, and GamePackage returns null until
    /// GetGamePackageContainer has run.
    /// </summary>
    public bool IsLastLevelInArea { get { return isLastLevelInArea; } }
    public LevelFactory LevelFactory { get { return levelFactory; } }
    public LevelManager LevelManager { get { return levelManager; } }
    public CombatManager CombatManager { get { return combatManager; } }
    public EnemyManager EnemyManager { get { return enemyManager; } }
    public BlueprintManager BlueprintManager { get { return blueprintManager; } }
    public BackgroundManager BackgroundManager { get { return backgroundManager; } }
    public CanvasManager CanvasManager { get { return canvasManager; } }
    public ActionHUDManager ActionHUDManager { get { return actionHUDManager; } }
    public Player Player { get { return player; } }
    public GameManager GameManager { get { return gameManager; } }
    public ObjectiveManager ObjectiveManager { get { return objectiveManager; } }
    public DiscoveryManager DiscoveryManager { get { return discoveryManager; } }
    public ItemManager ItemManager { get { return itemManager; } }
    public GameSaveManager GameSaveManager { get { return gameSaveManager; } }
    public CraftingManager CraftingManager { get { return craftingManager; } }
    public GroundManager GroundManager { get { return groundManager; } }
    public DebugManager DebugManager { get { return debugManager; } }
    public LightManager LightManager { get { return lightManager; } }
    public GreedManager GreedManager { get { return greedManager; } }
    public PopupManager PopupManager { get { return popupManager; } }
    public GamePackageContainer GamePackage { get { return gamePackageContainer; } }
    public LootManager LootManager { get { return lootManager; } }
    public FadeManager FadeManager { get { return fadeManager; } }
    public ResourceHUDManager ResourceHUDManager { get { return resourceHUDManager; } }
    public PickaxeManager PickaxeManager { get { return pickaxeManager; } }
    public MushroomManager MushroomManager { get { return mushroomManager; } }
    public MusicManager MusicManager { get { return musicManager; } }
    public BossManager BossManager { get { return bossManager; } }
    public DisplayManager DisplayManager { get { return displayManager; } }
    public TrinketDropList TrinketDropList { get { return trinketDropList; } }
    public TrinketManager TrinketManager { get { return trinketManager; } }
    public NeckenLevelManager NeckenLevelManager { get { return neckenLevelManager; } }
    public CustomEventsData CustomEventsData { get { return customEventsData; } }
    public int AreaIndex { get { return areaIndex; } }
    public int LevelIndex { get { return levelIndex; } }

    private BlueprintManager blueprintManager = null;
    private LevelFactory levelFactory = null;
    private LevelManager levelManager = null;
    private CombatManager combatManager = null;
    private EnemyManager enemyManager = null;
    private BackgroundManager backgroundManager = null;
    private CanvasManager canvasManager = null;
    private ActionHUDManager actionHUDManager = null;
    private Player player = null;
    private GameManager gameManager = null;
    private ObjectiveManager objectiveManager = null;
    private DiscoveryManager discoveryManager = null;
    private ItemManager itemManager = null;
    private GameSaveManager gameSaveManager = null;
    private CraftingManager craftingManager = null;
    private GroundManager groundManager = null;
    private DebugManager debugManager = null;
    private LightManager lightManager = null;
    private GreedManager greedManager = null;
    private PopupManager popupManager = null;
    private GamePackageContainer gamePackageContainer = null;
    private LootManager lootManager = null;
    private FadeManager fadeManager = null;
    private ResourceHUDManager resourceHUDManager = null;
    private PickaxeManager pickaxeManager = null;
    private MushroomManager mushroomManager = null;
    private MusicManager musicManager = null;
    private BossManager bossManager = null;
    private DisplayManager displayManager = null;
    private TrinketDropList trinketDropList = null;
    private TrinketManager trinketManager = null;
    private NeckenLevelManager neckenLevelManager = null;
    private CustomEventsData customEventsData = null;

    private void Awake()
    {
        // The player is created at the scene root rather than under this object. The tick and
        // pathfinding managers are kept only in locals, because they are used only within Awake.
        player = Instantiate(prefabPlayer).GetComponent<Player>();
        levelFactory = Instantiate(prefabLevelFactory, transform).GetComponent<LevelFactory>();
        blueprintManager = Instantiate(prefabBlueprintManager, transform).GetComponent<BlueprintManager>();
        combatManager = Instantiate(prefabCombatManager, transform).GetComponent<CombatManager>();
        TickManager tickManager = Instantiate(prefabTickManager, transform).GetComponent<TickManager>();
        levelManager = Instantiate(prefabLevelManager, this.transform).GetComponent<LevelManager>();
        enemyManager = Instantiate(prefabEnemyManager, this.transform).GetComponent<EnemyManager>();
        backgroundManager = Instantiate(prefabBackgroundManager, this.transform).GetComponent<BackgroundManager>();
        canvasManager = Instantiate(prefabCanvasManager, this.transform).GetComponent<CanvasManager>();
        actionHUDManager = Instantiate(prefabActionHUDManager, this.transform).GetComponent<ActionHUDManager>();
        mushroomManager = Instantiate(prefabMushroomManager, this.transform).GetComponent<MushroomManager>();
        gameManager = Instantiate(prefabGameManager, transform).GetComponent<GameManager>();
        objectiveManager = Instantiate(prefabObjectiveManager, this.transform).GetComponent<ObjectiveManager>();
        PathfindingSetupManager pathfindingManager = Instantiate(prefabPathfindingSetupManager, this.transform).GetComponent<PathfindingSetupManager>();
        discoveryManager = Instantiate(prefabDiscoveryManager, this.transform).GetComponent<DiscoveryManager>();
        itemManager = Instantiate(prefabItemManager, this.transform).GetComponent<ItemManager>();
        gameSaveManager = Instantiate(prefabGameSaveManager, this.transform).GetComponent<GameSaveManager>();
        lightManager = Instantiate(prefabLightManager, this.transform).GetComponent<LightManager>();
        craftingManager = Instantiate(prefabCraftingManager, this.transform).GetComponent<CraftingManager>();
        groundManager = Instantiate(prefabGroundManager, this.transform).GetComponent<GroundManager>();
        debugManager = Instantiate(prefabDebugManager, this.transform).GetComponent<DebugManager>();
        greedManager = Instantiate(prefabGreedManager, this.transform).GetComponent<GreedManager>();
        popupManager = Instantiate(prefabPopupManager, this.transform).GetComponent<PopupManager>();
        lootManager = Instantiate(prefabLootManager, this.transform).GetComponent<LootManager>();
        fadeManager = Instantiate(prefabFadeManager, this.transform).GetComponent<FadeManager>();
        resourceHUDManager = Instantiate(prefabResourceHUDManager, this.transform).GetComponent<ResourceHUDManager>();
        pickaxeManager = Instantiate(prefabPickaxeManager, this.transform).GetComponent<PickaxeManager>();
        musicManager = Instantiate(prefabMusicManager, this.transform).GetComponent<MusicManager>();
        bossManager = Instantiate(prefabBossManager, this.transform).GetComponent<BossManager>();
        displayManager = Instantiate(prefabDisplayManager, this.transform).GetComponent<DisplayManager>();
        trinketDropList = Instantiate(prefabTrinketDropList, this.transform).GetComponent<TrinketDropList>();
        trinketManager = Instantiate(prefabTrinketManager, this.transform).GetComponent<TrinketManager>();
        neckenLevelManager = Instantiate(prefabNeckenLevelManager, this.transform).GetComponent<NeckenLevelManager>();
        customEventsData = new CustomEventsData(this);

        // The returned save may be null, which GetNextAreaIndex and GetNextLevelIndex both treat
        // as a fresh start at area 0, level 0.
        GameSaveManager.GameSave gameSave = gameSaveManager.Setup(this);
        if (gameSave != null && gameSave.IsSuppressed)
        {
            AnalyticsManager.Save_LoadedSuppression();
        }

        // Both indices come from the same save, so a finished area moves on to the first level of
        // the next area. For example, last area 1, last level 4 and area max 4 give area 2, level
        // 0.
        areaIndex = GetNextAreaIndex(gameSave);
        levelIndex = GetNextLevelIndex(gameSave);

        // In debug mode the stored debug data replaces the save, and its last area and level are
        // played unchanged rather than advanced. The save is then set to null, so the display
        // manager and the player below are set up without saved state.
        bool isDebug = gameSaveManager.IsDebug();
        if (isDebug)
        {
            gameSave = gameSaveManager.LoadDebugData();
            areaIndex = gameSave.LastAreaIndex;
            levelIndex = gameSave.LastLevelIndex;
        }

        if (isDebug)
        {
            gameSave = null;
        }

        gameSaveManager.FlushProgress();

        // The container must exist before SetupPackage, which loads into it; SetParameters and
        // HandleLevelGeneration then read its loop package.
        gamePackageContainer = GetGamePackageContainer();
        SetupPackage();
        SetParameters();

        // The generator is given the same "level.dat" name that GetLevelModel reads next. Both
        // calls must use the same name, because changing one without the other breaks the link
        // between them.
        HandleLevelGeneration(levelIndex);

        LevelModel levelModel = blueprintManager.GetLevelModel("level.dat");
        // A null model ends Awake here, so none of the managers below get Setup, the camera is not
        // attached and no level start is reported.
        if (levelModel == null)
        {
            Debug.Log("Error loading level");
            return;
        }

        // Order matters wherever a call reads an earlier result. levelManager.SetupEarly runs
        // before the level is built, while levelManager.Setup and player.Setup use the level and
        // start position that CreateLevel has just produced.
        trinketDropList.Setup(this);
        displayManager.Setup(this, gameSave);
        tickManager.Setup();
        discoveryManager.Setup(this, levelModel);
        groundManager.Setup(this);
        canvasManager.Setup(this);
        itemManager.Setup(this);
        pickaxeManager.Setup(this);

        levelManager.SetupEarly();
        levelFactory.Setup(this);
        levelFactory.CreateLevel(levelModel);
        levelManager.Setup(this, levelFactory.Level);

        combatManager.Setup(this, player);
        trinketManager.Setup(this);
        player.Setup(this, levelFactory.PlayerStartPosition, gameSave);
        enemyManager.Setup(this);
        backgroundManager.Setup(this, levelModel);
        mushroomManager.Setup(this);
        gameManager.Setup(this);
        objectiveManager.Setup(this);
        pathfindingManager.Setup(this);
        lightManager.Setup(this);
        craftingManager.Setup(this);
        debugManager.Setup(this);
        greedManager.Setup(this);
        lootManager.Setup(this);
        fadeManager.Setup(true);
        resourceHUDManager.Setup(this);
        bossManager.Setup(this);

        // The Necken manager is set up only when the loop's boss is the Necken and the factory
        // placed the Necken rock while building the level; otherwise it is created but never set
        // up.
        if (gamePackageContainer.GamePackage.LoopPackage.Boss == EnemyManager.EnemyType.Boss_Necken)
        {
            if (levelFactory.NeckenRockPlaced)
            {
                neckenLevelManager.Setup(this);
            }
        }

        // The main camera needs a Toolbox.CameraFollow component; without it GetComponent returns
        // null and this line throws. The component is pointed at the player's transform.
        Camera.main.GetComponent<Toolbox.CameraFollow>().Setup(player.transform);

        // These late steps run only after every manager's Setup has finished.
        canvasManager.LateSetup();
        gameManager.LateSetup();

        AnalyticsManager.LevelStart(this);
    }

    /// <summary>
    /// Creates the level package table only long enough for LoadPackage to pick the entry for the
    /// current area and level, then destroys it. areaIndex and levelIndex must already be set when
    /// this runs.
    /// </summary>
    private void SetupPackage()
    {
        LevelPackageTable table = Instantiate(prefabLevelPackageTable).GetComponent<LevelPackageTable>();
        gamePackageContainer.GamePackage.LoadPackage(areaIndex, levelIndex, table);
        Destroy(table.gameObject);
    }
    
    /// <summary>
    /// Returns the level to play after the saved one. It returns 0 when there is no save, when -1
    /// is stored, or when the saved level was the last in its area; otherwise it returns one more,
    /// so saved level 2 with max 4 gives 3.
    /// </summary>
    private int GetNextLevelIndex(GameSaveManager.GameSave gameSave)
    {
        if (gameSave == null)
        {
            return 0;
        }

        if (gameSave.LastLevelIndex == -1)
        {
            return 0;
        }

        if(gameSave.LastLevelIndex == gameSave.LastAreaMaxLevelIndex)
        {
            // Load first level of the next area
            return 0;
        }

        return gameSave.LastLevelIndex + 1;
    }

    /// <summary>
    /// Mirrors GetNextLevelIndex: the area advances by one only when the saved level was the last
    /// in its area. Saved area 1 with level 4 of max 4 gives 2, with level 3 it stays 1, and no
    /// save or a stored -1 gives 0.
    /// </summary>
    private int GetNextAreaIndex(GameSaveManager.GameSave gameSave)
    {
        if (gameSave == null)
        {
            return 0;
        }

        if (gameSave.LastAreaIndex == -1)
        {
            return 0;
        }

        if (gameSave.LastLevelIndex == gameSave.LastAreaMaxLevelIndex)
        {
            return gameSave.LastAreaIndex + 1;
        }

        return gameSave.LastAreaIndex;
    }

    private void SetParameters()
    {
        // Relies on SetupPackage having loaded the loop package first. With a LevelCount of 5,
        // only level index 4 counts as last.
        isLastLevelInArea = levelIndex == GamePackage.GamePackage.LoopPackage.LevelCount - 1;
    }

    /// <summary>
    /// The generator object is temporary: it is destroyed right after SetupLevel returns, so
    /// nothing in Awake may keep a reference to it.
    /// </summary>
    private void HandleLevelGeneration(int levelIndex)
    {
        Generator generator = Instantiate(prefabLevelGenerator).GetComponent<Generator>();
        generator.SetupLevel(levelIndex, "level.dat", gamePackageContainer.GamePackage.LoopPackage);
        Destroy(generator.gameObject);
    }

    /// <summary>
    /// Uses the package container already in the scene under the GamePackageContainer tag. When
    /// none exists, it builds one from the debug prefabs, with the session's current loop
    /// blueprint, the debug character, an optional debug trinket, normal difficulty, and every
    /// trinket in the debug list marked as available.
    /// </summary>
    private GamePackageContainer GetGamePackageContainer()
    {
        GameObject packageContainerObject = GameObject.FindGameObjectWithTag("GamePackageContainer");
        GamePackageContainer container = null;

        // Debug Code
        if (packageContainerObject == null)
        {
            packageContainerObject = Instantiate(prefabDebugGamePackageContainer);
            container = packageContainerObject.GetComponent<GamePackageContainer>();

            // The session package is set up first because its current loop index decides which
            // loop's blueprint is used.
            container.GamePackage.SessionPackage.Setup(container);

            int loop = container.GamePackage.SessionPackage.CurrentLoopIndex;
            container.GamePackage.Blueprint = container.GamePackage.SessionPackage.Loops[loop].Blueprint;

            CharacterMeta character = Instantiate(prefabDebugCharacter).GetComponent<CharacterMeta>();
            container.GamePackage.CharacterPackage.SetActiveCharacter(character, container.transform);

            // When no debug trinket prefab is assigned, no trinket is set active, but the
            // available trinket list below is still applied.
            if (prefabDebugTrinket)
            {
                TrinketMeta trinket = Instantiate(prefabDebugTrinket).GetComponent<TrinketMeta>();
                container.GamePackage.TrinketPackage.SetActiveTrinket(trinket, container.transform);
            }

            TrinketList trinketListDebug = Instantiate(prefabTrinketListDebug).GetComponent<TrinketList>();
            // The trinket prefabs are copied into a new list, so the package keeps them after the
            // debug list's object is destroyed below.
            List<TrinketMeta> availableTrinketList = new List<TrinketMeta>();
            availableTrinketList.AddRange(trinketListDebug.TrinketPrefabs);

            container.GamePackage.DifficultyPackage = DifficultyPackage.GetDifficultyNormal();
            container.GamePackage.TrinketPackage.AvailableTrinkets = availableTrinketList;

            Destroy(trinketListDebug.gameObject);
        }
        else
        {
            container = packageContainerObject.GetComponent<GamePackageContainer>();
        }

        return container;
    }
}
