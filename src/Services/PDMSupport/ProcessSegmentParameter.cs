/*
 * Groups a step's parameters into five typed lists plus a free-text field. Each list is serialized
 * as a wrapper element named after its property, holding one child element per entry. Nothing is
 * created up front: Initialize is empty, so every list stays null until it is assigned or read
 * from XML, and callers must check before iterating. The public constructor serves XmlSerializer,
 * while the OnDeserializing hook covers serializers that bypass constructors.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{

    public partial class ProcessSegmentParameter
    {
        public ProcessSegmentParameter()
        {
            Initialize();
        }
        /// <summary>
        /// The StreamingContext parameter is the signature the OnDeserializing attribute requires;
        /// the method only forwards to the parameterless Initialize.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize() {}
    }

    public partial class ProcessSegmentParameter
    {
        private List<SegmentGYParameter> _gyparameters;
        /// <summary>
        /// 工艺参数
        /// </summary>		
        [System.Xml.Serialization.XmlArrayItem("gyparameter")]
        public List<SegmentGYParameter> gyparameters
        {
            get
            {
                return _gyparameters;
            }
            set
            {
                _gyparameters = value;
            }
        }
        private List<SegmentCLParameter> _clparameters;
        /// <summary>
        /// 测量参数
        /// </summary>		
        [System.Xml.Serialization.XmlArrayItem("clparameter")]
        public List<SegmentCLParameter> clparameters
        {
            get
            {
                return _clparameters;
            }
            set
            {
                _clparameters = value;
            }
        }
        private List<SegmentJSParameter> _jsparameters;
        /// <summary>
        /// 计数参数
        /// </summary>		
        [System.Xml.Serialization.XmlArrayItem("jsparameter")]
        public List<SegmentJSParameter> jsparameters
        {
            get
            {
                return _jsparameters;
            }
            set
            {
                _jsparameters = value;
            }
        }
        private List<SegmentJJParameter> _jjparameters;
        /// <summary>
        /// 加解参数
        /// </summary>		
        [System.Xml.Serialization.XmlArrayItem("jjparameter")]
        public List<SegmentJJParameter> jjparameters
        {
            get
            {
                return _jjparameters;
            }
            set
            {
                _jjparameters = value;
            }
        }
        private List<SegmentC2Parameter> _c2parameters;
        /// <summary>
        /// 比较参数
        /// </summary>		
        [System.Xml.Serialization.XmlArrayItem("c2parameter")]
        public List<SegmentC2Parameter> c2parameters
        {
            get
            {
                return _c2parameters;
            }
            set
            {
                _c2parameters = value;
            }
        }
        /// <summary>
        /// Plain text with no structure; a null value writes no element at all.
        /// </summary>
        private string _other;
        /// <summary>
        /// 其他参数
        /// </summary>		
        public string other
        {
            get
            {
                return _other;
            }
            set
            {
                _other = value;
            }
        }
    }
}
