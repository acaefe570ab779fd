/*
 * Wraps the equipment run-status chart points in one list, serialized under the JSON name data.
 */
using System.Collections.Generic;
using System.Web;

namespace PrilaRo.Mes.WebServer.Services.WebBoardResponse
{
    /// <summary>
    /// 设备实时运行状态
    /// </summary>
    public class RunStatusDataModel
    {
        public List<BasicChartDataModel> data { get; set; }
    }
}
