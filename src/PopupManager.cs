/*
 * Builds tile popups from prefabs and exposes the resource and equipment sprites. Seven presets
 * map directly to premade prefabs that only need the tile. Every other preset gets a generic popup
 * with a frame, a title front and the standard frame size. A preset-specific branch then adds
 * fronts and overrides sizes and positions. CreatePopup instantiates one front by type, hands it
 * the popup's transform and registers it in one slot of the popup, checked in this order: cost,
 * secondary, title, main.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    [Header ("Prefabs")]
    [SerializeField] private GameObject prefabPopup;
    [SerializeField] private GameObject prefabPopupFrame;
    [SerializeField] private GameObject prefabPopup_Image;
    [SerializeField] private GameObject prefabPopup_ImageText;
    [SerializeField] private GameObject prefabPopup_Text;
    [SerializeField] private GameObject prefabPopup_Cost;
    [SerializeField] private GameObject prefabPopup_Weapon;
    [SerializeField] private GameObject prefabPopup_Image2_Text2;
    [SerializeField] private GameObject prefabPopup_Title;

    [Header ("Prefabs Simple Messages")]
    [SerializeField] private GameObject prefabSimpleMessage;
    [SerializeField] private GameObject prefabSimpleTrade;
    [SerializeField] private GameObject prefabSimpleTradeTwoIcons;
    [SerializeField] private GameObject prefabSimpleMessageTwoTexts;
    [SerializeField] private GameObject prefabSimpleTradeCost;
    [SerializeField] private GameObject prefabBuyTrinket;
    [SerializeField] private GameObject prefabEquipItem;

    [Header ("Sprites")]
    [SerializeField] private Sprite spriteWood;
    [SerializeField] private Sprite spriteStone;
    [SerializeField] private Sprite spriteCopper;
    [SerializeField] private Sprite spriteIron;
    [SerializeField] private Sprite spriteLeather;

    [SerializeField] private Sprite spriteTin;
    [SerializeField] private Sprite spriteCoal;
    [SerializeField] private Sprite spriteSteel;
    [SerializeField] private Sprite spriteBronze;

    [SerializeField] private Sprite spriteBody;
    [SerializeField] private Sprite spriteWeapon;
    [SerializeField] private Sprite spriteShield;
    [SerializeField] private Sprite spritePickaxe;

    [SerializeField] private Sprite spriteArrow;
    [SerializeField] private Sprite spriteKey;
    [SerializeField] private Sprite spriteCrystal;

    [Header ("Standards")]
    [SerializeField] private float backgroundStandardHeight;
    [SerializeField] private float backgroundStandardWidth;


    public Sprite SpriteWood { get { return spriteWood; } }
    public Sprite SpriteStone { get { return spriteStone; } }
    public Sprite SpriteCopper { get { return spriteCopper; } }
    public Sprite SpriteIron { get { return spriteIron; } }
    public Sprite SpriteLeather { get { return spriteLeather; } }

    public Sprite SpriteBody { get { return spriteBody; } }
    public Sprite SpriteWeapon { get { return spriteWeapon; } }
    public Sprite SpriteShield { get { return spriteShield; } }
    public Sprite SpritePickaxe { get { return spritePickaxe; } }
    public Sprite SpriteTin { get { return spriteTin; } }
    public Sprite SpriteCoal { get { return spriteCoal; } }
    public Sprite SpriteSteel { get { return spriteSteel; } }
    public Sprite SpriteBronze { get { return spriteBronze; } }
    public Sprite SpriteKey { get { return spriteKey; } }
    public Sprite SpriteCrystal { get { return spriteCrystal; } }

    /// <summary>
    /// Unlike the other sprites, this one is not serialized and stays null until some code assigns
    /// it.
    /// </summary>
    public Sprite SpriteNone { get; set; }

    internal void Setup(GameSetupManager gameSetupManager)
    {
    }

    internal Popup CreatePopupPreset (PopupPreset preset, Tile tile)
    {
        // Premade presets return before any frame or title is added, so none of the sizes and
        // positions below apply to them.
        if (preset == PopupPreset.SimpleMessage)
        {
            Popup popupSimpleMessage = Instantiate(prefabSimpleMessage).GetComponent<Popup>();
            // SetupPremade receives the tile's transform, the same anchor that the generic path
            // passes to Setup.
            popupSimpleMessage.SetupPremade(tile.transform);
            return popupSimpleMessage;
        }            
        else if (preset == PopupPreset.SimpleTrade)
        {
            Popup popupSimpleTrade = Instantiate(prefabSimpleTrade).GetComponent<Popup>();
            popupSimpleTrade.SetupPremade(tile.transform);
            return popupSimpleTrade;
        }
        else if (preset == PopupPreset.SimpleTradeTwoIcons)
        {
            Popup popupSimpleTradeTwoIcons = Instantiate(prefabSimpleTradeTwoIcons).GetComponent<Popup>();
            popupSimpleTradeTwoIcons.SetupPremade(tile.transform);
            return popupSimpleTradeTwoIcons;
        }
        else if (preset == PopupPreset.SimpleMessageTwoTexts)
        {
            Popup popupSimpleMessageTwoTexts = Instantiate(prefabSimpleMessageTwoTexts).GetComponent<Popup>();
            popupSimpleMessageTwoTexts.SetupPremade(tile.transform);
            return popupSimpleMessageTwoTexts;
        }
        else if (preset == PopupPreset.BuyTrinket)
        {
            Popup popupBuyTrinket = Instantiate(prefabBuyTrinket).GetComponent<Popup>();
            popupBuyTrinket.SetupPremade(tile.transform);
            return popupBuyTrinket;
        }
        else if (preset == PopupPreset.SimpleTradeCost)
        {
            Popup popupSimpleTradeCost = Instantiate(prefabSimpleTradeCost).GetComponent<Popup>();
            popupSimpleTradeCost.SetupPremade(tile.transform);
            return popupSimpleTradeCost;
        }
        else if (preset == PopupPreset.EquipItem)
        {
            Popup popupEquipItem = Instantiate(prefabEquipItem).GetComponent<Popup>();
            popupEquipItem.SetupPremade(tile.transform);
            return popupEquipItem;
        }

        // Every preset without a premade prefab starts here; a preset not matched by the branches
        // below keeps exactly this layout.
        Popup popup = Instantiate(prefabPopup).GetComponent<Popup>();
        popup.Setup(tile.transform);
        PopupFrame frame = CreatePopupFrame();
        popup.AddFrame (frame);
        // Passing isTitle registers this front as the popup's title, which the branches below
        // reach through FrontTitle.
        PopupFront title = CreatePopup(PopupType.Title, popup, false, true);
        title.SetPosition(new Vector2(0, 0.683f));
        // The standard sizes come from the inspector and are set first, so each preset branch only
        // overrides what differs.
        popup.SetFrameHeight(backgroundStandardHeight);
        popup.SetFrameWidth(backgroundStandardWidth);

        if (preset == PopupPreset.Question)
        {
            // Question and Resource share a compact 1 by 0.82 frame, with the title moved down to
            // 0.506 and the popup raised to 1.524.
            PopupFront text1 = CreatePopup(PopupType.Text1, popup);
            text1.SetContent(PopupFront.PopupContentType.Text1, "?");
            popup.SetFrameWidth(1f);
            popup.SetFrameHeight(0.82f);
            popup.FrontTitle.SetPosition(new Vector2(0, 0.506f));
            popup.FrontTitle.SetFontSize(PopupFront.PopupContentType.Text1, 2f);
            popup.SetPosition(new Vector2(0f, 1.524f));
            // The question text uses size 3, against size 2 for the title.
            popup.Front.SetFontSize(PopupFront.PopupContentType.Text1, 3f);
        }
        else if (preset == PopupPreset.Resource)
        {
            CreatePopup(PopupType.Image1, popup);
            popup.SetFrameWidth(1f);
            popup.SetFrameHeight(0.82f);
            // Resource is the only preset here that sets title text.
            popup.SetTitle("GATHER");
            popup.FrontTitle.SetPosition(new Vector2 (0, 0.506f));
            popup.FrontTitle.SetFontSize(PopupFront.PopupContentType.Text1, 2f);
            popup.SetPosition(new Vector2(0f, 1.524f));
        }
        else if (preset == PopupPreset.Buy)
        {
            // Buy stacks an image-and-text front at 1.5 above a cost front inside a 2 by 2 frame
            // raised by 1.
            PopupFront getItemPopup = CreatePopup(PopupType.Image1Text1, popup);
            popup.SetFrameHeight(2);
            popup.SetFrameWidth(2);
            getItemPopup.SetPosition(new Vector2(0, 1.5f));
            popup.SetPositionFrame(new Vector2(0, 1));
            PopupFront costPopup = CreatePopup(PopupType.Cost, popup);
            popup.AddFrontCost(costPopup as Popup_Cost);
            // The cost front is positioned through the popup, at 0.7, below the item front.
            popup.SetPositionFrontCost(new Vector2(0f, 0.7f));
        }
        else if (preset == PopupPreset.Item)
        {
            popup.SetFrameHeight(2);
            popup.SetFrameWidth(2);
            // Item raises the whole popup to 1.9 and places the weapon front at the frame's
            // origin.
            popup.SetPosition(new Vector2(0, 1.9f));
            PopupFront itemPopup = CreatePopup(PopupType.Weapon, popup);
            popup.Front.SetPosition(new Vector2(0, 0f));
        }
        else if (preset == PopupPreset.Cost)
        {
            // Cost keeps the standard frame and only sets the title text to size 2.
            PopupFront getItemPopup = CreatePopup(PopupType.Image1Text1, popup);
            popup.FrontTitle.SetFontSize(PopupFront.PopupContentType.Text1, 2);
        }
        else if (preset == PopupPreset.Buy2)
        {
            // Buy2 places a main front at +0.5 and a second front at -0.5; the true flag routes
            // the second one to AddFrontSecondary.
            CreatePopup(PopupType.Image1Text1, popup).SetPosition(new Vector2(0, 0.5f));
            CreatePopup(PopupType.Image1Text1, popup, true).SetPosition(new Vector2(0, -0.5f));           
        }
        else if (preset == PopupPreset.BuyTwoCost)
        {
            // BuyTwoCost puts a two-image front above a secondary image-and-text front, cutting
            // the frame height to 1 while the width keeps its standard value.
            CreatePopup(PopupType.Image2Text2, popup).SetPosition(new Vector2(0, 1f));
            CreatePopup(PopupType.Image1Text1, popup, true).SetPosition(new Vector2(0, -0.8f));
            popup.SetFrameHeight(1);
            popup.SetPosition(new Vector2(0f, 2f));
        }
        else if (preset == PopupPreset.TextAndImage)
        {
            CreatePopup(PopupType.Image1Text1, popup);
            // TextAndImage keeps the default positions and only resizes the frame to 1.5 by 1.1.
            popup.SetFrameWidth(1.5f);
            popup.SetFrameHeight(1.1f);
            popup.FrontTitle.SetFontSize(PopupFront.PopupContentType.Text1, 2);
        }
        return popup;
    }

    private PopupFront CreatePopup (PopupType type, Popup popup, bool isSecondary = false, bool isTitle = false)
    {
        // Only the seven listed types assign a front; any other type leaves it null, and the Setup
        // call below then throws a NullReferenceException.
        PopupFront popupFront = null;

        if (type == PopupType.Image1)
        {
            popupFront = CreatePopupFront(prefabPopup_Image);
        }
        else if (type == PopupType.Image1Text1)
        {
            popupFront = CreatePopupFront(prefabPopup_ImageText);
        }
        else if (type == PopupType.Text1)
        {
            popupFront = CreatePopupFront(prefabPopup_Text);
        }
        else if (type == PopupType.Cost)
        {
            popupFront = CreatePopupFront(prefabPopup_Cost);
        }
        else if (type == PopupType.Weapon)
        {
            popupFront = CreatePopupFront(prefabPopup_Weapon);
        }
        else if (type == PopupType.Image2Text2)
        {
            popupFront = CreatePopupFront(prefabPopup_Image2_Text2);
        }
        else if (type == PopupType.Title)
        {
            popupFront = CreatePopupFront(prefabPopup_Title);
        }

        popupFront.Setup(popup.transform);
        // A cost front goes to the cost slot whatever the flags say; otherwise isSecondary wins
        // over isTitle, and with neither flag the front becomes the main one.
        if (popupFront is Popup_Cost)
        {
            popup.AddFrontCost(popupFront as Popup_Cost);
        }
        else if (isSecondary)
        {
            popup.AddFrontSecondary(popupFront);
        }
        else if (isTitle)
        {
            popup.AddFrontTitle(popupFront);
        }
        else
        {
            popup.AddFront(popupFront);
        }        
        return popupFront;
    }

    private PopupFrame CreatePopupFrame()
    {        
        // Returns the PopupFrame component of a fresh instance; the caller attaches it with
        // AddFrame.
        return Instantiate(prefabPopupFrame).GetComponent<PopupFrame>();        
    }

    private PopupFront CreatePopupFront(GameObject prefab)
    {
        // Each call clones the given prefab; Setup, called afterwards in CreatePopup, receives the
        // popup's transform.
        return Instantiate(prefab).GetComponent<PopupFront>();
    }
}
