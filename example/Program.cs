// The start of X-Sketch without Unity: does the host's part (the scenes, the frame loop's input
// and a text view of the screen) and runs the commands of a file, or of standard input.
//   dotnet run --project example [-- [--data DIR] [COMMANDS-FILE]]
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string repository = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(repository, "src", "Assets", "Resources")))
            repository = Path.GetDirectoryName(repository.TrimEnd(Path.DirectorySeparatorChar));
        string data = Path.Combine(repository, "src", "Assets"), script = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else script = args[i];
        }

        Host.Start(repository, data);
        TextReader input = script == null ? Console.In : new StreamReader(script);
        string line;
        while ((line = input.ReadLine()) != null)
            if (!Host.Run(line, Console.Out)) break;
        return 0;
    }
}
