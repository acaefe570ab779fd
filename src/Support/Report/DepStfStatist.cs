/*
 * Holds data for a per-user activity report: a result bag with error fields, a count and two lists
 * of per-user rows, each row counting operations by type, plus a staff record. The classes only
 * carry values.
 */
using System.Collections.Generic;
using System.Web;

namespace PrilaRo.Mes.WebServer.Support.Report
{
    /// <summary>
    /// Count is set separately and is not derived from either list.
    /// </summary>
    public class DepStfJsonDataBag
    {
        public string Error { get; set; }
        public string ErrorMessage { get; set; }
        public List<DepStfStatist> CurrentDataBag { get; set; }
        public int Count { get; set; }
        public List<DepStfStatist> AllDataBag { get; set; }

    }
    /// <summary>
    /// Each int counter defaults to zero when not assigned.
    /// </summary>
    public class DepStfStatist
    { 
        public string USER_ID { get; set; }
        public string USER_NAME { get; set; }
        public string Department { get; set; }
        // 派工
        public int Dispatch { get; set; }
        // 报工
        public int Report { get; set; }
        // 移库
        public int Transfer { get; set; }
        // 收卷
        public int Receive { get; set; }
        // 标签打印
        public int Print { get; set; }
        // 入库
        public int Warehousing { get; set; }
        // 出库
        public int WarehouseOut { get; set; }
        // 生产领料
        public int Application { get; set; }
        public string IsApplication { get; set; }
    }
    public class Staff
    {
        public string STF_ID { get; set; }
        public decimal STF_NO { get; set; }
        public string DEP_ID { get; set; }
    }
}
