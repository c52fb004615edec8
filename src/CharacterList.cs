/*
 * Creates the runtime character objects from the prefab list. Each one's status and its normal and
 * hard completion flags are restored from MetaManager by the character's unique ID. Calling
 * SetupCharacters again destroys the previous instances first, so Characters holds one fresh
 * instance per prefab, in prefab order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterList : MonoBehaviour
{
  [SerializeField] private List<CharacterMeta> characterPrefabs;

  private List<CharacterMeta> characters;

  public List<CharacterMeta> Characters
  {
    get
    {
      return characters;
    }
  }

  public List<CharacterMeta> CharacterPrefabs
  {
    get
    {
      return characterPrefabs;
    }
  }

  internal void SetupCharacters()
  {
    if (characters != null)
    {
      for (int i = 0; i < characters.Count; i++)
      {
        Destroy(characters[i].gameObject);
      }
    }
    characters = new List<CharacterMeta>();

    for (int i = 0; i < characterPrefabs.Count; i++)
    {
      CharacterMeta character = Instantiate(characterPrefabs[i].gameObject).GetComponent<CharacterMeta>();
      // The stored status value from MetaManager is cast straight to the status enum.
      character.SetNewStatus((CharacterMeta.CharacterStatus)MetaManager.GetCharacterStatus(character.UniqueID), false);
      character.SetCompleted(MetaManager.GetCharacterStatusCompletedNormal(character.UniqueID), MetaManager.GetCharacterStatusCompletedHard(character.UniqueID));

      characters.Add(character);
    }
  }
}
