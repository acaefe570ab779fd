/*
 * Describes one inspection check of a step: the position checked, the requirement, a nominal value
 * with upper and lower limits, the frequency, the evaluation basis and the type, all as text.
 * Limits are not parsed or compared, so nothing ensures that the lower limit is at most the
 * nominal value or that the nominal value is at most the upper limit. An absent element leaves its
 * property null, while an empty element gives an empty string.
 */
using System;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public partial class ProcessSegmentStepCheck
    {
        public ProcessSegmentStepCheck()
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

    public partial class ProcessSegmentStepCheck
    {
        private string _position;
        /// <summary>
        /// 检查部位
        /// </summary>		
        public string position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }
        private string _requirement;
        /// <summary>
        /// 检查要求
        /// </summary>		
        public string requirement
        {
            get
            {
                return _requirement;
            }
            set
            {
                _requirement = value;
            }
        }
        /// <summary>
        /// Held as text: with nominal '10', upper '10.5' and lower '9.5', a reading of 10.2 can be
        /// judged within limits only after all three are parsed as numbers.
        /// </summary>
        private string _normal;
        /// <summary>
        /// 标称值
        /// </summary>		
        public string normal
        {
            get
            {
                return _normal;
            }
            set
            {
                _normal = value;
            }
        }
        /// <summary>
        /// Null when absent, so code comparing a reading against it must handle the missing bound.
        /// </summary>
        private string _upperlimit;
        /// <summary>
        /// 上限值
        /// </summary>		
        public string upperlimit
        {
            get
            {
                return _upperlimit;
            }
            set
            {
                _upperlimit = value;
            }
        }
        private string _lowerlimit;
        /// <summary>
        /// 下限值
        /// </summary>		
        public string lowerlimit
        {
            get
            {
                return _lowerlimit;
            }
            set
            {
                _lowerlimit = value;
            }
        }
        /// <summary>
        /// Free text, so a frequency is not a count or interval this class can compute with.
        /// </summary>
        private string _frequency;
        /// <summary>
        /// 检查频率
        /// </summary>		
        public string frequency
        {
            get
            {
                return _frequency;
            }
            set
            {
                _frequency = value;
            }
        }
        private string _evaluationcriteria;
        /// <summary>
        /// 评定依据
        /// </summary>		
        public string evaluationcriteria
        {
            get
            {
                return _evaluationcriteria;
            }
            set
            {
                _evaluationcriteria = value;
            }
        }
        /// <summary>
        /// Any string is accepted; no fixed list of check types is enforced here.
        /// </summary>
        private string _type;
        /// <summary>
        /// 检查项类型
        /// </summary>		
        public string type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
    }
}
