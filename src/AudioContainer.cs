/*
 * Holds inspector-assigned sound effect and music clips and, on Awake, indexes them by their enum
 * type so the players can look up a clip by SoundType or a track by MusicType. Both dictionaries
 * stay empty until Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioContainer : MonoBehaviour
{
    [ArrayElementTitleAttribute("SoundType")]
    public SoundEffect[] SoundEffects;
    public MusicTrack[] MusicTracks;

    private Dictionary<SoundType, AudioClip> soundEffectsDictionary = new Dictionary<SoundType, AudioClip>();
    private Dictionary<MusicType, MusicTrack> musicTrackDictionary = new Dictionary<MusicType, MusicTrack>();

    /// <summary>
    /// Editor context-menu action that orders SoundEffects alphabetically by the text of each
    /// SoundType name rather than by its numeric enum value.
    /// </summary>
    [ContextMenu("Sort")]
    void DoSortFrames()
    {
        System.Array.Sort(SoundEffects, delegate (SoundEffect a, SoundEffect b)
        {
            return a.SoundType.ToString().CompareTo(b.SoundType.ToString());
        });

        Debug.Log(gameObject.name + ".array has been sorted alphabetically.");
    }

    #region Classes
    [System.Serializable]
    public class SoundEffect
    {
        public SoundType SoundType;
        public AudioClip Audio;
    }

    [System.Serializable]
    public class MusicTrack
    {
        public MusicType MusicType;
        public AudioClip Audio;
    }
    #endregion

    #region Properties
    public Dictionary<SoundType, AudioClip> SoundEffectsDictionary { get { return soundEffectsDictionary; } }
    public Dictionary<MusicType, MusicTrack> MusicTrackDictionary { get { return musicTrackDictionary; } }
    #endregion

    #region Unity Events
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each SoundType and MusicType may appear at most
    /// once in its array. Sound entries with no clip are still stored, and AudioPlayer skips them
    /// when they are played.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < SoundEffects.Length; i++)
        {
            soundEffectsDictionary.Add(SoundEffects[i].SoundType, SoundEffects[i].Audio);
        }

        for (int i = 0; i < MusicTracks.Length; i++)
        {
            musicTrackDictionary.Add(MusicTracks[i].MusicType, MusicTracks[i]);
        }
    }
    #endregion
}
