/*
 * Wraps the monthly work-hour trend chart points in one list, serialized under the JSON name data.
 */
using System.Collections.Generic;
using System.Web;

namespace PrilaRo.Mes.WebServer.Services.WebBoardResponse
{
    /// <summary>
    /// 月工时趋势
    /// </summary>
    public class MonthHoursTendDataModel
    {
        public List<BasicChartDataModel> data { get; set; }
    }
}
