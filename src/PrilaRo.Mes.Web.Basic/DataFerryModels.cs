/*
 * Request and response shapes for moving data between two networks: an export request names a
 * database backup file, an import request a data package, each with the requesting user.
 */
namespace PrilaRo.Mes.Web.Basic
{
    /// <summary>
    /// 双网摆渡：数据库备份请求
    /// </summary>
    public class DataFerryExportRequest
    {
        public string BackupFileName { get; set; }
        public string RequestUser { get; set; }
    }

    /// <summary>
    /// 双网摆渡：数据包导入请求
    /// </summary>
    public class DataFerryImportRequest
    {
        public string DataPackageName { get; set; }
        public string RequestUser { get; set; }
    }

    /// <summary>
    /// 双网摆渡：响应，STATUS为处理结果，失败时带ERROR_MSG，成功时可带数据DATA_OBJ
    /// </summary>
    public class DataFerryResponse
    {
        public bool STATUS { get; set; }
        public string ERROR_MSG { get; set; }
        public object DATA_OBJ { get; set; }
    }
}
