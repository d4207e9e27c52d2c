// Stand-in for the proofreading cloud service: a small HTTP server on 127.0.0.1, reached through
// the proxy setting (http_proxy), so the requests it gets name the service's own address.
// Methods: get_paper_classifcation (its subject list), get_thread_number (its setting) and
// judge_domains (each subject's share of the keyword hits in the text), all from its data file
// (service.json beside it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace Service
{
    public class Subject
    {
        public string id { get; set; }
        public string name { get; set; }
        public string[] keywords { get; set; }
    }

    public class Settings
    {
        public int threads { get; set; }
        public List<Subject> subjects { get; set; }
    }

    public class Program
    {
        private static JavaScriptSerializer json = new JavaScriptSerializer();

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "service.json"));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Serves on 127.0.0.1:port (0: any free port) on a background thread; returns the port.</summary>
        public static int Start(int port, string dataFile)
        {
            Settings settings = json.Deserialize<Settings>(File.ReadAllText(dataFile));
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => Serve(client, settings));
                }
            }) { IsBackground = true };
            thread.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private static void Serve(TcpClient client, Settings settings)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string target = reader.ReadLine().Split(' ')[1];
                int length = 0;
                for (string header = reader.ReadLine(); header != ""; header = reader.ReadLine())
                {
                    if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                    {
                        length = int.Parse(header.Substring(15).Trim());
                    }
                }
                char[] body = new char[length];
                for (int read = 0; read < length; read += reader.Read(body, read, length - read)) { }
                string query = target.Contains("?") ? target.Substring(target.IndexOf('?') + 1) : "";
                var form = HttpUtility.ParseQueryString(query + "&" + new string(body), Encoding.UTF8);
                byte[] reply = Encoding.UTF8.GetBytes(Answer(form["method"], form["text"] ?? "", settings));
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(reply, 0, reply.Length);
            }
        }

        private static string Answer(string method, string text, Settings settings)
        {
            switch (method)
            {
                case "get_thread_number":
                    return settings.threads.ToString();
                case "get_paper_classifcation":
                    return json.Serialize(settings.subjects.Select(s => new { s.id, s.name }));
                case "judge_domains":
                    var hits = settings.subjects.Select(s => new { s.id, count = s.keywords.Sum(k => (text.Length - text.Replace(k, "").Length) / k.Length) }).Where(h => h.count > 0).ToList();
                    return json.Serialize(hits.Select(h => new { domain = h.id, weight = (double)h.count / hits.Sum(x => x.count) }));
                default:
                    return "server error: unknown method";
            }
        }
    }
}
