/*
 * Receives a unit task as XML, stores the rows it carries, and copies the files it names into the
 * web application's own folders. Each task, parameter, file, result, result parameter, result file
 * and operation record row is added only when no stored row has the same key, and all additions
 * are saved in one bulk call at the end. Each task or result file is copied from a fixed
 * intermediate folder. A missing source file ends the method with an error before anything is
 * saved, though files copied earlier stay in place. Any exception is logged and returned through
 * the out message with false.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.IO;
using PrilaRo.Mes.CustomDataModel;
using System.Web.SessionState;
using PrilaRo.Mes.Business.Service;
using log4net;
using System.Reflection;
using System.Security.Cryptography;
using PrilaRo.Mes.Web.Basic;

namespace PrilaRo.Mes.WebServer.Services.UnitTask
{
    public static class UnitTaskUtils
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Prefix on every logged error from this class.
        /// </summary>
        private static readonly string s_traceFileTranHeader = "UnitTaskWebService:";
        /// <summary>
        /// Intermediate folder where task files must already be present before the XML arrives; the
        /// result folder below plays the same role for result files.
        /// </summary>
        public const string s_tibcoTaskFileFolder = @"D:\MESProject\MESFile\USER_UNIT_TASK_FILE";
        public const string s_tibcoResultFileFolder = @"D:\MESProject\MESFile\USER_UNIT_TASK_RST_FILE";

        /// <summary>
        /// Returns true with an empty message when the XML deserializes to nothing, in which case
        /// nothing is saved or copied.
        /// </summary>
        public static bool ReceiveUnitTaskData(string xmlData, out string errorMessage)
        {
            try
            {
                errorMessage = string.Empty;
                var lc = new CustomEntities();

                // The as cast yields null rather than throwing when the deserialized object is not
                // a UnitTask.
                var task = XmlSerializeUtil.Deserialize(typeof(UnitTask), xmlData) as UnitTask;

                // Destination folders are resolved from virtual paths to physical paths under the
                // application root.
                var taskFolder = HostingEnvironment.MapPath("~/Desktop/Files/USER_UNIT_TASK_FILE");
                var resultFolder = HostingEnvironment.MapPath("~/Desktop/Files/USER_UNIT_TASK_RST_FILE");

                if (task != null)
                {
                    var existTask = lc.USER_UNIT_TASK.FirstOrDefault(p => p.TASK_NO == task.Task.TASK_NO);
                    // A row that already exists is left as stored; its incoming values are not
                    // applied.
                    if (existTask == null)
                        lc.USER_UNIT_TASK.Add(task.Task);
                    if (task.TaskPars != null && task.TaskPars.Any())
                    {
                        foreach (var taskPar in task.TaskPars)
                        {
                            var existTaskPar = lc.USER_UNIT_TASK_PAR.FirstOrDefault(p => p.PAR_NO == taskPar.PAR_NO);
                            if (existTaskPar == null)
                                lc.USER_UNIT_TASK_PAR.Add(taskPar);
                        }
                    }
                    if (task.TaskFiles != null && task.TaskFiles.Any())
                    {
                        foreach (var taskFile in task.TaskFiles)
                        {
                            // CombineInFolder throws for a file name that escapes its folder, and
                            // the catch below turns that into a false return.
                            var tranfileName = CombineInFolder(s_tibcoTaskFileFolder, taskFile.FILE_NAME);
                            var destfileName = CombineInFolder(taskFolder, taskFile.FILE_NAME);
                            var existTaskFile = lc.USER_UNIT_TASK_FILE.FirstOrDefault(p => p.FILE_NO == taskFile.FILE_NO);
                            if (existTaskFile == null)
                                lc.USER_UNIT_TASK_FILE.Add(taskFile);
                            //如果待接收的文件在MES目的目录不存在且在中间目录存在则执行复制，确保不会复制已经被测试程序取走的任务文件
                            if (File.Exists(tranfileName) && !File.Exists(destfileName))
                            {
                                // Copy without overwrite; the destination was just checked to be
                                // absent.
                                File.Copy(tranfileName, destfileName);
                            }
                            else if (!File.Exists(tranfileName))
                            {
                                errorMessage = string.Format("文件{0}未找到！路径：{1}", taskFile.FILE_NAME, tranfileName);
                                return false;
                            }
                        }
                    }
                    // The result lookup is skipped when the XML carries no result, so Result is
                    // never dereferenced while null.
                    var existTaskResult = task.Result == null ? null : lc.USER_UNIT_TASK_RESULT.FirstOrDefault(p => p.RST_NO == task.Result.RST_NO);
                    if (task.Result != null && existTaskResult == null)
                        lc.USER_UNIT_TASK_RESULT.Add(task.Result);
                    if (task.ResultPars != null && task.ResultPars.Any())
                    {
                        foreach (var resultPar in task.ResultPars)
                        {
                            var existTaskResultPars = lc.USER_UNIT_TASK_RST_PAR.FirstOrDefault(p => p.PAR_NO == resultPar.PAR_NO);
                            if (existTaskResultPars == null)
                                lc.USER_UNIT_TASK_RST_PAR.Add(resultPar);
                        }
                    }
                    if (task.ResultFiles != null && task.ResultFiles.Any())
                    {
                        foreach (var resultFile in task.ResultFiles)
                        {
                            var tranfileName = CombineInFolder(s_tibcoResultFileFolder, resultFile.FILE_NAME);
                            var destfileName = CombineInFolder(resultFolder, resultFile.FILE_NAME);
                            var existTaskResuleFile = lc.USER_UNIT_TASK_RST_FILE.FirstOrDefault(p => p.FILE_NO == resultFile.FILE_NO);
                            if (existTaskResuleFile == null)
                                lc.USER_UNIT_TASK_RST_FILE.Add(resultFile);
                            //如果待接收的文件在MES目的目录不存在且在中间目录存在则执行复制，确保不会复制已经被测试程序取走的任务文件
                            if (File.Exists(tranfileName) && !File.Exists(destfileName))
                            {
                                File.Copy(tranfileName, destfileName);
                            }
                            else if (!File.Exists(tranfileName))
                            {
                                errorMessage = string.Format("文件{0}未找到！路径：{1}", resultFile.FILE_NAME, tranfileName);
                                return false;
                            }
                        }
                    }
                    if (task.OpRecords != null && task.OpRecords.Any())
                    {
                        foreach (var OPRecord in task.OpRecords)
                        {
                            var existTaskOpRecord = lc.USER_UT_OP_RECORD.FirstOrDefault(p => p.REC_NO == OPRecord.REC_NO);
                            if (existTaskOpRecord == null)
                                lc.USER_UT_OP_RECORD.Add(OPRecord);
                        }
                    }

                    // Only reached after every file check passed, so a failed file leaves the
                    // database untouched.
                    lc.BulkSaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                // The message carries the full exception text, including its stack trace, back to
                // the caller.
                errorMessage = string.Format("接收单元任务数据异常，异常原因：{0}！", ex.ToString());
                log.Error(s_traceFileTranHeader + errorMessage);
                return false;
            }
        }

        /// <summary>
        /// Returns the combined path, not the normalized one. For example, base D:\A with name
        /// ..\B\x.txt resolves to D:\B\x.txt, which fails the prefix check and throws. A rooted
        /// file name makes Path.Combine drop the base, so it passes only if it still lies under the
        /// base.
        /// </summary>
        private static string CombineInFolder(string baseFolder, string fileName)
        {
            var combined = Path.Combine(baseFolder, fileName);
            // Exactly one trailing separator is kept so that a sibling such as D:\A2 does not pass
            // as lying inside D:\A.
            var basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(combined);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException(string.Format("文件名{0}无效！", fileName));
            return combined;
        }
    }
}
