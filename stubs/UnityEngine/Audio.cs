// Stand-in for Unity: audio. Sources keep their clip, volume and play state; time advances in real time
// while playing, and a source stops at its clip's end unless looping. No sound is made.
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency == 0 ? 0f : (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The channels and stream arguments are ignored in this stub, unlike Unity, where the
            // clip keeps its channel count.
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public int priority = 128;
        public float time;
        bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }

        public void Play()
        {
            if (clip == null) return;
            if (time >= clip.length) time = 0;
            m_Playing = true;
        }

        public void Pause() { m_Playing = false; }

        public void Stop()
        {
            m_Playing = false;
            time = 0;
        }

        internal static void AdvanceAll(float seconds)
        {
            foreach (var s in Engine.components.OfType<AudioSource>().ToArray())
            {
                if (!s.m_Playing || s.destroyed || !s.isActiveAndEnabled) continue;
                s.time += seconds * Mathf.Abs(s.pitch);
                if (s.time < s.clip.length) continue;
                if (s.loop && s.clip.length > 0) s.time %= s.clip.length;
                else s.Stop();
            }
        }
    }
}
