/*
 * Describes one material entry in the processmaterials list: number, name, quota, net and gross
 * weight, unit and classification, all as text. Because every value is a string, quantities and
 * weights keep whatever formatting the source sent, and none is checked against the unit or
 * against each other. An element absent from the XML leaves its property null.
 */
using System;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public partial class SegmentResourceMat
    {
        public SegmentResourceMat()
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

    public partial class SegmentResourceMat
    {
        private string _number;
        /// <summary>
        /// 物料号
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
        private string _name;
        /// <summary>
        /// 物料名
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
        /// A quota of '2.5' stays the string '2.5'. Arithmetic on it needs parsing, and the result
        /// depends on the culture used, since that culture decides whether a comma or a period is
        /// the decimal separator.
        /// </summary>
        private string _quota;
        /// <summary>
        /// 定额
        /// </summary>		
        public string quota
        {
            get
            {
                return _quota;
            }
            set
            {
                _quota = value;
            }
        }
        /// <summary>
        /// Nothing enforces net weight not exceeding gross weight; both are independent strings.
        /// </summary>
        private string _suttleweight;
        /// <summary>
        /// 净重
        /// </summary>		
        public string suttleweight
        {
            get
            {
                return _suttleweight;
            }
            set
            {
                _suttleweight = value;
            }
        }
        private string _roughweight;
        /// <summary>
        /// 毛重
        /// </summary>		
        public string roughweight
        {
            get
            {
                return _roughweight;
            }
            set
            {
                _roughweight = value;
            }
        }
        /// <summary>
        /// Separate from the quota and the weights; nothing here ties a unit to either value.
        /// </summary>
        private string _unit;
        /// <summary>
        /// 计量单位
        /// </summary>		
        public string unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit = value;
            }
        }
        /// <summary>
        /// Free text; no fixed set of categories is checked.
        /// </summary>
        private string _classify;
        /// <summary>
        /// 物料类型
        /// </summary>		
        public string classify
        {
            get
            {
                return _classify;
            }
            set
            {
                _classify = value;
            }
        }
    }
}
