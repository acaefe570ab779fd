/*
 * Tests the data platform web service, whose functions take a JSON time window and answer XML with
 * Status, Message and BizData, the last being a JSON array of records. Each test seeds rows,
 * mostly through AddOrder, placing some inside and some outside its window, then checks which
 * records come back and how their nested fields are filled. Each call checked by LogStatus must
 * leave exactly one row in USER_IF_COM_SYS_LOG, keyed by system id, business type and the exact
 * request text. The tests therefore use different windows. The inspection test also waits for an
 * outgoing file transfer message and opens the zip it refers to.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class DataPlatformWebServiceTests
    {
        [Fact]
        public void GetProductionOrdersAnswersTheOpenOrdersOfTheWindowAndLogsTheCall()
        {
            // 3003 starts after the window and 3004 has status O, so only 3001 and 3002 are
            // expected back.
            AddOrder(3001, "2003-01-05");
            AddOrder(3002, "2003-01-20");
            AddOrder(3003, "2003-02-10");
            AddOrder(3004, "2003-01-10", "O");

            string request = Window("2003-01-01", "2003-02-01");
            XElement result = Call("GetProductionOrders", request);

            Assert.Equal("Y", (string)result.Element("Status"));
            // BizData is JSON text carried inside the XML answer.
            JArray orders = JArray.Parse((string)result.Element("BizData"));
            Assert.Equal(new[] { "PO3001", "PO3002" }, orders.Select(p => (string)p["PO_ID"]).OrderBy(p => p));
            JToken order = orders.First(p => (string)p["PO_ID"] == "PO3001");
            // The order carries its route id, its segments' PS codes and its lots, all built by
            // AddOrder from the same number.
            Assert.Equal("R3001", (string)order["PPR_ID"]);
            Assert.Equal("PS3001", (string)order["ProductionSegments"][0]["PS_CODE"]);
            Assert.Equal("L3001", (string)order["MaterialLots"][0]["LOT_ID"]);
            // The logged status for these successful calls is F; the refused call in the window
            // test logs E.
            Assert.Equal("F", LogStatus("PO", request));
        }

        [Fact]
        public void GetMaterialStructuresAnswersTheAssembliesOfTheWindow()
        {
            AddOrder(3011, "2003-03-02");
            AddOrder(3012, "2003-03-02");
            // Three structure rows: lot 3011 under 3012 with quantity 2, the reverse with quantity
            // 1, and a third that falls after the window.
            MesServer.Execute("INSERT INTO MM_LOT_STRUCTURE_ELEMENT (STRE_NO, LOT_NO, PARENT_LOT_NO, PRED_QTY, STRE_TIME) VALUES " +
                "(@p0, @p1, @p2, @p3, @p4), (@p5, @p6, @p7, @p8, @p9), (@p10, @p11, @p12, @p13, @p14)",
                3011, 3011, 3012, 2, new DateTime(2003, 3, 5, 10, 0, 0), 3012, 3012, 3011, 1, new DateTime(2003, 3, 25, 10, 0, 0), 3013, 3011, 3012, 3, new DateTime(2003, 4, 5, 10, 0, 0));

            string request = Window("2003-03-01", "2003-04-01");
            JArray items = Records(Call("GetMaterialStructures", request));

            Assert.Equal(2, items.Count);
            JToken item = items.First(p => (string)p["LOT_ID"] == "L3011");
            Assert.Equal("L3012", (string)item["PARENT_ID"]);
            Assert.Equal(2m, (decimal)item["QUANTITY"]);
            // TASK_ID T3011 comes from EXT_VALUE02 of the lot's order, set by AddOrder.
            Assert.Equal("T3011", (string)item["TASK_ID"]);
            Assert.Equal("F", LogStatus("STRU", request));
        }

        [Fact]
        public void GetSegmentResultsAnswersTheResultsOfTheWindowWithTheirParameters()
        {
            AddOrder(3021, "2003-05-02");
            MesServer.Execute("INSERT INTO PM_EQUIPMENT (EQP_NO, EQP_ID, EQP_NAME) VALUES (@p0, @p1, @p2)", 3021, "E3021", "车床");
            MesServer.Execute("INSERT INTO MD_PARAMETER (PAR_NO, PAR_ID, PAR_NAME) VALUES (@p0, @p1, @p2)", 3021, "P3021", "转速");
            // Three results on lot 3021: only the first has equipment, and the third starts after
            // the window.
            MesServer.Execute("INSERT INTO PP_SEGMENT_RESULT (SR_NO, LOT_NO, POS_NO, EQP_NO, ACT_START, ACT_END, USER_ID) VALUES " +
                "(@p0, @p1, @p2, @p3, @p4, NULL, @p5), (@p6, @p7, @p8, NULL, @p9, NULL, @p10), " +
                "(@p11, @p12, @p13, NULL, @p14, NULL, @p15)",
                3021, 3021, 3021, 3021, new DateTime(2003, 5, 5, 8, 0, 0), "u3021",
                3022, 3021, 3021, new DateTime(2003, 5, 20, 8, 0, 0), "u3022",
                3023, 3021, 3021, new DateTime(2003, 6, 5, 8, 0, 0), "u3023");
            // The property's PAR_ID links to MD_PARAMETER, which supplies the parameter name.
            MesServer.Execute("INSERT INTO PP_SR_PROPERTY (PRP_NO, SR_NO, PAR_ID, REC_VALUE) VALUES (@p0, @p1, @p2, @p3)", 3021, 3021, "P3021", "1200");

            string request = Window("2003-05-01", "2003-06-01");
            JArray results = Records(Call("GetSegmentResults", request));

            // OP_USER comes from USER_ID; the result without equipment is still returned.
            Assert.Equal(new[] { "u3021", "u3022" }, results.Select(p => (string)p["OP_USER"]).OrderBy(p => p));
            JToken result = results.First(p => (string)p["OP_USER"] == "u3021");
            Assert.Equal("E3021", (string)result["EQP_ID"]);
            // PAR_NAME comes from the parameter table and ACTUAL_VALUE from REC_VALUE.
            Assert.Equal("转速", (string)result["ProduceProperties"][0]["PAR_NAME"]);
            Assert.Equal("1200", (string)result["ProduceProperties"][0]["ACTUAL_VALUE"]);
            Assert.Equal("F", LogStatus("SR", request));
        }

        [Fact]
        public void GetProductionReportsAnswersTheReportsOfTheWindow()
        {
            AddOrder(3031, "2003-07-02");
            // the lot is not linked to the order; the report is
            MesServer.Execute("UPDATE MM_LOT SET PO_NO = NULL WHERE LOT_NO = @p0", 3031);
            // Three reports, the third after the window; report 3031 has 4 produced and 3 good.
            MesServer.Execute("INSERT INTO PP_PRODUCTION_REPORT (PR_NO, DEF_NO, LOT_NO, PO_NO, POS_NO, PRE_TIME, PRA_TIME, PRD_QTY, QLY_QTY, PR_USER) VALUES " +
                "(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9), " +
                "(@p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19), " +
                "(@p20, @p21, @p22, @p23, @p24, @p25, @p26, @p27, @p28, @p29)",
                3031, 3031, 3031, 3031, 3031, new DateTime(2003, 7, 5, 8, 0, 0), new DateTime(2003, 7, 5, 8, 0, 0), 4, 3, "u1",
                3032, 3031, 3031, 3031, 3031, new DateTime(2003, 7, 25, 8, 0, 0), new DateTime(2003, 7, 25, 8, 0, 0), 1, 1, "u2",
                3033, 3031, 3031, 3031, 3031, new DateTime(2003, 8, 5, 8, 0, 0), new DateTime(2003, 8, 5, 8, 0, 0), 1, 1, "u3");

            string request = Window("2003-07-01", "2003-08-01");
            JArray reports = Records(Call("GetProductionReports", request));

            // PR_NO is answered as a string.
            Assert.Equal(new[] { "3031", "3032" }, reports.Select(p => (string)p["PR_NO"]).OrderBy(p => p));
            JToken report = reports.First(p => (string)p["PR_NO"] == "3031");
            // PO_ID can only come through the report's PO_NO, since the lot's link was cleared
            // above; PS_CODE comes through POS_NO.
            Assert.Equal("PO3031", (string)report["PO_ID"]);
            Assert.Equal("PS3031", (string)report["PS_CODE"]);
            Assert.Equal(3m, (decimal)report["QLY_QTY"]);
            Assert.Equal("F", LogStatus("PR", request));
        }

        [Fact]
        public void GetInspectOrdersAnswersTheOrdersOfTheWindowAndSendsTheirFilesZipped()
        {
            AddOrder(3041, "2003-09-02");
            // Three inspection orders: INSP3042 has no INSP_QTY, and the third starts after the
            // window.
            MesServer.Execute("INSERT INTO QC_INSP_ORDER (INSP_ORDER_NO, INSP_ORDER_ID, DEF_NO, LOT_NO, PO_NO, POS_NO, INSP_QTY, START_TIME, RESULT) VALUES " +
                "(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8), (@p9, @p10, @p11, @p12, @p13, @p14, NULL, @p15, @p16), " +
                "(@p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24, @p25)",
                3041, "INSP3041", 3041, 3041, 3041, 3041, 2, new DateTime(2003, 9, 5, 8, 0, 0), "OK",
                3042, "INSP3042", 3041, 3041, 3041, 3041, new DateTime(2003, 9, 20, 8, 0, 0), "NG",
                3043, "INSP3043", 3041, 3041, 3041, 3041, 1, new DateTime(2003, 10, 5, 8, 0, 0), "OK");
            // The sample, test result and property chain gives order 3041 one inspect property
            // with its test name and recorded value.
            MesServer.Execute("INSERT INTO MM_SAMPLE (SMP_NO, INSP_ORDER_NO) VALUES (@p0, @p1)", 3041, 3041);
            MesServer.Execute("INSERT INTO MM_SMP_TST_RESULT (TR_NO, SMP_NO, TEST_ID, TEST_NAME) VALUES (@p0, @p1, @p2, @p3)", 3041, 3041, "T3041", "尺寸检验");
            MesServer.Execute("INSERT INTO MM_SMP_TR_PROPERTY (PRP_NO, TR_NO, PAR_ID, PAR_NAME, REC_VALUE) VALUES (@p0, @p1, @p2, @p3, @p4)", 3041, 3041, "D3041", "外径", "20.1");
            // Two file rows, only the first of which is written to disk below.
            MesServer.Execute("INSERT INTO QC_INSP_ORDER_FILE (FILE_NO, INSP_ORDER_NO, PATH) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5)",
                3041, 3041, "insp3041/report.txt", 3042, 3041, "insp3041/missing.txt");
            // The attachment goes under src/Desktop/Files/QC_INSP_ORDER_FILE, where the server is
            // expected to find the first row's PATH.
            string attachments = Path.Combine(MesServer.Root, "src", "Desktop", "Files", "QC_INSP_ORDER_FILE", "insp3041");
            Directory.CreateDirectory(attachments);
            File.WriteAllText(Path.Combine(attachments, "report.txt"), "检验报告3041");
            string zip = Path.Combine(MesServer.Root, @"D:\MESProject\INTF_DPM\InspectTibco", "INSP3041.zip");
            // Removes any zip left by an earlier run, so the archive opened at the end must be
            // freshly written; File.Delete does not throw when the file is absent.
            File.Delete(zip);

            string request = Window("2003-09-01", "2003-10-01");
            JArray orders = Records(Call("GetInspectOrders", request));

            Assert.Equal(new[] { "INSP3041", "INSP3042" }, orders.Select(p => (string)p["INSP_ORDER_ID"]).OrderBy(p => p));
            JToken order = orders.First(p => (string)p["INSP_ORDER_ID"] == "INSP3041");
            Assert.Equal("尺寸检验", (string)order["InspectProperties"][0]["TEST_NAME"]);
            Assert.Equal("20.1", (string)order["InspectProperties"][0]["ACTUAL_VALUE"]);
            // With INSP_QTY null, the answer carries QUANTITY 1.
            Assert.Equal("1", (string)orders.First(p => (string)p["INSP_ORDER_ID"] == "INSP3042")["QUANTITY"]);
            Assert.Equal("F", LogStatus("INSP", request));

            // Namespace of the outgoing file transfer request message.
            XNamespace ns = "http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd";
            XElement message = null;
            // Polls up to 60 times at 500 ms, about 30 seconds, since the message may be sent
            // after the call has answered; the loop stops at the first match.
            for (int i = 0; i < 60 && message == null; i++, Thread.Sleep(500))
                message = MesServer.TibcoMessages("fileTransferOperation").LastOrDefault(p => (string)p.Element(ns + "sourceFileName") == "INSP3041.zip");
            Assert.NotNull(message);
            // The message must target system INDATAX and name DPMFileTransCallBack as the
            // operation for transfer feedback.
            Assert.Equal("INDATAX", (string)message.Element(ns + "toSys"));
            Assert.Equal("DPMFileTransCallBack", (string)message.Element(ns + "fileTransferFeedbackOp"));
            // The missing attachment is skipped, leaving report.txt as the only entry.
            using (ZipArchive archive = ZipFile.OpenRead(zip))
                Assert.Equal(new[] { "report.txt" }, archive.Entries.Select(p => p.FullName));
        }

        [Fact]
        public void AWindowEndingBeforeItStartsOrLongerThanAHundredDaysAnswersStatusN()
        {
            // An end before the start is refused with N and a fixed message, and the call is
            // logged with status E.
            string backwards = Window("2003-11-20", "2003-11-01");
            XElement result = Call("GetProductionOrders", backwards);
            Assert.Equal("N", (string)result.Element("Status"));
            Assert.Contains("查询时间范围无效", (string)result.Element("Message"));
            Assert.Equal("E", LogStatus("PO", backwards));

            // This window spans 101 days and is refused with a message naming the 100-day limit;
            // ending one day earlier gives 100 days, which is accepted.
            result = Call("GetInspectOrders", Window("2003-01-01", "2003-04-12"));
            Assert.Equal("N", (string)result.Element("Status"));
            Assert.Contains("100", (string)result.Element("Message"));
            Assert.Equal("Y", (string)Call("GetInspectOrders", Window("2003-01-01", "2003-04-11"))
                .Element("Status"));
        }

        [Fact]
        public void DPMFileTransCallBackAnswersTheCallBackResult()
        {
            // The callback takes its fields from the query string, empty ones included, and
            // answers a Result element with Status Y.
            XElement result = XElement.Parse(MesServer.Get("Services/DataPlatformWebService.asmx/DPMFileTransCallBack?ReqId=3051&FileName=INSP3051.zip&Status=Y&Message=&ErrorCode=&OverToUnits=&ActivityName="));
            Assert.Equal("Result", result.Name.LocalName);
            Assert.Equal("Y", (string)result.Element("Status"));
        }

        private static void AddOrder(int no, string startDate, string status = "N")
        {
            // Every row is keyed by the same number no, with ids formed by prefixing it: M, R, PO,
            // PS and L.
            MesServer.Execute("INSERT INTO MM_DEFINITION (DEF_NO, DEF_ID, DEF_NAME, PDW_ID, EXT_VALUE01) VALUES (@p0, @p1, @p2, @p3, @p4)", no, "M" + no, "壳体", "PDW", "P");
            MesServer.Execute("INSERT INTO PDM_PRODUCTION_ROUTE (PPR_NO, PPR_ID, PPR_NAME, VERSION) VALUES (@p0, @p1, @p2, @p3)", no, "R" + no, "工艺", "A");
            // @p0 serves as PO_NO, DEF_NO and PPR_NO, and @p4 as both START_TIME and DUE_DATE,
            // which is the start date plus 8 hours; EXT_VALUE02 gets T{no} and EXT_VALUE03 B{no}.
            MesServer.Execute("INSERT INTO PO_PRODUCTION_ORDER (PO_NO, PO_ID, DEF_NO, PPR_NO, QUANTITY, UOM_ID, START_TIME, DUE_DATE, STATUS, EXT_VALUE02, EXT_VALUE03) " +
                "VALUES (@p0, @p1, @p0, @p0, @p2, @p3, @p4, @p4, @p5, @p6, @p7)", no, "PO" + no, 5, "PCS", DateTime.Parse(startDate).AddHours(8), status, "T" + no, "B" + no);
            MesServer.Execute("INSERT INTO PO_SEGMENT (POS_NO, PO_NO, POS_ID, POS_NAME, PS_CODE) VALUES (@p0, @p0, @p1, @p2, @p3)", no, "0010", "车削", "PS" + no);
            // The lot belongs to the material and the order with the same number.
            MesServer.Execute("INSERT INTO MM_LOT (LOT_NO, LOT_ID, LOT_NAME, DEF_NO, PO_NO, QUANTITY, UOM_ID) VALUES (@p0, @p1, @p1, @p0, @p0, @p2, @p3)", no, "L" + no, 5, "PCS");
        }

        private static string Window(string start, string end)
        {
            // Dates go in as plain text, so this exact string is what LogStatus matches against
            // the logged request.
            return "{\"START_TIME\":\"" + start + "\",\"END_TIME\":\"" + end + "\"}";
        }

        private static XElement Call(string method, string request)
        {
            // requestObj is escaped into the query string, and the answer is parsed as XML.
            return XElement.Parse(MesServer.Get("Services/DataPlatformWebService.asmx/" + method + "?requestObj=" + Uri.EscapeDataString(request)));
        }

        private static JArray Records(XElement result)
        {
            // Records are read only after the answer's status is checked to be Y.
            Assert.Equal("Y", (string)result.Element("Status"));
            return JArray.Parse((string)result.Element("BizData"));
        }

        private static string LogStatus(string bizType, string request)
        {
            // Single demands exactly one log row for this system, type and request text; a second
            // matching row makes it throw.
            return (string)MesServer.Query("SELECT STATUS FROM USER_IF_COM_SYS_LOG WHERE SYS_ID = @p0 AND BIZ_TYPE = @p1 AND REQUEST_JSON = @p2", "INDATAX", bizType, request).Single()[0];
        }
    }
}
