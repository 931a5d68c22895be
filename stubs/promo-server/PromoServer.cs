// Replacement for the cross-promotion server (it can't be had here): serves the files of ads/ by
// the url's path on 127.0.0.1. The game reaches it by setting http_proxy to it, so the requests keep
// the real host's urls and no line of the game changes.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class PromoServer
{
    /// <summary>Starts serving on the port (0: a free one) and returns the port.</summary>
    public static int Start(int port = 0)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Answer(client));
            }
        });
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static void Main(string[] args)
    {
        int port = Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
        Console.WriteLine("promotion server on 127.0.0.1:" + port + "; start the game with http_proxy=http://127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
    }

    static void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string root = AppDomain.CurrentDomain.BaseDirectory;
            string file = request.Length < 2 ? root : Path.GetFullPath(Path.Combine(root, new Uri(new Uri("http://localhost"), request[1]).AbsolutePath.TrimStart('/')));
            bool found = file.StartsWith(Path.Combine(root, "ads")) && File.Exists(file);
            byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
            byte[] head = Encoding.ASCII.GetBytes((found ? "HTTP/1.0 200 OK" : "HTTP/1.0 404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
