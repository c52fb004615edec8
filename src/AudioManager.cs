/*
 * Keeps one persistent audio manager across scene loads and exposes static calls that forward to
 * its AudioPlayer and MusicPlayer children. A second instance destroys its own GameObject in
 * Awake, so the static methods reach the instance that registered first. Volume levels live in
 * static fields. They are clamped to 0..1 and saved to PlayerPrefs, and the music level is also
 * pushed to the MusicPlayer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    public static string PREFS_VOLUME_AUDIO = "game_volume_audio";
    public static string PREFS_VOLUME_MUSIC = "game_volume_music";

    #region Properties
    public static AudioManager Instance { get; private set; }
    #endregion

    #region Unity Events
    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            // Children are set up before the volume because SetVolumeMusic calls
            // MusicPlayer.SetVolume, which needs the audio sources collected in its Setup.
            SetupChildren();
            SetupVolume();

            SceneManager.activeSceneChanged += OnActiveSceneChanged;
        }
    }

    internal static void MusicSetDelay(float delay)
    {
        Instance.MusicPlayer.SetDelay(delay);
    }

    private void SetupVolume()
    {
        // Stored volumes default to 1 (full) when no preference has been saved yet.
        VolumeAudio = PlayerPrefs.GetFloat(PREFS_VOLUME_AUDIO, 1);
        VolumeMusic = PlayerPrefs.GetFloat(PREFS_VOLUME_MUSIC, 1);

        SetVolumeAudio(VolumeAudio);
        SetVolumeMusic(VolumeMusic);
    }

    [SerializeField] AudioPlayer AudioPlayer;
    [SerializeField] MusicPlayer MusicPlayer;

    void SetupChildren()
    {
        Instance.AudioPlayer.Setup();
        Instance.MusicPlayer.Setup();
    }

    void OnActiveSceneChanged(Scene oldScene, Scene newScene)
    {
    }

    #region Play Stuff
    public static void PlayAudio(SoundType soundType)
    {
        Instance.AudioPlayer.PlayAudio(soundType);
    }

    public static void PlayAudioRandomPitch(SoundType soundType, float min, float max)
    {
        Instance.AudioPlayer.PlayAudioRandomPitch(soundType, min, max);
    }

    public static void PlayMusic(MusicType musicType)
    {
        Instance.MusicPlayer.PlayMusic(musicType);
    }

    public static void PlayMusicAtRandomPosition(MusicType musicType, float maxSeconds)
    {
        Instance.MusicPlayer.PlayMusicAtRandomPosition(musicType, maxSeconds);
    }

    public static void MusicClearPlaylist(bool fade = false)
    {
        Instance.MusicPlayer.ClearPlaylist(fade);
    }

    public static void MusicAddToPlaylist(MusicType musicType)
    {
        Instance.MusicPlayer.AddToPlaylist(musicType);
    }

    public static void MusicResumePlaylist()
    {
        Instance.MusicPlayer.ResumePlaylist();
    }
    #endregion

    public static float VolumeAudio;
    public static float VolumeMusic;

    /// <summary>
    /// Only the registered instance disables the players and unsubscribes. A duplicate destroyed in
    /// Awake leaves them untouched.
    /// </summary>
    void OnDestroy()
    {
        if(Instance == this)
        {
            Instance.AudioPlayer.Disable();
            Instance.MusicPlayer.Disable();

            SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        }
    }

    #endregion

    #region Setters and Getters
    /// <summary>
    /// Sound effects read VolumeAudio at play time, so a change takes effect on the next one-shot.
    /// An input of 1.5 is stored as 1.
    /// </summary>
    internal static void SetVolumeAudio(float amount)
    {
        VolumeAudio = Mathf.Clamp(amount, 0f, 1f);
        PlayerPrefs.SetFloat(PREFS_VOLUME_AUDIO, VolumeAudio);
    }

    /// <summary>
    /// Unlike sound effects, the music volume is applied to the MusicPlayer at once.
    /// </summary>
    internal static void SetVolumeMusic(float amount)
    {
        VolumeMusic = Mathf.Clamp(amount, 0f, 1f);
        PlayerPrefs.SetFloat(PREFS_VOLUME_MUSIC, VolumeMusic);

        Instance.MusicPlayer.SetVolume(VolumeMusic);
    }
    #endregion
}
