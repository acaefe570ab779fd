/*
 * A mutable property bag with no behavior. Its fields sit alongside those inherited from ExtModel.
 */
using System;
using PrilaRo.Mes.DataModel;

namespace PrilaRo.Mes.WebServer.Support
{
    public class CopyMM_RECIPERequestModel : ExtModel
    {
        public decimal ORIGIN_RCP_NO { get; set; }
        public string RCP_ID { get; set; }
        public string RCP_NAME { get; set; }
        public decimal DEF_NO { get; set; }
        public string VERSION { get; set; }
        /// <summary>
        /// Int16 holds only values from -32768 through 32767.
        /// </summary>
        public Int16 PRIORITY { get; set; }
        public string RCP_TYPE { get; set; }
        public string STATUS { get; set; }
        /// <summary>
        /// This is non-nullable, so an unset quantity reads as 0 and cannot be told apart from an
        /// explicit zero.
        /// </summary>
        public decimal QUANTITY { get; set; }
        public string UOM_ID { get; set; }
        public decimal? CLS_NO { get; set; }
        public string IS_CURRENT { get; set; }
        public string IS_LOCKED { get; set; }
        public string REMARK { get; set; }
    }
}
