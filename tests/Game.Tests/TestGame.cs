using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// The engine is static: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start joins it, against the stand-in server on loopback, in a fresh
/// data folder. Game time runs at the start's fixed frame step; the server's replies take real
/// time, so the waits run the game at about three times real time (faster, and the heartbeat's
/// first tick can overtake the websocket's connection, which holds every later request).
/// </summary>
public sealed class TestGame : IDisposable
{
    public readonly GameServer.ServerHost Server;
    public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public TestGame(GameServer.ServerHost server = null, string data = null)
    {
        Server = server ?? GameServer.ServerHost.Start(0);
        Data = data ?? Data;
        GameHost.Reset();
        GameHost.Boot(Data, Server.Url);
        GameHost.Run(0.5f);
    }

    /// <summary>Runs frames until the condition holds; fails after a while of real time.</summary>
    public void RunUntil(Func<bool> done, string what, double seconds = 20)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out waiting for " + what + "\n" + GameHost.Show());
            GameHost.Run(GameHost.Step);
            Thread.Sleep(10);
        }
    }

    /// <summary>Sends a socket request once the connection is idle (a busy one drops requests) and
    /// runs until its reply or error comes.</summary>
    public void Send(int id, BaseRequestPacket packet)
    {
        bool answered = false;
        WhenIdle();
        BaseController.GetInstance().GetSocketConnection(id, packet, true, p => answered = true, e => answered = true);
        RunUntil(() => answered, "reply to " + id);
    }

    /// <summary>Clicks once no request waits for its reply: the game drops a request sent while
    /// another (a heartbeat) waits.</summary>
    public static void Click(string name)
    {
        WhenIdle();
        GameHost.Click(name);
    }

    /// <summary>Runs frames until no request waits for its reply.</summary>
    public static void WhenIdle()
    {
        var clock = Stopwatch.StartNew();
        while (TickController.isWait)
        {
            Assert.True(clock.Elapsed.TotalSeconds < 20, "timed out waiting for a reply\n" + GameHost.Show());
            GameHost.Run(GameHost.Step);
            Thread.Sleep(5);
        }
    }

    public void Until(string screenHas, double seconds = 20) => RunUntil(() => GameHost.Show().Contains(screenHas), screenHas, seconds);

    /// <summary>Logs in as a guest from the first screen and waits for the screen after the
    /// loading bar: the home screen, or for a new player the tutorial's stage map.</summary>
    public void LoginAsGuest()
    {
        GameHost.Click("GuestLogin");
        RunUntil(() => GameHost.Scene != "Start", "the screen after login");
    }

    public void Dispose()
    {
        GameHost.Reset();
        Server.Dispose();
    }
}
