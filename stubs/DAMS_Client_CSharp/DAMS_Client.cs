// Stand-in for the vendor's DAMS client library (DAMS_Client_CSharp, not available): only the members
// DAMSInterface calls. It talks to the stand-in server (stubs/DamsServer) over TCP, one JSON object per
// line; the port is the DAMS_PORT environment variable (default 7700), the address is the caller's.
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace DAMS_Client_CSharp
{
    public class DAMS_Client
    {
        public delegate void OnDAMSError();
        public delegate void OnReceiving(object result, object header);
        public enum HeaderVersion { Version1_2_3 }

        public const string PortVariable = "DAMS_PORT";
        public const int DefaultPort = 7700;
        static readonly JsonSerializerOptions Json = new() { IncludeFields = true, PropertyNameCaseInsensitive = true };

        class Subscription { public OnReceiving Del; public Type Type; public bool Active = true; }
        readonly Dictionary<(string, string), Subscription> subscriptions = new();
        readonly object sendLock = new();
        OnDAMSError connectionUp, connectionDown;
        TcpClient client;
        StreamWriter writer;
        int activity;

        public void SetDAMSErrorDelegates(OnDAMSError up, OnDAMSError down)
        {
            connectionUp = up;
            connectionDown = down;
        }

        /// <summary>Count of telegrams read and written.</summary>
        public int Activity() => activity;

        public static int Port =>
            int.TryParse(Environment.GetEnvironmentVariable(PortVariable), out var port) ? port : DefaultPort;

        public void Connect(string address)
        {
            client = new TcpClient();
            client.Connect(address.Trim(), Port);
            var stream = client.GetStream();
            writer = new StreamWriter(stream) { AutoFlush = true };
            var reader = new StreamReader(stream);
            // A foreground thread: like the real library's connection, it keeps the program running.
            new Thread(() => ReadLoop(reader)) { Name = "DAMS client" }.Start();
            connectionUp?.Invoke();
        }

        void ReadLoop(StreamReader reader)
        {
            string line;
            while ((line = ReadLine(reader)) != null)
            {
                Interlocked.Increment(ref activity);
                var telegram = JsonNode.Parse(line);
                var header = new DAMS_Header((string)telegram["name"], (string)telegram["id"], DateTime.Now);
                Subscription sub;
                lock (subscriptions)
                    subscriptions.TryGetValue((header.Id, header.Name), out sub);
                if (sub == null || !sub.Active)
                    continue;
                // A telegram whose body or handler fails is dropped; the link goes on.
                try { sub.Del(telegram["body"].Deserialize(sub.Type, Json), header); }
                catch (Exception) { }
            }
            connectionDown?.Invoke();
        }

        static string ReadLine(StreamReader reader)
        {
            try { return reader.ReadLine(); }
            catch (IOException) { return null; }
            catch (ObjectDisposedException) { return null; }
        }

        void Send(object message)
        {
            lock (sendLock)
                writer.WriteLine(JsonSerializer.Serialize(message, Json));
        }

        public void Disconnect()
        {
            var c = client;
            client = null;
            c?.Close();
        }

        public void Write(object message, string messageName, bool flag, HeaderVersion version)
        {
            Send(new JsonObject
            {
                ["op"] = "write", ["name"] = messageName, ["flag"] = flag, ["version"] = version.ToString(),
                ["body"] = JsonSerializer.SerializeToNode(message, message.GetType(), Json)
            });
            Interlocked.Increment(ref activity);
        }

        public void Subscribe(string id, string messageName, OnReceiving del, Type type)
        {
            lock (subscriptions)
                subscriptions[(id, messageName)] = new Subscription { Del = del, Type = type };
            Send(new JsonObject { ["op"] = "subscribe", ["id"] = id, ["name"] = messageName });
        }

        public void UnSubscribe(string id, string messageName)
        {
            lock (subscriptions)
                subscriptions.Remove((id, messageName));
            Send(new JsonObject { ["op"] = "unsubscribe", ["id"] = id, ["name"] = messageName });
        }

        /// <summary>A deactivated subscription stays registered; its telegrams are dropped until Activate.</summary>
        public void DeActivate(string id, string messageName) => SetActive(id, messageName, false);

        public void Activate(string id, string messageName) => SetActive(id, messageName, true);

        void SetActive(string id, string messageName, bool active)
        {
            lock (subscriptions)
                if (subscriptions.TryGetValue((id, messageName), out var sub))
                    sub.Active = active;
        }
    }

    /// <summary>The header handed to OnReceiving with each telegram.</summary>
    public record DAMS_Header(string Name, string Id, DateTime Received);
}
