/*
 * Wraps the department execution chart points in one list, serialized under the JSON name data.
 */
using System.Collections.Generic;
using System.Web;

namespace PrilaRo.Mes.WebServer.Services.WebBoardResponse
{
    /// <summary>
    /// 部门执行情况
    /// </summary>
    public class DepartmentInfoDataModel
    {
        public List<BasicChartDataModel> data { get; set; }
    }
}
