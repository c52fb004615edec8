/*
 * Builds the game session from menu choices before the gameplay scene loads. Button handlers pick
 * a package container prefab by difficulty, plus a character and an optional trinket, taken either
 * from the menu selections or from a suppressed save looked up by unique ID. SetupSession removes
 * any existing tagged containers, instantiates the new one and fills its game package with loop,
 * difficulty, tile rule, character and trinket data, parenting the created objects under it. The
 * difficulty field is shared state: the difficulty button toggles it or the save restores it, and
 * it is read when choosing both the container and the difficulty package.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WorldManager : MonoBehaviour {

    /// <summary>
    /// Demo is 1, so Normal is 2 and Hard is 3; a saved Difficulty integer is cast back to these
    /// values.
    /// </summary>
    private enum DifficultyState { Demo = 1, Normal, Hard}

    [SerializeField] private LevelPackageTable levelPackageTable = null;

    [SerializeField] private GameObject prefabGamePackageContainerFull = null;
    [SerializeField] private GameObject prefabGamePackageContainerDemo = null;
    [SerializeField] private GameObject prefabGamePackageContainerHard = null;

    [SerializeField] private SimpleMenu.MenuManager MenuManager = null;


    [SerializeField] private GameObject prefabTrinketList = null;
    [SerializeField] private SimpleMenu.Menu HelpMenu = null;

    [SerializeField] private GameObject prefabUniqueTileRules = null;

    [Space]
    [SerializeField] private GameObject prefabSelectedCharacterDebug = null;


    private DifficultyState difficulty = DifficultyState.Normal;

    private LoopPackage loopPackage;

    private bool gotoControls = false;

    private bool startScene = false;

    /// <summary>
    /// Clears any package containers left from an earlier session as soon as this object wakes.
    /// </summary>
    public void Awake() {
        GameObject[] packages = GameObject.FindGameObjectsWithTag("GamePackageContainer");
        foreach(GameObject obj in packages) {
            Destroy(obj.gameObject);
        }
    }

    /// <summary>
    /// Toggles between Normal and Hard and updates the button label and colour to match; from Demo
    /// nothing changes.
    /// </summary>
    public void SetNextDifficulty(Button button) {

        if(difficulty == DifficultyState.Normal) {
            difficulty = DifficultyState.Hard;
            button.GetComponentInChildren<TextMeshProUGUI>().text = "HARD";
            button.GetComponentInChildren<TextMeshProUGUI>().color = new Color(0.976f, 0.243f, 0.243f);
        }else if (difficulty == DifficultyState.Hard) {
            difficulty = DifficultyState.Normal;
            button.GetComponentInChildren<TextMeshProUGUI>().text = "NORMAL";
            button.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
        }
    }

    public void GotoScene(string sceneName) {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Builds a session from the current selections, records the area index as debug data and loads
    /// the gameplay scene directly, without showing the help menu.
    /// </summary>
    public void ButtonPressDebug(int areaIndex) {
        SetupSession(GetPackageContainer(), GetSelectedCharacter(), GetSelectedTrinket());
        GameObject.Find("GameSaveManager").GetComponent<GameSaveManager>().SetDebugData(areaIndex, 0);
        gotoControls = false;
        GameObject.Find("MenuManager").GetComponent<SimpleMenu.MainMenuActions>().GotoSceneFadeOut("Scene");
    }

    /// <summary>
    /// Builds the session but shows the help menu instead of loading; Click_StartSession does the
    /// loading afterwards.
    /// </summary>
    public void ButtonPressStartSession() {
        SetupSession(GetPackageContainer(), GetSelectedCharacter(), GetSelectedTrinket());
        gotoControls = true;
        MenuManager.ShowMenu(HelpMenu);
    }

    public void ButtonContinueSuppressedSave() {

        GameSaveManager gameSaveManager = GameObject.Find("GameSaveManager").GetComponent<GameSaveManager>();

        // Without suppressed data the method only logs and returns, so the current session is left
        // as it was.
        if (!gameSaveManager.IsSuppressed()) {
            Debug.Log("No save data");
            return;
        }

        GameSaveManager.GameSave gameSave = gameSaveManager.LoadSuppressedData();

        string uidCharacter = gameSave.SuppressedCharacterUid;
        string uidTrinket = gameSave.SuppressedTrinkedUid;

        // Difficulty is restored before SetupSession so that GetPackageContainer and the
        // difficulty package match the save; for example, a stored 3 becomes Hard.
        difficulty = (DifficultyState)gameSave.Difficulty;

        // A trinket UID with no match yields null, which SetupSession treats as having no trinket.
        SetupSession(GetPackageContainer(), GetSavedCharacterFromUid(uidCharacter), GetSavedTrinketFromUid(uidTrinket), false);

        gotoControls = false;
        GameObject.Find("MenuManager").GetComponent<SimpleMenu.MainMenuActions>().GotoSceneFadeOut("Scene");
    }


    private void SetupSession(GameObject prefabPackageContainer, GameObject prefabCharacter, GameObject prefabTrinket, bool flushProgress=true) {
        
        // Removing old containers first means containers from a previous setup don't remain
        // alongside the new one.
        DestroyOldPackageContainers();

        GamePackageContainer gamePackageContainer = Instantiate(prefabPackageContainer).GetComponent<GamePackageContainer>();

        // The loop package is attached before SessionPackage.Setup runs and before the blueprint
        // is read from CurrentLoop.
        loopPackage = new LoopPackage();
        loopPackage.IsInLoop = true;

        gamePackageContainer.GamePackage.LoopPackage = loopPackage;

        gamePackageContainer.GamePackage.SessionPackage.Setup(gamePackageContainer);
        
        // Takes the blueprint of whichever loop Setup has made current.
        gamePackageContainer.GamePackage.Blueprint = gamePackageContainer.GamePackage.SessionPackage.CurrentLoop.Blueprint;
                    
        gamePackageContainer.GamePackage.UniqueTileRules = Instantiate(prefabUniqueTileRules).GetComponent<UniqueTileRules>();
        // Because the tile rules are parented under the container, they are destroyed along with
        // it when DestroyOldPackageContainers removes it.
        gamePackageContainer.GamePackage.UniqueTileRules.transform.SetParent(gamePackageContainer.transform);

        // Set the difficulty
        if (difficulty == DifficultyState.Normal) {
            gamePackageContainer.GamePackage.DifficultyPackage = DifficultyPackage.GetDifficultyNormal();
        }else if(difficulty == DifficultyState.Hard) {
            gamePackageContainer.GamePackage.DifficultyPackage = DifficultyPackage.GetDifficultyHard();
        }

        // When this rule disallows the character, every loop whose blueprint uses Level2 unique
        // tiles is switched to Level0.
        if(gamePackageContainer.GamePackage.UniqueTileRules.IsAllowed_CharacterBjorn()==false) {
            for (int i =0; i<gamePackageContainer.GamePackage.SessionPackage.Loops.Length; i++) {
                if (gamePackageContainer.GamePackage.SessionPackage.Loops[i].Blueprint.UniqueTiles == Level.Level2) { 
                    gamePackageContainer.GamePackage.SessionPackage.Loops[i].Blueprint.UniqueTiles = Level.Level0;
                }
            }
        }


        // Selected character
        GameObject characterPrefab = Instantiate(prefabCharacter);
        gamePackageContainer.GamePackage.CharacterPackage.SetActiveCharacter(characterPrefab.GetComponent<CharacterMeta>(), gamePackageContainer.transform);


        // Unity's bool conversion skips the trinket when the prefab is null or destroyed.
        if (prefabTrinket) {
            GameObject trinketPrefab = Instantiate(prefabTrinket);
            gamePackageContainer.GamePackage.TrinketPackage.SetActiveTrinket(trinketPrefab.GetComponent<TrinketMeta>(), gamePackageContainer.transform);
        }

        // The TrinketList prefab is instantiated only to read its TrinketPrefabs; AddRange copies
        // them into a new list, so the list assigned here stays usable after the instance is
        // destroyed below.
        TrinketList trinketList = Instantiate(prefabTrinketList).GetComponent<TrinketList>();
        List<TrinketMeta> trinketMetaList = new List<TrinketMeta>();
        trinketMetaList.AddRange(trinketList.TrinketPrefabs);

        gamePackageContainer.GamePackage.TrinketPackage.AvailableTrinkets = trinketMetaList;

        Destroy(trinketList.gameObject);

        startScene = true;
    }

    public void Click_StartSession() {
        // Flushes saved progress, then loads the gameplay scene with a fade.
        GameObject.Find("GameSaveManager").GetComponent<GameSaveManager>().FlushProgress();
        GameObject.Find("MenuManager").GetComponent<SimpleMenu.MainMenuActions>().GotoSceneFadeOut("Scene");
    }

    private GameObject GetSavedCharacterFromUid(string uid) {
        // Searches every prefab loaded from the Characters resources folder and returns the first
        // one whose UniqueID equals uid, or null when none does.
        foreach (GameObject obj in Resources.LoadAll("Characters")) {
            CharacterMeta characterMeta = obj.GetComponent<CharacterMeta>();
            if (uid == characterMeta.UniqueID) {
                return characterMeta.gameObject;
            }
        }
        return null;
    }

    private GameObject GetSavedTrinketFromUid(string uid) {
        // Does the same lookup as for characters, over the Trinkets folder.
        foreach (GameObject obj in Resources.LoadAll("Trinkets")) {
            TrinketMeta trinketMeta = obj.GetComponent<TrinketMeta>();
            if (uid == trinketMeta.UniqueID) {
                return trinketMeta.gameObject;
            }
        }
        return null;
    }

    private GameObject GetSelectedCharacter() {
        return CharacterMenuManager.SelectedCharacter?.gameObject;
    }

    private GameObject GetSelectedTrinket() {
        if (TrinketMenuManager.SelectedTrinket!=null) {
            return TrinketMenuManager.SelectedTrinket?.gameObject;
        }else {
            return null;
        }
    }

    /// <summary>
    /// Only Normal and Hard map to a prefab; any other difficulty, such as Demo, logs an error and
    /// returns null.
    /// </summary>
    private GameObject GetPackageContainer() {
        if(difficulty == DifficultyState.Normal) {
            return prefabGamePackageContainerFull;
        }else if(difficulty == DifficultyState.Hard) {
            return prefabGamePackageContainerHard;
        }
        Debug.LogError("Error: Could not determine difficulty");
        return null;
    }

    private void DestroyOldPackageContainers() {
        GameObject[] packages = GameObject.FindGameObjectsWithTag("GamePackageContainer");
        foreach (GameObject obj in packages) {
            Destroy(obj.gameObject);
        }
    }

}
