/*
 * Stores one clparameter entry with a name, a target and a number, all as text, read from or
 * written to the clparameters list. Construction and deserialization share the empty Initialize,
 * so defaults added there would apply in both cases; as it stands, every field starts null.
 */
using System;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public partial class SegmentCLParameter
    {
        public SegmentCLParameter()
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

    public partial class SegmentCLParameter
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
        /// <summary>
        /// Among the parameter entry types, only this one carries a number field, so code that maps
        /// all parameter lists alike must handle it separately.
        /// </summary>
        private string _number;
        /// <summary>
        /// 指令号
        /// </summary>		
        public string number
        {
            get
            {
                return _number;
            }
            set
            {
                _number = value;
            }
        }
    }
}
