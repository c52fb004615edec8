/*
 * Rebuilds the row of character icons under this object from a list of characters. Old icons lose
 * their click listeners and are destroyed. Then one icon is created per character, with the
 * character's menu-pose sprite, its list index as ID and its status colors. A completion sprite
 * replaces the icon background when the character is completed on normal, using the hard sprite if
 * it is also completed on hard. Icon indexes match character list indexes, which is what
 * UpdateIconStatus and click handlers rely on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterContainer : MonoBehaviour
{
  [SerializeField] private GameObject prefabCharacterIcon;

  private List<CharacterMeta> currentCharacters;
  private List<GameObject> currentCharacterIcons = new List<GameObject>();

  public List<GameObject> CurrentCharacterIcons
  {
    get
    {
      return currentCharacterIcons;
    }
  }

  public List<CharacterMeta> CurrentCharacters
  {
    get
    {
      return currentCharacters;
    }
  }

  internal void ShowCharacters(List<CharacterMeta> characters, Sprite spriteCompletedNormal, Sprite spriteCompletedHard)
  {
    currentCharacters = characters;
    //Destroy current icons
    for (int i = 0; i < currentCharacterIcons.Count; i++)
    {
      // Listeners are removed first because Destroy takes effect only at the end of the frame, so
      // the old icon could still raise clicks until then.
      currentCharacterIcons[i].transform.GetComponent<CharacterIconClick>().OnClick.RemoveAllListeners();
      Destroy(currentCharacterIcons[i]);
    }
    currentCharacterIcons.Clear();

    //Instantiate new icons
    for (int i = 0; i < currentCharacters.Count; i++)
    {
      GameObject icon = Instantiate(prefabCharacterIcon);
      currentCharacterIcons.Add(icon);
      // Passing false keeps the prefab's local layout instead of preserving its world position
      // under the new parent.
      icon.transform.SetParent(transform, false);

      //Setup and update data
      Sprite spriteMenu = null;
      //Set the Image component to use the CharacterMeta Sprites MenuPose if found
      CharacterMeta meta = currentCharacters[i].transform.GetComponent<CharacterMeta>();
      for (int j = 0; j < meta.PlayerSprites.Length; j++)
      {
        if (meta.PlayerSprites[j].Name == Player.EnumPose.Menu)
        {
          spriteMenu = meta.PlayerSprites[j].Sprite;
          break;
        }
      }
      icon.transform.Find("Image").GetComponent<Image>().sprite = spriteMenu;
      //Set data
      CharacterIconClick ici = icon.transform.GetComponent<CharacterIconClick>();
      // Setup creates a fresh OnClick event, so listeners have to be added after ShowCharacters
      // returns.
      ici.Setup(i);
      ici.SetStatus(currentCharacters[i].Status);

      // The hard-completion sprite is only reached when normal completion is also set.
      if (meta.IsCompletedNormal)
      {
        if (meta.IsCompletedHard)
        {
          icon.GetComponent<Image>().sprite = spriteCompletedHard;
        }
        else
        {
          icon.GetComponent<Image>().sprite = spriteCompletedNormal;
        }
      }
    }
  }

  internal void UpdateIconStatus(int id, CharacterMeta.CharacterStatus status)
  {
    // The id is the list index handed to Setup; an index outside the icon list throws.
    currentCharacterIcons[id].transform.GetComponent<CharacterIconClick>().SetStatus(status);
  }
}
