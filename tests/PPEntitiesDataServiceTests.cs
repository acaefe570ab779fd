/*
 * Exercises the PPEntitiesDataService OData service of the running MES server. It covers the
 * service operations for sequences, code values, cascade deletes and production progress, and the
 * entity sets that keep files as media streams. Call sends raw HTTP requests through
 * MesServer.Send; Operation unwraps a 200 OK JSON answer; Count and AssertCascadeDeletes read row
 * counts straight from the database. Each test inserts its own rows with keys in a private range
 * (15001, 15010, ...) by MesServer.Execute, calls the service, and checks which rows and files are
 * gone and which are left. Keys travel as OData decimal literals such as 15061M.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class PPEntitiesDataServiceTests
    {
        private const string Service = "Services/PPEntitiesDataService.svc/";
        /// <summary>
        /// Namespace of the elements in the XML documents that the progress operations answer as
        /// strings.
        /// </summary>
        private static readonly XNamespace Mes = "http://www.vendor.example/MES";

        /// <summary>
        /// The body goes out as UTF-8 bytes, and a Slug header only when one is given. Status and
        /// body come back together even on failure, so tests can assert on a 500 answer.
        /// </summary>
        private static (HttpStatusCode Status, string Body) Call(HttpMethod method, string path, string body = null, string slug = null)
        {
            var headers = slug == null ? null : new Dictionary<string, string> { { "Slug", slug } };
            var response = MesServer.Send(method, Service + path, body == null ? null : Encoding.UTF8.GetBytes(body), headers);
            return (response.StatusCode, response.Content.ReadAsStringAsync().Result);
        }

        // The value a service operation answers with 200 OK.
        private static JToken Operation(string name, string query)
        {
            // The answer body becomes the assertion message, so a failing call shows the server's
            // error.
            var answer = Call(HttpMethod.Get, name + "?" + query);
            Assert.True(answer.Status == HttpStatusCode.OK, answer.Body);
            JToken d = JObject.Parse(answer.Body)["d"];
            // A single value arrives wrapped as {"d":{"Name":value}} and is taken from the
            // property named after the operation. A collection arrives as {"d":[...]} and is
            // returned as the array itself.
            return d is JObject ? d[name] : d;
        }

        private static string ErrorMessage(string body)
        {
            // Location of the text in an OData JSON error body:
            // {"error":{"message":{"value":...}}}.
            return (string)JObject.Parse(body)["error"]["message"]["value"];
        }

        private static long Count(string table, string column, decimal key)
        {
            // Only the key is a parameter, while table and column are spliced into the SQL text.
            // COUNT(*) goes through Convert.ToInt64 because its CLR type depends on the database
            // provider.
            return Convert.ToInt64(MesServer.Query("SELECT COUNT(*) FROM " + table + " WHERE " + column + " = @p0", key).Single()[0]);
        }

        // Calls a cascade, checks it answered STATUS Y and that the rows (table, key column, key) are gone.
        private static void AssertCascadeDeletes(string operation, string query, params (string Table, string Column, decimal Key)[] rows)
        {
            // Each row must exist exactly once before the call, so a zero count afterwards can
            // only come from the cascade.
            Assert.All(rows, r => Assert.Equal(1, Count(r.Table, r.Column, r.Key)));
            // The operation answers with a JSON document held in a string, which is parsed a
            // second time to reach STATUS.
            JObject answer = JObject.Parse((string)Operation(operation, query));
            Assert.Equal("Y", (string)answer["STATUS"]);
            Assert.All(rows, r => Assert.Equal(0, Count(r.Table, r.Column, r.Key)));
        }

        [Fact]
        public void SequencesAndCodeValuesAreDrawn()
        {
            // One value is drawn alone, then two in a single call; those two must differ from each
            // other and both lie above the first.
            decimal first = (decimal)Operation("GetSequenceNextValue", "sequenceName='PO_SEQ_NO'");
            var next = Operation("GetSequenceNextValues", "sequenceName='PO_SEQ_NO'&count=2").Select(v => (decimal)v).ToList();
            Assert.Equal(2, next.Distinct().Count());
            Assert.True(next.Min() > first);

            // Code rule with prefix PO-, a four-digit year and a three-digit serial whose last
            // value is 7. The next code is therefore the prefix, the current year and serial 8
            // padded to 008.
            MesServer.Execute("INSERT INTO CODE_RULE (CODE_RULE_NO, CODE_RULE_ID, PREFIX, DATE_FORMAT, SERIAL_LENGTH, LAST_SERIAL) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                15001, "T15001", "PO-", "yyyy", 3, 7);
            Assert.Equal("PO-" + DateTime.Now.Year + "008", (string)Operation("GenerateCodeValue", "codeRuleId='T15001'&bizContext=''"));

            // A count of zero is refused with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Call(HttpMethod.Get, "GetSequenceNextValues?sequenceName='PO_SEQ_NO'&count=0").Status);
        }
    
        [Fact]
        public void DeleteMM_BOMDeletesTheBomWithItsPropertiesItemsAndTheirPropertiesAndSubstitutes()
        {
            // The definition owns the BOM and is also the definition of its item; it must survive
            // the cascade.
            MesServer.Execute("INSERT INTO MM_DEFINITION (DEF_NO) VALUES (@p0)", 15060);
            MesServer.Execute("INSERT INTO MM_BOM (BOM_NO, DEF_NO, PRIORITY) VALUES (@p0, @p1, @p2)", 15061, 15060, 1);
            MesServer.Execute("INSERT INTO MM_BOM_PROPERTY (PRP_NO, BOM_NO, PAR_POS) VALUES (@p0, @p1, @p2)", 15062, 15061, 1);
            MesServer.Execute("INSERT INTO MM_BOM_ITEM (BOMI_NO, BOM_NO, DEF_NO, QUANTITY) VALUES (@p0, @p1, @p2, @p3)", 15063, 15061, 15060, 1);
            MesServer.Execute("INSERT INTO MM_BOMI_PROPERTY (PRP_NO, BOMI_NO, PAR_POS) VALUES (@p0, @p1, @p2)", 15064, 15063, 1);
            MesServer.Execute("INSERT INTO MM_BOMI_SUBSTITUDE (BOMS_NO, BOMI_NO, PRIORITY) VALUES (@p0, @p1, @p2)", 15065, 15063, 1);

            // The cascade must reach two levels: the BOM's own property and item, then the item's
            // property and substitute.
            AssertCascadeDeletes("DeleteMM_BOM", "bomNumber=15061M", ("MM_BOM", "BOM_NO", 15061), ("MM_BOM_PROPERTY", "PRP_NO", 15062),
                ("MM_BOM_ITEM", "BOMI_NO", 15063), ("MM_BOMI_PROPERTY", "PRP_NO", 15064), ("MM_BOMI_SUBSTITUDE", "BOMS_NO", 15065));
            Assert.Equal(1, Count("MM_DEFINITION", "DEF_NO", 15060));
        }

        [Fact]
        public void DeleteMM_RECIPEDeletesTheRecipeWithItsPropertiesItemsAndTheirProperties()
        {
            MesServer.Execute("INSERT INTO MM_DEFINITION (DEF_NO) VALUES (@p0)", 15070);
            MesServer.Execute("INSERT INTO MM_RECIPE (RCP_NO, DEF_NO, PRIORITY, QUANTITY) VALUES (@p0, @p1, @p2, @p3)", 15071, 15070, 1, 1);
            MesServer.Execute("INSERT INTO MM_RECIPE_PROPERTY (PRP_NO, RCP_NO, PAR_POS) VALUES (@p0, @p1, @p2)", 15072, 15071, 1);
            MesServer.Execute("INSERT INTO MM_RECIPE_ITEM (RCPI_NO, RCP_NO, FEED_POS) VALUES (@p0, @p1, @p2)", 15073, 15071, 1);
            MesServer.Execute("INSERT INTO MM_RCP_ITEM_PROPERTY (PRP_NO, RCPI_NO, PAR_POS) VALUES (@p0, @p1, @p2)", 15074, 15073, 1);

            AssertCascadeDeletes("DeleteMM_RECIPE", "recipeNumber=15071M", ("MM_RECIPE", "RCP_NO", 15071), ("MM_RECIPE_PROPERTY", "PRP_NO", 15072),
                ("MM_RECIPE_ITEM", "RCPI_NO", 15073), ("MM_RCP_ITEM_PROPERTY", "PRP_NO", 15074));
        }

        [Fact]
        public void DeletePM_PROCESS_SEGMENTDeletesTheSegmentWithItsEquipmentTheirParametersAndRules()
        {
            // A second segment, 15089, gets its own rule, 15088, so the test can check that only
            // rules of the deleted segment go. The rule rows bind as (15083, 15080) and (15088,
            // 15089).
            MesServer.Execute("INSERT INTO PM_PROCESS_SEGMENT (PS_NO) VALUES (@p0), (@p1)", 15080, 15089);
            MesServer.Execute("INSERT INTO PM_PS_EQUIPMENT (PS_EQP_NO, PS_NO) VALUES (@p0, @p1)", 15081, 15080);
            MesServer.Execute("INSERT INTO PM_PS_EQP_PARAMETER (PAR_NO, PS_EQP_NO, PAR_POS) VALUES (@p0, @p1, @p2)", 15082, 15081, 1);
            MesServer.Execute("INSERT INTO PM_PS_RULE (RL_NO, PS_NO) VALUES (@p0, @p1), (@p2, @p3)", 15083, 15080, 15088, 15089);

            AssertCascadeDeletes("DeletePM_PROCESS_SEGMENT", "segmentNumber=15080M", ("PM_PROCESS_SEGMENT", "PS_NO", 15080), ("PM_PS_EQUIPMENT", "PS_EQP_NO", 15081),
                ("PM_PS_EQP_PARAMETER", "PAR_NO", 15082), ("PM_PS_RULE", "RL_NO", 15083));
            Assert.Equal(1, Count("PM_PS_RULE", "RL_NO", 15088));
        }

        [Fact]
        public void DeletePDM_PRODCUTION_ROUTEDeletesTheRouteWithItsParametersSegmentsAndTheirRows()
        {
            // Two segments with a dependency and a transition between them and a file on the
            // second. Deleting the route must remove the rows of both segments, not only those of
            // the first.
            MesServer.Execute("INSERT INTO PDM_PRODUCTION_ROUTE (PPR_NO, PRIORITY) VALUES (@p0, @p1)", 15090, 1);
            MesServer.Execute("INSERT INTO PDM_PRODUCT_SEGMENT (PS_NO, PPR_NO, PS_POS) VALUES (@p0, @p2, @p3), (@p1, @p2, @p4)", 15091, 15092, 15090, 1, 2);
            MesServer.Execute("INSERT INTO PDM_PPR_PARAMETER (PAR_NO, PPR_NO, PAR_POS) VALUES (@p0, @p1, @p2)", 15093, 15090, 1);
            MesServer.Execute("INSERT INTO PDM_PS_OPERATION (PS_OP_NO, PS_NO, OP_POS) VALUES (@p0, @p1, @p2)", 15094, 15091, 1);
            MesServer.Execute("INSERT INTO PDM_PS_OP_PARAMETER (PAR_NO, PS_OP_NO, PAR_POS) VALUES (@p0, @p1, @p2)", 15095, 15094, 1);
            MesServer.Execute("INSERT INTO PDM_PS_DEPENDENCY (PSD_NO, PPR_NO, SRC_PS_NO, TGT_PS_NO) VALUES (@p0, @p1, @p2, @p3)", 15096, 15090, 15091, 15092);
            MesServer.Execute("INSERT INTO PDM_PS_TRANSITION (TRS_NO, SRC_PS_NO, TGT_PS_NO) VALUES (@p0, @p1, @p2)", 15097, 15091, 15092);
            MesServer.Execute("INSERT INTO PDM_PS_FILE (FILE_NO, PS_NO) VALUES (@p0, @p1)", 15098, 15092);

            AssertCascadeDeletes("DeletePDM_PRODCUTION_ROUTE", "routeNumber=15090M", ("PDM_PRODUCTION_ROUTE", "PPR_NO", 15090), ("PDM_PRODUCT_SEGMENT", "PS_NO", 15091),
                ("PDM_PRODUCT_SEGMENT", "PS_NO", 15092), ("PDM_PPR_PARAMETER", "PAR_NO", 15093), ("PDM_PS_OPERATION", "PS_OP_NO", 15094), ("PDM_PS_OP_PARAMETER", "PAR_NO", 15095),
                ("PDM_PS_DEPENDENCY", "PSD_NO", 15096), ("PDM_PS_TRANSITION", "TRS_NO", 15097), ("PDM_PS_FILE", "FILE_NO", 15098));
        }

        [Fact]
        public void DeletePDM_PRODUCT_SEGMENTDeletesTheSegmentWithItsRowsAndTransitionsButKeepsTheRoute()
        {
            // The transition starts at the kept segment 15112 and ends at the deleted 15111. It
            // must go too, so the cascade covers transitions whose target is the deleted segment.
            MesServer.Execute("INSERT INTO PDM_PRODUCTION_ROUTE (PPR_NO, PRIORITY) VALUES (@p0, @p1)", 15110, 1);
            MesServer.Execute("INSERT INTO PDM_PRODUCT_SEGMENT (PS_NO, PPR_NO, PS_POS) VALUES (@p0, @p2, @p3), (@p1, @p2, @p4)", 15111, 15112, 15110, 1, 2);
            MesServer.Execute("INSERT INTO PDM_PS_TRANSITION (TRS_NO, SRC_PS_NO, TGT_PS_NO) VALUES (@p0, @p1, @p2)", 15113, 15112, 15111);
            // Each segment has one operation; only 15114, under the deleted segment, may go.
            MesServer.Execute("INSERT INTO PDM_PS_OPERATION (PS_OP_NO, PS_NO, OP_POS) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5)", 15114, 15111, 1, 15115, 15112, 1);

            AssertCascadeDeletes("DeletePDM_PRODUCT_SEGMENT", "segmentNumber=15111M", ("PDM_PRODUCT_SEGMENT", "PS_NO", 15111), ("PDM_PS_TRANSITION", "TRS_NO", 15113),
                ("PDM_PS_OPERATION", "PS_OP_NO", 15114));
            Assert.Equal(1, Count("PDM_PRODUCT_SEGMENT", "PS_NO", 15112));
            Assert.Equal(1, Count("PDM_PS_OPERATION", "PS_OP_NO", 15115));
            Assert.Equal(1, Count("PDM_PRODUCTION_ROUTE", "PPR_NO", 15110));
        }

        [Fact]
        public void DeletePO_SEGMENTDeletesTheSegmentWithItsPropertiesDependenciesAndDispatches()
        {
            MesServer.Execute("INSERT INTO PO_PRODUCTION_ORDER (PO_NO, PO_ID, QUANTITY, DUE_DATE) VALUES (@p0, @p1, @p2, @p3)", 15010, "PO15010", 10, DateTime.Today);
            MesServer.Execute("INSERT INTO PO_SEGMENT (POS_NO, PO_NO) VALUES (@p0, @p2), (@p1, @p2)", 15011, 15012, 15010);
            MesServer.Execute("INSERT INTO PO_POS_PROPERTY (PROP_NO, POS_NO) VALUES (@p0, @p1)", 15013, 15011);
            // The dependency runs from the kept segment 15012 to the deleted 15011 and must be
            // removed as well.
            MesServer.Execute("INSERT INTO PO_POS_DEPENDENCY (DEP_NO, PO_NO, SRC_POS_NO, TGT_POS_NO) VALUES (@p0, @p1, @p2, @p3)", 15014, 15010, 15012, 15011);
            MesServer.Execute("INSERT INTO PO_DISPATCH_ORDER (DSPO_NO, POS_NO, QUANTITY) VALUES (@p0, @p1, @p2)", 15015, 15011, 5);

            AssertCascadeDeletes("DeletePO_SEGMENT", "segmentNumber=15011M", ("PO_SEGMENT", "POS_NO", 15011), ("PO_POS_PROPERTY", "PROP_NO", 15013),
                ("PO_POS_DEPENDENCY", "DEP_NO", 15014), ("PO_DISPATCH_ORDER", "DSPO_NO", 15015));
            Assert.Equal(1, Count("PO_SEGMENT", "POS_NO", 15012));
            Assert.Equal(1, Count("PO_PRODUCTION_ORDER", "PO_NO", 15010));
        }

        [Fact]
        public void DeletePPA_CALENDARDeletesTheCalendarWithItsShiftsAndEquipmentCalendars()
        {
            MesServer.Execute("INSERT INTO PM_EQUIPMENT (EQP_NO) VALUES (@p0)", 15020);
            // Two calendars with one shift each. The shift INSERT binds today (@p3) to both start
            // and end and puts shift 15024 under calendar 15022.
            MesServer.Execute("INSERT INTO PPA_CALENDAR (CALD_NO) VALUES (@p0), (@p1)", 15021, 15022);
            MesServer.Execute("INSERT INTO PPA_SHIFT (SHIFT_NO, CALD_NO, START_TIME, END_TIME) VALUES (@p0, @p1, @p3, @p3), (@p2, @p4, @p3, @p3)", 15023, 15021, 15024, DateTime.Today, 15022);
            // The equipment calendar links equipment 15020 to calendar 15021 and is expected to go
            // with that calendar.
            MesServer.Execute("INSERT INTO PPA_EQP_CALENDAR (EQP_CALD_NO, EQP_NO, CALD_NO, START_TIME, END_TIME) VALUES (@p0, @p1, @p2, @p3, @p3)", 15025, 15020, 15021, DateTime.Today);

            AssertCascadeDeletes("DeletePPA_CALENDAR", "calendarNumber=15021M", ("PPA_CALENDAR", "CALD_NO", 15021), ("PPA_SHIFT", "SHIFT_NO", 15023), ("PPA_EQP_CALENDAR", "EQP_CALD_NO", 15025));
            // The shift of the other calendar stays.
            Assert.Equal(1, Count("PPA_SHIFT", "SHIFT_NO", 15024));
        }

        [Fact]
        public void DeleteQC_STANDARDDeletesTheStandardWithItsItems()
        {
            MesServer.Execute("INSERT INTO QC_STANDARD (STD_NO) VALUES (@p0)", 15030);
            MesServer.Execute("INSERT INTO QC_STANDARD_ITEM (STDI_NO, STD_NO) VALUES (@p0, @p1)", 15031, 15030);
            MesServer.Execute("INSERT INTO MM_DEFINITION (DEF_NO) VALUES (@p0)", 15032);
            // Links a material definition to the standard; this link row is expected to be deleted
            // with the standard.
            MesServer.Execute("INSERT INTO MM_DEF_INSP_STANDARD (DSTD_NO, DEF_NO, STD_NO, PRIORITY) VALUES (@p0, @p1, @p2, @p3)", 15033, 15032, 15030, 1);

            AssertCascadeDeletes("DeleteQC_STANDARD", "standardNumber=15030M", ("QC_STANDARD", "STD_NO", 15030), ("QC_STANDARD_ITEM", "STDI_NO", 15031),
                ("MM_DEF_INSP_STANDARD", "DSTD_NO", 15033));
        }

        [Fact]
        public void DeleteQC_INSP_ORDERDeletesTheOrderWithItsTestsTheirPropertiesFilesAndSamples()
        {
            // Order 15049 gets its own test 15048, property 15047 and sample 15054, so the test
            // can check that only rows under 15040 go.
            MesServer.Execute("INSERT INTO QC_INSP_ORDER (INSP_ORDER_NO) VALUES (@p0), (@p1)", 15040, 15049);
            MesServer.Execute("INSERT INTO QC_INSP_ORDER_TEST (TEST_NO, INSP_ORDER_NO) VALUES (@p0, @p1), (@p2, @p3)", 15041, 15040, 15048, 15049);
            MesServer.Execute("INSERT INTO QC_INSP_ORDER_TEST_PROPERTY (PRP_NO, TEST_NO) VALUES (@p0, @p1), (@p2, @p3)", 15042, 15041, 15047, 15048);
            MesServer.Execute("INSERT INTO QC_INSP_ORDER_FILE (FILE_NO, INSP_ORDER_NO) VALUES (@p0, @p1)", 15043, 15040);
            MesServer.Execute("INSERT INTO MM_SAMPLE (SMP_NO, INSP_ORDER_NO) VALUES (@p0, @p1), (@p2, @p3)", 15044, 15040, 15054, 15049);
            // The result and its property hang under sample 15044, two levels below the order, and
            // must go too.
            MesServer.Execute("INSERT INTO MM_SMP_TST_RESULT (TR_NO, SMP_NO) VALUES (@p0, @p1)", 15045, 15044);
            MesServer.Execute("INSERT INTO MM_SMP_TR_PROPERTY (PRP_NO, TR_NO) VALUES (@p0, @p1)", 15046, 15045);

            AssertCascadeDeletes("DeleteQC_INSP_ORDER", "orderNumber=15040M", ("QC_INSP_ORDER", "INSP_ORDER_NO", 15040), ("QC_INSP_ORDER_TEST", "TEST_NO", 15041),
                ("QC_INSP_ORDER_TEST_PROPERTY", "PRP_NO", 15042), ("QC_INSP_ORDER_FILE", "FILE_NO", 15043), ("MM_SAMPLE", "SMP_NO", 15044),
                ("MM_SMP_TST_RESULT", "TR_NO", 15045), ("MM_SMP_TR_PROPERTY", "PRP_NO", 15046));
            Assert.Equal(1, Count("QC_INSP_ORDER_TEST_PROPERTY", "PRP_NO", 15047));
            Assert.Equal(1, Count("MM_SAMPLE", "SMP_NO", 15054));
        }

        [Fact]
        public void DeleteSTF_STAFFDeletesTheStaffWithItsDepartmentBelongings()
        {
            MesServer.Execute("INSERT INTO STF_DEPARTMENT (DEPT_NO) VALUES (@p0)", 15050);
            MesServer.Execute("INSERT INTO STF_STAFF (STF_NO, STF_ID) VALUES (@p0, @p1)", 15051, "S15051");
            MesServer.Execute("INSERT INTO STF_STAFF_BELONG (BELONG_NO, STF_NO, DEPT_NO) VALUES (@p0, @p1, @p2)", 15052, 15051, 15050);

            AssertCascadeDeletes("DeleteSTF_STAFF", "staffNumber=15051M", ("STF_STAFF", "STF_NO", 15051), ("STF_STAFF_BELONG", "BELONG_NO", 15052));
        }

        [Fact]
        public void CascadesRefuseNumbersBelowOne()
        {
            // Zero and a negative key are both refused with 500 and an error message that names
            // the refused parameter.
            foreach (var refused in new[] { ("DeleteSTF_STAFF?staffNumber=0M", "staffNumber"), ("DeletePO_SEGMENT?segmentNumber=-1M", "segmentNumber") })
            {
                var answer = Call(HttpMethod.Get, refused.Item1);
                Assert.Equal(HttpStatusCode.InternalServerError, answer.Status);
                Assert.Contains(refused.Item2, ErrorMessage(answer.Body));
            }
        }

        [Fact]
        public void ProductionOrderProgressSumsTheReportsAndDispatchesOfItsSegments()
        {
            // Order quantity 100, with two segments at positions 1 and 2.
            MesServer.Execute("INSERT INTO PO_PRODUCTION_ORDER (PO_NO, PO_ID, QUANTITY, DUE_DATE) VALUES (@p0, @p1, @p2, @p3)", 15100, "PO15100", 100, DateTime.Today);
            MesServer.Execute("INSERT INTO PO_SEGMENT (POS_NO, PO_NO, POS_ID, PS_POS) VALUES (@p0, @p2, @p3, @p4), (@p1, @p2, @p5, @p6)", 15101, 15102, 15100, "POS15101", 1, "POS15102", 2);
            // Report 15103 on the first segment produced 80, qualified 70 and scrapped 5. Report
            // 15104 on the second produced 50, qualified 45 and scrapped 2.
            MesServer.Execute("INSERT INTO PP_PRODUCTION_REPORT (PR_NO, PO_NO, POS_NO, PRA_TIME, PRD_QTY, QLY_QTY, SCRAP_QTY) VALUES (@p0, @p2, @p3, @p5, @p6, @p7, @p8), (@p1, @p2, @p4, @p5, @p9, @p10, @p11)",
                15103, 15104, 15100, 15101, 15102, DateTime.Now, 80, 70, 5, 50, 45, 2);
            // Dispatches of 90 to the first segment and 60 to the second.
            MesServer.Execute("INSERT INTO PO_DISPATCH_ORDER (DSPO_NO, POS_NO, QUANTITY) VALUES (@p0, @p2, @p4), (@p1, @p3, @p5)", 15105, 15106, 15101, 15102, 90, 60);

            XElement order = XElement.Parse((string)Operation("GetProductionOrderProgress", "productionOrderID='PO15100'"));
            Assert.Equal("false", order.Element(Mes + "Error").Value);
            // Worked from the rows above: Finished 50 and Produced 80 are the produced quantities
            // of the last and first segments, and Producing 30 = 80 - 50. Remain 20 = 100 - 80,
            // Qualify 115 = 70 + 45 and Scrap 7 = 5 + 2. The dispatch remains are 100 - 90 = 10
            // and 100 - 60 = 40, and ReportLastRemain 50 = 100 - 50.
            var expected = new Dictionary<string, decimal>
            {
                { "TotalQuantity", 100 }, { "FinishedQuantity", 50 }, { "ProducedQuantity", 80 }, { "ProducingQuantity", 30 }, { "RemainQuantity", 20 },
                { "QualifyQuantity", 115 }, { "ScrapQuantity", 7 }, { "DispatchFirstQuantity", 90 }, { "DispatchLastQuantity", 60 },
                { "DispatchFirstRemainQuantity", 10 }, { "DispatchLastRemainQuantity", 40 }, { "ReportLastRemainQuantity", 50 },
            };
            // Each expected key is read as a child of Data in the MES namespace and parsed as
            // decimal.
            Assert.All(expected, e => Assert.Equal(e.Value, decimal.Parse(order.Element(Mes + "Data").Element(Mes + e.Key).Value)));

            XElement segment = XElement.Parse((string)Operation("GetProductionOrderSegmentProgress", "orderSegmentID='POS15102'"));
            // For the last segment alone: Total is still the order's 100 and Finished its produced
            // 50, so Remain is 100 - 50. Qualify and Scrap are its own 45 and 2, and
            // DispatchRemain is 100 - 60 = 40.
            expected = new Dictionary<string, decimal>
            {
                { "TotalQuantity", 100 }, { "FinishedQuantity", 50 }, { "RemainQuantity", 50 }, { "QualifyQuantity", 45 }, { "ScrapQuantity", 2 },
                { "DispatchQuantity", 60 }, { "DispatchRemainQuantity", 40 },
            };
            Assert.All(expected, e => Assert.Equal(e.Value, decimal.Parse(segment.Element(Mes + "Data").Element(Mes + e.Key).Value)));
        }

        [Fact]
        public void ProgressOfAnUnknownIdAnswersError()
        {
            // An unknown ID still answers 200 OK, which Operation asserts. The error travels
            // inside the XML, with Error true and a message that names the ID.
            XElement order = XElement.Parse((string)Operation("GetProductionOrderProgress", "productionOrderID='PO15199'"));
            Assert.Equal("true", order.Element(Mes + "Error").Value);
            Assert.Contains("PO15199", order.Element(Mes + "ErrorMessage").Value);

            XElement segment = XElement.Parse((string)Operation("GetProductionOrderSegmentProgress", "orderSegmentID='POS15199'"));
            Assert.Equal("true", segment.Element(Mes + "Error").Value);
            Assert.Contains("POS15199", segment.Element(Mes + "ErrorMessage").Value);
        }

        [Fact]
        public void FileIsUploadedReadAndDeleted()
        {
            // Open sessions are counted before any write request, so the comparison at the end
            // covers both the POST and the DELETE.
            string openSessions = "SELECT SESSION_NO FROM USER_SESSION WHERE LOGOUT_TIME IS NULL";
            int sessionsBefore = MesServer.Query(openSessions).Count;
            MesServer.Execute("INSERT INTO QC_INSP_ORDER (INSP_ORDER_NO) VALUES (@p0)", 15201);
            // The Slug is the UTF-8 text key:path:owner written as uppercase hex, two digits per
            // byte. Here that is file key 15200, relative path insp15200/report.txt and inspection
            // order 15201.
            string slug = string.Concat(Encoding.UTF8.GetBytes("15200:insp15200/report.txt:15201").Select(b => b.ToString("X2")));
            var created = Call(HttpMethod.Post, "QC_INSP_ORDER_FILE", "inspection report", slug);
            Assert.True(created.Status == HttpStatusCode.Created, created.Body);
            // FILE_ID is expected as the file name without its extension, and the owner key comes
            // back as decimal 15201.
            Assert.Equal(new object[] { "report", "insp15200/report.txt", 15201m },
                MesServer.Query("SELECT FILE_ID, PATH, INSP_ORDER_NO FROM QC_INSP_ORDER_FILE WHERE FILE_NO = @p0", 15200).Single());
            Assert.Equal("inspection report", Call(HttpMethod.Get, "QC_INSP_ORDER_FILE(15200M)/$value").Body);
            // Content is stored under Files/<entity set>/<relative path> below src/Desktop of
            // MesServer.Root.
            string file = System.IO.Path.Combine(MesServer.Root, "src", "Desktop", "Files", "QC_INSP_ORDER_FILE", "insp15200", "report.txt");
            Assert.True(System.IO.File.Exists(file));

            // Deleting the entity answers 204 No Content and removes both the row and the file.
            Assert.Equal(HttpStatusCode.NoContent, Call(HttpMethod.Delete, "QC_INSP_ORDER_FILE(15200M)").Status);
            Assert.Equal(0, Count("QC_INSP_ORDER_FILE", "FILE_NO", 15200));
            Assert.False(System.IO.File.Exists(file));
            // each write request ends every user session it registered
            Assert.Equal(sessionsBefore, MesServer.Query(openSessions).Count);
        }

        [Fact]
        public void FilesOfRoutesStepsAndMaterialsAreUploadedReplacedAndDeleted()
        {
            // One route, one of its segments and one definition, each the owner for one of the
            // three file entity sets.
            MesServer.Execute("INSERT INTO PDM_PRODUCTION_ROUTE (PPR_NO) VALUES (@p0)", 15300);
            MesServer.Execute("INSERT INTO PDM_PRODUCT_SEGMENT (PS_NO, PPR_NO, PS_POS) VALUES (@p0, @p1, @p2)", 15301, 15300, 1);
            MesServer.Execute("INSERT INTO MM_DEFINITION (DEF_NO) VALUES (@p0)", 15302);
            // Each tuple holds the entity set, the file key and the owner key; the same upload,
            // replace and delete steps run for all three.
            foreach (var set in new[] { ("PDM_PPR_FILE", 15310, 15300), ("PDM_PS_FILE", 15311, 15301), ("MM_DEF_FILE", 15312, 15302) })
            {
                string slug = string.Concat(Encoding.UTF8.GetBytes(set.Item2 + ":f" + set.Item2 + "/a.txt:" + set.Item3).Select(b => b.ToString("X2")));
                var created = Call(HttpMethod.Post, set.Item1, "first", slug);
                Assert.True(created.Status == HttpStatusCode.Created, created.Body);
                string entity = set.Item1 + "(" + set.Item2 + "M)";
                // A PUT to $value replaces the stored content, and the new text shows both through
                // GET and in the file on disk.
                Assert.Equal(HttpStatusCode.NoContent, Call(HttpMethod.Put, entity + "/$value", "second").Status);
                Assert.Equal("second", Call(HttpMethod.Get, entity + "/$value").Body);
                string file = System.IO.Path.Combine(MesServer.Root, "src", "Desktop", "Files", set.Item1, "f" + set.Item2, "a.txt");
                Assert.Equal("second", System.IO.File.ReadAllText(file));

                // The delete must remove the row and the file on disk together.
                Assert.Equal(HttpStatusCode.NoContent, Call(HttpMethod.Delete, entity).Status);
                Assert.Equal(0, Count(set.Item1, "FILE_NO", set.Item2));
                Assert.False(System.IO.File.Exists(file));
            }
        }
    }
}
