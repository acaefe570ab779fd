/*
 * Supports the two-network ferry on the MES side. It dumps the MES database into a fixed backup
 * folder with mariadb-dump, unpacks an uploaded data package and feeds its files to four parsers
 * in a set order, and records each ferry download or upload in USER_DATA_FERRY_LOG. The backup and
 * import methods return a bool and pass failure text out through an error parameter, logging it as
 * well. The log writers swallow their own errors. Connection details for the dump come from the
 * same CustomEntities connection string that the entity context uses.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using log4net;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using PrilaRo.Mes.CustomDataModel;
using PrilaRo.Mes.Web.Basic;
using PrilaRo.Mes.WebServer.Services;
using PrilaRo.Mes.WebServer.Services.DataTransfer;
using PrilaRo.Mes.WebServer.Services.Support;

namespace PrilaRo.Mes.Business.Service.Impl
{
    /// <summary>
    /// 双网摆渡：数据库备份、数据包导入及摆渡日志
    /// </summary>
    public static class DataFerryUtils
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // 数据库备份文件目录（StreamTransferService以DBBACK下载）
        private const string DbBackupFolder = "D:\\MESProject\\INTF_DB\\DbBackupFile";
        // 数据包目录（StreamTransferService以DATAPCK上传）
        private const string DataPackageFolder = "D:\\MESProject\\INTF_DF\\DataPackage";
        // 数据包解压目录
        private const string DataPackageCache = "D:\\MESProject\\INTF_DF\\DataCache\\DataPackage";

        /// <summary>
        /// 备份MES数据库到备份目录下的backupFileName（MariaDB：mariadb-dump）
        /// </summary>
        public static bool GenerateDatabaseBackup(string backupFileName, out string error)
        {
            // error starts empty and is set only on failure, so callers never see it null.
            error = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(backupFileName))
                    throw new Exception("备份文件名称不能为空！");
                // Creates the folder if needed; it does nothing when the folder already exists.
                Directory.CreateDirectory(DbBackupFolder);
                // The full path is later wrapped in quotes inside the --result-file argument, so a
                // path with spaces stays one argument.
                string backupFilePath = Path.GetFullPath(Path.Combine(DbBackupFolder, backupFileName));

                // The entity connection string is parsed as a MySQL one to supply server, port,
                // user, password and database name.
                var conn = new MySqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["CustomEntities"].ConnectionString);
                // --single-transaction dumps from one consistent snapshot without locking
                // transactional tables. --no-tablespaces leaves out tablespace statements, which
                // need extra privileges.
                var startInfo = new ProcessStartInfo("mariadb-dump", string.Format(
                    "--host={0} --port={1} --user={2} --single-transaction --no-tablespaces \"--result-file={3}\" {4}",
                    conn.Server, conn.Port, conn.UserID, backupFilePath, conn.Database))
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
                // The password reaches the child through MYSQL_PWD instead of the argument string;
                // other environment variables are inherited.
                startInfo.EnvironmentVariables["MYSQL_PWD"] = conn.Password;
                using (Process process = Process.Start(startInfo))
                {
                    // Standard error is read to the end before WaitForExit so the child cannot
                    // stall on a full pipe. The captured text becomes the exception message when
                    // the exit code is non-zero.
                    string stdError = process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                        throw new Exception(stdError);
                }
                return true;
            }
            catch (Exception ex)
            {
                // The empty-name check, a failed start and a dump error all arrive here with the
                // same prefix.
                error = string.Format("数据库备份失败，失败原因：{0}", ex.Message);
                log.Error(error);
                return false;
            }
        }

        /// <summary>
        /// 导入数据包（zip）：物料MM_DEFINITION.json、BOM MM_BOM.json、生产计划SP_PROD_PLAN_SET.json、
        /// 工艺包PDM_PRODUCTION_ROUTE.zip，包中缺少的部分跳过
        /// </summary>
        public static bool ImportDataPackage(string packageName, out string error)
        {
            error = string.Empty;
            try
            {
                // packageName is resolved against the package folder. A missing file raises
                // FileNotFoundException, whose message reaches error through the catch.
                string packagePath = Path.Combine(DataPackageFolder, packageName);
                if (!File.Exists(packagePath))
                    throw new FileNotFoundException("数据包文件不存在！", packageName);

                // The cache is wiped first so files left by an earlier package cannot be parsed as
                // part of this one.
                if (Directory.Exists(DataPackageCache))
                    Directory.Delete(DataPackageCache, true);
                // On unzip failure, ZipHelper's reason is wrapped and returned without logging.
                if (!ZipHelper.UnZip(packagePath, DataPackageCache, string.Empty, out error, true))
                {
                    error = string.Format("数据包解压缩失败，失败原因：{0}", error);
                    return false;
                }

                // 物料在前：BOM、计划与工艺按物料编码匹配
                if (!new MaterialParser().StartDataParser(Path.Combine(DataPackageCache, "MM_DEFINITION.json"), out error) && !string.IsNullOrEmpty(error))
                    return false;
                // A parser's false result stops the import only when it also sets a message. False
                // with an empty error moves on to the next part, in the order material, BOM, plan,
                // route.
                if (!new BomParser().StartDataParser(Path.Combine(DataPackageCache, "MM_BOM.json"), out error) && !string.IsNullOrEmpty(error))
                    return false;
                if (!new ProducePlanParser().StartDataParser(Path.Combine(DataPackageCache, "SP_PROD_PLAN_SET.json"), out error) && !string.IsNullOrEmpty(error))
                    return false;
                // The production route arrives as a nested zip, handed to its parser unopened.
                if (!new ProductionRouteParser().StartDataParser(Path.Combine(DataPackageCache, "PDM_PRODUCTION_ROUTE.zip"), out error) && !string.IsNullOrEmpty(error))
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                error = string.Format("数据包导入失败，失败原因：{0}", ex.Message);
                log.Error(error);
                return false;
            }
        }

        /// <summary>
        /// 添加双网摆渡下载日志（fileName为空时取响应的DATA_OBJ）
        /// </summary>
        public static void AddDataFerryDownloadLog(string operType, string requestUser, DataFerryResponse response, string fileName, string filePath)
        {
            // Because as binds tighter than ??, this reads fileName ?? (DATA_OBJ as string). Only
            // a null fileName falls back; an empty one is kept. A non-string DATA_OBJ gives a null
            // FILE_NAME.
            AddDataFerryLog(operType, requestUser, fileName ?? response.DATA_OBJ as string, filePath, response);
        }

        /// <summary>
        /// 添加双网摆渡上传日志
        /// </summary>
        public static void AddDataFerryUploadLog(string operType, string requestUser, string fileName, DataFerryResponse response)
        {
            // Uploads have no local path, so FILE_PATH is stored null.
            AddDataFerryLog(operType, requestUser, fileName, null, response);
        }

        private static void AddDataFerryLog(string operType, string requestUser, string fileName, string filePath, DataFerryResponse response)
        {
            try
            {
                // Uses a fresh context, and the row is saved at once, apart from any other work in
                // progress.
                CustomEntities customEntities = new CustomEntities();
                USER_DATA_FERRY_LOG item = new USER_DATA_FERRY_LOG();
                item.LOG_NO = customEntities.GetSequenceNextValue("USER_SEQ_NO");
                item.LOG_TIME = DateTime.UtcNow;
                item.INTF_TYPE = CustomDomUtils.DataFerryInterfaceType.ProduceNet;
                item.OPER_TYPE = operType;
                // The response's bool STATUS maps to the Success or Error constant. The whole
                // response is also kept as JSON beside its ERROR_MSG.
                item.STATUS = response.STATUS ? CustomDomUtils.DataFerryOperationStatus.Success : CustomDomUtils.DataFerryOperationStatus.Error;
                item.REQUEST_USER = requestUser;
                item.FILE_NAME = fileName;
                item.FILE_PATH = filePath;
                item.RESPONSE_JSON = JsonConvert.SerializeObject(response);
                item.ERROR_MSG = response.ERROR_MSG;
                customEntities.USER_DATA_FERRY_LOG.Add(item);
                customEntities.SaveChanges();
            }
            catch (Exception ex)
            {
                // Errors here are logged and swallowed, so a failed log entry never turns a
                // finished ferry operation into a failure.
                log.Error(string.Format("双网摆渡日志记录失败，失败原因：{0}……", ex.ToString()));
            }
        }
    }
}
