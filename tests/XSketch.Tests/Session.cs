/*
 * Runs the example program as a separate dotnet process against a private copy of the sketch data
 * and hands back what it printed. The constructor copies the repository's XSketchData into a fresh
 * temporary folder. Run writes the given commands into a script inside that folder and starts the
 * example on it. The static helpers pick material lists or object lines out of that output, and
 * Dispose removes the folder, so each test should wrap a Session in a using block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace XSketch.Tests
{
    // Runs the example (the start) in its own process on a fresh copy of the sketch data,
    // with the commands given, and returns what it printed.
    public sealed class Session : IDisposable
    {
        /// <summary>
        /// Found once for the whole test run by walking up from the build output folder.
        /// </summary>
        public static readonly string Repository = FindRepository();
        /// <summary>
        /// The Guid in "N" form has no dashes, so each session gets its own folder and sessions
        /// never share files.
        /// </summary>
        public readonly string Data = Path.Combine(Path.GetTempPath(), "xsketch-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Passed to the process only when Run starts it, so change it before calling Run.
        /// </summary>
        public string Locale = "C.UTF-8"; // the machine's locale (LC_ALL) that the program runs in

        public Session()
        {
            CopyDirectory(Path.Combine(Repository, "src", "Assets", "XSketchData"), Path.Combine(Data, "XSketchData"));
        }

        /// <summary>
        /// Clicks the wizard's start button and waits, so later commands act on the opened sketch.
        /// </summary>
        public static readonly string[] StartBuilding = { "click start building", "wait 2" };

        // three clicks: the starting point, the width point and the height
        public static string[] Draw(float x0, float z0, float x1, float z1, float height)
        {
            // Each click is a point followed by a down and an up; the third point is raised to the
            // height above the second, with two frames passed before and after it.
            return new[]
            {
                $"point {x0} 0 {z0}", "down", "up",
                $"point {x1} 0 {z1}", "down", "up",
                $"point {x1} {height} {z1}", "frames 2", "down", "up", "frames 2",
            };
        }

        // the list of materials as drawn in each `screen`, in order
        public static string[] Materials(string output)
        {
            // The quoted label text holds escaped newlines, which are turned into real ones so a
            // list can be matched across lines.
            return Regex.Matches(output, "label +\\[60,190 200x2000\\] \"(.*)\"").Select(m => m.Groups[1].Value.Replace("\\n", "\n")).ToArray();
        }

        // the `objects` lines of the objects with that name
        public static string[] Objects(string output, string name)
        {
            // Matches only lines that begin with the name followed by " (", as in "Scene (0, 0, 0)
            // ...".
            return output.Split('\n').Where(l => l.StartsWith(name + " (")).ToArray();
        }

        public string Run(params string[][] parts)
        {
            // The script sits inside Data, so Dispose removes it too.
            string script = Path.Combine(Data, "commands.txt");
            // Parts are flattened in the order given, one command per line.
            System.IO.File.WriteAllLines(script, parts.SelectMany(p => p));
            string example = Path.Combine(AppContext.BaseDirectory, "XSketch.Example.dll");
            ProcessStartInfo start = new ProcessStartInfo("dotnet", $"\"{example}\" --data \"{Data}\" \"{script}\"")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                Environment = { ["LC_ALL"] = Locale },
            };
            using (Process process = Process.Start(start))
            {
                // Standard error is appended after all of standard output, so the returned text
                // holds both.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Runs a single list of commands as one part.
        /// </summary>
        public string Run(params string[] commands) { return Run(new[] { commands }); }

        public string File(string relativePath) { return System.IO.File.ReadAllText(Path.Combine(Data, relativePath)); }

        public void Dispose()
        {
            // Deletes recursively, including the copied data and the script.
            if (Directory.Exists(Data)) Directory.Delete(Data, true);
        }

        private static string FindRepository()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "src", "Assets", "Resources"))) dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }

        private static void CopyDirectory(string from, string to)
        {
            Directory.CreateDirectory(to);
            // Copies the files first, then each subfolder recursively with the same name under the
            // target.
            foreach (string file in Directory.GetFiles(from)) System.IO.File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from)) CopyDirectory(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
