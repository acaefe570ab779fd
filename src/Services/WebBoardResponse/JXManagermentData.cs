/*
 * Wraps the chart points that PullJXManagermentData fills with five labelled values.
 */
using System.Collections.Generic;
using System.Web;

namespace PrilaRo.Mes.WebServer.Services.WebBoardResponse
{
    /// <summary>
    /// 九新管理
    /// </summary>
    public class JXManagermentData
    {
        public List<BasicChartDataModel> data { get; set; }
    }
}
