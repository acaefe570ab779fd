using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Services.Common;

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

    [HasStream]
    public partial class USER_PP_SR_FILE : IEntityHasStream
    {
        [Key]
        public decimal FILE_NO { get; set; }
        public string FILE_ID { get; set; }
        public string PATH { get; set; }
        public decimal SR_NO { get; set; }

        [NotMapped]
        public IEnumerable<string> RequiredFields
        {
            get { return new[] { "FILE_NO", "FILE_ID", "SR_NO" }; }
        }
    }
}
