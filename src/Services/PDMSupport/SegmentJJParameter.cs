/*
 * Stores one jjparameter entry: a name, a target and a function expression, all as text. The
 * expression is only carried here; nothing in this class evaluates it or checks its syntax, and
 * every field starts null until assigned or read from XML.
 */
using System;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public partial class SegmentJJParameter
    {
        public SegmentJJParameter()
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

    public partial class SegmentJJParameter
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
        /// Same shape as the function field of SegmentC2Parameter, but the two are separate types
        /// with separate item element names.
        /// </summary>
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
    }
}
