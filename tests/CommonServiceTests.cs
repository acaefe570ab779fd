/*
 * Exercises the CommonService web service end to end through MesServer. Each test seeds tables
 * with fixed numeric keys, calls an operation over HTTP GET or SOAP, and then checks the outcome
 * by reading back the tables, the file store or the recorded bus messages. MakeOrder, MakeLot and
 * MakeSegmentResult insert the linked rows that an order, a lot and a segment result need. Call
 * and LotSegments build the requests, and Count checks how many rows remain. Each test seeds its
 * own range of keys; only material definition 5000 is shared, and MakeOrder inserts it just once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class CommonServiceTests
    {
        /// <summary>
        /// Sends a GET to CommonService.asmx/{method}?{query} and returns the response body as
        /// text. The query is appended exactly as given, so a caller must percent-encode any
        /// reserved character itself.
        /// </summary>
        private static string Call(string method, string query)
        {
            return MesServer.Get("CommonService.asmx/" + method + "?" + query);
        }

        /// <summary>
        /// Asks GetLotSegment for page 0 with at most 10 rows, filtering only on lot name, batch ID
        /// and isExist; every other filter is left empty. The fixed creation-time window covers
        /// every CREATE_TIME that MakeLot writes. isExist "" asks for all lot-segment pairs, while
        /// "Y" or "N" keeps only pairs with or without a unit task.
        /// </summary>
        private static string LotSegments(string lotName, string batchID, string isExist)
        {
            return Call("GetLotSegment", "taskID=&productCode=&pdwID=&defName=&defID=&lotID=&lotName=" + lotName + "&posName=&posCode=&poID=&batchID=" + batchID
                + "&isExist=" + isExist + "&startTimeStr=2026-01-01&endTimestr=2026-12-31&segmentType=&pageIndex=0&pageSize=10");
        }

        /// <summary>
        /// Inserts production order poNo for definition 5000, with the batch in EXT_VALUE03,
        /// "TASK"+poNo in EXT_VALUE02 and quantity 500. It then adds one segment per posNos entry
        /// in argument order, with PS_POS 10, 20, 30 and so on. Example: MakeOrder(5001,
        /// "BATCH5001", 5011, 5012) puts 5011 at PS_POS 10 and 5012 at 20.
        /// </summary>
        private static void MakeOrder(int poNo, string batch, params int[] posNos)
        {
            // The NOT EXISTS guard turns this insert into a no-op once DEF_NO 5000 is present, so
            // any number of orders, within one test or across tests, can share the definition
            // without a key clash.
            MesServer.Execute("INSERT INTO MM_DEFINITION (DEF_NO, DEF_ID, DEF_NAME, PDW_ID, EXT_VALUE01) SELECT @p0, @p1, @p2, @p3, @p4 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM MM_DEFINITION WHERE DEF_NO = @p0)",
                5000, "DEF5000", "部件5000", "PDW5000", "PRD5000");
            MesServer.Execute("INSERT INTO PO_PRODUCTION_ORDER (PO_NO, PO_ID, DEF_NO, DUE_DATE, EXT_VALUE02, EXT_VALUE03, PRD_QTY) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                poNo, "PO" + poNo, 5000, new DateTime(2026, 12, 31), "TASK" + poNo, batch, 500);
            for (int i = 0; i < posNos.Length; i++)
                MesServer.Execute("INSERT INTO PO_SEGMENT (POS_NO, PO_NO, POS_ID, POS_NAME, PS_CODE, PS_POS, STATUS, RP_STATUS) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                    posNos[i], poNo, "S" + posNos[i], "工序" + posNos[i], "C" + posNos[i], (i + 1) * 10, "F", "F");
        }

        /// <summary>
        /// Inserts lot lotNo of order poNo at segment posNo, with quantity 40 and STATUS and
        /// QC_STATUS "F". CREATE_TIME is a fixed day plus lotNo % 10 days, so lot 5021 lands one
        /// day after that day and 5023 three days after.
        /// </summary>
        private static void MakeLot(int lotNo, int poNo, string lotName, int posNo)
        {
            MesServer.Execute("INSERT INTO MM_LOT (LOT_NO, LOT_ID, PO_NO, DEF_NO, LOT_NAME, QUANTITY, POS_NO, STATUS, QC_STATUS, CREATE_TIME) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                lotNo, "L" + lotNo, poNo, 5000, lotName, 40, posNo, "F", "F", new DateTime(2026, 3, 1).AddDays(lotNo % 10));
        }

        private static int Count(string table, string where, params object[] values)
        {
            return MesServer.Query("SELECT COUNT(*) FROM " + table + " WHERE " + where, values).Select(p => Convert.ToInt32(p[0])).Single();
        }

        /// <summary>
        /// Smallest round trip: the HelloWorld operation answers with the bare text "Hello World".
        /// </summary>
        [Fact]
        public void HelloWorldAnswers()
        {
            Assert.Equal("Hello World", Call("HelloWorld", ""));
        }

        [Fact]
        public void GetLotSegmentFiltersOnLotNameAndBatchAndTellsWhichPairsHaveAUnitTask()
        {
            MakeOrder(5001, "BATCH5001", 5011, 5012);
            MakeOrder(5002, "BATCH5002", 5013);
            MakeLot(5021, 5001, "LOT5001-A", 5011);
            MakeLot(5022, 5001, "LOT5001-B", 5011);
            // Lots 5021 and 5023 share the name LOT5001-A but belong to orders with different
            // batches, so only the batch filter separates them. Lot 5022 has another name and
            // drops out on the name filter.
            MakeLot(5023, 5002, "LOT5001-A", 5013);
            // The unit task ties lot 5021 to segment 5012 only, so of lot 5021's two pairs, just
            // that one should report Status Y.
            MesServer.Execute("INSERT INTO USER_UNIT_TASK (TASK_NO, TASK_NUM, LOT_NO, POS_NO) VALUES (@p0, @p1, @p2, @p3)", 5031, "T5031", 5021, 5012);

            JObject all = JObject.Parse(LotSegments("LOT5001-A", "BATCH5001", ""));

            // rc false means the service reported a failure; its message is shown as the assertion
            // text.
            Assert.True((bool)all["rc"], (string)all["message"]);
            Assert.Equal(2, (int)all["records"]);
            // Each row is a lot-segment pair: lot 5021 paired with each segment of order 5001 in
            // PS_POS order. That gives records 2 and "5011:N", "5012:Y"; lot 5023 is excluded
            // because it carries BATCH5002.
            Assert.Equal(new[] { "5011:N", "5012:Y" }, all["rows"].Select(p => (int)p["PosNo"] + ":" + (string)p["Status"]).ToArray());
            Assert.All(all["rows"], p => Assert.Equal(5021, (int)p["LotNo"]));
            Assert.Equal("BATCH5001", (string)all["rows"][0]["BatchID"]);
        }

        [Fact]
        public void GetLotSegmentKeepsOnlyThePairsWithOrWithoutAUnitTask()
        {
            MakeOrder(5041, "BATCH5041", 5042, 5043);
            MakeLot(5044, 5041, "LOT5044", 5042);
            // Lot 5044 sits at 5042, while its unit task is on 5043, so "Y" should return only
            // 5043 and "N" only 5042.
            MesServer.Execute("INSERT INTO USER_UNIT_TASK (TASK_NO, TASK_NUM, LOT_NO, POS_NO) VALUES (@p0, @p1, @p2, @p3)", 5045, "T5045", 5044, 5043);

            JObject with = JObject.Parse(LotSegments("LOT5044", "", "Y"));
            JObject without = JObject.Parse(LotSegments("LOT5044", "", "N"));

            Assert.True((bool)without["rc"], (string)without["message"]);
            Assert.Equal(new[] { 5043 }, with["rows"].Select(p => (int)p["PosNo"]).ToArray());
            Assert.Equal(new[] { 5042 }, without["rows"].Select(p => (int)p["PosNo"]).ToArray());
        }

        [Fact]
        public void GetLotSegmentMatchesTheLotNameLiterally()
        {
            MakeOrder(5051, "BATCH5051", 5052);
            MakeLot(5053, 5051, "L5053_1", 5052);
            // "L5053X1" would also match "L5053_1" if the underscore acted as a SQL LIKE
            // one-character wildcard.
            MakeLot(5054, 5051, "L5053X1", 5052);
            MakeLot(5055, 5051, "L5055%", 5052);
            // "L50550" would also match "L5055%" if the percent sign acted as a LIKE wildcard. The
            // asserts below expect exactly one lot per name.
            MakeLot(5056, 5051, "L50550", 5052);

            Assert.Equal(new[] { 5053 }, JObject.Parse(LotSegments("L5053_1", "", ""))["rows"].Select(p => (int)p["LotNo"]).ToArray());
            // "%25" is the percent-encoding of "%", needed because Call adds the query unencoded,
            // so the server receives the name "L5055%".
            Assert.Equal(new[] { 5055 }, JObject.Parse(LotSegments("L5055%25", "", ""))["rows"].Select(p => (int)p["LotNo"]).ToArray());
        }

        /// <summary>
        /// Inserts segment result srNo for the lot and segment, with dispatchNo in EXT_QTY01 (null
        /// for no dispatch order). It also adds one property row and one file row under it, keyed
        /// srNo+1000 and srNo+2000 so one call never repeats a key.
        /// </summary>
        private static void MakeSegmentResult(int srNo, int lotNo, int posNo, object dispatchNo)
        {
            MesServer.Execute("INSERT INTO PP_SEGMENT_RESULT (SR_NO, LOT_NO, POS_NO, EXT_QTY01) VALUES (@p0, @p1, @p2, @p3)", srNo, lotNo, posNo, dispatchNo);
            MesServer.Execute("INSERT INTO PP_SR_PROPERTY (PRP_NO, SR_NO, PAR_ID) VALUES (@p0, @p1, @p2)", srNo + 1000, srNo, "TEMP");
            MesServer.Execute("INSERT INTO USER_PP_SR_FILE (FILE_NO, FILE_ID, PATH, SR_NO) VALUES (@p0, @p1, @p2, @p3)", srNo + 2000, "F", "f.txt", srNo);
        }

        [Fact]
        public void TaskBackGoBackReopensTheLotsTaskAndLeavesTheOtherLotOfTheOrderAlone()
        {
            MakeOrder(5101, "BATCH5101", 5111, 5112);
            MakeLot(5121, 5101, "LOT5121", 5112);
            MakeLot(5122, 5101, "LOT5122", 5112);
            // Dispatch order 5131 starts with QUANTITY 100, EXT_QTY01 0, STATUS "F" and an end
            // time. Segment result 5142 below links to it through EXT_QTY01.
            MesServer.Execute("INSERT INTO PO_DISPATCH_ORDER (DSPO_NO, QUANTITY, EXT_QTY01, STATUS, END_TIME) VALUES (@p0, @p1, @p2, @p3, @p4)", 5131, 100, 0, "F", new DateTime(2026, 3, 5));
            // The other lot's result comes first, so a lookup by segment alone finds it.
            MakeSegmentResult(5141, 5122, 5112, null);
            // Lot 5121's own result on segment 5112, linked to dispatch order 5131; this is the
            // only result the call should remove.
            MakeSegmentResult(5142, 5121, 5112, 5131);
            MesServer.Execute("INSERT INTO PP_PRODUCTION_REPORT (PR_NO, LOT_NO, POS_NO, PRA_TIME, PRD_QTY, PR_TYPE) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", 5151, 5121, 5112, new DateTime(2026, 3, 5), 40, "P");
            // Unit task T5161 references production report 5151 through PR_NO; the call should
            // keep the task but drop that link.
            MesServer.Execute("INSERT INTO USER_UNIT_TASK (TASK_NO, TASK_NUM, LOT_NO, POS_NO, PR_NO) VALUES (@p0, @p1, @p2, @p3, @p4)", 5161, "T5161", 5121, 5112, 5151);
            // The task's result with one parameter and one file; all three rows should be deleted.
            MesServer.Execute("INSERT INTO USER_UNIT_TASK_RESULT (RST_NO, TASK_NUM) VALUES (@p0, @p1)", 5171, "T5161");
            MesServer.Execute("INSERT INTO USER_UNIT_TASK_RST_PAR (PAR_NO, RST_NO) VALUES (@p0, @p1)", 5172, 5171);
            MesServer.Execute("INSERT INTO USER_UNIT_TASK_RST_FILE (FILE_NO, RST_NO, FILE_NAME) VALUES (@p0, @p1, @p2)", 5173, 5171, "r.txt");
            // The chain runs inspection order, test, test property, sample, sample result and
            // result property, all for lot 5121 at segment 5112. Every link should be deleted.
            MesServer.Execute("INSERT INTO QC_INSP_ORDER (INSP_ORDER_NO, LOT_NO, POS_NO, TEST_TYPE) VALUES (@p0, @p1, @p2, @p3)", 5181, 5121, 5112, "PQC");
            MesServer.Execute("INSERT INTO QC_INSP_ORDER_TEST (TEST_NO, INSP_ORDER_NO) VALUES (@p0, @p1)", 5182, 5181);
            MesServer.Execute("INSERT INTO QC_INSP_ORDER_TEST_PROPERTY (PRP_NO, TEST_NO) VALUES (@p0, @p1)", 5183, 5182);
            MesServer.Execute("INSERT INTO MM_SAMPLE (SMP_NO, INSP_ORDER_NO) VALUES (@p0, @p1)", 5184, 5181);
            MesServer.Execute("INSERT INTO MM_SMP_TST_RESULT (TR_NO, SMP_NO) VALUES (@p0, @p1)", 5185, 5184);
            MesServer.Execute("INSERT INTO MM_SMP_TR_PROPERTY (PRP_NO, TR_NO) VALUES (@p0, @p1)", 5186, 5185);

            // posNO 5112 is the segment lot 5121 currently sits on, so the lot goes back onto its
            // own segment.
            JObject answer = JObject.Parse(Call("TaskBackGoBack", "poNO=5101&posNO=5112&lotNO=5121&taskNum=T5161"));

            Assert.True((bool)answer["rc"], (string)answer["message"]);
            // The expected 60 equals QUANTITY 100 minus the 40 reported; the order is reopened as
            // "N" with its end time cleared. Numeric columns come back from Query as decimal,
            // hence 60m.
            Assert.Equal(new object[] { 60m, "N", DBNull.Value }, MesServer.Query("SELECT EXT_QTY01, STATUS, END_TIME FROM PO_DISPATCH_ORDER WHERE DSPO_NO = @p0", 5131)[0]);
            // The lot returns to "P" for both statuses, and TGT_POS_NO stays empty because the
            // target is the lot's current segment.
            Assert.Equal(new object[] { "P", "P", DBNull.Value }, MesServer.Query("SELECT STATUS, QC_STATUS, TGT_POS_NO FROM MM_LOT WHERE LOT_NO = @p0", 5121)[0]);
            // 460 is the order's 500 minus the 40 of the removed report.
            Assert.Equal(460m, MesServer.Query("SELECT PRD_QTY FROM PO_PRODUCTION_ORDER WHERE PO_NO = @p0", 5101)[0][0]);
            Assert.Equal(new object[] { "S", "P" }, MesServer.Query("SELECT STATUS, RP_STATUS FROM PO_SEGMENT WHERE POS_NO = @p0", 5112)[0]);
            Assert.Equal(DBNull.Value, MesServer.Query("SELECT PR_NO FROM USER_UNIT_TASK WHERE TASK_NO = @p0", 5161)[0][0]);
            Assert.Equal(0, Count("PP_PRODUCTION_REPORT", "PR_NO = @p0", 5151));
            // Each sum of three counts must be zero, so every row of the task-result chain is
            // gone.
            Assert.Equal(0, Count("USER_UNIT_TASK_RESULT", "RST_NO = @p0", 5171) + Count("USER_UNIT_TASK_RST_PAR", "PAR_NO = @p0", 5172) + Count("USER_UNIT_TASK_RST_FILE", "FILE_NO = @p0", 5173));
            Assert.Equal(0, Count("QC_INSP_ORDER", "INSP_ORDER_NO = @p0", 5181) + Count("QC_INSP_ORDER_TEST", "TEST_NO = @p0", 5182) + Count("QC_INSP_ORDER_TEST_PROPERTY", "PRP_NO = @p0", 5183));
            Assert.Equal(0, Count("MM_SAMPLE", "SMP_NO = @p0", 5184) + Count("MM_SMP_TST_RESULT", "TR_NO = @p0", 5185) + Count("MM_SMP_TR_PROPERTY", "PRP_NO = @p0", 5186));
            // Every row hanging from lot 5121's segment result is removed.
            Assert.Equal(0, Count("PP_SEGMENT_RESULT", "SR_NO = @p0", 5142) + Count("PP_SR_PROPERTY", "SR_NO = @p0", 5142) + Count("USER_PP_SR_FILE", "SR_NO = @p0", 5142));
            // The other lot's result keeps all three rows, one per table, even though it shares
            // segment 5112.
            Assert.Equal(3, Count("PP_SEGMENT_RESULT", "SR_NO = @p0", 5141) + Count("PP_SR_PROPERTY", "SR_NO = @p0", 5141) + Count("USER_PP_SR_FILE", "SR_NO = @p0", 5141));
        }

        [Fact]
        public void TaskBackGoBackOnAnEarlierSegmentPointsTheLotBackAtIt()
        {
            MakeOrder(5191, "BATCH5191", 5192, 5193);
            MakeLot(5194, 5191, "LOT5194", 5193);
            // The lot sits at 5193 (PS_POS 20), while the call targets 5192 (PS_POS 10), which has
            // only a segment result: no report, dispatch link or unit task.
            MakeSegmentResult(5195, 5194, 5192, null);

            // No USER_UNIT_TASK row carries T5195; the call is still expected to succeed.
            JObject answer = JObject.Parse(Call("TaskBackGoBack", "poNO=5191&posNO=5192&lotNO=5194&taskNum=T5195"));

            Assert.True((bool)answer["rc"], (string)answer["message"]);
            // Going back to an earlier segment records it as the lot's target segment.
            Assert.Equal(5192m, MesServer.Query("SELECT TGT_POS_NO FROM MM_LOT WHERE LOT_NO = @p0", 5194)[0][0]);
            // With no production report to undo, the order quantity stays at 500.
            Assert.Equal(500m, MesServer.Query("SELECT PRD_QTY FROM PO_PRODUCTION_ORDER WHERE PO_NO = @p0", 5191)[0][0]);
            Assert.Equal(0, Count("PP_SEGMENT_RESULT", "SR_NO = @p0", 5195));
        }

        [Fact]
        public void ReceiveUnitTaskDataStoresTheTaskAndCopiesItsFilesIntoTheFileStore()
        {
            string taskDrop = Path.Combine(MesServer.Root, @"D:\MESProject\MESFile\USER_UNIT_TASK_FILE");
            string resultDrop = Path.Combine(MesServer.Root, @"D:\MESProject\MESFile\USER_UNIT_TASK_RST_FILE");
            // The two drop folders hold the source files for the task and result file rows. The
            // three files written here are what the service should copy into store.
            Directory.CreateDirectory(taskDrop);
            Directory.CreateDirectory(resultDrop);
            File.WriteAllText(Path.Combine(taskDrop, "task5221.txt"), "task file 1");
            File.WriteAllText(Path.Combine(taskDrop, "task5222.txt"), "task file 2");
            File.WriteAllText(Path.Combine(resultDrop, "result5251.txt"), "result file");
            // store is src/Desktop/Files under Root, with one subfolder per file table.
            string store = Path.Combine(MesServer.Root, "src", "Desktop", "Files");
            // Deletes earlier outputs (File.Delete ignores a missing file) so the reads below
            // prove this run copied them. The last path lets the test check that the result folder
            // gets no task file.
            foreach (string file in new[] { @"USER_UNIT_TASK_FILE/task5221.txt", @"USER_UNIT_TASK_FILE/task5222.txt", @"USER_UNIT_TASK_RST_FILE/result5251.txt", @"USER_UNIT_TASK_RST_FILE/task5221.txt" })
                File.Delete(Path.Combine(store, file));
            // Builds the UnitTask XML: task 5201 with one parameter, one file row per number
            // given, result 5231 with a parameter and file 5251, and one op record. Each task file
            // is named "task"+no+".txt", matching the files in the drop folder.
            Func<int[], string> message = fileNos => new XElement("UnitTask",
                new XElement("Task", new XElement("TASK_NO", 5201), new XElement("TASK_NUM", "T5201")),
                new XElement("TaskPars", new XElement("USER_UNIT_TASK_PAR", new XElement("PAR_NO", 5211))),
                new XElement("TaskFiles", fileNos.Select(p => new XElement("USER_UNIT_TASK_FILE",
                    new XElement("FILE_NO", p), new XElement("TASK_NO", 5201), new XElement("FILE_NAME", "task" + p + ".txt")))),
                new XElement("Result", new XElement("RST_NO", 5231), new XElement("TASK_NUM", "T5201")),
                new XElement("ResultPars", new XElement("USER_UNIT_TASK_RST_PAR", new XElement("PAR_NO", 5241), new XElement("RST_NO", 5231))),
                new XElement("ResultFiles", new XElement("USER_UNIT_TASK_RST_FILE", new XElement("FILE_NO", 5251), new XElement("RST_NO", 5231), new XElement("FILE_NAME", "result5251.txt"))),
                new XElement("OpRecords", new XElement("USER_UT_OP_RECORD", new XElement("REC_NO", 5261)))).ToString();

            // The task comes once with its first file, then again with both: what is stored already is kept once.
            XElement first = XElement.Parse(MesServer.Soap("CommonService.asmx", "ReceiveUnitTaskData", new Dictionary<string, string> { { "xmlData", message(new[] { 5221 }) } }));
            // The second send repeats file 5221 and adds 5222. Every other row is identical to the
            // first send, so each must still end up stored once.
            XElement answer = XElement.Parse(MesServer.Soap("CommonService.asmx", "ReceiveUnitTaskData", new Dictionary<string, string> { { "xmlData", message(new[] { 5221, 5222 }) } }));

            Assert.Equal("Y", (string)first.Element("Status"));
            Assert.Equal("Y", (string)answer.Element("Status"));
            Assert.Equal("T5201", MesServer.Query("SELECT TASK_NUM FROM USER_UNIT_TASK WHERE TASK_NO = @p0", 5201)[0][0]);
            // Both file rows exist exactly once each, read in FILE_NO order.
            Assert.Equal(new object[] { 5221m, 5222m }, MesServer.Query("SELECT FILE_NO FROM USER_UNIT_TASK_FILE WHERE TASK_NO = @p0 ORDER BY FILE_NO", 5201).Select(p => p[0]));
            // 2 is one task parameter plus one result parameter linked to result 5231.
            Assert.Equal(2, Count("USER_UNIT_TASK_PAR", "PAR_NO = @p0", 5211) + Count("USER_UNIT_TASK_RST_PAR", "PAR_NO = @p0 AND RST_NO = @p1", 5241, 5231));
            Assert.Equal(1, Count("USER_UNIT_TASK_RST_FILE", "FILE_NO = @p0 AND FILE_NAME = @p1", 5251, "result5251.txt"));
            Assert.Equal(1, Count("USER_UT_OP_RECORD", "REC_NO = @p0", 5261));
            Assert.Equal("task file 1", File.ReadAllText(Path.Combine(store, "USER_UNIT_TASK_FILE", "task5221.txt")));
            Assert.Equal("task file 2", File.ReadAllText(Path.Combine(store, "USER_UNIT_TASK_FILE", "task5222.txt")));
            Assert.Equal("result file", File.ReadAllText(Path.Combine(store, "USER_UNIT_TASK_RST_FILE", "result5251.txt")));
            // Task files go only to the USER_UNIT_TASK_FILE folder; the result folder must not
            // receive a copy of task5221.txt.
            Assert.False(File.Exists(Path.Combine(store, "USER_UNIT_TASK_RST_FILE", "task5221.txt")));

            // A task sent before it has a result or any child rows
            string bare = new XElement("UnitTask", new XElement("Task", new XElement("TASK_NO", 5202), new XElement("TASK_NUM", "T5202"))).ToString();
            // A UnitTask holding only the Task element must be accepted and its task stored.
            XElement bareAnswer = XElement.Parse(MesServer.Soap("CommonService.asmx", "ReceiveUnitTaskData", new Dictionary<string, string> { { "xmlData", bare } }));
            Assert.Equal("Y", (string)bareAnswer.Element("Status"));
            Assert.Equal("T5202", MesServer.Query("SELECT TASK_NUM FROM USER_UNIT_TASK WHERE TASK_NO = @p0", 5202)[0][0]);
        }

        [Fact]
        public void ReportDeleteNotifyDataPlatformPostsTheReportNumbersThroughTheBus()
        {
            // Report numbers travel as one comma-separated parameter, and the service answers with
            // the plain text "SUCCEED".
            Assert.Equal("SUCCEED", Call("ReportDeleteNotifyDataPlatform", "reportNumber=5301,5302"));

            // Takes the newest message recorded on "bizOperation" whose bizOperation field is
            // ReportDelete, so only the message from this call is checked.
            XElement message = MesServer.TibcoMessages("bizOperation").LastOrDefault(p => Field(p, "bizOperation") == "ReportDelete");
            Assert.NotNull(message);
            // bizData is a JSON array with one object per report number, each carrying PR_NO as a
            // string, in the order sent.
            Assert.Equal(new[] { "5301", "5302" }, JArray.Parse(Field(message, "bizData")).Select(p => (string)p["PR_NO"]));
        }

        /// <summary>
        /// Returns the text of the first child element with that local name, ignoring its
        /// namespace; the string conversion yields null when no such element exists.
        /// </summary>
        private static string Field(XElement body, string name)
        {
            return (string)body.Elements().FirstOrDefault(p => p.Name.LocalName == name);
        }
    }
}
