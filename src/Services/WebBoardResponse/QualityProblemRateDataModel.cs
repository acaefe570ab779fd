using System.Collections.Generic;
using System.Web;

namespace PrilaRo.Mes.WebServer.Services.WebBoardResponse
{
    /// <summary>
    /// 质量问题占比
    /// </summary>
    public class QualityProblemRateDataModel
    {
        /// <summary>
        /// 质量问题类型占比（不良项）--柱状图情况
        /// </summary>
        public List<BasicChartDataModel> data { get; set; }
    }
}
