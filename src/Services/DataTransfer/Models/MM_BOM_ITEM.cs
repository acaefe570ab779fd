/*
 * Describes one row of the MES.MM_BOM_ITEM table for a mapper that reads data annotations, as
 * Entity Framework does. The attributes set the column types, the key, the required fields and the
 * length limits. DEF_NO also serves as the foreign key that fills DEF_NONavigation with the
 * matching MM_DEFINITION row. The class has no logic, so values move in and out only through its
 * auto-properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaRo.Mes.WebServer.Services.DataTransfer.Models
{
    [Table("MM_BOM_ITEM", Schema = "MES")]
    public class MM_BOM_ITEM
    {
        // Primary Key Property
        [Column(TypeName = "numeric(38, 0)")]
        [Key]
        public decimal BOMI_NO { get; set; }

        /// <summary>
        /// numeric(38, 0) is read into a C# decimal, whose range ends near 7.9e28, so only whole
        /// numbers of up to 28 digits come back unchanged.
        /// </summary>
        [Column(TypeName = "numeric(38, 0)")]
        public decimal BOM_NO { get; set; }

        [Column(TypeName = "numeric(38, 0)")]
        public decimal DEF_NO { get; set; }

        /// <summary>
        /// Keeps five decimal places and up to 13 digits before the point, so a quantity of 2.5 is
        /// stored as 2.50000.
        /// </summary>
        [Column(TypeName = "numeric(18, 5)")]
        public decimal QUANTITY { get; set; }

        /// <summary>
        /// Validation under [Required] rejects both null and an empty string, and StringLength caps
        /// the value at 64 characters.
        /// </summary>
        [Required]
        [StringLength(64)]
        public string UOM_ID { get; set; }

        /// <summary>
        /// This is the only nullable numeric(38, 0) column in the class, so a row may leave
        /// PARENT_NO unset.
        /// </summary>
        [Column(TypeName = "numeric(38, 0)")]
        public decimal? PARENT_NO { get; set; }

        /// <summary>
        /// Must be a single, non-empty character; this class does not restrict which characters are
        /// allowed.
        /// </summary>
        [Required]
        [StringLength(1)]
        public string IS_NECESSARY { get; set; }

        [Required]
        [StringLength(5)]
        public string PRD_TYPE { get; set; }

        [Required]
        [StringLength(5)]
        public string MAT_TYPE { get; set; }

        [StringLength(512)]
        public string REMARK { get; set; }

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

        public System.DateTime? EXT_TIME01 { get; set; }

        public System.DateTime? EXT_TIME02 { get; set; }

        public System.DateTime? EXT_TIME03 { get; set; }

        /// <summary>
        /// The related row is resolved through DEF_NO, and virtual allows the mapper to supply a
        /// lazy-loading proxy when that feature is enabled.
        /// </summary>
        [ForeignKey("DEF_NO")]
        [InverseProperty("MM_BOM_ITEM")]
        public virtual MM_DEFINITION DEF_NONavigation { get; set; }
    }
}
