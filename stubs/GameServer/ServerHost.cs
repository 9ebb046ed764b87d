// Stand-in for the game's server, transport side: one HttpListener on 127.0.0.1 serves the HTTP
// paths and accepts the websocket upgrades on the same port. Every reply comes from Rules.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;

namespace GameServer;

public sealed class ServerHost : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly ConcurrentDictionary<WebSocket, bool> sockets = new ConcurrentDictionary<WebSocket, bool>();
    readonly Rules rules;

    public int Port { get; }
    public string Url => "http://127.0.0.1:" + Port;
    /// <summary>The current app version: an update check from this version gets error 1010.</summary>
    public string Version { get => rules.Version; set => rules.Version = value; }
    /// <summary>Not 0: the error that request 12 (enter game) gets, as from a server that refuses entry.</summary>
    public int EnterError { get => rules.EnterError; set => rules.EnterError = value; }

    ServerHost(int port)
    {
        Port = port;
        rules = new Rules(port);
    }

    /// <summary>Starts serving on 127.0.0.1; port 0 picks a free port. A logPort above 0 also takes
    /// the analytics log, which the client posts to its own port.</summary>
    public static ServerHost Start(int port = 0, int logPort = 0)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        ServerHost host = new ServerHost(port);
        host.listener.Prefixes.Add(host.Url + "/");
        if (logPort > 0) host.listener.Prefixes.Add("http://127.0.0.1:" + logPort + "/");
        host.listener.Start();
        _ = host.Accept();
        return host;
    }

    async Task Accept()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            _ = context.Request.IsWebSocketRequest ? Socket(context) : Http(context);
        }
    }

    async Task Http(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;
        try
        {
            string path = request.Url.AbsolutePath;
            string body = await new StreamReader(request.InputStream, Encoding.UTF8).ReadToEndAsync();
            byte[] package = request.HttpMethod == "GET" ? rules.Package(path) : null;
            string reply = package != null ? package.Length + " bytes" : request.HttpMethod == "POST" ? rules.Http(path, body) : null;
            Console.WriteLine(request.HttpMethod + " " + path + " " + body + " -> " + (reply ?? "404"));
            byte[] bytes = package ?? Encoding.UTF8.GetBytes(reply ?? "");
            response.StatusCode = reply == null ? 404 : 200;
            response.ContentType = package != null ? "application/vnd.android.package-archive" : "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            await response.OutputStream.WriteAsync(bytes);
        }
        catch (Exception e) { Console.WriteLine("HTTP error: " + e.Message); }
        finally { response.Close(); }
    }

    async Task Socket(HttpListenerContext context)
    {
        WebSocket socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
        sockets[socket] = true;
        Rules.Session session = new Rules.Session();
        byte[] buffer = new byte[8192];
        MemoryStream message = new MemoryStream();
        try
        {
            while (socket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult r = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                    break;
                }
                message.Write(buffer, 0, r.Count);
                if (!r.EndOfMessage) continue;
                string request = Encoding.UTF8.GetString(message.ToArray());
                message.SetLength(0);
                string reply = rules.Socket(session, request);
                Console.WriteLine("ws " + request + " -> " + reply);
                await socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(reply)), WebSocketMessageType.Text, true, CancellationToken.None);
            }
        }
        catch (Exception) { }
        sockets.TryRemove(socket, out _);
        socket.Dispose();
    }

    /// <summary>Stops listening and drops every open websocket.</summary>
    public void Dispose()
    {
        listener.Close();
        foreach (WebSocket socket in sockets.Keys) socket.Abort();
    }
}

public static class Program
{
    /// <summary>Arguments: --port N (default 3000), --log-port N (the analytics log, default 7000),
    /// --version V (the current app version, default 1.0).</summary>
    public static void Main(string[] args)
    {
        int port = 3000, logPort = 7000;
        string version = null;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            if (args[i] == "--version") version = args[i + 1];
            if (args[i] == "--log-port") logPort = int.Parse(args[i + 1]);
        }
        using ServerHost host = ServerHost.Start(port, logPort);
        if (version != null) host.Version = version;
        Console.WriteLine("Game server on " + host.Url + ", current version " + host.Version);
        Thread.Sleep(Timeout.Infinite);
    }
}
