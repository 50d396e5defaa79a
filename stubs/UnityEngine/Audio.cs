// Part of the plain stand-in for the Unity engine: audio - AudioClip and AudioSource. Nothing is
// heard; a source follows its clip's length on the unscaled clock and every sound that starts is
// reported through EngineHost.OnSound.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private readonly float clipLength;

        // Not an engine member: the host and Resources make clips of a known length with it.
        public AudioClip(string name, float length)
        {
            this.name = name;
            clipLength = length;
        }

        public float length { get { return clipLength; } }
    }

    public class AudioSource : Behaviour
    {
        private AudioClip sourceClip;
        private float sourceVolume = 1f;
        private bool playing;
        private bool paused;
        private float startedAt;
        private float pausedAt;
        public float minVolume = 0f;
        public float maxVolume = 1f;
        public bool loop;

        // A new clip stops what the source was playing.
        public AudioClip clip
        {
            get { return sourceClip; }
            set
            {
                if ((object)value == (object)sourceClip) return;
                Stop();
                sourceClip = value;
            }
        }

        public float volume { get { return sourceVolume; } set { sourceVolume = Mathf.Clamp01(value); } }

        private float Elapsed { get { return Time.unscaledTime - startedAt; } }

        public bool isPlaying
        {
            get { return playing && !paused && sourceClip && (loop || Elapsed < sourceClip.length); }
        }

        // Seconds into the clip: held while paused, 0 when stopped or finished.
        public float time
        {
            get
            {
                if (paused) return pausedAt;
                if (!isPlaying) return 0f;
                float t = Elapsed;
                return loop && sourceClip.length > 0f ? t % sourceClip.length : t;
            }
        }

        // Play after Pause resumes where it stopped; otherwise it starts the clip from the beginning.
        public void Play()
        {
            if (!sourceClip || !Playable()) return;
            float from = paused ? pausedAt : 0f;
            paused = false;
            playing = true;
            startedAt = Time.unscaledTime - from;
            EngineHost.OnSound?.Invoke(sourceClip.name);
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            pausedAt = 0f;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            pausedAt = time;
            paused = true;
        }

        // One-shots play over the source's own clip and leave clip and isPlaying as they are.
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip && Playable()) EngineHost.OnSound?.Invoke(clip.name);
        }

        // As in the engine, a disabled source or one on an inactive object does not play.
        private bool Playable()
        {
            if (enabled && gameObject.active) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        // The engine plays the clip on a temporary object at the point; here the sound is only reported.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip) EngineHost.OnSound?.Invoke(clip.name);
        }

        // A copy made by Instantiate keeps the settings but is not playing.
        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            base.CopyFrom(source, map);
            Stop();
        }
    }
}
