/*
 * Drives the PDM web service of a running MES server over HTTP and checks its effects directly in
 * the database through MesServer. Most tests write a generated export to a temp folder with
 * WriteFile and Export, pass its path to ProcessBOMFile, and read the Status and Message of the
 * XML answer. They then query the tables the import fills: material definitions, BOMs, routes,
 * segments with their parameters, operations and materials. The remaining tests call
 * ReleaseBOMNotify, Test and FileTransferCallBack and check the queued notice, the sequence and
 * the outgoing messages. Each of these tests keeps to its own numbers (8000, 8010, 8020, ...), so
 * their rows do not collide.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class PDMWebServiceTests
    {
        [Fact]
        public void ProcessBOMFileImportsPartsBomAndRouteWithItsOperationsInIndexOrder()
        {
            // Builds three checking elements for step ST8000: for example, t = "7" gives a
            // checking element with position J7 and type 7.
            string checks = string.Concat(new[] { "6", "7", "8" }.Select(t => "<checking><position>J" + t + "</position><type>" + t + "</type></checking>"));
            // Only operation OP8000A carries an hourquota element in the export, so the Replace
            // puts the step list and its checks into that operation alone.
            XElement result = ProcessBOMFile(WriteFile("route8000.xml", Export("8000", "1200")
                .Replace("<hourquota>1.5</hourquota>", "<hourquota>1.5</hourquota><steplist><step><number>ST8000</number><checkinglist>" + checks + "</checkinglist></step></steplist>")));

            Assert.Equal("Y", (string)result.Element("Status"));
            // The assembly B8000 has a productionfactory element and is expected to get type F and
            // a PDW_ID. The child C8000 has no such element and gets type S and an empty PDW_ID,
            // with the unit from its BOM child line.
            var parts = MesServer.Query("SELECT DEF_ID, DEF_TYPE, UOM_ID, PDW_ID FROM MM_DEFINITION WHERE DEF_ID IN (@p0, @p1) ORDER BY DEF_ID", "B8000", "C8000");
            Assert.Equal(new object[] { "B8000", "F", "个", "02200200" }, parts[0]);
            Assert.Equal(new object[] { "C8000", "S", "件", "" }, parts[1]);
            // Joins the BOM to its parent definition as well as the item to its child definition,
            // so it finds the one line of BOM B8000 whose parent is also B8000. The quantity 4
            // comes from the child element of the memberlink.
            var item = MesServer.Query("SELECT d.DEF_ID, i.QUANTITY, i.IS_NECESSARY, i.PRD_TYPE FROM MM_BOM b JOIN MM_BOM_ITEM i ON i.BOM_NO = b.BOM_NO " +
                "JOIN MM_DEFINITION d ON d.DEF_NO = i.DEF_NO JOIN MM_DEFINITION p ON p.DEF_NO = b.DEF_NO WHERE b.BOM_ID = @p0 AND p.DEF_ID = @p0", "B8000").Single();
            Assert.Equal(new object[] { "C8000", 4m, "N", "B" }, item);
            // Ordering by PS_POS checks the index order: the file lists OP8000B (index 20) before
            // OP8000A (index 10), yet A must come first.
            var segments = MesServer.Query("SELECT s.PS_ID, s.PS_POS, s.STD_HOUR, s.IS_KEY_SEG, s.WORK_CENTER FROM PDM_PRODUCT_SEGMENT s " +
                "JOIN PDM_PRODUCTION_ROUTE r ON r.PPR_NO = s.PPR_NO WHERE r.PPR_ID = @p0 ORDER BY s.PS_POS", "R8000");
            Assert.Equal(new[] { "OP8000A", "OP8000B" }, segments.Select(p => (string)p[0]));
            // STD_HOUR comes from the hourquota of OP8000A and IS_KEY_SEG from its keypro element.
            // OP8000B has a productdepartment and is expected to get the same code as the
            // assembly's productionfactory.
            Assert.Equal(1.5m, segments[0][2]);
            Assert.Equal("Y", segments[0][3]);
            Assert.Equal("02200200", segments[1][4]);
            // The single process parameter of OP8000A is typed GY, named after the gyparameter and
            // set to its target, which is the speed passed to Export.
            Assert.Equal(new object[] { "GY", "转速", "1200" }, MesServer.Query("SELECT p.PAR_TYPE, p.PAR_ID, p.STD_VALUE FROM PDM_PS_PARAMETER p " +
                "JOIN PDM_PRODUCT_SEGMENT s ON s.PS_NO = p.PS_NO WHERE s.PS_ID = @p0", "OP8000A").Single());
            // check types 6, 7 and 8: single bound closed on the left, open on the right, closed on the right
            Assert.Equal(new[] { "J6 [)", "J7 ()", "J8 (]" }, MesServer.Query("SELECT p.PAR_ID, p.RANGE_TYPE FROM PDM_PS_OP_PARAMETER p JOIN PDM_PS_OPERATION o ON o.PS_OP_NO = p.PS_OP_NO " +
                "WHERE o.PS_OP_ID = @p0 ORDER BY p.PAR_POS", "ST8000").Select(r => r[0] + " " + r[1]));
            // The processmaterial of OP8000B becomes a segment material that points at definition
            // C8000, with its quota of 4.
            Assert.Equal(new object[] { "C8000", 4m }, MesServer.Query("SELECT d.DEF_ID, m.QUANTITY FROM PDM_PS_MATERIAL m JOIN MM_DEFINITION d ON d.DEF_NO = m.MAT_DEF_NO " +
                "JOIN PDM_PRODUCT_SEGMENT s ON s.PS_NO = m.PS_NO WHERE s.PS_ID = @p0", "OP8000B").Single());
            // The relatedpart of the route links R8000 to assembly B8000 through PDM_PPR_DEF.
            Assert.Equal("B8000", (string)MesServer.Query("SELECT d.DEF_ID FROM PDM_PPR_DEF x JOIN MM_DEFINITION d ON d.DEF_NO = x.DEF_NO " +
                "JOIN PDM_PRODUCTION_ROUTE r ON r.PPR_NO = x.PPR_NO WHERE r.PPR_ID = @p0", "R8000").Single()[0]);
        }

        [Fact]
        public void ProcessBOMFileAgainReplacesTheRouteOperationsAndBomItemsWithTheRowsUnderThem()
        {
            // First import at speed 1200. The rows inserted next hang under its segment and BOM
            // item, so the second import must remove them.
            ProcessBOMFile(WriteFile("route8010.xml", Export("8010", "1200")));
            // Adds segment test 8011 under OP8010A, plus a parameter under that test. The SELECT
            // form takes PS_NO from the imported segment, because the test knows the segment only
            // by its ID.
            MesServer.Execute("INSERT INTO PDM_PS_TST (PS_TST_NO, PS_NO, TEST_POS) SELECT @p0, PS_NO, @p2 FROM PDM_PRODUCT_SEGMENT WHERE PS_ID = @p1", 8011, "OP8010A", 1);
            MesServer.Execute("INSERT INTO PDM_PS_TST_PARAMETER (PAR_NO, PS_TST_NO, PAR_POS) VALUES (@p0, @p0, @p1)", 8011, 1);
            string bomLine = "SELECT i.BOMI_NO FROM MM_BOM_ITEM i JOIN MM_BOM b ON b.BOM_NO = i.BOM_NO WHERE b.BOM_ID = @p1";
            // bomLine yields the BOMI_NO of each item of BOM B8010, which has one item. Each
            // INSERT therefore adds one substitute (8012) and one property (8013), with @p1 bound
            // to "B8010".
            MesServer.Execute("INSERT INTO MM_BOMI_SUBSTITUDE (BOMS_NO, BOMI_NO, PRIORITY) SELECT @p0, BOMI_NO, @p2 FROM (" + bomLine + ") l", 8012, "B8010", 1);
            MesServer.Execute("INSERT INTO MM_BOMI_PROPERTY (PRP_NO, BOMI_NO, PAR_POS) SELECT @p0, BOMI_NO, @p2 FROM (" + bomLine + ") l", 8013, "B8010", 1);
            // The same file name and numbers with speed 1500 re-import the same route and BOM.
            XElement result = ProcessBOMFile(WriteFile("route8010.xml", Export("8010", "1500")));

            Assert.Equal("Y", (string)result.Element("Status"));
            // The union of the three keyed lookups must be empty: the test row, the substitute and
            // the property all went when the segment and the item were replaced.
            Assert.Empty(MesServer.Query("SELECT 1 FROM PDM_PS_TST WHERE PS_TST_NO = @p0 UNION SELECT 1 FROM MM_BOMI_SUBSTITUDE WHERE BOMS_NO = @p1 " +
                "UNION SELECT 1 FROM MM_BOMI_PROPERTY WHERE PRP_NO = @p2", 8011, 8012, 8013));
            // Still one route and two segments rather than four, so the second import replaced the
            // rows instead of adding new ones beside them.
            Assert.Single(MesServer.Query("SELECT 1 FROM PDM_PRODUCTION_ROUTE WHERE PPR_ID = @p0", "R8010"));
            Assert.Equal(2, MesServer.Query("SELECT 1 FROM PDM_PRODUCT_SEGMENT s JOIN PDM_PRODUCTION_ROUTE r ON r.PPR_NO = s.PPR_NO WHERE r.PPR_ID = @p0", "R8010").Count);
            // The parameter now carries the target of the second import.
            Assert.Equal("1500", (string)MesServer.Query("SELECT p.STD_VALUE FROM PDM_PS_PARAMETER p JOIN PDM_PRODUCT_SEGMENT s ON s.PS_NO = p.PS_NO WHERE s.PS_ID = @p0", "OP8010A").Single()[0]);
            Assert.Single(MesServer.Query("SELECT 1 FROM MM_BOM_ITEM i JOIN MM_BOM b ON b.BOM_NO = i.BOM_NO WHERE b.BOM_ID = @p0", "B8010"));
        }

        [Fact]
        public void AFileThatFailsAnswersTheReasonSavesNothingAndMovesToTheFailedFolder()
        {
            // Files whose import fails are expected in this folder.
            string failedFolder = Path.Combine(MesServer.Root, "D:\\MESProject\\INTF_PDM\\RouteCache");
            // Leftovers from an earlier run are deleted first, so the existence checks below can
            // only pass on files moved by this run.
            foreach (string name in new[] { "bad8020.xml", "route8030.xml" })
                if (File.Exists(Path.Combine(failedFolder, name))) File.Delete(Path.Combine(failedFolder, name));
            // The XML breaks off inside an open element, so it cannot be parsed.
            string badPath = WriteFile("bad8020.xml", "<root><partlist><part><number>B8020");
            XElement bad = ProcessBOMFile(badPath);

            Assert.Equal("N", (string)bad.Element("Status"));
            Assert.Contains("bad8020.xml", (string)bad.Element("Message"));
            // The file is gone from its original path and present in the failed folder, so it was
            // moved, not copied.
            Assert.False(File.Exists(badPath));
            Assert.True(File.Exists(Path.Combine(failedFolder, "bad8020.xml")));

            // a BOM child that is neither in the file nor in MES
            XElement unknown = ProcessBOMFile(WriteFile("route8030.xml", Export("8030", "1200").Replace("<childfilenumber>C8030", "<childfilenumber>Z8030")));
            // The parts in this file are valid, but the BOM child Z8030 matches neither a part of
            // the file nor a definition in MES; the answer names it.
            Assert.Equal("N", (string)unknown.Element("Status"));
            Assert.Contains("Z8030", (string)unknown.Element("Message"));
            // B8030 is a valid part of the same file, yet no definition was stored, so a failure
            // drops the import of the whole file.
            Assert.Empty(MesServer.Query("SELECT 1 FROM MM_DEFINITION WHERE DEF_ID = @p0", "B8030"));
            Assert.True(File.Exists(Path.Combine(failedFolder, "route8030.xml")));
        }

        [Fact]
        public void ReleaseBOMNotifyQueuesTheNoticeAndRefusesEmptyData()
        {
            // notifyData is stored as the CONTENT of a new notice row, which is expected
            // unprocessed (N, N) with MSG_TYPE "-".
            XElement result = Call("ReleaseBOMNotify?notifyData=R8040_1.xml");
            // An empty notifyData is expected to answer Status N.
            XElement empty = Call("ReleaseBOMNotify?notifyData=");

            Assert.Equal("Y", (string)result.Element("Status"));
            Assert.Equal(new object[] { "N", "N", "-" }, MesServer.Query("SELECT MSG_STATUS, PROC_YN, MSG_TYPE FROM IF_PDM_NOTIFY_MESSAGE WHERE CONTENT = @p0", "R8040_1.xml").Single());
            Assert.Equal("N", (string)empty.Element("Status"));
        }

        [Fact]
        public void TestDrawsCountValuesOfTheLotSequence()
        {
            // Draws one value v directly, and the service then draws three. For example, v = 100
            // leaves the service 101 to 103, so the next direct draw is 104 = v + 4.
            decimal before = (decimal)MesServer.Query("SELECT CAST(NEXTVAL(LOT_SEQ_NO) AS DECIMAL(18,0))").Single()[0];
            using (var client = new HttpClient())
                client.GetAsync(MesServer.BaseUrl + "Services/PDMWebService.asmx/Test?count=3").Result.EnsureSuccessStatusCode();
            decimal after = (decimal)MesServer.Query("SELECT CAST(NEXTVAL(LOT_SEQ_NO) AS DECIMAL(18,0))").Single()[0];

            Assert.Equal(before + 4, after);
        }

        [Fact]
        public void FileTransferCallBackTellsPdmOnlyWhenTheTransferSucceeded()
        {
            // Status=Y for R8050 and Status=N for R8051; every other parameter is left empty.
            XElement result = Call("FileTransferCallBack?ReqId=8050&FileName=R8050.zip&Status=Y&Message=&ErrorCode=&OverToUnits=&ActivityName=");
            Call("FileTransferCallBack?ReqId=8051&FileName=R8051.zip&Status=N&Message=&ErrorCode=&OverToUnits=&ActivityName=");

            Assert.Equal("Y", (string)result.Element("Status"));
            // Namespace of the elements in the outgoing request messages; the file name travels in
            // bizData.
            XNamespace ns = "http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd";
            XElement message = null;
            // Polls up to 60 times and sleeps 500 ms after each miss (about 30 s), because the
            // message may arrive after the call has answered. LastOrDefault takes the newest match
            // when earlier runs left messages for the same file.
            for (int i = 0; i < 60 && message == null; i++, Thread.Sleep(500))
                message = MesServer.TibcoMessages("bizOperation").LastOrDefault(p => (string)p.Element(ns + "bizData") == "R8050.zip");
            Assert.NotNull(message);
            Assert.Equal("receiveMESNotify", (string)message.Element(ns + "bizOperation"));
            Assert.Equal("PDM", (string)message.Element(ns + "toSys"));
            // Checked only after the message for R8050 was found, so a message for the failed
            // R8051 would by then have had as long to arrive.
            Assert.DoesNotContain(MesServer.TibcoMessages("bizOperation"), p => (string)p.Element(ns + "bizData") == "R8051.zip");
        }

        private static XElement Call(string methodAndQuery)
        {
            // The answer body is parsed as XML, so Call serves only methods that answer with XML.
            return XElement.Parse(MesServer.Get("Services/PDMWebService.asmx/" + methodAndQuery));
        }

        private static XElement ProcessBOMFile(string path)
        {
            // The path is escaped because its separators, any drive colon and any spaces would
            // otherwise break the query string.
            return Call("ProcessBOMFile?filePath=" + Uri.EscapeDataString(path));
        }

        private static string WriteFile(string name, string text)
        {
            // All files go into one fixed subfolder of the temp folder. WriteAllText overwrites a
            // file of the same name, so a test can import route8010.xml again with new content.
            string folder = Path.Combine(Path.GetTempPath(), "pdm-tests");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// A PDM export: assembly B{n} of part C{n}, and route R{n} for B{n} with operation A
        /// (index 10, one parameter) listed after operation B (index 20, one material).
        /// </summary>
        internal static string Export(string n, string speed)
        {
            // The top-level operationlist after the route adds detail to the route's operations,
            // matched by number and version: an hourquota and a GY parameter for A, and a material
            // for B. speed changes only the target of the GY parameter of A.
            return "<root><partlist>" +
                "<part><name>壳体</name><number>B" + n + "</number><version>A</version><productcategory>B</productcategory><productionfactory>二</productionfactory></part>" +
                "<part><name>螺钉</name><number>C" + n + "</number><version>A</version><productcategory>C</productcategory><partdegree>一般件</partdegree></part>" +
                "</partlist><memberlinklist><memberlink><parentfilenumber>B" + n + "</parentfilenumber><parentfileversion>A</parentfileversion>" +
                "<children><child><childfilenumber>C" + n + "</childfilenumber><childfileversion>A</childfileversion><quantity>4</quantity><unit>件</unit></child></children>" +
                "</memberlink></memberlinklist><processroutelist><processroute><name>壳体工艺</name><number>R" + n + "</number><version>1</version><operationlist>" +
                "<operation><name>装配</name><number>OP" + n + "B</number><version>1</version><index>20</index><productdepartment>二</productdepartment></operation>" +
                "<operation><name>车削</name><number>OP" + n + "A</number><version>1</version><index>10</index><keypro>是</keypro></operation>" +
                "</operationlist><relatedpart><relatedpartnumber>B" + n + "</relatedpartnumber><relatedpartversion>A</relatedpartversion></relatedpart>" +
                "</processroute></processroutelist><operationlist>" +
                "<operation><number>OP" + n + "A</number><version>1</version><hourquota>1.5</hourquota>" +
                "<parameterslist><gyparameters><gyparameter><name>转速</name><target>" + speed + "</target></gyparameter></gyparameters></parameterslist></operation>" +
                "<operation><number>OP" + n + "B</number><version>1</version><resourcelist><processmaterials>" +
                "<processmaterial><number>C" + n + "</number><quota>4</quota><unit>件</unit></processmaterial></processmaterials></resourcelist></operation>" +
                "</operationlist></root>";
        }
    }
}
