/*
 * Reads console commands and drives the game with them, optionally running a game server in the
 * same process on the port taken from the server URL. A background thread queues each input line,
 * and the main loop never waits on the queue: with no line pending it advances the game by one
 * frame, otherwise it splits the line into words and passes them to the matching GameHost call. A
 * failing command prints its error and the loop goes on.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;

/// <summary>
/// The console player: options, an optional in-process game server, the real-time frame loop and
/// the typed commands (show, click, type, tap, drag, pinch, wait, quit).
/// </summary>
static class Program
{
    const string Usage = "usage: Start [--data DIR] [--server URL] [--with-server]\n" +
        "commands: show | click NAME | type NAME TEXT (or a slider's value) | tap X Y | drag X1 Y1 X2 Y2 | pinch X Y FROM TO | wait SECONDS | quit";

    static int Main(string[] args)
    {
        // Setting the invariant culture for this thread and as the default for new ones makes
        // number parsing and printing the same on every machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cubegame");
        string server = "http://127.0.0.1:3000";
        bool withServer = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
            else if (args[i] == "--with-server") withServer = true;
            else { Console.Error.WriteLine(Usage); return 2; }
        }
        // The using declaration disposes the server when Main returns, and a null host is skipped.
        // For the default URL the port is 3000.
        using var host = withServer ? GameServer.ServerHost.Start(new Uri(server).Port, 7000) : null;
        Console.WriteLine("data " + Path.GetFullPath(data) + ", server " + server + (withServer ? " (in-process)" : "") + "\n" + Usage);

        var lines = new BlockingCollection<string>();
        // The thread is a background one so that it cannot keep the process alive. CompleteAdding
        // at end of input lets the loop below exit once the queue is drained.
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        GameHost.RealTime = true;
        GameHost.Boot(data, server);
        while (!UnityEngine.Host.QuitRequested)
        {
            // TryTake returns at once, so frames keep running between commands.
            if (!lines.TryTake(out string line)) { if (lines.IsCompleted) return 0; GameHost.Frame(); continue; }
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            try
            {
                float F(int k) => float.Parse(w[k], CultureInfo.InvariantCulture);
                switch (w[0])
                {
                    case "quit": return 0;
                    case "show": Console.Write(GameHost.Show()); break;
                    case "click": GameHost.Click(w[1]); break;
                    // Splitting into at most three parts keeps the spaces in the text: "type Name
                    // hello world" gives "hello world", and a missing text gives "".
                    case "type": var p = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries); GameHost.Type(p[1], p.Length > 2 ? p[2] : ""); break;
                    case "tap": GameHost.Tap(F(1), F(2)); break;
                    case "drag": GameHost.Drag(F(1), F(2), F(3), F(4)); break;
                    case "pinch": GameHost.Pinch(F(1), F(2), F(3), F(4)); break;
                    case "wait": GameHost.Run(F(1)); break;
                    default: Console.WriteLine(Usage); break;
                }
            }
            catch (Exception e)
            {
                // Expected input errors print only their message: too few words raise
                // IndexOutOfRangeException, and a bad number raises FormatException. Any other
                // exception prints in full.
                Console.WriteLine("? " + (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException ? e.Message : e.ToString()));
            }
        }
        return 0;
    }
}
