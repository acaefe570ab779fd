using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Services.Common;

namespace PrilaRo.Mes.DataModel
{
    public partial class CODE_RULE
    {
        [Key]
        public decimal CODE_RULE_NO { get; set; }
        public string CODE_RULE_ID { get; set; }
        public string PREFIX { get; set; }
        public string DATE_FORMAT { get; set; }
        public int SERIAL_LENGTH { get; set; }
        public decimal LAST_SERIAL { get; set; }
    }

    public partial class PO_PRODUCTION_ORDER
    {
        [Key]
        public decimal PO_NO { get; set; }
        public string PO_ID { get; set; }
        public decimal QUANTITY { get; set; }
    }

    public partial class PO_SEGMENT
    {
        [Key]
        public decimal POS_NO { get; set; }
        public decimal PO_NO { get; set; }
        public string POS_ID { get; set; }
        public decimal? PS_POS { get; set; }
        [ForeignKey("PO_NO")]
        public virtual PO_PRODUCTION_ORDER PO_PRODUCTION_ORDER { get; set; }
    }

    public partial class PO_POS_PROPERTY
    {
        [Key]
        public decimal PROP_NO { get; set; }
        public decimal POS_NO { get; set; }
    }

    public partial class PO_POS_DEPENDENCY
    {
        [Key]
        public decimal DEP_NO { get; set; }
        public decimal SRC_POS_NO { get; set; }
        public decimal TGT_POS_NO { get; set; }
    }

    public partial class PO_DISPATCH_ORDER
    {
        [Key]
        public decimal DSPO_NO { get; set; }
        public decimal? POS_NO { get; set; }
        public decimal QUANTITY { get; set; }
    }

    public partial class PP_PRODUCTION_REPORT
    {
        [Key]
        public decimal PR_NO { get; set; }
        public decimal? PO_NO { get; set; }
        public decimal? POS_NO { get; set; }
        public decimal? PRD_QTY { get; set; }
        public decimal? QLY_QTY { get; set; }
        public decimal? SCRAP_QTY { get; set; }
    }

    public partial class PPA_CALENDAR
    {
        [Key]
        public decimal CALD_NO { get; set; }
    }

    public partial class PPA_SHIFT
    {
        [Key]
        public decimal SHIFT_NO { get; set; }
        public decimal CALD_NO { get; set; }
    }

    public partial class PPA_EQP_CALENDAR
    {
        [Key]
        public decimal EQP_CALD_NO { get; set; }
        public decimal CALD_NO { get; set; }
    }

    public partial class QC_STANDARD
    {
        [Key]
        public decimal STD_NO { get; set; }
    }

    public partial class QC_STANDARD_ITEM
    {
        [Key]
        public decimal STDI_NO { get; set; }
        public decimal STD_NO { get; set; }
    }

    public partial class QC_INSP_ORDER
    {
        [Key]
        public decimal INSP_ORDER_NO { get; set; }
    }

    public partial class QC_INSP_ORDER_TEST
    {
        [Key]
        public decimal TEST_NO { get; set; }
        public decimal? INSP_ORDER_NO { get; set; }
    }

    public partial class QC_INSP_ORDER_TEST_PROPERTY
    {
        [Key]
        public decimal PRP_NO { get; set; }
        public decimal? TEST_NO { get; set; }
    }

    [HasStream]
    public partial class QC_INSP_ORDER_FILE : IEntityHasStream
    {
        [Key]
        public decimal FILE_NO { get; set; }
        public string FILE_ID { get; set; }
        public string PATH { get; set; }
        public decimal INSP_ORDER_NO { get; set; }

        [NotMapped]
        public IEnumerable<string> RequiredFields
        {
            get { return new[] { "FILE_NO", "FILE_ID", "INSP_ORDER_NO" }; }
        }
    }

    public partial class STF_STAFF
    {
        [Key]
        public decimal STF_NO { get; set; }
    }

    public partial class STF_STAFF_BELONG
    {
        [Key]
        public decimal BELONG_NO { get; set; }
        public decimal STF_NO { get; set; }
        public decimal DEPT_NO { get; set; }
    }
}
