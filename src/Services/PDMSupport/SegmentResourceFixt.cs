/*
 * Describes one entry in the mpmprocessequepments list, a number and a name as text. Serialized
 * items take the element name mpmprocessequipment from the list's attribute, not from the class
 * name.
 */
using System;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public partial class SegmentResourceFixt
    {
        public SegmentResourceFixt()
        {
            Initialize();
        }
        /// <summary>
        /// Runs before deserialized members are assigned, so setup stays shared with the
        /// constructor.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize() {}
    }

    public partial class SegmentResourceFixt
    {
        /// <summary>
        /// No uniqueness is enforced; the same number may appear twice in one list.
        /// </summary>
        private string _number;
        /// <summary>
        /// 装备号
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
        /// 装备名称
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
    }
}
