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
}
