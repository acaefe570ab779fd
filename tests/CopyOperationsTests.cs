/*
 * Drives the Copy* operations of PPEntitiesDataService, which duplicate a route, a route step, a
 * material definition, a bill of materials, a recipe or a standard process segment together with
 * their child rows and attached files. Each test inserts a source tree with fixed keys in the
 * 16000s using Insert and WriteFile, then calls Copy. It finds the copy by ReturnPK or by the new
 * ID, and uses One and Count to check that every child row was duplicated under the new key while
 * the source stays unchanged. Failure cases expect ReturnCode 0 and check that no part of the copy
 * was saved. File checks read the same Files folders whose contents the copies are expected to
 * duplicate.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class CopyOperationsTests
    {
        /// <summary>
        /// Root of the attachment store. Each file table has its own subfolder (PDM_PS_FILE,
        /// PDM_PPR_FILE, MM_DEF_FILE), and the PATH columns are relative to that subfolder.
        /// </summary>
        private static readonly string Files = Path.Combine(MesServer.Root, "src", "Desktop", "Files");

        // Calls a Copy* operation of the PP data service with the request as JSON and returns its CopyResponseModel.
        private static JObject Copy(string operation, object request)
        {
            // Serializes the request, doubles every single quote and wraps the result in single
            // quotes, so the JSON travels as one quoted string literal. For example, a value it's
            // becomes it''s inside '…'. The literal is then URL-escaped.
            string literal = "'" + JsonConvert.SerializeObject(request).Replace("'", "''") + "'";
            var response = MesServer.Send(HttpMethod.Get, "Services/PPEntitiesDataService.svc/" + operation + "?routeJson=" + Uri.EscapeDataString(literal));
            string body = response.Content.ReadAsStringAsync().Result;
            // Any status other than OK fails the test and shows the response body.
            Assert.True(response.StatusCode == HttpStatusCode.OK, body);
            // The reply wraps the answer twice: body → "d" → a property named after the operation
            // that holds a string. That string is itself the JSON of the response, hence the
            // second parse.
            return JObject.Parse((string)JObject.Parse(body)["d"][operation]);
        }

        private static void Insert(string table, string columns, params object[] values)
        {
            // Adds one placeholder per value, in order, so columns must list the same number of
            // names in the same order. Example: Insert("T", "A, B", 1, 2) runs INSERT INTO T (A,
            // B) VALUES (@p0, @p1).
            MesServer.Execute("INSERT INTO " + table + " (" + columns + ") VALUES (" + string.Join(", ", values.Select((v, i) => "@p" + i)) + ")", values);
        }

        private static object One(string sql, params object[] values)
        {
            // Single fails the test unless the query returns exactly one row; the first column of
            // that row is returned.
            return MesServer.Query(sql, values).Single()[0];
        }

        private static long Count(string sql, params object[] values)
        {
            // sql is everything after FROM: a table with its WHERE clause, or a join. The count is
            // converted to long.
            return Convert.ToInt64(One("SELECT COUNT(*) FROM " + sql, values));
        }

        private static void WriteFile(string relativePath, string text)
        {
            string path = Path.Combine(Files, relativePath);
            // Creates any missing folders so the file can sit under a PATH-style subfolder.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        private static void Succeeded(JObject answer)
        {
            // ReturnCode 1 means success; otherwise the test fails and shows ReturnErrorMessage.
            Assert.True((int)answer["ReturnCode"] == 1, (string)answer["ReturnErrorMessage"]);
        }

        // A route step 16020 ('OP10') with a parameter, an equipment with its parameter, a material, an operation,
        // a rule, a test (each with parameters where they have them) and a file; step 16021 ('OP20') after it.
        private static void MakeRoute()
        {
            // Definition 16001 is linked to route 16010 and is also OP10's material. Route 16011
            // stays empty as the target for the single-step copy.
            Insert("MM_DEFINITION", "DEF_NO, DEF_ID", 16001, "D16001");
            Insert("PDM_PRODUCTION_ROUTE", "PPR_NO, PPR_ID", 16010, "R16010");
            Insert("PDM_PRODUCTION_ROUTE", "PPR_NO, PPR_ID", 16011, "R16011");
            Insert("PDM_PPR_PARAMETER", "PAR_NO, PPR_NO, PAR_ID, PAR_POS", 16012, 16010, "TEMP", 1);
            Insert("PDM_PPR_DEF", "PPR_DEF_NO, PPR_NO, DEF_NO, PRIORITY", 16013, 16010, 16001, 1);
            Insert("PDM_PPR_DEF_REPORT", "DEF_RP_NO, PPR_NO, DEF_NO, PRIORITY, PAGE_ID", 16014, 16010, 16001, 1, "PG16");
            Insert("PDM_PRODUCT_SEGMENT", "PS_NO, PPR_NO, PS_ID, PS_POS", 16020, 16010, "OP10", 1);
            Insert("PDM_PRODUCT_SEGMENT", "PS_NO, PPR_NO, PS_ID, PS_POS", 16021, 16010, "OP20", 2);
            Insert("PDM_PS_PARAMETER", "PAR_NO, PS_NO, PAR_ID, PAR_POS", 16022, 16020, "SPEED", 1);
            Insert("PDM_PS_EQUIPMENT", "PS_EQP_NO, PS_NO, PS_EQP_ID", 16023, 16020, "EQ16");
            Insert("PDM_PS_EQP_PARAMETER", "PAR_NO, PS_EQP_NO, PAR_ID, PAR_POS", 16024, 16023, "RPM", 1);
            Insert("PDM_PS_MATERIAL", "PS_MAT_NO, PS_NO, PS_MAT_ID, MAT_DEF_NO", 16025, 16020, "M16", 16001);
            Insert("PDM_PS_MAT_PARAMETER", "PAR_NO, PS_MAT_NO, PAR_ID, PAR_POS", 16026, 16025, "LEN", 1);
            Insert("PDM_PS_OPERATION", "PS_OP_NO, PS_NO, PS_OP_ID, OP_POS", 16027, 16020, "STEP1", 1);
            Insert("PDM_PS_OP_PARAMETER", "PAR_NO, PS_OP_NO, PAR_ID, PAR_POS", 16028, 16027, "TORQUE", 1);
            Insert("PDM_PS_RULE", "RL_NO, PS_NO", 16029, 16020);
            Insert("PDM_PS_TST", "PS_TST_NO, PS_NO, TEST_ID, TEST_POS", 16030, 16020, "T16", 1);
            Insert("PDM_PS_TST_PARAMETER", "PAR_NO, PS_TST_NO, PAR_ID, PAR_POS", 16031, 16030, "DIAM", 1);
            // The file's PATH is PSFILE_{PS_NO}_{PS_ID}/{name}, and the same file is written at
            // that path under PDM_PS_FILE so the copy has content to carry.
            Insert("PDM_PS_FILE", "FILE_NO, PS_NO, FILE_NAME, PATH", 16032, 16020, "op10.txt", "PSFILE_16020_OP10/op10.txt");
            WriteFile("PDM_PS_FILE/PSFILE_16020_OP10/op10.txt", "op10 drawing");
            // The dependency and the transition both link OP10 to OP20 in the same route, so a
            // copy must remap both ends to its new steps.
            Insert("PDM_PS_DEPENDENCY", "PSD_NO, PPR_NO, SRC_PS_NO, TGT_PS_NO", 16033, 16010, 16020, 16021);
            Insert("PDM_PS_TRANSITION", "TRS_NO, TRS_ID, SRC_PS_NO, TGT_PS_NO", 16034, "TR16", 16020, 16021);
            // Route file paths follow PPRFILE_{PPR_NO}_{PPR_ID}/{name}.
            Insert("PDM_PPR_FILE", "FILE_NO, PPR_NO, FILE_NAME, PATH", 16035, 16010, "route.txt", "PPRFILE_16010_R16010/route.txt");
            WriteFile("PDM_PPR_FILE/PPRFILE_16010_R16010/route.txt", "route sheet");
        }

        [Fact]
        public void CopyRoutesAndStepsWithTheirRowsAndFiles()
        {
            MakeRoute();

            Succeeded(Copy("CopyPDM_PRODUCT_ROUTE", new { ORIGIN_PPR_NO = 16010, PPR_ID = "R16010C", PPR_NAME = "copy", USER_ID = "u16" }));
            // The new route is found by its new PPR_ID and must have a key different from the
            // source's.
            decimal route = (decimal)One("SELECT PPR_NO FROM PDM_PRODUCTION_ROUTE WHERE PPR_ID = @p0", "R16010C");
            Assert.NotEqual(16010m, route);
            // CREATE_USER is taken from the request's USER_ID.
            Assert.Equal("u16", One("SELECT CREATE_USER FROM PDM_PRODUCTION_ROUTE WHERE PPR_NO = @p0", route));
            Assert.Equal(1, Count("PDM_PPR_PARAMETER WHERE PPR_NO = @p0 AND PAR_ID = @p1", route, "TEMP"));
            Assert.Equal(1, Count("PDM_PPR_DEF WHERE PPR_NO = @p0 AND DEF_NO = @p1", route, 16001));
            Assert.Equal(1, Count("PDM_PPR_DEF_REPORT WHERE PPR_NO = @p0 AND PAGE_ID = @p1", route, "PG16"));
            // The copied steps keep their PS_IDs, so each new PS_NO is looked up by new route and
            // PS_ID.
            decimal op10 = (decimal)One("SELECT PS_NO FROM PDM_PRODUCT_SEGMENT WHERE PPR_NO = @p0 AND PS_ID = @p1", route, "OP10");
            decimal op20 = (decimal)One("SELECT PS_NO FROM PDM_PRODUCT_SEGMENT WHERE PPR_NO = @p0 AND PS_ID = @p1", route, "OP20");
            // Dependency and transition must point at the new OP10 and OP20 rather than 16020 and
            // 16021.
            Assert.Equal(1, Count("PDM_PS_DEPENDENCY WHERE PPR_NO = @p0 AND SRC_PS_NO = @p1 AND TGT_PS_NO = @p2", route, op10, op20));
            Assert.Equal(1, Count("PDM_PS_TRANSITION WHERE TRS_ID = @p0 AND SRC_PS_NO = @p1 AND TGT_PS_NO = @p2", "TR16", op10, op20));
            Assert.Equal(1, Count("PDM_PS_EQP_PARAMETER p JOIN PDM_PS_EQUIPMENT e ON e.PS_EQP_NO = p.PS_EQP_NO WHERE e.PS_NO = @p0 AND p.PAR_ID = @p1", op10, "RPM"));
            // The file path is rebuilt from the new PPR_NO and new PPR_ID, and the file's content
            // must exist at that new place.
            string routeFile = "PPRFILE_" + route + "_R16010C/route.txt";
            Assert.Equal(routeFile, One("SELECT PATH FROM PDM_PPR_FILE WHERE PPR_NO = @p0", route));
            Assert.Equal("route sheet", File.ReadAllText(Path.Combine(Files, "PDM_PPR_FILE", routeFile)));
            // A step's file path uses its new PS_NO but its unchanged PS_ID, OP10.
            string stepFile = "PSFILE_" + op10 + "_OP10/op10.txt";
            Assert.Equal(stepFile, One("SELECT PATH FROM PDM_PS_FILE WHERE PS_NO = @p0", op10));
            Assert.Equal("op10 drawing", File.ReadAllText(Path.Combine(Files, "PDM_PS_FILE", stepFile)));
            // The source route still has exactly its two steps.
            Assert.Equal(2, Count("PDM_PRODUCT_SEGMENT WHERE PPR_NO = @p0", 16010));

            // One step into another route, under a new PS_ID: its rows and its file come along, in its own folder.
            var step = Copy("CopyPDM_PRODUCT_SEGMENT", new { TARGET_PPR_NO = 16011, ORIGIN_PS_NO = 16020, PS_ID = "OP10C", PS_POS = 5, USER_ID = "u16" });
            Succeeded(step);
            // ReturnPK carries the new step's PS_NO.
            decimal copy = (decimal)step["ReturnPK"];
            // Route, PS_ID and PS_POS come from the request; PS_POS is read back as a short.
            Assert.Equal(new object[] { 16011m, "OP10C", (short)5 }, MesServer.Query("SELECT PPR_NO, PS_ID, PS_POS FROM PDM_PRODUCT_SEGMENT WHERE PS_NO = @p0", copy).Single());
            Assert.Equal(1, Count("PDM_PS_PARAMETER WHERE PS_NO = @p0 AND PAR_ID = @p1", copy, "SPEED"));
            Assert.Equal(1, Count("PDM_PS_EQP_PARAMETER p JOIN PDM_PS_EQUIPMENT e ON e.PS_EQP_NO = p.PS_EQP_NO WHERE e.PS_NO = @p0 AND p.PAR_ID = @p1", copy, "RPM"));
            Assert.Equal(1, Count("PDM_PS_MAT_PARAMETER p JOIN PDM_PS_MATERIAL m ON m.PS_MAT_NO = p.PS_MAT_NO WHERE m.PS_NO = @p0 AND m.MAT_DEF_NO = @p1 AND p.PAR_ID = @p2", copy, 16001, "LEN"));
            Assert.Equal(1, Count("PDM_PS_OP_PARAMETER p JOIN PDM_PS_OPERATION o ON o.PS_OP_NO = p.PS_OP_NO WHERE o.PS_NO = @p0 AND p.PAR_ID = @p1", copy, "TORQUE"));
            Assert.Equal(1, Count("PDM_PS_RULE WHERE PS_NO = @p0", copy));
            Assert.Equal(1, Count("PDM_PS_TST_PARAMETER p JOIN PDM_PS_TST t ON t.PS_TST_NO = p.PS_TST_NO WHERE t.PS_NO = @p0 AND p.PAR_ID = @p1", copy, "DIAM"));
            // The step's folder is named from its new key and its new PS_ID, OP10C.
            Assert.Equal("op10 drawing", File.ReadAllText(Path.Combine(Files, "PDM_PS_FILE", "PSFILE_" + copy + "_OP10C", "op10.txt")));
        }

        [Fact]
        public void CopyOfARouteOrStepThatCannotBeMadeSavesNothing()
        {
            Insert("PDM_PRODUCTION_ROUTE", "PPR_NO, PPR_ID", 16050, "R16050");
            Insert("PDM_PRODUCTION_ROUTE", "PPR_NO, PPR_ID", 16051, "R16051");
            Insert("PDM_PRODUCT_SEGMENT", "PS_NO, PPR_NO, PS_ID, PS_POS", 16052, 16050, "OP10", 1);
            Insert("PDM_PRODUCT_SEGMENT", "PS_NO, PPR_NO, PS_ID, PS_POS", 16053, 16051, "OP10", 1);
            Insert("PDM_PS_FILE", "FILE_NO, PS_NO, FILE_NAME, PATH", 16054, 16052, "a.txt", "PSFILE_16052_OP10/a.txt");
            // A dependency of the route whose target step is in another route.
            Insert("PDM_PS_DEPENDENCY", "PSD_NO, PPR_NO, SRC_PS_NO, TGT_PS_NO", 16055, 16050, 16052, 16053);

            var route = Copy("CopyPDM_PRODUCT_ROUTE", new { ORIGIN_PPR_NO = 16050, PPR_ID = "R16050C" });
            // The failure names the offending table, and neither a route R16050C nor an extra step
            // remains.
            Assert.Equal(0, (int)route["ReturnCode"]);
            Assert.Contains("PDM_PS_DEPENDENCY", (string)route["ReturnErrorMessage"]);
            Assert.Equal(0, Count("PDM_PRODUCTION_ROUTE WHERE PPR_ID = @p0", "R16050C"));
            Assert.Equal(1, Count("PDM_PRODUCT_SEGMENT WHERE PPR_NO = @p0", 16050));

            // The route the step should go into does not exist.
            var step = Copy("CopyPDM_PRODUCT_SEGMENT", new { TARGET_PPR_NO = 16099, ORIGIN_PS_NO = 16052, PS_ID = "OP16099" });
            Assert.Equal(0, (int)step["ReturnCode"]);
            Assert.Equal(0, Count("PDM_PRODUCT_SEGMENT WHERE PS_ID = @p0", "OP16099"));

            // A PS_ID that would put the step's file folder outside the PDM_PS_FILE folder.
            var escape = Copy("CopyPDM_PRODUCT_SEGMENT", new { TARGET_PPR_NO = 16051, ORIGIN_PS_NO = 16052, PS_ID = "X/../../../OP16098" });
            Assert.Equal(0, (int)escape["ReturnCode"]);
            // LIKE matches any stored form ending in OP16098, so no variant of the rejected step
            // may exist.
            Assert.Equal(0, Count("PDM_PRODUCT_SEGMENT WHERE PS_ID LIKE @p0", "%OP16098"));

            // A PS_ID that would put the step's files straight into the PDM_PS_FILE folder.
            var folder = Copy("CopyPDM_PRODUCT_SEGMENT", new { TARGET_PPR_NO = 16051, ORIGIN_PS_NO = 16052, PS_ID = "/../" });
            Assert.Equal(0, (int)folder["ReturnCode"]);
            Assert.Equal(0, Count("PDM_PRODUCT_SEGMENT WHERE PS_ID = @p0", "/../"));
        }

        [Fact]
        public void CopyMaterialDefinitionWithItsRowsAndFiles()
        {
            Insert("MM_DEFINITION", "DEF_NO, DEF_ID", 16100, "D16100");
            Insert("MM_DEFINITION", "DEF_NO, DEF_ID", 16101, "D16101");
            Insert("PDM_PRODUCTION_ROUTE", "PPR_NO, PPR_ID", 16102, "R16102");
            Insert("MM_DEF_PROPERTY", "PRP_NO, DEF_NO, PAR_ID, PAR_POS", 16103, 16100, "COLOR", 1);
            Insert("MM_DEF_REPORT", "DEF_RP_NO, DEF_NO, PAGE_ID, PRIORITY", 16104, 16100, "PG16", 1);
            Insert("MM_DEF_INSP_STANDARD", "DSTD_NO, DEF_NO, PRIORITY", 16105, 16100, 1);
            // 16100 is the predecessor and 16101 the successor, with coefficient 2.5.
            Insert("MM_DEF_TRANS_RELATION", "RELA_NO, PRED_DEF_NO, SUCC_DEF_NO, COEFFICIENT", 16106, 16100, 16101, 2.5m);
            Insert("MM_DEF_TEST", "DTST_NO, DEF_NO, TEST_ID, TEST_POS", 16107, 16100, "HARD", 1);
            Insert("MM_DEF_TST_PARAMETER", "PAR_NO, DTST_NO, PAR_ID, PAR_POS", 16108, 16107, "HRC", 1);
            Insert("PDM_PPR_DEF", "PPR_DEF_NO, PPR_NO, DEF_NO, PRIORITY", 16109, 16102, 16100, 1);
            Insert("PDM_PPR_DEF_REPORT", "DEF_RP_NO, PPR_NO, DEF_NO, PRIORITY, PAGE_ID", 16110, 16102, 16100, 1, "PG16R");
            Insert("MM_DEF_FILE", "FILE_NO, DEF_NO, FILE_NAME, PATH", 16111, 16100, "spec.txt", "DEFFILE_16100_D16100/spec.txt");
            WriteFile("MM_DEF_FILE/DEFFILE_16100_D16100/spec.txt", "material spec");

            var answer = Copy("CopyMM_DEFINITION", new { ORIGIN_DEF_NO = 16100, DEF_ID = "D16100C", DEF_NAME = "copy", USER_ID = "u16" });
            Succeeded(answer);
            // ReturnPK carries the new DEF_NO.
            decimal def = (decimal)answer["ReturnPK"];
            Assert.Equal("D16100C", One("SELECT DEF_ID FROM MM_DEFINITION WHERE DEF_NO = @p0", def));
            Assert.Equal(1, Count("MM_DEF_PROPERTY WHERE DEF_NO = @p0 AND PAR_ID = @p1", def, "COLOR"));
            Assert.Equal(1, Count("MM_DEF_REPORT WHERE DEF_NO = @p0 AND PAGE_ID = @p1", def, "PG16"));
            Assert.Equal(1, Count("MM_DEF_INSP_STANDARD WHERE DEF_NO = @p0", def));
            // The copy takes the source's side of the conversion; the other side stays.
            Assert.Equal(1, Count("MM_DEF_TRANS_RELATION WHERE PRED_DEF_NO = @p0 AND SUCC_DEF_NO = @p1 AND COEFFICIENT = @p2", def, 16101, 2.5m));
            Assert.Equal(1, Count("MM_DEF_TST_PARAMETER p JOIN MM_DEF_TEST t ON t.DTST_NO = p.DTST_NO WHERE t.DEF_NO = @p0 AND p.PAR_ID = @p1", def, "HRC"));
            // The route links of definition 16100 are duplicated onto the copy, still under route
            // 16102.
            Assert.Equal(1, Count("PDM_PPR_DEF WHERE DEF_NO = @p0 AND PPR_NO = @p1", def, 16102));
            Assert.Equal(1, Count("PDM_PPR_DEF_REPORT WHERE DEF_NO = @p0 AND PAGE_ID = @p1", def, "PG16R"));
            // The path follows DEFFILE_{DEF_NO}_{DEF_ID}/{name}, using the copy's key and ID.
            string file = "DEFFILE_" + def + "_D16100C/spec.txt";
            Assert.Equal(file, One("SELECT PATH FROM MM_DEF_FILE WHERE DEF_NO = @p0", def));
            Assert.Equal("material spec", File.ReadAllText(Path.Combine(Files, "MM_DEF_FILE", file)));

            // A file path longer than 255 bytes stops the copy before anything is saved.
            var tooLong = Copy("CopyMM_DEFINITION", new { ORIGIN_DEF_NO = 16100, DEF_ID = "D16100L" + new string('x', 250) });
            Assert.Equal(0, (int)tooLong["ReturnCode"]);
            Assert.Contains("MM_DEF_FILE", (string)tooLong["ReturnErrorMessage"]);
            // The message names MM_DEF_FILE, and no definition whose ID starts with D16100L is
            // saved.
            Assert.Equal(0, Count("MM_DEFINITION WHERE DEF_ID LIKE @p0", "D16100L%"));
        }

        [Fact]
        public void CopyBillOfMaterials()
        {
            Insert("MM_DEFINITION", "DEF_NO, DEF_ID", 16200, "D16200");
            Insert("MM_DEFINITION", "DEF_NO, DEF_ID", 16201, "D16201");
            Insert("MM_BOM", "BOM_NO, BOM_ID, DEF_NO, PRIORITY", 16202, "B16202", 16200, 1);
            Insert("MM_BOM_PROPERTY", "PRP_NO, BOM_NO, PAR_ID, PAR_POS", 16203, 16202, "LINE", 1);
            // Item material 16201 with quantity 3; its substitute below uses 16200 with quantity
            // 4.
            Insert("MM_BOM_ITEM", "BOMI_NO, BOM_NO, DEF_NO, QUANTITY", 16204, 16202, 16201, 3);
            Insert("MM_BOMI_PROPERTY", "PRP_NO, BOMI_NO, PAR_ID, PAR_POS", 16205, 16204, "POS", 1);
            Insert("MM_BOMI_SUBSTITUDE", "BOMS_NO, BOMI_NO, DEF_NO, QUANTITY, PRIORITY", 16206, 16204, 16200, 4, 1);

            // The copy takes its new BOM_ID, owner definition 16201 and VERSION "2" from the
            // request.
            var answer = Copy("CopyMM_BOM", new { ORIGIN_BOM_NO = 16202, BOM_ID = "B16202C", DEF_NO = 16201, VERSION = "2", USER_ID = "u16" });
            Succeeded(answer);
            decimal bom = (decimal)answer["ReturnPK"];
            Assert.Equal(new object[] { "B16202C", 16201m, "2" }, MesServer.Query("SELECT BOM_ID, DEF_NO, VERSION FROM MM_BOM WHERE BOM_NO = @p0", bom).Single());
            Assert.Equal(1, Count("MM_BOM_PROPERTY WHERE BOM_NO = @p0 AND PAR_ID = @p1", bom, "LINE"));
            // The copied item is found by the copy's BOM, its material and its quantity.
            decimal item = (decimal)One("SELECT BOMI_NO FROM MM_BOM_ITEM WHERE BOM_NO = @p0 AND DEF_NO = @p1 AND QUANTITY = @p2", bom, 16201, 3);
            Assert.Equal(1, Count("MM_BOMI_PROPERTY WHERE BOMI_NO = @p0 AND PAR_ID = @p1", item, "POS"));
            Assert.Equal(1, Count("MM_BOMI_SUBSTITUDE WHERE BOMI_NO = @p0 AND DEF_NO = @p1 AND QUANTITY = @p2", item, 16200, 4));
            // The source BOM still has its single item.
            Assert.Equal(1, Count("MM_BOM_ITEM WHERE BOM_NO = @p0", 16202));

            // The material definition the copy should belong to does not exist.
            var missing = Copy("CopyMM_BOM", new { ORIGIN_BOM_NO = 16202, BOM_ID = "B16299", DEF_NO = 16299 });
            Assert.Equal(0, (int)missing["ReturnCode"]);
            Assert.Equal(0, Count("MM_BOM WHERE BOM_ID = @p0", "B16299"));
            // 2 is the source item 16204 plus the first copy's item; a third would mean the failed
            // copy left an item behind.
            Assert.Equal(2, Count("MM_BOM_ITEM WHERE DEF_NO = @p0", 16201));
        }

        [Fact]
        public void CopyRecipe()
        {
            Insert("MM_DEFINITION", "DEF_NO, DEF_ID", 16300, "D16300");
            Insert("MM_RECIPE", "RCP_NO, RCP_ID, DEF_NO, PRIORITY, QUANTITY", 16301, "RCP16301", 16300, 1, 10);
            Insert("MM_RECIPE_PROPERTY", "PRP_NO, RCP_NO, PAR_ID, PAR_POS", 16302, 16301, "TEMP", 1);
            Insert("MM_RECIPE_ITEM", "RCPI_NO, RCP_NO, RCPI_ID, DEF_NO, QUANTITY, FEED_POS", 16303, 16301, "WATER", 16300, 7, 1);
            Insert("MM_RCP_ITEM_PROPERTY", "PRP_NO, RCPI_NO, PAR_ID, PAR_POS", 16304, 16303, "PURITY", 1);

            // The request's QUANTITY 20 replaces the source header's 10.
            var answer = Copy("CopyMM_RECIPE", new { ORIGIN_RCP_NO = 16301, RCP_ID = "RCP16301C", DEF_NO = 16300, QUANTITY = 20, USER_ID = "u16" });
            Succeeded(answer);
            decimal recipe = (decimal)answer["ReturnPK"];
            Assert.Equal(new object[] { "RCP16301C", 20m }, MesServer.Query("SELECT RCP_ID, QUANTITY FROM MM_RECIPE WHERE RCP_NO = @p0", recipe).Single());
            Assert.Equal(1, Count("MM_RECIPE_PROPERTY WHERE RCP_NO = @p0 AND PAR_ID = @p1", recipe, "TEMP"));
            // The item keeps the source's quantity of 7; only the header quantity changed.
            decimal item = (decimal)One("SELECT RCPI_NO FROM MM_RECIPE_ITEM WHERE RCP_NO = @p0 AND RCPI_ID = @p1 AND QUANTITY = @p2", recipe, "WATER", 7);
            Assert.Equal(1, Count("MM_RCP_ITEM_PROPERTY WHERE RCPI_NO = @p0 AND PAR_ID = @p1", item, "PURITY"));

            // The material definition the copy should belong to does not exist.
            var missing = Copy("CopyMM_RECIPE", new { ORIGIN_RCP_NO = 16301, RCP_ID = "RCP16399", DEF_NO = 16399 });
            Assert.Equal(0, (int)missing["ReturnCode"]);
            // The failure message must contain the given text.
            Assert.Contains("发生错误", (string)missing["ReturnErrorMessage"]);
            Assert.Equal(0, Count("MM_RECIPE WHERE RCP_ID = @p0", "RCP16399"));
        }

        [Fact]
        public void CopyStandardProcessSegment()
        {
            Insert("MM_DEFINITION", "DEF_NO, DEF_ID", 16400, "D16400");
            Insert("PM_PROCESS_SEGMENT", "PS_NO, PS_ID", 16401, "PM16401");
            Insert("PM_PS_PARAMETER", "PAR_NO, PS_NO, PAR_ID, PAR_POS", 16402, 16401, "SPEED", 1);
            Insert("PM_PS_EQUIPMENT", "PS_EQP_NO, PS_NO, PS_EQP_ID", 16403, 16401, "EQ16");
            Insert("PM_PS_EQP_PARAMETER", "PAR_NO, PS_EQP_NO, PAR_ID, PAR_POS", 16404, 16403, "RPM", 1);
            Insert("PM_PS_MATERIAL", "PS_MAT_NO, PS_NO, PS_MAT_ID, MAT_DEF_NO, FEED_POS", 16405, 16401, "M16", 16400, 1);
            Insert("PM_PS_MAT_PARAMETER", "PAR_NO, PS_MAT_NO, PAR_ID, PAR_POS", 16406, 16405, "LEN", 1);
            Insert("PM_PS_OPERATION", "PS_OP_NO, PS_NO, PS_OP_ID, OP_POS", 16407, 16401, "STEP1", 1);
            Insert("PM_PS_OP_PARAMETER", "PAR_NO, PS_OP_NO, PAR_ID, PAR_POS", 16408, 16407, "TORQUE", 1);
            Insert("PM_PS_RULE", "RL_NO, PS_NO", 16409, 16401);
            Insert("PM_PS_TST", "PS_TST_NO, PS_NO, TEST_ID, TEST_POS", 16410, 16401, "T16", 1);
            Insert("PM_PS_TST_PARAMETER", "PAR_NO, PS_TST_NO, PAR_ID, PAR_POS", 16411, 16410, "DIAM", 1);

            // PS_ID, PS_NAME and STD_HOUR come from the request; every child table is duplicated
            // under the new segment.
            var answer = Copy("CopyPM_PROCESS_SEGMENT", new { ORIGIN_PS_NO = 16401, PS_ID = "PM16401C", PS_NAME = "copy", STD_HOUR = 1.5m, USER_ID = "u16" });
            Succeeded(answer);
            decimal segment = (decimal)answer["ReturnPK"];
            Assert.Equal(new object[] { "PM16401C", 1.5m }, MesServer.Query("SELECT PS_ID, STD_HOUR FROM PM_PROCESS_SEGMENT WHERE PS_NO = @p0", segment).Single());
            Assert.Equal(1, Count("PM_PS_PARAMETER WHERE PS_NO = @p0 AND PAR_ID = @p1", segment, "SPEED"));
            Assert.Equal(1, Count("PM_PS_EQP_PARAMETER p JOIN PM_PS_EQUIPMENT e ON e.PS_EQP_NO = p.PS_EQP_NO WHERE e.PS_NO = @p0 AND p.PAR_ID = @p1", segment, "RPM"));
            // The copied material row still points at definition 16400.
            Assert.Equal(1, Count("PM_PS_MAT_PARAMETER p JOIN PM_PS_MATERIAL m ON m.PS_MAT_NO = p.PS_MAT_NO WHERE m.PS_NO = @p0 AND m.MAT_DEF_NO = @p1 AND p.PAR_ID = @p2", segment, 16400, "LEN"));
            Assert.Equal(1, Count("PM_PS_OP_PARAMETER p JOIN PM_PS_OPERATION o ON o.PS_OP_NO = p.PS_OP_NO WHERE o.PS_NO = @p0 AND p.PAR_ID = @p1", segment, "TORQUE"));
            Assert.Equal(1, Count("PM_PS_RULE WHERE PS_NO = @p0", segment));
            Assert.Equal(1, Count("PM_PS_TST_PARAMETER p JOIN PM_PS_TST t ON t.PS_TST_NO = p.PS_TST_NO WHERE t.PS_NO = @p0 AND p.PAR_ID = @p1", segment, "DIAM"));
            // The source segment keeps exactly its one parameter.
            Assert.Equal(1, Count("PM_PS_PARAMETER WHERE PS_NO = @p0", 16401));
        }
    }
}
