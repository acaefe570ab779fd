/*
 * Tests getZDCJS, which answers JSON blower test records for the requested year, ordered by
 * REC_TIME.
 */
using System;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class IntegrationCenterServiceTests
    {
        [Fact]
        public void GetZDCJSAnswersTheYearsBlowerTestsInTimeOrder()
        {
            // Record 9102 has a NULL month and 9103 belongs to another year, so only 9102 and 9101
            // are expected, in time order.
            MesServer.Execute("INSERT INTO USER_DEV_INTE_RECORD (REC_NO, REC_YEAR, REC_MONTH, PAR_NAME, EQP_NAME, REC_TIME) VALUES (@p0, @p1, @p2, @p3, @p4, @p5), (@p6, @p7, NULL, @p8, @p9, @p10), (@p11, @p12, @p13, @p14, @p15, @p16)",
                9101, 2019, 6, "振动", "鼓风机1", new DateTime(2019, 6, 20, 10, 0, 0),
                9102, 2019, "噪声", "鼓风机2", new DateTime(2019, 2, 3, 9, 0, 0),
                9103, 2018, 12, "温升", "鼓风机1", new DateTime(2018, 12, 30, 8, 0, 0));

            var records = JArray.Parse(MesServer.Get("Services/IntegrationCenterService.asmx/getZDCJS?year=2019"));

            Assert.Equal(2, records.Count);
            Assert.Equal("噪声", (string)records[0]["CSMC"]);
            // The NULL month comes back as 0.
            Assert.Equal(0, (int)records[0]["MONTH"]);
            // JCSJ holds only the date part of REC_TIME.
            Assert.Equal("2019-02-03", (string)records[0]["JCSJ"]);
            Assert.Equal("鼓风机1", (string)records[1]["SBMC"]);
            Assert.Equal(2019, (int)records[1]["YEAR"]);
            // A year with no records answers an empty JSON array.
            Assert.Equal("[]", MesServer.Get("Services/IntegrationCenterService.asmx/getZDCJS?year=2017"));
        }
    }
}
