/*
 * Holds ten values as a mutable data object. Each public property reads or writes its own private
 * backing field directly. There is no validation, conversion or state shared between members, so
 * whatever a caller assigns is returned unchanged.
 */
using PrilaRo.Mes.Business;
using PrilaRo.Mes.DataModel;
using Newtonsoft.Json;
using System;
using System.Security;
using System.Web;
using System.Web.Security;
using System.Web.UI;

namespace PrilaRo.Mes.WebServer.Support
{
    /// <summary>
    /// Extends ExtModel. The upper-case, underscore-separated property names are the exact names
    /// any reflection-based binding will see.
    /// </summary>
    public class CopyPM_PROCESS_SEGMENTRequestModel : ExtModel
    {
        /// <summary>
        /// A non-nullable decimal, so an unset value reads as 0. An omitted value cannot be told
        /// apart from an explicit zero.
        /// </summary>
        private decimal originPsNo;

        private string psId;

        private string psName;

        private string psType;

        private string workCenter;

        /// <summary>
        /// Nullable, unlike originPsNo, so a missing value stays null instead of defaulting to 0.
        /// </summary>
        private System.Nullable<decimal> stdHour;

        private string stdHourUom;

        /// <summary>
        /// Kept as a string rather than a bool, so any text is accepted. Nothing limits it to
        /// particular flag values.
        /// </summary>
        private string isKeySeg;

        private string description;

        private string remark;

        /// <summary>
        /// The setter stores the value as given, with no range or sign check, so negative numbers
        /// and zero pass through.
        /// </summary>
        public decimal ORIGIN_PS_NO
        {
            get
            {
                return this.originPsNo;
            }
            set
            {
                this.originPsNo = value;
            }
        }

        public string PS_ID
        {
            get
            {
                return this.psId;
            }
            set
            {
                this.psId = value;
            }
        }

        public string PS_NAME
        {
            get
            {
                return this.psName;
            }
            set
            {
                this.psName = value;
            }
        }

        public string PS_TYPE
        {
            get
            {
                return this.psType;
            }
            set
            {
                this.psType = value;
            }
        }

        public string WORK_CENTER
        {
            get
            {
                return this.workCenter;
            }
            set
            {
                this.workCenter = value;
            }
        }

        /// <summary>
        /// Returns null when nothing was assigned, and arithmetic on it then also yields null.
        /// </summary>
        public System.Nullable<decimal> STD_HOUR
        {
            get
            {
                return this.stdHour;
            }
            set
            {
                this.stdHour = value;
            }
        }

        /// <summary>
        /// The unit text is independent of STD_HOUR. Nothing keeps the two consistent, so one may
        /// be set while the other is null.
        /// </summary>
        public string STD_HOUR_UOM
        {
            get
            {
                return this.stdHourUom;
            }
            set
            {
                this.stdHourUom = value;
            }
        }

        public string IS_KEY_SEG
        {
            get
            {
                return this.isKeySeg;
            }
            set
            {
                this.isKeySeg = value;
            }
        }

        public string DESCRIPTION
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        /// <summary>
        /// Like the other string properties, null and empty strings are stored unchanged.
        /// </summary>
        public string REMARK
        {
            get
            {
                return this.remark;
            }
            set
            {
                this.remark = value;
            }
        }
    }
}
