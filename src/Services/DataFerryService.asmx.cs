/*
 * Exposes two web methods that each take a JSON request string, check and deserialize it, pass the
 * named backup file or data package to DataFerryUtils, and return a serialized DataFerryResponse.
 * Each method logs the request and the response, then records a ferry log entry. Any exception,
 * including one from logging, is caught and returned as a response with STATUS false and the
 * formatted error text, so callers always receive JSON rather than a SOAP fault. The static logger
 * and trace header are the only shared state.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Configuration;
using System.ServiceModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using log4net;
using PrilaRo.Mes.DataModel;
using PrilaRo.Mes.Web.Basic;
using PrilaRo.Mes.Business.Service.Impl;
using System.ComponentModel.DataAnnotations;
using PrilaRo.Mes.WebServer.Services.Support;
using PrilaRo.Mes.Web.Models;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// 类DataFerryService摘要。
    /// 功能：内外网之间的摆渡服务
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class DataFerryService : System.Web.Services.WebService
    {
        // 日志记录分类
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        // 日志输出追踪头
        private static readonly string s_traceHeader = "双网摆渡接口";

        /// <summary>
        /// 内网下载，请求备份数据库生成压缩包文件（仅限内网）
        /// 使用内网FTP的上传文件夹进行存储
        /// </summary>
        /// <param name="requestObj">请求参数对象</param>
        [WebMethod]
        public string GenerateDatabaseBackup(string requestObj)
        {
            try
            {
                log.Info(string.Format("[{0}]调用接口方法：{1}，请求参数：{2}……",
                    s_traceHeader, "GenerateDatabaseBackup", requestObj));
                // A null or empty request throws into the catch below, so the caller gets a STATUS
                // false response instead of an exception.
                if (string.IsNullOrEmpty(requestObj))
                    throw new Exception("请求参数内容不能为空！");
                // 进行参数反序列化
                var tmpRequestEntity = JsonConvert.DeserializeObject<DataFerryExportRequest>(requestObj);
                // Input such as "null" deserializes to null and is rejected here, while malformed
                // JSON makes DeserializeObject throw into the same catch; BackupFileName itself is
                // passed on without being checked here.
                if (tmpRequestEntity == null)
                    throw new Exception("无效的摆渡请求参数！");

                // 导出数据库文件数据（放置到内网FTP根目录的上传文件夹根目录下）
                var tmpResultError = string.Empty;
                // The boolean result and the out error text go straight into the response, and
                // DATA_OBJ echoes the requested backup name back to the caller.
                var tmpResult = DataFerryUtils.GenerateDatabaseBackup(
                    tmpRequestEntity.BackupFileName, out tmpResultError);
                var tmpResponseEntity = new DataFerryResponse()
                {
                    STATUS = tmpResult,
                    ERROR_MSG = tmpResultError,
                    DATA_OBJ = tmpRequestEntity.BackupFileName
                };
                var tmpResponseStr = JsonConvert.SerializeObject(tmpResponseEntity);

                // The response string is already built at this point; if the download-log call
                // below throws, the catch block replaces it with a failure response even though
                // the backup step has already run.
                log.Info(string.Format("[{0}]调用接口方法：{1}，响应结果：{2}……",
                    s_traceHeader, "GenerateDatabaseBackup", tmpResponseStr));
                // 添加双网摆渡下载接口日志
                DataFerryUtils.AddDataFerryDownloadLog("DE", tmpRequestEntity.RequestUser,
                    tmpResponseEntity, null, null);
                return tmpResponseStr;
            }
            catch (Exception err)
            {
                // Only err.Message is kept, and the same text is written to the error log and
                // returned to the caller.
                var tmpError = string.Format("[{0}]接口方法{1}处理异常，异常原因：{2}……",
                    s_traceHeader, "GenerateDatabaseBackup", err.Message);
                log.Error(tmpError);
                // DATA_OBJ is left unset on failure, so the caller gets no file name back.
                var tmpResponseEntity = new DataFerryResponse()
                {
                    STATUS = false,
                    ERROR_MSG = tmpError
                };
                return JsonConvert.SerializeObject(tmpResponseEntity);
            }
        }

        /// <summary>
        /// 内网下载接口处理中使用（仅限内网）
        /// 使用内网FTP的上传文件夹进行存储
        /// </summary>
        /// <param name="requestObj">请求参数对象</param>
        [WebMethod]
        public string ImportDataPackage(string requestObj)
        {
            try
            {
                log.Info(string.Format("[{0}]调用接口方法：{1}，请求参数：{2}……",
                    s_traceHeader, "ImportDataPackage", requestObj));
                if (string.IsNullOrEmpty(requestObj))
                    throw new Exception("请求参数内容不能为空！");
                // 进行参数反序列化
                var tmpRequestEntity = JsonConvert.DeserializeObject<DataFerryImportRequest>(requestObj);
                // Unlike the backup request, an empty DataPackageName is rejected here as well as
                // a null object.
                if (tmpRequestEntity == null || string.IsNullOrEmpty(tmpRequestEntity.DataPackageName))
                    throw new Exception("无效的数据导入请求参数！");

                // 进行本地服务数据库导入操作
                var tmpResultError = string.Empty;
                var tmpResult = DataFerryUtils.ImportDataPackage(
                    tmpRequestEntity.DataPackageName, out tmpResultError);
                // DATA_OBJ is not filled for imports; the package name is passed to the upload log
                // separately below.
                var tmpResponseEntity = new DataFerryResponse()
                {
                    STATUS = tmpResult,
                    ERROR_MSG = tmpResultError
                };
                var tmpResponseStr = JsonConvert.SerializeObject(tmpResponseEntity);

                // As in the backup method, an exception from the upload-log call after this point
                // turns an import that has already run into a failure response.
                log.Info(string.Format("[{0}]调用接口方法：{1}，响应结果：{2}……",
                    s_traceHeader, "ImportDataPackage", tmpResponseStr));
                // 添加双网摆渡上传接口日志
                DataFerryUtils.AddDataFerryUploadLog("DI", tmpRequestEntity.RequestUser,
                    tmpRequestEntity.DataPackageName, tmpResponseEntity);
                return tmpResponseStr;
            }
            catch (Exception err)
            {
                // Same failure shape as the backup method: STATUS false with the formatted message
                // and no DATA_OBJ.
                var tmpError = string.Format("[{0}]接口方法{1}处理异常，异常原因：{2}……",
                    s_traceHeader, "ImportDataPackage", err.Message);
                log.Error(tmpError);
                var tmpResponseEntity = new DataFerryResponse()
                {
                    STATUS = false,
                    ERROR_MSG = tmpError
                };
                return JsonConvert.SerializeObject(tmpResponseEntity);
            }
        }
    }
}
