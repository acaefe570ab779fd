/*
 * Maps the MES.MM_BOM table for Entity Framework, one row per bill of materials header. Each row
 * belongs to one material definition through DEF_NO and owns a collection of MM_BOM_ITEM rows. The
 * attributes fix the column types and lengths and pair each navigation with its counterpart.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;

namespace PrilaRo.Mes.WebServer.Services.DataTransfer.Models
{
    [Table("MM_BOM", Schema = "MES")]
    public class MM_BOM
    {
        /// <summary>
        /// The primary key is stored as numeric(38, 0), a whole number with no fraction, and held
        /// as decimal in .NET.
        /// </summary>
        [Column(TypeName = "numeric(38, 0)")]
        [Key]
        public decimal BOM_NO { get; set; }
        [Required]
        [StringLength(64)]
        public string BOM_ID { get; set; }
        [Required]
        [StringLength(128)]
        public string BOM_NAME { get; set; }
        /// <summary>
        /// A non-nullable link to MM_DEFINITION, so every BOM must reference a definition, reached
        /// through DEF_NONavigation.
        /// </summary>
        [Column(TypeName = "numeric(38, 0)")]
        public decimal DEF_NO { get; set; }
        [Required]
        [StringLength(64)]
        public string VERSION { get; set; }
        public short PRIORITY { get; set; }
        [Required]
        [StringLength(5)]
        public string BOM_TYPE { get; set; }
        [Required]
        [StringLength(5)]
        public string STATUS { get; set; }
        [Column(TypeName = "numeric(38, 0)")]
        public decimal? CLS_NO { get; set; }
        /// <summary>
        /// IS_CURRENT and IS_LOCKED are each limited to a single character.
        /// </summary>
        [StringLength(1)]
        public string IS_CURRENT { get; set; }
        [StringLength(1)]
        public string IS_LOCKED { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        [StringLength(64)]
        public string CREATE_USER { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        [StringLength(64)]
        public string UPDATE_USER { get; set; }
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
        /// <summary>
        /// The four quantities allow 18 digits with 3 after the point, so the largest is
        /// 999,999,999,999,999.999.
        /// </summary>
        [Column(TypeName = "numeric(18, 3)")]
        public decimal? EXT_QTY01 { get; set; }
        [Column(TypeName = "numeric(18, 3)")]
        public decimal? EXT_QTY02 { get; set; }
        [Column(TypeName = "numeric(18, 3)")]
        public decimal? EXT_QTY03 { get; set; }
        [Column(TypeName = "numeric(18, 3)")]
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }

        /// <summary>
        /// Binds DEF_NO as the foreign key. InverseProperty pairs it with the MM_BOM collection on
        /// MM_DEFINITION, so both sides describe one relationship.
        /// </summary>
        [ForeignKey("DEF_NO")]
        [InverseProperty("MM_BOM")]
        public virtual MM_DEFINITION DEF_NONavigation { get; set; }
        /// <summary>
        /// Holds the items whose BOM_NONavigation points back to this BOM.
        /// </summary>
        [InverseProperty("BOM_NONavigation")]
        public virtual ICollection<MM_BOM_ITEM> MM_BOM_ITEM { get; set; }
    }
}
