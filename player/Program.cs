using System;
using System.IO;
using UnityEngine;

// The host's part of the program: the engine would load a scene and drive it; this makes the scene's
// objects (Scene.cs), points the data folder at Client/Data and runs the frame loop over an input script:
//   frames N | until TEXT | click X Y | rclick X Y | drag X1 Y1 X2 Y2 | rdrag X1 Y1 X2 Y2 | type TEXT
//   | key NAME | hold NAME N [TEXT] | screen | quit   (# starts a comment)
//   scene NAME: loads a tool's scene (ToolScenes.cs), or the game's ("game"), in place of the one running; as a
//   script's first line, instead of the game's.  send OBJECT METHOD [ARG]: the hosting web page's message to an object
// Frames run at the engine's pace (FrameStep of real time each), so that the servers' replies come in as
// they would; `until TEXT` runs frames until the screen shows TEXT (at most a minute's worth). At `quit` (or the
// script's end) the application quits: the game's PlayerPrefs are written to <data folder>.prefs, read at the next start.
public static class Player
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project player -- script.txt [data folder]");
            return 2;
        }
        string[] script = File.ReadAllLines(args[0]);
        EngineHost.DataPath = Path.GetFullPath(args.Length > 1 ? args[1] : FindData());
        EngineHost.PrefsPath = Path.TrimEndingDirectorySeparator(EngineHost.DataPath) + ".prefs";   // the player's settings, beside the data folder
        PlayerPrefs.SetInt("DebugLogging", 2);   // the game's Logger writes to the engine's log (standard output)
        string first = Array.Find(script, delegate(string l) { return l.Trim().Length > 0 && !l.Trim().StartsWith("#"); });
        if (first == null || !first.Trim().StartsWith("scene "))
            Scene.Build();
        foreach (string raw in script)
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            string[] word = line.Split(new char[] { ' ' }, 2);
            string rest = word.Length > 1 ? word[1] : "";
            switch (word[0])
            {
                case "frames":
                    for (int i = int.Parse(rest); i > 0; i--) Frame();
                    break;
                case "until":
                    int n = 0;
                    for (; n < 1800 && !EngineHost.Screen().Contains(rest); n++) Frame();
                    if (n == 1800)
                    {
                        Console.Error.WriteLine("player: the screen never showed " + rest);
                        return 1;
                    }
                    break;
                case "click":
                    string[] xy = rest.Split(' ');
                    EngineHost.Click(float.Parse(xy[0]), float.Parse(xy[1]));
                    Frame();
                    break;
                case "rclick":
                    string[] rxy = rest.Split(' ');
                    EngineHost.RightClick(float.Parse(rxy[0]), float.Parse(rxy[1]));
                    Frame();
                    break;
                case "drag":
                case "rdrag":   // (with the right mouse button)
                    string[] d = rest.Split(' ');
                    EngineHost.Drag(float.Parse(d[0]), float.Parse(d[1]), float.Parse(d[2]), float.Parse(d[3]), word[0] == "rdrag" ? 1 : 0);
                    Frame();
                    break;
                case "type":
                    EngineHost.Type(rest);
                    Frame();
                    break;
                case "key":
                    EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    Frame();
                    break;
                case "hold":   // the key held down over N frames, or with TEXT till the screen shows it (at most N frames)
                    string[] kn = rest.Split(new char[] { ' ' }, 3);
                    for (int i = int.Parse(kn[1]); i > 0 && (kn.Length < 3 || !EngineHost.Screen().Contains(kn[2])); i--)
                    {
                        EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), kn[0], true));
                        Frame();
                    }
                    if (kn.Length > 2 && !EngineHost.Screen().Contains(kn[2]))
                    {
                        Console.Error.WriteLine("player: the screen never showed " + kn[2]);
                        return 1;
                    }
                    break;
                case "screen":
                    Console.WriteLine("--- screen ---");
                    Console.Write(EngineHost.Screen());
                    Console.WriteLine("--------------");
                    break;
                case "scene":
                    if (!Scene.Load(rest))
                    {
                        Console.Error.WriteLine("player: no scene named " + rest + " (game, " + string.Join(", ", Scene.Tools) + ")");
                        return 2;
                    }
                    break;
                case "send":
                    string[] message = rest.Split(new char[] { ' ' }, 3);
                    GameObject target = GameObject.Find(message[0]);
                    if (target == null)
                    {
                        Console.Error.WriteLine("player: no object named " + message[0]);
                        return 1;
                    }
                    target.SendMessage(message[1], message.Length > 2 ? message[2] : null);
                    break;
                case "quit":
                    EngineHost.Quit();
                    return 0;
                default:
                    Console.Error.WriteLine("player: unknown script line: " + line);
                    return 2;
            }
        }
        EngineHost.Quit();
        return 0;
    }

    static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

    // one frame, taking FrameStep of real time
    static void Frame()
    {
        EngineHost.Frame();
        // the page's part: its HomePage, PageOut and PayPage go to another page, which unloads the game with this one
        string left = EngineHost.PageCalls.Find(delegate(string f) { return f == "HomePage" || f == "PageOut" || f == "PayPage"; });
        if (left != null)
        {
            Console.WriteLine("player: the page goes on to its " + left + "; the game ends with it");
            EngineHost.Quit();
            Environment.Exit(0);
        }
        int ms = (int)(EngineHost.FrameStep * 1000) - (int)clock.ElapsedMilliseconds;
        if (ms > 0) System.Threading.Thread.Sleep(ms);
        clock.Restart();
    }

    // Client/Data, found from the working folder or from where the player was built
    static string FindData()
    {
        foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "Client", "Data");
                if (Directory.Exists(p)) return p;
            }
        }
        return "Client/Data";
    }
}
