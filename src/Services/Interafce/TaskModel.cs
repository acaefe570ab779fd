/*
 * Holds one production task as a flat record of settable properties: identifiers, names and codes
 * for the product, operation unit, batch, lot, workstation and work order, plus numeric order, lot
 * and position numbers and an optional creation time. Nothing is computed or checked, and each
 * value is stored and returned exactly as assigned.
 */
using System;
using PrilaRo.Mes.Business.Service;

namespace PrilaRo.Mes.WebServer.Services.Interafce
{
  public   class TaskModel
    {

        public string TaskID { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// 产品编码
        /// </summary>
        public string ProductCode { get; set; }
        /// <summary>
        /// 工序单元ID
        /// </summary>
        public string PdwID { get; set; }
        /// <summary>
        /// 工序单元名称
        /// </summary>
        public string DefName { get; set; }
        /// <summary>
        /// 工序单元定义ID
        /// </summary>
        public string DefID { get; set; }
        /// <summary>
        /// 生产批次ID
        /// </summary>
        public string BatchID { get; set; }
        public string LotName { get; set; }
        public string LotID { get; set; }
        /// <summary>
        /// 工位编码
        /// </summary>
        public string PosCode { get; set; }
        public string PosName { get; set; }
        public string PosID { get; set; }
        /// <summary>
        /// 工单ID
        /// </summary>
        public string PoID { get; set; }
        /// <summary>
        /// 工单号 计划投料数
        /// </summary>
        public decimal PoNo { get; set; }
        /// <summary>
        /// 批次号  
        /// </summary>
        public decimal LotNo { get; set; }
        /// <summary>
        /// 工段 单元 流程的位号
        /// </summary>
        public decimal PosNo { get; set; }
        /// <summary>
        /// 工位编码
        /// </summary>
        public string PosExt { get; set; }
        /// <summary>
        /// Nullable, so a task without a creation time keeps null here, while the decimal PoNo,
        /// LotNo and PosNo read 0 when never set.
        /// </summary>
        public DateTime?     CreateTime { get; set; }
    }
}
