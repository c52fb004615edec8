/*
 * Builds and runs the game's screen-space UI. It finds canvases and HUD widgets by scene object
 * name, shows and hides them, refreshes them from player and enemy state, and animates panels with
 * DOTween sequences. Setup must run before LateSetup: Setup caches references and sets up the
 * pickaxe and introduction widgets, and LateSetup sets the starting visibility, configures the
 * resource widgets and records the resting local positions that the hide callbacks restore. Combat
 * flow goes through SetCombatCanvas, the Show* methods and the damage and resistance setters,
 * while UpdateHUDResources pushes player values into the HUD. Floating text is spawned from
 * prefabs and given the shared canvas.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A MonoBehaviour whose prefabs and sprites are assigned in the inspector; every other reference
/// stays null until Setup runs.
/// </summary>
public class CanvasManager : MonoBehaviour
{
    /// <summary>
    /// Spawned by the Create* methods. The gather prefab serves collect feedback, and the combat
    /// prefab serves combat text and damage feedback; both are driven through a TextPlayerGather
    /// component.
    /// </summary>
    [SerializeField] GameObject prefabTextPlayerGather;
    [SerializeField] GameObject prefabTextPlayerCombat;
    [SerializeField] GameObject prefabTextPlayerDamage;
    [SerializeField] GameObject prefabTextPlayerFeedback;
    [SerializeField] GameObject prefabTextPlayerTrinket;

    /// <summary>
    /// Up/Down pairs chosen by SetShieldResistances: a Down sprite when that slot's count is
    /// positive, otherwise the Up sprite.
    /// </summary>
    [SerializeField] Sprite resistanceBodyUp;
    [SerializeField] Sprite resistanceBodyDown;
    [SerializeField] Sprite resistanceWeaponUp;
    [SerializeField] Sprite resistanceWeaponDown;
    [SerializeField] Sprite resistanceShieldUp;
    [SerializeField] Sprite resistanceShieldDown;

    [Space(20)]
    [SerializeField]
    CanvasManagerCraft               canvasManagerCraft;
    GameSetupManager                 gameSetupManager;
    Canvas                           canvas;
    GameObject                       canvasTileHud;
    GameObject                       canvasHud;
    GameObject                       canvasCombat;
    GameObject                       canvasGameOver;
    GameObject                       canvasExit;
    GameObject                       canvasBoss;
    GameObject                       canvasEnding;
    CanvasGroup                      canvasBossGroup;
    GameObject                       canvasError;
    /// <summary>
    /// The ten resource counters. LateSetup gives all of them the same start and end anchor
    /// positions.
    /// </summary>
    ResourceHUD                      resourceHUDWood, resourceHUDStone, resourceHUDCopper, resourceHUDIron, resourceHUDLeather, resourceHUDTin, resourceHUDCoal, resourceHUDSteel, resourceHUDBronze, resourceHUDKey;
    /// <summary>
    /// healthbarSkill comes from the same scene object as specialAttack, so flashing the skill
    /// attack tints the special-attack panel.
    /// </summary>
    HealthBarPlayer                  healthbarBody, healthbarWeapon, healthbarShield, healthbarSkill;
    HealthBar                        healthbarHealth;
    TextMeshProUGUI                  playerHealthValue;
    GameObject                       specialAttack;
    Image                            specialAttackIcon;
    TextMeshProUGUI                  specialAttackText;
    PickaxeUI                        pickaxeUI;
    GameObject                       hudBottom;
    /// <summary>
    /// These RectTransforms point at the same objects as the health bars and are used only to read
    /// resting positions in LateSetup.
    /// </summary>
    RectTransform healthbarHealthRect, healthbarBodyRect, healthbarShieldRect, healthbarWeaponRect;
    /// <summary>
    /// Resting local positions captured at the end of LateSetup. Each slide-out callback puts its
    /// element back here, so the next slide-in starts from the right spot.
    /// </summary>
    Vector2 startPositionHealth, startPositionBody, startPositionWeapon, startPositionShield, startPositionSpecial, startPositionEnemyInfo;
    RectTransform anchorPositionResourceStart, anchorPositionResourceEnd, healthbarBossRect;

    GameObject protectionBody;
    GameObject protectionWeapon;
    GameObject protectionShield;
    Image protectionBodyImage;
    Image protectionWeaponImage;
    Image protectionShieldImage;
    TextMeshProUGUI protectionIndicatorBody;
    TextMeshProUGUI protectionIndicatorWeapon;
    TextMeshProUGUI protectionIndicatorShield;
    TextMeshProUGUI enemyName;
    GameObject enemyInfo;
    GameObject gameOverContent;
    RectTransform anchorPositionGameOverStart, anchorPositionGameOverEnd;

    CanvasIntroduction canvasIntroductionControls;
    CanvasIntroduction canvasIntroductionCombat;
    CanvasIntroduction canvasIntroductionCraft;

    /// <summary>
    /// Whether each equipment bar is in its normal look. The flag makes SetHealthbarEnabled run
    /// only on a change from no item to item. It starts true, so the first update with an item
    /// skips re-enabling, and the first update without one applies the disabled look.
    /// </summary>
    bool healthbarBodyEnabled = true;
    bool healthbarWeaponEnabled = true;
    bool healthbarShieldEnabled = true;

    /// <summary>
    /// One sequence per animated element. The Show* methods, SetCombatCanvas and FlashAttackType
    /// complete the stored sequence before starting a new one, so two slides never fight over the
    /// same transform.
    /// </summary>
    Sequence seqShowHealthBarWeapon, seqShowHealthBarBody, seqShowHealthBar, seqShowHealthBarShield, seqShowHealthBarSpecial, seqFlashAttackType, seqEnemyInfo;

    /// <summary>
    /// Selects what UpdateHUDResources refreshes and which counter CantAfford flashes. All matches
    /// every branch of UpdateHUDResources, and None matches none.
    /// </summary>
    public enum HUDElement : int
    {
        None,
        Wood,
        Stone,
        Body,
        Weapon,
        Shield,
        All,
        Copper,
        Iron,
        Leather,
        Tin,
        Coal,
        Steel,
        Bronze,
        Key,
        Health
    }


    private enum BarType : int
    {
        Body,
        Weapon,
        Shield,
        Special,
    }


    public Canvas Canvas { get => canvas; }
    public CanvasManagerCraft CanvasManagerCraft => canvasManagerCraft;
    public CanvasIntroduction CanvasIntroductionControls => canvasIntroductionControls;
    public CanvasIntroduction CanvasIntroductionCraft => canvasIntroductionCraft;
    public GameObject CanvasBoss { get => canvasBoss; }

    public HealthBarPlayer HealthbarBody { get => healthbarBody; }
    public HealthBarPlayer HealthbarWeapon { get => healthbarWeapon; }
    public HealthBarPlayer HealthbarShield { get => healthbarShield; }


    /// <summary>
    /// Caches every UI reference by scene object name. GameObject.Find returns only active objects,
    /// so this must run while these objects are still active, before LateSetup turns most canvases
    /// off. If a name is missing, Find returns null and the GetComponent call after it throws.
    /// </summary>
    internal void Setup(GameSetupManager gameSetupManager)
    {
        this.gameSetupManager   = gameSetupManager;

        canvas                  = GameObject.Find("Canvas").GetComponent<Canvas>();
        canvasTileHud           = GameObject.Find("CanvasTileHUD");
        canvasHud               = GameObject.Find("CanvasHUD");
        canvasGameOver          = GameObject.Find("CanvasGameOver");
        canvasCombat            = GameObject.Find("CanvasCombat");
        canvasExit              = GameObject.Find("CanvasExit");
        canvasBoss              = GameObject.Find("CanvasBoss");
        canvasEnding            = GameObject.Find("CanvasEnding");
        // Kept for SetBossCanvas, which fades this group out before deactivating the boss canvas.
        canvasBossGroup         = canvasBoss.GetComponent<CanvasGroup>();

        canvasIntroductionControls = GameObject.Find("CanvasIntroductionControls").GetComponent<CanvasIntroduction>();
        canvasIntroductionCombat = GameObject.Find("CanvasIntroductionCombat").GetComponent<CanvasIntroduction>();
        canvasIntroductionCraft = GameObject.Find("CanvasIntroductionCraft").GetComponent<CanvasIntroduction>();

        canvasError             = GameObject.Find("CanvasError");
        resourceHUDWood         = GameObject.Find("ResourceWood").GetComponent<ResourceHUD>();
        resourceHUDStone        = GameObject.Find("ResourceStone").GetComponent<ResourceHUD>();
        resourceHUDCopper       = GameObject.Find("ResourceCopper").GetComponent<ResourceHUD>();
        resourceHUDIron         = GameObject.Find("ResourceIron").GetComponent<ResourceHUD>();
        resourceHUDLeather      = GameObject.Find("ResourceLeather").GetComponent<ResourceHUD>();
        resourceHUDTin          = GameObject.Find("ResourceTin").GetComponent<ResourceHUD>();
        resourceHUDCoal         = GameObject.Find("ResourceCoal").GetComponent<ResourceHUD>();
        resourceHUDSteel        = GameObject.Find("ResourceSteel").GetComponent<ResourceHUD>();
        resourceHUDBronze       = GameObject.Find("ResourceBronze").GetComponent<ResourceHUD>();
        resourceHUDKey          = GameObject.Find("ResourceKey").GetComponent<ResourceHUD>();

        healthbarBody           = GameObject.Find("Health_Equipped_Body").GetComponent<HealthBarPlayer>();
        healthbarWeapon         = GameObject.Find("Health_Equipped_Weapon").GetComponent<HealthBarPlayer>();
        healthbarShield         = GameObject.Find("Health_Equipped_Shield").GetComponent<HealthBarPlayer>();
        healthbarSkill          = GameObject.Find("Health_Equipped_Special").GetComponent<HealthBarPlayer>();
        healthbarHealth         = GameObject.Find("Health_Equipped_Health").GetComponent<HealthBar>();
        playerHealthValue       = GameObject.Find("HealthValue").GetComponent<TextMeshProUGUI>();
        // This is the object behind healthbarSkill; its Icon and Name children are filled from the
        // character's skill at the end of Setup.
        specialAttack           = GameObject.Find("Health_Equipped_Special");
        specialAttackIcon       = specialAttack.transform.Find("Icon").GetComponent<Image>();
        specialAttackText       = specialAttack.transform.Find("Name").GetComponent<TextMeshProUGUI>();

        pickaxeUI               = GameObject.Find("Pickaxe Group").GetComponent<PickaxeUI>();

        hudBottom = GameObject.Find("HUDBottom");

        healthbarHealthRect     = GameObject.Find("Health_Equipped_Health").GetComponent<RectTransform>();
        healthbarBodyRect       = GameObject.Find("Health_Equipped_Body").GetComponent<RectTransform>();
        healthbarShieldRect     = GameObject.Find("Health_Equipped_Shield").GetComponent<RectTransform>();
        healthbarWeaponRect     = GameObject.Find("Health_Equipped_Weapon").GetComponent<RectTransform>();
        anchorPositionResourceStart    = GameObject.Find("ResourceAnchorStart").GetComponent<RectTransform>();
        anchorPositionResourceEnd      = GameObject.Find("ResourceAnchorEnd").GetComponent<RectTransform>();

        protectionBody = GameObject.Find("ProtectionBody");
        protectionWeapon = GameObject.Find("ProtectionWeapon");
        protectionShield = GameObject.Find("ProtectionShield");
        protectionBodyImage     = GameObject.Find("ProtectionIconBody").GetComponent<Image>();
        protectionWeaponImage   = GameObject.Find("ProtectionIconWeapon").GetComponent<Image>();
        protectionShieldImage   = GameObject.Find("ProtectionIconShield").GetComponent<Image>();
        enemyName               = GameObject.Find("EnemyName").GetComponent<TextMeshProUGUI>();
        enemyInfo               = GameObject.Find("EnemyInfo");

        gameOverContent         = GameObject.Find("ContentGameOver");
        anchorPositionGameOverStart    = GameObject.Find("AnchorGameOverStart").GetComponent<RectTransform>();
        anchorPositionGameOverEnd      = GameObject.Find("AnchorGameOverEnd").GetComponent<RectTransform>();

        // Child widgets are set up only after every reference above is cached.
        pickaxeUI.Setup();

        canvasIntroductionControls.Setup(gameSetupManager);
        canvasIntroductionCombat.Setup(gameSetupManager);
        canvasIntroductionCraft.Setup(gameSetupManager);

        // The active character's skill supplies the icon and combat name shown on the
        // special-attack panel.
        CharacterMeta characterMeta = gameSetupManager.GamePackage.GamePackage.CharacterPackage.ActiveCharacterMeta;
        specialAttackIcon.sprite = characterMeta.Skill.IconSprite;
        specialAttackText.text = characterMeta.Skill.CombatName;
    }



    /// <summary>
    /// Second setup phase, run after Setup. SetupCanvas switches each canvas to its starting state:
    /// only the HUD and the controls introduction stay on. The resting positions are read last,
    /// after visibility and the player's own LateSetup.
    /// </summary>
    internal void LateSetup()
    {
        SetupCanvas     (canvasGameOver            , false                                );
        SetupCanvas     (canvasCombat              , false                                );
        SetupCanvas     (canvasExit                , false                                );
        SetupCanvas     (canvasHud                 , true                                 );
        SetupCanvas     (canvasBoss                , false                                );
        SetupCanvas     (canvasEnding              , false                                );

        SetupCanvas     (canvasIntroductionControls.gameObject  , true                    );
        SetupCanvas     (canvasIntroductionCombat.gameObject    , false                   );
        SetupCanvas     (canvasIntroductionCraft.gameObject     , false                   );

        SetupCanvas     (canvasError               , false                                );
        // The craft canvas manager gets this instance, so it can call back into the HUD.
        canvasManagerCraft.Setup(this);

        // Every resource counter receives the same pair of anchor local positions, taken from the
        // two anchor objects found in Setup.
        resourceHUDWood         .Setup(anchorPositionResourceStart.localPosition, anchorPositionResourceEnd.localPosition);      
        resourceHUDBronze       .Setup(anchorPositionResourceStart.localPosition, anchorPositionResourceEnd.localPosition);      
        resourceHUDCoal         .Setup(anchorPositionResourceStart.localPosition, anchorPositionResourceEnd.localPosition);      
        resourceHUDCopper       .Setup(anchorPositionResourceStart.localPosition, anchorPositionResourceEnd.localPosition);      
        resourceHUDIron         .Setup(anchorPositionResourceStart.localPosition, anchorPositionResourceEnd.localPosition);      
        resourceHUDKey          .Setup(anchorPositionResourceStart.localPosition, anchorPositionResourceEnd.localPosition);      
        resourceHUDLeather      .Setup(anchorPositionResourceStart.localPosition, anchorPositionResourceEnd.localPosition);      
        resourceHUDSteel        .Setup(anchorPositionResourceStart.localPosition, anchorPositionResourceEnd.localPosition);      
        resourceHUDStone        .Setup(anchorPositionResourceStart.localPosition, anchorPositionResourceEnd.localPosition);      
        resourceHUDTin          .Setup(anchorPositionResourceStart.localPosition, anchorPositionResourceEnd.localPosition);      

        // DisplayManager flags decide which bars show outside combat. HideHealthBarsCombat reads
        // the same flags to decide what to hide again. The special-attack panel always starts
        // hidden and appears only through ShowSpecialAttack.
        healthbarHealth.gameObject.SetActive(gameSetupManager.DisplayManager.ShowHealth);
        healthbarBody.gameObject.SetActive(gameSetupManager.DisplayManager.ShowHealthBody);
        healthbarWeapon.gameObject.SetActive(gameSetupManager.DisplayManager.ShowHealthWeapon);
        healthbarShield.gameObject.SetActive(gameSetupManager.DisplayManager.ShowHealthShield);
        specialAttack.SetActive(false);

        gameSetupManager.Player.LateSetup();
        // Captured from the current local positions, so the layout must be final at this point;
        // the AnimateOutComplete* callbacks and the enemy-info callback restore these values.
        startPositionEnemyInfo = enemyInfo.transform.localPosition;
        startPositionHealth = healthbarHealthRect.transform.localPosition;
        startPositionBody = healthbarBodyRect.transform.localPosition;
        startPositionWeapon = healthbarWeaponRect.transform.localPosition;
        startPositionShield = healthbarShieldRect.transform.localPosition;
        startPositionSpecial = specialAttack.transform.localPosition;
    }



    /// <summary>
    /// Builds a horizontal slide with a small overshoot, using world-space positions. Sliding in,
    /// the bar jumps 400 units left at once, even while the delay runs. It then moves in 0.25s to
    /// 50 units right of where it was and settles back in another 0.25s. For a bar at x=100 the
    /// path is -300, 150, 100. Sliding out runs 100, 150, -300. The caller stores the sequence and
    /// attaches any completion callback.
    /// </summary>
    internal Sequence AnimateHealthBar(GameObject healthBar, bool _in, float delay)
    {
        RectTransform rect = healthBar.GetComponent<RectTransform>();

        if (_in)
        {
            Vector3 start, end;
            start = rect.position;
            end = start + new Vector3(50, 0, 0);
            // The jump happens before the sequence starts. A delayed bar therefore waits
            // off-screen instead of flashing at its final spot.
            rect.position += new Vector3(-400, 0, 0);

            Sequence seq = DOTween.Sequence();
            seq.SetDelay(delay);
            seq.Append(rect.DOMove(end, 0.25f).SetEase(Ease.OutSine));
            seq.Append(rect.DOMove(start, 0.25f).SetEase(Ease.OutSine));
            return seq;
        }

        Vector3 start2, end2, end3;
        start2 = rect.position;
        end2 = start2 + new Vector3(50, 0, 0);
        end3 = start2 + new Vector3(-400, 0, 0);

        // The bar is left 400 units to the left. Callers that hide it attach an
        // AnimateOutComplete* callback to deactivate it and restore its resting local position.
        Sequence seqHealth = DOTween.Sequence();
        seqHealth.SetDelay(delay);
        seqHealth.Append(rect.DOMove(end2, 0.25f).SetEase(Ease.OutSine));
        seqHealth.Append(rect.DOMove(end3, 0.25f).SetEase(Ease.OutSine));

        return seqHealth;
    }

    /// <summary>
    /// Runs when a slide-out finishes. It deactivates the element and puts it back at its resting
    /// local position, undoing the 400-unit offset so the next slide-in measures from the correct
    /// start.
    /// </summary>
    void AnimateOutCompleteHealth()
    {
        healthbarHealth.gameObject.SetActive(false);
        healthbarHealth.transform.localPosition = startPositionHealth;

    }

    void AnimateOutCompleteBody()
    {
        healthbarBody.gameObject.SetActive(false);
        healthbarBody.transform.localPosition = startPositionBody;
    }

    void AnimateOutCompleteShield()
    {
        healthbarShield.gameObject.SetActive(false);
        healthbarShield.transform.localPosition = startPositionShield;
    }

    void AnimateOutCompleteWeapon()
    {
        healthbarWeapon.gameObject.SetActive(false);
        healthbarWeapon.transform.localPosition = startPositionWeapon;
    }

    void AnimateOutCompleteSpecial()
    {
        specialAttack.gameObject.SetActive(false);
        specialAttack.transform.localPosition = startPositionSpecial;
    }

    /// <summary>
    /// Temporary armor hides the body bar's display (ShowBar(false)); without it the bar is shown.
    /// </summary>
    internal void SpecialHideBodyBar(bool playerHasTempArmor)
    {
        healthbarBody.ShowBar(!playerHasTempArmor);
    }

    /// <summary>
    /// Slides the bars in one after another. Only a bar that actually starts sliding in adds 0.25s
    /// to the delay of the next. Example: health already visible (false, d=0), body hidden (slides
    /// at 0, d=0.25), weapon visible (d stays 0.25), shield hidden (slides at 0.25, d=0.5), special
    /// hidden (slides at 0.5).
    /// </summary>
    internal void ShowHealthBarsCombat()
    {
        float d = 0;
        float delay = 0.25f;
        d += ShowHealthBar(true, d) ? delay : 0;
        d += ShowHealthBarBody(true, d) ? delay : 0;
        d += ShowHealthBarWeapon(true, d) ? delay : 0;
        d += ShowHealthBarShield(true, d) ? delay : 0;
        d += ShowSpecialAttack(true, d) ? delay : 0;
    }

    /// <summary>
    /// Hides only the bars whose DisplayManager flag is off; bars the player sees outside combat
    /// stay put. The special-attack panel is always hidden. A Show* call with false never returns
    /// true, so each call made here adds 0.25s. With health and body flags off, health slides at 0,
    /// body at 0.25 and special at 0.5.
    /// </summary>
    internal void HideHealthBarsCombat()
    {
        float d = 0;
        float delay = 0.25f;
        if (!gameSetupManager.DisplayManager.ShowHealth)
        {
            d += ShowHealthBar        (false, d) ? 0 : delay;
        }
        if (!gameSetupManager.DisplayManager.ShowHealthBody)
        {
            d += ShowHealthBarBody    (false, d) ? 0 : delay;
        }
        if (!gameSetupManager.DisplayManager.ShowHealthWeapon)
        {
            d += ShowHealthBarWeapon  (false, d) ? 0 : delay;
        }
        if (!gameSetupManager.DisplayManager.ShowHealthShield)
        {
            d += ShowHealthBarShield  (false, d) ? 0 : delay;
        }
        d += ShowSpecialAttack        (false, d) ? 0 : delay;
    }

    /// <summary>
    /// Returns true only when a slide-in was started. It returns false for a missing bar, a bar
    /// already in the requested state, or any hide. The `if (healthbarHealth)` test uses Unity's
    /// object truthiness, so a destroyed component counts as missing.
    /// </summary>
    internal bool ShowHealthBar(bool enable = true, float delay = 0)
    {
        if (healthbarHealth)
        {
            // A slide still running is sent to its end state first, so the position and active
            // state checked below are final values, not mid-tween ones.
            if (seqShowHealthBar != null)
            {
                if (!seqShowHealthBar.IsComplete())
                {
                    seqShowHealthBar.Complete();
                }
            }


            // Acts only when the current state differs from the request. activeInHierarchy is also
            // false when a parent is inactive, so a bar under a hidden canvas counts as hidden.
            if (!healthbarHealth.gameObject.activeInHierarchy && enable || healthbarHealth.gameObject.activeInHierarchy && !enable)
            {
                // The bar is activated and snapped to its resting local position before
                // AnimateHealthBar reads its world position. That keeps the slide-in measured from
                // the same spot each time.
                if (enable)
                {
                    healthbarHealth.gameObject.SetActive(enable);
                    healthbarHealth.transform.localPosition = startPositionHealth;
                }

                seqShowHealthBar = AnimateHealthBar(healthbarHealth.gameObject, enable, delay);
                // Only a hide needs a completion step. A shown bar is already active and ends at
                // its resting position.
                if (!enable)
                {
                    seqShowHealthBar.OnComplete(AnimateOutCompleteHealth);
                }
                return enable;
            }
        }
        return false;
    }


    /// <summary>
    /// Same show/hide protocol as ShowHealthBar, for the body bar and its own sequence field and
    /// resting position.
    /// </summary>
    internal bool ShowHealthBarBody(bool enable = true, float delay = 0)
    {
        if (healthbarBody)
        {
            if (seqShowHealthBarBody != null)
            {
                if (!seqShowHealthBarBody.IsComplete())
                {
                    seqShowHealthBarBody.Complete();
                }
            }


            if (!healthbarBody.gameObject.activeInHierarchy && enable || healthbarBody.gameObject.activeInHierarchy && !enable)
            {
                if (enable)
                {
                    healthbarBody.gameObject.SetActive(enable);
                    healthbarBody.transform.localPosition = startPositionBody;
                }

                seqShowHealthBarBody = AnimateHealthBar(healthbarBody.gameObject, enable, delay);
                if (!enable)
                {
                    seqShowHealthBarBody.OnComplete(AnimateOutCompleteBody);
                }
                return enable;
            }
        }
        return false;
    }


    /// <summary>
    /// Pulses the bar of the given attack type. Body, Weapon, Shield and Skill map to their bars,
    /// and any other type returns with no effect. The bar's background image and sub-section image
    /// turn orange-red over 0.5s. They hold until 1s, then return to their earlier colors by 1.5s.
    /// </summary>
    internal void FlashAttackType(ItemType attackType)
    {
        HealthBarPlayer healthBar = null;
        if (attackType == ItemType.Body)
        {
            healthBar = healthbarBody;
        }
        else if (attackType == ItemType.Weapon)
        {
            healthBar = healthbarWeapon;
        }
        else if (attackType == ItemType.Shield)
        {
            healthBar = HealthbarShield;
        }
        else if (attackType == ItemType.Skill)
        {
            healthBar = healthbarSkill;
        }
        else
        {
            return;
        }

        Image fill = healthBar.BackgroundMain.transform.Find("BackgroundImage").GetComponent<Image>();
        Image subSection = healthBar.SubSection.GetComponent<Image>();

        // Completing the previous flash sends it to its end, which restores the colors of the bar
        // it flashed. Without this, a quick second flash on the same bar would read the orange-red
        // tint as the color to return to.
        if (seqFlashAttackType != null)
        {
            seqFlashAttackType.Complete();
            seqFlashAttackType = null;
        }


        Color preFill = fill.color;
        Color preSub = subSection.color;
        float t = 0.5f;
        Color attack = new Color(1, 0.263f, 0, 1);
        seqFlashAttackType = DOTween.Sequence();
        seqFlashAttackType.Insert(0, fill.DOColor(attack, t));
        seqFlashAttackType.Insert(0, subSection.DOColor(attack, t));
        seqFlashAttackType.Insert(1, fill.DOColor(preFill, t));
        seqFlashAttackType.Insert(1, subSection.DOColor(preSub, t));
    }


    /// <summary>
    /// Same show/hide protocol as ShowHealthBar, for the weapon bar.
    /// </summary>
    internal bool ShowHealthBarWeapon(bool enable = true, float delay = 0) 
    {
        if (healthbarWeapon)
        {
            if (seqShowHealthBarWeapon != null)
            {
                if (!seqShowHealthBarWeapon.IsComplete())
                {
                    seqShowHealthBarWeapon.Complete();
                }
            }


            if (!healthbarWeapon.gameObject.activeInHierarchy && enable || healthbarWeapon.gameObject.activeInHierarchy && !enable)
            {
                if (enable)
                {
                    healthbarWeapon.gameObject.SetActive(enable);
                    healthbarWeapon.transform.localPosition = startPositionWeapon;
                }

                seqShowHealthBarWeapon = AnimateHealthBar(healthbarWeapon.gameObject, enable, delay);
                if (!enable)
                {
                    seqShowHealthBarWeapon.OnComplete(AnimateOutCompleteWeapon);
                }
                return enable;
            }
        }
        return false;
    }


    /// <summary>
    /// Same show/hide protocol as ShowHealthBar, for the shield bar.
    /// </summary>
    internal bool ShowHealthBarShield(bool enable = true, float delay = 0)
    {
        if (healthbarShield)
        {
            if (seqShowHealthBarShield != null)
            {
                if (!seqShowHealthBarShield.IsComplete())
                {
                    seqShowHealthBarShield.Complete();
                }
            }


            if (!healthbarShield.gameObject.activeInHierarchy && enable || healthbarShield.gameObject.activeInHierarchy && !enable)
            {
                if (enable)
                {
                    healthbarShield.gameObject.SetActive(enable);
                    healthbarShield.transform.localPosition = startPositionShield;
                }

                seqShowHealthBarShield = AnimateHealthBar(healthbarShield.gameObject, enable, delay);
                if (!enable)
                {
                    seqShowHealthBarShield.OnComplete(AnimateOutCompleteShield);
                }
                return enable;
            }
        }
        return false;
    }


    /// <summary>
    /// Same show/hide protocol as ShowHealthBar, applied to the special-attack panel, which shares
    /// its object with healthbarSkill.
    /// </summary>
    internal bool ShowSpecialAttack(bool enable = true, float delay = 0) 
    {
        if (specialAttack)
        {
            if (seqShowHealthBarSpecial != null)
            {
                if (!seqShowHealthBarSpecial.IsComplete())
                {
                    seqShowHealthBarSpecial.Complete();
                }
            }


            if (!specialAttack.gameObject.activeInHierarchy && enable || specialAttack.gameObject.activeInHierarchy && !enable)
            {
                if (enable)
                {
                    specialAttack.gameObject.SetActive(enable);
                    specialAttack.transform.localPosition = startPositionSpecial;
                }

                seqShowHealthBarSpecial = AnimateHealthBar(specialAttack.gameObject, enable, delay);
                if (!enable)
                {
                    seqShowHealthBarSpecial.OnComplete(AnimateOutCompleteSpecial);
                }
                return enable;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the canvas active state and zeroes offsetMin and offsetMax, so the RectTransform's
    /// edges sit exactly on its anchors. With stretched anchors the canvas then fills its parent,
    /// whatever offsets were saved in the scene.
    /// </summary>
    internal void SetupCanvas(GameObject canvasObject, bool active = false)
    {
        canvasObject.SetActive(active);
        RectTransform rect = canvasObject.GetComponent<RectTransform>();
        Vector2 offset = new Vector2(0, 0);
        rect.offsetMin = offset;
        rect.offsetMax = offset;
    }


    /// <summary>
    /// Floating combat text uses the combat prefab but the same TextPlayerGather setup as the
    /// collect feedback; the caller's resource type is passed through unchanged.
    /// </summary>
    internal void CreateCombatText(GameObject objectToFollow, string text, Enums.Resource type )
    {
        GameObject textGo = Instantiate(prefabTextPlayerCombat);
        textGo.GetComponent<TextPlayerGather>().Setup(objectToFollow, canvas, text, type, false);
    }

    internal void CreateCollectFeedback(GameObject objectToFollow, string text, Enums.Resource type)
    {
        GameObject textGo = Instantiate(prefabTextPlayerGather);
        textGo.GetComponent<TextPlayerGather>().Setup(objectToFollow, canvas, text, type, false);
    }

    /// <summary>
    /// Overload that adds a displacement vector to the followed object's position.
    /// </summary>
    internal void CreateCollectFeedback(GameObject objectToFollow, Vector3 displace, string text, Enums.Resource type)
    {
        GameObject textGo = Instantiate(prefabTextPlayerGather);
        textGo.GetComponent<TextPlayerGather>().Setup(objectToFollow, canvas, text, type, displace, false);
    }

    internal void CreateDamageFeedback(GameObject objectToFollow, Vector3 displace, string text, Enums.Resource type)
    {
        GameObject textGo = Instantiate(prefabTextPlayerCombat);
        textGo.GetComponent<TextPlayerGather>().Setup(objectToFollow, canvas, text, type, displace, false);
    }

    /// <summary>
    /// Three ways to place player feedback: following an object, fixed at a static position, or
    /// following an object with a displacement. The last overload passes the displacement before
    /// the canvas, unlike the TextPlayerGather overloads.
    /// </summary>
    internal void CreatePlayerFeedback(GameObject objectToFollow, string text)
    {
        GameObject textGo = Instantiate(prefabTextPlayerFeedback);
        textGo.GetComponent<TextPlayerFeedback>().Setup(objectToFollow, canvas, text);
    }

    internal void CreatePlayerFeedback(Vector3 staticPosition,string text)
    {
        GameObject textGo = Instantiate(prefabTextPlayerFeedback);
        textGo.GetComponent<TextPlayerFeedback>().Setup(staticPosition, canvas, text);
    }

    internal void CreatePlayerFeedback(GameObject objectToFollow, Vector3 displace, string text)
    {
        GameObject textGo = Instantiate(prefabTextPlayerFeedback);
        textGo.GetComponent<TextPlayerFeedback>().Setup(objectToFollow, displace, canvas, text);
    }

    /// <summary>
    /// Trinket feedback carries a sprite as well as text.
    /// </summary>
    internal void CreateTrinketFeedback(GameObject objectToFollow, string text, Sprite image)
    {
        GameObject textGo = Instantiate(prefabTextPlayerTrinket);
        textGo.GetComponent<TextPlayerTrinket>().Setup(objectToFollow, canvas, text, image);
    }

    /// <summary>
    /// The checks are independent ifs, not else-ifs. All therefore refreshes every resource
    /// counter, the health bar and the three equipment bars in one call, while a single element
    /// refreshes only its own widget.
    /// </summary>
    internal void UpdateHUDResources(Player player, HUDElement hudElement)
    {
        if (hudElement == HUDElement.Stone || hudElement == HUDElement.All)
        {
            resourceHUDStone.UpdateValue(player.ResourceStone);
        }
        if (hudElement == HUDElement.Wood || hudElement == HUDElement.All)
        {
            resourceHUDWood.UpdateValue(player.ResourceWood);
        }
        if (hudElement == HUDElement.Copper || hudElement == HUDElement.All)
        {
            resourceHUDCopper.UpdateValue(player.ResourceCopper);
        }
        if (hudElement == HUDElement.Iron || hudElement == HUDElement.All)
        {
            resourceHUDIron.UpdateValue(player.ResourceIron);
        }
        if (hudElement == HUDElement.Leather || hudElement == HUDElement.All)
        {
            resourceHUDLeather.UpdateValue(player.ResourceLeather);
        }
        if (hudElement == HUDElement.Tin || hudElement == HUDElement.All)
        {
            resourceHUDTin.UpdateValue(player.ResourceTin);
        }
        if (hudElement == HUDElement.Coal || hudElement == HUDElement.All)
        {
            resourceHUDCoal.UpdateValue(player.ResourceCoal);
        }
        if (hudElement == HUDElement.Steel || hudElement == HUDElement.All)
        {
            resourceHUDSteel.UpdateValue(player.ResourceSteel);
        }
        if (hudElement == HUDElement.Bronze || hudElement == HUDElement.All)
        {
            resourceHUDBronze.UpdateValue(player.ResourceBronze);
        }
        if (hudElement == HUDElement.Key || hudElement == HUDElement.All)
        {
            resourceHUDKey.UpdateValue(player.ResourceKey);
        }
        if (hudElement == HUDElement.Health || hudElement == HUDElement.All)
        {
            SetHealthAmount(player);
        }
        if (hudElement == HUDElement.Body || hudElement == HUDElement.All)
        {
            // With an item equipped, the bar leaves the disabled look only if it was in it, then
            // takes the item's current values. With no item, the bar is zeroed and given the gray
            // disabled look, and its flag records that state.
            if (player.HasItemBody)
            {
                if (!healthbarBodyEnabled)
                {
                    healthbarBodyEnabled = true;
                    SetHealthbarEnabled(healthbarBody);
                }
                // Only the body bar adds the TrinketManager's extra damage to the value it shows;
                // weapon and shield show the player's damage as is.
                int d = gameSetupManager.TrinketManager.DamageBody_Extra();

                healthbarBody.SetBarValue(player.HealthBody, player.DamageBody + d, player.BlockBody, player.Items[ItemType.Body].MaxHealth, player.Items[ItemType.Body].DamageHeightArray);
            }
            else
            {
                // An empty bar: all values zero and a ten-entry damage-height array, every entry
                // zero.
                healthbarBody.SetBarValue(0, 0, 0, 0, new int[10] );
                SetHealthbarDisabled(healthbarBody);
                healthbarBodyEnabled = false;
            }
        }
        if (hudElement == HUDElement.Weapon || hudElement == HUDElement.All)
        {
            if (player.HasItemWeapon)
            {
                if (!healthbarWeaponEnabled)
                {
                    healthbarWeaponEnabled = true;
                    SetHealthbarEnabled(healthbarWeapon);
                }
                healthbarWeapon.SetBarValue(player.HealthWeapon, player.DamageWeapon, player.BlockWeapon, player.Items[ItemType.Weapon].MaxHealth, player.Items[ItemType.Weapon].DamageHeightArray);
            }
            else
            {
                healthbarWeapon.SetBarValue(0, 0, 0, 0, new int[10]);
                SetHealthbarDisabled(healthbarWeapon);
                healthbarWeaponEnabled = false;
            }
        }
        if (hudElement == HUDElement.Shield || hudElement == HUDElement.All)
        {
            if (player.HasItemShield)
            {
                if (!healthbarShieldEnabled)
                {
                    healthbarShieldEnabled = true;
                    SetHealthbarEnabled(healthbarShield);
                }
                healthbarShield.SetBarValue(player.HealthShield, player.DamageShield, player.BlockShield, player.Items[ItemType.Shield].MaxHealth, player.Items[ItemType.Shield].DamageHeightArray);
            }
            else
            {
                healthbarShield.SetBarValue(0, 0, 0, 0, new int[10]);
                SetHealthbarDisabled(healthbarShield);
                healthbarShieldEnabled = false;
            }
        }
    }

    /// <summary>
    /// Maps health onto 10 bar segments by truncation. With MaxHealth 30 and Health 7, 10/30*7 =
    /// 2.33 becomes 2. With Health 2 the result 0.67 truncates to 0 and is raised to 1, so a living
    /// player never sees an empty bar; only Health 0 shows 0 segments.
    /// </summary>
    void SetHealthAmount(Player player)
    {
        int healthShowMax = 10;
        int healthAmount = (int)((float)healthShowMax / player.MaxHealth * player.Health);
        if (healthAmount == 0 && player.Health > 0)
        {
            healthAmount = 1;
        }
        // The bar is told whether health dropped since the last recorded value, comparing
        // LastHealth with Health.
        bool playerGetsDamage = player.LastHealth > player.Health;


        healthbarHealth.SetBarValue(healthAmount, 0, 0, healthShowMax, new int[10], false, playerGetsDamage);
        // The text shows the exact numbers, for example "7/30", while the bar shows the rounded
        // segments.
        playerHealthValue.text = player.Health + "/" + player.MaxHealth;
    }


    /// <summary>
    /// Gray look for a slot with no item: no border color, gray icon, damage and block parts
    /// hidden, and the icon's Disabled child image shown. SetHealthbarEnabled reverses each of
    /// these steps. Both accept HealthBar, so the HealthBarPlayer fields passed in derive from it.
    /// </summary>
    void SetHealthbarDisabled(HealthBar healthbar)
    {
        healthbar.ColorBorder(Color.clear);
        healthbar.Icon.GetComponent<Image>().color = Color.gray;
        healthbar.DamageObject.SetActive(false);
        healthbar.BlockObject.SetActive(false);
        healthbar.Icon.transform.Find("Disabled").GetComponent<Image>().enabled = true;
    }

    void SetHealthbarEnabled(HealthBar healthbar)
    {
        healthbar.ColorBorder(Color.white);
        healthbar.Icon.GetComponent<Image>().color = Color.white;
        healthbar.DamageObject.SetActive(true);
        healthbar.BlockObject.SetActive(true);
        healthbar.Icon.transform.Find("Disabled").GetComponent<Image>().enabled = false;
    }


    /// <summary>
    /// Maps an item type to its HUD element and refreshes just that part. Types without a branch,
    /// such as Skill, refresh nothing.
    /// </summary>
    internal void UpdateHUDSources(Player player, ItemType type)
    {
        if (type == ItemType.Body)
        {
            UpdateHUDResources(player, HUDElement.Body);
        }
        else if (type == ItemType.Weapon)
        {
            UpdateHUDResources(player, HUDElement.Weapon);
        }
        else if (type == ItemType.Shield)
        {
            UpdateHUDResources(player, HUDElement.Shield);
        }
        else if (type == ItemType.Health)
        {
            UpdateHUDResources(player, HUDElement.Health);
        }
    }

    /// <summary>
    /// A null pickaxe is passed on as null, and the pickaxe itself otherwise.
    /// </summary>
    internal void UpdateHUDPickaxe(Pickaxe pickaxe)
    {
        if (pickaxe == null)
        {
            pickaxeUI.Fill(null);
        }
        else
        {
            pickaxeUI.Fill(pickaxe);
        }
    }

    /// <summary>
    /// Flashes the counter of the resource that could not be paid. Elements without a counter here
    /// (Body, Weapon, Shield, Health, All, None) are ignored.
    /// </summary>
    internal void CantAfford(HUDElement resource)
    {
        if (resource == HUDElement.Stone)
        {
            resourceHUDStone.CantAfford();
        }
        else if (resource == HUDElement.Copper)
        {
            resourceHUDCopper.CantAfford();
        }
        else if (resource == HUDElement.Iron)
        {
            resourceHUDIron.CantAfford();
        }
        else if (resource == HUDElement.Wood)
        {
            resourceHUDWood.CantAfford();
        }
        else if (resource == HUDElement.Leather)
        {
            resourceHUDLeather.CantAfford();
        }
        else if (resource == HUDElement.Tin)
        {
            resourceHUDTin.CantAfford();
        }
        else if (resource == HUDElement.Coal)
        {
            resourceHUDCoal.CantAfford();
        }
        else if (resource == HUDElement.Steel)
        {
            resourceHUDSteel.CantAfford();
        }
        else if (resource == HUDElement.Bronze)
        {
            resourceHUDBronze.CantAfford();
        }
        else if (resource == HUDElement.Key)
        {
            resourceHUDKey.CantAfford();
        }
    }

    /// <summary>
    /// Fades the HUD and the controls introduction out over 0.5s and hides the tile HUD at once,
    /// then starts the game-over reveal.
    /// </summary>
    internal void HandlePlayerLost(GameManager.PlayerLostReason reason)
    {
        canvasHud.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        canvasIntroductionControls.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        canvasTileHud.SetActive(false);

        StartCoroutine(IShowGameOver());
    }

    /// <summary>
    /// Waits 1.5s, longer than the 0.5s fades above, before showing game over. The canvas is
    /// activated at alpha 0 and faded in. Its content is placed at the start anchor's y and slid to
    /// the end anchor's y in 0.5s, keeping its own x and z.
    /// </summary>
    System.Collections.IEnumerator IShowGameOver()
    {
        yield return new WaitForSeconds(1.5f);
        canvasGameOver.SetActive(true);
        canvasGameOver.GetComponent<CanvasGroup>().alpha = 0;
        canvasGameOver.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        gameOverContent.transform.localPosition = new Vector3(gameOverContent.transform.localPosition.x, anchorPositionGameOverStart.localPosition.y, gameOverContent.transform.localPosition.z);
        gameOverContent.transform.DOLocalMoveY(anchorPositionGameOverEnd.localPosition.y, 0.5f);
    }

    /// <summary>
    /// Switches the UI into (active true) or out of combat. A dead player only fades the combat
    /// canvases and returns, leaving everything else as it is.
    /// </summary>
    internal void SetCombatCanvas(bool active, Player player, Enemy enemy = null, bool hideResources = true)
    {


        if (player.IsDead())
        {
            canvasCombat.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
            canvasIntroductionCombat.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
            return;
        }

        // While a boss lives and it is not IsNecken, fights against other enemies hide the boss
        // health on entry and ask to show it again on exit. A null enemy is not a Boss, so it also
        // passes this test.
        if (gameSetupManager.BossManager.BossIsAlive)
        {
            if (!gameSetupManager.BossManager.CurrentBoss.IsNecken)
            {
                if (!(enemy is Boss) || enemy == null)
                {
                    canvasBoss.GetComponent<CanvasBoss>().TryShowHealth(!active);
                }
            }
        }


        // A pending enemy-info slide is finished first, so a new slide starts from a settled
        // position.
        if (seqEnemyInfo != null)
        {
            if (!seqEnemyInfo.IsComplete())
            {
                seqEnemyInfo.Complete();
            }
        }

        // Boss fights get no enemy info panel, so ending one hides the combat canvas at once.
        if (enemy is Boss)
        {
            enemyInfo.SetActive(false);
            if (!active)
            {
                canvasCombat.SetActive(false);
            }
        }
        else
        {
            // For non-boss enemies the panel slides in or out. After a slide-out,
            // AnimateOutCompleteEnemyInfo hides the panel and the combat canvas 0.5s later.
            seqEnemyInfo = ShowEnemyInfo(active);
            if (!active)
            {
                seqEnemyInfo.OnComplete(AnimateOutCompleteEnemyInfo);
            }
        }


        // This only turns the combat canvas on; turning it off happens in the boss branch above or
        // in the slide-out callback.
        if (active)
        {
            canvasCombat.SetActive(active);
        }
        if (active && enemy != null)
        {
            UpdateCombatCanvas(player, enemy);
        }

        // When hideResources is set, the bottom HUD is hidden for the fight and shown again when
        // it ends.
        if (!player.IsDead()&&hideResources)
        {
            hudBottom.SetActive(!active);
        }

        // The controls introduction shows outside combat and the combat introduction inside it;
        // the craft introduction is hidden on every switch.
        canvasIntroductionControls.SetShow(!active);
        canvasIntroductionCombat.SetShow(active);
        canvasIntroductionCraft.SetShow(false);

        healthbarBody.HideInfoPanel();
        healthbarWeapon.HideInfoPanel();
        healthbarShield.HideInfoPanel();
    }

    /// <summary>
    /// Completion step for the enemy-info slide-out. It hides the panel, restores its resting local
    /// position and turns the combat canvas off.
    /// </summary>
    private void AnimateOutCompleteEnemyInfo()
    {
        enemyInfo.gameObject.SetActive(false);
        enemyInfo.transform.localPosition = startPositionEnemyInfo;

        canvasCombat.SetActive(false);
    }

    /// <summary>
    /// Mirror of AnimateHealthBar from the right side, with no delay. Sliding in, the panel is
    /// activated, jumps 800 units right, overshoots to 50 left of its spot and settles there. A
    /// panel at x=500 goes 1300, 450, 500; sliding out it goes 500, 450, 1300. Each leg takes
    /// 0.25s.
    /// </summary>
    internal Sequence ShowEnemyInfo(bool _in)
    {
        if (_in)
        {
            enemyInfo.SetActive(true);
        }
        RectTransform rect = enemyInfo.GetComponent<RectTransform>();

        if (_in)
        {
            Vector3 start, end;
            start = rect.position;
            end = start + new Vector3(-50, 0, 0);
            rect.position += new Vector3(800, 0, 0);

            Sequence seq = DOTween.Sequence();

            seq.Append(rect.DOMove(end, 0.25f).SetEase(Ease.OutSine));
            seq.Append(rect.DOMove(start, 0.25f).SetEase(Ease.OutSine));
            return seq;
        }

        Vector3 start2, end2, end3;
        start2 = rect.position;
        end2 = start2 + new Vector3(-50, 0, 0);
        end3 = start2 + new Vector3(800, 0, 0);

        Sequence seqHealth = DOTween.Sequence();

        seqHealth.Append(rect.DOMove(end2, 0.25f).SetEase(Ease.OutSine));
        seqHealth.Append(rect.DOMove(end3, 0.25f).SetEase(Ease.OutSine));

        return seqHealth;
    }


    /// <summary>
    /// Shows the enemy's name and turns on all three protection icons; a null player or enemy
    /// leaves the panel unchanged.
    /// </summary>
    internal void UpdateCombatCanvas(Player player, Enemy enemy)
    {
        if (player == null || enemy == null)
        {
            return;
        }

        enemyName.text = enemy.EnemyName;

        protectionBody.SetActive(true);
        protectionWeapon.SetActive(true);
        protectionShield.SetActive(true);
    }

    /// <summary>
    /// For each equipped slot, sets its bar's damage modifier from the item's
    /// GetDamageModifierShields for that slot's count. The boolean is true only when the count is
    /// 0, through the "+" prefix. With temporary armor the body bar is set even when HasItemBody is
    /// false; if both hold, it is set twice with the same values.
    /// </summary>
    internal void SetPlayerDamage(Player player, int countArmor, int countWeapon, int countShield)
    {
        if (player.HasTempArmor)
        {
            string prefix;
            prefix = GetModifierPrefixShields(countArmor);
            healthbarBody.SetDamageModifier(prefix == "+", player.Item(ItemType.Body).GetDamageModifierShields(countArmor));
        }
        if (player.HasItemBody)
        {
            string prefix;
            prefix = GetModifierPrefixShields(countArmor);
            healthbarBody.SetDamageModifier(prefix == "+", player.Item(ItemType.Body).GetDamageModifierShields(countArmor));
        }
        if (player.HasItemWeapon)
        {
            string prefix;
            prefix = GetModifierPrefixShields(countWeapon);
            healthbarWeapon.SetDamageModifier(prefix == "+", player.Item(ItemType.Weapon).GetDamageModifierShields(countWeapon));
        }
        if (player.HasItemShield)
        {
            string prefix;
            prefix = GetModifierPrefixShields(countShield);
            healthbarShield.SetDamageModifier(prefix == "+", player.Item(ItemType.Shield).GetDamageModifierShields(countShield));
        }



    }

    /// <summary>
    /// Positive counts show the Down sprite; zero or negative counts show the Up sprite.
    /// </summary>
    internal void SetShieldResistances(int countArmor, int countWeapon, int countShield)
    {

        protectionBodyImage.sprite = countArmor>0?
            resistanceBodyDown:
            resistanceBodyUp;

        protectionWeaponImage.sprite   = countWeapon>0?
            resistanceWeaponDown:
            resistanceWeaponUp;

        protectionShieldImage.sprite   = countShield>0?
            resistanceShieldDown: 
            resistanceShieldUp;
    }

    /// <summary>
    /// Returns each equipped slot's bar to SetDamageModifier(true) using its default second
    /// argument; slots with no item are left alone.
    /// </summary>
    internal void ResetDamageModifiers(Player player)
    {
        if (player == null)
        {
            return;
        }

        if (player.HasItemBody)
        {
            healthbarBody.SetDamageModifier(true);
        }
        if (player.HasItemWeapon)
        {
            healthbarWeapon.SetDamageModifier(true);
        }
        if (player.HasItemShield)
        {
            healthbarShield.SetDamageModifier(true);
        }
    }

    /// <summary>
    /// "-" for any nonzero count, negative ones included, and "+" only for zero.
    /// </summary>
    string GetModifierPrefixShields(int shieldCount)
    {
        return shieldCount != 0
            ? "-"
            : "+";
    }

    /// <summary>
    /// The boss helpers forward to the CanvasBoss component on the boss canvas, which GetComponent
    /// looks up on each call.
    /// </summary>
    internal void BossHideCinema()
    {
        canvasBoss.GetComponent<CanvasBoss>().HideCinema();
    }


    internal void BossShowHealth()
    {
        canvasBoss.GetComponent<CanvasBoss>().ShowHealth(true);
    }


    /// <summary>
    /// Showing starts the boss cinema. Hiding fades the canvas group to 0 over 0.5s, then runs
    /// OnCompleteCanvasBossFadeOut.
    /// </summary>
    internal void SetBossCanvas(bool active)
    {
        if (active)
        {
            canvasBoss.GetComponent<CanvasBoss>().ShowCinema();
        }
        else
        {
            canvasBossGroup.DOFade(0, 0.5f).OnComplete(OnCompleteCanvasBossFadeOut);
        }
    }

    /// <summary>
    /// Lowers the boss canvas by 100 world units and deactivates it. The offset is applied on every
    /// completed fade-out, and this method does not raise the canvas back.
    /// </summary>
    void OnCompleteCanvasBossFadeOut()
    {
        canvasBoss.transform.position -= new Vector3(0, 100, 0);
        canvasBoss.SetActive(false);
    }

    internal void ShowExit(bool show, bool selectFirst = false)
    {
        canvasExit.SetActive(show);
        // Only a shown menu asked to select its first button takes the focus. The 0.1s tween on
        // scale z works as a short delay so the selection below happens after the canvas is active.
        if (show && selectFirst)
        {
            canvasExit.transform.DOScaleZ(1, 0.1f).OnComplete(OnCanvasExitVisible);
        }
    }

    /// <summary>
    /// Runs once the exit canvas is up. Clearing the selection first makes the second call a real
    /// change even if ButtonNo was already selected, so the button receives its select event.
    /// ButtonNo must sit under the Content child.
    /// </summary>
    private void OnCanvasExitVisible()
    {
        Button button = canvasExit.transform.Find("Content").Find("ButtonNo").GetComponent<Button>();
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(button.gameObject);
    }

    /// <summary>
    /// Toggles the ending canvas directly, with no animation.
    /// </summary>
    internal void ShowEnding(bool show)
    {
        canvasEnding.SetActive(show);

    }

    internal void ShowUI(bool show)
    {
        canvasHud.SetActive(false);
    }
}
