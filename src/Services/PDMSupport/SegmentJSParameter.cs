/*
 * Stores one jsparameter entry, a name and a target. It has the same shape as a gyparameter entry
 * but is a separate type, so the two lists serialize and deserialize independently.
 */
using System;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public partial class SegmentJSParameter
    {
        public SegmentJSParameter()
        {
            Initialize();
        }
        /// <summary>
        /// Called before members are assigned by serializers that skip constructors.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize() {}
    }

    public partial class SegmentJSParameter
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
        /// Text only: a count such as '5' is not converted, and an absent element leaves null
        /// rather than zero.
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
