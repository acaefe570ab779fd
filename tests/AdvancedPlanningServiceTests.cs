/*
 * Exercises the planning web service through GET requests whose arguments travel in the query
 * string, after seeding equipment, calendars, plans and bookings straight into the database with
 * SQL. A planning transaction, created directly or by starting the engine, holds its plans and
 * resources for its horizon until it is cancelled, so the tests cancel the transactions they open.
 * The engine test traces how existing bookings, shifts, calendar changes and a plan dependency
 * shape the hours booked per day. The others check the refusals and the read-only query of booked
 * loads.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class AdvancedPlanningServiceTests
    {
        /// <summary>
        /// nameValues holds name, value pairs, and only the values are escaped. An odd last name is
        /// dropped by the integer halving. For example, ("transactionID", "", "planningObject",
        /// "{}") gives "transactionID=&amp;planningObject=%7B%7D". The answer is parsed as one JSON
        /// object.
        /// </summary>
        private static JObject Call(string method, params string[] nameValues)
        {
            var query = string.Join("&", Enumerable.Range(0, nameValues.Length / 2).Select(i => nameValues[2 * i] + "=" + Uri.EscapeDataString(nameValues[2 * i + 1])));
            return JObject.Parse(MesServer.Get("Services/AdvancedPlanningService.asmx/" + method + "?" + query));
        }

        /// <summary>
        /// Builds the request JSON by plain concatenation, so the arguments must hold no quotes or
        /// backslashes. The empty transactionID leaves the id to the service, and callers read it
        /// back from TransactionID to cancel.
        /// </summary>
        private static JObject Create(string plan, string resource, string start, string end)
        {
            string json = "{\"UserId\":\"planner\",\"ProducePlans\":[\"" + plan + "\"],\"ResourceLimits\":[\"" + resource + "\"],\"HorizonStart\":\"" + start + "\",\"HorizonEnd\":\"" + end + "\"}";
            return Call("CreatePlanningTransaction", "transactionID", "", "scheduleObjectJson", json);
        }

        [Fact]
        public void TransactionHoldsItsPlansAndResourcesUntilCancelled()
        {
            // EQP_RTID is the path of EQP_NOs from the root, each followed by a dot. APS-TA1
            // ("11500.11501.") sits under APS-TLINE, while APS-TOTHER is a root of its own.
            MesServer.Execute("INSERT INTO PM_EQUIPMENT (EQP_NO, EQP_ID, EQP_NAME, EQP_LEVEL, EQP_RTID) VALUES (@p0, @p1, @p2, @p3, @p4), (@p5, @p6, @p7, @p8, @p9), (@p10, @p11, @p12, @p13, @p14)",
                11500, "APS-TLINE", "线", "L", "11500.", 11501, "APS-TA1", "台", "A", "11500.11501.", 11510, "APS-TOTHER", "他", "L", "11510.");

            var first = Create("APS-TP1", "APS-TLINE", "2031-01-01", "2031-01-10");
            Assert.True((bool)first["IsSuccess"]);
            string firstId = (string)first["TransactionID"];

            // Same plan and same horizon, but an unrelated resource: this is refused because
            // APS-TP1 is held by the first transaction.
            var samePlan = Create("APS-TP1", "APS-TOTHER", "2031-01-01", "2031-01-10");
            Assert.False((bool)samePlan["IsSuccess"]);
            Assert.Contains("生产计划已经被占用", (string)samePlan["Message"]);
            // This is a new plan, but APS-TA1 lies under the held APS-TLINE, and 01-05..01-20
            // overlaps 01-01..01-10, so the resource claim is refused.
            var childResource = Create("APS-TP2", "APS-TA1", "2031-01-05", "2031-01-20");
            Assert.False((bool)childResource["IsSuccess"]);
            Assert.Contains("计划资源已经被占用", (string)childResource["Message"]);

            // The same claim in February no longer overlaps January, so it passes even though
            // APS-TLINE is still held. It is cancelled at once because it now holds APS-TP2, which
            // the request after the next cancel asks for again.
            var laterHorizon = Create("APS-TP2", "APS-TA1", "2031-02-01", "2031-02-05");
            Assert.True((bool)laterHorizon["IsSuccess"]);
            Assert.True((bool)Call("CancelPlanningTransaction", "transactionID", (string)laterHorizon["TransactionID"])["IsSuccess"]);

            // Releasing the first transaction frees APS-TLINE and its child, so the January claim
            // refused above now succeeds. The last cancel only releases it again, and its answer
            // is not checked.
            Assert.True((bool)Call("CancelPlanningTransaction", "transactionID", firstId)["IsSuccess"]);
            var afterCancel = Create("APS-TP2", "APS-TA1", "2031-01-05", "2031-01-20");
            Assert.True((bool)afterCancel["IsSuccess"]);
            Call("CancelPlanningTransaction", "transactionID", (string)afterCancel["TransactionID"]);
        }

        [Fact]
        public void StartPlanningEngineSchedulesInsideCalendarsAndCapacityAfterTheDependency()
        {
            // One material definition serves all three plans through DEF_NO 11001.
            MesServer.Execute("INSERT INTO MM_DEFINITION (DEF_NO, DEF_ID, DEF_NAME, VERSION, DEF_TYPE, PRD_TYPE, STATUS, UOM_ID) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                11001, "DEF-11001", "药盒", "A", "-", "-", "A", "个");
            // APS-A1 and APS-A2 sit under APS-LINE, the only resource the engine request names;
            // these two are the machines that receive bookings.
            MesServer.Execute("INSERT INTO PM_EQUIPMENT (EQP_NO, EQP_ID, EQP_NAME, EQP_LEVEL, EQP_RTID) VALUES (@p0, @p1, @p2, @p3, @p4), (@p5, @p6, @p7, @p8, @p9), (@p10, @p11, @p12, @p13, @p14)",
                11100, "APS-LINE", "总装区", "L", "11100.", 11101, "APS-A1", "装配1", "A", "11100.11101.", 11102, "APS-A2", "装配2", "A", "11100.11102.");
            // a machine not yet placed in the plant structure
            MesServer.Execute("INSERT INTO PM_EQUIPMENT (EQP_NO, EQP_ID, EQP_NAME, EQP_LEVEL, EQP_RTID) VALUES (@p0, @p1, @p2, @p3, NULL)", 11103, "APS-A3", "装配3", "A");
            // Calendar 11211 belongs to A1 and 11212 to A2, both valid through March; A3 gets no
            // calendar.
            MesServer.Execute("INSERT INTO PPA_EQP_CALENDAR (EQP_CALD_NO, EQP_NO, CALD_NO, START_TIME, END_TIME) VALUES (@p0, @p1, @p2, @p3, @p4), (@p5, @p6, @p7, @p8, @p9)",
                11201, 11101, 11211, new DateTime(2030, 3, 1), new DateTime(2030, 4, 1), 11202, 11102, 11212, new DateTime(2030, 3, 1), new DateTime(2030, 4, 1));
            // Shift numbers 11222..11227 and 11232..11237 keep the two calendars' rows apart for
            // days 2 to 7.
            for (int day = 2; day <= 7; day++)
            {
                var date = new DateTime(2030, 3, day);
                // A1: 白班8小时；A2: 22点到次日2点的夜班4小时，按6点分界属于当日
                MesServer.Execute("INSERT INTO PPA_SHIFT (SHIFT_NO, CALD_NO, START_TIME, END_TIME) VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p7)",
                    11220 + day, 11211, date.AddHours(8), date.AddHours(16), 11230 + day, 11212, date.AddHours(22), date.AddHours(26));
            }
            // Change type "D" covers A1 for all of 3-3, and type "A" covers A2 from 13:00 to 15:00
            // on 3-6. The expected result shows the first as a day without hours and the second as
            // two hours added to A2's four-hour night shift.
            MesServer.Execute("INSERT INTO PPA_EQP_CAL_CHANGE (CHG_NO, EQP_NO, CHG_TYPE, START_TIME, END_TIME) VALUES (@p0, @p1, @p2, @p3, @p4), (@p5, @p6, @p7, @p8, @p9)",
                11241, 11101, "D", new DateTime(2030, 3, 3), new DateTime(2030, 3, 4), 11242, 11102, "A", new DateTime(2030, 3, 6, 13, 0, 0), new DateTime(2030, 3, 6, 15, 0, 0));
            // EXT_VALUE01 names each plan's machine and EXT_QTY04 its hours. P1 needs 14 and P2
            // needs 6, which are the sums booked below (3+8+3 and 6), and P0's 5 matches its
            // existing booking.
            MesServer.Execute("INSERT INTO SP_PRODUCE_PLAN (PLAN_NO, PLAN_ID, DEF_NO, QUANTITY, DUE_DATE, PRIORITY, START_TIME, EXT_VALUE01, EXT_QTY04) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, NULL, @p6, @p7), (@p8, @p9, @p10, @p11, @p12, @p13, NULL, @p14, @p15), (@p16, @p17, @p18, @p19, @p20, @p21, NULL, @p22, @p23)",
                11300, "APS-P0", 11001, 10, new DateTime(2030, 3, 2), 1, "APS-A1", 5,
                11301, "APS-P1", 11001, 100, new DateTime(2030, 3, 10), 1, "APS-A1", 14,
                11302, "APS-P2", 11001, 50, new DateTime(2030, 3, 10), 0, "APS-A2", 6);
            // P0 is not in the request, but its 5 hours already on A1 on 3-2 leave A1 only 8-5=3
            // hours that day. It also comes back in Schedules as a load on a requested resource.
            MesServer.Execute("INSERT INTO SP_PROD_PLAN_SCHEDULE (SCHE_NO, PLAN_NO, EQP_NO, SCHE_DATE, WORK_HOUR) VALUES (@p0, @p1, @p2, @p3, @p4)",
                11311, 11300, 11101, new DateTime(2030, 3, 2), 5);
            // With P2 as source and P1 as target, the expected result places P2 only after P1's
            // last day, so the source plan waits on the target.
            MesServer.Execute("INSERT INTO SP_PROD_PLAN_DEPENDENCY (DEP_NO, SRC_PLAN_NO, TGT_PLAN_NO) VALUES (@p0, @p1, @p2)", 11321, 11302, 11301);

            // DateBoundHour 6 makes a day run from 06:00 to 06:00, so A2's 22:00–02:00 shift
            // counts wholly for its start date. The horizon runs from 3-2 to 3-7.
            var result = Call("StartPlanningEngine", "transactionID", "t11-engine", "planningObject",
                "{\"UserId\":\"planner\",\"ProducePlans\":[\"APS-P1\",\"APS-P2\"],\"ResourceLimits\":[\"APS-LINE\"],\"HorizonStart\":\"2030-03-02T00:00:00\",\"HorizonEnd\":\"2030-03-07T00:00:00\",\"DateBoundHour\":6}");
            // The transaction is cancelled before the asserts, so the plans and APS-LINE are
            // released even when an assert fails.
            Call("CancelPlanningTransaction", "transactionID", "t11-engine");

            Assert.True((bool)result["IsSuccess"]);
            // Each booking is flattened to "PLAN EQP MM-dd hours", with "0.##" dropping trailing
            // zeros (5.00 gives "5"). P1 gets 3 hours on 3-2, none on the down day 3-3, 8 on 3-4
            // and the last 3 on 3-5, making 14. P2 then starts on 3-6, where its 4-hour shift plus
            // 2 added hours cover its 6.
            var schedules = result["Schedules"].Select(s => string.Format("{0} {1} {2:MM-dd} {3:0.##}", s["PLAN_ID"], s["EQP_ID"], (DateTime)s["SCHE_DATE"], (decimal)s["WORK_HOUR"])).ToArray();
            // P1在已占用5小时之后用满A1当日能力、跳过停机日；P2在P1完工后的次日、A2的夜班加加班上排程
            Assert.Equal(new[] { "APS-P0 APS-A1 03-02 5", "APS-P1 APS-A1 03-02 3", "APS-P1 APS-A1 03-04 8", "APS-P1 APS-A1 03-05 3", "APS-P2 APS-A2 03-06 6" }, schedules);
        }

        [Fact]
        public void StartPlanningEngineAnswersTheErrorResult()
        {
            // Only the resource exists; no plan APS-E1 is seeded, and the third request relies on
            // that.
            MesServer.Execute("INSERT INTO PM_EQUIPMENT (EQP_NO, EQP_ID, EQP_NAME, EQP_LEVEL, EQP_RTID) VALUES (@p0, @p1, @p2, @p3, @p4)", 11700, "APS-ELINE", "线", "A", "11700.");

            // An empty plan list, with no other fields at all, is refused with this fixed message.
            var noPlans = Call("StartPlanningEngine", "transactionID", "t11-e1", "planningObject", "{\"ProducePlans\":[]}");
            Assert.False((bool)noPlans["IsSuccess"]);
            Assert.Equal("无效的计划请求，计划请求不能为空！", (string)noPlans["Message"]);

            // HorizonStart after HorizonEnd makes the request object invalid.
            var badHorizon = Call("StartPlanningEngine", "transactionID", "t11-e2", "planningObject",
                "{\"ProducePlans\":[\"APS-E1\"],\"ResourceLimits\":[\"APS-ELINE\"],\"HorizonStart\":\"2033-01-10\",\"HorizonEnd\":\"2033-01-01\"}");
            Call("CancelPlanningTransaction", "transactionID", "t11-e2");
            Assert.False((bool)badHorizon["IsSuccess"]);
            Assert.Contains("计划请求对象无效", (string)badHorizon["Message"]);

            // Horizon and resource are now valid, so the refusal comes from APS-E1 missing in
            // SP_PRODUCE_PLAN. The queue as a whole is invalid, and ScheduleLogs names the plan.
            var unknownPlan = Call("StartPlanningEngine", "transactionID", "t11-e3", "planningObject",
                "{\"ProducePlans\":[\"APS-E1\"],\"ResourceLimits\":[\"APS-ELINE\"],\"HorizonStart\":\"2033-01-01\",\"HorizonEnd\":\"2033-01-10\"}");
            Call("CancelPlanningTransaction", "transactionID", "t11-e3");
            Assert.False((bool)unknownPlan["IsSuccess"]);
            Assert.Contains("待计划队列均无效", (string)unknownPlan["Message"]);
            Assert.Contains(unknownPlan["ScheduleLogs"], l => ((string)l["Message"]).Contains("'APS-E1'的生产计划不存在"));
        }

        [Fact]
        public void QueryPlanningResultAnswersTheLoadsBookedInTheHorizon()
        {
            MesServer.Execute("INSERT INTO MM_DEFINITION (DEF_NO, DEF_ID, DEF_NAME, VERSION, DEF_TYPE, PRD_TYPE, STATUS, UOM_ID) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                11601, "DEF-11601", "药盒", "A", "-", "-", "A", "个");
            // Q1 and Q2 are separate roots, so bookings on Q2 lie outside a request limited to Q1.
            MesServer.Execute("INSERT INTO PM_EQUIPMENT (EQP_NO, EQP_ID, EQP_NAME, EQP_LEVEL, EQP_RTID) VALUES (@p0, @p1, @p2, @p3, @p4), (@p5, @p6, @p7, @p8, @p9)",
                11600, "APS-Q1", "台1", "A", "11600.", 11602, "APS-Q2", "台2", "A", "11602.");
            MesServer.Execute("INSERT INTO SP_PRODUCE_PLAN (PLAN_NO, PLAN_ID, DEF_NO, QUANTITY, DUE_DATE, PRIORITY, START_TIME, EXT_VALUE01, EXT_QTY04) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, NULL, @p6, @p7)",
                11610, "APS-QP", 11601, 10, new DateTime(2032, 5, 10), 1, "APS-Q1", 17);
            // Four bookings of the one plan: Q1 on 5-2, 5-3 and 5-9, and Q2 on 5-2.
            MesServer.Execute("INSERT INTO SP_PROD_PLAN_SCHEDULE (SCHE_NO, PLAN_NO, EQP_NO, SCHE_DATE, WORK_HOUR) VALUES (@p0, @p1, @p2, @p3, @p4), (@p5, @p6, @p7, @p8, @p9), (@p10, @p11, @p12, @p13, @p14), (@p15, @p16, @p17, @p18, @p19)",
                11611, 11610, 11600, new DateTime(2032, 5, 2), 4,
                11612, 11610, 11600, new DateTime(2032, 5, 3), 2,
                11613, 11610, 11600, new DateTime(2032, 5, 9), 8,
                11614, 11610, 11602, new DateTime(2032, 5, 2), 3);

            // No transactionID is passed. The horizon 5-1..5-5 on Q1 keeps 5-2 (4 h) and 5-3 (2
            // h); 5-9 falls after the horizon, and the 3 hours on 5-2 are on Q2.
            var result = Call("QueryPlanningResult", "planningObject", "{\"IsQueryMode\":true,\"ResourceLimits\":[\"APS-Q1\"],\"HorizonStart\":\"2032-05-01\",\"HorizonEnd\":\"2032-05-05\"}");

            Assert.True((bool)result["IsSuccess"]);
            var schedules = result["Schedules"].Select(s => string.Format("{0} {1} {2:MM-dd} {3:0.##}", s["PLAN_ID"], s["EQP_ID"], (DateTime)s["SCHE_DATE"], (decimal)s["WORK_HOUR"])).ToArray();
            Assert.Equal(new[] { "APS-QP APS-Q1 05-02 4", "APS-QP APS-Q1 05-03 2" }, schedules);
            // The same request without "IsQueryMode": true is refused.
            Assert.False((bool)Call("QueryPlanningResult", "planningObject", "{\"ResourceLimits\":[\"APS-Q1\"],\"HorizonStart\":\"2032-05-01\",\"HorizonEnd\":\"2032-05-05\"}")["IsSuccess"]);
        }
    }
}
