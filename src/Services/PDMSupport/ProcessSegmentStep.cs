/*
 * Describes one step: name, number, version, description and sort index as text, attachment file
 * names and image data as string lists, one nested ProcessSegmentParameter holding the parameter
 * lists, and a list of ProcessSegmentStepCheck inspection items. Serialization walks this tree, so
 * a step's XML contains its parameters and checks inline, and a null member at any level is left
 * out. Nothing is created in Initialize, so parameterslist and every list start null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{

    public partial class ProcessSegmentStep
    {
        public ProcessSegmentStep()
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

    public partial class ProcessSegmentStep
    {
        private string _name;
        /// <summary>
        /// 工步名称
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
        private string _number;
        /// <summary>
        /// 工步号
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
        private string _version;
        /// <summary>
        /// 工步版本
        /// </summary>		
        public string version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }
        private string _description;
        /// <summary>
        /// 工步描述
        /// </summary>		
        public string description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
        /// <summary>
        /// Each entry is a file name written as a filepath element; the class stores names only and
        /// does not read or check the files.
        /// </summary>
        private List<string> _filepaths;
        /// <summary>
        /// 附件文件名
        /// </summary>		
        [System.Xml.Serialization.XmlArrayItem("filepath")]
        public List<string> filepaths
        {
            get
            {
                return _filepaths;
            }
            set
            {
                _filepaths = value;
            }
        }
        /// <summary>
        /// Each image is one string in an image element. XmlSerializer writes strings as text, so
        /// binary image data has to arrive already encoded as text before it is added.
        /// </summary>
        private List<string> _imagelist;
        /// <summary>
        /// 图片数据
        /// </summary>		
        [System.Xml.Serialization.XmlArrayItem("image")]
        public List<string> imagelist
        {
            get
            {
                return _imagelist;
            }
            set
            {
                _imagelist = value;
            }
        }
        /// <summary>
        /// Text, so it sorts lexically: '10' comes before '2'.
        /// </summary>
        private string _index;
        /// <summary>
        /// 排序字段
        /// </summary>		
        public string index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }
        /// <summary>
        /// A single nested object, not a list; its own lists appear under a parameterslist element,
        /// so a null value drops all of the step's parameters from the XML.
        /// </summary>
        private ProcessSegmentParameter _parameterslist;
        /// <summary>
        /// 参数集合
        /// </summary>		
        public ProcessSegmentParameter parameterslist
        {
            get
            {
                return _parameterslist;
            }
            set
            {
                _parameterslist = value;
            }
        }
        /// <summary>
        /// Items are written as checking elements inside checkinglist, and the XML keeps their list
        /// order.
        /// </summary>
        private List<ProcessSegmentStepCheck> _checkinglist;
        /// <summary>
        /// 检查项集合
        /// </summary>		
        [System.Xml.Serialization.XmlArrayItem("checking")]
        public List<ProcessSegmentStepCheck> checkinglist
        {
            get
            {
                return _checkinglist;
            }
            set
            {
                _checkinglist = value;
            }
        }
    }
}
