using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Xml.Linq;
using MySql.Data.MySqlClient;

namespace PrilaRo.Mes.WebServer.Tests
{
    /// <summary>
    /// The back end started by host/run.sh: its services over HTTP, its database over SQL.
    /// </summary>
    public static class MesServer
    {
        public static readonly string BaseUrl = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("MES_PORT") ?? "8080") + "/";
        private const string ConnectionString = "server=127.0.0.1;port=3307;database=MES;uid=mes;pwd=mes;CharSet=utf8mb4";
        private static readonly HttpClient Client = new HttpClient { BaseAddress = new Uri(BaseUrl), Timeout = TimeSpan.FromMinutes(5) };

        /// <summary>Calls an ASMX method by HTTP GET and returns the text of its answer.</summary>
        public static string Get(string pathAndQuery, IDictionary<string, string> headers = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, pathAndQuery);
            if (headers != null)
                foreach (var header in headers)
                    request.Headers.Add(header.Key, header.Value);
            var response = Client.SendAsync(request).Result;
            string body = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException((int)response.StatusCode + ": " + body);
            return XElement.Parse(body).Value;
        }

        /// <summary>Calls an ASMX method by SOAP 1.1 (namespace http://tempuri.org/) and returns its result's text.</summary>
        public static string Soap(string path, string method, params KeyValuePair<string, string>[] parameters)
        {
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/", ns = "http://tempuri.org/";
            var envelope = new XElement(soap + "Envelope", new XElement(soap + "Body",
                new XElement(ns + method, parameters.Select(p => new XElement(ns + p.Key, p.Value)))));
            var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = new StringContent(envelope.ToString(), System.Text.Encoding.UTF8, "text/xml") };
            request.Headers.Add("SOAPAction", "\"http://tempuri.org/" + method + "\"");
            var response = Client.SendAsync(request).Result;
            string body = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException((int)response.StatusCode + ": " + body);
            return (string)XElement.Parse(body).Descendants(ns + method + "Result").Single();
        }

        /// <summary>The checkout's root (where host/run.sh is).</summary>
        public static string Root { get { return FindRoot(); } }

        /// <summary>
        /// The messages the stand-in TIBCO bus received for one operation (bizOperation,
        /// bizOperationV1, fileTransferOperation), oldest first: each the request's body element.
        /// </summary>
        public static List<XElement> TibcoMessages(string operation)
        {
            string dir = Path.Combine(Root, ".run", "tibco");
            if (!Directory.Exists(dir)) return new List<XElement>();
            return Directory.GetFiles(dir, "*-" + operation + ".xml").OrderBy(p => p)
                .Select(p => XElement.Load(p)).ToList();
        }

        private static string FindRoot()
        {
            string dir = Path.GetDirectoryName(typeof(MesServer).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "host", "run.sh")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        /// <summary>Runs SQL against the MES database, with values as @p0, @p1, ...</summary>
        public static void Execute(string sql, params object[] values)
        {
            Query(sql, values);
        }

        /// <summary>Runs a query against the MES database and returns its rows.</summary>
        public static List<object[]> Query(string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                connection.Open();
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
            }
            return rows;
        }
    }
}
