/*
 * Tests the cleanup web services, which delete route rows together with their segments and segment
 * parameters. Children go first, each level in one "delete ... in (...)" statement, and ERROR_MSG
 * lists the statements run, one per line. A cleanup can take a list of keys, a key range worked in
 * batches of a hundred, or one key through the PDM service.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class ClearDataServiceTests
    {
        private static string[] Column(string sql, params object[] values)
        {
            // Returns the first column as strings, so decimal keys compare as "9003".
            return MesServer.Query(sql, values).Select(row => row[0].ToString()).ToArray();
        }

        [Fact]
        public void HelloWorldAnswers()
        {
            Assert.Equal("Hello World", MesServer.Get("Services/ClearDataService.asmx/HelloWorld"));
        }

        [Fact]
        public void CleanDataByNosDeletesTheRoutesWithTheirSegmentsAndParameters()
        {
            MesServer.Execute("INSERT INTO PDM_PRODUCTION_ROUTE (PPR_NO) VALUES (@p0), (@p1), (@p2)", 9001, 9002, 9003);
            MesServer.Execute("INSERT INTO PDM_PRODUCT_SEGMENT (PS_NO, PPR_NO, PS_POS) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5), (@p6, @p7, @p8)", 9011, 9001, 1, 9012, 9002, 1, 9013, 9003, 1);
            // 参数9013的主键与另一路线的工序9013相同：只能按主键删除
            MesServer.Execute("INSERT INTO PDM_PS_PARAMETER (PAR_NO, PS_NO, PAR_POS) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5), (@p6, @p7, @p8)", 9013, 9011, 1, 9022, 9012, 1, 9023, 9013, 1);

            // A key that is not a number makes the call answer a plain message instead of JSON.
            Assert.Equal("9001,x转成decimal类型时出错", MesServer.Get("Services/ClearDataService.asmx/CleanDataByNos?tableName=PDM_PRODUCTION_ROUTE&F_PK_Column=PPR_NO&nos=9001,x"));
            // Routes 9001 and 9002 lead to segments 9011 and 9012, and these lead to parameters
            // 9013 and 9022, which are deleted from the bottom up.
            var answer = JObject.Parse(MesServer.Get("Services/ClearDataService.asmx/CleanDataByNos?tableName=PDM_PRODUCTION_ROUTE&F_PK_Column=PPR_NO&nos=9001,9002"));

            Assert.Equal("Y", (string)answer["STATUS"]);
            Assert.Equal(new[] {
                "delete from MES.[PDM_PS_PARAMETER] where [PAR_NO] in (9013,9022);执行成功",
                "delete from MES.[PDM_PRODUCT_SEGMENT] where [PS_NO] in (9011,9012);执行成功",
                "delete from MES.[PDM_PRODUCTION_ROUTE] where [PPR_NO] in (9001,9002);执行成功" },
                ((string)answer["ERROR_MSG"]).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            // Left are route 9003 with segment 9013 and parameter 9023; parameter 9013 is gone
            // while segment 9013 stays.
            Assert.Equal(new[] { "9003" }, Column("SELECT PPR_NO FROM PDM_PRODUCTION_ROUTE WHERE PPR_NO BETWEEN @p0 AND @p1", 9001, 9003));
            Assert.Equal(new[] { "9013" }, Column("SELECT PS_NO FROM PDM_PRODUCT_SEGMENT WHERE PS_NO BETWEEN @p0 AND @p1", 9011, 9013));
            Assert.Equal(new[] { "9023" }, Column("SELECT PAR_NO FROM PDM_PS_PARAMETER WHERE PAR_NO BETWEEN @p0 AND @p1", 9013, 9023));
        }

        [Fact]
        public void CleanDataDeletesTheRangeInBatchesOfAHundred()
        {
            // 9100, 9250 and 9300 fall in the range, and 9301 lies just beyond it. Segment 9260
            // hangs on 9250, and segment 9311 on 9301.
            MesServer.Execute("INSERT INTO PDM_PRODUCTION_ROUTE (PPR_NO) VALUES (@p0), (@p1), (@p2), (@p3)", 9100, 9250, 9300, 9301);
            MesServer.Execute("INSERT INTO PDM_PRODUCT_SEGMENT (PS_NO, PPR_NO, PS_POS) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5)", 9260, 9250, 1, 9311, 9301, 1);

            string answer = MesServer.Get("Services/ClearDataService.asmx/CleanData?tableName=PDM_PRODUCTION_ROUTE&F_PK_Column=PPR_NO&min=9100&max=9300");

            // The answer is one JSON object per batch, with a line of 94 dashes between them. The
            // range 9100–9300 gives three batches, with 9300 alone in the last, and segment 9260
            // goes in the second with its route 9250.
            var batches = answer.Split(new[] { new string('-', 94) }, StringSplitOptions.RemoveEmptyEntries).Select(JObject.Parse).ToArray();
            Assert.Equal(3, batches.Length);
            Assert.Equal("delete from MES.[PDM_PRODUCTION_ROUTE] where [PPR_NO] in (9300);执行成功" + Environment.NewLine, (string)batches[2]["ERROR_MSG"]);
            Assert.Contains("delete from MES.[PDM_PRODUCT_SEGMENT] where [PS_NO] in (9260);执行成功", (string)batches[1]["ERROR_MSG"]);
            // Route 9301 and its segment 9311 lie outside the range and stay.
            Assert.Equal(new[] { "9301" }, Column("SELECT PPR_NO FROM PDM_PRODUCTION_ROUTE WHERE PPR_NO BETWEEN @p0 AND @p1", 9100, 9399));
            Assert.Equal(new[] { "9311" }, Column("SELECT PS_NO FROM PDM_PRODUCT_SEGMENT WHERE PS_NO BETWEEN @p0 AND @p1", 9100, 9399));
        }

        [Fact]
        public void PdmCleanDataDeletesOneRouteWithItsRows()
        {
            MesServer.Execute("INSERT INTO PDM_PRODUCTION_ROUTE (PPR_NO) VALUES (@p0), (@p1)", 9401, 9402);
            MesServer.Execute("INSERT INTO PDM_PRODUCT_SEGMENT (PS_NO, PPR_NO, PS_POS) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5)", 9411, 9401, 1, 9412, 9402, 1);
            MesServer.Execute("INSERT INTO PDM_PS_PARAMETER (PAR_NO, PS_NO, PAR_POS) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5)", 9421, 9411, 1, 9422, 9412, 1);

            // No names a single route, so route 9402 and its segment and parameter stay.
            var answer = JObject.Parse(MesServer.Get("Services/PDMWebService.asmx/CleanData?tableName=PDM_PRODUCTION_ROUTE&F_PK_Column=PPR_NO&No=9401"));

            Assert.Equal("Y", (string)answer["STATUS"]);
            Assert.Equal(new[] { "9402" }, Column("SELECT PPR_NO FROM PDM_PRODUCTION_ROUTE WHERE PPR_NO BETWEEN @p0 AND @p1", 9401, 9402));
            Assert.Equal(new[] { "9412" }, Column("SELECT PS_NO FROM PDM_PRODUCT_SEGMENT WHERE PS_NO BETWEEN @p0 AND @p1", 9411, 9412));
            Assert.Equal(new[] { "9422" }, Column("SELECT PAR_NO FROM PDM_PS_PARAMETER WHERE PAR_NO BETWEEN @p0 AND @p1", 9421, 9422));
        }
    }
}
