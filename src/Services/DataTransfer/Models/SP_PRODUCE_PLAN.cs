/*
 * Maps one row of the MES.SP_PRODUCE_PLAN table to a plain object using data annotations, which
 * Entity Framework reads for the column types and key and which validation reads for required
 * fields and length limits. PLAN_NO is the key. DEF_NO links each row to an MM_DEFINITION through
 * the navigation property at the end. The class holds no logic of its own.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaRo.Mes.WebServer.Services.DataTransfer.Models
{
    [Table("SP_PRODUCE_PLAN", Schema = "MES")]
    public class SP_PRODUCE_PLAN
    {
        [Key]
        [Column(TypeName = "numeric(38, 0)")]
        public decimal PLAN_NO { get; set; }
        /// <summary>
        /// Required turns down null, empty and whitespace-only strings by default. StringLength
        /// caps the text at 64 characters, and the five-character codes below follow the same
        /// pattern.
        /// </summary>
        [Required]
        [StringLength(64)]
        public string PLAN_ID { get; set; }
        [Required]
        [StringLength(5)]
        public string PLAN_TYPE { get; set; }
        [Required]
        [StringLength(5)]
        public string SRC_TYPE { get; set; }
        [Required]
        [StringLength(5)]
        public string PRD_TYPE { get; set; }
        [Required]
        [StringLength(5)]
        public string LVL_TYPE { get; set; }
        [Required]
        [StringLength(5)]
        public string STATUS { get; set; }
        /// <summary>
        /// This is a non-nullable foreign key used by DEF_NONavigation, so every plan must point at
        /// a definition row. A plain decimal that is never set defaults to 0.
        /// </summary>
        [Column(TypeName = "numeric(38, 0)")]
        public decimal DEF_NO { get; set; }
        /// <summary>
        /// The numeric(18, 3) type keeps three decimal places and up to 15 digits before the point,
        /// so 12.5 is stored as 12.500. All quantity columns below share this precision.
        /// </summary>
        [Column(TypeName = "numeric(18, 3)")]
        public decimal QUANTITY { get; set; }
        [Required]
        [StringLength(64)]
        public string UOM_ID { get; set; }
        /// <summary>
        /// DUE_DATE and PRIORITY are value types, so they always hold a value even when it is never
        /// set. DUE_DATE then holds DateTime.MinValue and PRIORITY holds 0.
        /// </summary>
        public DateTime DUE_DATE { get; set; }
        public short PRIORITY { get; set; }
        /// <summary>
        /// ROOT_NO, PARENT_NO and PSET_NO are nullable whole numbers with no navigation declared
        /// here, so nothing in this class checks that they point at an existing row.
        /// </summary>
        [Column(TypeName = "numeric(38, 0)")]
        public Nullable<decimal> ROOT_NO { get; set; }
        [Column(TypeName = "numeric(38, 0)")]
        public Nullable<decimal> PARENT_NO { get; set; }
        [Column(TypeName = "numeric(38, 0)")]
        public Nullable<decimal> PSET_NO { get; set; }
        [StringLength(64)]
        public string PLANT_ID { get; set; }
        public Nullable<DateTime> PLAN_START_TIME { get; set; }
        public Nullable<DateTime> PLAN_END_TIME { get; set; }
        public Nullable<DateTime> START_TIME { get; set; }
        public Nullable<DateTime> END_TIME { get; set; }
        [Column(TypeName = "numeric(18, 3)")]
        public Nullable<decimal> DISP_QTY { get; set; }
        [Column(TypeName = "numeric(18, 3)")]
        public Nullable<decimal> PRD_QTY { get; set; }
        [Column(TypeName = "numeric(18, 3)")]
        public Nullable<decimal> QLY_QTY { get; set; }
        [Column(TypeName = "numeric(18, 3)")]
        public Nullable<decimal> SCRAP_QTY { get; set; }
        [Column(TypeName = "numeric(18, 3)")]
        public Nullable<decimal> REWORK_QTY { get; set; }
        [Column(TypeName = "numeric(18, 3)")]
        public Nullable<decimal> DGRADE_QTY { get; set; }
        public Nullable<DateTime> CREATE_TIME { get; set; }
        [StringLength(64)]
        public string CREATE_USER { get; set; }
        public Nullable<DateTime> UPDATE_TIME { get; set; }
        [StringLength(64)]
        public string UPDATE_USER { get; set; }
        [StringLength(512)]
        public string REMARK { get; set; }
        /// <summary>
        /// These are general extension slots: three five-character type codes, ten 512-character
        /// values, four quantities and three times. All of them are optional.
        /// </summary>
        [StringLength(5)]
        public string EXT_TYPE01 { get; set; }
        [StringLength(5)]
        public string EXT_TYPE02 { get; set; }
        [StringLength(5)]
        public string EXT_TYPE03 { get; set; }
        [StringLength(512)]
        public string EXT_VALUE01 { get; set; }
        [StringLength(512)]
        public string EXT_VALUE02 { get; set; }
        [StringLength(512)]
        public string EXT_VALUE03 { get; set; }
        [StringLength(512)]
        public string EXT_VALUE04 { get; set; }
        [StringLength(512)]
        public string EXT_VALUE05 { get; set; }
        [StringLength(512)]
        public string EXT_VALUE06 { get; set; }
        [StringLength(512)]
        public string EXT_VALUE07 { get; set; }
        [StringLength(512)]
        public string EXT_VALUE08 { get; set; }
        [StringLength(512)]
        public string EXT_VALUE09 { get; set; }
        [StringLength(512)]
        public string EXT_VALUE10 { get; set; }
        [Column(TypeName = "numeric(18, 3)")]
        public Nullable<decimal> EXT_QTY01 { get; set; }
        [Column(TypeName = "numeric(18, 3)")]
        public Nullable<decimal> EXT_QTY02 { get; set; }
        [Column(TypeName = "numeric(18, 3)")]
        public Nullable<decimal> EXT_QTY03 { get; set; }
        [Column(TypeName = "numeric(18, 3)")]
        public Nullable<decimal> EXT_QTY04 { get; set; }
        public Nullable<DateTime> EXT_TIME01 { get; set; }
        public Nullable<DateTime> EXT_TIME02 { get; set; }
        public Nullable<DateTime> EXT_TIME03 { get; set; }

        /// <summary>
        /// ForeignKey ties this reference to DEF_NO. InverseProperty pairs it with the member named
        /// SP_PRODUCE_PLAN on MM_DEFINITION, so the two ends form one relationship. Marking it
        /// virtual lets lazy-loading proxies override it if they are enabled.
        /// </summary>
        [ForeignKey("DEF_NO")]
        [InverseProperty("SP_PRODUCE_PLAN")]
        public virtual MM_DEFINITION DEF_NONavigation { get; set; }
    }
}
