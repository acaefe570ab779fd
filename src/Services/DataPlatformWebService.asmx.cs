/*
 * Answers data-platform queries for production orders, material structures, segment results,
 * production reports and inspection orders, and acknowledges file transfer callbacks. Each query
 * follows one fixed path: log the raw request, parse its JSON into a CommonRequest date range,
 * fetch records through DataPlatformUtils, serialize them to JSON, wrap that in a success
 * TibcoResult and return it serialized to XML. Every query is also recorded through
 * DataPlatformUtils.AddInterfaceLog under a short interface code, with status F on success and E
 * on failure. The inspection query also starts a background task that posts attachment packages
 * for the returned orders. That task finishes independently of the reply.
 */
using PrilaRo.Mes.Business.Service;
using PrilaRo.Mes.DataModel;
using PrilaRo.Mes.WebServer.Services;
using PrilaRo.Mes.WebServer.Services.DataPlatform;
using PrilaRo.Mes.WebServer.StreamTransferService;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Web.Services;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// DataPlatformWebService 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class DataPlatformWebService : System.Web.Services.WebService
    {
        #region 日志

        /// <summary>
        /// A single logger is shared by all requests and keyed to this class type. It receives each
        /// request text and, on success, the full XML response.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Bracketed prefix on every query log line and error message, which sets these entries
        /// apart from the callback lines.
        /// </summary>
        private static readonly string s_traceDataPlatform = "数据中台接口";
        /// <summary>
        /// Prefix for file transfer callback log lines, followed by &amp;-joined name=value pairs.
        /// </summary>
        private static readonly string s_traceCallBackHeader = "数据中台接口文件传输回执";
        /// <summary>
        /// Stored as the response in successful interface log records in place of the serialized
        /// data packet, which is written only to the text log.
        /// </summary>
        private static readonly string s_responseSubstitute = "成功(数据包正文省略)";
        #endregion

        /// <summary>
        /// 生产工单
        /// </summary>
        /// <param name="requestObj">{"START_TIME":"YYYY-mm-dd","END_TIME":"YYYY-mm-dd"}</param>
        /// <returns></returns>
        [WebMethod(Description = "查询生产工单")]
        public string GetProductionOrders(string requestObj)
        {
            try
            {
                log.Info($"[{s_traceDataPlatform}]调用方法：{nameof(GetProductionOrders)}，请求参数：{requestObj}");
                // The JSON shape is the one given in the param comment; if parsing throws, the
                // catch block below builds the error reply.
                var request = DataPlatformUtils.GetRequestObject<CommonRequest>(requestObj);
                var productionOrders = DataPlatformUtils.GetProductionOrders(request);
                // Records travel as a JSON string inside the XML TibcoResult, so callers decode
                // the XML first and then the JSON.
                var jsonResults = JsonConvert.SerializeObject(productionOrders);
                TibcoResult resultObj = DataPlatformUtils.GenerateSuccessResult(jsonResults);
                var response = XmlSerializeUtil.Serializer(typeof(TibcoResult), resultObj);
                // Written before the final log line; if this call throws, the catch block writes a
                // second record for the same request with status E.
                DataPlatformUtils.AddInterfaceLog("PO", "R", "F", requestObj, s_responseSubstitute, string.Empty);
                // The full response is kept only in the text log, matching the substitute text
                // stored in the interface record.
                log.Info($"[{s_traceDataPlatform}]调用方法：{nameof(GetProductionOrders)}，响应结果：{response}");
                return response;
            }
            catch (Exception ex)
            {
                // One exception yields two messages. The full text with stack trace goes to the
                // text log and the interface record, while only ex.Message reaches the caller.
                string innerMessage = $"[{s_traceDataPlatform}]发生异常，异常内容：{ex.ToString()}……";
                string strOutputMessage = $"[{s_traceDataPlatform}]发生异常，异常内容：{ex.Message}……";
                log.Error(innerMessage);
                var resultObj = DataPlatformUtils.GenerateErrorResult(strOutputMessage);
                var response = XmlSerializeUtil.Serializer(typeof(TibcoResult), resultObj);
                // Unlike the success path, the error record stores the actual serialized error
                // response.
                DataPlatformUtils.AddInterfaceLog("PO", "R", "E", requestObj, response, innerMessage);
                return response;
            }
        }

        /// <summary>
        /// 实物BOM
        /// </summary>
        /// <param name="requestObj">{"START_TIME":"YYYY-mm-dd","END_TIME":"YYYY-mm-dd"}</param>
        /// <returns></returns>
        [WebMethod(Description = "查询实物BOM")]
        public string GetMaterialStructures(string requestObj)
        {
            try
            {
                log.Info($"[{s_traceDataPlatform}]调用方法：{nameof(GetMaterialStructures)}，请求参数：{requestObj}");
                // Same path as GetProductionOrders, recorded under interface code STRU.
                var request = DataPlatformUtils.GetRequestObject<CommonRequest>(requestObj);
                var materialStructures = DataPlatformUtils.GetMaterialStructures(request);
                var jsonResults = JsonConvert.SerializeObject(materialStructures);
                TibcoResult resultObj = DataPlatformUtils.GenerateSuccessResult(jsonResults);
                var response = XmlSerializeUtil.Serializer(typeof(TibcoResult), resultObj);
                DataPlatformUtils.AddInterfaceLog("STRU", "R", "F", requestObj, s_responseSubstitute, string.Empty);
                log.Info($"[{s_traceDataPlatform}]调用方法：{nameof(GetMaterialStructures)}，响应结果：{response}");
                return response;
            }
            catch (Exception ex)
            {
                string innerMessage = $"[{s_traceDataPlatform}]发生异常，异常内容：{ex.ToString()}……";
                string strOutputMessage = $"[{s_traceDataPlatform}]发生异常，异常内容：{ex.Message}……";
                log.Error(innerMessage);
                var resultObj = DataPlatformUtils.GenerateErrorResult(strOutputMessage);
                var response = XmlSerializeUtil.Serializer(typeof(TibcoResult), resultObj);
                DataPlatformUtils.AddInterfaceLog("STRU", "R", "E", requestObj, response, innerMessage);
                return response;
            }
        }

        /// <summary>
        /// 生产制造
        /// </summary>
        /// <param name="requestObj">{"START_TIME":"YYYY-mm-dd","END_TIME":"YYYY-mm-dd"}</param>
        /// <returns></returns>
        [WebMethod(Description = "查询生产制造信息")]
        public string GetSegmentResults(string requestObj)
        {
            try
            {
                log.Info($"[{s_traceDataPlatform}]调用方法：{nameof(GetSegmentResults)}，请求参数：{requestObj}");
                // Same path as GetProductionOrders, recorded under interface code SR.
                var request = DataPlatformUtils.GetRequestObject<CommonRequest>(requestObj);
                var segmentResults = DataPlatformUtils.GetSegmentResults(request);
                var jsonResults = JsonConvert.SerializeObject(segmentResults);
                TibcoResult resultObj = DataPlatformUtils.GenerateSuccessResult(jsonResults);
                var response = XmlSerializeUtil.Serializer(typeof(TibcoResult), resultObj);
                DataPlatformUtils.AddInterfaceLog("SR", "R", "F", requestObj, s_responseSubstitute, string.Empty);
                log.Info($"[{s_traceDataPlatform}]调用方法：{nameof(GetSegmentResults)}，响应结果：{response}");
                return response;
            }
            catch (Exception ex)
            {
                string innerMessage = $"[{s_traceDataPlatform}]发生异常，异常内容：{ex.ToString()}……";
                string strOutputMessage = $"[{s_traceDataPlatform}]发生异常，异常内容：{ex.Message}……";
                log.Error(innerMessage);
                var resultObj = DataPlatformUtils.GenerateErrorResult(strOutputMessage);
                var response = XmlSerializeUtil.Serializer(typeof(TibcoResult), resultObj);
                DataPlatformUtils.AddInterfaceLog("SR", "R", "E", requestObj, response, innerMessage);
                return response;
            }
        }

        /// <summary>
        /// 生产汇报
        /// </summary>
        /// <param name="requestObj">{"START_TIME":"YYYY-mm-dd","END_TIME":"YYYY-mm-dd"}</param>
        /// <returns></returns>
        [WebMethod(Description = "查询生产汇报信息")]
        public string GetProductionReports(string requestObj)
        {
            try
            {
                log.Info($"[{s_traceDataPlatform}]调用方法：{nameof(GetProductionReports)}，请求参数：{requestObj}");
                // Same path as GetProductionOrders, recorded under interface code PR.
                var request = DataPlatformUtils.GetRequestObject<CommonRequest>(requestObj);
                var productionReports = DataPlatformUtils.GetProductionReports(request);
                var jsonResults = JsonConvert.SerializeObject(productionReports);
                TibcoResult resultObj = DataPlatformUtils.GenerateSuccessResult(jsonResults);
                var response = XmlSerializeUtil.Serializer(typeof(TibcoResult), resultObj);
                DataPlatformUtils.AddInterfaceLog("PR", "R", "F", requestObj, s_responseSubstitute, string.Empty);
                log.Info($"[{s_traceDataPlatform}]调用方法：{nameof(GetProductionReports)}，响应结果：{response}");
                return response;
            }
            catch (Exception ex)
            {
                string innerMessage = $"[{s_traceDataPlatform}]发生异常，异常内容：{ex.ToString()}……";
                string strOutputMessage = $"[{s_traceDataPlatform}]发生异常，异常内容：{ex.Message}……";
                log.Error(innerMessage);
                var resultObj = DataPlatformUtils.GenerateErrorResult(strOutputMessage);
                var response = XmlSerializeUtil.Serializer(typeof(TibcoResult), resultObj);
                DataPlatformUtils.AddInterfaceLog("PR", "R", "E", requestObj, response, innerMessage);
                return response;
            }
        }

        /// <summary>
        /// 生产检验
        /// </summary>
        /// <param name="requestObj">{"START_TIME":"YYYY-mm-dd","END_TIME":"YYYY-mm-dd"}</param>
        /// <returns></returns>
        [WebMethod(Description = "查询生产检验信息")]
        public string GetInspectOrders(string requestObj)
        {
            try
            {
                log.Info($"[{s_traceDataPlatform}]调用方法：{nameof(GetInspectOrders)}，请求参数：{requestObj}");
                var request = DataPlatformUtils.GetRequestObject<CommonRequest>(requestObj);
                // The list itself is kept, not just its JSON, because the background file posting
                // below reuses it.
                var responseBody = DataPlatformUtils.GetInspectOrders(request);
                var jsonResults = JsonConvert.SerializeObject(responseBody);
                TibcoResult resultObj = DataPlatformUtils.GenerateSuccessResult(jsonResults);
                var response = XmlSerializeUtil.Serializer(typeof(TibcoResult), resultObj);
                DataPlatformUtils.AddInterfaceLog("INSP", "R", "F", requestObj, s_responseSubstitute, string.Empty);
                log.Info($"[{s_traceDataPlatform}]调用方法：{nameof(GetInspectOrders)}，响应结果：{response}");
                // File posting starts only after the response and interface record are built, and
                // only for a non-empty list. The reply returns without waiting, so a posting
                // failure never changes it and is only logged inside PostInspectOrderFiles.
                if (responseBody != null && responseBody.Count > 0)
                    System.Threading.Tasks.Task.Factory.StartNew(() => PostInspectOrderFiles(responseBody));
                return response;
            }
            catch (Exception ex)
            {
                // Same error pattern under code INSP; an exception raised before the task starts
                // means no attachment packages are posted.
                string innerMessage = $"[{s_traceDataPlatform}]发生异常，异常内容：{ex.ToString()}……";
                string strOutputMessage = $"[{s_traceDataPlatform}]发生异常，异常内容：{ex.Message}……";
                log.Error(innerMessage);
                var resultObj = DataPlatformUtils.GenerateErrorResult(strOutputMessage);
                var response = XmlSerializeUtil.Serializer(typeof(TibcoResult), resultObj);
                DataPlatformUtils.AddInterfaceLog("INSP", "R", "E", requestObj, response, innerMessage);
                return response;
            }
        }

        /// <summary>
        /// 文件发送结果回调
        /// </summary>
        /// <param name="ReqId"></param>
        /// <param name="FileName"></param>
        /// <param name="Status"></param>
        /// <param name="Message"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="OverToUnits"></param>
        /// <param name="ActivityName"></param>
        /// <returns></returns>
        [WebMethod(Description = "文件发送结果回调")]
        public string DPMFileTransCallBack(string ReqId, string FileName, string Status, string Message, string ErrorCode, string OverToUnits, string ActivityName)
        {
            // Logs every callback field; Status and ErrorCode are not examined, and nothing else
            // is updated.
            log.Info($"{s_traceCallBackHeader}&ReqId={ReqId}&FileName={FileName}&Status={Status}&Message={Message}&ErrorCode={ErrorCode}&OverToUnits={OverToUnits}&ActivityName={ActivityName}");
            log.Info($"{s_traceCallBackHeader}&回馈TIBCO接口&FileName={FileName}");
            // The reply is always the default TibcoPdmUtils callback result serialized to XML,
            // whatever Status reports.
            return XmlSerializeUtil.Serializer(typeof(TibcoFileCallBackResult), TibcoPdmUtils.GenerateDefaultFileCallBackResult());
        }

        #region 私有方法
        /// <summary>
        /// 组织检验附件包发送
        /// </summary>
        /// <param name="inspectOrders"></param>
        private void PostInspectOrderFiles(List<InspectOrder> inspectOrders)
        {
            // This runs on a background task with no caller waiting, so every exception is caught
            // and logged here instead of being left unobserved on the task.
            try
            {
                DataPlatformUtils.PostInspectOrderFiles(inspectOrders);
                // Written only after the whole posting call returns, as one entry with no
                // per-order detail.
                log.Info($"[{s_traceDataPlatform}]组织检验附件包发送");
            }
            catch (Exception ex)
            {
                string innerMessage = $"[{s_traceDataPlatform}]组织检验附件包发送发生异常，异常内容：{ex.ToString()}……";
                log.Error(innerMessage);
            }
        }

        #endregion
    }
}
