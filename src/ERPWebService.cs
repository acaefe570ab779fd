/*
 * Receives ERP production plans through an ASMX web method, deserializes and processes them with
 * ERPDataUtils, writes an interface log and returns a result text to the caller. Once processing
 * succeeds, the same raw request is forwarded on a background task to the data platform through
 * TibcoUtils, and that send is logged through DataPlatformUtils. Exceptions in the web method
 * become an error result for the caller. Exceptions in the background forwarding are only logged.
 */
using System;
using System.Threading.Tasks;
using System.Web;
using System.Web.Services;

using PrilaRo.Mes.WebServer.Services;
using PrilaRo.Mes.WebServer.Services.ERPSupport;
using PrilaRo.Mes.WebServer.Services.DataPlatform;

namespace PrilaRo.Mes.WebServer
{
    /// <summary>
    /// ERP（EBS系统）发布的Web服务
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class ERPWebService : System.Web.Services.WebService
    {
        /// <summary>
        /// One logger, keyed by the declaring type, is shared by the web method and the background
        /// send.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The two prefixes tell the ERP-receive stage and the data-platform-send stage apart in
        /// the same log file.
        /// </summary>
        private static readonly string s_tracePlanHeader = "ERP生产计划接口";
        private static readonly string s_traceDataPlatform = "数据中台接口";

        [WebMethod(Description = "ERP生产计划传输MES接口")]
        public string ReleaseProducePlan(string requestObj)
        {
            // Exceptions from deserializing, processing or logging below are turned into an error
            // result string in the catch instead of propagating to the SOAP caller.
            try
            {
                //0、将请求参数写入日志
                log.Info(string.Format("[{0}]调用方法：{1}，请求参数：{2}", s_tracePlanHeader, "ReleaseProductionPlan", requestObj));

                //1. 获取生产计划信息
                var eplan = ERPDataUtils.GetRequestObject<ERPSimplePlan>(requestObj);

                //2. 处理生产计划的信息
                ERPDataUtils.ProcessProducePlan(eplan);

                //3. 处理成功，返回成功，并记录接口日志
                var resultText = ERPDataUtils.GenerateSuccessResult();                
                // The result is generated before the interface log is written, so the logged
                // response is exactly the text returned. This path passes "F" where the catch
                // passes "E".
                ERPDataUtils.AddInterfaceLog("PLAN", "R", "F", requestObj, resultText, string.Empty);

                //3. 将响应参数写入日志，返回成功响应参数
                log.Info(string.Format("[{0}]调用方法：{1}，响应结果：{2}", s_tracePlanHeader, "ReleaseProductionPlan", resultText));

                //4. 异步重新发布生产到数据中台
                Task.Factory.StartNew(() => RepostProducePlanToDataPlatform(requestObj));

                //5. 返回处理结果
                return resultText;
            }
            catch (Exception ex)
            {
                //4. 处理失败，返回错误，并记录接口日志
                var logErrorTxt = string.Format("[{0}]发生异常，异常内容：{1}……", s_tracePlanHeader, ex.ToString());
                // The full exception with its stack trace goes to log4net and the interface log
                // detail, while only the message is embedded in the result sent back to ERP.
                var txtErrorTxt = string.Format("[{0}]发生异常，异常内容：{1}……", s_tracePlanHeader, ex.Message);
                log.Error(logErrorTxt);
                var resultText = ERPDataUtils.GenerateErrorResult(txtErrorTxt);
                ERPDataUtils.AddInterfaceLog("PLAN", "R", "E", requestObj, resultText,logErrorTxt);

                return resultText;
            }
        }

        /// <summary>
        /// 异步重新发布生产到数据中台
        /// </summary>
        private void RepostProducePlanToDataPlatform(string requestObj)
        {
            // Nothing awaits the task that runs this method, so this catch is the only place its
            // failures are recorded.
            try
            {
                //0、将请求参数写入日志
                log.Info(string.Format("[{0}]调用方法：{1}，请求参数：{2}", s_traceDataPlatform, "ReleaseProductionPlan", requestObj));

                //1. 获取Tibco的功能号
                var tiboFunctionID = DataPlatformUtils.TIBCO_FUNC_ID_ERP_PLAN;
                //2. 发送数据到TIBCO
                var responseResult = TibcoUtils.TibcoPostDataPlatform(tiboFunctionID, requestObj, string.Empty);
                // The same "PLAN" key is used as on the receive side, with "S" in place of "R",
                // and TIBCO's response text is stored.
                DataPlatformUtils.AddInterfaceLog("PLAN", "S", "F", requestObj, responseResult, string.Empty);

                //3. 将响应参数写入日志，返回成功响应参数
                log.Info(string.Format("[{0}]调用方法：{1}，响应结果：{2}", s_traceDataPlatform, "ReleaseProductionPlan", responseResult));
            }
            catch (Exception ex)
            {
                var logErrorTxt = string.Format("[{0}]发生异常，异常内容：{1}……", s_traceDataPlatform, ex.ToString());
                var txtErrorTxt = string.Format("[{0}]发生异常，异常内容：{1}……", s_traceDataPlatform, ex.Message);
                log.Error(logErrorTxt);
                // Unlike the web method's error path, the response column is left empty and the
                // short message, not the stack trace, is stored as the detail.
                DataPlatformUtils.AddInterfaceLog("PLAN", "S", "E", requestObj, string.Empty,txtErrorTxt);
            }
        }
    }
}
