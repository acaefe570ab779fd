/*
 * Stores one c2parameter entry: a name, a target, a function expression and a result, all as text.
 * It extends the jjparameter shape with result. No code here links result to function or computes
 * it, so both travel exactly as the XML supplied them. Every field starts null.
 */
using System;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public partial class SegmentC2Parameter
    {
        public SegmentC2Parameter()
        {
            Initialize();
        }
        /// <summary>
        /// This private callback runs before members are filled, so the deserialization path goes
        /// through the same Initialize as the constructor.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize() {}
    }

    public partial class SegmentC2Parameter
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
        private string _function;
        /// <summary>
        /// 功能表达式
        /// </summary>		
        public string function
        {
            get
            {
                return _function;
            }
            set
            {
                _function = value;
            }
        }
        /// <summary>
        /// Free text; a result such as 'OK' is stored as given, with no check against a set of
        /// allowed values.
        /// </summary>
        private string _result;
        /// <summary>
        /// 结果判断
        /// </summary>		
        public string result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }
    }
}
