/*
 * A mutable property bag with no behavior. It combines the fields below with the shared ones
 * inherited from ExtModel.
 */
using System;
using PrilaRo.Mes.DataModel;

namespace PrilaRo.Mes.WebServer.Support
{
    public class CopyMM_DEFINITIONRequestModel : ExtModel
    {
        /// <summary>
        /// This is a non-nullable decimal, so a value never assigned reads as 0. The nullable
        /// quantities below stay null when absent.
        /// </summary>
        public decimal ORIGIN_DEF_NO { get; set; }
        public string DEF_ID { get; set; }
        public string DEF_NAME { get; set; }
        public string VERSION { get; set; }
        public string DEF_TYPE { get; set; }
        public string PRD_TYPE { get; set; }
        public string STATUS { get; set; }
        public string UOM_ID { get; set; }
        public string PDW_ID { get; set; }
        public string MODEL_ID { get; set; }
        public string DEF_SPEC { get; set; }
        public decimal? SAFE_QTY { get; set; }
        public decimal? QGP_HOUR { get; set; }
        public decimal? CLS_NO { get; set; }
        /// <summary>
        /// Both date bounds are nullable, and nothing here checks that EFFECTIVE_FR comes before
        /// EFFECTIVE_TO.
        /// </summary>
        public DateTime? EFFECTIVE_FR { get; set; }
        public DateTime? EFFECTIVE_TO { get; set; }
        public string IS_CURRENT { get; set; }
        public string IS_LOCKED { get; set; }
        public string REMARK { get; set; }
    }
}
