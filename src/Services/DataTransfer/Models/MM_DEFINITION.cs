/*
 * Maps one row of the MES.MM_DEFINITION table, keyed by DEF_NO, the same column that MM_BOM_ITEM
 * uses as its foreign key when it loads DEF_NONavigation. The attributes fix the database types
 * and the limits that validation enforces. Seven text columns are required, and every other column
 * is nullable, length-capped, or both. The class has no behaviour, so no rule links one column to
 * another here.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaRo.Mes.WebServer.Services.DataTransfer.Models
{
    /// <summary>
    /// The DEF_NO key is numeric(38, 0) held in a decimal, so only whole values within decimal's
    /// range of about 7.9e28 round-trip intact.
    /// </summary>
    [Table("MM_DEFINITION", Schema = "MES")]
    public class MM_DEFINITION
    {
        // Primary Key Property
        [Column(TypeName = "numeric(38, 0)")]
        [Key]
        public decimal DEF_NO { get; set; }

        [Required]
        [StringLength(64)]
        public string DEF_ID { get; set; }

        /// <summary>
        /// Allows up to 128 characters, twice the limit on DEF_ID, and [Required] rejects an empty
        /// string as well as null.
        /// </summary>
        [Required]
        [StringLength(128)]
        public string DEF_NAME { get; set; }

        /// <summary>
        /// VERSION is stored as text of up to 64 characters, so any ordering by this column is
        /// textual; for example, "10" sorts before "9".
        /// </summary>
        [Required]
        [StringLength(64)]
        public string VERSION { get; set; }

        [Required]
        [StringLength(5)]
        public string DEF_TYPE { get; set; }

        [Required]
        [StringLength(5)]
        public string PRD_TYPE { get; set; }

        [Required]
        [StringLength(5)]
        public string STATUS { get; set; }

        [Required]
        [StringLength(64)]
        public string UOM_ID { get; set; }

        [StringLength(64)]
        public string PDW_ID { get; set; }

        [StringLength(64)]
        public string MODEL_ID { get; set; }

        [StringLength(512)]
        public string DEF_SPEC { get; set; }

        /// <summary>
        /// Keeps three decimal places and up to 15 digits before the point, so 12.5 is stored as
        /// 12.500.
        /// </summary>
        [Column(TypeName = "numeric(18, 3)")]
        public decimal? SAFE_QTY { get; set; }

        [Column(TypeName = "numeric(18, 3)")]
        public decimal? QGP_HOUR { get; set; }

        /// <summary>
        /// CLS_NO has no navigation property, so only the raw number is read and nothing loads a
        /// related row for it.
        /// </summary>
        [Column(TypeName = "numeric(38, 0)")]
        public decimal? CLS_NO { get; set; }

        /// <summary>
        /// Both bounds are nullable, and this class does not check that EFFECTIVE_FR comes before
        /// EFFECTIVE_TO.
        /// </summary>
        public System.DateTime? EFFECTIVE_FR { get; set; }

        public System.DateTime? EFFECTIVE_TO { get; set; }

        /// <summary>
        /// This one-character flag is not required, so null is a valid value alongside any single
        /// character.
        /// </summary>
        [StringLength(1)]
        public string IS_CURRENT { get; set; }

        [StringLength(1)]
        public string IS_LOCKED { get; set; }

        /// <summary>
        /// Nothing in this class fills the creation and update columns, so they hold whatever value
        /// the caller assigns before saving.
        /// </summary>
        public System.DateTime? CREATE_TIME { get; set; }

        [StringLength(64)]
        public string CREATE_USER { get; set; }

        public System.DateTime? UPDATE_TIME { get; set; }

        [StringLength(64)]
        public string UPDATE_USER { get; set; }

        [StringLength(512)]
        public string REMARK { get; set; }

        /// <summary>
        /// The EXT_TYPE, EXT_VALUE, EXT_QTY and EXT_TIME columns repeat MM_BOM_ITEM's set, with the
        /// same counts, types and length limits.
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
        public decimal? EXT_QTY01 { get; set; }

        [Column(TypeName = "numeric(18, 3)")]
        public decimal? EXT_QTY02 { get; set; }

        [Column(TypeName = "numeric(18, 3)")]
        public decimal? EXT_QTY03 { get; set; }

        [Column(TypeName = "numeric(18, 3)")]
        public decimal? EXT_QTY04 { get; set; }

        /// <summary>
        /// No column type is given here, so the mapper's provider chooses its default date-and-time
        /// type for these nullable values.
        /// </summary>
        public System.DateTime? EXT_TIME01 { get; set; }

        public System.DateTime? EXT_TIME02 { get; set; }

        public System.DateTime? EXT_TIME03 { get; set; }
    }
}
