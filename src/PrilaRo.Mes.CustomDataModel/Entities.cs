using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaRo.Mes.CustomDataModel
{
    public partial class MD_PARAMETER
    {
        [Key]
        public decimal PAR_NO { get; set; }
        public string PAR_ID { get; set; }
        public string PAR_NAME { get; set; }
    }

    public partial class MM_DEFINITION
    {
        [Key]
        public decimal DEF_NO { get; set; }
        public string DEF_ID { get; set; }
        public string DEF_NAME { get; set; }
        public string PDW_ID { get; set; }
        public string EXT_VALUE01 { get; set; }
    }

    public partial class MM_LOT
    {
        [Key]
        public decimal LOT_NO { get; set; }
        public string LOT_ID { get; set; }
        public string LOT_NAME { get; set; }
        public decimal? DEF_NO { get; set; }
        public decimal? PO_NO { get; set; }
        public decimal QUANTITY { get; set; }
        public string UOM_ID { get; set; }
        public string REMARK { get; set; }
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
        [ForeignKey("PO_NO")]
        public virtual PO_PRODUCTION_ORDER PO_PRODUCTION_ORDER { get; set; }
    }

    public partial class MM_LOT_STRUCTURE_ELEMENT
    {
        [Key]
        public decimal STRE_NO { get; set; }
        public decimal? LOT_NO { get; set; }
        public decimal? PARENT_LOT_NO { get; set; }
        public decimal? PRED_QTY { get; set; }
        public DateTime? STRE_TIME { get; set; }
        [ForeignKey("LOT_NO")]
        public virtual MM_LOT MM_LOT { get; set; }
        [ForeignKey("PARENT_LOT_NO")]
        public virtual MM_LOT MM_LOT1 { get; set; }
    }

    public partial class MM_SAMPLE
    {
        [Key]
        public decimal SMP_NO { get; set; }
        public decimal? INSP_ORDER_NO { get; set; }
    }

    public partial class MM_SMP_TR_PROPERTY
    {
        [Key]
        public decimal PRP_NO { get; set; }
        public decimal? TR_NO { get; set; }
        public string PAR_ID { get; set; }
        public string PAR_NAME { get; set; }
        public string INSP_METHOD { get; set; }
        public string INSP_REQUEST { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string STD_VALUE { get; set; }
        public string REC_VALUE { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string REMARK { get; set; }
        [ForeignKey("TR_NO")]
        public virtual MM_SMP_TST_RESULT MM_SMP_TST_RESULT { get; set; }
    }

    public partial class MM_SMP_TST_RESULT
    {
        [Key]
        public decimal TR_NO { get; set; }
        public decimal? SMP_NO { get; set; }
        public string TEST_ID { get; set; }
        public string TEST_NAME { get; set; }
        [ForeignKey("SMP_NO")]
        public virtual MM_SAMPLE MM_SAMPLE { get; set; }
    }

    public partial class PDM_PRODUCTION_ROUTE
    {
        [Key]
        public decimal PPR_NO { get; set; }
        public string PPR_ID { get; set; }
        public string PPR_NAME { get; set; }
        public string VERSION { get; set; }
    }

    public partial class PM_EQUIPMENT
    {
        [Key]
        public decimal EQP_NO { get; set; }
        public string EQP_ID { get; set; }
        public string EQP_NAME { get; set; }
    }

    public partial class PO_PRODUCTION_ORDER
    {
        [Key]
        public decimal PO_NO { get; set; }
        public string PO_ID { get; set; }
        public decimal? DEF_NO { get; set; }
        public decimal? PPR_NO { get; set; }
        public decimal QUANTITY { get; set; }
        public string UOM_ID { get; set; }
        public DateTime? START_TIME { get; set; }
        public DateTime DUE_DATE { get; set; }
        public string STATUS { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string REMARK { get; set; }
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
        [ForeignKey("PPR_NO")]
        public virtual PDM_PRODUCTION_ROUTE PDM_PRODUCTION_ROUTE { get; set; }
    }

    public partial class PO_SEGMENT
    {
        [Key]
        public decimal POS_NO { get; set; }
        public decimal? PO_NO { get; set; }
        public string POS_ID { get; set; }
        public string POS_NAME { get; set; }
        public string PS_CODE { get; set; }
        public string WORK_CENTER { get; set; }
        public decimal? STD_HOUR { get; set; }
        public string REMARK { get; set; }
    }

    public partial class PP_PRODUCTION_REPORT
    {
        [Key]
        public decimal PR_NO { get; set; }
        public decimal? DEF_NO { get; set; }
        public decimal? LOT_NO { get; set; }
        public decimal? PO_NO { get; set; }
        public decimal? POS_NO { get; set; }
        public decimal? EQP_NO { get; set; }
        public DateTime? PRE_TIME { get; set; }
        public DateTime PRA_TIME { get; set; }
        public decimal? PRD_QTY { get; set; }
        public decimal? QLY_QTY { get; set; }
        public decimal? REWORK_QTY { get; set; }
        public decimal? SCRAP_QTY { get; set; }
        public decimal? STF_ACT_HOUR { get; set; }
        public string PR_USER { get; set; }
        public string REMARK { get; set; }
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
        [ForeignKey("LOT_NO")]
        public virtual MM_LOT MM_LOT { get; set; }
        [ForeignKey("PO_NO")]
        public virtual PO_PRODUCTION_ORDER PO_PRODUCTION_ORDER { get; set; }
        [ForeignKey("POS_NO")]
        public virtual PO_SEGMENT PO_SEGMENT { get; set; }
        [ForeignKey("EQP_NO")]
        public virtual PM_EQUIPMENT PM_EQUIPMENT { get; set; }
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
        [ForeignKey("LOT_NO")]
        public virtual MM_LOT MM_LOT { get; set; }
        [ForeignKey("POS_NO")]
        public virtual PO_SEGMENT PO_SEGMENT { get; set; }
        [ForeignKey("EQP_NO")]
        public virtual PM_EQUIPMENT PM_EQUIPMENT { get; set; }
    }

    public partial class PP_SR_PROPERTY
    {
        [Key]
        public decimal PRP_NO { get; set; }
        public decimal? SR_NO { get; set; }
        public string PAR_ID { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string STD_VALUE { get; set; }
        public string REC_VALUE { get; set; }
        public string REMARK { get; set; }
    }

    public partial class QC_INSP_ORDER
    {
        [Key]
        public decimal INSP_ORDER_NO { get; set; }
        public string INSP_ORDER_ID { get; set; }
        public decimal? DEF_NO { get; set; }
        public decimal? LOT_NO { get; set; }
        public decimal? PO_NO { get; set; }
        public decimal? POS_NO { get; set; }
        public decimal? INSP_QTY { get; set; }
        public DateTime? START_TIME { get; set; }
        public DateTime? FINISH_TIME { get; set; }
        public string RESULT { get; set; }
        public string INSP_USER { get; set; }
        public string REMARK { get; set; }
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
        [ForeignKey("LOT_NO")]
        public virtual MM_LOT MM_LOT { get; set; }
        [ForeignKey("PO_NO")]
        public virtual PO_PRODUCTION_ORDER PO_PRODUCTION_ORDER { get; set; }
        [ForeignKey("POS_NO")]
        public virtual PO_SEGMENT PO_SEGMENT { get; set; }
    }

    public partial class QC_INSP_ORDER_FILE
    {
        [Key]
        public decimal FILE_NO { get; set; }
        public decimal? INSP_ORDER_NO { get; set; }
        public string PATH { get; set; }
        [ForeignKey("INSP_ORDER_NO")]
        public virtual QC_INSP_ORDER QC_INSP_ORDER { get; set; }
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

    public partial class USER_IF_COM_SYS_LOG
    {
        [Key]
        public decimal LOG_NO { get; set; }
        public DateTime LOG_TIME { get; set; }
        public string SYS_ID { get; set; }
        public string LOG_TYPE { get; set; }
        public string BIZ_TYPE { get; set; }
        public string DIRECTION { get; set; }
        public string STATUS { get; set; }
        public string REQUEST_JSON { get; set; }
        public string RESPONSE_JSON { get; set; }
        public string ERROR_MSG { get; set; }
    }
}
