/*
 * Runs the crafting screen. Setup caches scene UI references by object name and finds or creates
 * the SaveStateCraft. Show pauses the game and builds the button grid, and Hide resumes the game
 * and destroys everything Show spawned. SetupStructured turns the inspector rows into a 10 by 10
 * lookup of visible buttons, closing the gaps left by hidden ones, and each spawned panel's
 * CraftingButtonUI reports its cell back through SelectIndex. UpdateIndex then refreshes the
 * description, the cost row and the item comparison or trinket panel for that cell, and stores it
 * as the marker that HandleConfirm reads.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using UnityEngine.UI;
using System;
using DG.Tweening;
using TMPro;

public class CraftingManager : MonoBehaviour
{
    /// <summary>
    /// Icons for the item display in the order Body, Shield, Weapon; any other item type leaves the
    /// icon sprite null.
    /// </summary>
    [SerializeField]
    private Sprite spriteBody;
    [SerializeField]
    private Sprite spriteShield;
    [SerializeField]
    private Sprite spriteWeapon;
    [SerializeField]
    private Vector2 startPosition = new Vector2(-150, 25);
    [SerializeField]
    private Vector2 displace = new Vector2(50, -50);

    [SerializeField]
    private List<List<GameObject>> craftingButtonsStructuredList;
    /// <summary>
    /// Rows as set in the inspector. A row's array index becomes the second index of
    /// craftingButtonsStructured and picks the grid the buttons spawn into. Entries without a
    /// CraftingButton component are skipped.
    /// </summary>
    [SerializeField]
    private CraftingButtonRow[] craftingButtonsStructuredRows;
    /// <summary>
    /// Instantiated only when no object tagged SaveState already carries a SaveStateCraft.
    /// </summary>
    [SerializeField]
    private GameObject prefabSaveStateCraft;
    /// <summary>
    /// Panel that wraps each button instance; it must carry a Button and a CraftingButtonUI,
    /// because SetupStructured fetches both from it.
    /// </summary>
    [SerializeField]
    private GameObject prefabCraftButtonGeneric;
    [Space]
    [SerializeField]
    private Sprite spriteNormal;
    [SerializeField]
    private Sprite spriteSelected;
    [SerializeField]
    private Sprite spriteCantBuy;

    /// <summary>
    /// Template lookup indexed [position in row, row] and sized 10 by 10, so a row with more than
    /// 10 entries, or more than 10 rows, throws during SetupStructured.
    /// </summary>
    private GameObject[,] craftingButtonsStructured;

    private CanvasManagerCraft canvasManagerCraft;
    private DiscoveryManager discoveryManager;
    private GameObject canvasCraftContent;
    private GameManager gameManager;
    /// <summary>
    /// Cell of the current selection in canvasButtonsStructured: first index is the position in the
    /// row, second is the row. It changes only when UpdateIndex accepts a cell, so HandleConfirm
    /// acts on the last valid selection.
    /// </summary>
    private int markerIndexX;
    private int markerIndexY;
    /// <summary>
    /// Visible button instances with the same indexing, after hidden entries are squeezed out of
    /// each row; null marks an empty cell, which UpdateIndex refuses.
    /// </summary>
    private GameObject[,] canvasButtonsStructured;
    private Player player;

    private TextMeshProUGUI textWood;
    private TextMeshProUGUI textStone;
    private TextMeshProUGUI textCopper;
    private TextMeshProUGUI textIron;
    private TextMeshProUGUI textLeather;
    private TextMeshProUGUI textTin;
    private TextMeshProUGUI textCoal;
    private TextMeshProUGUI textSteel;
    private TextMeshProUGUI textBronze;
    private TextMeshProUGUI descriptionText;
    private Image imageWood;
    private Image imageStone;
    private Image imageCopper;
    private Image imageIron;
    private Image imageLeather;
    private Image imageTin;
    private Image imageCoal;
    private Image imageSteel;
    private Image imageBronze;
    /// <summary>
    /// One entry per resource on the cost row, rebuilt in Setup.
    /// </summary>
    private List<CostPair> costList;

    private GameObject craftDisplayTrinket;
    private Image textDisplayTrinketImage;
    private TextMeshProUGUI textDisplayTrinketDescription;
    private TextMeshProUGUI textDisplayTrinketDescription2;


    private GameObject craftDisplay;
    private Image imageDisplayItemIcon;
    private TextMeshProUGUI textDisplayItemHealth;
    private TextMeshProUGUI textDisplayItemDamage;
    private TextMeshProUGUI textDisplayItemBlock;
    private GameObject blockObject;
    private HealthBar healthBarCraft;

    private SaveStateCraft saveStateCraft;
    private TrinketPackage trinketPackage;

    private GridLayoutGroup gridRow0;
    private GridLayoutGroup gridRow1;
    private GridLayoutGroup gridRow2;
    private GridLayoutGroup gridRow3;
    private GridLayoutGroup gridRow4;
    private GridLayoutGroup gridRow5_trinket;
    #region Properties
    public Player Player { get => player; }
    public DiscoveryManager DiscoveryManager { get => discoveryManager; }
    public TrinketPackage TrinketPackage { get => trinketPackage; }
    #endregion

    /// <summary>
    /// Unity's serializer does not handle nested arrays, so each inspector row is wrapped in its
    /// own serializable class.
    /// </summary>
    [System.Serializable]
    public class CraftingButtonRow
    {
        public GameObject[] CraftingButtons;
    }

    /// <summary>
    /// Links one resource type to its cost text and icon. Value holds the amount from the last
    /// UpdateCostValues call, and AlignCostIcons reads it to skip unused slots.
    /// </summary>
    private class CostPair
    {
        public TextMeshProUGUI Text;
        public Image Image;
        public Enums.Resource Type;
        public int Value;

        public CostPair(TextMeshProUGUI text, Image image, Enums.Resource type)
        {
            Value = 0;
            Text = text;
            Image = image;
            Type = type;
        }
    }

    //Called from Initializer
    internal void Setup(GameSetupManager gameSetupManager)
    {
        this.canvasManagerCraft = gameSetupManager.CanvasManager.CanvasManagerCraft;
        this.gameManager = gameSetupManager.GameManager;
        this.player = gameSetupManager.Player;
        this.discoveryManager = gameSetupManager.DiscoveryManager;
        this.trinketPackage = gameSetupManager.GamePackage.GamePackage.TrinketPackage;
        this.canvasCraftContent = GameObject.Find("CraftButtons");

        // GameObject.Find returns null when no active object has that name, so each of these
        // lookups throws if the named UI object is renamed or inactive when Setup runs.
        this.textWood = GameObject.Find("CraftCostTextWood").GetComponent<TextMeshProUGUI>();
        this.textStone = GameObject.Find("CraftCostTextStone").GetComponent<TextMeshProUGUI>();
        this.textCopper = GameObject.Find("CraftCostTextCopper").GetComponent<TextMeshProUGUI>();
        this.textIron = GameObject.Find("CraftCostTextIron").GetComponent<TextMeshProUGUI>();
        this.textLeather = GameObject.Find("CraftCostTextLeather").GetComponent<TextMeshProUGUI>();
        this.textTin = GameObject.Find("CraftCostTextTin").GetComponent<TextMeshProUGUI>();
        this.textCoal = GameObject.Find("CraftCostTextCoal").GetComponent<TextMeshProUGUI>();
        this.textSteel = GameObject.Find("CraftCostTextSteel").GetComponent<TextMeshProUGUI>();
        this.textBronze = GameObject.Find("CraftCostTextBronze").GetComponent<TextMeshProUGUI>();
        this.descriptionText = GameObject.Find("CraftTextDescription").GetComponent<TextMeshProUGUI>();
        this.imageWood = GameObject.Find("CraftCostIconWood").GetComponent<Image>();
        this.imageStone = GameObject.Find("CraftCostIconStone").GetComponent<Image>();
        this.imageCopper = GameObject.Find("CraftCostIconCopper").GetComponent<Image>();
        this.imageIron = GameObject.Find("CraftCostIconIron").GetComponent<Image>();
        this.imageLeather = GameObject.Find("CraftCostIconLeather").GetComponent<Image>();
        this.imageTin = GameObject.Find("CraftCostIconTin").GetComponent<Image>();
        this.imageCoal = GameObject.Find("CraftCostIconCoal").GetComponent<Image>();
        this.imageSteel = GameObject.Find("CraftCostIconSteel").GetComponent<Image>();
        this.imageBronze = GameObject.Find("CraftCostIconBronze").GetComponent<Image>();

        this.craftDisplay = GameObject.Find("CraftDisplay");
        this.craftDisplayTrinket = GameObject.Find("CraftDisplayTrinket");
        this.imageDisplayItemIcon = GameObject.Find("CraftImageItemIcon").GetComponent<Image>();
        // The damage text, block text and block object all come from the HealthBar on
        // HealthbarCraft, the same bar that UpdateIndex fills for the selected item.
        this.textDisplayItemDamage = GameObject.Find("HealthbarCraft").GetComponent<HealthBar>().DamageText;
        this.textDisplayItemBlock = GameObject.Find("HealthbarCraft").GetComponent<HealthBar>().BlockText;
        this.blockObject = GameObject.Find("HealthbarCraft").GetComponent<HealthBar>().BlockObject;
        this.textDisplayItemHealth = GameObject.Find("CraftHealthCount").GetComponent<TextMeshProUGUI>();
        this.healthBarCraft = GameObject.Find("HealthbarCraft").GetComponent<HealthBar>();

        this.textDisplayTrinketDescription = GameObject.Find("DisplayTrinketDescription").GetComponent<TextMeshProUGUI>();
        this.textDisplayTrinketDescription2 = GameObject.Find("DisplayTrinketDescription2").GetComponent<TextMeshProUGUI>();
        this.textDisplayTrinketImage = GameObject.Find("DisplayTrinketImage").GetComponent<Image>();

        this.gridRow0 = GameObject.Find("ButtonsRow0").GetComponent<GridLayoutGroup>();
        this.gridRow1 = GameObject.Find("ButtonsRow1").GetComponent<GridLayoutGroup>();
        this.gridRow2 = GameObject.Find("ButtonsRow2").GetComponent<GridLayoutGroup>();
        this.gridRow3 = GameObject.Find("ButtonsRow3").GetComponent<GridLayoutGroup>();
        this.gridRow4 = GameObject.Find("ButtonsRow4").GetComponent<GridLayoutGroup>();
        this.gridRow5_trinket = GameObject.Find("ButtonsRow5_Trinket").GetComponent<GridLayoutGroup>();

        // The order of this list is the left-to-right order of the cost icons, since
        // AlignCostIcons walks it front to back.
        this.costList = new List<CostPair>()
                        {
                            new CostPair(textWood,imageWood, Enums.Resource.Wood),
                            new CostPair(textStone,imageStone, Enums.Resource.Stone),
                            new CostPair(textLeather,imageLeather, Enums.Resource.Leather),
                            new CostPair(textIron,imageIron, Enums.Resource.Iron),
                            new CostPair(textCopper,imageCopper, Enums.Resource.Copper),
                            new CostPair(textTin,imageTin, Enums.Resource.Tin),
                            new CostPair(textBronze,imageBronze, Enums.Resource.Bronze),
                            new CostPair(textSteel,imageSteel, Enums.Resource.Steel),
                            new CostPair(textCoal,imageCoal, Enums.Resource.Coal)
                        };

        // Reuses the first object tagged SaveState that has a SaveStateCraft component. The
        // loop-local variable shadows the field, which is why the assignment inside uses this.
        GameObject[] objects = GameObject.FindGameObjectsWithTag("SaveState");
        saveStateCraft = null;
        foreach (GameObject obj in objects)
        {
            SaveStateCraft saveStateCraft = obj.GetComponent<SaveStateCraft>();
            if (saveStateCraft != null)
            {
                this.saveStateCraft = saveStateCraft;
                break;
            }
        }

        // Falls back to a fresh instance from the prefab when no tagged object matched.
        if (saveStateCraft == null)
        {
            saveStateCraft = Instantiate(prefabSaveStateCraft).GetComponent<SaveStateCraft>();
        }

        // Setup runs on a reused instance and a new one alike.
        saveStateCraft.Setup();
    }

    //Called from Initializer
    internal void Show()
    {
        //Show canvas
        this.gameManager.PauseGame();
        this.canvasManagerCraft.SetCraftCanvas(true);

        // The buttons are built before the selection is made, because the first child of gridRow0
        // read below only exists after this call.
        this.SetupStructured();
        CanvasManager canvasManager = this.gameManager.GameSetupManager.CanvasManager;
        // Opens the info panels of the three player healthbars with the equipped body, weapon and
        // shield items; Hide closes them again.
        canvasManager.HealthbarBody.ShowInfoPanel(this.player.Item(ItemType.Body));
        canvasManager.HealthbarWeapon.ShowInfoPanel(this.player.Item(ItemType.Weapon));
        canvasManager.HealthbarShield.ShowInfoPanel(this.player.Item(ItemType.Shield));

        // Find topleft slot
        Transform firstSlot = this.gridRow0.transform.GetChild(0);
        // FIXES LEGACY bug where activating and disabling in the same frame didn't highlight as in future frame
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(firstSlot.gameObject);
        // 0, 0 top left corner
        UpdateIndex(0, 0, firstSlot.gameObject);
        // Places the crafting marker on the first slot's world-space position.
        canvasManagerCraft.MoveMarker(firstSlot.gameObject.GetComponent<RectTransform>().position, true);
    }

    /// <summary>
    /// Only the panel's background sprite changes here; the marker index is updated separately
    /// through SelectIndex.
    /// </summary>
    public void SetSelectedSprite(CraftingButtonUI button)
    {
        button.GetComponent<Image>().sprite = spriteSelected;
    }

    public void SetNormalSprite(CraftingButtonUI button)
    {
        button.GetComponent<Image>().sprite = spriteNormal;
    }

    /// <summary>
    /// Rebuilds both lookup arrays and all button panels from the inspector rows. Each call
    /// allocates new arrays, so the previous Show's lookups are discarded, while old panels are
    /// removed only by Hide.
    /// </summary>
    private void SetupStructured()
    {
        this.craftingButtonsStructured = new GameObject[10, 10];

        // Transposes the rows: element x of row y goes to cell [x, y].
        for (int y = 0; y < craftingButtonsStructuredRows.Length; y++)
        {
            CraftingButtonRow currentRow = craftingButtonsStructuredRows[y];
            for (int x = 0; x < currentRow.CraftingButtons.Length; x++)
            {
                this.craftingButtonsStructured[x, y] = currentRow.CraftingButtons[x];
            }
        }


        this.canvasButtonsStructured = new GameObject[craftingButtonsStructured.GetLength(0), craftingButtonsStructured.GetLength(1)];

        // Because of the transposed layout, the loop named y runs over the position within a row
        // and the loop named x runs over the row index.
        for (int y = 0; y < craftingButtonsStructured.GetLength(0); y++)
        {
            for (int x = 0; x < craftingButtonsStructured.GetLength(1); x++)
            {
                if (
                    craftingButtonsStructured[y, x] != null
                    && craftingButtonsStructured[y, x].GetComponent<CraftingButton>() != null
                )
                {
                    // end is the cell this button takes after sliding left past empty cells in its
                    // row. Example: row 0 holds A (hidden), B, C. A leaves canvas[0,0] null. B
                    // walks end from 1 down to 0. C finds canvas[1,0] null, walks end from 2 to 1
                    // and stops at B. So B and C sit in cells 0 and 1, matching the packed
                    // children of the GridLayoutGroup.
                    int end = y;
                    if (y > 0)
                    {
                        if (this.canvasButtonsStructured[y - 1, x] == null)
                        {
                            // The first break stops end at 0, so it never goes negative.
                            for (int i = 0; i < this.craftingButtonsStructured.GetLength(0); i++)
                            {
                                if (end <= 0) break;
                                if (this.canvasButtonsStructured[end - 1, x] != null)
                                {
                                    break;
                                }
                                else
                                {
                                    end--;
                                }
                            }
                        }
                    }

                    // The template is first cloned without a parent, then moved under its panel
                    // below.
                    CraftingButton instance = Instantiate(craftingButtonsStructured[y, x]).GetComponent<CraftingButton>();

                    // Get unhidden or hidden state from savestate
                    bool unHiddenValue = this.saveStateCraft.GetIsUnhidden(instance);
                    // Setup receives the saved unhidden flag before IsHidden is checked below.
                    instance.Setup(this, unHiddenValue);

                    GridLayoutGroup row;

                    // The row index picks the grid: 0 to 4 map to gridRow0 to gridRow4, and any
                    // higher index shares the trinket row.
                    switch (x)
                    {
                        case 0:
                            row = gridRow0;
                            break;
                        case 1:
                            row = gridRow1;
                            break;
                        case 2:
                            row = gridRow2;
                            break;
                        case 3:
                            row = gridRow3;
                            break;
                        case 4:
                            row = gridRow4;
                            break;
                        default:
                            row = gridRow5_trinket;
                            break;
                    }

                    // The panel takes the template's name, and its Button forwards clicks to the
                    // instance's PressButton.
                    GameObject spawnedPanel = Instantiate(prefabCraftButtonGeneric, row.transform);
                    spawnedPanel.name = this.craftingButtonsStructured[y, x].name;
                    // Zeroing the local position after reparenting puts the button on the panel's
                    // pivot.
                    instance.transform.SetParent(spawnedPanel.transform);
                    instance.transform.localPosition = Vector3.zero;
                    spawnedPanel.GetComponent<Button>().onClick.AddListener(instance.PressButton);

                    CraftingButtonUI updater = spawnedPanel.GetComponent<CraftingButtonUI>();
                    // Stored as (end, x), the cell the button takes in canvasButtonsStructured.
                    // SelectIndex passes it straight back into UpdateIndex.
                    updater.Position = new Vector2Int(end, x);
                    updater.CraftingManager = this;

                    // A hidden button's panel is destroyed, and the instance with it because it is
                    // a child. The button therefore never enters canvasButtonsStructured, and the
                    // next button in the row slides into its cell.
                    if (instance.IsHidden)
                    {
                        Destroy(spawnedPanel);
                    }
                    else
                    {
                        // Every shown button is recorded as unhidden in the save state.
                        this.saveStateCraft.AddUnhidden(instance);
                        this.canvasButtonsStructured[end, x] = instance.gameObject;
                    }
                }
            }
        }
    }

    //Called from Initializer
    internal void Hide()
    {
        // Undoes Show: resumes the game, hides the canvas, disables crafting controls and closes
        // the three info panels.
        this.gameManager.ResumeGame();
        //Hide canvas
        this.canvasManagerCraft.SetCraftCanvas(false);

        //Disable all controls
        player.DisableCraftingControls();

        CanvasManager canvasManager = this.gameManager.GameSetupManager.CanvasManager;
        canvasManager.HealthbarBody.HideInfoPanel();
        canvasManager.HealthbarWeapon.HideInfoPanel();
        canvasManager.HealthbarShield.HideInfoPanel();

        // Destroys every panel in all six rows, last child first. Each panel owns its button
        // instance, so the next Show rebuilds the grids without leftovers. Unity's Destroy takes
        // effect at the end of the frame, so childCount stays stable while each loop runs.
        for (int i = gridRow0.transform.childCount-1; i >= 0; i--)
        {
            Transform child = gridRow0.transform.GetChild(i);
            Destroy(child.gameObject);
        }

        for (int i = gridRow1.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = gridRow1.transform.GetChild(i);
            Destroy(child.gameObject);
        }

        for (int i = gridRow2.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = gridRow2.transform.GetChild(i);
            Destroy(child.gameObject);
        }

        for (int i = gridRow3.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = gridRow3.transform.GetChild(i);
            Destroy(child.gameObject);
        }

        for (int i = gridRow4.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = gridRow4.transform.GetChild(i);
            Destroy(child.gameObject);
        }

        // The trinket row is cleared the same way as the five numbered rows.
        for (int i = gridRow5_trinket.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = gridRow5_trinket.transform.GetChild(i);
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Fills the nine cost slots from the button's Cost and caches each amount in Value. It must
    /// run before AlignCostIcons, which depends on those cached values.
    /// </summary>
    private void UpdateCostValues(Cost cost)
    {
        for (int i = 0; i < costList.Count; i++)
        {
            costList[i].Value = cost.GetValue(costList[i].Type);
            costList[i].Text.text = costList[i].Value.ToString();
            // A zero amount is made fully transparent rather than disabled, so the slot stays in
            // the layout but cannot be seen.
            costList[i].Image.color = costList[i].Value > 0 ? Color.white : Color.clear;
            costList[i].Text.color = costList[i].Value > 0 ? Color.white : Color.clear;

            // An amount the player cannot cover turns its number red while the icon stays white.
            // Example: a Wood cost of 3 with 2 Wood held shows a red 3.
            if (costList[i].Value > 0)
            {
                if ((costList[i].Type == Enums.Resource.Bronze && player.ResourceBronze < costList[i].Value) ||
                    (costList[i].Type == Enums.Resource.Coal && player.ResourceCoal < costList[i].Value) ||
                    (costList[i].Type == Enums.Resource.Copper && player.ResourceCopper < costList[i].Value) ||
                    (costList[i].Type == Enums.Resource.Iron && player.ResourceIron < costList[i].Value) ||
                    (costList[i].Type == Enums.Resource.Key && player.ResourceKey < costList[i].Value) ||
                    (costList[i].Type == Enums.Resource.Leather && player.ResourceLeather < costList[i].Value) ||
                    (costList[i].Type == Enums.Resource.Steel && player.ResourceSteel < costList[i].Value) ||
                    (costList[i].Type == Enums.Resource.Stone && player.ResourceStone < costList[i].Value) ||
                    (costList[i].Type == Enums.Resource.Tin && player.ResourceTin < costList[i].Value) ||
                    (costList[i].Type == Enums.Resource.Wood && player.ResourceWood < costList[i].Value))
                {
                    costList[i].Text.color = Color.red;
                }
            }
        }
    }

    /// <summary>
    /// For panels: the stored Position's x is the position in the row and y is the row index,
    /// matching the parameter order of UpdateIndex.
    /// </summary>
    public void SelectIndex(Vector2Int newPosition, GameObject uiObject)
    {
        UpdateIndex(newPosition.x, newPosition.y, uiObject);
    }

    //Updates what the marker is pointing at
    private void UpdateIndex(int newIndexX, int newIndexY, GameObject uiObject)
    {
        // A cell outside the array, or one without a visible button, is ignored; the marker and
        // all displayed details stay on the previous cell.
        if (newIndexX < 0 || newIndexX >= this.canvasButtonsStructured.GetLength(0))
        {
            return; // Out of bounds
        }
        if (newIndexY < 0 || newIndexY >= this.canvasButtonsStructured.GetLength(1))
        {
            return; // Out of bounds
        }
        if (this.canvasButtonsStructured[newIndexX, newIndexY] == null)
        {
            return;
        }

        markerIndexX = Mathf.Max(Math.Min(newIndexX, this.canvasButtonsStructured.GetLength(0) - 1), 0);
        markerIndexY = Mathf.Max(Math.Min(newIndexY, this.canvasButtonsStructured.GetLength(1) - 1), 0);
        CraftingButton currentCraftingButton = this.canvasButtonsStructured[markerIndexX, markerIndexY].GetComponent<CraftingButton>();

        // A menu-move sound plays at a random pitch between 0.8 and 1.2 on each accepted
        // selection.
        AudioManager.PlayAudioRandomPitch(SoundType.Game_MenuCraftMove, .8f, 1.2f);

        descriptionText.text = currentCraftingButton.Description;
        // UpdateCostValues has to come first, because AlignCostIcons positions only the slots
        // whose cached Value is non-zero.
        UpdateCostValues(currentCraftingButton.Cost);
        AlignCostIcons(currentCraftingButton);

        // Each display panel follows the button's own flags, but the item panel can still be
        // hidden below when no item is attached.
        craftDisplay.SetActive(currentCraftingButton.ShowItemDisplay);
        craftDisplayTrinket.SetActive(currentCraftingButton.ShowTrinketDisplay);

        if (currentCraftingButton.ShowItemDisplay)
        {
            // The item display needs a CraftingItem with an Item prefab; for any other button the
            // else branch switches the panel off again.
            CraftingItem currentCraftingItem = currentCraftingButton as CraftingItem;
            if (currentCraftingItem != null && currentCraftingItem.Item != null)
            {
                Sprite newSprite = null;

                Item currentItem = currentCraftingItem.Item.GetComponent<Item>();

                textDisplayItemDamage.text = currentItem.GetMaxDamage().ToString();
                // SetDamageHeightArray is called first so that the DamageHeightArray passed to the
                // bar on the next line is the one it prepares.
                currentItem.SetDamageHeightArray();
                healthBarCraft.SetBarValue(currentItem.MaxHealth, currentItem.GetMaxDamage(), 0, currentItem.MaxHealth, currentItem.DamageHeightArray, true);
                // The block indicator appears only for items with a positive Block, though its
                // text is set either way.
                blockObject.SetActive(currentItem.Block > 0);
                textDisplayItemBlock.text = currentItem.Block.ToString();

                if (currentItem.Type == ItemType.Body)
                {
                    newSprite = spriteBody;
                }
                else if (currentItem.Type == ItemType.Shield)
                {
                    newSprite = spriteShield;
                }
                else if (currentItem.Type == ItemType.Weapon)
                {
                    newSprite = spriteWeapon;
                }

                imageDisplayItemIcon.sprite = newSprite;

                // When the player has an entry for this item type, each stat is coloured against
                // the equipped item: red when the equipped value is higher, green when lower,
                // white when equal. Health compares the equipped item's current Health with the
                // candidate's MaxHealth. Example: equipped Health 6 against MaxHealth 10 turns the
                // health text green.
                if (player.Items.ContainsKey(currentItem.Type))
                {
                    Item otherPlayersCurrentItem = this.player.Items[currentItem.Type];
                    if (otherPlayersCurrentItem == null)
                    {
                        textDisplayItemHealth.color = Color.green;
                        textDisplayItemDamage.color = Color.green;
                    }

                    // Compare health
                    if (otherPlayersCurrentItem != null && otherPlayersCurrentItem.Health > currentItem.MaxHealth)
                    {
                        textDisplayItemHealth.color = Color.red;
                    }
                    else if (otherPlayersCurrentItem != null && otherPlayersCurrentItem.Health < currentItem.MaxHealth)
                    {
                        textDisplayItemHealth.color = Color.green;
                    }
                    else
                    {
                        textDisplayItemHealth.color = Color.white;
                    }

                    // Compare damage
                    if (otherPlayersCurrentItem != null && otherPlayersCurrentItem.Damage > currentItem.GetMaxDamage())
                    {
                        textDisplayItemDamage.color = Color.red;
                    }
                    else if (otherPlayersCurrentItem != null && otherPlayersCurrentItem.Damage < currentItem.GetMaxDamage())
                    {
                        textDisplayItemDamage.color = Color.green;
                    }
                    else
                    {
                        textDisplayItemDamage.color = Color.white;
                    }

                    // Compare block
                    if (otherPlayersCurrentItem != null && otherPlayersCurrentItem.Block > currentItem.Block)
                    {
                        textDisplayItemBlock.color = Color.red;
                    }
                    else if (otherPlayersCurrentItem != null && otherPlayersCurrentItem.Block < currentItem.Block)
                    {
                        textDisplayItemBlock.color = Color.green;
                    }
                    else
                    {
                        textDisplayItemBlock.color = Color.white;
                    }
                }
                else
                {
                    // With no entry for this item type, health and damage are shown green.
                    textDisplayItemHealth.color = Color.green;
                    textDisplayItemDamage.color = Color.green;
                }
            }
            else
            {
                craftDisplay.SetActive(false);
            }
        }
        else if (currentCraftingButton.ShowTrinketDisplay)
        {
            // The trinket panel always describes the package's active trinket, not anything stored
            // on the button. With no active trinket, only the image is hidden and the previous
            // texts remain.
            TrinketMeta trinketMeta = trinketPackage.ActiveTrinket;
            if (trinketMeta)
            {
                textDisplayTrinketImage.enabled = true;
                textDisplayTrinketDescription.text = trinketMeta.Description;
                textDisplayTrinketDescription2.text = trinketMeta.Flavor;
                textDisplayTrinketImage.sprite = trinketMeta.SpriteBorder;
            }
            else
            {
                textDisplayTrinketImage.enabled = false;
            }
        }
    }

    /// <summary>
    /// Sets the first-craft event flag unless the marked cell holds a CraftingCancel, using the
    /// marker indices from the last accepted UpdateIndex.
    /// </summary>
    internal void HandleConfirm()
    {
        if (this.canvasButtonsStructured[markerIndexX, markerIndexY].GetComponent<CraftingCancel>() == null)
        {
            this.gameManager.GameSetupManager.CustomEventsData.Craft_CraftedOnce = true;
        }
    }

    /// <summary>
    /// Centres the visible cost slots horizontally: columnHeight is the spacing between columns,
    /// and each text sits 40 units below its icon.
    /// </summary>
    private void AlignCostIcons(CraftingButton button)
    {
        float columnHeight = 50;
        float textVerticalBias = -40;
        // Example: three costs give -((3 - 1) / 2) * 50 = -50, so the slots land at -50, 0 and 50;
        // two costs give -25 and 25. The row is centred only while GetNumberOfCosts matches the
        // number of non-zero Values.
        float maxOffset = -((button.Cost.GetNumberOfCosts() - 1) / 2.0f) * columnHeight;
        Vector3 position = new Vector3(maxOffset, 0, 0);
        foreach (CostPair pair in costList)
        {
            // Zero-cost slots keep their old positions; UpdateCostValues has already made them
            // invisible.
            if (pair.Value == 0)
            {
                continue;
            }
            pair.Image.transform.localPosition = position;
            pair.Text.transform.localPosition = position + new Vector3(0, textVerticalBias, 0);
            position.x += columnHeight;
        }
    }
}
