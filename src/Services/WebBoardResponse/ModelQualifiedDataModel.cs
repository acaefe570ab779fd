/*
 * Wraps the model pass-rate chart points in one list, serialized under the JSON name data.
 */
using System.Collections.Generic;
using System.Web;

namespace PrilaRo.Mes.WebServer.Services.WebBoardResponse
{
    /// <summary>
    /// 型号合格率
    /// </summary>
    public class ModelQualifiedDataModel
    {
        public List<BasicChartDataModel> data { get; set; }
    }
}
