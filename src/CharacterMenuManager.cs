/*
 * Runs the character select screen. It owns a CharacterList instance, has the container build
 * icons from it, and listens to every icon's click. A click records the index and character and
 * fills the text fields according to status; for unlocked characters it also sets the static
 * SelectedCharacter and marks the icon. The static NeedsReload flag asks for a full rebuild the
 * next time the screen is enabled, so new unlocks appear. Unlock, Hide and Discover buttons change
 * the clicked character's status and refresh its icon and text.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterMenuManager : MonoBehaviour
{
  [Header("In character UI to trigger OnEnable, don't move!")]
  public static bool NeedsReload;
  /// <summary>
  /// This is the static selection shared outside this menu. It is written by ButtonSelect and
  /// cleared on reload.
  /// </summary>
  public static CharacterMeta SelectedCharacter;

  [SerializeField] private TextMeshProUGUI characterName;
  [SerializeField] private TextMeshProUGUI characterFlavor;
  [SerializeField] private TextMeshProUGUI characterDescription;
  [SerializeField] private TextMeshProUGUI skillDescription;
  [SerializeField] private TextMeshProUGUI skillDescriptionSecondary;
  [SerializeField] private TextMeshProUGUI skillName;
  [SerializeField] private Image skillIcon;
  [SerializeField] private CharacterContainer container;
  [SerializeField] private CharacterList prefabCharacterList;
  [SerializeField] private Button buttonUnlock;
  [SerializeField] private Button buttonSelect;
  [SerializeField] private GameObject skillSection;
  [SerializeField] private Sprite spriteCompletedNormal;
  [SerializeField] private Sprite spriteCompletedHard;


  /// <summary>
  /// This holds the character last clicked, whatever its status. The static SelectedCharacter only
  /// changes when ButtonSelect runs.
  /// </summary>
  private CharacterMeta selectedCharacter;
  //selectedID is the last element clicked. Can be 0 if the menu opens, so check container.currentCharacterIcons[selectedID].selected
  private int selectedID = -1;
  private CharacterList characterList;

  public CharacterList CharacterList
  {
    get
    {
      return characterList;
    }
  }

  private void Awake()
  {
    Setup();
  }

  internal void Setup()
  {
    // The guard stops Awake and OnEnable from creating a second list. OnEnable nulls the field
    // first when it wants a new one.
    if (characterList == null)
    {
      characterList = Instantiate(prefabCharacterList).GetComponent<CharacterList>();

      // Reload calls SetupCharacters again, so the instances built here are destroyed and rebuilt
      // on the first Reload.
      characterList.SetupCharacters();
    }
  }

  private void Start()
  {
    Reload();
  }

  private void OnEnable()
  {
    //Reload is called when the prefab is inactive the first time so OnEnable will also be called right after Start

    //If the character menu is visible after a run ended, reload to check for new unlocks
    if (NeedsReload)
    {
      NeedsReload = false;
      SelectedCharacter = null;
      // The old list object is destroyed and the field nulled so that Setup instantiates a fresh
      // list.
      Destroy(characterList.gameObject);
      characterList = null;
      Setup();
      Reload();
    }
  }

  private void Reload()
  {
    ResetInfo();

    characterList.SetupCharacters();
    container.ShowCharacters(characterList.Characters, spriteCompletedNormal, spriteCompletedHard);

    List<GameObject> icons = container.CurrentCharacterIcons;

    for (int i = 0; i < icons.Count; i++)
    {
      // Listeners are attached only after ShowCharacters because each icon's Setup replaced its
      // event with an empty one.
      icons[i].transform.GetComponent<CharacterIconClick>().OnClick.AddListener(CharacterClicked);
    }

  }

  private void CharacterClicked(int id)
  {
    // The id is the icon index, which equals the index in the character list given to
    // ShowCharacters.
    CharacterMeta character = container.CurrentCharacters[id];

    selectedID = id;
    selectedCharacter = character;

    UpdateDescription();

    // Clicking an unlocked character selects it at once; other statuses only update the text.
    if (character.Status == CharacterMeta.CharacterStatus.Unlocked)
    {
      ButtonSelect();
    }
  }

  private void UpdateDescription()
  {
    // Hidden shows the locked description under the name "???". Discovered shows only the name.
    // Unlocked fills every field and opens the skill section.
    if (selectedCharacter.Status == CharacterMeta.CharacterStatus.Hidden)
    {
      ResetInfo();

      characterDescription.text = selectedCharacter.CharacterLockedDescription;
      characterName.text = "???";
      skillDescription.text = "";
      skillDescriptionSecondary.text = "";
      skillIcon.enabled = false;
      skillName.text = "";
    }
    else if (selectedCharacter.Status == CharacterMeta.CharacterStatus.Discovered)
    {
      characterFlavor.text = "";
      characterDescription.text = "";
      characterName.text = selectedCharacter.Name;
      skillDescription.text = "";
      skillDescriptionSecondary.text = "";
      skillIcon.enabled = false;
      skillName.text = "";
    }
    else if (selectedCharacter.Status == CharacterMeta.CharacterStatus.Unlocked)
    {
      skillSection.SetActive(true);
      characterFlavor.text = selectedCharacter.Flavor;
      characterDescription.text = selectedCharacter.Description;
      characterName.text = selectedCharacter.Name;
      skillDescription.text = selectedCharacter.Skill.MenuSkillDescription;
      skillDescriptionSecondary.text = selectedCharacter.Skill.MenuSkillDescriptionSecondary;
      skillIcon.enabled = true;
      skillIcon.sprite = selectedCharacter.Skill.IconSprite;
      skillName.text = selectedCharacter.Skill.MenuSkillName;
    }
  }

  private void ResetInfo()
  {
    characterName.text = "";
    characterFlavor.text = "";
    characterDescription.text = "";
    skillDescription.text = "";
    skillDescriptionSecondary.text = "";
    skillIcon.enabled = false;
    skillName.text = "";
    skillSection.SetActive(false);
  }

  //BUTTONS

  public void ButtonSelect()
  {
    SelectedCharacter = selectedCharacter;

    //Show current selection
    for (int i = 0; i < container.CurrentCharacterIcons.Count; i++)
    {
      container.CurrentCharacterIcons[i].GetComponent<CharacterIconClick>().Deselected();
    }

    // Every icon is deselected first so only one shows the marker; selectedID is -1 until a click,
    // so no marker is shown then.
    if (selectedID >= 0)
      container.CurrentCharacterIcons[selectedID].GetComponent<CharacterIconClick>().Selected();
  }

  public void ButtonUnlock()
  {
    // Unity's bool check is false for a null or destroyed object, so nothing happens before a
    // click or after the clicked instance is gone.
    if (!selectedCharacter)
      return;

    selectedCharacter.SetNewStatus(CharacterMeta.CharacterStatus.Unlocked, true);
    // The icon at selectedID belongs to the same click that set selectedCharacter, so the icon and
    // the text stay in step.
    container.UpdateIconStatus(selectedID, selectedCharacter.Status);
    UpdateDescription();
  }

  public void ButtonHide()
  {
    if (!selectedCharacter)
      return;
    selectedCharacter.SetNewStatus(CharacterMeta.CharacterStatus.Hidden, true);
    container.UpdateIconStatus(selectedID, selectedCharacter.Status);
    UpdateDescription();
  }

  public void ButtonDiscover()
  {
    if (!selectedCharacter)
      return;
    selectedCharacter.SetNewStatus(CharacterMeta.CharacterStatus.Discovered, true);
    container.UpdateIconStatus(selectedID, selectedCharacter.Status);
    UpdateDescription();
  }
}
