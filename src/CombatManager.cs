/*
 * Runs turn-based combat between the player and one enemy on a ground tile. Combat starts from
 * CheckForCombat, which is called each tick or with a given ground, or from StartCombatBuilding;
 * both go through SetCombatState, which zooms the camera, gives temporary body armor if needed and
 * opens the first turn. ActivateAction turns the selection marker's index into a move. ResolveTurn
 * stores the attack type, shield count and damage in fields before starting the CoResolveTurn
 * coroutine, which reads them as it plays the player's attack, breaks a shield, runs the enemy's
 * counterattack and rerolls the shields. EndCombatTurn then ends combat, marks the player dead,
 * flees or opens the next turn. While input is awaited, the enemy damage label cycles random rolls
 * and then settles on the rolled nextEnemyDamage.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CombatManager : MonoBehaviour
{
    /// <summary>
    /// The three camera fields below feed CameraZoomIn: the target is the combat ground's position
    /// plus cameraDisplace, with z replaced by cameraZoomCombatZ.
    /// </summary>
    [SerializeField] private float cameraZoomCombat;
    [SerializeField] private float cameraZoomDuration;
    [SerializeField] private float cameraZoomCombatZ;
    [SerializeField] private Vector3 cameraDisplace;
    /// <summary>
    /// Punch settings for both combatants. The attacker moves by combatantMovementX, and the
    /// defender moves by 0.75 of that after a quarter of the duration; combatantMovementElasticity
    /// is never assigned, so it stays 0.
    /// </summary>
    private float combatantMovementX = 0.5f;
    private float combatantMovementDuration = 0.5f;
    private int combatantMovementVibrato = 5;
    private float combatantMovementElasticity;
    /// <summary>
    /// Instantiated as a temporary body item whenever the player enters combat without body armor
    /// or has none left after a body attack.
    /// </summary>
    [SerializeField] private GameObject prefabItemNoArmor = null;
    [SerializeField] private GameObject prefabEnemyShieldIcon = null;
    /// <summary>
    /// Set back to true at the start of every turn in ResolveTurn; the special skill can clear them
    /// through its ref parameters.
    /// </summary>
    private bool isPlayerAttacking = true;
    private bool isEnemyAttacking = true;
    /// <summary>
    /// Set to 0.5 when combat starts and counted down in Update; marker moves and actions are
    /// ignored while it is 0 or more.
    /// </summary>
    private float combatStartDelay;
    private EnemyManager enemyManager;
    private CanvasManager canvasManager;
    private DisplayManager displayManager;
    private CustomEventsData customEventsData;
    private Skill_Base playerSpecialSkill;
    private CombatSelectionMarkerHandler markerHandler;
    private Player player;
    private Enemy enemyCombat;
    private Ground groundCombat;
    private Toolbox.CameraFollow cameraFollow;
    private Enums.Direction playerMove;
    /// <summary>
    /// playingCombatTurn blocks ActivateAction while a turn resolves; waitingForPlayerInput gates
    /// marker movement and the damage text effect in Update.
    /// </summary>
    private bool playingCombatTurn;
    private bool waitingForPlayerInput;
    /// <summary>
    /// Rolled once per turn in ResetTurn; it is the damage the enemy deals, before blocking, and
    /// the final value shown by the damage text effect.
    /// </summary>
    private int nextEnemyDamage;
    /// <summary>
    /// Holds every icon spawned by the last reroll. Broken icons stay here with Visible false until
    /// the next reroll destroys them.
    /// </summary>
    private List<EnemyArmorIcon> shieldIcons = new List<EnemyArmorIcon>();
    private TextMeshProUGUI enemyHealthValue;
    private HealthBar healthBarEnemy;
    private TextMeshProUGUI enemyDamageValue;
    private TextMeshProUGUI bossDamageValue;
    private Image enemyDamageIcon;
    private Image bossDamageIcon;
    private Tweener tweenPlayerTurnSprites;
    private Sequence seqEnemyHealth;
    private Sequence seqPlayerHealth;
    private RectTransform enemyInfo;
    private TrinketManager trinketManager;
    private TextMeshProUGUI playerHealthValue;
    /// <summary>
    /// When true, UpdateShields destroys and rerolls all icons; when false, it only recounts the
    /// visible ones. All four flags are reset to true at combat start.
    /// </summary>
    private bool randomizeShieldEachTurn = true;
    private bool shieldAllowArmorType = true;
    private bool shieldAllowWeaponType = true;
    private bool shieldAllowShieldType = true;
    private ScreenShake screenShake;
    /// <summary>
    /// Reset to true each turn in ResolveTurn and passed by ref to the special skill, which can
    /// turn off damage either way or stop the turn.
    /// </summary>
    private bool playerTakesNormalDamage = true;
    private bool playerDealsNormalDamage = true;
    private bool isCombatContinuing = true;
    private Transform shieldPositionWeapon;
    private Transform shieldPositionShield;
    private Transform shieldPositionArmor;
    /// <summary>
    /// Starts at the enemy's ShieldCount and drops by one for each shield broken; a reroll always
    /// places exactly this many icons.
    /// </summary>
    private int enemyNumberOfShieldsCurrent;
    private int weaponShieldCount;
    private int shieldShieldCount;
    private int armorShieldCount;
    private SoundType soundType = SoundType.Game_CombatHit_Strong;
    /// <summary>
    /// The visible icon with the highest Index of each type, which is the next one an attack of
    /// that type breaks; null when none of that type is visible.
    /// </summary>
    private EnemyArmorIcon lastIconWeapon;
    private EnemyArmorIcon lastIconArmor;
    private EnemyArmorIcon lastIconShield;
    private bool playerIsDead;
    /// <summary>
    /// Computed in ResolveTurn before the coroutine starts, so the coroutine uses the damage and
    /// shield count from before any shield breaks this turn.
    /// </summary>
    private ItemType attackType;
    private int attackTypeShieldCount;
    private int playerDamage;

    /// <summary>
    /// Invoked with true or false when combat starts or ends, and with false on death. It is called
    /// directly, so a subscriber must be attached or the call throws.
    /// </summary>
    public static Action<bool> PlayerCombat;

    public Ground GroundCombat => groundCombat;
    public Enemy EnemyCombat => enemyCombat;

    #region Setup
    /// <summary>
    /// Must run before any combat. It caches managers, subscribes Tick and finds UI objects by
    /// name; a missing object makes the following GetComponent call throw.
    /// </summary>
    internal void Setup(GameSetupManager gameSetupManager, Player player)
    {
        this.player = player;

        enemyManager = gameSetupManager.EnemyManager;
        canvasManager = gameSetupManager.CanvasManager;
        displayManager = gameSetupManager.DisplayManager;
        trinketManager = gameSetupManager.TrinketManager;
        customEventsData = gameSetupManager.CustomEventsData;
        playerSpecialSkill = gameSetupManager.GamePackage.GamePackage.CharacterPackage.ActiveCharacterMeta.Skill;

        // From here on, every tick checks the player's ground for an enemy while the player is out
        // of combat.
        TickManager.Tick += Tick;

        screenShake = gameSetupManager.GetComponent<ScreenShake>();
        markerHandler = GetComponent<CombatSelectionMarkerHandler>();
        markerHandler.Setup(player);

        healthBarEnemy = GameObject.Find("HealthbarEnemy").GetComponent<HealthBar>();
        enemyInfo = GameObject.Find("EnemyInfo").GetComponent<RectTransform>();
        enemyHealthValue = GameObject.Find("EnemyHealthValue").GetComponent<TextMeshProUGUI>();
        enemyDamageValue = GameObject.Find("EnemyDamageValue").GetComponent<TextMeshProUGUI>();
        enemyDamageIcon = GameObject.Find("EnemyIconDamage").GetComponent<Image>();
        bossDamageValue = GameObject.Find("BossDamageValue").GetComponent<TextMeshProUGUI>();
        bossDamageIcon = GameObject.Find("BossIconDamage").GetComponent<Image>();
        playerHealthValue = GameObject.Find("Health_Equipped_Health").transform.Find("HealthValue").GetComponent<TextMeshProUGUI>();
        cameraFollow = Camera.main.GetComponent<Toolbox.CameraFollow>();
        shieldPositionWeapon = GameObject.Find("ShieldAnchorWeapon").transform;
        shieldPositionArmor = GameObject.Find("ShieldAnchorArmor").transform;
        shieldPositionShield = GameObject.Find("ShieldAnchorShield").transform;

        gameSetupManager.GamePackage.GamePackage.CharacterPackage.ActiveCharacterMeta.Skill.Setup(gameSetupManager);
    }
    #endregion

    /// <summary>
    /// With no argument, scans all enemies for the first unstunned, non-spawn enemy on the player's
    /// ground. With a ground object, scans that ground's entities instead. An invincible boss
    /// teleports away rather than fighting.
    /// </summary>
    internal void CheckForCombat(GameObject groundObject = null)
    {
        if (player.InCombat)
            return;

        // Check Player ground.
        if (groundObject == null)
        {
            foreach (var enemy in enemyManager.Enemies)
            {
                if (enemy.Ground == player.Ground && !(enemy is EnemySpawn) && !enemy.Stunned)
                {
                    if (enemy is Boss)
                    {
                        Boss boss = enemy as Boss;
                        if (boss.IsInvincible == true)
                        {
                            boss.Teleport();
                            // The scan stops after the teleport, so no other enemy on the same
                            // ground starts combat on this call.
                            break;
                        }
                    }
                    SetCombatState(true, player.Ground.GetComponent<Ground>(), enemy);
                    break;
                }
            }
        }
        else // Check passed-in ground.
        {
            var ground = groundObject.GetComponent<Ground>();
            bool playerOnGround = false;
            bool enemyOnGround = false;
            Enemy targetEnemy = null;

            // Grounds with this tile type never start combat through this path.
            if (ground.Tile.TileType == BlueprintManager.TileType.NeckenRock)
            {
                return;
            }

            // The check runs after each entity, so combat starts as soon as both the player and an
            // enemy have been seen. targetEnemy is the last enemy met up to that point.
            foreach (var entity in ground.Entities)
            {
                if (entity == player)
                {
                    playerOnGround = true;
                }
                else if (entity is Enemy && !(entity is EnemySpawn))
                {
                    enemyOnGround = true;
                    targetEnemy = entity as Enemy;
                }
                if (enemyOnGround == true && playerOnGround == true && !(targetEnemy.Stunned))
                {
                    if (targetEnemy is Boss)
                    {
                        Boss boss = targetEnemy as Boss;
                        // Unlike the scan above, a teleport here also needs player controls
                        // enabled; otherwise an invincible boss falls through and combat starts.
                        if (boss.IsInvincible == true && GameManager.PlayerControlsEnabled == true)
                        {
                            boss.Teleport();
                            return;
                        }
                    }
                    SetCombatState(true, ground, targetEnemy);

                    return;
                }
            }
        }
    }

    /// <summary>
    /// Starts combat directly with the given pair, without the stun, spawn or boss checks used by
    /// CheckForCombat.
    /// </summary>
    internal void StartCombatBuilding(Ground ground, Enemy enemy)
    {
        if (player.InCombat)
            return;

        SetCombatState(true, ground, enemy);
    }

    /// <summary>
    /// Marks the item as temporary, so HandlePlayerItemDamage never takes body health from it and
    /// combat end removes it.
    /// </summary>
    private void AddTempArmor()
    {
        GameObject item = Instantiate(prefabItemNoArmor);

        player.TryTakeItem(item.GetComponent<Item>(), true, true);
        player.HasTempArmor = true;
        canvasManager.SpecialHideBodyBar(true);
    }

    /// <summary>
    /// Passing true requires a non-null ground and enemy, since both are used at once. Passing
    /// false tears down the tile, enemy, temporary armor, camera and markers.
    /// </summary>
    private void SetCombatState(bool isCombat, Ground ground = null, Enemy enemy = null)
    {
        PlayerCombat(isCombat);
        markerHandler.SetMarkerParent();

        canvasManager.SetCombatCanvas(isCombat, player, enemy, !playerSpecialSkill.OverrideShowResourcesInCombat);
        player.InCombat = isCombat;
        playingCombatTurn = isCombat;
        waitingForPlayerInput = isCombat;

        if (isCombat)
        {
            AudioManager.PlayAudio(SoundType.Game_CombatEnter);

            playerSpecialSkill.SetupCombatStart();

            enemyCombat = enemy;
            enemyCombat.InCombat = true;

            // Each combat starts from the enemy's full shield count with all shield types allowed
            // and rerolling on.
            enemyNumberOfShieldsCurrent = enemyCombat.ShieldCount;
            randomizeShieldEachTurn = true;
            shieldAllowArmorType = true;
            shieldAllowShieldType = true;
            shieldAllowWeaponType = true;
            groundCombat = ground;
            groundCombat.Tile.SetCombat(true, player);

            // For example, a ground at (3,2,0) with cameraDisplace (0,1,0) gives (3,3,0), and z is
            // then replaced by cameraZoomCombatZ.
            Vector3 targetPosition = groundCombat.transform.position + cameraDisplace;
            targetPosition.z = cameraZoomCombatZ;

            cameraFollow.CameraZoomIn(cameraZoomCombat, cameraZoomDuration, targetPosition);

            // Cleared before the body check, so only armor added in this call counts as temporary.
            player.HasTempArmor = false;

            if (!player.HasItemBody)
            {
                AddTempArmor();
                canvasManager.UpdateCombatCanvas(player, enemy);
            }

            // Needs enemyCombat set: it rolls the first damage and spawns the first shields.
            ResetTurn(true);

            combatStartDelay = 0.5f;

            // Spawn enemies are not turned to face the player.
            if (!(enemyCombat is EnemySpawn))
            {
                enemyCombat.FaceLeft();
            }

            player.FaceRight();
            enemyHealthValue.text = $"{enemyCombat.Health}/{enemyCombat.MaxHealth}";
            // This first number is an independent roll; the damage text effect started in
            // ResetTurn later replaces it with nextEnemyDamage.
            enemyDamageValue.text = enemyCombat.GetRandomDamage.ToString();
            SetEnemyHealthBarAmount();

            markerHandler.ShowMarker(true);
            markerHandler.UpdateMarker();

            canvasManager.ShowHealthBarsCombat();
        }
        else
        {
            if (!player.IsDead())
            {
                player.SetPose(Player.EnumPose.Normal);
            }

            if (groundCombat)
                groundCombat.Tile.SetCombat(false, player);

            groundCombat = null;

            if (enemyCombat)
            {
                // A defeated enemy keeps InCombat set; only a surviving enemy is released.
                if (enemyCombat.Health <= 0)
                {
                    enemyCombat = null;
                }
                else
                {
                    enemyCombat.InCombat = false;
                    enemyCombat = null;
                }
            }

            if (!player.IsDead())
            {
                // Temporary armor is removed only if the player is alive and still wears a body
                // item.
                if (player.HasTempArmor && player.HasItemBody)
                {
                    player.HasTempArmor = false;
                    player.RemoveItem(ItemType.Body, false);
                    canvasManager.SpecialHideBodyBar(false);
                }
            }

            cameraFollow.CameraZoomOut(cameraZoomDuration);

            canvasManager.ResetDamageModifiers(player);
            canvasManager.HideHealthBarsCombat();

            markerHandler.HideMarker();
        }
    }

    /// <summary>
    /// In reroll mode, destroys all icons and picks random allowed types until the three counts add
    /// up to enemyNumberOfShieldsCurrent, then stacks each type downward from its anchor. Otherwise
    /// it counts the visible icons and refreshes the last-icon fields. Either way, the counts are
    /// then sent to the canvas.
    /// </summary>
    private void UpdateShields(bool instantEffect = true)
    {
        if (randomizeShieldEachTurn)
        {
            // These are vertical spacings in local units: 56.25 for stacks under 6, 37.5 for 6 to
            // 8 and 23.4375 for 9 or more. For example, 7 weapon shields are spaced 37.5 apart, so
            // the seventh sits 225 below the anchor.
            float dur1 = 75f / 4f * 3f;
            float dur2 = 50f / 4f * 3f;
            float dur3 = 31.25f / 4f * 3f;

            for (int i = 0; i < shieldIcons.Count; i++)
            {
                Destroy(shieldIcons[i].gameObject);
            }

            shieldIcons.Clear();

            weaponShieldCount = 0;
            shieldShieldCount = 0;
            armorShieldCount = 0;

            // Each pass adds one icon of an allowed type or skips a disallowed pick, so the loop
            // needs at least one allowed type whenever shields remain. DisableRandomShieldType
            // turns off only one type at a time.
            while (enemyNumberOfShieldsCurrent != weaponShieldCount + shieldShieldCount + armorShieldCount)
            {
                int icon = UnityEngine.Random.Range(0, 3);

                if (icon == 0)
                    if (shieldAllowWeaponType == false)
                        continue;
                    else
                        weaponShieldCount++;
                else if (icon == 1)
                    if (shieldAllowShieldType == false)
                        continue;
                    else
                        shieldShieldCount++;
                else if (icon == 2)
                    if (shieldAllowArmorType == false)
                        continue;
                    else
                        armorShieldCount++;
            }

            // Index grows downward from 0, so the last icon stored is the lowest one, matching
            // SetLastShield's highest-Index rule.
            for (int i = 0; i < weaponShieldCount; i++)
            {
                float dur = weaponShieldCount < 6 ? dur1 : weaponShieldCount < 9 ? dur2 : dur3;
                GameObject magicOrb = Instantiate(prefabEnemyShieldIcon);
                magicOrb.transform.SetParent(shieldPositionWeapon.parent);
                magicOrb.transform.localPosition = shieldPositionWeapon.localPosition + new Vector3(0f, -i * dur, 0f);
                EnemyArmorIcon icon = magicOrb.GetComponent<EnemyArmorIcon>();
                icon.ItemType = ItemType.Weapon;
                icon.Index = i;
                shieldIcons.Add(icon);
                lastIconWeapon = icon;

                if (instantEffect == true)
                {
                    ApplyShieldEnterEffect(magicOrb, i);
                }
            }

            for (int i = 0; i < armorShieldCount; i++)
            {
                float dur = armorShieldCount < 6 ? dur1 : armorShieldCount < 9 ? dur2 : dur3;
                GameObject magicOrb = Instantiate(prefabEnemyShieldIcon);
                magicOrb.transform.SetParent(shieldPositionArmor.parent);
                magicOrb.transform.localPosition = shieldPositionArmor.localPosition + new Vector3(0f, -i * dur, 0f);
                EnemyArmorIcon icon = magicOrb.GetComponent<EnemyArmorIcon>();
                icon.ItemType = ItemType.Body;
                icon.Index = i;
                shieldIcons.Add(icon);
                lastIconArmor = icon;

                if (instantEffect == true)
                {
                    ApplyShieldEnterEffect(magicOrb, i);
                }
            }

            for (int i = 0; i < shieldShieldCount; i++)
            {
                float dur = shieldShieldCount < 6 ? dur1 : shieldShieldCount < 9 ? dur2 : dur3;
                GameObject magicOrb = Instantiate(prefabEnemyShieldIcon);
                magicOrb.transform.SetParent(shieldPositionShield.parent);
                magicOrb.transform.localPosition = shieldPositionShield.localPosition + new Vector3(0f, -i * dur, 0f);
                EnemyArmorIcon icon = magicOrb.GetComponent<EnemyArmorIcon>();
                icon.ItemType = ItemType.Shield;
                icon.Index = i;
                shieldIcons.Add(icon);
                lastIconShield = icon;

                if (instantEffect == true)
                {
                    ApplyShieldEnterEffect(magicOrb, i);
                }
            }
        }
        else
        {
            // Icons broken this combat stay in the list with Visible false and are left out of the
            // counts.
            weaponShieldCount = 0;
            shieldShieldCount = 0;
            armorShieldCount = 0;

            for (int i = 0; i < shieldIcons.Count; i++)
            {
                var icon = shieldIcons[i];
                if (icon.Visible == true)
                {
                    if (icon.ItemType == ItemType.Body)
                        armorShieldCount++;
                    else if (icon.ItemType == ItemType.Shield)
                        shieldShieldCount++;
                    else if (icon.ItemType == ItemType.Weapon)
                        weaponShieldCount++;
                }
            }

            SetLastShield(ItemType.Body);
            SetLastShield(ItemType.Weapon);
            SetLastShield(ItemType.Shield);
        }

        // Sent in the order armor, weapon, shield.
        canvasManager.SetShieldResistances(armorShieldCount, weaponShieldCount, shieldShieldCount);
    }

    private void ApplyAllShieldEnterEffects()
    {
        for (int i = 0; i < shieldIcons.Count; i++)
        {
            ApplyShieldEnterEffect(shieldIcons[i].gameObject, i);
        }
    }

    /// <summary>
    /// Hides the icon, shifts it by a random offset (x in -50 to 50, y in -60 to -20), then fades
    /// it in over 0.25 s and tweens it back over 0.2 s. Both start after 0.1 s times order, so
    /// order 3 waits 0.3 s.
    /// </summary>
    private void ApplyShieldEnterEffect(GameObject enemyShieldIcon, int order)
    {
        float delayMultiplier = 0.1f;
        float randRanX = 50f;

        float x = UnityEngine.Random.Range(-randRanX, randRanX);
        float y = UnityEngine.Random.Range(-60f, -20f);


        Vector3 offset = new Vector3(x, y, 0f);

        Image image = enemyShieldIcon.GetComponent<Image>();
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
        image.DOFade(1f, 0.25f).SetDelay(delayMultiplier * order);
        enemyShieldIcon.transform.localPosition += offset;
        enemyShieldIcon.transform.DOLocalMove(enemyShieldIcon.transform.localPosition - offset, 0.2f).SetDelay(delayMultiplier * order);
    }

    private void Tick()
    {
        if (player.InCombat == false)
            CheckForCombat();
    }

    /// <summary>
    /// Sets Visible false at once, so counts and SetLastShield skip the icon while it animates. It
    /// jumps 200 down and 5 to 55 left over 1 s and fades to transparent red after 0.25 s; the icon
    /// object stays in shieldIcons.
    /// </summary>
    private void ApplyShieldBrokenEffect(GameObject enemyShieldIcon)
    {
        float delay1 = 0.25f;
        float x = 30 + UnityEngine.Random.Range(-25f, 25f);
        float y = 200;

        Vector3 offset = new Vector3(x, y, 0f);

        EnemyArmorIcon icon = enemyShieldIcon.GetComponent<EnemyArmorIcon>();
        icon.Visible = false;
        enemyShieldIcon.GetComponent<Image>().DOColor(new Color(1f, 0f, 0f, 0f), 0.5f).SetDelay(delay1);
        enemyShieldIcon.transform.DOLocalJump(enemyShieldIcon.transform.localPosition - offset, 100f, 1, 1f)
            .OnComplete(() =>
            {
                DestroyShield(enemyShieldIcon);
            });

        AudioManager.PlayAudioRandomPitch(SoundType.Game_CombatHit_ShieldBreak, 0.75f, 1.25f);
    }

    private void DestroyShield(GameObject enemyShieldIcon)
    {
    }

    /// <summary>
    /// Maps health onto 10 segments, rounding down. For example, 3 of 7 health gives 10/7*3 = 4.28,
    /// so 4 segments; 1 of 20 gives 0.5, raised to 1 so a living enemy always shows a segment.
    /// </summary>
    private void SetEnemyHealthBarAmount()
    {
        int bars = (int)(10f / enemyCombat.MaxHealth * enemyCombat.Health);
        if (bars == 0 && enemyCombat.Health > 0)
            bars = 1;
        healthBarEnemy.SetBarValue(bars, 0, 0, 10, new int[] { 0 }, advanceVisual: false, subtractVisual: false);
    }

    /// <summary>
    /// Does not call SetCombatState: the player stays InCombat, and playerIsDead stops Update for
    /// good.
    /// </summary>
    private void PlayerDied()
    {
        waitingForPlayerInput = false;
        PlayerCombat(false);

        playerIsDead = true;
    }

    internal void UpdateUISelection(Enums.Direction direction)
    {
        if (waitingForPlayerInput == false)
            return;

        if (combatStartDelay >= 0f)
            return;

        if (markerHandler.TryMoveMarker(direction))
        {
            AudioManager.PlayAudioRandomPitch(SoundType.Menu_Click, 0.75f, 1.25f);
        }
    }

    /// <summary>
    /// Marker indices 0 to 3 map to Left (body), Up (weapon), Right (shield) and Down (skill). Up
    /// and Right need the matching item; a refused choice shows feedback and plays no turn.
    /// </summary>
    internal void ActivateAction()
    {
        if (playingCombatTurn)
            return;

        if (combatStartDelay >= 0f)
            return;

        var index = markerHandler.MarkerIndex;

        if (index == 0) /* Left */
            playerMove = Enums.Direction.Left;
        else if (index == 1 && player.HasItemWeapon) /* UP */
            playerMove = Enums.Direction.Up;
        else if (index == 2 && player.HasItemShield) /* RIGHT */
            playerMove = Enums.Direction.Right;
        else if (index == 3) /* DOWN */
            playerMove = Enums.Direction.Down;
        else
        {
            AudioManager.PlayAudio(SoundType.Game_CombatPickedUnavailable);

            // Only indices 0 to 2 get a message; any other refused index shows empty text.
            string text = "";
            if (index == 0)
                text = "ARMOR REQUIRED!";
            else if (index == 1)
                text = "WEAPON REQUIRED!";
            else if (index == 2)
                text = "SHIELD REQUIRED!";

            canvasManager.CreatePlayerFeedback(player.gameObject, new Vector3(0f, 1f, 0f), text);
            return;
        }

        ResolveTurn();
    }

    /// <summary>
    /// The start delay keeps counting below zero once, so the &gt;= 0 checks elsewhere open input
    /// after about 0.5 s.
    /// </summary>
    private void Update()
    {
        if (playerIsDead == true)
            return;

        if (combatStartDelay >= 0f)
        {
            combatStartDelay -= Time.deltaTime;
        }

        if (waitingForPlayerInput == true)
        {
            UpdateDamageTextEffect();
        }
    }

    /// <summary>
    /// Order matters: the attack type decides the shield count, which then decides the hit sound
    /// and the damage. playingCombatTurn is set first so a second ActivateAction cannot start
    /// another turn.
    /// </summary>
    private void ResolveTurn()
    {
        playingCombatTurn = true;

        isPlayerAttacking = true;
        isEnemyAttacking = true;

        attackType = GetAttackType();
        playerTakesNormalDamage = true;
        playerDealsNormalDamage = true;
        isCombatContinuing = true;
        attackTypeShieldCount = GetShieldMarkerCount(attackType);
        soundType = attackTypeShieldCount > 0 ? SoundType.Game_CombatHit_Armored : SoundType.Game_CombatHit_Strong;
        HandleAnalyticsAttackType();
        playerDamage = GetPlayerDamage();
        markerHandler.HideMarker();
        StartCoroutine(CoResolveTurn());
    }

    /// <summary>
    /// The waits add up to about 2.1 s when the enemy survives, plus 0.25 s if the damage text was
    /// still cycling. Enemy presence and health are checked again before the counterattack, since
    /// the player's hit may have killed it.
    /// </summary>
    IEnumerator CoResolveTurn()
    {
        float waitTimer = 0.25f;

        yield return new WaitForSeconds(waitTimer);

        canvasManager.FlashAttackType(attackType);
        if (isDamageTextEffectPlaying)
        {
            StopDamageTextEffect();
            yield return new WaitForSeconds(waitTimer);
        }

        if (playerMove == Enums.Direction.Down)
        {
            // The skill can change all five flags. If it clears isCombatContinuing, the coroutine
            // stops before EndCombatTurn and leaves playingCombatTurn set.
            playerSpecialSkill.Activate(ref isPlayerAttacking,
                ref isCombatContinuing, ref playerTakesNormalDamage,
                ref playerDealsNormalDamage, ref isEnemyAttacking);

            if (isCombatContinuing == false)
            {
                yield break;
            }
        }

        canvasManager.UpdateCombatCanvas(player, enemyCombat);

        if (isPlayerAttacking == true)
        {
            player.transform.DOPunchPosition(new Vector3(combatantMovementX, 0f, 0f), combatantMovementDuration, combatantMovementVibrato, combatantMovementElasticity);
            enemyCombat.transform.DOPunchPosition(new Vector3(combatantMovementX * 0.75f, 0f, 0f),
                combatantMovementDuration, combatantMovementVibrato,
                combatantMovementElasticity).SetDelay(combatantMovementDuration * 0.25f);
        }

        SetPlayerPose();

        yield return new WaitForSeconds(waitTimer / 2f);

        if (isPlayerAttacking == true)
        {
            // Uses playerDamage from ResolveTurn, computed before the skill ran.
            DamageEnemyHealth();
        }
        // Runs even when the player did not attack; a skill turn has attack type Skill and changes
        // no item.
        HandlePlayerItemDamage();
        // A skill turn that did not attack plays no hit or death sound.
        if (playerMove != Enums.Direction.Down || isPlayerAttacking == true)
        {
            if (enemyCombat.Health > 0)
            {
                AudioManager.PlayAudio(soundType);
            }
            else
            {
                AudioManager.PlayAudio(SoundType.Game_EnemyDeath);
            }
        }

        yield return new WaitForSeconds(waitTimer);

        player.SetPose(Player.EnumPose.Normal);

        yield return new WaitForSeconds(waitTimer / 2f);

        // Breaks the lowest shield of the attacked type; skill turns break nothing.
        RemoveLastShield();

        yield return new WaitForSeconds(waitTimer * 2f);

        if ((isEnemyAttacking == true)  && enemyCombat != null && enemyCombat.Health > 0)
        {
            enemyCombat.transform.DOPunchPosition(new Vector3(-combatantMovementX, 0f, 0f), combatantMovementDuration, combatantMovementVibrato, combatantMovementElasticity);
            player.transform.DOPunchPosition(new Vector3(-combatantMovementX * 0.75f, 0f, 0f),
                combatantMovementDuration, combatantMovementVibrato,
                combatantMovementElasticity).SetDelay(combatantMovementDuration * 0.25f);
            AudioManager.PlayAudioRandomPitch(SoundType.Game_CombatHit_Normal, 0.9f, 1.1f);
        }

        yield return new WaitForSeconds(waitTimer / 2f);

        // The block is chosen from the player's move, and the Down move gets none.
        if (enemyCombat != null && enemyCombat.Health > 0)
        {
            if (isEnemyAttacking == true && playerTakesNormalDamage == true)
                DamagePlayerHealth(playerMove);
            yield return new WaitForSeconds(waitTimer);

            enemyCombat.JumpInPlace();

            yield return new WaitForSeconds(waitTimer);

            // With rerolling on, new shields replace the old ones after every turn the enemy
            // survives.
            UpdateShields();
        }
        yield return new WaitForSeconds(waitTimer);

        EndCombatTurn();
    }

    /// <summary>
    /// A living player who has beaten the enemy ends combat. A dead player is handled even if the
    /// enemy also died. Otherwise, an enemy with CanBreakCombat flees, and any other enemy gets
    /// another turn.
    /// </summary>
    private void EndCombatTurn()
    {
        if(enemyCombat == null || (enemyCombat.Health <= 0 && player.IsDead() == false))
        {
            SetCombatState(false);
        }
        else if(player.IsDead() == true)
        {
            PlayerDied();
        }
        else if (enemyCombat.CanBreakCombat == true)
        {
            BreakCombat();
        }
        else
        {
            ResetTurn(false);
        }
    }

    /// <summary>
    /// Shields are placed here only on the first turn; later turns get new shields at the end of
    /// CoResolveTurn. Player damage is sent to the canvas last, so it uses the current shield
    /// counts.
    /// </summary>
    private void ResetTurn(bool isFirstTurn)
    {
        nextEnemyDamage = enemyCombat.GetRandomDamage;
        playingCombatTurn = false;
        waitingForPlayerInput = true;
        playerMove = Enums.Direction.None;
        markerHandler.ResetTextScale();
        StartEnemyDamageTextEffect();

        if (isFirstTurn)
        {
            UpdateShields(true);
        }
        else
        {
            markerHandler.ShowMarker(false);
        }
        canvasManager.SetPlayerDamage(player, armorShieldCount, weaponShieldCount, shieldShieldCount);
    }

    private ItemType GetAttackType()
    {
        if (playerMove == Enums.Direction.Left)
            return ItemType.Body;
        else if (playerMove == Enums.Direction.Up)
            return ItemType.Weapon;
        else if (playerMove == Enums.Direction.Right)
            return ItemType.Shield;
        else if (playerMove == Enums.Direction.Down)
            return ItemType.Skill;
        else
            return ItemType.None;
    }

    /// <summary>
    /// Skill and None count no shields, so they get no reduction and the normal hit sound.
    /// </summary>
    private int GetShieldMarkerCount(ItemType type)
    {
        if (type == ItemType.Body)
            return armorShieldCount;
        else if (type == ItemType.Weapon)
            return weaponShieldCount;
        else if (type == ItemType.Shield)
            return shieldShieldCount;

        return 0;
    }

    /// <summary>
    /// The item's own damage after reduction by the shields of its type, plus the trinket bonus for
    /// that slot; with no item in that slot the damage is 0.
    /// </summary>
    private int GetPlayerDamage()
    {
        if (player.Item(attackType) == null)
            return 0;

        int damage = player.Item(attackType).GetDamageWithShieldReduction(attackTypeShieldCount);

        if (attackType == ItemType.Body)
        {
            damage += trinketManager.DamageBody_Extra();
        }
        else if (attackType == ItemType.Weapon)
        {
            damage += trinketManager.DamageWeapon_Extra();
        }
        else if (attackType == ItemType.Shield)
        {
            damage += trinketManager.DamageShield_Extra();
        }

        return damage;
    }

    /// <summary>
    /// Skill turns keep the current pose.
    /// </summary>
    private void SetPlayerPose()
    {
        if (attackType == ItemType.Body)
        {
            player.SetPose(Player.EnumPose.AttackBody);
        }
        else if (attackType == ItemType.Weapon)
        {
            player.SetPose(Player.EnumPose.AttackWeapon);
        }
        else if (attackType == ItemType.Shield)
        {
            player.SetPose(Player.EnumPose.AttackShield);
        }
    }

    private void HandleAnalyticsAttackType()
    {
        if (attackType == ItemType.Body)
        {
            customEventsData.Combat_BodyAttackCount++;
        }
        else if (attackType == ItemType.Weapon)
        {
            customEventsData.Combat_WeaponAttackCount++;
        }
        else if (attackType == ItemType.Shield)
        {
            customEventsData.Combat_ShieldAttackCount++;
        }
        else if (attackType == ItemType.Skill)
        {
            customEventsData.Combat_SkillAttackCount++;
        }
    }

    /// <summary>
    /// A body attack costs 1 body health unless the armor is temporary, then adds temporary armor
    /// if no body item is left. A weapon attack costs 1 weapon health. A shield attack costs 1
    /// shield health unless the shield trinket roll avoids it.
    /// </summary>
    private void HandlePlayerItemDamage()
    {
        bool avoidDamage = false;

        if (attackType == ItemType.Body)
        {
            if (avoidDamage == false)
            {
                if (player.HasItemBody == true && player.HasTempArmor == false)
                {
                    player.HealthBody -= 1;
                }
            }
            if (player.HasItemBody == false)
            {
                AddTempArmor();
            }
        }
        else if (attackType == ItemType.Weapon)
        {
            if (avoidDamage == false)
            {
                player.HealthWeapon -= 1;
            }
        }
        else if (attackType == ItemType.Shield)
        {
            if (trinketManager.ResultAvoidDamage_Shield() == false)
            {
                if (avoidDamage == false)
                {
                    player.HealthShield -= 1;
                }
            }
        }
    }
    /// <summary>
    /// Breaking a shield lowers the enemy's total, so the next reroll places one fewer icon.
    /// </summary>
    private void RemoveLastShield()
    {
        EnemyArmorIcon removedShield = null;

        if (attackType == ItemType.Body)
        {
            removedShield = lastIconArmor;
        }
        else if (attackType == ItemType.Weapon)
        {
            removedShield = lastIconWeapon;
        }
        else if (attackType == ItemType.Shield)
        {
            removedShield = lastIconShield;
        }

        if (removedShield != null)
        {
            enemyNumberOfShieldsCurrent--;
            ApplyShieldBrokenEffect(removedShield.gameObject);
        }

        SetLastShield(ItemType.Body);
        SetLastShield(ItemType.Weapon);
        SetLastShield(ItemType.Shield);
    }

    /// <summary>
    /// Breaks the lowest shield of a random type that still has one. It returns false when no
    /// shields remain.
    /// </summary>
    internal bool RemoveLastShieldRandom()
    {
        List<EnemyArmorIcon> list = new List<EnemyArmorIcon>();
        if(lastIconArmor != null)
        {
            list.Add(lastIconArmor);
        }
        if (lastIconShield != null)
        {
            list.Add(lastIconShield);
        }
        if (lastIconWeapon != null)
        {
            list.Add(lastIconWeapon);
        }
        if (list.Count == 0)
        {
            return false;
        }
        EnemyArmorIcon removedShield = list[UnityEngine.Random.Range(0, list.Count)];
        enemyNumberOfShieldsCurrent--;
        ApplyShieldBrokenEffect(removedShield.gameObject);
        SetLastShield(ItemType.Body);
        SetLastShield(ItemType.Weapon);
        SetLastShield(ItemType.Shield);
        return true;
    }

    /// <summary>
    /// Finds the visible icon of the type with the highest Index. For example, if weapon icons 0 to
    /// 3 exist and 3 is broken, icon 2 is stored; it is null when none is visible.
    /// </summary>
    private void SetLastShield(ItemType type)
    {
        EnemyArmorIcon lastShield = null;

        for (int i = 0; i < shieldIcons.Count; i++)
        {
            var shield = shieldIcons[i];

            if (shield.ItemType == type && shield.Visible == true)
            {
                if (lastShield == null)
                    lastShield = shield;
                else if (lastShield.Index < shield.Index)
                    lastShield = shield;
            }
        }

        if (type == ItemType.Body)
        {
            lastIconArmor = lastShield;
        }
        else if (type == ItemType.Weapon)
        {
            lastIconWeapon = lastShield;
        }
        else if (type == ItemType.Shield)
        {
            lastIconShield = lastShield;
        }
    }

    /// <summary>
    /// Damage is nextEnemyDamage minus the block of the slot used, floored at 0. For example, 5
    /// against BlockShield 2 deals 3, and against block 7 it deals 0.
    /// </summary>
    private void DamagePlayerHealth(Enums.Direction direction)
    {
        int damage = nextEnemyDamage;
        int block = 0;

        if(direction == Enums.Direction.Left)
        {
            block = player.BlockBody;
        }
        else if(direction == Enums.Direction.Up)
        {
            block = player.BlockWeapon;
        }
        else if(direction == Enums.Direction.Right)
        {
            block = player.BlockShield; 
        }
        else
        {
            block = 0;
        }

        damage = Mathf.Max(0, damage - block);

        player.AddResourceHealth(-damage, true);

        // Completing the previous sequence first puts the label back at normal scale and white
        // before the next punch.
        if (seqPlayerHealth != null)
            if (seqPlayerHealth.IsComplete() == false)
                seqPlayerHealth.Complete();

        float punchAmount = 0.25f;

        seqPlayerHealth = DOTween.Sequence();
        seqPlayerHealth.Append(playerHealthValue.transform.DOPunchScale(new Vector3(punchAmount, punchAmount, punchAmount), 0.5f, 10, 1f));
        // The punch lasts 0.5 s, so the label turns red over 0.375 s and back to white from 0.375
        // s over 0.125 s.
        seqPlayerHealth.Insert(0f, playerHealthValue.DOColor(Color.red, seqPlayerHealth.Duration() * 0.75f));
        seqPlayerHealth.Insert(seqPlayerHealth.Duration() * 0.75f, playerHealthValue.DOColor(Color.white, seqPlayerHealth.Duration() * 0.25f));

        screenShake.Shake();
    }

    /// <summary>
    /// The skill's flag can skip the damage while the label, bar and shake still play. Its sequence
    /// runs 0.25 s: red over 0.1875 s, white over the last 0.0625 s, with the enemy info panel
    /// shaking throughout.
    /// </summary>
    private void DamageEnemyHealth()
    {
        if (playerDealsNormalDamage == true)
        {
            enemyCombat.TakeDamage(playerDamage);
        }
        if (playerMove != Enums.Direction.Down || isPlayerAttacking == true)
        {
            enemyHealthValue.text = $"{enemyCombat.Health}/{enemyCombat.MaxHealth}";
            SetEnemyHealthBarAmount();

            if (seqEnemyHealth != null)
                if (seqEnemyHealth.IsComplete() == false)
                    seqEnemyHealth.Complete();

            float punchAmount = 1f;

            seqEnemyHealth = DOTween.Sequence();
            seqEnemyHealth.Append(enemyHealthValue.transform.DOPunchScale(new Vector3(punchAmount, punchAmount, punchAmount), 0.25f, 10, 1f));
            seqEnemyHealth.Insert(0f, enemyHealthValue.DOColor(Color.red, seqEnemyHealth.Duration() * 0.75f));
            seqEnemyHealth.Insert(seqEnemyHealth.Duration() * 0.75f, enemyHealthValue.DOColor(Color.white, seqEnemyHealth.Duration() * 0.25f));
            seqEnemyHealth.Insert(0f, enemyInfo.transform.DOShakePosition(seqEnemyHealth.Duration(), 40f, 40, 90f, false, true));

            screenShake.Shake();
        }
    }

    /// <summary>
    /// A fill fraction from 0 to 1; for example, 3 of 12 health gives 0.25.
    /// </summary>
    private float GetEnemyHealthBarFill(Enemy enemy)
    {
        if (enemy.Health <= 0)
            return 0f;

        return 1f / enemy.MaxHealth * enemy.Health;
    }

    /// <summary>
    /// Notifies the enemy before tearing down, while enemyCombat is still set.
    /// </summary>
    internal void BreakCombat()
    {
        AudioManager.PlayAudio(SoundType.Game_CombatFlee);

        enemyCombat.CombatAborted();
        SetCombatState(false);
    }

    internal void HandlePlayerLost()
    {
        if (player.InCombat == true)
        {
            canvasManager.SetCombatCanvas(false, player, null, hideResources: false);
        }
    }

    /// <summary>
    /// Returns true only the first time after combat start; afterwards, UpdateShields keeps the
    /// current icons and only recounts them.
    /// </summary>
    internal bool DisableRandomizeShieldsEachTurn()
    {
        if (randomizeShieldEachTurn == false)
            return false;

        randomizeShieldEachTurn = false;
        return true;
    }

    /// <summary>
    /// Enables all types, then disables one at random, so the next reroll uses only the other two;
    /// this lasts until combat restarts or the next call.
    /// </summary>
    internal void DisableRandomShieldType()
    {
        shieldAllowArmorType = true;
        shieldAllowWeaponType = true;
        shieldAllowShieldType = true;

        int type = Random.Range(0, 3);
        if (type == 0)
            shieldAllowArmorType = false;
        else if (type == 1)
            shieldAllowWeaponType = false;
        else if (type == 2)
            shieldAllowShieldType = false;
    }

    #region DamageText Effect

    /// <summary>
    /// State for the rolling enemy damage label shown while the player chooses a move.
    /// </summary>
    bool isDamageTextEffectPlaying = false;
    float damageTextShowTimer;
    float damageTextShowSpeed = 0.2f;
    float damageTextStopTimer;
    float damageTextStopTime = 1.1f;
    bool isLastTick = false;
    int lastDamageEffectRoll;
    Tween tweenSetDamageEffectText;
    Tween tweenSetDamageEffectIcon;

    private void StartEnemyDamageTextEffect()
    {
        isDamageTextEffectPlaying = true;
        damageTextShowTimer = 0f;
        damageTextStopTimer = damageTextStopTime;
        isLastTick = false;
    }

    /// <summary>
    /// The gap between numbers is 0.2*sin(elapsed), with elapsed = 1.1 - damageTextStopTimer. It
    /// starts near 0, so the numbers change almost every frame, and grows to about 0.178 s. After
    /// the 1.1 s run, one last 0.4 s pause ends the effect.
    /// </summary>
    private void UpdateDamageTextEffect()
    {
        if (isDamageTextEffectPlaying == true)
        {
            damageTextShowTimer -= Time.deltaTime;
            if (damageTextShowTimer <= 0f && isLastTick == false)
            {
                float speedModifier = Mathf.Sin(damageTextStopTime - damageTextStopTimer);
                damageTextShowTimer = damageTextShowSpeed * speedModifier;

                SetDamageEffectText();

                if (damageTextStopTimer <= 0f)
                {
                    damageTextShowTimer = damageTextShowSpeed * 2;
                    isLastTick = true;
                }
            }
            else if (damageTextShowTimer <= 0f && isLastTick == true)
            {
                StopDamageTextEffect();
            }

            damageTextStopTimer -= Time.deltaTime;
        }
    }
    /// <summary>
    /// Rerolls until the number differs from the last one shown. The loop runs only when the damage
    /// range is non-zero, so an enemy with fixed damage does not loop forever; it relies on each
    /// read returning a fresh roll.
    /// </summary>
    private void SetDamageEffectText()
    {
        var roll = enemyCombat.GetRandomDamage;
        if (enemyCombat.MaxDamage - enemyCombat.MinDamage > 0)
        {
            while (lastDamageEffectRoll == roll)
            {
                roll = enemyCombat.GetRandomDamage;
            }
        }
        lastDamageEffectRoll = roll;
        if (enemyCombat.IsBoss == true)
        {
            bossDamageValue.text = lastDamageEffectRoll.ToString();
        }
        else
        {
            enemyDamageValue.text = lastDamageEffectRoll.ToString();
        }
        PunchDamageText();
    }

    /// <summary>
    /// Completing earlier punches first stops overlapping scale tweens from leaving the label
    /// enlarged.
    /// </summary>
    private void PunchDamageText()
    {
        if (tweenSetDamageEffectText != null)
            tweenSetDamageEffectText.Complete();

        if (tweenSetDamageEffectIcon != null)
            tweenSetDamageEffectIcon.Complete();

        if (enemyCombat.IsBoss == true)
        {
            tweenSetDamageEffectText = bossDamageValue.transform.DOPunchScale(Vector3.one * 0.5f, 0.15f, 10, 1f);
            tweenSetDamageEffectIcon = bossDamageIcon.transform.DOPunchScale(Vector3.one * 0.5f, 0.15f, 10, 1f);
        }
        else
        {
            tweenSetDamageEffectText = enemyDamageValue.transform.DOPunchScale(Vector3.one * 0.5f, 0.15f, 10, 1f);
            tweenSetDamageEffectIcon = enemyDamageIcon.transform.DOPunchScale(Vector3.one * 0.5f, 0.15f, 10, 1f);
        }
    }
    private void SetDamageText()
    {
        if (enemyCombat.IsBoss == true)
        {
            bossDamageValue.text = nextEnemyDamage.ToString();
        }
        else
        {
            enemyDamageValue.text = nextEnemyDamage.ToString();
        }
    }
    /// <summary>
    /// Ends on the real nextEnemyDamage, whether the effect ran out or CoResolveTurn cut it short.
    /// </summary>
    private void StopDamageTextEffect()
    {
        isDamageTextEffectPlaying = false;
        SetDamageText();
        PunchDamageText();
    }
    #endregion
}
