/*
 * Wraps the generated TIBCO bus client to post business data or files from MES to other systems,
 * chiefly the data platform. Each call opens a new client in a using block, so the client is
 * disposed after one request. The MES organization and system IDs are read from web.config app
 * settings on each access and are shared with TibcoPdmUtils. TibcoPost returns the bus reply as
 * serialized TibcoResult XML, while the other send methods return the client's string as it is.
 */
using PrilaRo.Mes.WebServer.TibcoServiceReference;
using System.Web.Configuration;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// 通过TIBCO总线向SAP、数据中台发送消息
    /// </summary>
    public static class TibcoUtils
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        //数据中台在总线上的系统号，文件传输结果回调的操作
        private const string s_dataPlatformSysID = "INDATAX";
        /// <summary>
        /// Sent as the callback operation with every data platform file transfer, so the bus
        /// reports the transfer result to that operation.
        /// </summary>
        private const string s_dataPlatformFileCallBack = "DPMFileTransCallBack";

        /// <summary>
        /// 默认失败结果
        /// </summary>
        public static TibcoResult GenerateDefaultErrorResult()
        {
            // In TibcoResult, Status "N" marks failure and "Y" marks success.
            return new TibcoResult() { Status = "N" };
        }

        /// <summary>
        /// 默认成功结果
        /// </summary>
        public static TibcoResult GenerateDefaultSuccessResult()
        {
            return new TibcoResult() { Status = "Y" };
        }

        /// <summary>
        /// 发送业务数据，返回总线的响应（TibcoResult的XML，BizData为接收方的回复）
        /// </summary>
        public static string TibcoPost(string fromUnit, string toUnit, string fromSys, string toSys, string operation, string bizData, string key)
        {
            using (portTypeClient client = new portTypeClient())
            {
                TibcoResult result = new TibcoResult();
                string message, resBizData, reqId, errorCode, overToUnits, activityName;
                // The return value of bizOperationV1 becomes Status, and the six out values are
                // copied into the result below, so the caller gets one XML document instead of
                // separate outputs.
                result.Status = client.bizOperationV1(fromUnit, toUnit, fromSys, toSys, operation, key, bizData,
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                    out message, out resBizData, out reqId, out errorCode, out overToUnits, out activityName);
                result.Message = message;
                result.BizData = resBizData;
                result.ReqId = reqId;
                result.ErrorCode = errorCode;
                result.OverToUnits = overToUnits;
                result.ActivityName = activityName;
                // Serialization happens inside the using block after the call returns, so a call
                // that throws skips it and the exception reaches the caller.
                return XmlSerializeUtil.Serializer(typeof(TibcoResult), result);
            }
        }

        /// <summary>
        /// 向数据中台发送业务数据
        /// </summary>
        public static string TibcoPostDataPlatform(string funcId, string bizData, string key)
        {
            using (portTypeClient client = new portTypeClient())
            {
                // Unlike TibcoPost, the routing is fixed: the MES organization is both sender and
                // receiver unit, MES is the sending system and the data platform is the target.
                return client.bizOperation(MesOrganizationID, MesOrganizationID, MesInfoSystemID, s_dataPlatformSysID, funcId, key, bizData,
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// 向数据中台发送文件（文件传输结果回调DPMFileTransCallBack）
        /// </summary>
        public static string TibcoPostDataPlatformFile(string fileName, string bizData, string secrets, string key)
        {
            // The file name is logged before the transfer, so the attempt is recorded even if the
            // call throws.
            log.Info("[数据中台接口]发送文件：" + fileName);
            using (portTypeClient client = new portTypeClient())
            {
                return client.fileTransferOperation(MesOrganizationID, MesOrganizationID, MesInfoSystemID, s_dataPlatformSysID,
                    fileName, bizData, s_dataPlatformFileCallBack, secrets, key);
            }
        }

        internal static string MesOrganizationID
        {
            // Read on every access, and a missing key gives null, which is passed to the bus
            // unchanged.
            get { return WebConfigurationManager.AppSettings["TIBCO_MES_ORG_ID"]; }
        }

        internal static string MesInfoSystemID
        {
            get { return WebConfigurationManager.AppSettings["TIBCO_MES_SYS_ID"]; }
        }
    }
}
