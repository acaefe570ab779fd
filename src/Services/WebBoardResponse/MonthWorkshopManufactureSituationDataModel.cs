/*
 * Wraps the chart points for this month's workshop manufacturing in one list, serialized under the
 * JSON name data.
 */
using System.Collections.Generic;
using System.Web;

namespace PrilaRo.Mes.WebServer.Services.WebBoardResponse
{
    /// <summary>
    /// 本月车间制造情况
    /// </summary>
    public class MonthWorkshopManufactureSituationDataModel
    {
        public List<BasicChartDataModel> data { get; set; }
    }
}
