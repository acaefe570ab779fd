/*
 * Generic response with a Y/N STATUS string, ERROR_MSG on failure and optional DATA_OBJ.
 */
namespace PrilaRo.Mes.Web.Models
{
    /// <summary>
    /// 通用响应：STATUS为Y/N，失败时带ERROR_MSG，成功时可带数据DATA_OBJ
    /// </summary>
    public class CommonResponse
    {
        public string STATUS { get; set; }
        public string ERROR_MSG { get; set; }
        public object DATA_OBJ { get; set; }
    }
}
