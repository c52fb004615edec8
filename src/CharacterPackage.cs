/*
 * Stores the chosen character and moves its object under a container transform when it is set.
 */
using UnityEngine;

[System.Serializable]
public class CharacterPackage
{
    [SerializeField]
    private CharacterMeta activeCharacterMeta;

    public CharacterMeta ActiveCharacterMeta
    {
        get
        {
            return activeCharacterMeta;
        }
    }

    public void SetActiveCharacter(CharacterMeta character, Transform containerTransform = null)
    {
        activeCharacterMeta = character;
        // A null container, which is the default, moves the character to the scene root.
        activeCharacterMeta.transform.SetParent(containerTransform);
    }
}
