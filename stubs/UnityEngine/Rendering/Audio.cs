// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: hold their values and track play time on Time.unscaledTime; no sound.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Blank placeholder: one second of silence.
        public AudioClip() : this("", 1f) { }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }

        public float length { get; private set; }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        // Play state is runtime only: a clone starts fresh (and plays on awake like the original would).
        [NonSerialized] bool started;      // seen active (playOnAwake then took effect)
        [NonSerialized] bool playing, paused;
        [NonSerialized] float position;    // seconds into the clip at 'since'
        [NonSerialized] float since;       // Time.unscaledTime when 'position' was taken

        float pitchField = 1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float maxDistance { get; set; } = 500f;

        public float pitch
        {
            get { return pitchField; }
            set { Settle(); pitchField = value; }
        }

        // Brings 'position' up to now; a non-looping clip that ran out stops.
        void Settle()
        {
            // Disabling or deactivating stops the source; playOnAwake plays it again once it is back.
            if (!isActiveAndEnabled) { started = false; playing = false; paused = false; position = 0f; since = Time.unscaledTime; return; }
            if (!started) { started = true; if (playOnAwake && clip != null) { playing = true; paused = false; position = 0f; since = Time.unscaledTime; } }
            if (playing && !paused)
                position += (Time.unscaledTime - since) * Math.Abs(pitchField);
            since = Time.unscaledTime;
            if (!playing || clip == null) return;
            if (clip.length <= 0f) { if (!loop) playing = false; position = 0f; }
            else if (position >= clip.length) { if (loop) position %= clip.length; else { playing = false; position = 0f; } }
        }

        public bool isPlaying { get { Settle(); return playing && !paused; } }
        public float time
        {
            get { Settle(); return playing ? Math.Max(0f, position) : 0f; }
            set { Settle(); position = Math.Max(0f, value); }
        }

        public void Play()
        {
            Settle();
            if (clip == null || !isActiveAndEnabled) { playing = false; return; }
            playing = true; paused = false; position = 0f; since = Time.unscaledTime;
        }
        public void Stop() { Settle(); playing = false; paused = false; position = 0f; }
    }
}
