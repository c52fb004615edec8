/*
 * Runs the options menu. It handles audio and music volume in steps from 0 to 10, the screen
 * resolution and fullscreen through ResolutionManager, and auto-walk speed and on/off through
 * PlayerPrefs. It also resets progress behind a confirmation panel. Start loads the current values
 * into the labels and toggles. The public methods are UI callbacks, and each writes its change
 * back to AudioManager, ResolutionManager or PlayerPrefs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuCanvasOptions : MonoBehaviour

{
    [SerializeField]
    private GameObject buttonResetNo;
    [SerializeField]
    private TextMeshProUGUI textValueAudio;
    [SerializeField]
    private TextMeshProUGUI textValueMusic;
    [SerializeField]
    private TextMeshProUGUI textValueAutoWalk;
    [SerializeField]
    private GameObject panelConfirmReset;
    [SerializeField]
    private GameObject panelBlockerReset;
    [SerializeField]
    private GameObject prefabTrinketList;
    [SerializeField]
    private GameObject prefabCharacterList;
    [SerializeField]
    private ResolutionManager resolutionManager;
    [SerializeField]
    private TextMeshProUGUI textResolution;
    [SerializeField]
    private Toggle toggleFullScreen;
    [SerializeField]
    private Toggle toggleAutoWalkEnabled;

    /// <summary>
    /// Both volumes start at 0 and Start adds the current level. That makes the first change an
    /// absolute setting, and later calls step from it.
    /// </summary>
    private int volumeAudio;
    private int volumeMusic;
    /// <summary>
    /// Also starts at 0, so Start's call with the saved speed (default 5) sets it to that value.
    /// </summary>
    private int autoWalkSpeed;

    /// <summary>
    /// Public, so other code can read the same PlayerPrefs keys.
    /// </summary>
    public const string AUTOWALKSPEED_PREFS = "autowalk_speed";
    public const string AUTOWALKENABLED_PREFS = "autowalk_enabled";

    private void Start()
    {
        // The cast truncates, so an AudioManager volume of 0.75 shows as 7. The setup flag keeps
        // the rounded value from being written back.
        ChangeVolumeAudio ( ( int )( AudioManager.VolumeAudio * 10.0f ), calledDuringSetup: true );
        ChangeVolumeMusic ( ( int )( AudioManager.VolumeMusic * 10.0f ), calledDuringSetup: true );

        panelConfirmReset.GetComponent <RectTransform> ().localPosition = new Vector3 ( 0.0f, 200.0f, 0.0f );
        panelConfirmReset.SetActive ( false );
        panelBlockerReset.SetActive ( false );

        SetResolutionText ( resolutionManager.CurrentResolution );
        SetFullScreen ();

        ChangeSpeedAutoWalk ( PlayerPrefs.GetInt ( AUTOWALKSPEED_PREFS, 5 ) );
        SetToggleAutoWalk ();
    }

    public void ChangeVolumeAudioMenu ( int amount )
    {
        ChangeVolumeAudio ( amount, false );
        // Plays a test sound after each change so the player hears the new level.
        AudioManager.PlayAudio ( SoundType.Test );
    }

    private void ChangeVolumeAudio ( int amount, bool calledDuringSetup = false )
    {
        volumeAudio += amount;
        // The clamp keeps presses past either end from moving the value out of range. At 10,
        // another +1 stays 10.
        volumeAudio = Mathf.Clamp ( volumeAudio, 0, 10 );
        textValueAudio.text = volumeAudio.ToString();

        if ( !calledDuringSetup )
        {
            AudioManager.SetVolumeAudio ( volumeAudio / 10.0f );
        }
    }

    public void ChangeVolumeMusicMenu ( int amount )
    {
        ChangeVolumeMusic ( amount, false );
    }

    private void ChangeVolumeMusic ( int amount, bool calledDuringSetup = false )
    {
        volumeMusic += amount;
        volumeMusic = Mathf.Clamp ( volumeMusic, 0, 10 );
        textValueMusic.text = volumeMusic.ToString();

        if ( !calledDuringSetup )
        {
            AudioManager.SetVolumeMusic ( volumeMusic / 10.0f );
        }
    }

    public void ResetProgressShowConfirm()
    {
        panelConfirmReset.SetActive ( true );
        panelBlockerReset.SetActive ( true );

        // Clearing the selection first, then selecting the No button, moves keyboard and
        // controller focus onto No.
        EventSystem.current.SetSelectedGameObject ( null );
        EventSystem.current.SetSelectedGameObject ( buttonResetNo );

        panelConfirmReset.GetComponent <RectTransform> ().localPosition = new Vector3 ( 0.0f, 200.0f, 0.0f );
    }

    public void ResetProgressConfirmed()
    {
        panelConfirmReset.SetActive ( false );
        panelBlockerReset.SetActive ( false );

        MetaCurrencyManager.ResetSavedCurrency ();

        // The list prefabs are instantiated only to read their prefab arrays for the reset; the
        // trinket list is then destroyed.
        TrinketList trinketList = Instantiate ( prefabTrinketList ).GetComponent <TrinketList>();

        MetaManager.ResetAllTrinkets ( trinketList.TrinketPrefabs );

        Destroy ( trinketList.gameObject );

        CharacterList characterList = Instantiate ( prefabCharacterList).GetComponent <CharacterList>();

        MetaManager.ResetAllCharacters ( characterList.CharacterPrefabs );

        // The menus rebuild from reset data on their next open. With no selected character or
        // trinket, the play menu picks them again.
        TrinketMenuManager.NeedsReload      = true;
        CharacterMenuManager.NeedsReload    = true;
        CharacterMenuManager.SelectedCharacter = null;
        TrinketMenuManager.SelectedTrinket = null;
    }

    public void ResetProgressCancelled()
    {
        panelConfirmReset.SetActive ( false );
        panelBlockerReset.SetActive ( false );
    }

    private void SetResolutionText ( Resolution resolution )
    {
        // Produces text such as "1920x1080 60 Hz".
        textResolution.text = resolution.width + "x" + resolution.height + " " + resolution.refreshRate + " Hz";
    }

    public void OnResolutionNext()
    {
        // Next and Previous only step the manager's current resolution and refresh the label.
        // OnApplyResolution is the call that invokes ApplyChanges.
        resolutionManager.SetNextResolution ();
        SetResolutionText ( resolutionManager.CurrentResolution );
    }

    public void OnResolutionPrevious()
    {
        resolutionManager.SetPreviousResolution ();
        SetResolutionText ( resolutionManager.CurrentResolution );
    }

    public void OnApplyResolution()
    {
        resolutionManager.ApplyChanges ();
    }

    private void SetFullScreen()
    {
        toggleFullScreen.isOn = resolutionManager.IsFullScreen;
    }

    public void ToggleFullscreen()
    {
        resolutionManager.SetFullScreen ( toggleFullScreen.isOn );
    }

    public void ChangeSpeedAutoWalk ( int amount )
    {
        autoWalkSpeed += amount;
        // Clamped to 1 to 10, shown as a tenth: 5 shows "0.5" and 10 shows "1".
        autoWalkSpeed = Mathf.Clamp ( autoWalkSpeed, 1, 10 );

        string text = ( ( float ) autoWalkSpeed / 10.0f ).ToString ();

        // Text of three or more characters is cut to three, so the label never runs longer than
        // "0.5".
        if ( text.Length >= 3 )
        {
            text = text.Substring ( 0, 3 );
        }

        textValueAutoWalk.text = text;
        // The clamped speed is saved on every call, including the one from Start.
        PlayerPrefs.SetInt ( AUTOWALKSPEED_PREFS, autoWalkSpeed );
    }

    private void SetToggleAutoWalk()
    {
        // A missing key counts as enabled, since the default is 1; any stored value other than 1
        // means disabled.
        bool IsAutoWalkEnabled = ( PlayerPrefs.GetInt ( AUTOWALKENABLED_PREFS, 1 ) == 1 ? true : false );

        toggleAutoWalkEnabled.isOn = IsAutoWalkEnabled;
    }

    public void ToggleAutoWalk()
    {
        // Stored as 1 or 0 to match what SetToggleAutoWalk reads.
        PlayerPrefs.SetInt ( AUTOWALKENABLED_PREFS, ( toggleAutoWalkEnabled.isOn ? 1 : 0 ) );
    }
}
