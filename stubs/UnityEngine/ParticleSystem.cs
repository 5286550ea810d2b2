// Stand-in for Unity's ParticleSystem: knows whether it is playing, for how long; no particles are drawn.
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

    public partial class ParticleSystem : Component
    {
        float m_StartTime = -1f;
        bool m_Paused;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public float startRotation { get; set; }
        public float gravityModifier { get; set; }
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public int maxParticles { get; set; } = 1000;
        public ParticleSystemSimulationSpace simulationSpace { get; set; }
        /// <summary>
        /// This reports 1 while playing and 0 otherwise, not the count of live particles that Unity
        /// gives.
        /// </summary>
        public int particleCount { get { return isPlaying ? 1 : 0; } }
        public float time { get { return m_StartTime < 0f ? 0f : (Time.time - m_StartTime) * playbackSpeed; } set { m_StartTime = Time.time - value; } }
        public bool isPlaying { get { return m_StartTime >= 0f && !m_Paused && (loop || time < duration + startLifetime); } }
        public bool isStopped { get { return m_StartTime < 0f; } }
        public bool isPaused { get { return m_Paused; } }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) { p.m_StartTime = Time.time; p.m_Paused = false; } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) { p.m_StartTime = -1f; p.m_Paused = false; } }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.m_Paused = true; }
        /// <summary>
        /// Clear and Emit (below) have empty bodies in this stub. In Unity, Clear removes live
        /// particles and Emit spawns count new ones.
        /// </summary>
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem p in Family(withChildren)) { p.m_StartTime = Time.time - t; p.m_Paused = true; }
        }
        public void Emit(int count) { }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) if (p.isPlaying) return true; return false; }
    }

    public partial class ParticleSystemRenderer : Renderer { }
}
