/*
 * Prepares the main menu when it starts. If a MusicManager sits on the same object, it plays
 * either the instrumental or the vocal theme. It destroys every object tagged SaveState. It
 * enables the Continue button only when GameSaveManager reports IsSuppressed, and otherwise greys
 * the button text. It also makes the cursor visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    [SerializeField] private Button buttonContinue;
    [SerializeField] private bool instrumentalOnly;

    void Start()
    {
        MusicManager musicManager = GetComponent<MusicManager>();
        if (musicManager != null)
        {
            if (instrumentalOnly)
            {
                musicManager.PlayMusic_Theme1_Instrumental();
            }
            else
            {
                musicManager.PlayMusic_Theme1();
            }
        }

        var delayed = GameObject.FindGameObjectsWithTag("SaveState");
        foreach (var item in delayed)
        {
            Destroy(item.gameObject);
        }

        GameObject gameSaveManagerObj = GameObject.Find("GameSaveManager");
        if (gameSaveManagerObj)
        {
            bool isSuppressed = gameSaveManagerObj.GetComponent<GameSaveManager>().IsSuppressed();
            buttonContinue.interactable = isSuppressed;
            TMPro.TextMeshProUGUI text = buttonContinue.GetComponentInChildren<TMPro.TextMeshProUGUI>();
            // The enabled case keeps whatever color the text already has.
            text.color = isSuppressed ? text.color : Color.gray;
        }
        Cursor.visible = true;
    }
}
