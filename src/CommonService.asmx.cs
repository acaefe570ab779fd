/*
 * Exposes SOAP web methods that pass lot-segment queries, unit task rollbacks, unit task XML
 * intake and report deletion notices to helper classes. None of the methods does work of its own
 * beyond shaping the reply. The query and rollback calls return the helper's string unchanged.
 * Unit task intake wraps its outcome in a TibcoResult serialized to XML, and the deletion notice
 * returns a plain text marker. In the two methods that catch exceptions, errors reach the caller
 * as text inside the normal reply rather than as SOAP faults.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;
using PrilaRo.Mes.WebServer.Services.Interafce;
using PrilaRo.Mes.WebServer.Services;
using System.Transactions;
using log4net;
using System.Reflection;
using PrilaRo.Mes.WebServer.Services.DataPlatform;
using PrilaRo.Mes.WebServer.Services.UnitTask;

namespace PrilaRo.Mes.WebServer
{
    /// <summary>
    /// 通用接口
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class CommonService : System.Web.Services.WebService
    {
        private static readonly string s_traceHeader = "通用接口";
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [WebMethod]
        public string HelloWorld()
        {
            return "Hello World";
        }


        [WebMethod]
        public string GetLotSegment(string taskID, string productCode, string pdwID, string defName, string defID, string lotID, string lotName, string posName, string posCode, string poID, string batchID, string isExist, string startTimeStr, string endTimestr, string segmentType, int pageIndex, int pageSize)
        {
            // Passes all filters and paging values straight to InterfaceSupport.GetLotSegment and
            // returns its string as is; no validation is done here.
            return InterfaceSupport.GetLotSegment(taskID, productCode, pdwID, defName, defID, lotID, batchID, lotName, posName, posCode, poID, isExist, startTimeStr, endTimestr, segmentType, pageIndex, pageSize);
        }

        /// <summary>
        /// 单元任务回退
        /// </summary>
        /// <param name="poNO"></param>
        /// <param name="posNO"></param>
        /// <param name="lotNO"></param>
        /// <param name="taskNum"></param>
        /// <returns></returns>
        [WebMethod(Description = "单元任务回退（完成->执行）")]
        public string TaskBackGoBack(decimal poNO, decimal posNO, decimal lotNO, string taskNum)
        {
            // The decimal keys and task number are forwarded untouched, and whatever string
            // UnitTaskGoBack builds becomes the reply.
            return InterfaceSupport.UnitTaskGoBack(poNO, posNO, lotNO, taskNum);
        }

        /// <summary>
        /// 单元任务数据接收
        /// </summary>
        /// <param name="xmlData"></param>
        /// <returns></returns>
        [WebMethod(Description = "单元任务接收")]
        public string ReceiveUnitTaskData(string xmlData)
        {
            string traceHeader = "UnitTaskWebService: 单元任务数据接收：";
            // Both result objects are built before the try so the catch block can reuse
            // errorResult; only one of them is serialized per call.
            var errorResult = TibcoUtils.GenerateDefaultErrorResult();
            var okResult = TibcoUtils.GenerateDefaultSuccessResult();
            try
            {
                string message;
                // A false return means the helper rejected the data without throwing; its out
                // message becomes the error text sent back, and the success reply is skipped.
                if (!UnitTaskUtils.ReceiveUnitTaskData(xmlData, out message))
                {
                    errorResult.Message = message;
                    return XmlSerializeUtil.Serializer(typeof(TibcoResult), errorResult);
                }

                var response = XmlSerializeUtil.Serializer(typeof(TibcoResult), okResult);
                return response;
            }
            catch (Exception ex)
            {
                // Unexpected exceptions are reported in the reply: the full exception text,
                // including the stack trace, is prefixed with traceHeader and returned inside the
                // serialized error result.
                string response = string.Format("{0} ---- Error: {1}", traceHeader, ex.ToString());
                errorResult.Message = response;
                return XmlSerializeUtil.Serializer(typeof(TibcoResult), errorResult);
            }
        }


        #region 数据中台接口

        /// <summary>
        /// 报工删除通知
        /// </summary>
        /// <param name="reportNumber"></param>
        /// <returns></returns>
        [WebMethod(Description = "数据中台接口-报工删除通知(报工编号逗号分隔)")]
        public string ReportDeleteNotifyDataPlatform(string reportNumber)
        {
            try
            {
                // The comma-separated numbers are passed on as one raw string; any exception from
                // the helper is caught below.
                DataPlatformUtils.ReportDeleteNotifyDataPlatform(reportNumber);
                return "SUCCEED";
            }
            catch (Exception ex)
            {
                // On failure the caller receives ex.ToString() instead of the literal SUCCEED, so
                // callers tell the two outcomes apart only by that exact string.
                return ex.ToString();
            }
        }
        #endregion

    }
}
