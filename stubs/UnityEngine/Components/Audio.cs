// Stand-in for the engine's audio (AudioSource, AudioClip, AudioSettings): nothing is heard; play state follows dspTime.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds; set by host/ or a test. A source that does not loop stops after it.</summary>
        public float length { get; set; }
    }

    public static class AudioSettings
    {
        static AudioSettings()
        {
            Engine.TweenUpdate += (scaled, unscaled) => dspTime += unscaled;
            Engine.Resetting += () => dspTime = 0d;
        }

        /// <summary>Seconds of unscaled frame time since the first use (or the last Engine.Reset).</summary>
        public static double dspTime { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private double startDsp;
        private float offset;
        private List<AudioClip> oneShots;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }

        /// <summary>Stand-in: the clips given to PlayOneShot, in order.</summary>
        public IReadOnlyList<AudioClip> PlayedOneShots { get { return oneShots ?? (oneShots = new List<AudioClip>()); } }

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Position() < clip.length); }
        }

        /// <summary>The playback position in seconds.</summary>
        public float time
        {
            get
            {
                if (!playing || clip == null)
                {
                    return offset;
                }
                float position = Position();
                return loop && clip.length > 0f ? position % clip.length : System.Math.Min(position, clip.length);
            }
            set
            {
                if (AudioSettings.dspTime > startDsp)
                {
                    startDsp = AudioSettings.dspTime;
                }
                offset = value;
            }
        }

        public void Play() { Begin(AudioSettings.dspTime); }

        /// <summary>Starts at the given dspTime; isPlaying is true from now on.</summary>
        public void PlayScheduled(double time) { Begin(System.Math.Max(time, AudioSettings.dspTime)); }

        public void Stop()
        {
            playing = false;
            offset = 0f;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (oneShots == null)
            {
                oneShots = new List<AudioClip>();
            }
            oneShots.Add(clip);
        }

        private void Begin(double atDsp)
        {
            playing = true;
            startDsp = atDsp;
            offset = 0f;
        }

        private float Position()
        {
            double run = AudioSettings.dspTime - startDsp;
            return offset + (run > 0d ? (float)(run * System.Math.Abs(pitch)) : 0f);
        }
    }
}
