/*
 * Plays sound effects as 2D one-shots scaled by AudioManager.VolumeAudio, looking each clip up in
 * the AudioContainer by SoundType. Plain plays share the component's own AudioSource, while
 * random-pitch plays use a child source per sound type that is created on first use. Setup must
 * run before any play, and after Disable every play call returns without sound.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AudioPlayer : MonoBehaviour
{
    public AudioContainer audioContainer;

    private AudioSource audioSource;
    private Dictionary<SoundType, AudioSource> pitchedAudioSources;

    internal void Setup()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.spatialBlend = 0; // set audio to 2D

        pitchedAudioSources = new Dictionary<SoundType, AudioSource>();
    }

    public void Disable()
    {
        enabled = false;
    }

    public void PlayAudio(SoundType soundType)
    {
        if(enabled == false)
        {
            return;
        }

        if(soundType == SoundType.None)
        {
            return;
        }

        // The dictionary indexer requires the SoundType to be listed in the container. A listed
        // entry with no clip plays nothing.
        AudioClip clip = audioContainer.SoundEffectsDictionary[soundType];

        if(clip != null)
        {
            audioSource.PlayOneShot(clip, AudioManager.VolumeAudio);
        }
    }

    public void PlayAudioRandomPitch(SoundType soundType, float min, float max)
    {
        if (enabled == false)
        {
            return;
        }

        if (soundType == SoundType.None)
        {
            return;
        }

        // A separate source per sound type lets its pitch change without altering the shared
        // source or the one-shots of other sound types.
        if (!pitchedAudioSources.ContainsKey(soundType))
        {
            GameObject go = new GameObject(soundType.ToString());
            go.transform.SetParent(transform);

            var audioSource = go.AddComponent<AudioSource>();
            pitchedAudioSources.Add(soundType, audioSource);
        }

        AudioClip clip = audioContainer.SoundEffectsDictionary[soundType];

        if (clip != null)
        {
            var audioSource = pitchedAudioSources[soundType];

            // Random.Range with floats includes both ends, so min 0.9 and max 1.1 give a pitch
            // anywhere from 0.9 to 1.1.
            audioSource.pitch = Random.Range(min, max);

            audioSource.PlayOneShot(clip, AudioManager.VolumeAudio);
        }
    }
}
