// Stand-in for the Unity engine: AudioClip and AudioSource (timing only, nothing is heard).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Set by the host (the clip's duration in seconds).
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        // When set, the clip plays as the object wakes (EngineAwake).
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            playing = true;
            time = 0;
        }

        public void Stop()
        {
            playing = false;
            time = 0;
        }

        internal override void EngineAwake()
        {
            if (playOnAwake)
                Play();
        }

        internal override void EngineTick(float deltaTime)
        {
            if (!playing)
            {
                return;
            }
            if (clip == null)
            {
                Stop();
                return;
            }
            time += deltaTime * pitch;
            if (time >= clip.length)
            {
                if (!loop)
                {
                    Stop();
                }
                else if (clip.length > 0)
                {
                    time %= clip.length;
                }
            }
        }
    }
}
