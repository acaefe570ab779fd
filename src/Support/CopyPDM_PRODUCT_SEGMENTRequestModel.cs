/*
 * A mutable property bag with no behavior. It adds these fields to those inherited from ExtModel.
 */
using System;
using PrilaRo.Mes.DataModel;

namespace PrilaRo.Mes.WebServer.Support
{
    public class CopyPDM_PRODUCT_SEGMENTRequestModel : ExtModel
    {
        /// <summary>
        /// TARGET_PPR_NO and ORIGIN_PS_NO are both non-nullable, so either one reads as 0 if never
        /// assigned.
        /// </summary>
        public decimal TARGET_PPR_NO { get; set; }
        public decimal ORIGIN_PS_NO { get; set; }
        public string PS_ID { get; set; }
        public string PS_NAME { get; set; }
        public string PS_CODE { get; set; }
        public string PM_PS_ID { get; set; }
        /// <summary>
        /// Because this is an Int16, the position is limited to -32768 through 32767.
        /// </summary>
        public Int16 PS_POS { get; set; }
        public string PS_TYPE { get; set; }
        public string STATUS { get; set; }
        public string WORK_CENTER { get; set; }
        public decimal? STD_HOUR { get; set; }

        public string STD_HOUR_UOM { get; set; }
        public string IS_KEY_SEG { get; set; }
        public string DESCRIPTION { get; set; }
        public string REMARK { get; set; }
    }
}
