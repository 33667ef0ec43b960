// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource (they keep time and play nothing).
namespace UnityEngine
{
    /// <summary>A silent placeholder: AudioClip.Create("name", lengthInSeconds).</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return Create(name, (float)lengthSamples / frequency);
        }
    }

    /// <summary>time advances by the frame's unscaled delta times pitch while playing; the clip's end stops it unless loop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float spread;
        public bool loop;
        float m_time;

        public bool isPlaying { get; private set; }

        public float time
        {
            get { return m_time; }
            set { m_time = clip == null ? 0 : Mathf.Clamp(value, 0, clip.length); }
        }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
            m_time = 0;
        }

        internal void Advance()
        {
            if (!isPlaying || destroyed || !enabled || !gameObject.activeInHierarchy)
                return;
            if (clip == null)
            {
                isPlaying = false;
                return;
            }
            m_time += Time.unscaledDeltaTime * pitch;
            if (m_time < clip.length)
                return;
            if (loop && clip.length > 0)
                m_time %= clip.length;
            else
            {
                m_time = 0;
                isPlaying = false;
            }
        }
    }
}
