/*
 * Runs route-file processing through RouteParser and reports a success flag with error text
 * instead of letting exceptions escape.
 */
using System;
using PrilaRo.Mes.CustomDataModel;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    /// <summary>
    /// PDM工具类
    /// </summary>
    public static class PDMUtils
    {
        /// <summary>
        /// 处理工艺路线数据文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public static bool ProcessRouteFile(string filePath, out string errorMessage)
        {
            try
            {
                errorMessage = string.Empty;
                // This fixed directory is passed to RouteParser as its second constructor
                // argument, next to the input path.
                string failedFilePath = "D:\\MESProject\\INTF_PDM\\RouteCache";
                RouteParser xmlParser = new RouteParser(filePath, failedFilePath);
                return xmlParser.StartProcessRouteFile(out errorMessage);
            }
            catch (Exception ex)
            {
                // An exception from building or running the parser becomes false plus the full
                // exception text.
                errorMessage = ex.ToString();
                return false;
            }
        }
    }
}
