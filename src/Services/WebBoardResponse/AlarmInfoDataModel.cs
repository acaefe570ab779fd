/*
 * Carries the alarm information as a list of plain strings, serialized under the JSON name data.
 */
using System.Collections.Generic;
using System.Web;

namespace PrilaRo.Mes.WebServer.Services.WebBoardResponse
{
    /// <summary>
    /// 报警信息
    /// </summary>
    public class AlarmInfoDataModel
    {
        public List<string> data { get; set; }
    }
}
