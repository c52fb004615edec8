/*
 * Plays music on the object's AudioSources, either as a single looping track or as a gapless
 * playlist that alternates between two sources, so the object needs at least two. Update waits
 * startDelayTime once through a coroutine. Then, whenever the source at index flip is idle, it
 * schedules the next playlist track at a DSP time equal to the previous start plus the previous
 * clip's length, and toggles flip. ClearPlaylist resets this scheduling state and can fade the
 * current source out. Setup must run first, because playback, volume and clearing all use the
 * sources it collects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    [SerializeField] float startDelayTime = 1;
    [SerializeField] float fadeInTime = 0.5f;
    [SerializeField] float fadeOutTime = 0.5f;

    public AudioContainer audioContainer;

    private AudioSource audioSource;
    private AudioSource[] audioSources;
    public int playlistIndex;
    /// <summary>
    /// Index of the source that the next playlist track is scheduled on. It is always 0 or 1 and is
    /// toggled after each scheduling and on ClearPlaylist.
    /// </summary>
    private int flip;
    public List<MusicType> playlist = new List<MusicType>();
    private float currentPlaylistLength;
    /// <summary>
    /// DSP time at which the most recently scheduled playlist track starts.
    /// </summary>
    private double time;
    private bool hasPlayedFirst;
    private bool delayCompleted;
    private bool startedDelay;
    private Tween tweenFadeIn;
    private Tween tweenFadeOut;

    internal void Setup()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.spatialBlend = 0; // set audio to 2D
        audioSources = GetComponents<AudioSource>();
    }

    public void SetDelay(float delay)
    {
        startDelayTime = delay;
    }

    public void Disable()
    {
        enabled = false;
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].Stop();
        }
    }

    public void PlayMusic(MusicType musicType, bool loop = true)
    {
        if (enabled == false)
        {
            return;
        }

        AudioContainer.MusicTrack mt = audioContainer.MusicTrackDictionary[musicType];

        if (mt != null)
        {
            audioSource.clip = mt.Audio;
            audioSource.loop = loop;
            audioSource.volume = AudioManager.VolumeMusic;
            audioSource.Play();
        }
    }

    public void PlayMusicAtRandomPosition(MusicType musicType, float maxSeconds)
    {
        PlayMusic(musicType, true);
        // The track starts at a random offset between 0 and maxSeconds, so maxSeconds 60 gives a
        // start anywhere in its first minute.
        audioSource.time = UnityEngine.Random.Range(0f, maxSeconds);
    }

    internal void Stop()
    {
        audioSource.Stop();
    }

    internal void SetVolume(float amount)
    {
        audioSource.volume = amount;
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].volume = amount;
        }

        // Update gives new playlist tracks this volume, so it also sets the target of the next
        // fade-in.
        currentVolume = amount;
        tweenFadeIn.Complete();
    }

    /// <summary>
    /// Only the source at the current flip index is faded, and only if it has a clip. The other
    /// source stops at once. Toggling flip afterwards puts the next playlist track on the source
    /// that is not fading out.
    /// </summary>
    internal void ClearPlaylist(bool fadeOut = false)
    {
        playlist = new List<MusicType>();
        playlistIndex = 0;
        for (int i = 0; i < audioSources.Length; i++)
        {
            if(fadeOut == true && flip == i && audioSources[i].clip != null)
            {
                FadeOut(audioSources[i]);
            }
            else
            {
                audioSources[i].Stop();
            }
        }

        hasPlayedFirst = false;
        time = 0f;
        delayCompleted = false;
        startedDelay = false;
        flip = 1 - flip;
    }

    internal void AddToPlaylist(MusicType musicType)
    {
        playlist.Add(musicType);
    }

    internal void ResumePlaylist()
    {
    }

    System.Collections.IEnumerator StartDelay()
    {
        yield return new WaitForSeconds(startDelayTime);
        delayCompleted = true;
    }

    void FadeOut(AudioSource source)
    {
        if (tweenFadeOut != null && !tweenFadeOut.IsComplete())
        {
            tweenFadeOut.Complete();
        }
        // The source is stopped when its fade ends. Its volume stays at 0 until Update or
        // SetVolume sets it again.
        tweenFadeOut = source.DOFade(0, fadeOutTime).OnComplete(() => OnCompleteFadeOut(source));
    }

    void OnCompleteFadeOut(AudioSource source)
    {
        source.Stop();
    }

    float currentVolume;

    void Update()
    {
        // The delay runs once after each ClearPlaylist: the first frame starts the coroutine, and
        // every frame returns early until the coroutine sets delayCompleted.
        if (delayCompleted == false)
        {
            if(startedDelay == false)
            {
                startedDelay = true;
                StartCoroutine(StartDelay());
            }

            return;
        }

        if (audioSources[flip].isPlaying == false && playlist.Count > 0)
        {
            // playlistIndex stops at the last entry, so the playlist A, B plays A, B, B, B and its
            // last track repeats.
            MusicType musicType = playlist[playlistIndex];
            AudioContainer.MusicTrack mt = audioContainer.MusicTrackDictionary[musicType];

            audioSources[flip].volume = currentVolume;

            if (hasPlayedFirst)
            {
                // Next start is the previous start plus the length of the track scheduled before,
                // on the other source, so each track starts as the one before it ends.
                time += audioSources[1 - flip].clip.length;
            }
            else
            {
                // The first track starts at the current DSP time and fades in from silence to
                // currentVolume over fadeInTime. Later tracks start at full volume with no fade.
                time = AudioSettings.dspTime;
                hasPlayedFirst = true;

                if (tweenFadeIn != null && !tweenFadeIn.IsComplete())
                {
                    tweenFadeIn.Complete();
                }
                var volume = currentVolume;
                audioSources[flip].volume = 0f;
                tweenFadeIn = audioSources[flip].DOFade(volume, fadeInTime);
            }

            audioSources[flip].clip = mt.Audio;
            audioSources[flip].PlayScheduled(time);

            flip = 1 - flip;

            if(playlist.Count > playlistIndex + 1)
            {
                playlistIndex++;
            }
        }
    }
}
