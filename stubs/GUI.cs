// Stand-in for Unity's immediate-mode GUI, the renderer's part: nothing is drawn, every draw of the
// frame is recorded as a line for the host to print, and GUI.Button is true when a touch that began
// inside its rect ends inside it this frame. GUI rects are in pixels from the top left.
using System.Linq;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
    }

    public class GUISkin : Object
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        /// <summary>False: controls are drawn but take no input.</summary>
        public static bool enabled = true;
        static bool sUsed;

        internal static void BeginFrame() { enabled = true; sUsed = false; }

        static void Record(string kind, Rect rect, string text, Texture tex)
        {
            string line = kind + " " + rect;
            if (!string.IsNullOrEmpty(text)) { line += " \"" + text.Replace("\n", "\\n") + "\""; }
            if (tex != null) { line += " <" + tex.name + ">"; }
            Engine.GuiDraws.Add(line);
        }

        /// <summary>The touch's end is used by the first control that takes it, as Unity's event is.</summary>
        static bool Clicked(Rect rect)
        {
            if (!enabled || sUsed) { return false; }
            sUsed = Input.EndedTouches().Any(t => rect.Contains(ToGui(t.Key)) && rect.Contains(ToGui(t.Value)));
            return sUsed;
        }

        static Vector2 ToGui(Vector2 p) { return new Vector2(p.x, Screen.height - p.y); }

        public static bool Button(Rect rect, string text, GUIStyle style)
        {
            Record(enabled ? "button" : "button(off)", rect, text, style != null ? style.normal.background : null);
            return Clicked(rect);
        }
        public static void Label(Rect rect, string text, GUIStyle style)
        {
            Record("label", rect, text, style != null ? style.normal.background : null);
        }
        public static void DrawTexture(Rect rect, Texture image) { Record("texture", rect, null, image); }
        public static string TextArea(Rect rect, string text, int maxLength) { Record("textarea", rect, text, null); return text; }
    }
}
