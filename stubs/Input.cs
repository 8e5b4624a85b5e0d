// Stand-in for UnityEngine.Input on an Android phone: the host sets the touches of each frame; the
// mouse calls mirror the first touch, the back key is Escape, the wheel is the "Mouse ScrollWheel" axis.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch[] sTouches = new Touch[0];
        static readonly HashSet<KeyCode> sKeysUp = new HashSet<KeyCode>();
        static float sScroll;
        static bool sReset;
        static readonly Dictionary<int, Vector2> sBeganAt = new Dictionary<int, Vector2>();

        /// <summary>The host's call: the touches of this frame, positions in pixels from the bottom left.</summary>
        public static void SetTouches(Touch[] touches)
        {
            sTouches = touches;
            foreach (Touch t in touches) { if (t.phase == TouchPhase.Began) { sBeganAt[t.fingerId] = t.position; } }
        }
        public static void SetKeyUp(KeyCode key) { sKeysUp.Add(key); }
        public static void SetScroll(float delta) { sScroll = delta; }

        internal static void EndFrame()
        {
            sKeysUp.Clear();
            sScroll = 0;
            sReset = false;
            foreach (Touch t in sTouches) { if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { sBeganAt.Remove(t.fingerId); } }
        }

        /// <summary>Where the touch that ends this frame began, for GUI buttons.</summary>
        internal static IEnumerable<KeyValuePair<Vector2, Vector2>> EndedTouches()
        {
            foreach (Touch t in sTouches)
            {
                Vector2 began;
                if (t.phase == TouchPhase.Ended && sBeganAt.TryGetValue(t.fingerId, out began)) { yield return new KeyValuePair<Vector2, Vector2>(began, t.position); }
            }
        }

        public static int touchCount { get { return sTouches.Length; } }
        public static Touch[] touches { get { return sTouches.ToArray(); } }
        public static Touch GetTouch(int index) { return sTouches[index]; }

        public static Vector3 mousePosition { get { return sTouches.Length > 0 ? (Vector3)sTouches[0].position : Vector3.zero; } }
        public static bool GetMouseButtonDown(int button) { return !sReset && button == 0 && sTouches.Length > 0 && sTouches[0].phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return !sReset && button == 0 && sTouches.Length > 0 && sTouches[0].phase == TouchPhase.Ended; }
        public static bool GetMouseButton(int button)
        {
            return !sReset && button == 0 && sTouches.Length > 0 && sTouches[0].phase != TouchPhase.Ended && sTouches[0].phase != TouchPhase.Canceled;
        }
        public static bool GetKeyUp(KeyCode key) { return !sReset && sKeysUp.Contains(key); }
        public static float GetAxis(string axisName) { return !sReset && axisName == "Mouse ScrollWheel" ? sScroll : 0f; }
        public static void ResetInputAxes() { sReset = true; }
    }
}
