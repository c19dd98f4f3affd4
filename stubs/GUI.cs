// Stand-in for Unity's immediate-mode GUI (UnityEngine namespace): each call records what it drew
// and where on the screen for the frame; a click inside a button, toggle or slider acts on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectOffset
    {
        public int top, bottom;
    }

    public class GUIStyle
    {
        public Font font;
        public float fixedWidth, fixedHeight;
        public RectOffset overflow = new RectOffset();
    }

    public class GUISkin : Object { }

    public static class GUI
    {
        /// <summary>What was drawn this frame: kind, text or texture, screen rect.</summary>
        public static List<string> drawn = new List<string>();
        internal static Vector2? click;
        static Stack<Vector2> origins = new Stack<Vector2>();

        public static Color color = Color.white;
        public static GUISkin skin;

        static Rect Place(Rect r)
        {
            foreach (Vector2 o in origins) { r.x += o.x; r.y += o.y; }
            return r;
        }

        static Rect Draw(string kind, string content, Rect r)
        {
            r = Place(r);
            drawn.Add(kind + " " + content + " " + r + (color.a < 1 ? " alpha " + color.a.ToString("0.00") : ""));
            return r;
        }

        static bool Hit(Rect r)
        {
            if (click == null || !r.Contains(click.Value)) return false;
            click = null;
            return true;
        }

        static string Quote(string text) { return "\"" + text.Replace("\n", " / ") + "\""; }
        static string Name(Texture t) { return "[" + (t == null ? "none" : t.name) + "]"; }

        public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", Quote(text), position); }
        public static void Label(Rect position, Texture image) { Draw("Label", Name(image), position); }
        public static void DrawTexture(Rect position, Texture image) { Draw("DrawTexture", Name(image), position); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Hit(Draw("Button", Quote(text), position)); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Hit(Draw("Button", Name(image), position)); }

        /// <summary>
        /// Text and style are ignored and the entry records only on or off, whereas Unity draws the
        /// text beside the box.
        /// </summary>
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            return Hit(Draw("Toggle", value ? "on" : "off", position)) ? !value : value;
        }

        public static float HorizontalSlider(Rect position, float value, float left, float right, GUIStyle slider, GUIStyle thumb)
        {
            Vector2? at = click;
            Rect r = Draw("Slider", value.ToString("0.00"), position);
            return Hit(r) ? left + (right - left) * (at.Value.x - r.x) / r.width : value;
        }

        public static void BeginGroup(Rect position) { origins.Push(new Vector2(position.x, position.y)); }
        public static void EndGroup() { origins.Pop(); }

        /// <summary>
        /// Nothing is clipped to position and no scroll bars are drawn; the scroll position comes
        /// back unchanged, whereas Unity returns it as moved by the user.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            origins.Push(new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
            return scrollPosition;
        }
        public static void EndScrollView() { origins.Pop(); }
    }
}
