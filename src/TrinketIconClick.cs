/*
 * Drives one trinket icon button. It stores an index, shows one of three looks for the trinket's
 * status, and reports clicks by raising OnClick with that index. Setup must run before listeners
 * are added, because it replaces OnClick with a new event and drops any earlier listeners. The
 * selection overlay is switched on and off separately through Selected and Deselected.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class TrinketIconClick : MonoBehaviour
{
    [System.Serializable]
    public class EventTrinketIconClick : UnityEvent<int>
    {
    }

    [SerializeField]
    private Image imageSelected;
    [SerializeField]
    private TextMeshProUGUI textQuestionmark;
    [Header("Hidden")]
    [SerializeField]
    private Color hiddenNormal, hiddenHighlighted, hiddenPressed;
    //discovered
    [Header("Discovered")]
    [SerializeField]
    private Color discoveredNormal;

    [SerializeField]
    private Color discoveredHighlighted, discoveredPressed, discoveredSelected;
    //unlocked
    [Header("Unlocked")]
    [SerializeField]
    private Color unlockedNormal;

    [SerializeField]
    private Color unlockedHighlighted, unlockedPressed, unlockedSelected;

    private int id;
    public EventTrinketIconClick OnClick;

    internal void Setup(int id)
    {
        this.id = id;
        OnClick = new EventTrinketIconClick();
    }

    internal void SetStatus(TrinketMeta.TrinketStatus status)
    {
        // Looks up the child named Image on every call, so the icon needs a direct child with that
        // name.
        Image image = this.transform.Find("Image").GetComponent<Image>();
        Button button = GetComponent<Button>();
        // A status other than these three changes nothing.
        if (status == TrinketMeta.TrinketStatus.Hidden)
        {
            image.enabled = false;
            // The hidden look sets no selectedColor, unlike the other two looks.
            button.colors =
                new ColorBlock() { normalColor = hiddenNormal, highlightedColor = hiddenHighlighted, pressedColor = hiddenPressed, colorMultiplier = 1, fadeDuration = 0.1f };
            textQuestionmark.enabled = true;
        }
        else if (status == TrinketMeta.TrinketStatus.Discovered)
        {
            image.enabled = true;
            // Discovered shows the icon tinted gray; Unlocked shows it untinted.
            image.color = Color.gray;
            button.colors =
                new ColorBlock() { normalColor = discoveredNormal, highlightedColor = discoveredHighlighted, pressedColor = discoveredPressed, selectedColor = discoveredSelected, colorMultiplier = 1, fadeDuration = 0.1f };
            textQuestionmark.enabled = false;
        }
        else if (status == TrinketMeta.TrinketStatus.Unlocked)
        {
            image.enabled = true;
            image.color = Color.white;
            button.colors =
                new ColorBlock() { normalColor = unlockedNormal, highlightedColor = unlockedHighlighted, pressedColor = unlockedPressed, selectedColor = unlockedSelected, colorMultiplier = 1, fadeDuration = 0.1f };
            textQuestionmark.enabled = false;
        }
    }

    public void ButtonClicked()
    {
        // Sends the stored index to every listener.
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
