// Stand-in for the Unity engine: ParticleSystem (play state only, no particles).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool playing;

        public bool enableEmission { get; set; } = true;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
