/*
 * Offers a WCF streaming service, created per call and requiring ASP.NET compatibility, that moves
 * files chosen by a type code. Downloads accept only "DBBACK" and return a database backup file.
 * Uploads accept only "DATAPCK" and save a data package. Each file name is confined to a fixed
 * base folder by CombineInBaseFolder, and SaveFileStream does the copying for both directions.
 * When the DBServerEnable setting is "true", a backup is first pulled from the database server
 * through StreamTransferUtils, cached locally, then reopened. Both public methods turn any
 * exception into a response with a false flag and the exception message.
 */
using PrilaRo.Mes.Web.StreamTransfer;
using PrilaRo.Mes.WebServer.Services.Support;
using PrilaRo.Mes.WebServer.Utilities;
using log4net;
using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Description;
using System.Web.Configuration;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// 文件传输接口服务
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class StreamTransferService : IStreamTransferService
    {
        /// <summary>
        /// Static logger shared by all per-call instances.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public StreamDownloadResponse DownloadStreamObject(StreamDownloadRequest fileInfo)
        {
            Stream fileStream;
            try
            {
                // Any failed check throws and is turned into a false response by the catch below,
                // like every other error here.
                ArgumentCheck.IsNotNull(fileInfo, "fileInfo");
                ArgumentCheck.IsNotNull(fileInfo.FileName, "fileInfo.FileName");
                ArgumentCheck.IsNotNull(fileInfo.FileType, "fileInfo.FileType");

                switch (fileInfo.FileType)
                {
                    case "DBBACK":
                        fileStream = ReadDBBackupFileStream(fileInfo);
                        break;
                    default:
                        // Any FileType other than "DBBACK" is rejected the same way.
                        throw new ArgumentOutOfRangeException("fileInfo.FileType");
                }

                // The file stream is returned still open; this method does not close it.
                return new StreamDownloadResponse()
                {
                    AResult = true,
                    Stream = fileStream
                };
            }
            catch (Exception ex)
            {
                // Only ex.Message is reported, not the stack trace.
                return new StreamDownloadResponse()
                {
                    AResult = false,
                    ErrorMessage = string.Format("服务端文件下载异常，异常原因：{0}", ex.Message)
                };
            }
        }

        public StreamUploadResponse UploadStreamObject(StreamUploadRequest streamInfo)
        {
            try
            {
                ArgumentCheck.IsNotNull(streamInfo, "streamInfo");
                ArgumentCheck.IsNotNull(streamInfo.FileName, "streamInfo.FileName");
                ArgumentCheck.IsNotNull(streamInfo.FileType, "streamInfo.FileType");

                switch (streamInfo.FileType)
                {
                    case "DATAPCK":
                        // The incoming request stream is read to its end in SaveFileStream but is
                        // not closed here.
                        SaveDataPackageFileStream(streamInfo);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("streamInfo.FileType");
                }

                return new StreamUploadResponse()
                {
                    Result = true
                };
            }
            catch (Exception ex)
            {
                return new StreamUploadResponse()
                {
                    Result = false,
                    ErrorMessage = string.Format("服务端接收文件异常，异常原因：{0}", ex.Message)
                };
            }
        }
        #region UploadDownload
        private Stream ReadDBBackupFileStream(StreamDownloadRequest fileInfo)
        {
            //现场服务器标记
            string dbServerEnable = WebConfigurationManager.AppSettings["DBServerEnable"];
            // A missing setting, or any value other than "true" (case-insensitive), means the
            // backup is read straight from the local folder.
            if (string.IsNullOrEmpty(dbServerEnable) || !string.Equals(dbServerEnable, "true", StringComparison.CurrentCultureIgnoreCase))
            {
                //直接读取本地目录的数据备份文件
                string downloadFilePath = CombineInBaseFolder("D:\\MESProject\\INTF_DB\\DbBackupFile", fileInfo.FileName);
                if (!File.Exists(downloadFilePath))
                    throw new FileNotFoundException("服务端下载目标文件缺失.", downloadFilePath);

                // Opened read-only.
                return new FileStream(downloadFilePath, FileMode.Open, FileAccess.Read);
            }
            else
            {
                string downloadFilePath = CombineInBaseFolder("D:\\MESProject\\INTF_DB\\DbBackupFile", fileInfo.FileName);

                //先读取数据库服务器上的文件
                string exceptionMessage = null;
                Stream fileStream;
                // Pulls the file from the database server under the same "DBBACK" type. A false
                // result is logged and rethrown as an exception.
                bool result = StreamTransferUtils.Current.DownloadStreamObject(fileInfo.FileName,
                                    "DBBACK", out exceptionMessage, out fileStream);
                if (!result)
                {
                    exceptionMessage = string.Format("从数据库服务器传输数据备份文件失败，异常原因：{0}", exceptionMessage);
                    log.Info(exceptionMessage);
                    throw new Exception(exceptionMessage);
                }

                //保存到当前服务器文件目录，并关闭从数据库服务器取得的流
                using (fileStream)
                {
                    // Overwrites any local copy, and the using block disposes the remote stream
                    // after the copy.
                    SaveFileStream(downloadFilePath, fileStream);
                }

                // Checks the save really produced the file before reopening it for the caller.
                if (!File.Exists(downloadFilePath))
                {
                    exceptionMessage = string.Format("从数据库服务器传输数据备份文件失败，目标文件'{0}'未成功保存！", downloadFilePath);
                    log.Info(exceptionMessage);
                    throw new Exception(exceptionMessage);
                }

                return new FileStream(downloadFilePath, FileMode.Open, FileAccess.Read);
            }
        }

        private void SaveDataPackageFileStream(StreamUploadRequest streamInfo)
        {
            // Uploaded packages go under their own base folder, with the same confinement check.
            string uploadFilePath = CombineInBaseFolder("D:\\MESProject\\INTF_DF\\DataPackage", streamInfo.FileName);
            SaveFileStream(uploadFilePath, streamInfo.Stream);
        }

        private static string CombineInBaseFolder(string baseFolder, string fileName)
        {
            // GetFullPath resolves ".." segments, so "..\x.bak" becomes
            // D:\MESProject\INTF_DB\x.bak and fails the prefix test. A rooted fileName replaces
            // the base in Path.Combine and is rejected unless it lies inside the base.
            string basePath = Path.GetFullPath(baseFolder);
            string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            // The trailing separator keeps a sibling such as "DbBackupFile2" from passing the
            // prefix test.
            string basePrefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
            // The comparison ignores case, matching how Windows paths are compared.
            if (!fullPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentOutOfRangeException("fileName");
            return fullPath;
        }

        private void SaveFileStream(string filePath, Stream fileStream)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");

            //创建服务器相关目录
            string directoryPath = Path.GetDirectoryName(filePath);
            // Creates the target folder, including any missing parents, before writing.
            if (!Directory.Exists(directoryPath))
                Directory.CreateDirectory(directoryPath);

            //如服务器存在旧文件则本次接收时删除
            if (File.Exists(filePath))
                File.Delete(filePath);

            //写入文件
            int bufferSize = 2048;
            // Copies in 2048-byte chunks. A short read is fine, because only readCount bytes are
            // written each time.
            byte[] buffer = new byte[bufferSize];
            using (FileStream saveFileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                // Read returning 0 marks the end of the source stream and ends the loop. An empty
                // source yields an empty file.
                int readCount = fileStream.Read(buffer, 0, bufferSize);
                while (readCount > 0)
                {
                    saveFileStream.Write(buffer, 0, readCount);
                    readCount = fileStream.Read(buffer, 0, bufferSize);
                }
                saveFileStream.Close();
            }
        }
        #endregion
    }
}
