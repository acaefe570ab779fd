/*
 * Carries this month's production as a single integer under the JSON name data.
 */
using System.Web;

namespace PrilaRo.Mes.WebServer.Services.WebBoardResponse
{
    /// <summary>
    /// 本月产量
    /// </summary>
    public class MonthProductionDataModel
    {
        public int data { get; set; }
    }
}
