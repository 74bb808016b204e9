// Stand-in for the plant's DAMS message server (not available), playing the Level 1 side as well.
// Usage: DamsServer <telegram file> [record file]   (port: DAMS_PORT, default 7700; listens on loopback)
// The telegram file holds one JSON object per line: {"delay": ms, "name": "L1L2_...", "body": {...}}.
// Once a client has subscribed, each telegram is sent, "delay" ms after the previous one, to the clients
// subscribed to its name. Every telegram a client writes is appended to the record file (default
// record.jsonl), one JSON object per line: {"time", "name", "flag", "version", "body"}.
using System.Net;
using System.Net.Sockets;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

if (args.Length < 1)
{
    Console.Error.WriteLine("Usage: DamsServer <telegram file> [record file]");
    return 2;
}
var telegrams = File.ReadAllLines(args[0]).Where(l => !string.IsNullOrWhiteSpace(l)).Select(l => JsonNode.Parse(l)).ToList();
var recordPath = args.Length > 1 ? args[1] : "record.jsonl";
var port = int.TryParse(Environment.GetEnvironmentVariable("DAMS_PORT"), out var p) ? p : 7700;

var subscriptions = new List<(StreamWriter Client, string Id, string Name)>();
var firstSubscription = new ManualResetEventSlim();
var recordLock = new object();

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"DAMS stand-in on 127.0.0.1:{port}, {telegrams.Count} telegrams from {args[0]}, recording to {recordPath}");

new Thread(() =>
{
    while (true)
    {
        var tcp = listener.AcceptTcpClient();
        new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
    }
}) { IsBackground = true }.Start();

firstSubscription.Wait();
foreach (var telegram in telegrams)
{
    Thread.Sleep((int?)telegram["delay"] ?? 0);
    var name = (string)telegram["name"];
    List<(StreamWriter Client, string Id, string Name)> targets;
    lock (subscriptions)
        targets = subscriptions.Where(s => s.Name == name).ToList();
    foreach (var (client, id, _) in targets)
        Send(client, new JsonObject { ["id"] = id, ["name"] = name, ["body"] = telegram["body"]?.DeepClone() });
    Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} sent {name} to {targets.Count} subscriber(s)");
}
Console.WriteLine("Replay done; recording until stopped (Ctrl+C).");
Thread.Sleep(Timeout.Infinite);
return 0;

void Serve(TcpClient tcp)
{
    var stream = tcp.GetStream();
    var writer = new StreamWriter(stream) { AutoFlush = true };
    var reader = new StreamReader(stream);
    Console.WriteLine($"Client {tcp.Client.RemoteEndPoint} connected");
    try
    {
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            var message = JsonNode.Parse(line);
            var (op, id, name) = ((string)message["op"], (string)message["id"], (string)message["name"]);
            switch (op)
            {
                case "subscribe":
                    lock (subscriptions)
                        subscriptions.Add((writer, id, name));
                    firstSubscription.Set();
                    break;
                case "unsubscribe":
                    lock (subscriptions)
                        subscriptions.RemoveAll(s => s.Client == writer && s.Id == id && s.Name == name);
                    break;
                case "write":
                    var record = new JsonObject
                    {
                        ["time"] = DateTime.Now.ToString("O"), ["name"] = name, ["flag"] = message["flag"]?.DeepClone(),
                        ["version"] = message["version"]?.DeepClone(), ["body"] = message["body"]?.DeepClone()
                    };
                    lock (recordLock)
                        File.AppendAllText(recordPath, record.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }) + Environment.NewLine);
                    Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} recorded {name}");
                    break;
            }
        }
    }
    catch (IOException) { }
    lock (subscriptions)
        subscriptions.RemoveAll(s => s.Client == writer);
    Console.WriteLine("Client disconnected");
    tcp.Close();
}

void Send(StreamWriter client, JsonNode telegram)
{
    try
    {
        lock (client)
            client.WriteLine(telegram.ToJsonString());
    }
    catch (IOException) { }
}
