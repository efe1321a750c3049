// The host program of Kelime Gezmece: loads a scene, runs the frame loop on the simulated clock
// and reads typed commands from standard input (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // Sets Turkish culture for this thread and for every new one, so culture-aware casing and
        // formatting follow Turkish rules, such as i and İ. Numbers typed in commands are parsed
        // with the invariant culture instead.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
        Console.OutputEncoding = Encoding.UTF8;
        string scene = "Loader";
        // Default save folder. --data replaces it, and either way the folder is created before
        // Unity's persistent path is set to its absolute form.
        string data = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "KelimeGezmece");
        // --data and --web each consume the next argument. Any other argument is taken as the
        // scene name, so the last one wins.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data")
                data = args[++i];
            else if (args[i] == "--web")
            {
                // Splits at the first = only, so the argument x=y=z maps key x to y=z.
                string[] map = args[++i].Split('=', 2);
                Host.WebHosts[map[0]] = map[1];
            }
            else
                scene = args[i];
        }
        Directory.CreateDirectory(data);
        Application.persistentDataPath = System.IO.Path.GetFullPath(data);
        Scenes.Register();
        // An unknown scene prints the registered names and exits with code 2 before anything is
        // built.
        if (!Host.SceneBuilders.ContainsKey(scene))
        {
            Console.WriteLine("unknown scene " + scene + "; scenes: " + string.Join(", ", Host.SceneBuilders.Keys));
            return 2;
        }
        Host.SceneBuilders[scene]();
        // Steps once after building, so the scene has advanced a frame before the first command is
        // read.
        Host.Step();
        string line;
        // Reads commands until end of input or quit. Blank lines and lines starting with # are
        // skipped, every other line is echoed after "> ", and a command that throws prints its
        // message without ending the loop.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            if (line == "quit")
                break;
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        Host.Quit();
        return 0;
    }

    static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest is the line after the command word, keeping inner spaces for type and gui.
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                // The duration is parsed with the invariant culture, so 0.5 with a point works
                // even though the Turkish culture uses a comma as decimal separator.
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "show":
                Show.Print(words.Length > 1 ? Path(words[1]) : null);
                return;
            case "click":
                // A click needs the object to be unscaled up its chain and Pointer.Click to return
                // true. Otherwise a message is printed, but the step still runs.
                if (!Visible(Path(words[1])) || !Pointer.Click(Path(words[1])))
                    Console.WriteLine("nothing to click at " + words[1]);
                break;
            case "drag":
                // drag A B C presses on A, enters B and C, and releases on C. With one name it
                // presses and releases on the same object.
                var path = words.Skip(1).Select(Path).ToList();
                Pointer.Down(path[0], Vector2.zero);
                foreach (var go in path.Skip(1))
                    Pointer.Enter(go);
                Pointer.Up(path[path.Count - 1], Vector2.zero);
                break;
            case "down":
            case "enter":
            case "up":
                var target = Path(words[1]);
                // Coordinates count only when both are given, which takes four words. Otherwise
                // the target's transform position is used.
                var pos = words.Length > 3 ? new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)) : (Vector2)target.transform.position;
                if (words[0] == "down") Pointer.Down(target, pos);
                else if (words[0] == "enter") Pointer.Enter(target);
                else Pointer.Up(target, pos);
                break;
            case "type":
                // The text is whatever follows the object path, with each literal \n turned into a
                // newline.
                Path(words[1]).GetComponent<InputField>().text = rest.Substring(words[1].Length).Trim().Replace("\\n", "\n");
                break;
            case "key":
                Host.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                break;
            case "send":
                // The no-ads purchase stays in force: only a paid purchase runs RemoveAds.
                if (words[2] == nameof(GameDataController.RemoveAds))
                    throw new Exception("only a paid purchase removes the ads");
                // Uses the first MonoBehaviour that has a public instance method of that name. Any
                // words after the method are joined into one argument string, or null when there
                // are none.
                var flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;
                string args = words.Length > 3 ? string.Join(" ", words.Skip(3)) : null;
                var mb = Path(words[1]).GetComponents<MonoBehaviour>().First(m => m.GetType().GetMethods(flags).Any(x => x.Name == words[2]));
                SceneBuilder.Call(mb, words[2], args, flags);
                break;
            case "inspect":
                // Reads a public field from the first MonoBehaviour that has one by that name. A
                // list prints one JSON line per item, and Unity objects are prefixed by their
                // name.
                var owner = Path(words[1]).GetComponents<MonoBehaviour>().First(m => m.GetType().GetField(words[2]) != null);
                var value = owner.GetType().GetField(words[2]).GetValue(owner);
                foreach (var v in value is System.Collections.IList items ? items.Cast<object>() : new[] { value })
                    Console.WriteLine(v is UnityEngine.Object o ? o.name + " " + JsonUtility.ToJson(v) : JsonUtility.ToJson(v));
                return;
            case "gui":
                Host.PressGui(rest);
                break;
            case "pause":
                Host.Pause(true);
                break;
            case "resume":
                Host.Pause(false);
                break;
            case "scene":
                UnityEngine.SceneManagement.SceneManager.LoadScene(words[1]);
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                return;
        }
        // Only commands that break reach this step; wait, show, inspect and unknown commands
        // return before it.
        Host.Step();
    }

    // "A/B/C" from a root, or from any live object named A (active ones first); a number picks a child by index.
    public static GameObject Path(string path)
    {
        var segments = path.Split('/');
        // Objects named like the first segment are tried active ones first. Each later segment is
        // a child name or, failing that, a child index, and the first candidate whose whole path
        // resolves wins; for example, Canvas/gameplaypanel/0 is gameplaypanel's first child.
        foreach (var start in SceneBuilder.AllObjects().Where(g => g.name == segments[0]).OrderBy(g => g.activeInHierarchy ? 0 : 1))
        {
            Transform t = start.transform;
            foreach (var s in segments.Skip(1))
            {
                if (t == null)
                    break;
                t = t.Find(s) ?? (int.TryParse(s, out int i) && i < t.childCount ? t.GetChild(i) : null);
            }
            if (t != null)
                return t.gameObject;
        }
        throw new Exception("no object at " + path);
    }

    // A pointer reaches only what is drawn: nothing scaled to zero on the way up.
    static bool Visible(GameObject go)
    {
        // Only x and y scale are checked, so an inactive object still counts as visible.
        for (var t = go.transform; t != null; t = t.parent)
            if (t.localScale.x == 0 || t.localScale.y == 0)
                return false;
        return true;
    }

    public static string FullPath(GameObject go)
    {
        // Joins names from the root down with /, the form Path accepts.
        return go.transform.parent == null ? go.name : FullPath(go.transform.parent.gameObject) + "/" + go.name;
    }
}
