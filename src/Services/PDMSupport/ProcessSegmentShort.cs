/*
 * Carries a process segment's header data: identity, version and state, who created and changed it
 * and when, the outsourcing flag and partner, a change description, a sort index, the department
 * and a key-process flag. Every field, including times, flags and the index, is a string. The
 * class therefore applies no parsing, format or range rules, and an absent XML element leaves
 * null. It holds no lists.
 */
using System;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public partial class ProcessSegmentShort
    {
        public ProcessSegmentShort()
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

    public partial class ProcessSegmentShort
    {
        private string _name;
        /// <summary>
        /// 工艺段名称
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
        /// 工艺段号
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
        /// <summary>
        /// Stored as text, so versions compare character by character: '10' orders before '9'
        /// unless parsed.
        /// </summary>
        private string _version;
        /// <summary>
        /// PDMTaskStructVer(工艺段版本)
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
        /// <summary>
        /// Any string is accepted; no set of states or transitions is enforced here.
        /// </summary>
        private string _state;
        /// <summary>
        /// PDMTaskStructStatus(工艺段状态)
        /// </summary>		
        public string state
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }
        /// <summary>
        /// Free text for the creator; no lookup against users happens here.
        /// </summary>
        private string _creator;
        /// <summary>
        /// 创建人
        /// </summary>		
        public string creator
        {
            get
            {
                return _creator;
            }
            set
            {
                _creator = value;
            }
        }
        /// <summary>
        /// A time held as text with no fixed format; converting it to DateTime depends on the
        /// sender's format and on the parsing culture.
        /// </summary>
        private string _createtime;
        /// <summary>
        /// 创建时间
        /// </summary>		
        public string createtime
        {
            get
            {
                return _createtime;
            }
            set
            {
                _createtime = value;
            }
        }
        private string _modifier;
        /// <summary>
        /// 修改人
        /// </summary>		
        public string modifier
        {
            get
            {
                return _modifier;
            }
            set
            {
                _modifier = value;
            }
        }
        /// <summary>
        /// Independent of createtime; no check keeps it later than the creation time.
        /// </summary>
        private string _modifytime;
        /// <summary>
        /// 修改时间
        /// </summary>		
        public string modifytime
        {
            get
            {
                return _modifytime;
            }
            set
            {
                _modifytime = value;
            }
        }
        /// <summary>
        /// A flag held as a string rather than a bool, so values such as 'true', '1' or 'Y' all
        /// pass through unchanged and must be interpreted elsewhere.
        /// </summary>
        private string _isoutsource;
        /// <summary>
        /// 是否为外协工艺
        /// </summary>		
        public string isoutsource
        {
            get
            {
                return _isoutsource;
            }
            set
            {
                _isoutsource = value;
            }
        }
        /// <summary>
        /// Not tied to isoutsource; a partner may be set while the flag says otherwise, or left
        /// null while the flag is set.
        /// </summary>
        private string _outsourceunit;
        /// <summary>
        /// 协作单位
        /// </summary>		
        public string outsourceunit
        {
            get
            {
                return _outsourceunit;
            }
            set
            {
                _outsourceunit = value;
            }
        }
        /// <summary>
        /// Describes the change for this version; nothing links it to a specific earlier version
        /// value.
        /// </summary>
        private string _description;
        /// <summary>
        /// 版本变化说明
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
        /// Ordering by this text sorts lexically, so '2' comes after '10'; pad or parse when a
        /// numeric order is needed.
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
        private string _productdepartment;
        /// <summary>
        /// 工艺段责任部门
        /// </summary>		
        public string productdepartment
        {
            get
            {
                return _productdepartment;
            }
            set
            {
                _productdepartment = value;
            }
        }
        /// <summary>
        /// Another string flag like isoutsource, with no fixed set of values.
        /// </summary>
        private string _keypro;
        /// <summary>
        /// 关键工艺
        /// </summary>		
        public string keypro
        {
            get
            {
                return _keypro;
            }
            set
            {
                _keypro = value;
            }
        }
    }
}
