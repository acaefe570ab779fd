/*
 * Exposes ASMX web methods that PDM calls through TIBCO. ReleaseBOMNotify records a notification
 * as a new, unprocessed message row. ProcessBOMFile hands a file path to
 * PDMUtils.ProcessRouteFile. FileTransferCallBack acknowledges a transfer at once and, when the
 * transfer succeeded, tells PDM on a background task that MES has the file. ReleaseBOMNotify and
 * ProcessBOMFile catch every exception and report it inside a serialized TibcoResult instead of
 * raising a SOAP fault.
 */
using System;
using System.Web;
using System.Web.Services;
using PrilaRo.Mes.Web.Basic;
using System.Security.Policy;
using PrilaRo.Mes.WebServer.Services.PDMSupport;
using PrilaRo.Mes.WebServer.Services.Support;
using PrilaRo.Mes.CustomDataModel;
using PrilaRo.Mes.DataModel;
using System.Reflection;
using PrilaRo.Mes.WebServer.Services.Common;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Xml.Serialization;
using log4net;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// PDM 下发 Web Service 服务
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class PDMWebService : System.Web.Services.WebService
    {
        /// <summary>
        /// Static logger shared by every request instance.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Prefixes for log entries.
        /// </summary>
        private static readonly string s_traceHeader = "BOMWebService: 工艺BOM下发";
        private static readonly string s_traceNotifyHeader = "BOMWebService: 工艺BOM下发通知";
        private static readonly string s_traceFileTranHeader = "DispOrderWebService: 文件传输申请执行";
        private static readonly string s_traceCallBackHeader = "DispOrderWebService: 文件传输回执通知";
        private static readonly string s_traceFileNotifyHeader = "DispOrderWebService: 文件传输完成告知";
        /// <summary>
        /// Operation name passed to TibcoPostPDM when PDM is told that a file was taken.
        /// </summary>
        private static readonly string s_pdmFileNotifyOperation = "receiveMESNotify";

        //原材料标准物料分类：原材料大部分都直接挂在这个结构下
        private MM_CLASS m_matBaseClass;

        [WebMethod]
        public string ReleaseBOMNotify(string notifyData)
        {
            // Both results are built before the try, so each branch only sets Message and
            // serializes one of them.
            TibcoResult errorResult = TibcoUtils.GenerateDefaultErrorResult();
            TibcoResult successResult = TibcoUtils.GenerateDefaultSuccessResult();
            try
            {
                log.Info(s_traceNotifyHeader + notifyData);
                //判断文件名格式
                if (string.IsNullOrEmpty(notifyData))
                {
                    errorResult.Message = "文件名不能为空！";
                    return XmlSerializeUtil.Serializer(typeof(TibcoResult), errorResult);
                }

                //创建消息对象
                DateTime now = DateTime.Now;
                // MSG_ID has one-second resolution, e.g. "ROUTE_20240101083015", so two
                // notifications in the same second share it. MSG_NO from the sequence is what
                // keeps rows distinct.
                string messageId = "ROUTE_" + now.ToString("yyyyMMddHHmmss");
                using (CustomEntities context = new CustomEntities())
                {
                    IF_PDM_NOTIFY_MESSAGE newMessage = new IF_PDM_NOTIFY_MESSAGE();
                    newMessage.MSG_NO = context.GetSequenceNextValue("USER_SEQ_NO");
                    // MSG_TIME is stored in UTC, while MSG_ID is built from local time.
                    newMessage.MSG_TIME = now.ToUniversalTime();
                    newMessage.MSG_ID = messageId;
                    newMessage.MSG_TYPE = CustomDomUtils.ProductSegmentType.Null;
                    // The row starts as New with PROC_YN "N", marking it as not yet handled. No
                    // processing of the content happens in this method.
                    newMessage.MSG_STATUS = CustomDomUtils.IntfMessageStatus.New;
                    newMessage.CONTENT = notifyData;
                    newMessage.PROC_YN = CustomDomUtils.BooleanChar.False;
                    context.IF_PDM_NOTIFY_MESSAGE.Add(newMessage);
                    context.SaveChanges();
                }
                return XmlSerializeUtil.Serializer(typeof(TibcoResult), successResult);
            }
            catch (Exception ex)
            {
                string message = string.Format("{0} ---- Error: {1}", s_traceHeader, ex.ToString());
                log.Error(message);
                // On failure, the reply echoes the raw notifyData. The exception text goes only to
                // the log.
                errorResult.Message = notifyData;
                return XmlSerializeUtil.Serializer(typeof(TibcoResult), errorResult);
            }
        }

        [WebMethod]
        public string ProcessBOMFile(string filePath)
        {
            TibcoResult errorResult = TibcoUtils.GenerateDefaultErrorResult();
            TibcoResult successResult = TibcoUtils.GenerateDefaultSuccessResult();
            try
            {
                string exceptionMessage = string.Empty;
                // Failure can come back two ways: as false with exceptionMessage, or as a thrown
                // exception. The catch below returns ex.ToString(), which includes the stack
                // trace.
                bool result = PDMUtils.ProcessRouteFile(filePath, out exceptionMessage);
                if (result)
                {
                    return XmlSerializeUtil.Serializer(typeof(TibcoResult), successResult);
                }
                else
                {
                    errorResult.Message = exceptionMessage;
                    return XmlSerializeUtil.Serializer(typeof(TibcoResult), errorResult);
                }
            }
            catch (Exception ex)
            {
                errorResult.Message = ex.ToString();
                return XmlSerializeUtil.Serializer(typeof(TibcoResult), errorResult);
            }
        }

        [WebMethod]
        public void Test(int count)
        {
            using (CustomEntities context = new CustomEntities())
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Fetches count values of LOT_SEQ_NO only to time the call. The elapsed time goes
                // to debug output and nothing is returned.
                context.GetSequenceNextValues("LOT_SEQ_NO", count);
                sw.Stop();
                System.Diagnostics.Debug.WriteLine(sw.Elapsed);
            }
        }

        /// <summary>
        /// 文件传输申请执行
        /// </summary>
        [WebMethod]
        public string FileTransferCallBack(string ReqId, string FileName, string Status, string Message, string ErrorCode, string OverToUnits, string ActivityName)
        {
            log.Info(s_traceCallBackHeader + "&ReqId=" + ReqId + "&FileName=" + FileName + "&Status="
                + Status + "&Message=" + Message + "&ErrorCode=" + ErrorCode + "&OverToUnits=" + OverToUnits + "&ActivityName=" + ActivityName);

            // Only a non-empty file name with Status "Y", compared case-insensitively, triggers
            // the notice to PDM.
            if (!string.IsNullOrEmpty(FileName) &&
                string.Equals(Status, "Y", StringComparison.CurrentCultureIgnoreCase))
            {
                // Fire-and-forget: the reply does not wait for PDM, and any failure surfaces only
                // in NotifyPostDispOrderFile's log.
                Task.Factory.StartNew(() => NotifyPostDispOrderFile(FileName));
            }

            log.Info(s_traceCallBackHeader + "&回馈TIBCO接口&FileName=" + FileName);
            // The same default acknowledgement is returned whatever Status was, so the caller
            // cannot tell from it whether a notice was started.
            return XmlSerializeUtil.Serializer(typeof(TibcoFileCallBackResult), TibcoPdmUtils.GenerateDefaultFileCallBackResult());
        }

        /// <summary>
        /// MES系统已取回文件，传回PDM
        /// </summary>
        /// <param name="FileName"></param>
        private void NotifyPostDispOrderFile(string FileName)
        {
            log.Info(s_traceFileNotifyHeader + "&开始告知PDM：" + FileName);
            try
            {
                //向PDM发布消息
                string result = TibcoPdmUtils.TibcoPostPDM(s_pdmFileNotifyOperation, FileName);
                log.Info(s_traceFileTranHeader + "&告知PDM完成：" + FileName + "&告知结果：" + result);
            }
            catch (Exception ex)
            {
                // Nothing awaits this background task, so this catch is the only place its errors
                // are recorded.
                string message = string.Format("{0} ---- Error: {1}", s_traceFileNotifyHeader, ex.ToString());
                log.Error(message);
            }
        }

        [WebMethod]
        public string CleanData(string tableName, string F_PK_Column, decimal No)
        {
            // Passes the arguments straight through and returns DeepCleanData's string unchanged.
            return DeepCleanData.CleanData(tableName, F_PK_Column, No);
        }
    }
}
