// Stand-in for the game's WebSocket wrapper (global namespace), on .NET's ClientWebSocket: a
// background loop queues each received text message; RecvString gives null while none is queued.
// Once the connection is lost, sends are dropped and nothing more arrives.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class WebSocket
{
    readonly Uri url;
    readonly ConcurrentQueue<string> received = new ConcurrentQueue<string>();
    ClientWebSocket socket = new ClientWebSocket();
    Task sending = Task.CompletedTask;

    public WebSocket(Uri url)
    {
        this.url = url;
    }

    public IEnumerator Connect()
    {
        if (socket.State == WebSocketState.Open) yield break;
        if (socket.State != WebSocketState.None) socket = new ClientWebSocket();
        ClientWebSocket s = socket;
        Task connecting = s.ConnectAsync(url, CancellationToken.None);
        while (!connecting.IsCompleted) yield return null;
        if (s.State == WebSocketState.Open) _ = Receive(s);
        else Console.WriteLine("WebSocket: cannot connect to " + url);
    }

    async Task Receive(ClientWebSocket s)
    {
        byte[] buffer = new byte[8192];
        MemoryStream message = new MemoryStream();
        try
        {
            while (s.State == WebSocketState.Open)
            {
                WebSocketReceiveResult r = await s.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (r.MessageType == WebSocketMessageType.Close) break;
                message.Write(buffer, 0, r.Count);
                if (!r.EndOfMessage) continue;
                received.Enqueue(Encoding.UTF8.GetString(message.ToArray()));
                message.SetLength(0);
            }
        }
        catch (Exception) { }
    }

    public void SendString(string str)
    {
        ClientWebSocket s = socket;
        byte[] bytes = Encoding.UTF8.GetBytes(str);
        // One send at a time, in call order; a failed send is dropped.
        sending = sending.ContinueWith(_ => s.State == WebSocketState.Open
            ? s.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None)
            : Task.CompletedTask).Unwrap();
    }

    public string RecvString()
    {
        return received.TryDequeue(out string message) ? message : null;
    }

    public void Close()
    {
        if (socket.State == WebSocketState.Open)
            socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None).Wait(1000);
    }
}
