// Stand-in for the DataHub OPC UA server that the back end's DataHubSession connects to: serves
// the line protocol of the Opc.Ua stand-in on the port of the opc.tcp:// URI given as argument.
// Its PlantObjects folder (ns=2;i=2) holds a variable for each browse path asked for. For the
// tests it also answers "Stats" (sessions created, keep-alive reads, open sessions) and
// "DropConnections" (closes every session's connection, as a server restart does).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DataHubServer
{
    public static class Program
    {
        private const string PlantObjectsFolder = "ns=2;i=2";
        private static readonly object Sync = new object();
        private static readonly Dictionary<string, string> Variables = new Dictionary<string, string>();
        private static readonly List<TcpClient> Sessions = new List<TcpClient>();
        private static int s_sessionsCreated;
        private static int s_keepAliveReads;

        public static void Main(string[] args)
        {
            var uri = new Uri(args[0]);
            var listener = new TcpListener(IPAddress.Parse(uri.Host), uri.Port);
            listener.Start();
            Log("DataHub server listening on " + uri);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client)
        {
            try
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.UTF8);
                var writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] request = line.Split(' ').Select(Uri.UnescapeDataString).ToArray();
                    string[] answer = Handle(client, request);
                    writer.WriteLine(string.Join(" ", answer.Select(Uri.EscapeDataString)));
                    if (request[0] == "CloseSession")
                        break;
                }
            }
            catch (IOException)
            {
                // 连接已断开
            }
            catch (ObjectDisposedException)
            {
            }
            lock (Sync)
                Sessions.Remove(client);
            client.Close();
        }

        private static string[] Handle(TcpClient client, string[] request)
        {
            lock (Sync)
            {
                switch (request[0])
                {
                    case "CreateSession":
                        Sessions.Add(client);
                        s_sessionsCreated++;
                        Log(string.Format("session {0} created for {1}", request[1], request[4]));
                        return new[] { "0" };
                    case "CloseSession":
                        Log("session closed");
                        return new[] { "0" };
                    case "Read":
                        s_keepAliveReads++;
                        // Every Read is taken as a keep-alive and answers Running whatever node it
                        // names; nothing is looked up or stored.
                        return new[] { "0", "Running" };
                    case "TranslateBrowsePath":
                        if (request[1] != PlantObjectsFolder)
                            return new[] { "80340000" };
                        // Any name under the folder gets a variable here, empty until written,
                        // whereas OPC UA answers a browse path that matches no node with an error.
                        string nodeId = "ns=2;s=" + request[2];
                        if (!Variables.ContainsKey(nodeId))
                            Variables[nodeId] = null;
                        return new[] { "0", nodeId };
                    case "Write":
                        if (!Variables.ContainsKey(request[1]))
                            return new[] { "80340000" };
                        // The attribute id in request[2] is ignored, so each write sets the node's
                        // single stored value.
                        Variables[request[1]] = request[3];
                        Log(string.Format("{0} = {1}", request[1], request[3]));
                        return new[] { "0" };
                    case "Stats":
                        return new[] { "0", s_sessionsCreated.ToString(), s_keepAliveReads.ToString(), Sessions.Count.ToString() };
                    case "DropConnections":
                        Log(string.Format("dropping {0} session(s)", Sessions.Count));
                        foreach (var session in Sessions)
                            session.Close();
                        Sessions.Clear();
                        return new[] { "0" };
                    default:
                        return new[] { "80010000" };
                }
            }
        }

        private static void Log(string message)
        {
            Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, message);
        }
    }
}
