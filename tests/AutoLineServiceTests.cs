/*
 * Tests the automatic-line web service, whose methods take one JSON text as a query-string
 * argument and answer JSON with STATUS "Y" or "N" and an ERROR_MSG. The tests check the rows a
 * call writes: segment results with their properties, and a log row holding each request and its
 * exact answer. They also cover downtime records and the sample results the generator builds from
 * an order.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class AutoLineServiceTests
    {
        /// <summary>
        /// The JSON is escaped into the one named parameter, and the answer is returned as raw
        /// text, since the log checks compare the stored response with that exact text.
        /// </summary>
        private static string Call(string method, string parameter, string json)
        {
            return MesServer.Get("Services/AutoLineService.asmx/" + method + "?" + parameter + "=" + Uri.EscapeDataString(json));
        }

        /// <summary>
        /// The segment and the lot both point at the order through PO_NO. The IDs are "PO-", "POS-"
        /// and "LOT-" plus the number, the form Result refers to.
        /// </summary>
        private static void MakeOrder(int poNo, int posNo, int lotNo)
        {
            MesServer.Execute("INSERT INTO PO_PRODUCTION_ORDER (PO_NO, PO_ID, DUE_DATE) VALUES (@p0, @p1, @p2)", poNo, "PO-" + poNo, new DateTime(2026, 12, 31));
            MesServer.Execute("INSERT INTO PO_SEGMENT (POS_NO, PO_NO, POS_ID) VALUES (@p0, @p1, @p2)", posNo, poNo, "POS-" + posNo);
            MesServer.Execute("INSERT INTO MM_LOT (LOT_NO, LOT_ID, PO_NO) VALUES (@p0, @p1, @p2)", lotNo, "LOT-" + lotNo, poNo);
        }

        /// <summary>
        /// Builds one result naming order, segment and lot by ID, with fixed times on EQP-6031, one
        /// produce property TEMP and one inspect property WEIGHT.
        /// </summary>
        private static string Result(string poId, string posId, string lotId)
        {
            return "{\"PO_ID\":\"" + poId + "\",\"POS_ID\":\"" + posId + "\",\"LOT_ID\":\"" + lotId + "\",\"START_TIME\":\"2026-03-02 08:00:00\",\"END_TIME\":\"2026-03-02 09:30:00\",\"EQP_ID\":\"EQP-6031\",\"OP_USER\":\"auto\","
                + "\"ProduceProperties\":[{\"PAR_ID\":\"TEMP\",\"HIGH_VALUE\":\"80\",\"LOW_VALUE\":\"60\",\"STD_VALUE\":\"70\",\"ACTUAL_VALUE\":\"71.5\"}],"
                + "\"InspectProperties\":[{\"PAR_NO\":\"1\",\"TEST_ID\":\"T1\",\"PAR_ID\":\"WEIGHT\",\"STD_VALUE\":\"12\",\"ACTUAL_VALUE\":\"12.1\"}]}";
        }

        [Fact]
        public void HelloWorldAnswers()
        {
            Assert.Equal("Hello World", MesServer.Get("Services/AutoLineService.asmx/HelloWorld"));
        }

        [Fact]
        public void PostSegmentResultsStoresTheResultsAndLogsTheCall()
        {
            MakeOrder(6001, 6011, 6021);
            // Gives EQP-6031 the number 6031, which the stored result carries as EQP_NO.
            MesServer.Execute("INSERT INTO PM_EQUIPMENT (EQP_NO, EQP_ID) VALUES (@p0, @p1)", 6031, "EQP-6031");
            string json = "[" + Result("PO-6001", "POS-6011", "LOT-6021") + "]";

            string answer = Call("PostSegmentResults", "requestObj", json);

            Assert.Equal("Y", (string)JObject.Parse(answer)["STATUS"]);
            // Number columns come back as decimal, and the stored start and end are the JSON's
            // local times converted to UTC.
            var results = MesServer.Query("SELECT SR_NO, POS_NO, EQP_NO, ACT_START, ACT_END, USER_ID FROM PP_SEGMENT_RESULT WHERE LOT_NO = @p0", 6021);
            Assert.Single(results);
            Assert.Equal(6011m, results[0][1]);
            Assert.Equal(6031m, results[0][2]);
            Assert.Equal(DateTime.Parse("2026-03-02 08:00:00").ToUniversalTime(), results[0][3]);
            Assert.Equal(DateTime.Parse("2026-03-02 09:30:00").ToUniversalTime(), results[0][4]);
            Assert.Equal("auto", results[0][5]);
            // Produce and inspect properties land in the same table, with STD_VALUE and
            // ACTUAL_VALUE stored as STD_VALUE and REC_VALUE. Ordering by PAR_ID puts TEMP before
            // WEIGHT.
            var properties = MesServer.Query("SELECT PAR_ID, STD_VALUE, REC_VALUE FROM PP_SR_PROPERTY WHERE SR_NO = @p0 ORDER BY PAR_ID", results[0][0]);
            Assert.Equal(2, properties.Count);
            Assert.Equal(new object[] { "TEMP", "70", "71.5" }, properties[0]);
            Assert.Equal(new object[] { "WEIGHT", "12", "12.1" }, properties[1]);
            // The log row is found by the request text itself: type "auto", from "PillBox" to
            // "MES", with the exact answer.
            var logs = MesServer.Query("SELECT LOG_TYPE, FROM_SYS, TO_SYS, CONT_RESPONSE FROM USER_IF_AUTOLINE_LOG WHERE CONT_DETAIL = @p0", json);
            Assert.Equal(new object[] { "auto", "PillBox", "MES", answer }, logs[0]);
        }

        [Fact]
        public void PostSegmentResultsRefusesResultsThatMatchNoOrderSegmentOrLot()
        {
            MakeOrder(6101, 6111, 6121);
            // Two orders let a result pair a real order with the other order's segment or lot.
            MakeOrder(6102, 6112, 6122);
            string good = Result("PO-6101", "POS-6111", "LOT-6121");

            // These are refused in turn: a batch whose second result names a missing order
            // PO-6199, a segment of the other order, a lot of the other order, and an empty body.
            string[] refused =
            {
                "[" + good + "," + Result("PO-6199", "POS-6111", "LOT-6121") + "]",
                "[" + Result("PO-6101", "POS-6112", "LOT-6121") + "]",
                "[" + Result("PO-6101", "POS-6111", "LOT-6122") + "]",
                ""
            };
            foreach (string json in refused)
            {
                string answer = Call("PostSegmentResults", "requestObj", json);
                var response = JObject.Parse(answer);
                Assert.Equal("N", (string)response["STATUS"]);
                Assert.NotEqual("", (string)response["ERROR_MSG"]);
                // Each refusal is still logged with its exact answer; the empty body is logged
                // under an empty CONT_DETAIL.
                Assert.Equal(answer, MesServer.Query("SELECT CONT_RESPONSE FROM USER_IF_AUTOLINE_LOG WHERE CONT_DETAIL = @p0", json)[0][0]);
            }
            // Sending the first batch again shows that the message names the missing order.
            Assert.Contains("PO-6199", (string)JObject.Parse(Call("PostSegmentResults", "requestObj", refused[0]))["ERROR_MSG"]);
            // Nothing is stored, not even the valid first result of the mixed batch, so a batch is
            // refused as a whole.
            Assert.Empty(MesServer.Query("SELECT SR_NO FROM PP_SEGMENT_RESULT WHERE LOT_NO IN (@p0, @p1)", 6121, 6122));
        }

        [Fact]
        public void PostDownTimeRecordsStoresTheRecords()
        {
            string json = "[{\"EQP_ID\":\"EQP-6201\",\"REC_TIME\":\"2026-03-03 10:15:00\",\"ERR_REASON\":\"6201 卡料\"},{\"EQP_ID\":\"EQP-6201\",\"REC_TIME\":\"2026-03-03 11:00:00\",\"ERR_REASON\":\"6201 急停\"}]";

            Assert.Equal("Y", (string)JObject.Parse(Call("PostDownTimeRecords", "requestObj", json))["STATUS"]);

            // Records are read back in time order, with their times stored as UTC.
            var records = MesServer.Query("SELECT REC_TIME, ERR_REASON FROM USER_DOWN_TIME_REC WHERE EQP_ID = @p0 ORDER BY REC_TIME", "EQP-6201");
            Assert.Equal(2, records.Count);
            Assert.Equal(new object[] { DateTime.Parse("2026-03-03 10:15:00").ToUniversalTime(), "6201 卡料" }, records[0]);
            Assert.Equal("6201 急停", records[1][1]);
            // An empty body and a record without REC_TIME and ERR_REASON are both refused.
            Assert.Equal("N", (string)JObject.Parse(Call("PostDownTimeRecords", "requestObj", ""))["STATUS"]);
            Assert.Equal("N", (string)JObject.Parse(Call("PostDownTimeRecords", "requestObj", "[{\"EQP_ID\":\"EQP-6202\"}]"))["STATUS"]);
        }

        [Fact]
        public void GeneraterDataGivesAResultForEachLotAndSegment()
        {
            string order = "{\"PO_ID\":\"PO-6301\",\"MaterialLots\":[{\"LOT_ID\":\"L1\"},{\"LOT_ID\":\"L2\"}],\"ProductionSegments\":["
                + "{\"POS_ID\":\"S1\",\"TestParameters\":[{\"PAR_ID\":\"TEMP\",\"TEST_ID\":\"T1\",\"STD_VALUE\":\"70\"}]},{\"POS_ID\":\"S2\",\"TestParameters\":[]}]}";

            // Two lots by two segments give four results, lot first: L1 S1, L1 S2, L2 S1, L2 S2.
            var results = JArray.Parse(Call("GeneraterData", "requestStr", order));

            Assert.Equal(4, results.Count);
            Assert.Equal("L1 S1,L1 S2,L2 S1,L2 S2", string.Join(",", results.Select(r => r["LOT_ID"] + " " + r["POS_ID"])));
            Assert.Equal("PO-6301", (string)results[3]["PO_ID"]);
            // S1's one test parameter shows up twice: as a produce property with its STD_VALUE,
            // and as an inspect property with its TEST_ID (results[2] is L2 S1). S2 has no
            // parameters, so results[1] (L1 S2) has an empty list.
            Assert.Equal("70", (string)results[0]["ProduceProperties"][0]["STD_VALUE"]);
            Assert.Equal("T1", (string)results[2]["InspectProperties"][0]["TEST_ID"]);
            Assert.Empty(results[1]["InspectProperties"]);
        }
    }
}
