/*
 * Nests labelled series for model completion: the outer list holds one entry per label, and each
 * entry carries its own list of chart points.
 */
using System.Collections.Generic;
using System.Web;

namespace PrilaRo.Mes.WebServer.Services.WebBoardResponse
{
    /// <summary>
    /// 型号完成情况
    /// </summary>
    public class ListBasicModelDataModel
    {
        public List<BasicModelDataModel> list { get; set; }

    }

    public class BasicModelDataModel
    {
        public string label { get; set; }
        public List<BasicChartDataModel> data { get; set; }
      
    }
}
