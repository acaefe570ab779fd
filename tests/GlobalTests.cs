/*
 * Tests of server-wide behaviour: the forms login cookie, CORS headers, the DataHub session, and
 * the background extraction of SPC measurements. Login and CORS go through raw HttpRequestMessage
 * objects sent with MesServer.Send. The DataHub test reads counters over a TCP line protocol on
 * port 48010. The SPC test seeds inspection rows and then polls INTF_SPC_DATA. The session and the
 * extraction both happen outside any request, so those tests wait through WaitFor with time
 * limits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class GlobalTests
    {
        /// <summary>
        /// The SOAP envelope is built by string concatenation, so the user name and password are
        /// inserted unescaped.
        /// </summary>
        private static HttpResponseMessage Login(string userName, string password)
        {
            string envelope = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>"
                + "<Login xmlns=\"http://asp.net/ApplicationServices/v200\"><username>" + userName + "</username><password>" + password + "</password>"
                + "<customCredential></customCredential><isPersistent>false</isPersistent></Login></s:Body></s:Envelope>";
            var request = new HttpRequestMessage(HttpMethod.Post, "Services/AuthenticationService.svc")
            {
                Content = new StringContent(envelope, Encoding.UTF8, "text/xml")
            };
            // The authentication service picks the operation from SOAPAction, which is sent quoted
            // as in SOAP 1.1.
            request.Headers.Add("SOAPAction", "\"http://asp.net/ApplicationServices/v200/AuthenticationService/Login\"");
            return MesServer.Send(request);
        }

        private static List<string> SetCookies(HttpResponseMessage response)
        {
            IEnumerable<string> cookies;
            // Gives an empty list when no Set-Cookie header came back, so Assert.Single reports a
            // clear failure.
            return response.Headers.TryGetValues("Set-Cookie", out cookies) ? cookies.ToList() : new List<string>();
        }

        [Fact]
        public void LoginIssuesTheFormsCookieReadableByScripts()
        {
            var response = Login("admin", "admin");
            Assert.Contains("<LoginResult>true</LoginResult>", response.Content.ReadAsStringAsync().Result);
            // Exactly one cookie: no session cookie, and no HttpOnly flag, so page scripts can
            // read it.
            var cookie = Assert.Single(SetCookies(response));
            Assert.DoesNotContain("HttpOnly", cookie, StringComparison.OrdinalIgnoreCase);
            Assert.DoesNotContain("ASP.NET_SessionId", cookie);
        }

        [Fact]
        public void RequestsWithAnAllowedOriginGetTheCorsHeaders()
        {
            // A plain GET with an allowed Origin gets that origin echoed and credentials allowed,
            // but no method list, which only the preflight below carries.
            var request = new HttpRequestMessage(HttpMethod.Get, "Services/CaAuthService.asmx/GetIdentifyWE");
            request.Headers.Add("Origin", "http://localhost:8080");
            var response = MesServer.Send(request);
            Assert.Equal("http://localhost:8080", response.Headers.GetValues("Access-Control-Allow-Origin").Single());
            Assert.Equal("true", response.Headers.GetValues("Access-Control-Allow-Credentials").Single());
            Assert.False(response.Headers.Contains("Access-Control-Allow-Methods"));

            // The preflight echoes the requested header, lists the allowed methods and returns an
            // empty body.
            request = new HttpRequestMessage(HttpMethod.Options, "Services/CaAuthService.asmx/GetIdentifyWE");
            request.Headers.Add("Origin", "http://localhost:8080");
            request.Headers.Add("Access-Control-Request-Headers", "X-Board");
            response = MesServer.Send(request);
            Assert.Equal("http://localhost:8080", response.Headers.GetValues("Access-Control-Allow-Origin").Single());
            Assert.Equal("X-Board", response.Headers.GetValues("Access-Control-Allow-Headers").Single());
            Assert.Equal("GET, POST, PUT, DELETE", response.Headers.GetValues("Access-Control-Allow-Methods").Single());
            Assert.Equal("", response.Content.ReadAsStringAsync().Result);

            // Without an Origin header, no CORS header is added.
            request = new HttpRequestMessage(HttpMethod.Get, "Services/CaAuthService.asmx/GetIdentifyWE");
            Assert.False(MesServer.Send(request).Headers.Contains("Access-Control-Allow-Origin"));

            // An origin not listed in CorsAllowedOrigins gets no CORS headers
            request = new HttpRequestMessage(HttpMethod.Get, "Services/CaAuthService.asmx/GetIdentifyWE");
            request.Headers.Add("Origin", "http://board.example");
            response = MesServer.Send(request);
            Assert.False(response.Headers.Contains("Access-Control-Allow-Origin"));
            Assert.False(response.Headers.Contains("Access-Control-Allow-Credentials"));
        }

        /// <summary>Asks the DataHub server stand-in (stubs/OpcUa) a question of its line protocol.</summary>
        private static int[] DataHub(string request)
        {
            // Opens a new connection for each question and sends one newline-terminated line. It
            // reads the single reply line, drops the first word and parses the rest as integers,
            // so a reply of the form word 3 10 1 gives [3, 10, 1].
            using (var client = new TcpClient("127.0.0.1", 48010))
            {
                var stream = client.GetStream();
                var writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" };
                writer.WriteLine(request);
                return new StreamReader(stream).ReadLine().Split(' ').Skip(1).Select(int.Parse).ToArray();
            }
        }

        /// <summary>
        /// Re-checks the condition every 500 ms and fails the test once the elapsed time reaches
        /// the limit; it returns immediately if the condition already holds.
        /// </summary>
        private static void WaitFor(Func<bool> condition, int seconds)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "waited " + seconds + " s");
                Thread.Sleep(500);
            }
        }

        [Fact]
        public void DataHubSessionKeepsAliveAndConnectsAgainWhenDropped()
        {
            // Stats: sessions created, keep-alive reads, open sessions
            int[] stats = DataHub("Stats");
            // At least one session already exists when the test starts.
            Assert.True(stats[0] >= 1);
            // Keep-alive reads must rise within 20 s, which shows the idle session is still being
            // polled.
            WaitFor(() => DataHub("Stats")[1] > stats[1], 20);

            stats = DataHub("Stats");
            // After the drop, a new session must be created within 25 s, and exactly one session
            // may be open afterwards.
            DataHub("DropConnections");
            WaitFor(() => DataHub("Stats")[0] > stats[0], 25);
            Assert.Equal(1, DataHub("Stats")[2]);
        }

        /// <summary>
        /// Creates an inspection order, one sample and one test result, all keyed by orderNo. It
        /// then adds one measurement per value, numbered upward from orderNo+1; for example 7100
        /// with two values gives properties 7101 and 7102.
        /// </summary>
        private static void AddInspection(int orderNo, string type, params string[] values)
        {
            MesServer.Execute("INSERT INTO QC_INSP_ORDER (INSP_ORDER_NO, INSP_ORDER_ID, TEST_TYPE) VALUES (@p0, @p1, @p2);"
                + "INSERT INTO MM_SAMPLE (SMP_NO, INSP_ORDER_NO) VALUES (@p0, @p0);"
                + "INSERT INTO MM_SMP_TST_RESULT (TR_NO, SMP_NO, TEST_ID) VALUES (@p0, @p0, @p3)", orderNo, "QC" + orderNo, type, "T1");
            for (int i = 0; i < values.Length; i++)
                AddMeasurement(orderNo, orderNo + i + 1, values[i]);
        }

        private static void AddMeasurement(int orderNo, int propertyNo, string value)
        {
            // Every measurement gets limits 1 and 2; the value may be null.
            MesServer.Execute("INSERT INTO MM_SMP_TR_PROPERTY (PRP_NO, TR_NO, PAR_ID, LOW_VALUE, HIGH_VALUE, REC_VALUE) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", propertyNo, orderNo, "P1", "1", "2", value);
        }

        private static List<object[]> Extracted()
        {
            // Limited to PRP_NO 7000 to 7999, so rows from other data are not counted.
            return MesServer.Query("SELECT PRP_NO, INSP_TYPE, INSP_ORDER_ID, REC_VALUE, EXTRACT_STATUS FROM INTF_SPC_DATA WHERE PRP_NO BETWEEN @p0 AND @p1 ORDER BY PRP_NO", 7000, 7999);
        }

        [Fact]
        public void SPCTickExtractsEachInspectionTypesMeasurementsOnce()
        {
            // Property 7102 has a NULL value and order 7400 is FQC; neither appears in the
            // expected rows.
            AddInspection(7100, "IQC", "1.5", null);
            AddInspection(7200, "PQC", "1.6");
            AddInspection(7300, "BPQC", "1.7");
            AddInspection(7400, "FQC", "1.8");

            // Waits for three rows, then two more seconds, so that a late fourth row would still
            // be caught by the exact comparison.
            WaitFor(() => Extracted().Count >= 3, 40);
            Thread.Sleep(2000);
            var rows = Extracted();
            Assert.Equal(new[] { "7101 IQC QC7100 1.5 N", "7201 PQC QC7200 1.6 N", "7301 BPQC QC7300 1.7 N" },
                rows.Select(r => string.Join(" ", r)).ToArray());

            // A new measurement on an already extracted order must be picked up, while the rows
            // extracted earlier are not copied again, giving four rows rather than more.
            AddMeasurement(7100, 7103, "1.9");
            WaitFor(() => Extracted().Count >= 4, 40);
            Assert.Equal(new[] { "7101", "7103", "7201", "7301" }, Extracted().Select(r => r[0].ToString()).ToArray());
        }
    }
}
