/*
 * Fills the play menu each time it becomes active. It shows the selected trinket, or "None" when
 * there is none, and the selected character with its skill icon and names. If no character is
 * selected, as after a progress reset, it sets up the character menu, unlocks and saves every
 * character marked StartUnlocked, and selects the first character in the list.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MenuCanvasPlay : MonoBehaviour
{
    [SerializeField]
    private Image imageTrinket;
    [SerializeField]
    private Image imageCharacter;
    [SerializeField]
    private Image imageSkill;
    [SerializeField]
    private TextMeshProUGUI textCharacterName;
    [SerializeField]
    private TextMeshProUGUI textSkillName;
    [SerializeField]
    private TextMeshProUGUI textTrinketName;
    [SerializeField]
    private CharacterMenuManager characterMenuManager;

    private void OnEnable()
    {
        // Trinket display
        TrinketMeta  trinket = TrinketMenuManager.SelectedTrinket;

        if ( trinket != null )
        {
            imageTrinket.enabled = true;
            imageTrinket.sprite = trinket.SpriteBorder;

            textTrinketName.text = trinket.Name;
        }
        else
        {
            // The trinket image is hidden rather than left with an old sprite.
            imageTrinket.enabled = false;
            textTrinketName.text = "None";
        }

        // Character display
        CharacterMeta character = CharacterMenuManager.SelectedCharacter;

        if ( character == null )
        {
            // If the character is not set, unlock the starting characters and pick the first one.
            
            characterMenuManager.Setup();

            for ( int i = 0; i < characterMenuManager.CharacterList.Characters.Count;  ++i )
            {
                if ( characterMenuManager.CharacterList.Characters [i].StartUnlocked )
                {
                    characterMenuManager.CharacterList.Characters [i].SetNewStatus ( CharacterMeta.CharacterStatus.Unlocked, save: true );
                }
            }

            // The first entry is taken as listed, after the unlock pass; this needs the list to
            // have at least one character.
            CharacterMenuManager.SelectedCharacter = characterMenuManager.CharacterList.Characters [ 0 ];
            character = CharacterMenuManager.SelectedCharacter;
        }

        // The check also covers the branch above; it is false only if the list's first entry is
        // itself null.
        if ( character != null )
        {
            imageCharacter.enabled = true;
            imageCharacter.sprite = character.SpriteMenu;
            imageSkill.sprite = character.Skill.IconSprite;
            textCharacterName.text = character.Name;
            textSkillName.text = character.Skill.MenuSkillName;
        }
    }
}
