/*
 * A mutable property bag with no behavior. The fields below join the shared ones inherited from
 * ExtModel.
 */
using System;
using PrilaRo.Mes.DataModel;

namespace PrilaRo.Mes.WebServer.Support
{
    public class CopyPDM_PRODUCT_ROUTERequestModel : ExtModel
    {
        /// <summary>
        /// This is a non-nullable decimal, so it reads as 0 when never assigned.
        /// </summary>
        public decimal ORIGIN_PPR_NO { get; set; }
        public string PPR_ID { get; set; }
        public string PPR_NAME { get; set; }
        public string VERSION { get; set; }
        public string PPR_TYPE { get; set; }
        public string PRD_TYPE { get; set; }
        public string STATUS { get; set; }
        public Int16 PRIORITY { get; set; }
        public decimal? PLANT_NO { get; set; }
        /// <summary>
        /// Each batch quantity is nullable and set on its own. Nothing here checks that
        /// MIN_BATCH_QTY &lt;= DFT_BATCH_QTY &lt;= MAX_BATCH_QTY.
        /// </summary>
        public decimal? DFT_BATCH_QTY { get; set; }
        public decimal? MIN_BATCH_QTY { get; set; }
        public decimal? MAX_BATCH_QTY { get; set; }
        public string UOM_ID { get; set; }
        public string DESCRIPTION { get; set; }
        public decimal? CLS_NO { get; set; }
        public DateTime? EFFECTIVE_FR { get; set; }
        public DateTime? EFFECTIVE_TO { get; set; }
        /// <summary>
        /// These flags are strings, not booleans, so the values they accept are set by whatever
        /// code reads them.
        /// </summary>
        public string IS_CURRENT { get; set; }
        public string IS_LOCKED { get; set; }
        public string REMARK { get; set; }
    }
}
