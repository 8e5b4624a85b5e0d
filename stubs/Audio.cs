// Stand-in for UnityEngine.AudioSource, the sound device: it keeps the play time of its clip and
// prints "[audio] play CLIP" when it starts, so a run shows what sounds.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float time;
        bool mPlaying, mPaused;

        public bool isPlaying { get { return mPlaying && !mPaused; } }

        public void Play()
        {
            time = 0;
            mPlaying = clip != null;
            mPaused = false;
            if (mPlaying) { Console.WriteLine("[audio] play " + clip.name + (mute ? " (muted)" : "")); }
        }
        public void Stop() { mPlaying = false; mPaused = false; time = 0; }
        public void Pause() { mPaused = true; }
        public void UnPause() { mPaused = false; }

        internal void Advance(float dt)
        {
            if (!isPlaying || !enabled) { return; }
            time += dt;
            if (time >= clip.length)
            {
                if (loop) { time -= clip.length; } else { mPlaying = false; time = 0; }
            }
        }
    }
}
