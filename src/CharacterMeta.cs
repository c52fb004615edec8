/*
 * Defines an attribute that records a field name for titling array elements, and a component
 * holding one character's texts, sprites, ending data, achievement ids and skill. Awake creates a
 * skill instance from the prefab as a child, and Skill returns that instance. The status and
 * completion flags are runtime state. SetNewStatus can also save the status through MetaManager,
 * keyed by uniqueID, while SetCompleted only changes memory.
 */
using UnityEngine;

public class ArrayElementTitleAttribute : PropertyAttribute
{
    /// <summary>
    /// Field name passed to the constructor.
    /// </summary>
    public string Varname;
    public ArrayElementTitleAttribute(string titleVariable)
    {
        Varname = titleVariable;
    }
}

public class CharacterMeta : MonoBehaviour
{
    public enum CharacterStatus
    {
        Hidden,
        Discovered,
        Unlocked
    }

    [SerializeField]
    private string characterName;
    [SerializeField]
    private string characterDescription;
    [SerializeField]
    private string characterFlavor;
    [SerializeField]
    private string characterLockedDescription;

    [ArrayElementTitleAttribute("Name")]
    [SerializeField]
    private Player.PoseSprite[] playerSprites;
    [SerializeField]
    private Sprite spriteMenu;

    /// <summary>
    /// Key under which SetNewStatus saves this character's status.
    /// </summary>
    [UniqueIdentifier]
    [SerializeField]
    private string uniqueID;

    [SerializeField]
    private bool startUnlocked = false;
    [Space,Header("Game completion data")]
    [SerializeField]
    private CharacterMeta endingCharacterUnlock;
    [SerializeField]
    private string endingStory;
    [SerializeField]
    private string endingStoryHard;
    [SerializeField]
    private string steam_achievement_characterComplete;
    [SerializeField]
    private string steam_achievement_characterComplete_hard;

    [Space,SerializeField]
    private Skill_Base prefabSkill = null;
    /// <summary>
    /// Null until Awake creates it.
    /// </summary>
    private Skill_Base instanceSkill = null;

    bool isCompletedNormal;
    bool isCompletedHard;

    /// <summary>
    /// Starts at Hidden, the enum's first value, until SetNewStatus runs.
    /// </summary>
    CharacterMeta.CharacterStatus status;

    void Awake()
    {
        // Needs prefabSkill to be assigned, because Instantiate throws on null.
        instanceSkill = Instantiate(prefabSkill).GetComponent<Skill_Base>();
        // Making it a child ties the skill instance to this character's transform.
        instanceSkill.transform.SetParent(transform);
    }

    public Player.PoseSprite[] PlayerSprites { get { return playerSprites; } }
    public Sprite SpriteMenu { get { return spriteMenu; } }
    public CharacterStatus Status { get { return status; } }
    public string UniqueID { get { return uniqueID; } }
    public string Name { get { return characterName; } }
    public string Description { get { return characterDescription; } }
    public string Flavor { get { return characterFlavor; } }
    public CharacterMeta EndingCharacterUnlock { get { return endingCharacterUnlock; } }
    public string EndingStory { get { return endingStory; } }
    public Skill_Base Skill { get { return instanceSkill; } }

    [SerializeField]
    private Vector2 tilePositionDisplacement = new Vector2(0, -0.125f);
    public Vector2 TilePositionDisplacement { get { return tilePositionDisplacement; } }

    public string CharacterLockedDescription { get { return characterLockedDescription; } }
    public bool StartUnlocked { get { return startUnlocked; } }

    public string Steam_achievement_characterComplete { get { return steam_achievement_characterComplete; } }
    public string Steam_achievement_characterComplete_hard { get { return steam_achievement_characterComplete_hard; } }
    public bool IsCompletedNormal { get { return isCompletedNormal; } }
    public bool IsCompletedHard { get { return isCompletedHard; } }

    public string EndingStoryHard { get { return endingStoryHard; } }

    internal void SetNewStatus(CharacterStatus newStatus, bool save=true)
    {
        status = newStatus;
        // Passing save as false only updates memory.
        if (save)
        {
            MetaManager.SetCharacterStatus(uniqueID, newStatus);
        }
    }

    /// <summary>
    /// Neither flag is saved here.
    /// </summary>
    internal void SetCompleted(bool completedNormal, bool completedHard)
    {
        isCompletedNormal = completedNormal;
        isCompletedHard = completedHard;
    }
}
