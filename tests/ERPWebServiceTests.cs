using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class ERPWebServiceTests
    {
        [Fact]
        public void ANewPlanIsStoredLoggedAndRepostedToTheDataPlatform()
        {
            // The exact plan text is kept because later queries use it as the REQUEST_JSON key.
            string plan = Plan("N4001", "I", "车削");
            XElement result = Release(plan);

            Assert.Equal("S", (string)result.Element("RESCODE"));
            // A new plan is stored with STATUS N and the PSPID derived by Plan.
            object[] row = MesServer.Query("SELECT STATUS, VBKZ, LTXA1, PSPID FROM IF_ERP_SIMP_PLAN WHERE AUFPL = @p0", "N4001").Single();
            Assert.Equal(new object[] { "N", "I", "车削", "P4001" }, row);
            // The inbound call is logged with the raw XML and status F.
            Assert.Equal("F", MesServer.Query("SELECT STATUS FROM IF_ERP_SIMP_LOG WHERE TYPE = @p0 AND REQUEST_JSON = @p1", "PLAN", plan).Single()[0]);

            // The repost is not finished when the answer returns, so the loop polls up to 60 times
            // at 500 ms (about 30 s) until both the bus message and the log row appear.
            // platformLog.Count is read only after message is non-null, and by then the first pass
            // has already set it.
            XElement message = null;
            List<object[]> platformLog = null;
            for (int i = 0; i < 60 && (message == null || platformLog.Count == 0); i++, Thread.Sleep(500))
            {
                // Takes the newest bizOperation message whose bizData is exactly this plan's text.
                message = MesServer.TibcoMessages("bizOperation").LastOrDefault(p => Field(p, "bizData") == plan);
                platformLog = MesServer.Query("SELECT DIRECTION, STATUS FROM USER_IF_COM_SYS_LOG WHERE BIZ_TYPE = @p0 AND REQUEST_JSON = @p1", "PLAN", plan);
            }
            Assert.NotNull(message);
            Assert.Equal("PostPlan", Field(message, "bizOperation"));
            Assert.Equal("INDATAX", Field(message, "toSys"));
            // Single also checks that the outbound repost was logged only once.
            Assert.Equal(new object[] { "S", "F" }, platformLog.Single());
        }

        [Fact]
        public void AnUpdateChangesThePlanOnlyWhileItIsNewOrExpanded()
        {
            // An update on a plan in status N rewrites LTXA1 and VBKZ.
            Release(Plan("N4002", "I", "车削"));
            Assert.Equal("S", (string)Release(Plan("N4002", "U", "铣削")).Element("RESCODE"));
            object[] row = MesServer.Query("SELECT LTXA1, VBKZ FROM IF_ERP_SIMP_PLAN WHERE AUFPL = @p0", "N4002").Single();
            Assert.Equal(new object[] { "铣削", "U" }, row);

            // Moving the plan to STATUS A makes the next update answer E and leaves LTXA1
            // unchanged.
            MesServer.Execute("UPDATE IF_ERP_SIMP_PLAN SET STATUS = @p0 WHERE AUFPL = @p1", "A", "N4002");
            XElement result = Release(Plan("N4002", "U", "磨削"));
            Assert.Equal("E", (string)result.Element("RESCODE"));
            Assert.Contains("无法进行更新", (string)result.Element("ERRMSG"));
            Assert.Equal("铣削", MesServer.Query("SELECT LTXA1 FROM IF_ERP_SIMP_PLAN WHERE AUFPL = @p0", "N4002").Single()[0]);
        }

        [Fact]
        public void ACancelClosesThePlanAndMovesItsNewOrdersToO()
        {
            Release(Plan("N4003", "I", "车削"));
            // PLAN_NO is the generated key, read as decimal; AddOrder links orders to it through
            // EXT_QTY01.
            decimal planNo = (decimal)MesServer.Query("SELECT PLAN_NO FROM IF_ERP_SIMP_PLAN WHERE AUFPL = @p0", "N4003").Single()[0];
            AddOrder(4031, planNo, "N");
            AddOrder(4032, planNo, "R");

            Assert.Equal("S", (string)Release(Plan("N4003", "D", "车削")).Element("RESCODE"));

            // A cancel sets STATUS C together with a fixed remark.
            Assert.Equal(new object[] { "C", "根据SAP接口取消" }, MesServer.Query("SELECT STATUS, REMARK FROM IF_ERP_SIMP_PLAN WHERE PLAN_NO = @p0", planNo).Single());
            // Only the order in status N moves to O; the R order is left as it was.
            Assert.Equal(new[] { "O", "R" }, MesServer.Query("SELECT STATUS FROM PO_PRODUCTION_ORDER WHERE PO_NO IN (@p0, @p1) ORDER BY PO_NO", 4031, 4032).Select(p => (string)p[0]));
            // Single: exactly one status record is written, for the moved order, going from N to
            // O.
            object[] record = MesServer.Query("SELECT PO_NO, PRED_STATUS, SUCC_STATUS FROM PO_PO_STATUS_RECORD WHERE PO_NO IN (@p0, @p1)", 4031, 4032).Single();
            Assert.Equal(new object[] { 4031m, "N", "O" }, record);
        }

        [Fact]
        public void APlanMissingARequiredFieldIsRefusedWithRescodeE()
        {
            // Stripping KTEXT trips the required-field check. ERRMSG names the field in brackets,
            // no plan is stored, and the log row gets status E.
            string plan = Plan("N4004", "I", "车削").Replace("<KTEXT>网络</KTEXT>", string.Empty);
            XElement result = Release(plan);

            Assert.Equal("E", (string)result.Element("RESCODE"));
            Assert.Contains("[KTEXT]", (string)result.Element("ERRMSG"));
            Assert.Empty(MesServer.Query("SELECT PLAN_NO FROM IF_ERP_SIMP_PLAN WHERE AUFPL = @p0", "N4004"));
            Assert.Equal("E", MesServer.Query("SELECT STATUS FROM IF_ERP_SIMP_LOG WHERE REQUEST_JSON = @p0", plan).Single()[0]);
        }

        [Fact]
        public void PostProductionReportSendsThePlanAndItsOrdersToSap()
        {
            // The plan is seeded directly with status A and quantity 5; its start and end times
            // become ISDD and IEDD.
            MesServer.Execute("INSERT INTO IF_ERP_SIMP_PLAN (PLAN_NO, AUFPL, APLZL, STATUS, PRD_QTY, START_TIME, END_TIME) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                4050, "N4050", "0010", "A", 5, new DateTime(2026, 3, 15, 12, 0, 0), new DateTime(2026, 3, 20, 12, 0, 0));
            AddOrder(4051, 4050, "F");
            AddOrder(4052, 4050, "F");

            JObject response = PostProductionReport(4050);

            Assert.Equal("Y", (string)response["STATUS"]);
            // The report goes out on bizOperationV1 as operation ZINT_RECEIVE_MES, addressed to
            // SAP.
            XElement message = MesServer.TibcoMessages("bizOperationV1").Last(p => Field(p, "bizOperation") == "ZINT_RECEIVE_MES");
            Assert.Equal("SAP", Field(message, "toSys"));
            XElement item = XElement.Parse(Field(message, "bizData")).Elements("ITEM").Single();
            Assert.Equal("N4050", (string)item.Element("AUFPL"));
            // Times are sent in yyyyMMdd form, without the time of day.
            Assert.Equal("20260315", (string)item.Element("ISDD"));
            Assert.Equal("20260320", (string)item.Element("IEDD"));
            // The order IDs of the plan are joined with semicolons into ZGDH, and ZSL carries
            // PRD_QTY.
            Assert.Equal("PO4051;PO4052", (string)item.Element("ZGDH"));
            Assert.Equal("5", (string)item.Element("ZSL"));
            // The outbound call is logged as type REP, and LIKE finds it by the AUFPL inside the
            // request text.
            Assert.Equal(new object[] { "S", "F" }, MesServer.Query("SELECT DIRECTION, STATUS FROM IF_ERP_SIMP_LOG WHERE TYPE = @p0 AND REQUEST_JSON LIKE @p1", "REP", "%N4050%").Single());
        }

        [Fact]
        public void PostProductionReportAnswersNForAnUnknownPlanOrAPlanWithoutOrders()
        {
            // No plan has PLAN_NO 4098.
            JObject response = PostProductionReport(4098);
            Assert.Equal("N", (string)response["STATUS"]);
            Assert.Contains("无法匹配到指定的生产计划", (string)response["ERROR_MSG"]);

            // Plan 4099 exists but has no orders, which gives a different error message.
            MesServer.Execute("INSERT INTO IF_ERP_SIMP_PLAN (PLAN_NO, AUFPL, APLZL, STATUS) VALUES (@p0, @p1, @p2, @p3)", 4099, "N4099", "0010", "N");
            response = PostProductionReport(4099);
            Assert.Equal("N", (string)response["STATUS"]);
            Assert.Contains("没有有效的展开工单", (string)response["ERROR_MSG"]);
        }

        /// <summary>
        /// Derives every other identifier from aufpl minus its first letter; for example N4001
        /// gives PSPID P4001, which the first test checks. KTEXT is written exactly as the
        /// missing-field test removes it.
        /// </summary>
        private static string Plan(string aufpl, string vbkz, string ltxa1)
        {
            string no = aufpl.Substring(1);
            return "<DATA><PSPID>P" + no + "</PSPID><ZPOST>项目" + no + "</ZPOST><PISID>W" + no + "</PISID><POST1>二层WBS</POST1>" +
                "<AUFPL>" + aufpl + "</AUFPL><KTEXT>网络</KTEXT><APLZL>0010</APLZL><LTXA1>" + ltxa1 + "</LTXA1>" +
                "<ZJFW>5</ZJFW><NTANF>20260301</NTANF><NTEND>20260331</NTEND><VBKZ>" + vbkz + "</VBKZ></DATA>";
        }

        /// <summary>
        /// The SOAP result is itself an XML string, so it is parsed again to reach RESCODE and
        /// ERRMSG.
        /// </summary>
        private static XElement Release(string plan)
        {
            return XElement.Parse(MesServer.Soap("ERPWebService.asmx", "ReleaseProducePlan",
                new Dictionary<string, string> { { "requestObj", plan } }));
        }

        /// <summary>
        /// EXT_QTY01 holds the plan number; the cancel and report tests rely on this column to link
        /// orders to plans.
        /// </summary>
        private static void AddOrder(int no, decimal planNo, string status)
        {
            MesServer.Execute("INSERT INTO PO_PRODUCTION_ORDER (PO_NO, PO_ID, QUANTITY, DUE_DATE, STATUS, EXT_QTY01) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                no, "PO" + no, 1, new DateTime(2026, 3, 31), status, planNo);
        }

        /// <summary>
        /// Matches by local name so that elements in a namespace are found; returns null when the
        /// element is absent.
        /// </summary>
        private static string Field(XElement message, string name)
        {
            return message.Elements().Where(p => p.Name.LocalName == name).Select(p => p.Value).FirstOrDefault();
        }

        // PostProductionReport over its HTTP entry, CustomEntitiesDataService.PostERPProductionReport.
        private static JObject PostProductionReport(decimal planNumber)
        {
            // The M suffix writes the plan number as a decimal literal. The JSON answer carries
            // another JSON string under d.PostERPProductionReport, hence the two parses.
            var response = MesServer.Send(HttpMethod.Get, "Services/CustomEntitiesDataService.svc/PostERPProductionReport?planNumber=" + planNumber + "M");
            return JObject.Parse((string)JObject.Parse(response.Content.ReadAsStringAsync().Result)["d"]["PostERPProductionReport"]);
        }
    }
}
