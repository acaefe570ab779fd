/*
 * One web method parses a year and reads that year's inspection rows in time order. It maps each
 * row to a DeviceIntegRecord and returns the list as a JSON string. The entity context is created
 * and disposed within each call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.Xml.Serialization;
using PrilaRo.Mes.CustomDataModel;
using Newtonsoft.Json;
using PrilaRo.Mes.WebServer.Services.Integration;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// IntegrationCenterService 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.Web.Script.Services.ScriptService]
    [ToolboxItem(false)]
    public class IntegrationCenterService : System.Web.Services.WebService
    {
        #region 获取鼓风机检测
        [WebMethod]
        public string getZDCJS(string year)
        {
            #region 定义返回接口类型
            List<DeviceIntegRecord> list;
            #endregion
            try
            {
                #region 定义查询条件
                short conYear;
                if (string.IsNullOrEmpty(year)) throw new Exception("请求参数：查询年度不能为空！");
                // Non-numeric text throws FormatException, and values outside -32768..32767 throw
                // OverflowException, so "40000" fails.
                conYear = Convert.ToInt16(year);
                #endregion
                list = new List<DeviceIntegRecord>();
                using (CustomEntities usingContext = new CustomEntities())
                {
                    // The filter and sort run in the query before ToList loads the rows.
                    List<USER_DEV_INTE_RECORD> recordViews = usingContext.USER_DEV_INTE_RECORD.Where(p => p.REC_YEAR == conYear).OrderBy(p => p.REC_TIME).ToList();
                    // An empty result only skips the loop; the method still returns "[]".
                    if (recordViews.Any())
                    {
                        DeviceIntegRecord integItem;
                        foreach(USER_DEV_INTE_RECORD item in  recordViews)
                        {
                            integItem = new DeviceIntegRecord();
                            // A null year or month becomes 0 in the output.
                            integItem.YEAR = item.REC_YEAR ?? 0;
                            integItem.MONTH = item.REC_MONTH ?? 0;
                            integItem.CSMC = item.PAR_NAME;
                            integItem.SBMC = item.EQP_NAME;
                            // ToLocalTime treats a value of unspecified kind as UTC, so the shown
                            // date depends on the server's time zone.
                            integItem.JCSJ = item.REC_TIME.ToLocalTime().ToString("yyyy-MM-dd");
                            list.Add(integItem);
                        }
                    }
                }
                return JsonConvert.SerializeObject(list);
            }
            catch(Exception ex)
            {
                // Any failure, including the empty-year message, leaves the web method as an
                // exception.
                throw ex;
            }
        }
        #endregion
    }
}
