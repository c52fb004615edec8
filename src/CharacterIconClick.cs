/*
 * Drives one character icon's look and its click. SetStatus picks one of three color sets for the
 * button and shows either the character image or a question mark. ButtonClicked reports the icon's
 * index through OnClick. Setup has to run before ButtonClicked because it creates the OnClick
 * event, and calling Setup again replaces the event, dropping any listeners. Selected and
 * Deselected only toggle a separate marker image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class CharacterIconClick : MonoBehaviour
{
  public class EventCharacterIconClick : UnityEvent<int>
  {

  }

  [SerializeField] private Image imageSelected;
  [SerializeField] private TextMeshProUGUI textQuestionmark;

  [Header("Hidden")]
  [SerializeField] private Color hiddenNormal;
  [SerializeField] private Color hiddenHighlighted;
  [SerializeField] private Color hiddenPressed;
  [SerializeField] private Color hiddenSelected;

  [Header("Discovered")]
  [SerializeField] private Color discoveredNormal;
  [SerializeField] private Color discoveredHighlighted;
  [SerializeField] private Color discoveredPressed;
  [SerializeField] private Color discoveredSelected;

  [Header("Unlocked")]
  [SerializeField] private Color unlockedNormal;
  [SerializeField] private Color unlockedHighlighted;
  [SerializeField] private Color unlockedPressed;
  [SerializeField] private Color unlockedSelected;

  /// <summary>
  /// This is the icon's index in its container's list, set by Setup and sent with every click.
  /// </summary>
  private int id;
  public EventCharacterIconClick OnClick;

  internal void Setup(int id)
  {
    this.id = id;
    OnClick = new EventCharacterIconClick();
  }

  internal void SetStatus(CharacterMeta.CharacterStatus status)
  {
    // The image is found by child name on every call, so the prefab has to keep a child called
    // "Image".
    Image icon = transform.Find("Image").GetComponent<Image>();
    Button button = GetComponent<Button>();
    // Hidden icons disable the character image so only the question mark shows. A status matching
    // none of the three branches leaves the icon unchanged.
    if (status == CharacterMeta.CharacterStatus.Hidden)
    {
      icon.enabled = false;
      button.colors = new ColorBlock()
      {
        normalColor = hiddenNormal,
        highlightedColor = hiddenHighlighted,
        pressedColor = hiddenPressed,
        selectedColor = hiddenSelected,
        colorMultiplier = 1,
        fadeDuration = 0.1f
      };

      textQuestionmark.enabled = true;
    }
    else if (status == CharacterMeta.CharacterStatus.Discovered)
    {
      icon.enabled = true;
      // The image tint is separate from the button color block: discovered characters are tinted
      // gray, unlocked ones white.
      icon.color = Color.gray;
      button.colors = new ColorBlock()
      {
        normalColor = discoveredNormal,
        highlightedColor = discoveredHighlighted,
        pressedColor = discoveredPressed,
        selectedColor = discoveredSelected,
        colorMultiplier = 1,
        fadeDuration = 0.1f
      };
      textQuestionmark.enabled = false;
    }
    else if (status == CharacterMeta.CharacterStatus.Unlocked)
    {
      icon.enabled = true;
      icon.color = Color.white;
      button.colors = new ColorBlock()
      {
        normalColor = unlockedNormal,
        highlightedColor = unlockedHighlighted,
        pressedColor = unlockedPressed,
        selectedColor = unlockedSelected,
        colorMultiplier = 1,
        fadeDuration = 0.1f
      };
      textQuestionmark.enabled = false;
    }
  }

  public void ButtonClicked()
  {
    OnClick.Invoke(id);
  }

  public void Selected()
  {
    imageSelected.enabled = true;
  }

  public void Deselected()
  {
    imageSelected.enabled = false;
  }
}
