using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaRo.Mes.CustomDataModel
{
    public partial class MM_DEFINITION
    {
        [Key]
        public decimal MAT_DEF_NO { get; set; }
        public string MODEL_ID { get; set; }
    }

    public partial class MM_LOT
    {
        [Key]
        public decimal LOT_NO { get; set; }
        public decimal PO_NO { get; set; }
        public decimal? PCK_NO { get; set; }
        public DateTime CREATE_TIME { get; set; }
    }

    public partial class PO_DISPATCH_ORDER
    {
        [Key]
        public decimal DISP_NO { get; set; }
        public decimal POS_NO { get; set; }
        public decimal QUANTITY { get; set; }
        public DateTime DISP_TIME { get; set; }
        [ForeignKey("POS_NO")]
        public virtual PO_SEGMENT PO_SEGMENT { get; set; }
    }

    public partial class PO_PRODUCTION_ORDER
    {
        [Key]
        public decimal PO_NO { get; set; }
        public decimal? MAT_DEF_NO { get; set; }
        public string STATUS { get; set; }
        public decimal QUANTITY { get; set; }
        [ForeignKey("MAT_DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class PO_SEGMENT
    {
        [Key]
        public decimal POS_NO { get; set; }
        public decimal PO_NO { get; set; }
        public string PS_CODE { get; set; }
        public string WORK_CENTER { get; set; }
    }

    public partial class PP_PRODUCTION_REPORT
    {
        [Key]
        public decimal PR_NO { get; set; }
        public decimal? POS_NO { get; set; }
        public decimal? MAT_DEF_NO { get; set; }
        public DateTime PRA_TIME { get; set; }
        public decimal? PRD_QTY { get; set; }
        public decimal? QLY_QTY { get; set; }
        public decimal? REWORK_QTY { get; set; }
        public decimal? SCRAP_QTY { get; set; }
        public decimal? DGRADE_QTY { get; set; }
        public decimal? STF_ACT_HOUR { get; set; }
        [ForeignKey("POS_NO")]
        public virtual PO_SEGMENT PO_SEGMENT { get; set; }
        [ForeignKey("MAT_DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class STF_DEPARTMENT
    {
        [Key]
        public decimal DEPT_NO { get; set; }
        public string DEPT_ID { get; set; }
        public string DEPT_NAME { get; set; }
        public string EXT_TYPE01 { get; set; }
    }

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

    public partial class USER_DOWN_TIME_REC
    {
        [Key]
        public decimal REC_NO { get; set; }
        public string ERR_REASON { get; set; }
        public DateTime REC_TIME { get; set; }
    }

    public partial class USER_PRD_MAT_HAND_ITEM
    {
        [Key]
        public decimal ITEM_NO { get; set; }
        public decimal HDO_NO { get; set; }
        public decimal SEND_QTY { get; set; }
    }

    public partial class USER_PRD_MAT_HANDOVER
    {
        [Key]
        public decimal HDO_NO { get; set; }
        public decimal? PO_NO { get; set; }
        public string EXT_VALUE01 { get; set; }
    }
}
