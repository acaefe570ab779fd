/*
 * Unpacks an uploaded process-route package and feeds each extracted file to RouteParser. Each
 * call wipes and recreates a fixed cache folder, unzips the archive into it with ZipHelper, then
 * parses the files in its top level. The result is true or false, with any reason in errorMessage.
 */
using System;
using System.IO;
using System.Linq;
using PrilaRo.Mes.CustomDataModel;
using PrilaRo.Mes.WebServer.Services.PDMSupport;

namespace PrilaRo.Mes.WebServer.Services.DataTransfer
{
    /// <summary>
    /// 工艺包配置数据解析
    /// </summary>
    public class ProductionRouteParser
    {
        private CustomEntities m_dbEntities;

        public ProductionRouteParser()
        {
            m_dbEntities = new CustomEntities();
        }

        public bool StartDataParser(string packageFilePath, out string errorMessage)
        {
            // A missing package file returns false while this message stays empty.
            errorMessage = string.Empty;
            try
            {

                if (!File.Exists(packageFilePath)) return false;
              
                //Step00:初始工艺文件缓存目录
                string dataCachePath = "D:\\MESProject\\INTF_DF\\DataCache";
                string dataPackageCache = Path.Combine(dataCachePath, "ProductionRoutePackage");
                // Removes files from any earlier package so they are not parsed again.
                if (Directory.Exists(dataPackageCache))
                    Directory.Delete(dataPackageCache, true);
                Directory.CreateDirectory(dataPackageCache);

                //Step01:解压备份文件
                bool isUnZipRight = ZipHelper.UnZip(packageFilePath, dataPackageCache, string.Empty, out errorMessage, true);
                if (!isUnZipRight)
                {
                    errorMessage = string.Format("备份文件解压缩失败，失败原因：{0}", errorMessage);
                    return false;
                }

                //Step02:读取DataCache目录下工艺文件，并进行解析
                string[] allRouteXmlFiles = Directory.GetFiles(dataPackageCache);
                if (allRouteXmlFiles != null && allRouteXmlFiles.Count() > 0)
                {
                    foreach (string routeXmlPath in allRouteXmlFiles)
                    {
                        RouteParser parser = new RouteParser(routeXmlPath,"D:\\MESProject\\INTF_PDM\\RouteCache");
                        bool isParserRouteRight = parser.StartProcessRouteFile(out errorMessage);
                        // A failure that comes with a message stops the run. A failure with an
                        // empty message is ignored, and the loop goes on to the next file.
                        if (!isParserRouteRight && !string.IsNullOrEmpty(errorMessage))
                            return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // IO, unzip and parsing exceptions all end here with this prefix.
                errorMessage = string.Format("生产工艺包上传异常，错误信息：{0}", ex.Message);
                return false;
            }
        }
    }
}
