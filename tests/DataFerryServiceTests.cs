/*
 * Tests the data ferry, which has two parts. JSON functions make a database backup and import an
 * uploaded data package, and a SOAP stream transfer service uploads and downloads those files by
 * type. Ferry sends a JSON request object as a query parameter and parses the JSON answer.
 * Transfer builds a SOAP envelope with the file name and type in its header and an optional base64
 * stream in its body. Order matters: a backup must be generated before it can be downloaded, and a
 * package must be uploaded before ImportDataPackage can read it. Package and Zip build the
 * uploaded archive in memory, and the tests check results through the request user's row in
 * USER_DATA_FERRY_LOG.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class DataFerryServiceTests
    {
        /// <summary>
        /// Soap is the SOAP 1.1 envelope namespace; Mes qualifies the service's header fields,
        /// request wrappers and answer elements.
        /// </summary>
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/", Mes = "http://www.vendor.example/MES";

        [Fact]
        public void GenerateDatabaseBackupThenDownloadStreamObjectReturnsTheBackupFile()
        {
            // STATUS is a boolean, and ERROR_MSG is shown when it is false.
            JObject result = Ferry("GenerateDatabaseBackup", "{\"BackupFileName\":\"backup13000.sql\",\"RequestUser\":\"U13000\"}");

            Assert.True((bool)result["STATUS"], (string)result["ERROR_MSG"]);
            // The dump must contain a backtick-quoted CREATE TABLE for MM_DEFINITION.
            string path = Path.Combine(MesServer.Root, "D:\\MESProject\\INTF_DB\\DbBackupFile", "backup13000.sql");
            Assert.Contains("CREATE TABLE `MM_DEFINITION`", File.ReadAllText(path));
            // DBBACK is the type that matches a backup file; the downloaded stream must equal the
            // file on disk byte for byte.
            XElement answer = Transfer("DownloadStreamObject", "backup13000.sql", "DBBACK", null);
            Assert.Equal("true", (string)answer.Descendants(Mes + "AResult").Single());
            Assert.Equal(File.ReadAllBytes(path), Convert.FromBase64String((string)answer.Descendants(Mes + "Stream").Single()));
            // Exactly one log row for U13000 is expected, with these interface, operation and
            // status codes and the file name.
            Assert.Equal(new object[] { "P", "DE", "S", "backup13000.sql" },
                MesServer.Query("SELECT INTF_TYPE, OPER_TYPE, STATUS, FILE_NAME FROM USER_DATA_FERRY_LOG WHERE REQUEST_USER = @p0", "U13000").Single());
        }

        [Fact]
        public void AWebServerWithDBServerEnableFetchesTheBackupFromTheDatabaseServer()
        {
            // The backup is made by the server at the base port; the download below goes to the
            // second server.
            Ferry("GenerateDatabaseBackup", "{\"BackupFileName\":\"backup13040.sql\",\"RequestUser\":\"U13040\"}");

            // host/run.sh starts the web server side (DBServerEnable true) on the next port, in .run/webserver
            XElement answer = Transfer("DownloadStreamObject", "backup13040.sql", "DBBACK", null, new Uri(MesServer.BaseUrl).Port + 1);

            // The second server must answer the same bytes and also keep a copy under its own root
            // in .run/webserver.
            Assert.Equal("true", (string)answer.Descendants(Mes + "AResult").Single());
            byte[] backup = File.ReadAllBytes(Path.Combine(MesServer.Root, "D:\\MESProject\\INTF_DB\\DbBackupFile", "backup13040.sql"));
            Assert.Equal(backup, Convert.FromBase64String((string)answer.Descendants(Mes + "Stream").Single()));
            Assert.Equal(backup, File.ReadAllBytes(Path.Combine(MesServer.Root, ".run", "webserver", "D:\\MESProject\\INTF_DB\\DbBackupFile", "backup13040.sql")));
        }

        [Fact]
        public void UploadedDataPackageImportsMaterialsBomsPlansAndRoutes()
        {
            // Item material M13011 is the package's third material, so the BOM can resolve it.
            XElement uploaded = Transfer("UploadStreamObject", "package13010.zip", "DATAPCK", Package("13010", "M13011"));
            // Uploads answer in a Result element, while downloads use AResult.
            Assert.Equal("true", (string)uploaded.Descendants(Mes + "Result").Single());

            JObject result = Ferry("ImportDataPackage", "{\"DataPackageName\":\"package13010.zip\",\"RequestUser\":\"U13010\"}");

            Assert.True((bool)result["STATUS"], (string)result["ERROR_MSG"]);
            // M13010 is listed twice in the package but must end up as a single row.
            Assert.Equal(new object[] { "M13010", "物料13010", "A" }, MesServer.Query("SELECT DEF_ID, DEF_NAME, IS_CURRENT FROM MM_DEFINITION WHERE DEF_ID = @p0", "M13010").Single());
            // Joins the item to its own material, its parent and the BOM's material, so one row
            // shows the whole structure.
            var items = MesServer.Query("SELECT d.DEF_ID, i.QUANTITY, p.DEF_ID FROM MM_BOM b JOIN MM_BOM_ITEM i ON i.BOM_NO = b.BOM_NO JOIN MM_DEFINITION d ON d.DEF_NO = i.DEF_NO " +
                "JOIN MM_DEFINITION p ON p.DEF_NO = i.PARENT_NO JOIN MM_DEFINITION m ON m.DEF_NO = b.DEF_NO WHERE b.BOM_ID = @p0 AND m.DEF_ID = @p1", "BOM13010", "M13010");
            // One item: M13011, quantity 3, parent M13010.
            Assert.Equal(new object[] { "M13011", 3m, "M13010" }, items.Single());
            // The plan set keeps status N, and its plan points at M13010 with quantity 5.
            Assert.Equal(new object[] { "N", "M13010", 5m }, MesServer.Query("SELECT s.STATUS, d.DEF_ID, p.QUANTITY FROM SP_PROD_PLAN_SET s JOIN SP_PRODUCE_PLAN p ON p.PSET_NO = s.PSET_NO " +
                "JOIN MM_DEFINITION d ON d.DEF_NO = p.DEF_NO WHERE s.PSET_ID = @p0 AND p.PLAN_ID = @p1", "PS13010", "P13010").Single());
            // The route zip nested in the package yields one segment, OP13010A, under R13010.
            Assert.Equal("OP13010A", (string)MesServer.Query("SELECT s.PS_ID FROM PDM_PRODUCT_SEGMENT s JOIN PDM_PRODUCTION_ROUTE r ON r.PPR_NO = s.PPR_NO WHERE r.PPR_ID = @p0", "R13010").Single()[0]);
            Assert.Equal(new object[] { "DI", "S", "package13010.zip" },
                MesServer.Query("SELECT OPER_TYPE, STATUS, FILE_NAME FROM USER_DATA_FERRY_LOG WHERE REQUEST_USER = @p0", "U13010").Single());
        }

        [Fact]
        public void ImportDataPackageWithAnUnknownBomMaterialSavesNoBomAndAnswersTheMaterial()
        {
            // Z13029 is not among the package's materials, which are M13020 and M13021.
            Transfer("UploadStreamObject", "package13020.zip", "DATAPCK", Package("13020", "Z13029"));

            JObject result = Ferry("ImportDataPackage", "{\"DataPackageName\":\"package13020.zip\",\"RequestUser\":\"U13020\"}");

            // The failure names the unknown material. Neither the BOM nor the plan set is saved,
            // although the plans refer only to M13020, and the log row ends with status E.
            Assert.False((bool)result["STATUS"]);
            Assert.Contains("Z13029", (string)result["ERROR_MSG"]);
            Assert.Empty(MesServer.Query("SELECT 1 FROM MM_BOM WHERE BOM_ID = @p0", "BOM13020"));
            Assert.Empty(MesServer.Query("SELECT 1 FROM SP_PROD_PLAN_SET WHERE PSET_ID = @p0", "PS13020"));
            Assert.Equal("E", (string)MesServer.Query("SELECT STATUS FROM USER_DATA_FERRY_LOG WHERE REQUEST_USER = @p0", "U13020").Single()[0]);
        }

        [Fact]
        public void AWrongFileTypeOrAMissingFileAnswersFalseWithTheMessage()
        {
            // Three mismatches: a .sql file requested as a package, a backup that was never made,
            // and an upload sent with the backup type.
            XElement download = Transfer("DownloadStreamObject", "backup13030.sql", "DATAPCK", null);
            XElement missing = Transfer("DownloadStreamObject", "missing13030.sql", "DBBACK", null);
            XElement upload = Transfer("UploadStreamObject", "package13030.zip", "DBBACK", Encoding.UTF8.GetBytes("x"));

            Assert.Equal("false", (string)download.Descendants(Mes + "AResult").Single());
            // The messages name the checked field of the request, or give a fixed text for the
            // missing file.
            Assert.Contains("fileInfo.FileType", (string)download.Descendants(Mes + "ErrorMessage").Single());
            Assert.Equal("false", (string)missing.Descendants(Mes + "AResult").Single());
            Assert.Contains("服务端下载目标文件缺失", (string)missing.Descendants(Mes + "ErrorMessage").Single());
            Assert.Equal("false", (string)upload.Descendants(Mes + "Result").Single());
            Assert.Contains("streamInfo.FileType", (string)upload.Descendants(Mes + "ErrorMessage").Single());
        }

        private static JObject Ferry(string method, string requestObj)
        {
            // The request object is escaped so its quotes and braces survive the query string.
            return JObject.Parse(MesServer.Get("Services/DataFerryService.asmx/" + method + "?requestObj=" + Uri.EscapeDataString(requestObj)));
        }

        /// <summary>Calls StreamTransferService by SOAP: file name and type in the headers, the stream (if any) in the body.</summary>
        private static XElement Transfer(string operation, string fileName, string fileType, byte[] stream, int port = 0)
        {
            // Only UploadStreamObject uses the upload wrapper; every other operation is sent as a
            // download request.
            string wrapper = operation == "UploadStreamObject" ? "StreamUploadRequest" : "StreamDownloadRequest";
            // With no stream, the body wrapper stays empty, since a null child adds nothing to an
            // XElement.
            var envelope = new XElement(Soap + "Envelope",
                new XElement(Soap + "Header", new XElement(Mes + "FileName", fileName), new XElement(Mes + "FileType", fileType)),
                new XElement(Soap + "Body", new XElement(Mes + wrapper, stream == null ? null : new XElement(Mes + "Stream", Convert.ToBase64String(stream)))));
            // Port 0 means the main server at MesServer.BaseUrl; any other port addresses a server
            // on the local host.
            var request = new HttpRequestMessage(HttpMethod.Post, port == 0 ? new Uri(MesServer.BaseUrl + "Services/StreamTransferService.svc")
                : new Uri("http://127.0.0.1:" + port + "/Services/StreamTransferService.svc"))
            {
                Content = new StringContent(envelope.ToString(), Encoding.UTF8, "text/xml")
            };
            // The quoted SOAPAction header selects the operation, while the body wrapper only
            // tells upload from download.
            request.Headers.Add("SOAPAction", "\"http://www.vendor.example/MES/IStreamTransferService/" + operation + "\"");
            HttpResponseMessage response = MesServer.Send(request);
            // The answer is parsed as XML whatever its status, so failures are read from the
            // envelope.
            return XElement.Parse(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// A data package: materials M{n} (listed twice) and the BOM item's material, BOM BOM{n} of M{n} with one
        /// item (parent M{n}), plan set PS{n} with plan P{n} of M{n}, and a route package with route R{n}.
        /// </summary>
        private static byte[] Package(string n, string itemMaterial)
        {
            // The same material object appears twice in the list, followed by M{n+1} with only an
            // id and version, e.g. M13011 for n 13010.
            string material = "{\"DEF_ID\":\"M" + n + "\",\"DEF_NAME\":\"物料" + n + "\",\"VERSION\":\"A\",\"IS_CURRENT\":\"A\"}";
            string materials = "[" + material + "," + material + ",{\"DEF_ID\":\"M" + (int.Parse(n) + 1) + "\",\"VERSION\":\"A\"}]";
            // DEF_NO 1 and 2 are numbers inside the package; the id named in each DEF_NONavigation
            // ties the BOM and its item to materials, as the unknown-material test shows.
            string boms = "[{\"BOM_ID\":\"BOM" + n + "\",\"VERSION\":\"1\",\"DEF_NO\":1,\"PRIORITY\":1,\"DEF_NONavigation\":{\"DEF_ID\":\"M" + n + "\"}," +
                "\"MM_BOM_ITEM\":[{\"DEF_NO\":2,\"PARENT_NO\":1,\"QUANTITY\":3,\"DEF_NONavigation\":{\"DEF_ID\":\"" + itemMaterial + "\"}}]}]";
            // One plan set with one plan of M{n}, quantity 5, both with status N.
            string plans = "[{\"PSET_ID\":\"PS" + n + "\",\"STATUS\":\"N\",\"SP_PRODUCE_PLAN\":[{\"PLAN_ID\":\"P" + n + "\",\"QUANTITY\":5," +
                "\"DUE_DATE\":\"2026-12-31T00:00:00\",\"PRIORITY\":1,\"STATUS\":\"N\",\"DEF_NONavigation\":{\"DEF_ID\":\"M" + n + "\"}}]}]";
            // XML route with one part and a route R{n}. The route holds operation OP{n}A at index
            // 10 and is tied to the part, and the operation list is repeated at the root.
            string route = "<root><partlist><part><name>物料" + n + "</name><number>M" + n + "</number><version>A</version><productcategory>B</productcategory></part></partlist>" +
                "<processroutelist><processroute><name>壳体工艺</name><number>R" + n + "</number><version>1</version><operationlist>" +
                "<operation><name>车削</name><number>OP" + n + "A</number><version>1</version><index>10</index></operation></operationlist>" +
                "<relatedpart><relatedpartnumber>M" + n + "</relatedpartnumber><relatedpartversion>A</relatedpartversion></relatedpart></processroute></processroutelist>" +
                "<operationlist><operation><number>OP" + n + "A</number><version>1</version></operation></operationlist></root>";
            // Each entity set is a JSON file named after its table; routes go in as an inner zip
            // of XML files.
            return Zip(("MM_DEFINITION.json", Encoding.UTF8.GetBytes(materials)), ("MM_BOM.json", Encoding.UTF8.GetBytes(boms)),
                ("SP_PROD_PLAN_SET.json", Encoding.UTF8.GetBytes(plans)),
                ("PDM_PRODUCTION_ROUTE.zip", Zip(("route" + n + ".xml", Encoding.UTF8.GetBytes(route)))));
        }

        private static byte[] Zip(params (string Name, byte[] Data)[] entries)
        {
            using (var memory = new MemoryStream())
            {
                // The archive must be disposed before ToArray so its central directory is written;
                // reading the stream earlier gives an incomplete zip.
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create))
                    foreach (var entry in entries)
                        using (Stream s = zip.CreateEntry(entry.Name).Open())
                            s.Write(entry.Data, 0, entry.Data.Length);
                return memory.ToArray();
            }
        }
    }
}
