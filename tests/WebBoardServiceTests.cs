/*
 * Integration tests that call the board web service over HTTP and check its JSON answers against
 * rows the tests insert through MesServer or against the line's equipment file. Each test seeds
 * rows with its own key range (12001, 12101 and so on), calls Board, and reads series values with
 * Value. Tests whose totals also include other rows record an answer first and assert only the
 * difference. Tests that change shared state (the equipment file or open order statuses) restore
 * it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class WebBoardServiceTests
    {
        /// <summary>
        /// One client serves every test; the five-minute timeout gives slow board queries time to
        /// finish.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { BaseAddress = new Uri(MesServer.BaseUrl), Timeout = TimeSpan.FromMinutes(5) };
        private static readonly DateTime Now = DateTime.UtcNow;

        /// <summary>Calls a board method by HTTP GET; it answers raw JSON.</summary>
        private static JObject Board(string method)
        {
            // Blocks on .Result; if the status is not a success, the failed assertion shows the
            // response body as its message.
            var response = Client.GetAsync("Services/WebBoardService.asmx/" + method).Result;
            string body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, body);
            return JObject.Parse(body);
        }

        private static decimal Value(JToken answer, string label, string value = "value1")
        {
            // Single throws unless exactly one series entry carries the label, so a duplicate or
            // missing label fails the test. The value can be read from value1, value2 or value3.
            return (decimal)answer["data"].Single(p => (string)p["label"] == label)[value];
        }

        /// <summary>The pill-box line stand-in's equipment file (host/run.sh start writes it).</summary>
        private static string LineFile()
        {
            // Walks up from the test assembly's folder to the first ancestor holding host/run.sh.
            // The equipment file sits in .run under that folder.
            var dir = new FileInfo(typeof(WebBoardServiceTests).Assembly.Location).Directory;
            while (!File.Exists(Path.Combine(dir.FullName, "host", "run.sh")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, ".run", "pillbox-line.txt");
        }

        private static void Order(int poNo, int? matDefNo, string status, decimal quantity)
        {
            // The date argument is always today. A null matDefNo leaves the order without a model.
            MesServer.Execute("INSERT INTO PO_PRODUCTION_ORDER (PO_NO, DEF_NO, STATUS, QUANTITY, DUE_DATE) VALUES (@p0, @p1, @p2, @p3, @p4)", poNo, matDefNo, status, quantity, DateTime.Today);
        }

        private static void Report(int prNo, DateTime praTime, int? posNo = null, int? matDefNo = null, decimal? prdQty = null, decimal? qlyQty = null, decimal? reworkQty = null, decimal? scrapQty = null, decimal? dgradeQty = null, decimal? hours = null)
        {
            // Parameters are bound by position to @p0..@p9, so arguments left at null are inserted
            // as NULL.
            MesServer.Execute("INSERT INTO PP_PRODUCTION_REPORT (PR_NO, POS_NO, DEF_NO, PRA_TIME, PRD_QTY, QLY_QTY, REWORK_QTY, SCRAP_QTY, DGRADE_QTY, STF_ACT_HOUR) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                prNo, posNo, matDefNo, praTime, prdQty, qlyQty, reworkQty, scrapQty, dgradeQty, hours);
        }

        [Fact]
        public void PullEqpRunStatusDataSharesTheLinesEquipmentByStatus()
        {
            string file = LineFile();
            // The file's content is saved here and written back in finally, so later tests see the
            // line as it was.
            string kept = File.ReadAllText(file);
            try
            {
                File.WriteAllText(file, "PB-12001 正常\nPB-12002 故障\nPB-12003 正常\n");
                var answer = Board("PullEqpRunStatusData");
                Assert.Equal(2, answer["data"].Count());
                // Two of three machines are 正常, which is 66.67%; the test expects 66, so the share
                // is a whole percent with the fraction dropped. One 故障 machine likewise gives 33.
                Assert.Equal(66m, Value(answer, "正常"));
                Assert.Equal(33m, Value(answer, "故障"));

                // 产线没有设备：空的图表
                File.WriteAllText(file, "");
                // With no equipment lines, data comes back as JSON null rather than an empty
                // array.
                Assert.Equal(JTokenType.Null, Board("PullEqpRunStatusData")["data"].Type);
            }
            finally
            {
                File.WriteAllText(file, kept);
            }
        }

        [Fact]
        public void PullEqpRunStatusDataWithTheLineDownAnswersAllNormal()
        {
            string file = LineFile();
            string kept = File.ReadAllText(file);
            try
            {
                // A missing file is read as a line with every machine 正常: one entry at 100.
                File.Delete(file);
                var answer = Board("PullEqpRunStatusData");
                Assert.Single(answer["data"]);
                Assert.Equal(100m, Value(answer, "正常"));
            }
            finally
            {
                File.WriteAllText(file, kept);
            }
        }

        [Fact]
        public void PullDepartmentExcuteDataSumsReportedAndDispatchedQuantitiesOfFlaggedDepartments()
        {
            // Only WC12A is flagged Y in EXT_TYPE01. WC12B is flagged N and must not appear in the
            // answer.
            MesServer.Execute("INSERT INTO STF_DEPARTMENT (DEPT_NO, DEPT_ID, DEPT_NAME, EXT_TYPE01) VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p7)",
                12001, "WC12A", "一车间12", "Y", 12002, "WC12B", "二车间12", "N");
            Order(12001, null, "R", 30);
            MesServer.Execute("INSERT INTO PO_SEGMENT (POS_NO, PO_NO, PS_CODE, WORK_CENTER) VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p7)",
                12001, 12001, "OP10", "WC12A", 12002, 12001, "OP20", "WC12B");
            // @p3 (Now) is reused as the time of three dispatches. Segment 12001 gets 10 and 5 now
            // and 7 eight months back. Segment 12002 belongs to the unflagged department.
            MesServer.Execute("INSERT INTO PO_DISPATCH_ORDER (DSPO_NO, POS_NO, QUANTITY, DISP_TIME) VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p3), (@p7, @p8, @p9, @p10), (@p11, @p12, @p13, @p3)",
                12001, 12001, 10, Now, 12002, 12001, 5, 12003, 12001, 7, Now.AddMonths(-8), 12004, 12002, 9);
            Report(12001, Now, posNo: 12001, prdQty: 8);

            var answer = Board("PullDepartmentExcuteData");

            Assert.Equal(8m, Value(answer, "一车间12"));
            // value2 is 10 + 5 = 15. The eight-month-old dispatch of 7 is not counted; if it were,
            // the value would be 22.
            Assert.Equal(15m, Value(answer, "一车间12", "value2"));
            Assert.DoesNotContain(answer["data"], p => (string)p["label"] == "二车间12");
        }

        [Fact]
        public void PullAlarmInfoDataListsTheDowntimeReasonsOfTheLastWeek()
        {
            MesServer.Execute("INSERT INTO USER_DOWN_TIME_REC (REC_NO, ERR_REASON, REC_TIME) VALUES (@p0, @p1, @p2), (@p3, @p4, @p2), (@p5, @p6, @p7)",
                12001, "12号机卡料", Now, 12002, "12号机卡料", 12003, "12号机超温", Now.AddDays(-10));

            // Each downtime record gives one entry, so the reason is listed once for each of its
            // two records this week.
            var reasons = Board("PullAlarmInfoData")["data"].Select(p => (string)p).ToList();

            Assert.Equal(2, reasons.Count(p => p == "12号机卡料"));
            // This reason is only on a record ten days old, which is outside the last week.
            Assert.DoesNotContain("12号机超温", reasons);
        }

        [Fact]
        public void PullMonthProductionDataSumsReleasedAndRunningOrders()
        {
            Order(12101, null, "A", 20);
            // Only the A order of 20 exists before this read, so the later R order of 30 must
            // raise the total by 30 and the F order of 100 must not.
            int before = (int)Board("PullMonthProductionData")["data"];
            Order(12102, null, "R", 30);
            Order(12103, null, "F", 100);

            Assert.Equal(before + 30, (int)Board("PullMonthProductionData")["data"]);
        }

        [Fact]
        public void PullMonthProductionDataAnswersZeroWithoutReleasedOrRunningOrders()
        {
            var open = MesServer.Query("SELECT PO_NO, STATUS FROM PO_PRODUCTION_ORDER WHERE STATUS IN (@p0, @p1)", "A", "R");
            // Every open order is marked F for the check. The snapshot taken above restores each
            // one to its own status afterwards; order[0] is PO_NO and order[1] is STATUS.
            MesServer.Execute("UPDATE PO_PRODUCTION_ORDER SET STATUS = @p0 WHERE STATUS IN (@p1, @p2)", "F", "A", "R");
            try
            {
                Assert.Equal(0, (int)Board("PullMonthProductionData")["data"]);
            }
            finally
            {
                foreach (var order in open)
                    MesServer.Execute("UPDATE PO_PRODUCTION_ORDER SET STATUS = @p0 WHERE PO_NO = @p1", order[1], order[0]);
            }
        }

        [Fact]
        public void PullModelDataSharesTheOrdersOfTheThreeBiggestModelsByStatus()
        {
            MesServer.Execute("INSERT INTO MM_DEFINITION (DEF_NO, MODEL_ID) VALUES (@p0, @p1), (@p2, @p3), (@p4, @p5), (@p6, @p7)",
                12201, "M12-A", 12202, "M12-B", 12203, "M12-C", 12204, "M12-D");
            int poNo = 12200;
            // X is not counted, so M12-A has six orders. Three R give 3/6 = 50 under 下发, two A
            // give 33.33 under 执行, and one F gives 16.67 under 完成, rounded to two places.
            foreach (var status in new[] { "R", "R", "R", "A", "A", "F", "X" })
                Order(++poNo, 12201, status, 1);
            for (int i = 0; i < 5; i++)
                Order(++poNo, 12202, "F", 1);
            for (int i = 0; i < 4; i++)
                Order(++poNo, 12203, "A", 1);
            // By order count, M12-A has 7, M12-B 5, M12-C 4 and M12-D 3. M12-D is therefore fourth
            // and is left out of the three biggest.
            for (int i = 0; i < 3; i++)
                Order(++poNo, 12204, "R", 1);

            var models = Board("PullModelData")["list"];
            Func<string, JToken> model = id => models.Single(p => (string)p["label"] == id);

            Assert.Equal(50m, Value(model("M12-A"), "下发"));
            Assert.Equal(33.33m, Value(model("M12-A"), "执行"));
            Assert.Equal(16.67m, Value(model("M12-A"), "完成"));
            Assert.Equal(0m, Value(model("M12-B"), "下发"));
            Assert.Equal(100m, Value(model("M12-B"), "完成"));
            Assert.Equal(100m, Value(model("M12-C"), "执行"));
            Assert.DoesNotContain(models, p => (string)p["label"] == "M12-D");
        }

        [Fact]
        public void PullManufactureSituationDataSumsThisMonthsOutputHandoverAndDefectsPerDepartment()
        {
            MesServer.Execute("INSERT INTO STF_DEPARTMENT (DEPT_NO, DEPT_ID, DEPT_NAME, EXT_TYPE01) VALUES (@p0, @p1, @p2, @p3)", 12301, "WC12C", "三车间12", "Y");
            Order(12301, null, "R", 10);
            MesServer.Execute("INSERT INTO PO_SEGMENT (POS_NO, PO_NO, PS_CODE, WORK_CENTER) VALUES (@p0, @p1, @p2, @p3)", 12301, 12301, "OP12-10", "WC12C");
            Report(12301, Now, posNo: 12301, prdQty: 12);
            // The report from a year ago (50) falls outside this month, so output stays 12.
            Report(12302, Now.AddYears(-1), posNo: 12301, prdQty: 50);
            // Handover 12301 uses the segment's operation OP12-10. Handover 12302 uses OP12-99,
            // which matches no segment, and handover 12303 is a year old. Only the items of 12301
            // (4 + 3 = 7) count toward value2.
            MesServer.Execute("INSERT INTO USER_PRD_MAT_HANDOVER (HDO_NO, PO_NO, EXT_VALUE01, CREATE_TIME) VALUES (@p0, @p1, @p2, @p6), (@p3, @p4, @p5, @p6), (@p7, @p1, @p2, @p8)",
                12301, 12301, "OP12-10", 12302, 12301, "OP12-99", Now, 12303, Now.AddYears(-1));
            MesServer.Execute("INSERT INTO USER_PRD_MAT_HAND_ITEM (ITEM_NO, HDO_NO, SEND_QTY) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5), (@p6, @p7, @p8), (@p9, @p10, @p11)",
                12301, 12301, 4, 12302, 12301, 3, 12303, 12302, 20, 12304, 12303, 30);
            // The lots created now carry PCK_NO 2 and 1, giving value3 = 3. The year-old lot with
            // 9 is not counted.
            MesServer.Execute("INSERT INTO MM_LOT (LOT_NO, PO_NO, PCK_NO, CREATE_TIME) VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p3), (@p7, @p8, @p9, @p10)",
                12301, 12301, 2, Now, 12302, 12301, 1, 12303, 12301, 9, Now.AddYears(-1));

            var answer = Board("PullManufactureSituationData");

            Assert.Equal(12m, Value(answer, "三车间12"));
            Assert.Equal(7m, Value(answer, "三车间12", "value2"));
            Assert.Equal(3m, Value(answer, "三车间12", "value3"));
        }

        [Fact]
        public void PullMonthHoursTendDataSumsWorkHoursOverTheLastSixMonths()
        {
            // Labels have no zero padding, for example 2024.3 rather than 2024.03.
            Func<DateTime, string> label = t => t.Year + "." + t.Month;
            var before = Board("PullMonthHoursTendData");
            Report(12401, Now, hours: 6.5m);
            Report(12402, Now.AddMonths(-2), hours: 3m);
            Report(12403, Now.AddMonths(-2), hours: 1.25m);
            // This report is seven months old, outside the six-month window, so its 100 hours
            // appear in no label.
            Report(12404, Now.AddMonths(-7), hours: 100m);

            var answer = Board("PullMonthHoursTendData");

            // Six labels run from five months ago up to the current month, oldest first.
            Assert.Equal(Enumerable.Range(-5, 6).Select(m => label(Now.AddMonths(m))), answer["data"].Select(p => (string)p["label"]));
            Assert.Equal(Value(before, label(Now)) + 6.5m, Value(answer, label(Now)));
            // The two reports two months back add 3 + 1.25 = 4.25 to that month.
            Assert.Equal(Value(before, label(Now.AddMonths(-2))) + 4.25m, Value(answer, label(Now.AddMonths(-2))));
        }

        [Fact]
        public void PullJXManagermentDataAnswersFiveCategories()
        {
            var data = Board("PullJXManagermentData")["data"];

            Assert.Equal(new[] { "新工艺", "新材料", "新岗位", "新人员", "新设备" }, data.Select(p => (string)p["label"]));
            // Only the range 10 to 99 is checked for each value, not exact numbers.
            Assert.All(data, p => Assert.InRange((decimal)p["value1"], 10m, 99m));
        }

        [Fact]
        public void PullQualityProblemRateDataSumsTheQuantitiesOfTheLastSixMonths()
        {
            var before = Board("PullQualityProblemRateData");
            Report(12501, Now, qlyQty: 40, reworkQty: 3, scrapQty: 2, dgradeQty: 1);
            // These quantities are seven months old and must leave every total unchanged. Only the
            // recent 40/3/2/1 should be added.
            Report(12502, Now.AddMonths(-7), qlyQty: 1000, reworkQty: 1000, scrapQty: 1000, dgradeQty: 1000);

            var answer = Board("PullQualityProblemRateData");

            Assert.Equal(Value(before, "合格") + 40, Value(answer, "合格"));
            Assert.Equal(Value(before, "返工") + 3, Value(answer, "返工"));
            Assert.Equal(Value(before, "报废") + 2, Value(answer, "报废"));
            // 返修 is summed from DGRADE_QTY.
            Assert.Equal(Value(before, "返修") + 1, Value(answer, "返修"));
        }

        [Fact]
        public void PullModelQualifiedDataAnswersThePassRateOfEachProducingModel()
        {
            MesServer.Execute("INSERT INTO MM_DEFINITION (DEF_NO, MODEL_ID) VALUES (@p0, @p1), (@p2, @p3)", 12601, "M12-Q", 12602, "M12-Z");
            Report(12601, Now, matDefNo: 12601, prdQty: 50, qlyQty: 45);
            // This report is two years old; its rate, 27/30, is also 90%, so 45/50 = 90 holds
            // whether or not it is counted.
            Report(12602, Now.AddYears(-2), matDefNo: 12601, prdQty: 30, qlyQty: 27);
            Report(12603, Now, matDefNo: 12602, prdQty: 0, qlyQty: 0);

            var answer = Board("PullModelQualifiedData");

            Assert.Equal(90m, Value(answer, "M12-Q"));
            // A model whose reports produced nothing gets no entry.
            Assert.DoesNotContain(answer["data"], p => (string)p["label"] == "M12-Z");
        }
    }
}
