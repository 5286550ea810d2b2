// Stand-in for Unity's audio: sources keep their clip and settings and know whether they are playing; no sound is made.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public partial class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
        public bool isReadyToPlay { get { return true; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip(); c.name = name; c.samples = lengthSamples; c.channels = channels; c.frequency = frequency;
            c.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return c;
        }
    }

    public partial class AudioSource : Behaviour
    {
        float m_StartTime = -1f;
        bool m_Paused;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool bypassEffects { get; set; }
        public float time
        {
            // This stub derives the position from Time.time elapsed since Play, times pitch, so it
            // keeps growing while paused and does not wrap when looping; Unity reports the
            // playhead's place within the clip.
            get { return m_StartTime < 0f ? 0f : (Time.time - m_StartTime) * pitch; }
            set { m_StartTime = Time.time - value; }
        }
        public bool isPlaying
        {
            get
            {
                if (m_StartTime < 0f || m_Paused) return false;
                if (loop) return true;
                return clip != null && time < clip.length;
            }
        }
        public void Play() { m_StartTime = Time.time; m_Paused = false; }
        /// <summary>
        /// The delay is ignored and play starts at once, whereas Unity waits that many samples,
        /// reckoned at 44.1 kHz.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { m_StartTime = Time.time + delay; m_Paused = false; }
        /// <summary>
        /// Both PlayOneShot overloads have empty bodies, so nothing plays and isPlaying is
        /// unaffected; Unity plays the clip once through this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_StartTime = -1f; m_Paused = false; }
        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }
        /// <summary>
        /// Empty bodies here, unlike Unity, which creates a temporary GameObject with an
        /// AudioSource that plays the clip and then destroys itself.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
