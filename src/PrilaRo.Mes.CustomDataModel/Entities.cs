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

    public partial class MM_SAMPLE
    {
        [Key]
        public decimal SMP_NO { get; set; }
        public decimal? INSP_ORDER_NO { get; set; }
        public virtual QC_INSP_ORDER QC_INSP_ORDER { get; set; }
    }

    public partial class MM_SMP_TR_PROPERTY
    {
        [Key]
        public decimal PRP_NO { get; set; }
        public decimal TR_NO { get; set; }
        public string PAR_ID { get; set; }
        public string PAR_NAME { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string STD_VALUE { get; set; }
        public string REC_VALUE { get; set; }
        public virtual MM_SMP_TST_RESULT MM_SMP_TST_RESULT { get; set; }
    }

    public partial class MM_SMP_TST_RESULT
    {
        [Key]
        public decimal TR_NO { get; set; }
        public decimal SMP_NO { get; set; }
        public string TEST_ID { get; set; }
        public virtual MM_SAMPLE MM_SAMPLE { get; set; }
    }

    public partial class QC_INSP_ORDER
    {
        [Key]
        public decimal INSP_ORDER_NO { get; set; }
        public string INSP_ORDER_ID { get; set; }
        public string TEST_TYPE { get; set; }
    }
}
