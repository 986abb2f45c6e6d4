// Stand-in for UnityEngine.ParticleSystem: holds its values and play state on the game clock; nothing is drawn.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public class ParticleSystem : Component
    {
        // Settings (copied by Instantiate).
        float m_duration = 5f;
        bool m_loop = true;
        float m_startLifetime = 5f;
        float m_simulationSpeed = 1f;
        bool m_useUnscaledTime;
        bool m_playOnAwake = true;

        // Play state is runtime only: a clone starts fresh (and plays on awake like the original would).
        [NonSerialized] bool seen, playing, paused;
        [NonSerialized] float elapsed, since;

        float Now { get { return m_useUnscaledTime ? Time.unscaledTime : Time.time; } }

        // Brings the simulated time up to now; a non-looping system ends once its last particles would die.
        void Settle()
        {
            if (!gameObject.activeInHierarchy) { seen = false; playing = false; paused = false; elapsed = 0f; since = Now; return; }
            if (!seen) { seen = true; since = Now; if (m_playOnAwake) { playing = true; elapsed = 0f; } }
            if (playing && !paused) elapsed += (Now - since) * m_simulationSpeed;
            since = Now;
            if (playing && !m_loop && elapsed >= m_duration + m_startLifetime) playing = false;
        }

        ParticleSystem[] Targets(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public bool isPlaying { get { Settle(); return playing && !paused; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (var ps in Targets(withChildren))
            {
                ps.Settle();
                if (!ps.gameObject.activeInHierarchy) continue;
                if (!ps.paused) ps.elapsed = 0f;
                ps.playing = true; ps.paused = false;
            }
        }
        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var ps in Targets(withChildren))
            {
                ps.Settle();
                ps.playing = false; ps.paused = false; ps.elapsed = 0f;
            }
        }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren)
        {
            foreach (var ps in Targets(withChildren)) ps.Settle();
        }
    }
}
