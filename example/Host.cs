// The start's stand-in of the screen, the mouse and the keyboard: reads one command a line, feeds
// the engine stand-in's input, runs its frames and prints a text view of what is drawn.
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Host
{
    public const int ScreenWidth = 1280;
    /// <summary>
    /// Commands and GUI rects count y down from the top, while the mouse position counts it up from
    /// the bottom, so y is flipped against this height: "mouse 1100 800" puts the mouse at y = 224.
    /// </summary>
    public const int ScreenHeight = 1024;

    public static void Start(string repository, string dataPath)
    {
        Screen.width = ScreenWidth;
        Screen.height = ScreenHeight;
        Application.dataPath = Path.GetFullPath(dataPath);
        Application.persistentDataPath = Path.Combine(Application.dataPath, "PersistentData");
        // The persistent data folder is made under the data folder; CreateDirectory does nothing
        // when the folder already exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        EngineHost.ResourcesFolder = Path.Combine(repository, "src", "Assets", "Resources");
        Scenes.Register();
        // The wizard level is loaded and drawn before the first command runs.
        LoadLevel(Configuration.WIZARD_LEVEL_NAME);
    }

    // the level loads at the end of a frame and draws in the next one
    private static void LoadLevel(string name)
    {
        Application.LoadLevel(name);
        Frames(2);
    }

    // runs one command; false once the program has quit
    public static bool Run(string line, TextWriter output)
    {
        line = line.Trim();
        // Blank lines and lines starting with # run nothing, but they still report whether the
        // program has quit.
        if (line.Length == 0 || line.StartsWith("#")) return !EngineHost.QuitRequested;
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        // The argument keeps the whole rest of the line for commands whose text can hold spaces
        // (click, type, level). The args array splits it on runs of spaces for the numeric
        // commands.
        string argument = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        string[] args = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (command)
        {
            // A command missing its number throws out of Run, since args[0] does not exist, and so
            // does text that does not parse.
            case "frames": Frames(int.Parse(args[0])); break;
            // Seconds become whole frames, rounded up, and the 1e-4 keeps float error from adding
            // a frame. If a frame were 0.1 s, 0.3 / 0.1 could come out as 3.0000002 and ceil to 4,
            // while 3.0000002 - 0.0001 ceils to 3.
            case "wait": Frames((int)Math.Ceiling(Number(args[0]) / EngineHost.FrameTime - 1e-4)); break;
            case "mouse": MoveMouse(Number(args[0]), ScreenHeight - Number(args[1])); break;
            case "point":
                // The world point is projected through the first camera, and its screen position
                // is used as a mouse position without the y flip.
                Vector3 screen = Camera.allCameras[0].WorldToScreenPoint(new Vector3(Number(args[0]), Number(args[1]), Number(args[2])));
                MoveMouse(screen.x, screen.y);
                break;
            case "down": Button(args, true); break;
            case "up": Button(args, false); break;
            case "click": Click(argument, output); break;
            case "key": Key(args[0], true); Key(args[0], false); break;
            case "hold": Key(args[0], true); break;
            case "release": Key(args[0], false); break;
            case "type": EngineHost.Type(argument); Frames(1); break;
            case "scroll": EngineHost.Scroll(Number(args[0])); Frames(1); break;
            case "level": LoadLevel(argument); break;
            case "screen": PrintScreen(output); break;
            case "objects": PrintObjects(output); break;
            default: output.WriteLine("unknown command: " + line); break;
        }
        return !EngineHost.QuitRequested;
    }

    private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    private static void Frames(int count)
    {
        // The loop stops early once the program asks to quit, so later commands run no more
        // frames.
        for (int i = 0; i < count && !EngineHost.QuitRequested; i++) EngineHost.Frame();
    }

    private static void MoveMouse(float x, float y)
    {
        EngineHost.SetMousePosition(x, y);
        Frames(1);
    }

    private static void Button(string[] args, bool down)
    {
        // "down" and "up" with no number use button 0; "down 1" names button 1.
        EngineHost.SetMouseButton(args.Length > 0 ? int.Parse(args[0]) : 0, down);
        Frames(1);
    }

    private static void Key(string name, bool down)
    {
        // Key names ignore case, so "key delete" works like "key Delete". A name that is not a
        // KeyCode makes Enum.Parse throw.
        EngineHost.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true), down);
        Frames(1);
    }

    /// <summary>
    /// Rich-text tags are dropped, so a control drawn as "&lt;b&gt;File&lt;/b&gt;" is clicked with
    /// "click File".
    /// </summary>
    private static string Plain(string text) { return Regex.Replace(text, "<[^>]+>", string.Empty); }

    private static void Click(string text, TextWriter output)
    {
        EngineHost.Control target = null;
        foreach (EngineHost.Control control in EngineHost.Controls)
            if (Plain(control.Text) == text && (target == null || target.Kind == "label" || target.Kind == "box")) target = control;
        if (target == null)
        {
            // With no match, the message is printed and no frame runs.
            output.WriteLine("no control '" + text + "' on the screen");
            return;
        }
        Vector2 center = target.Rect.center;
        // The center is flipped into mouse coordinates: Rect(100, 200, 80, 30) has center (140,
        // 215), so the mouse goes to (140, 809). MoveMouse runs one frame with the mouse over the
        // control before the press.
        MoveMouse(center.x, ScreenHeight - center.y);
        EngineHost.SetMouseButton(0, true);
        Frames(1);
        EngineHost.SetMouseButton(0, false);
        Frames(2); // and the repaint after the click
    }

    /// <summary>
    /// Values within 0.005 of zero print as "0", so "-0" never appears. At most two decimals are
    /// kept and trailing zeros are dropped: 17.6899 gives "17.69" and 0.1 gives "0.1".
    /// </summary>
    private static string F(float f) { return (Math.Abs(f) < 0.005f ? 0f : f).ToString("0.##", CultureInfo.InvariantCulture); }
    private static string F(Vector3 v) { return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")"; }

    public static void PrintScreen(TextWriter output)
    {
        foreach (EngineHost.Control c in EngineHost.Controls)
        {
            // The kind is padded to nine characters, the rect is in GUI coordinates and line
            // breaks in the text are written as \n, as in: box       [1135,974 130x45] "Height: 40
            // cm".
            string line = c.Kind.PadRight(9) + " [" + F(c.Rect.x) + "," + F(c.Rect.y) + " " + F(c.Rect.width) + "x" + F(c.Rect.height) + "] \""
                + c.Text.Replace("\n", "\\n") + "\"";
            if (c.On) line += " on";
            if (!c.Enabled) line += " disabled";
            if (c.Alpha < 1f) line += " alpha=" + F(c.Alpha);
            output.WriteLine(line);
        }
    }

    public static void PrintObjects(TextWriter output)
    {
        // Camera lines come first, one per camera, then one line for each object that is drawn.
        foreach (Camera camera in Camera.allCameras)
            output.WriteLine("camera " + F(camera.transform.position) + " rotation " + F(camera.transform.eulerAngles) + " fov " + F(camera.fieldOfView)
                + " background (" + F(camera.backgroundColor.r) + ", " + F(camera.backgroundColor.g) + ", " + F(camera.backgroundColor.b) + ")");
        foreach (GameObject go in EngineHost.SceneObjects)
        {
            Renderer renderer = go.GetComponent<Renderer>();
            if (!go.activeInHierarchy || renderer == null || !renderer.enabled) continue;
            Material material = renderer.sharedMaterial;
            string line = go.name + " " + F(go.transform.position) + " rotation " + F(go.transform.eulerAngles) + " scale " + F(go.transform.lossyScale);
            if (material != null)
            {
                line += " material \"" + material.name + "\" color (" + F(material.color.r) + ", " + F(material.color.g) + ", "
                    + F(material.color.b) + ", " + F(material.color.a) + ")";
                // Tiling and offset are printed only when they differ from (1, 1) and (0, 0),
                // using Vector2's approximate !=.
                if (material.mainTextureScale != new Vector2(1f, 1f) || material.mainTextureOffset != Vector2.zero)
                    line += " tiling (" + F(material.mainTextureScale.x) + ", " + F(material.mainTextureScale.y) + ") offset ("
                        + F(material.mainTextureOffset.x) + ", " + F(material.mainTextureOffset.y) + ")";
                if (material.mainTexture != null)
                    line += " texture \"" + material.mainTexture.name + "\" " + material.mainTexture.width + "x" + material.mainTexture.height;
            }
            TextMesh text = go.GetComponent<TextMesh>();
            if (text != null) line += " text \"" + text.text + "\"";
            LineRenderer lines = renderer as LineRenderer;
            // A line renderer's points follow as " line p0 -> p1 -> ...".
            for (int i = 0; lines != null && i < lines.positionCount; i++) line += (i == 0 ? " line " : " -> ") + F(lines.GetPosition(i));
            output.WriteLine(line);
        }
    }
}
