// Starts the example host as a player would, pipes typed commands in and returns what it printed.
using System.Diagnostics;

public static class Game
{
    public static string NewData()
    {
        // A fresh directory per call keeps each test's saved prefs apart from every other run.
        string dir = Path.Combine(Path.GetTempPath(), "kelime-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // options: more start options (e.g. "--web HOST=127.0.0.1:PORT").
    public static string Run(string data, string commands, string scene = "Main", string options = "")
    {
        // Paths are quoted so spaces survive. Options go in unquoted so that one string can carry
        // several arguments.
        var psi = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "example.dll")}\" {scene} --data \"{data}\" {options}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        using var p = Process.Start(psi);
        // Both streams are read before any input is written, so a child that fills a pipe cannot
        // stall while the test writes or waits.
        var output = p.StandardOutput.ReadToEndAsync();
        var error = p.StandardError.ReadToEndAsync();
        // Carriage returns are dropped so each command ends in a bare newline, the form After
        // searches for.
        p.StandardInput.Write(commands.Replace("\r", ""));
        p.StandardInput.Close();
        // This waits two minutes. On timeout the whole process tree is killed and whatever was
        // printed is still returned.
        if (!p.WaitForExit(120000))
            p.Kill(true);
        return output.Result + error.Result;
    }

    // Runs the host inside the test process, for what only a test's own call may set (the billing stand-in's Paid).
    public static string RunHere(string data, string commands, string scene = "Main")
    {
        var output = new StringWriter();
        var (stdin, stdout) = (Console.In, Console.Out);
        Console.SetIn(new StringReader(commands));
        Console.SetOut(output);
        try
        {
            Program.Main(new[] { scene, "--data", data });
        }
        finally
        {
            Console.SetIn(stdin);
            Console.SetOut(stdout);
        }
        return output.ToString();
    }

    // The text after "> command" up to the next command.
    public static string After(string output, string command)
    {
        // The last occurrence wins, so a repeated command such as "key Escape" yields its final
        // output.
        int i = output.LastIndexOf("> " + command + "\n");
        if (i < 0)
            return string.Empty;
        // This skips "> ", the command and its newline. For "show glg" that is 2 + 8 + 1 = 11
        // characters.
        string rest = output.Substring(i + command.Length + 3);
        // A command that printed nothing is followed straight by the next prompt.
        if (rest.StartsWith("> "))
            return string.Empty;
        int next = rest.IndexOf("\n> ");
        return next < 0 ? rest : rest.Substring(0, next + 1);
    }

    public static void SetPrefs(string data, string json)
    {
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), json);
    }
}
