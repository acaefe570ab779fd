/*
 * Describes one entry in the mpmequipments list, a number and a name as text, serialized as an
 * mpmequipment element. It has the same two fields as the fixture and tooling entries but is its
 * own type, so each list maps to exactly one entry class.
 */
using System;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public partial class SegmentResourceEqp
    {
        public SegmentResourceEqp()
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

    public partial class SegmentResourceEqp
    {
        /// <summary>
        /// Neither field is trimmed or validated; an empty element yields an empty string, and an
        /// absent one yields null.
        /// </summary>
        private string _number;
        /// <summary>
        /// 设备号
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
        /// 设备名称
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
