/*
 * Holds one production plan set as it arrives in an import file. Plain private fields sit behind
 * get/set properties that have no logic of their own, and data-annotation attributes map the class
 * to the MES.SP_PROD_PLAN_SET table. ProducePlanParser deserializes a JSON array into a list of
 * these with JsonConvert. It then copies each property onto a separate database entity of the same
 * name, matching sets by PSET_ID. Child produce plans travel inside the SP_PRODUCE_PLAN
 * collection. Nullable value types and strings let a JSON record leave out fields, and a missing
 * field arrives as null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaRo.Mes.WebServer.Services.DataTransfer.Models
{
    /// <summary>
    /// Table, Key, Column, Required and StringLength only describe the mapping and its limits.
    /// JsonConvert does not check them, so a deserialized instance can carry a null PSET_ID or a
    /// STATUS longer than five characters. Nothing in the setters below rejects such values either.
    /// </summary>
    [Table("SP_PROD_PLAN_SET", Schema = "MES")]
    public class SP_PROD_PLAN_SET
    {
        /// <summary>
        /// Backing field for PSET_NO, despite its name.
        /// </summary>
        private decimal sP_PROD_PLAN_SETField;
        
        private string pSET_IDField;
        
        private string pSET_TYPEField;
        
        private string sRC_TYPEField;
        
        private string pRD_TYPEField;
        
        private string sTATUSField;
        
        private System.Nullable<short> pRIORITYField;
        
        private string pLANT_IDField;
        
        private System.Nullable<System.DateTime> dUE_DATEField;
        
        private System.Nullable<System.DateTime> pLAN_START_TIMEField;
        
        private System.Nullable<System.DateTime> pLAN_END_TIMEField;
        
        private System.Nullable<System.DateTime> sTART_TIMEField;
        
        private System.Nullable<System.DateTime> eND_TIMEField;
        
        private System.Nullable<System.DateTime> cREATE_TIMEField;
        
        private string cREATE_USERField;
        
        private System.Nullable<System.DateTime> uPDATE_TIMEField;
        
        private string uPDATE_USERField;
        
        private string rEMARKField;
        
        private string eXT_TYPE01Field;
        
        private string eXT_TYPE02Field;
        
        private string eXT_TYPE03Field;
        
        private string eXT_VALUE01Field;
        
        private string eXT_VALUE02Field;
        
        private string eXT_VALUE03Field;
        
        private string eXT_VALUE04Field;
        
        private string eXT_VALUE05Field;
        
        private string eXT_VALUE06Field;
        
        private string eXT_VALUE07Field;
        
        private string eXT_VALUE08Field;
        
        private string eXT_VALUE09Field;
        
        private string eXT_VALUE10Field;
        
        private System.Nullable<decimal> eXT_QTY01Field;
        
        private System.Nullable<decimal> eXT_QTY02Field;
        
        private System.Nullable<decimal> eXT_QTY03Field;
        
        private System.Nullable<decimal> eXT_QTY04Field;
        
        private System.Nullable<System.DateTime> eXT_TIME01Field;
        
        private System.Nullable<System.DateTime> eXT_TIME02Field;
        
        private System.Nullable<System.DateTime> eXT_TIME03Field;
        
        /// <summary>
        /// Stays null unless the JSON record carries the collection or a caller assigns one, which
        /// is why the parser tests for null before reading it.
        /// </summary>
        private ICollection<SP_PRODUCE_PLAN> sP_PRODUCE_PLANField;
        
        /// <summary>
        /// Primary key of type numeric(38, 0), so it holds only whole numbers. The parser never
        /// copies this value from the file: a new set gets its number from the SP_SEQ_NO sequence
        /// and an existing set keeps its own, so any PSET_NO in the JSON is ignored.
        /// </summary>
        [Column(TypeName="numeric(38, 0)")]
        [Key()]
        public decimal PSET_NO
        {
            get
            {
                return this.sP_PROD_PLAN_SETField;
            }
            set
            {
				this.sP_PROD_PLAN_SETField = value;
            }
        }
        
        /// <summary>
        /// The parser finds an existing set by this identifier, looking first among sets added
        /// earlier in the same run and then in the database. It holds at most 64 characters.
        /// </summary>
        [Required()]
        [StringLength(64)]
        public string PSET_ID
        {
            get
            {
                return this.pSET_IDField;
            }
            set
            {
				this.pSET_IDField = value;
            }
        }
        
        /// <summary>
        /// This type code, like SRC_TYPE and PRD_TYPE, is limited to five characters and is copied
        /// to the stored set unchanged.
        /// </summary>
        [StringLength(5)]
        [Required()]
        public string PSET_TYPE
        {
            get
            {
                return this.pSET_TYPEField;
            }
            set
            {
				this.pSET_TYPEField = value;
            }
        }
        
        [Required()]
        [StringLength(5)]
        public string SRC_TYPE
        {
            get
            {
                return this.sRC_TYPEField;
            }
            set
            {
				this.sRC_TYPEField = value;
            }
        }
        
        [Required()]
        [StringLength(5)]
        public string PRD_TYPE
        {
            get
            {
                return this.pRD_TYPEField;
            }
            set
            {
				this.pRD_TYPEField = value;
            }
        }
        
        /// <summary>
        /// The parser checks the stored set's status, not this record's. It updates an existing set
        /// only while the stored STATUS is "N" or "R", and then overwrites it with this value. A
        /// file can therefore move a set out of those two states, and later imports of that set
        /// will skip it.
        /// </summary>
        [StringLength(5)]
        [Required()]
        public string STATUS
        {
            get
            {
                return this.sTATUSField;
            }
            set
            {
				this.sTATUSField = value;
            }
        }
        
        /// <summary>
        /// Nullable, so a record without a priority clears the stored priority when copied. The
        /// same holds for every nullable property below, because the parser assigns each one
        /// unconditionally.
        /// </summary>
        public System.Nullable<short> PRIORITY
        {
            get
            {
                return this.pRIORITYField;
            }
            set
            {
				this.pRIORITYField = value;
            }
        }
        
        [StringLength(64)]
        public string PLANT_ID
        {
            get
            {
                return this.pLANT_IDField;
            }
            set
            {
				this.pLANT_IDField = value;
            }
        }
        
        public System.Nullable<System.DateTime> DUE_DATE
        {
            get
            {
                return this.dUE_DATEField;
            }
            set
            {
				this.dUE_DATEField = value;
            }
        }
        
        /// <summary>
        /// The planned window is copied as given, and the parser does not check that
        /// PLAN_START_TIME comes before PLAN_END_TIME.
        /// </summary>
        public System.Nullable<System.DateTime> PLAN_START_TIME
        {
            get
            {
                return this.pLAN_START_TIMEField;
            }
            set
            {
				this.pLAN_START_TIMEField = value;
            }
        }
        
        public System.Nullable<System.DateTime> PLAN_END_TIME
        {
            get
            {
                return this.pLAN_END_TIMEField;
            }
            set
            {
				this.pLAN_END_TIMEField = value;
            }
        }
        
        /// <summary>
        /// Kept separate from the planned window and copied unchanged, with no ordering check
        /// between START_TIME and END_TIME.
        /// </summary>
        public System.Nullable<System.DateTime> START_TIME
        {
            get
            {
                return this.sTART_TIMEField;
            }
            set
            {
				this.sTART_TIMEField = value;
            }
        }
        
        public System.Nullable<System.DateTime> END_TIME
        {
            get
            {
                return this.eND_TIMEField;
            }
            set
            {
				this.eND_TIMEField = value;
            }
        }
        
        /// <summary>
        /// Taken from the file rather than stamped at import time. A record without it leaves the
        /// stored creation time null, and the same applies to UPDATE_TIME and both user fields.
        /// </summary>
        public System.Nullable<System.DateTime> CREATE_TIME
        {
            get
            {
                return this.cREATE_TIMEField;
            }
            set
            {
				this.cREATE_TIMEField = value;
            }
        }
        
        [StringLength(64)]
        public string CREATE_USER
        {
            get
            {
                return this.cREATE_USERField;
            }
            set
            {
				this.cREATE_USERField = value;
            }
        }
        
        public System.Nullable<System.DateTime> UPDATE_TIME
        {
            get
            {
                return this.uPDATE_TIMEField;
            }
            set
            {
				this.uPDATE_TIMEField = value;
            }
        }
        
        [StringLength(64)]
        public string UPDATE_USER
        {
            get
            {
                return this.uPDATE_USERField;
            }
            set
            {
				this.uPDATE_USERField = value;
            }
        }
        
        /// <summary>
        /// Free text of up to 512 characters, the same limit as each EXT_VALUE field.
        /// </summary>
        [StringLength(512)]
        public string REMARK
        {
            get
            {
                return this.rEMARKField;
            }
            set
            {
				this.rEMARKField = value;
            }
        }
        
        /// <summary>
        /// First of three five-character extension codes. The parser copies EXT_TYPE01 to
        /// EXT_TYPE03 as they are.
        /// </summary>
        [StringLength(5)]
        public string EXT_TYPE01
        {
            get
            {
                return this.eXT_TYPE01Field;
            }
            set
            {
				this.eXT_TYPE01Field = value;
            }
        }
        
        [StringLength(5)]
        public string EXT_TYPE02
        {
            get
            {
                return this.eXT_TYPE02Field;
            }
            set
            {
				this.eXT_TYPE02Field = value;
            }
        }
        
        [StringLength(5)]
        public string EXT_TYPE03
        {
            get
            {
                return this.eXT_TYPE03Field;
            }
            set
            {
				this.eXT_TYPE03Field = value;
            }
        }
        
        /// <summary>
        /// First of ten free extension strings, each up to 512 characters.
        /// </summary>
        [StringLength(512)]
        public string EXT_VALUE01
        {
            get
            {
                return this.eXT_VALUE01Field;
            }
            set
            {
				this.eXT_VALUE01Field = value;
            }
        }
        
        [StringLength(512)]
        public string EXT_VALUE02
        {
            get
            {
                return this.eXT_VALUE02Field;
            }
            set
            {
				this.eXT_VALUE02Field = value;
            }
        }
        
        [StringLength(512)]
        public string EXT_VALUE03
        {
            get
            {
                return this.eXT_VALUE03Field;
            }
            set
            {
				this.eXT_VALUE03Field = value;
            }
        }
        
        [StringLength(512)]
        public string EXT_VALUE04
        {
            get
            {
                return this.eXT_VALUE04Field;
            }
            set
            {
				this.eXT_VALUE04Field = value;
            }
        }
        
        [StringLength(512)]
        public string EXT_VALUE05
        {
            get
            {
                return this.eXT_VALUE05Field;
            }
            set
            {
				this.eXT_VALUE05Field = value;
            }
        }
        
        [StringLength(512)]
        public string EXT_VALUE06
        {
            get
            {
                return this.eXT_VALUE06Field;
            }
            set
            {
				this.eXT_VALUE06Field = value;
            }
        }
        
        [StringLength(512)]
        public string EXT_VALUE07
        {
            get
            {
                return this.eXT_VALUE07Field;
            }
            set
            {
				this.eXT_VALUE07Field = value;
            }
        }
        
        [StringLength(512)]
        public string EXT_VALUE08
        {
            get
            {
                return this.eXT_VALUE08Field;
            }
            set
            {
				this.eXT_VALUE08Field = value;
            }
        }
        
        [StringLength(512)]
        public string EXT_VALUE09
        {
            get
            {
                return this.eXT_VALUE09Field;
            }
            set
            {
				this.eXT_VALUE09Field = value;
            }
        }
        
        [StringLength(512)]
        public string EXT_VALUE10
        {
            get
            {
                return this.eXT_VALUE10Field;
            }
            set
            {
				this.eXT_VALUE10Field = value;
            }
        }
        
        /// <summary>
        /// numeric(18, 3) allows 18 digits with 3 after the decimal point, so values go up to
        /// 999999999999999.999. A quantity such as 2.5 is stored as 2.500. The same column type
        /// applies to all four EXT_QTY fields.
        /// </summary>
        [Column(TypeName="numeric(18, 3)")]
        public System.Nullable<decimal> EXT_QTY01
        {
            get
            {
                return this.eXT_QTY01Field;
            }
            set
            {
				this.eXT_QTY01Field = value;
            }
        }
        
        [Column(TypeName="numeric(18, 3)")]
        public System.Nullable<decimal> EXT_QTY02
        {
            get
            {
                return this.eXT_QTY02Field;
            }
            set
            {
				this.eXT_QTY02Field = value;
            }
        }
        
        [Column(TypeName="numeric(18, 3)")]
        public System.Nullable<decimal> EXT_QTY03
        {
            get
            {
                return this.eXT_QTY03Field;
            }
            set
            {
				this.eXT_QTY03Field = value;
            }
        }
        
        [Column(TypeName="numeric(18, 3)")]
        public System.Nullable<decimal> EXT_QTY04
        {
            get
            {
                return this.eXT_QTY04Field;
            }
            set
            {
				this.eXT_QTY04Field = value;
            }
        }
        
        /// <summary>
        /// First of three nullable extension timestamps, copied like the other time fields.
        /// </summary>
        public System.Nullable<System.DateTime> EXT_TIME01
        {
            get
            {
                return this.eXT_TIME01Field;
            }
            set
            {
				this.eXT_TIME01Field = value;
            }
        }
        
        public System.Nullable<System.DateTime> EXT_TIME02
        {
            get
            {
                return this.eXT_TIME02Field;
            }
            set
            {
				this.eXT_TIME02Field = value;
            }
        }
        
        public System.Nullable<System.DateTime> EXT_TIME03
        {
            get
            {
                return this.eXT_TIME03Field;
            }
            set
            {
				this.eXT_TIME03Field = value;
            }
        }
        
        /// <summary>
        /// Holds the child plans of this set. InverseProperty pairs this collection with the
        /// child's PSET_NONavigation reference, so both sides map to one relationship. The parser
        /// skips any child whose DEF_NONavigation is null and resolves the rest by
        /// DEF_NONavigation.DEF_ID.
        /// </summary>
        [InverseProperty("PSET_NONavigation")]
        public virtual ICollection<SP_PRODUCE_PLAN> SP_PRODUCE_PLAN
        {
            get
            {
                return this.sP_PRODUCE_PLANField;
            }
            set
            {
				this.sP_PRODUCE_PLANField = value;
            }
        }
    }
}
