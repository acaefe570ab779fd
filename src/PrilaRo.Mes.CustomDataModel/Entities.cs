using System;
using System.ComponentModel.DataAnnotations;

namespace PrilaRo.Mes.CustomDataModel
{
    public partial class STF_STAFF
    {
        [Key]
        public decimal STF_NO { get; set; }
        public string STF_ID { get; set; }
        public string CITIZEN_ID { get; set; }
        public string EXT_VALUE04 { get; set; }
    }

    public partial class USER_DEV_INTE_RECORD
    {
        [Key]
        public decimal REC_NO { get; set; }
        public short? REC_YEAR { get; set; }
        public short? REC_MONTH { get; set; }
        public string PAR_NAME { get; set; }
        public string EQP_NAME { get; set; }
        public DateTime REC_TIME { get; set; }
    }

    public partial class MM_LOT
    {
        [Key]
        public decimal LOT_NO { get; set; }
        public string LOT_ID { get; set; }
        public decimal? PO_NO { get; set; }
    }

    public partial class PM_EQUIPMENT
    {
        [Key]
        public decimal EQP_NO { get; set; }
        public string EQP_ID { get; set; }
    }

    public partial class PO_PRODUCTION_ORDER
    {
        [Key]
        public decimal PO_NO { get; set; }
        public string PO_ID { get; set; }
    }

    public partial class PO_SEGMENT
    {
        [Key]
        public decimal POS_NO { get; set; }
        public decimal? PO_NO { get; set; }
        public string POS_ID { get; set; }
    }

    public partial class PP_SEGMENT_RESULT
    {
        [Key]
        public decimal SR_NO { get; set; }
        public decimal? LOT_NO { get; set; }
        public decimal? POS_NO { get; set; }
        public decimal? EQP_NO { get; set; }
        public DateTime? ACT_START { get; set; }
        public DateTime? ACT_END { get; set; }
        public string USER_ID { get; set; }
        public string REMARK { get; set; }
    }

    public partial class PP_SR_PROPERTY
    {
        [Key]
        public decimal PRP_NO { get; set; }
        public decimal SR_NO { get; set; }
        public string PAR_ID { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string STD_VALUE { get; set; }
        public string REC_VALUE { get; set; }
        public string REMARK { get; set; }
        public virtual PP_SEGMENT_RESULT PP_SEGMENT_RESULT { get; set; }
    }

    public partial class USER_DOWN_TIME_REC
    {
        [Key]
        public decimal REC_NO { get; set; }
        public string EQP_ID { get; set; }
        public DateTime REC_TIME { get; set; }
        public string ERR_REASON { get; set; }
    }

    public partial class USER_IF_AUTOLINE_LOG
    {
        [Key]
        public decimal LOG_NO { get; set; }
        public DateTime LOG_TIME { get; set; }
        public string LOG_TYPE { get; set; }
        public string FROM_SYS { get; set; }
        public string TO_SYS { get; set; }
        public string CONT_DETAIL { get; set; }
        public string CONT_RESPONSE { get; set; }
    }
}
