// Stand-in for UnityEngine.ParticleSystem (modules, MinMaxCurve/MinMaxGradient) and ParticleSystemRenderer: holds its values and play state on the game clock; nothing is drawn.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, Circle = 10, Edge = 12 }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin, constantMax;
            public float curveMultiplier;

            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = 0f; constantMax = constant; curveMultiplier = 1f; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; }

            public float constant { get { return constantMax; } set { constantMax = value; } }
            public float Evaluate(float time) { return Evaluate(time, 1f); }
            public float Evaluate(float time, float lerpFactor)
            {
                return mode == ParticleSystemCurveMode.TwoConstants ? Mathf.Lerp(constantMin, constantMax, lerpFactor) : constantMax;
            }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color colorMin, colorMax;

            public MinMaxGradient(Color color) { mode = ParticleSystemGradientMode.Color; colorMin = color; colorMax = color; }
            public MinMaxGradient(Color min, Color max) { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }

            public Color color { get { return colorMax; } set { colorMax = value; } }
            public Color Evaluate(float time) { return colorMax; }
            public Color Evaluate(float time, float lerpFactor)
            {
                return mode == ParticleSystemGradientMode.TwoColors ? Color.Lerp(colorMin, colorMax, lerpFactor) : colorMax;
            }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        // Modules are structs that write through to their system, as in Unity.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get { return ps.m_duration; } set { ps.m_duration = value; } }
            public bool loop { get { return ps.m_loop; } set { ps.m_loop = value; } }
            public bool prewarm { get { return ps.m_prewarm; } set { ps.m_prewarm = value; } }
            public MinMaxCurve startDelay { get { return ps.m_startDelay; } set { ps.m_startDelay = value; } }
            public MinMaxCurve startLifetime { get { return ps.m_startLifetime; } set { ps.m_startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return ps.m_startSpeed; } set { ps.m_startSpeed = value; } }
            public MinMaxCurve startSize { get { return ps.m_startSize; } set { ps.m_startSize = value; } }
            public MinMaxCurve startRotation { get { return ps.m_startRotation; } set { ps.m_startRotation = value; } }
            public MinMaxGradient startColor { get { return ps.m_startColor; } set { ps.m_startColor = value; } }
            public MinMaxCurve gravityModifier { get { return ps.m_gravityModifier; } set { ps.m_gravityModifier = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return ps.m_simulationSpace; } set { ps.m_simulationSpace = value; } }
            public float simulationSpeed { get { return ps.m_simulationSpeed; } set { ps.Settle(); ps.m_simulationSpeed = value; } }
            public bool useUnscaledTime { get { return ps.m_useUnscaledTime; } set { ps.Settle(); ps.m_useUnscaledTime = value; } }
            public bool playOnAwake { get { return ps.m_playOnAwake; } set { ps.m_playOnAwake = value; } }
            public int maxParticles { get { return ps.m_maxParticles; } set { ps.m_maxParticles = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.m_emissionEnabled; } set { ps.m_emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return ps.m_rateOverTime; } set { ps.m_rateOverTime = value; } }
            public MinMaxCurve rateOverDistance { get { return ps.m_rateOverDistance; } set { ps.m_rateOverDistance = value; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.m_shapeEnabled; } set { ps.m_shapeEnabled = value; } }
            public ParticleSystemShapeType shapeType { get { return ps.m_shapeType; } set { ps.m_shapeType = value; } }
            public float radius { get { return ps.m_radius; } set { ps.m_radius = value; } }
            public float angle { get { return ps.m_angle; } set { ps.m_angle = value; } }
        }

        // Settings (copied by Instantiate).
        float m_duration = 5f;
        bool m_loop = true, m_prewarm;
        MinMaxCurve m_startDelay = 0f, m_startLifetime = 5f, m_startSpeed = 5f, m_startSize = 1f, m_startRotation = 0f, m_gravityModifier = 0f;
        MinMaxGradient m_startColor = Color.white;
        ParticleSystemSimulationSpace m_simulationSpace;
        float m_simulationSpeed = 1f;
        bool m_useUnscaledTime;
        bool m_playOnAwake = true;
        int m_maxParticles = 1000;
        bool m_emissionEnabled = true;
        MinMaxCurve m_rateOverTime = 10f, m_rateOverDistance = 0f;
        bool m_shapeEnabled = true;
        ParticleSystemShapeType m_shapeType = ParticleSystemShapeType.Cone;
        float m_radius = 1f, m_angle = 25f;

        // Play state is runtime only: a clone starts fresh (and plays on awake like the original would).
        [NonSerialized] bool seen, playing, paused;
        [NonSerialized] float elapsed, since;
        [NonSerialized] int emitted;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        float Now { get { return m_useUnscaledTime ? Time.unscaledTime : Time.time; } }

        // Brings the simulated time up to now; a non-looping system ends once its last particles would die.
        void Settle()
        {
            if (!gameObject.activeInHierarchy) { seen = false; playing = false; paused = false; elapsed = 0f; emitted = 0; since = Now; return; }
            if (!seen) { seen = true; since = Now; if (m_playOnAwake) { playing = true; elapsed = 0f; } }
            if (playing && !paused) elapsed += (Now - since) * m_simulationSpeed;
            since = Now;
            if (playing && !m_loop && elapsed >= m_duration + m_startLifetime.constantMax) { playing = false; emitted = 0; }
        }

        ParticleSystem[] Targets(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public bool isPlaying { get { Settle(); return playing && !paused; } }
        public bool isPaused { get { Settle(); return paused; } }
        public bool isStopped { get { Settle(); return !playing && !paused; } }
        public bool isEmitting { get { Settle(); return playing && !paused && m_emissionEnabled && (m_loop || elapsed < m_duration); } }
        public int particleCount { get { Settle(); return emitted; } }
        public float time
        {
            get { Settle(); return playing || paused ? (m_loop && m_duration > 0f ? elapsed % m_duration : Math.Min(elapsed, m_duration)) : 0f; }
            set { Settle(); elapsed = Math.Max(0f, value); }
        }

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
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var ps in Targets(withChildren))
            {
                ps.Settle();
                ps.playing = false; ps.paused = false; ps.elapsed = 0f;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.emitted = 0;
            }
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            foreach (var ps in Targets(withChildren)) { ps.Settle(); if (ps.playing) ps.paused = true; }
        }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren)
        {
            foreach (var ps in Targets(withChildren)) { ps.Settle(); ps.emitted = 0; }
        }
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (var ps in Targets(withChildren))
            {
                ps.Settle();
                if (restart) ps.elapsed = 0f;
                ps.elapsed += t;
                ps.playing = true; ps.paused = true;
            }
        }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            foreach (var ps in Targets(withChildren)) if (ps.isPlaying || ps.particleCount > 0) return true;
            return false;
        }
        // Counts the particles asked for (up to maxParticles); they are not simulated.
        public void Emit(int count)
        {
            Settle();
            emitted = Math.Min(m_maxParticles, emitted + Math.Max(0, count));
        }
    }

    public class ParticleSystemRenderer : Renderer { }
}
