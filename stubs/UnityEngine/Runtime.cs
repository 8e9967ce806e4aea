// Plain stand-in for the Unity engine (no renderer, no window): input (fed by the host through
// EngineHost), time, screen, application, resources (blank placeholder assets), WWW and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's KeyCode, whose members carry fixed numbers such as Backspace = 8, these
    /// members take their order in this list as their values.
    /// </summary>
    public enum KeyCode { Backspace, Escape, Delete, Period, Minus, KeypadPlus, KeypadMinus, B }

    public static class Input
    {
        internal static Vector3 s_Position, s_PreviousPosition;
        internal static readonly bool[] s_Buttons = new bool[3], s_PreviousButtons = new bool[3];
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_PreviousKeys = new HashSet<KeyCode>();
        internal static string s_Typed = string.Empty;
        internal static float s_Scroll;

        public static Vector3 mousePosition { get { return s_Position; } }
        public static string inputString { get { return s_Typed; } }

        public static bool GetMouseButton(int button) { return s_Buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return s_Buttons[button] && !s_PreviousButtons[button]; }
        public static bool GetMouseButtonUp(int button) { return !s_Buttons[button] && s_PreviousButtons[button]; }
        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_PreviousKeys.Contains(key); }

        // Unity's input manager scales mouse movement and wheel steps by a sensitivity of 0.1
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return (s_Position.x - s_PreviousPosition.x) * 0.1f;
                case "Mouse Y": return (s_Position.y - s_PreviousPosition.y) * 0.1f;
                case "Mouse ScrollWheel": return s_Scroll * 0.1f;
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        internal static void EndFrame()
        {
            s_PreviousPosition = s_Position;
            Array.Copy(s_Buttons, s_PreviousButtons, 3);
            s_PreviousKeys.Clear();
            s_PreviousKeys.UnionWith(s_Keys);
            s_Typed = string.Empty;
            s_Scroll = 0f;
        }
    }

    public class Event
    {
        public Vector2 mousePosition;
        public static Event current { get; internal set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// In Unity, Screen.width and Screen.height can only be read; this stub lets any code set
        /// them.
        /// </summary>
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7 }

    public static class Application
    {
        /// <summary>
        /// In Unity, dataPath and persistentDataPath can only be read; this stub lets any code set
        /// them.
        /// </summary>
        public static string dataPath { get; set; }
        public static string persistentDataPath { get; set; }

        // the stand-in plays the desktop player the code is written for
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }

        /// <summary>
        /// Unlike Unity, which loads the level, this stub only records the name in EngineHost.
        /// </summary>
        public static void LoadLevel(string name) { EngineHost.s_PendingLevel = name; }

        // the stand-in of the desktop's browser: the URL is printed
        public static void OpenURL(string url) { EngineHost.Output.WriteLine("OpenURL: " + url); }

        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    // Reads blank placeholder assets from the host's Resources folder: <path>.mat is a Material
    // (empty, or one colour "r g b a"), <path>.prefab a GameObject asset with one component name
    // a line (and an optional "scale x y z" line).
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            if (s_Loaded.TryGetValue(path, out asset)) return asset;
            string file = Path.Combine(EngineHost.ResourcesFolder, path);
            string name = Path.GetFileName(path);
            if (File.Exists(file + ".mat"))
            {
                Material material = new Material { name = name };
                float[] rgba = Numbers(File.ReadAllText(file + ".mat"));
                if (rgba.Length >= 3) material.color = new Color(rgba[0], rgba[1], rgba[2], rgba.Length > 3 ? rgba[3] : 1f);
                asset = material;
            }
            else if (File.Exists(file + ".prefab"))
            {
                GameObject prefab = new GameObject(name, false);
                foreach (string line in File.ReadAllLines(file + ".prefab"))
                {
                    string entry = line.Trim();
                    if (entry.StartsWith("scale ")) prefab.transform.localScale = Vector(Numbers(entry.Substring(6)));
                    else if (entry.Length > 0) prefab.AddComponent(typeof(Object).Assembly.GetType("UnityEngine." + entry, true));
                }
                asset = prefab;
            }
            s_Loaded[path] = asset;
            return asset;
        }

        private static float[] Numbers(string text)
        {
            return Array.ConvertAll(text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries),
                s => float.Parse(s, CultureInfo.InvariantCulture));
        }

        private static Vector3 Vector(float[] xyz) { return new Vector3(xyz[0], xyz[1], xyz[2]); }
    }

    // Reads file:// URLs; the texture takes its size from the PNG or JPEG header (nothing is decoded).
    public class WWW : YieldInstruction
    {
        private readonly Texture2D m_Texture;

        public WWW(string url)
        {
            string path = url.StartsWith("file:") ? url.Substring(5).TrimStart('/', '\\') : url;
            if (!Path.IsPathRooted(path)) path = "/" + path;
            int width = 8, height = 8;
            try
            {
                byte[] data = File.ReadAllBytes(path);
                ImageSize(data, ref width, ref height);
            }
            catch (IOException)
            {
                // as in Unity, what cannot be read gives an 8x8 texture
            }
            m_Texture = new Texture2D(width, height) { name = Path.GetFileNameWithoutExtension(path) };
        }

        public Texture2D texture { get { return m_Texture; } }

        private static void ImageSize(byte[] d, ref int width, ref int height)
        {
            if (d.Length >= 24 && d[0] == 137 && d[1] == 80 && d[2] == 78 && d[3] == 71)
            {
                width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return;
            for (int i = 2; i + 8 < d.Length;)
            {
                if (d[i] != 0xFF) return;
                byte marker = d[i + 1];
                int length = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = (d[i + 5] << 8) | d[i + 6];
                    width = (d[i + 7] << 8) | d[i + 8];
                    return;
                }
                i += 2 + length;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Output.WriteLine(message); }
        /// <summary>
        /// In Unity, Debug.LogError is public; here only this assembly can call it.
        /// </summary>
        internal static void LogError(object message) { EngineHost.Output.WriteLine("Error: " + message); }
    }
}
