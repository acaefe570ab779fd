/*
 * Stores one gyparameter entry, a name and a target, both as text. Values are not parsed or
 * checked, so a numeric target arrives as whatever string the XML carried, and a missing element
 * leaves the property null.
 */
using System;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public partial class SegmentGYParameter
    {
        public SegmentGYParameter()
        {
            Initialize();
        }
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize() {}
    }

    public partial class SegmentGYParameter
    {
        private string _name;
        /// <summary>
        /// 参数名称
        /// </summary>		
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        /// <summary>
        /// Kept as text, so '10' and '10.0' count as different values here.
        /// </summary>
        private string _target;
        /// <summary>
        /// 参数目标
        /// </summary>		
        public string target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
            }
        }
    }
}
