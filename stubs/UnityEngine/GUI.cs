/*
 * Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI. Nothing is drawn: each
 * frame records every control (kind, caption or texture name, screen rect, whether inside a
 * window). A tap that the host hands in is given, as Unity gives a click, to one control of the
 * last frame: a control inside a window first, else the first control drawn under the point; that
 * control returns true on the next frame. Groups, scroll views and windows offset and clip.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.white;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name = string.Empty;
        public Font font;
        public int fontSize;
        public TextAnchor alignment;
        public bool wordWrap;
        public float fixedWidth, fixedHeight;
        public Vector2 contentOffset;
        public RectOffset padding = new RectOffset();
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            font = other.font;
            fontSize = other.fontSize;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            fixedWidth = other.fixedWidth;
            fixedHeight = other.fixedHeight;
            contentOffset = other.contentOffset;
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
            active = new GUIStyleState { textColor = other.active.textColor, background = other.active.background };
        }
    }

    public class GUISkin : Object
    {
        public Font font;
        public GUIStyle box = new GUIStyle(), button = new GUIStyle(), toggle = new GUIStyle(), label = new GUIStyle(),
            textArea = new GUIStyle(), textField = new GUIStyle(), window = new GUIStyle(),
            horizontalSlider = new GUIStyle(), horizontalSliderThumb = new GUIStyle(),
            verticalSlider = new GUIStyle(), verticalSliderThumb = new GUIStyle(),
            horizontalScrollbar = new GUIStyle(), horizontalScrollbarThumb = new GUIStyle(),
            horizontalScrollbarLeftButton = new GUIStyle(), horizontalScrollbarRightButton = new GUIStyle(),
            verticalScrollbar = new GUIStyle(), verticalScrollbarThumb = new GUIStyle(),
            verticalScrollbarUpButton = new GUIStyle(), verticalScrollbarDownButton = new GUIStyle(),
            scrollView = new GUIStyle();
        public GUIStyle[] customStyles = new GUIStyle[0];

        internal override Object CloneAsset()
        {
            GUISkin copy = (GUISkin)base.CloneAsset();
            foreach (System.Reflection.FieldInfo field in typeof(GUISkin).GetFields())
                if (field.FieldType == typeof(GUIStyle))
                    field.SetValue(copy, new GUIStyle((GUIStyle)field.GetValue(this)));
            copy.customStyles = Array.ConvertAll(customStyles, s => s == null ? null : new GUIStyle(s));
            return copy;
        }
    }

    /// <summary>One control drawn in the last frame, as the host reads it.</summary>
    public class GuiControl
    {
        public int Number;
        public string Kind;
        public string Caption;
        public Rect Rect;
        public bool InWindow;
        public bool Clickable;

        public override string ToString()
        {
            return string.Format("#{0} {1} \"{2}\" ({3}){4}", Number, Kind, Caption, Rect, InWindow ? " [window]" : string.Empty);
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        private struct Area
        {
            public Vector2 origin;
            public Rect clip;
        }

        private static GUISkin currentSkin;
        private static Stack<Area> areas = new Stack<Area>();
        private static bool inWindow;
        internal static List<GuiControl> drawn = new List<GuiControl>();
        internal static List<GuiControl> last = new List<GuiControl>();
        internal static List<Rect> windows = new List<Rect>(), lastWindows = new List<Rect>();
        internal static GuiControl pendingClick;
        internal static int pendingSlider = -1;
        internal static float pendingValue;

        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        public static int depth;

        public static GUISkin skin
        {
            get
            {
                if (currentSkin == null)
                    currentSkin = new GUISkin { name = "default" };
                return currentSkin;
            }
            set { currentSkin = value; }
        }

        internal static void Reset()
        {
            drawn = new List<GuiControl>();
            last = new List<GuiControl>();
            windows = new List<Rect>();
            lastWindows = new List<Rect>();
            pendingClick = null;
            pendingSlider = -1;
        }

        internal static void BeginFrame()
        {
            drawn = new List<GuiControl>();
            windows = new List<Rect>();
        }

        /// <summary>Before each script's OnGUI, as Unity does.</summary>
        internal static void BeginScript()
        {
            currentSkin = null;
            areas.Clear();
            areas.Push(new Area { origin = Vector2.zero, clip = new Rect(0, 0, Screen.width, Screen.height) });
            inWindow = false;
        }

        internal static void EndFrame()
        {
            last = drawn;
            lastWindows = windows;
            pendingClick = null;
            pendingSlider = -1;
        }

        private static Rect Intersect(Rect a, Rect b)
        {
            float x = Math.Max(a.x, b.x), y = Math.Max(a.y, b.y);
            return new Rect(x, y, Math.Max(0, Math.Min(a.xMax, b.xMax) - x), Math.Max(0, Math.Min(a.yMax, b.yMax) - y));
        }

        private static Rect ToScreen(Rect rect)
        {
            Area area = areas.Peek();
            return new Rect(rect.x + area.origin.x, rect.y + area.origin.y, rect.width, rect.height);
        }

        private static GuiControl Record(string kind, string caption, Rect rect, bool clickable)
        {
            Rect visible = Intersect(ToScreen(rect), areas.Peek().clip);
            GuiControl control = new GuiControl { Number = drawn.Count, Kind = kind, Caption = caption ?? string.Empty, Rect = visible, InWindow = inWindow, Clickable = clickable && visible.width > 0 && visible.height > 0 };
            drawn.Add(control);
            return control;
        }

        private static bool Clicked(GuiControl control)
        {
            GuiControl click = pendingClick;
            if (click == null || click.Number != control.Number || click.Kind != control.Kind || click.Caption != control.Caption)
                return false;
            pendingClick = null;
            return true;
        }

        private static string Name(Texture texture) { return texture != null ? texture.name : string.Empty; }

        private static string Caption(string text, GUIStyle style)
        {
            return !string.IsNullOrEmpty(text) || style == null ? text : Name(style.normal.background);
        }

        /// <summary>The control that a tap at this point reaches, from the last frame.</summary>
        internal static GuiControl Target(Vector2 point)
        {
            GuiControl inside = last.Find(c => c.Clickable && c.InWindow && c.Rect.Contains(point));
            if (inside != null || lastWindows.Exists(w => w.Contains(point)))
                return inside;
            return last.Find(c => c.Clickable && c.Rect.Contains(point));
        }

        public static void Label(Rect position, string text) { Record("label", text, position, false); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("label", text, position, false); }
        public static void Label(Rect position, Texture image, GUIStyle style) { Record("label", Name(image), position, false); }
        public static void DrawTexture(Rect position, Texture image) { Record("texture", Name(image), position, false); }

        public static bool Button(Rect position, string text) { return Clicked(Record("button", text, position, true)); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(Record("button", Caption(text, style), position, true)); }
        public static bool Button(Rect position, Texture image) { return Clicked(Record("button", Name(image), position, true)); }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            GuiControl control = Record("slider", value.ToString("0.00"), position, true);
            if (pendingSlider != control.Number)
                return value;
            pendingSlider = -1;
            return Mathf.Clamp(pendingValue, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
        }

        public static void BeginGroup(Rect position)
        {
            Rect screen = ToScreen(position);
            areas.Push(new Area { origin = new Vector2(screen.x, screen.y), clip = Intersect(screen, areas.Peek().clip) });
        }

        public static void EndGroup() { areas.Pop(); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Math.Max(0, viewRect.width - position.width));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Math.Max(0, viewRect.height - position.height));
            Rect screen = ToScreen(position);
            areas.Push(new Area { origin = new Vector2(screen.x - scrollPosition.x + viewRect.x, screen.y - scrollPosition.y + viewRect.y), clip = Intersect(screen, areas.Peek().clip) });
            return scrollPosition;
        }

        public static void EndScrollView() { areas.Pop(); }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            windows.Add(clientRect);
            Record("window", text, clientRect, false);
            bool wasInWindow = inWindow;
            areas.Push(new Area { origin = new Vector2(clientRect.x, clientRect.y), clip = Intersect(clientRect, new Rect(0, 0, Screen.width, Screen.height)) });
            inWindow = true;
            func(id);
            inWindow = wasInWindow;
            areas.Pop();
            return clientRect;
        }
    }
}
