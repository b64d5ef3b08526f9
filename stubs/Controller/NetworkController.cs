// Stand-in for the AV network controller: not the controller, a plain server that lets the
// gateway module (003) run. It listens on port 80, keeps each connection open and answers every
// POST to /mnc/secure_api.php with a reply built from the posted command; it commands no
// devices. Start it with: dotnet run --project stubs/Controller [-- ADDRESS] (default 127.0.0.1).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace ControllerStandIn
{
    public class NetworkController
    {
        const string ApiRequestLine = "POST /mnc/secure_api.php ";
        static readonly string[] PortCommands = { "reboot_devices", "send_data_to_rs232", "send_data_to_ir" };

        readonly TcpListener listener;
        readonly List<TcpClient> connections = new List<TcpClient>();

        public NetworkController(IPAddress address, int port = 80) { listener = new TcpListener(address, port); }

        public static void Main(string[] args)
        {
            IPAddress address = IPAddress.Parse(args.Length > 0 ? args[0] : "127.0.0.1");
            new NetworkController(address).Start();
            Console.WriteLine("Network controller stand-in listening on {0}:80", address);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            lock (connections)
                foreach (TcpClient connection in connections)
                    connection.Dispose();
        }

        void Accept()
        {
            while (true)
            {
                TcpClient connection;
                try { connection = listener.AcceptTcpClient(); }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { return; }
                lock (connections)
                    connections.Add(connection);
                new Thread(() => Serve(connection)) { IsBackground = true }.Start();
            }
        }

        /// <summary>Answers the requests on one connection, in order, until either end closes it.</summary>
        void Serve(TcpClient connection)
        {
            NetworkStream stream = connection.GetStream();
            byte[] block = new byte[4096];
            string pending = "";
            try
            {
                while (true)
                {
                    int headEnd;
                    while ((headEnd = pending.IndexOf("\r\n\r\n", StringComparison.Ordinal)) < 0
                        || pending.Length < headEnd + 4 + BodyLength(pending.Substring(0, headEnd)))
                    {
                        int count = stream.Read(block, 0, block.Length);
                        if (count == 0)
                            return;
                        pending += Encoding.Latin1.GetString(block, 0, count);
                    }
                    string head = pending.Substring(0, headEnd);
                    int length = BodyLength(head);
                    string body = pending.Substring(headEnd + 4, length);
                    pending = pending.Substring(headEnd + 4 + length);
                    byte[] response = Respond(head, body);
                    stream.Write(response, 0, response.Length);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
            finally
            {
                connection.Dispose();
            }
        }

        static int BodyLength(string head)
        {
            foreach (string line in head.Split("\r\n"))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && line.Substring(0, colon).Trim().Equals("content-length", StringComparison.OrdinalIgnoreCase))
                    return int.TryParse(line.Substring(colon + 1).Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out int length) ? length : 0;
            }
            return 0;
        }

        static byte[] Respond(string head, string body)
        {
            string status = "404 Not Found";
            string json = "";
            if (head.StartsWith(ApiRequestLine, StringComparison.Ordinal))
            {
                try
                {
                    json = Answer(Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(body)));
                    status = "200 OK";
                }
                catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException || e is FormatException)
                {
                    status = "400 Bad Request";
                }
            }
            byte[] content = Encoding.UTF8.GetBytes(json);
            string header = "HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: " + content.Length + "\r\n\r\n";
            byte[] response = new byte[header.Length + content.Length];
            Encoding.ASCII.GetBytes(header, 0, header.Length, response, 0);
            content.CopyTo(response, header.Length);
            return response;
        }

        /// <summary>
        /// The reply to one command: its p_targetId as a number, its p_cmd, OK and done, then one
        /// entry for each of its p_data entries. For the port commands an entry names the port and
        /// carries the message, which for send_data_to_rs232 with "feedback":1 is what the serial
        /// device sent back: the hexdata it was sent. For other commands an entry is the command's
        /// own entry with the status and message added.
        /// </summary>
        public static string Answer(string command)
        {
            using JsonDocument document = JsonDocument.Parse(command);
            JsonElement root = document.RootElement;
            JsonElement target = root.GetProperty("p_targetId");
            long targetId = target.ValueKind == JsonValueKind.String ? long.Parse(target.GetString()) : target.GetInt64();
            string name = root.GetProperty("p_cmd").GetString();
            using MemoryStream output = new MemoryStream();
            using (Utf8JsonWriter writer = new Utf8JsonWriter(output, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                writer.WriteStartObject();
                writer.WriteNumber("p_targetId", targetId);
                writer.WriteString("p_cmd", name);
                writer.WriteString("p_rspStatus", "OK");
                writer.WriteString("p_msg", "done");
                writer.WriteStartArray("p_data");
                if (root.TryGetProperty("p_data", out JsonElement data))
                    foreach (JsonElement entry in data.EnumerateArray())
                        WriteEntry(writer, name, entry);
                writer.WriteEndArray();
                writer.WriteEndObject();
            }
            return Encoding.UTF8.GetString(output.ToArray());
        }

        static void WriteEntry(Utf8JsonWriter writer, string command, JsonElement entry)
        {
            writer.WriteStartObject();
            if (Array.IndexOf(PortCommands, command) >= 0)
            {
                bool echo = command == "send_data_to_rs232" && entry.TryGetProperty("feedback", out JsonElement feedback) && feedback.GetRawText() == "1";
                writer.WriteString("port", Text(entry, "portOut") ?? Text(entry, "portIn") ?? "");
                writer.WriteString("rspStatus", "OK");
                writer.WriteString("msg", echo ? Text(entry, "hexdata") ?? "" : "done");
            }
            else
            {
                foreach (JsonProperty field in entry.EnumerateObject())
                    field.WriteTo(writer);
                writer.WriteString("rspStatus", "OK");
                writer.WriteString("msg", "done");
            }
            writer.WriteEndObject();
        }

        static string Text(JsonElement entry, string name)
        {
            if (!entry.TryGetProperty(name, out JsonElement value))
                return null;
            return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
        }
    }
}
