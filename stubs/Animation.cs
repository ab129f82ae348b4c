// Stand-in for the Unity engine: legacy Animation, AnimationState, AnimationClip and WrapMode (timing only, nothing moves).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    public class AnimationClip : Object
    {
        // Set by the host (the clip's duration in seconds).
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        internal bool playing;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
            wrapMode = clip.wrapMode;
        }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public float speed { get; set; } = 1;
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip.length; } }

        public float normalizedTime
        {
            get { return length > 0 ? time / length : 0; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        // When set, the clip plays as the object wakes (EngineAwake).
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        public bool isPlaying
        {
            get { return states.Exists(s => s.playing); }
        }

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState old = this[newName];
            if (old != null)
            {
                states.Remove(old);
            }
            states.Add(new AnimationState(clip, newName));
        }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            AnimationState state = states.Find(s => s.clip == clip);
            if (state == null)
            {
                AddClip(clip, clip.name);
                state = this[clip.name];
            }
            return Play(state);
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            return state != null && Play(state);
        }

        // As Unity: the others are stopped; a state already playing goes on without rewinding.
        private bool Play(AnimationState state)
        {
            // Every other playing state is stopped and rewound, as there are no layers here;
            // Unity's default Play stops only the states in the same layer.
            foreach (AnimationState s in states)
            {
                if (s != state && s.playing)
                {
                    s.playing = false;
                    s.time = 0;
                }
            }
            state.playing = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.playing = false;
                s.time = 0;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState s in states)
            {
                s.time = 0;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }

        internal override void EngineAwake()
        {
            if (playAutomatically && clip != null)
                Play();
        }

        internal override void EngineTick(float deltaTime)
        {
            foreach (AnimationState s in states)
            {
                if (!s.playing)
                {
                    continue;
                }
                s.time += deltaTime * s.speed;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if ((mode == WrapMode.Once || mode == WrapMode.Default) && s.time >= s.length)
                {
                    s.playing = false;
                    s.time = 0;
                }
            }
        }

        internal override void EngineCloned()
        {
            base.EngineCloned();
            // States are run-time state: the clone gets fresh ones for the same clips, as in Unity.
            states = states.ConvertAll(s => new AnimationState(s.clip, s.name));
        }
    }
}
