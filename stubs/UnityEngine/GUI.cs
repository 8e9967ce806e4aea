// Plain stand-in for the Unity engine (no renderer, no window): immediate-mode GUI. Each control
// reacts to the host's mouse and keyboard as Unity's does and is recorded for the host's text view.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's immediate-mode GUI: each control call records its rectangle, shifted by the
    /// current group or scroll offset, for EngineHost, and checks Input against that rectangle for
    /// clicks, drags and typing; GUILayout sizes controls from their text length.
    /// </summary>
    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin : Object
    {
        public GUIStyle button = new GUIStyle();
    }

    public class GUIContent
    {
        public string text = string.Empty;
    }

    public static class GUI
    {
        private static readonly GUISkin s_DefaultSkin = new GUISkin { name = "DefaultSkin" };
        private static GUISkin s_Skin;
        private static readonly Stack<Vector2> s_Offsets = new Stack<Vector2>();
        private static Vector2 s_Offset;
        internal static List<EngineHost.Control> s_Controls = new List<EngineHost.Control>();
        internal static Rect? s_Focus;
        internal static bool s_FocusClaimed;
        private static string s_NextControlName, s_FocusRequest;

        public static GUISkin skin { get { return s_Skin ?? s_DefaultSkin; } set { s_Skin = value; } }
        public static Color color { get; set; }
        public static bool enabled { get; set; }

        // Unity starts each OnGUI call with the default skin, colour and enabled state
        internal static void BeginOnGUI()
        {
            s_Skin = null;
            color = Color.white;
            enabled = true;
            s_Offsets.Clear();
            s_Offset = Vector2.zero;
            GUILayout.Reset();
            Event.current = new Event { mousePosition = MouseGUI };
        }

        internal static Vector2 MouseGUI { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

        internal static Rect Record(string kind, Rect rect, string text, bool on)
        {
            Rect screenRect = new Rect(rect.x + s_Offset.x, rect.y + s_Offset.y, rect.width, rect.height);
            s_Controls.Add(new EngineHost.Control(kind, screenRect, text ?? string.Empty, enabled, color.a, on));
            return screenRect;
        }

        private static bool Released(Rect screenRect)
        {
            return enabled && Input.GetMouseButtonUp(0) && screenRect.Contains(MouseGUI);
        }

        public static void Label(Rect position, string text) { Record("label", position, text, false); }
        /// <summary>
        /// This overload and the next one ignore the style, while Unity draws the label with it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text, false); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("label", position, content.text, false); }
        public static void Box(Rect position, string text) { Record("box", position, text, false); }
        public static void Box(Rect position, GUIContent content) { Record("box", position, content.text, false); }

        public static void DrawTexture(Rect position, Texture image)
        {
            Record("texture", position, image == null ? string.Empty : image.name, false);
        }

        /// <summary>
        /// Returns true whenever the left button is released over the rectangle, even if it was
        /// pressed elsewhere, while Unity's button also needs the press to start on it.
        /// </summary>
        public static bool Button(Rect position, string text) { return Released(Record("button", position, text, false)); }

        public static bool Toggle(Rect position, bool value, string text)
        {
            return Released(Record("toggle", position, text, value)) ? !value : value;
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            int rows = (texts.Length + xCount - 1) / xCount;
            float w = position.width / xCount, h = position.height / rows;
            for (int i = 0; i < texts.Length; i++)
            {
                Rect cell = new Rect(position.x + (i % xCount) * w, position.y + (i / xCount) * h, w, h);
                if (Released(Record("button", cell, texts[i], i == selected))) selected = i;
            }
            return selected;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Rect screenRect = Record("slider", position, value.ToString(CultureInfo.InvariantCulture), false);
            if (enabled && Input.GetMouseButton(0) && screenRect.Contains(MouseGUI))
            {
                float t = Mathf.Clamp01((MouseGUI.x - screenRect.x) / screenRect.width);
                value = leftValue + t * (rightValue - leftValue);
                s_Controls[s_Controls.Count - 1].Text = value.ToString(CultureInfo.InvariantCulture);
            }
            return value;
        }

        public static void SetNextControlName(string name) { s_NextControlName = name; }
        public static void FocusControl(string name) { s_FocusRequest = name; }

        public static string TextField(Rect position, string text)
        {
            Rect screenRect = new Rect(position.x + s_Offset.x, position.y + s_Offset.y, position.width, position.height);
            if (s_NextControlName != null && s_NextControlName == s_FocusRequest)
            {
                s_Focus = screenRect;
                s_FocusRequest = null;
            }
            s_NextControlName = null;
            if (enabled && Input.GetMouseButtonDown(0) && screenRect.Contains(MouseGUI))
            {
                s_Focus = screenRect;
                s_FocusClaimed = true;
            }
            bool focused = s_Focus.HasValue && s_Focus.Value.Equals(screenRect);
            if (focused && enabled)
            {
                foreach (char c in Input.inputString)
                    if (!char.IsControl(c)) text += c;
                if (Input.GetKeyDown(KeyCode.Backspace) && text.Length > 0) text = text.Substring(0, text.Length - 1);
            }
            Record("textfield", position, text, focused);
            return text;
        }

        /// <summary>
        /// Only offsets the contents here; Unity also clips whatever falls outside the group.
        /// </summary>
        public static void BeginGroup(Rect position)
        {
            s_Offsets.Push(s_Offset);
            s_Offset = new Vector2(s_Offset.x + position.x, s_Offset.y + position.y);
        }

        public static void EndGroup() { s_Offset = s_Offsets.Pop(); }

        /// <summary>
        /// The scroll position comes back unchanged, with no scroll bars or clipping, while Unity's
        /// returns it updated by the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            s_Offsets.Push(s_Offset);
            s_Offset = new Vector2(s_Offset.x + position.x - scrollPosition.x, s_Offset.y + position.y - scrollPosition.y);
            return scrollPosition;
        }

        public static void EndScrollView() { EndGroup(); }
    }

    // a simple flow layout: controls one under the other, side by side inside a horizontal group
    public static class GUILayout
    {
        private static float s_X, s_Y, s_RowHeight;
        private static bool s_Horizontal;

        internal static void Reset() { s_X = s_Y = s_RowHeight = 0f; s_Horizontal = false; }

        private static Rect Next(string text)
        {
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines) longest = Math.Max(longest, line.Length);
            Rect rect = new Rect(s_X, s_Y, longest * 7f + 10f, lines.Length * 18f + 4f);
            if (s_Horizontal)
            {
                s_X += rect.width + 4f;
                s_RowHeight = Math.Max(s_RowHeight, rect.height);
            }
            else s_Y += rect.height + 2f;
            return rect;
        }

        public static void Label(string text) { GUI.Label(Next(text), text); }
        public static bool Button(string text) { return GUI.Button(Next(text), text); }
        public static void BeginHorizontal() { s_Horizontal = true; s_RowHeight = 0f; }

        public static void EndHorizontal()
        {
            s_Horizontal = false;
            s_X = 0f;
            s_Y += s_RowHeight + 2f;
        }
    }
}
