// Stand-in for the app's content servers (ar-assets.example, assets.example) and the IP location API
// (api.map.baidu.com), which can't be reached here. One small HTTP server on 127.0.0.1: the app's
// URLs reach it through the setting http_proxy=http://127.0.0.1:PORT. It serves www/<host>/<path>
// (empty path segments folded, 404 when missing) and answers /location/ip from the caller's address.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public sealed class ContentServer
{
    /// <summary>Address prefix, province, city, city code: where a caller's address is said to be.</summary>
    private static readonly (string prefix, string province, string city, int code)[] locations =
    {
        ("127.", "澳门特别行政区", "澳门特别行政区", 2911),
        ("192.168.", "广东省", "珠海市", 140),
        ("", "广东省", "广州市", 257),
    };

    private readonly TcpListener listener;
    private readonly string root;

    public ContentServer(int port, string wwwRoot = null)
    {
        root = Path.GetFullPath(wwwRoot ?? Path.Combine(AppContext.BaseDirectory, "www"));
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Task.Run(Accept);
    }

    public int Port { get; }

    public static void Main(string[] args)
    {
        ContentServer server = new ContentServer(args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine("ContentServer listening on 127.0.0.1:" + server.Port);
        Task.Delay(-1).Wait();
    }

    public void Stop() { listener.Stop(); }

    private async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { return; }
            _ = Task.Run(() => Handle(client));
        }
    }

    private async Task Handle(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = ((await reader.ReadLineAsync()) ?? string.Empty).Split(' ');
            string host = string.Empty, line;
            while (!string.IsNullOrEmpty(line = await reader.ReadLineAsync()))
                if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim().Split(':')[0];
            string target = request.Length > 1 ? request[1] : "/";
            if (target.StartsWith("http://"))
            {
                Uri uri = new Uri(target);
                host = uri.Host;
                target = uri.AbsolutePath;
            }
            string path = string.Join("/", target.Split('?')[0].Split('/', StringSplitOptions.RemoveEmptyEntries));
            IPAddress caller = ((IPEndPoint)client.Client.RemoteEndPoint).Address;
            byte[] body = path == "location/ip" ? Locate(caller) : ReadFile(host, Uri.UnescapeDataString(path));
            string head = body == null ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n" : "HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\n";
            await stream.WriteAsync(Encoding.ASCII.GetBytes(head + "Connection: close\r\n\r\n"));
            if (body != null) await stream.WriteAsync(body);
        }
    }

    private byte[] ReadFile(string host, string path)
    {
        string file = Path.GetFullPath(Path.Combine(root, host, path));
        bool inside = file.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal);
        return inside && File.Exists(file) ? File.ReadAllBytes(file) : null;
    }

    /// <summary>
    /// The place comes from the fixed table by address prefix, with no real lookup: loopback
    /// callers match the first entry, 192.168. addresses the second, and every other address the
    /// last, whose empty prefix always matches.
    /// </summary>
    private static byte[] Locate(IPAddress caller)
    {
        string address = caller.IsIPv4MappedToIPv6 ? caller.MapToIPv4().ToString() : caller.ToString();
        var place = locations.First(l => address.StartsWith(l.prefix, StringComparison.Ordinal));
        var answer = new
        {
            address = "CN|" + place.province + "|" + place.city,
            content = new
            {
                address = place.province + place.city,
                address_detail = new { city = place.city, city_code = place.code, district = "", province = place.province, street = "", street_number = "" },
                point = new { x = "", y = "" }
            },
            status = 0
        };
        return JsonSerializer.SerializeToUtf8Bytes(answer, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.Create(System.Text.Unicode.UnicodeRanges.All) });
    }
}
