/*
 * Packs a directory into a zip archive and extracts an archive, using DotNetZip with UTF-8 entry
 * names and an optional password. ZipDirectory lets exceptions reach its caller, while UnZip
 * catches them and reports the failure through a false result and its out error.
 */
using Ionic.Zip;
using System;
using System.IO;
using System.Text;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// 压缩/解压缩（可带密码）
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// 将目录压缩为targetDir下的zipName.zip
        /// </summary>
        /// <param name="sourceDir">要压缩的目录</param>
        /// <param name="targetDir">压缩包存放目录</param>
        /// <param name="zipName">压缩包名（不含.zip）</param>
        /// <param name="includeRootDir">压缩包内是否保留源目录这一层</param>
        /// <param name="password">密码，为空时不加密</param>
        public static void ZipDirectory(string sourceDir, string targetDir, string zipName, bool includeRootDir, string password)
        {
            // The target folder is created first, so a path that does not exist yet can be used as
            // the archive location.
            if (!Directory.Exists(targetDir)) Directory.CreateDirectory(targetDir);
            string zipPath = Path.Combine(targetDir, zipName + ".zip");
            using (ZipFile zip = new ZipFile(Encoding.UTF8))
            {
                // The password is set only when it is non-empty, so null or an empty string
                // produces an unencrypted archive.
                if (!string.IsNullOrEmpty(password)) zip.Password = password;
                // For example, sourceDir C:\data\logs with includeRootDir true puts the entries
                // under logs/, while false puts the folder's contents at the archive root.
                string rootInZip = includeRootDir ? new DirectoryInfo(sourceDir).Name : string.Empty;
                zip.AddDirectory(sourceDir, rootInZip);
                zip.Save(zipPath);
            }
        }

        /// <summary>
        /// 解压缩到targetDir
        /// </summary>
        /// <param name="zipPath">压缩包</param>
        /// <param name="targetDir">解压目录</param>
        /// <param name="password">密码，为空时不解密</param>
        /// <param name="error">失败原因</param>
        /// <param name="overWrite">是否覆盖已有文件</param>
        /// <returns>是否成功</returns>
        public static bool UnZip(string zipPath, string targetDir, string password, out string error, bool overWrite)
        {
            // error starts out empty, so a true result always comes with an empty string.
            error = string.Empty;
            try
            {
                if (!File.Exists(zipPath))
                {
                    error = "压缩文件不存在：" + zipPath;
                    return false;
                }
                if (!Directory.Exists(targetDir)) Directory.CreateDirectory(targetDir);
                using (ZipFile zip = ZipFile.Read(zipPath, new ReadOptions() { Encoding = Encoding.UTF8 }))
                {
                    if (!string.IsNullOrEmpty(password)) zip.Password = password;
                    // When overWrite is false, files already present in targetDir are kept rather
                    // than replaced.
                    zip.ExtractAll(targetDir, overWrite ? ExtractExistingFileAction.OverwriteSilently : ExtractExistingFileAction.DoNotOverwrite);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from creating the folder, reading the archive or extracting it
                // ends here, so the method returns false instead of throwing.
                error = ex.Message;
                return false;
            }
        }
    }
}
