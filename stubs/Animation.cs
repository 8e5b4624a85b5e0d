// Stand-in for UnityEngine.Animation: named clips of a length that play, loop or stop at their end.
// No pose is sampled.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        internal AnimationClip mClip;
        internal bool mPlaying;
        public float time;
        public WrapMode wrapMode = WrapMode.Default;
        public float length { get { return mClip.length; } }
        public string name { get { return mClip.name; } }
        public float normalizedTime
        {
            get { return length > 0 ? time / length : 1; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip[] clips = new AnimationClip[0];
        public WrapMode wrapMode = WrapMode.Default;
        /// <summary>The default clip, played when the object starts if playAutomatically is set.</summary>
        public AnimationClip clip;
        public bool playAutomatically = true;
        Dictionary<string, AnimationState> mStates;
        bool mStarted;

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (mStates == null)
                {
                    mStates = new Dictionary<string, AnimationState>();
                    foreach (AnimationClip c in clips) { mStates[c.name] = new AnimationState { mClip = c }; }
                }
                return mStates;
            }
        }

        public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.mClip : null; }

        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found"); return false; }
            foreach (AnimationState o in States.Values) { o.mPlaying = false; }
            s.mPlaying = true;
            s.time = 0;
            return true;
        }

        /// <summary>
        /// Stop leaves each state's time where it was, unlike Unity, where stopping an animation
        /// also rewinds it to the start.
        /// </summary>
        public void Stop() { foreach (AnimationState s in States.Values) { s.mPlaying = false; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.mPlaying = false; } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.mPlaying; }

        internal void Advance(float dt)
        {
            if (!enabled) { return; }
            if (!mStarted)
            {
                mStarted = true;
                if (playAutomatically && clip != null) { Play(clip.name); }
            }
            foreach (AnimationState s in States.Values.Where(s => s.mPlaying))
            {
                s.time += dt;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : (wrapMode != WrapMode.Default ? wrapMode : s.mClip.wrapMode);
                if (s.time >= s.length && mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever)
                {
                    // A clip that ends here keeps its time at its length, unlike Unity, where a
                    // WrapMode.Once clip that reaches its end is reset to the start.
                    s.time = s.length;
                    s.mPlaying = false;
                }
            }
        }
    }
}
