// Working replacement of the FileBrowser plug-in (only the calls X-Sketch makes): a file dialog
// drawn with GUI calls while shown, worked by clicking its entries and its buttons.
using System;
using System.IO;
using UnityEngine;

public class FileBrowser : MonoBehaviour
{
    public delegate void FinishedCallback(string path);

    private enum Mode { Hidden, Load, Save, Browse }

    public string currentDirectory;
    private Mode mode = Mode.Hidden;
    private string title, okText, selected, fileName;
    private FinishedCallback callback;
    private Rect rect;

    public Rect GetDefaultRect() { return new Rect(Screen.width / 2f - 250f, Screen.height / 2f - 200f, 500f, 400f); }

    public void ShowLoadBrowser(string title, FinishedCallback callback, string thumbsDir, string dataDir, Rect rect)
    {
        Show(Mode.Load, title, callback, dataDir, rect, "Load");
    }

    public void ShowSaveBrowser(string title, FinishedCallback callback, string thumbsDir, string dataDir, Rect rect, Texture thumbnail)
    {
        Show(Mode.Save, title, callback, dataDir, rect, "Save");
        fileName = string.Empty;
        GUI.FocusControl("FileName");
    }

    public void HACKBrowser(string title, FinishedCallback callback, string startDir, Rect rect, string okText)
    {
        Show(Mode.Browse, title, callback, startDir, rect, okText);
    }

    private void Show(Mode mode, string title, FinishedCallback callback, string directory, Rect rect, string okText)
    {
        this.mode = mode;
        this.title = title;
        this.callback = callback;
        this.rect = rect;
        this.okText = okText;
        currentDirectory = directory;
        selected = null;
    }

    private void Finish(string path)
    {
        mode = Mode.Hidden;
        callback(path);
    }

    private void OnGUI()
    {
        if (mode == Mode.Hidden) return;
        GUI.Box(rect, title);
        float top = rect.y + 30f;
        if (mode == Mode.Save)
        {
            GUI.SetNextControlName("FileName");
            fileName = GUI.TextField(new Rect(rect.x + 20f, top, rect.width - 40f, 22f), fileName);
            top += 30f;
        }
        else if (mode == Mode.Browse)
        {
            GUI.Label(new Rect(rect.x + 20f, top, rect.width - 40f, 22f), currentDirectory);
            top += 26f;
            if (Entry(ref top, "..", false)) Enter(Directory.GetParent(currentDirectory));
            foreach (string dir in Sorted(Directory.GetDirectories(currentDirectory)))
                if (Entry(ref top, Path.GetFileName(dir) + "/", false)) Enter(new DirectoryInfo(dir));
        }
        foreach (string file in Sorted(Directory.GetFiles(currentDirectory)))
        {
            string name = mode == Mode.Browse ? Path.GetFileName(file) : Path.GetFileNameWithoutExtension(file);
            if (Entry(ref top, name, name == selected))
            {
                selected = name;
                if (mode == Mode.Save) fileName = name;
            }
        }

        string chosen = mode == Mode.Save ? fileName : selected;
        if (GUI.Button(new Rect(rect.xMax - 220f, rect.yMax - 40f, 100f, 30f), okText) && !string.IsNullOrEmpty(chosen))
        {
            Finish(currentDirectory + Path.AltDirectorySeparatorChar + chosen);
        }
        else if (GUI.Button(new Rect(rect.xMax - 110f, rect.yMax - 40f, 100f, 30f), "Cancel"))
        {
            Finish(null);
        }
    }

    // one line of the list, while it fits above the buttons
    private bool Entry(ref float top, string text, bool on)
    {
        if (top + 22f > rect.yMax - 45f) return false;
        Rect line = new Rect(rect.x + 20f, top, rect.width - 40f, 22f);
        top += 24f;
        return GUI.Toggle(line, on, text) != on;
    }

    private void Enter(DirectoryInfo directory)
    {
        if (directory == null) return;
        currentDirectory = directory.FullName;
        selected = null;
    }

    private static string[] Sorted(string[] paths)
    {
        string[] visible = Array.FindAll(paths, p => !Path.GetFileName(p).StartsWith("."));
        Array.Sort(visible, StringComparer.Ordinal);
        return visible;
    }
}
