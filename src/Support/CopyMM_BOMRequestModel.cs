/*
 * A mutable property bag with no behavior. It adds these record fields to the shared ones it
 * inherits from ExtModel.
 */
using System;
using PrilaRo.Mes.DataModel;

namespace PrilaRo.Mes.WebServer.Support
{
    public class CopyMM_BOMRequestModel : ExtModel
    {
        /// <summary>
        /// This is a non-nullable decimal, so a value never assigned reads as 0 rather than null.
        /// </summary>
        public decimal ORIGIN_BOM_NO { get; set; }
        public string BOM_ID { get; set; }
        public string BOM_NAME { get; set; }
        public decimal DEF_NO { get; set; }
        public string VERSION { get; set; }

        public Int16 PRIORITY { get; set; }
        public string BOM_TYPE { get; set; }
        public string STATUS { get; set; }
        public decimal? CLS_NO { get; set; }
        public string IS_CURRENT { get; set; }
        public string IS_LOCKED { get; set; }
        public string REMARK { get; set; }
    }
}
