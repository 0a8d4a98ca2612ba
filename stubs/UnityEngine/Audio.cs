// Stand-ins for Unity's AudioSource, AudioListener and ParticleSystem: they record what was asked.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private bool _loop;
        private bool _playing;

        /// <summary>Stand-in only: every clip this source was asked to play, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public AudioClip clip { get { return _clip; } set { _clip = value; } }
        public bool loop { get { return _loop; } set { _loop = value; } }

        public bool isPlaying
        {
            get { return _playing && enabled && gameObject.activeInHierarchy; }
        }

        public void Play()
        {
            // Unlike Unity, playback never ends by itself: isPlaying stays true, even for a
            // non-looping clip, until Stop is called.
            _playing = true;
            played.Add(_clip);
        }

        public void Stop()
        {
            _playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // volumeScale is ignored; the clip is only recorded.
            played.Add(clip);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; }

        static AudioListener()
        {
            volume = 1f;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
