/*
 * Describes one entry in the mpmmeasurestoolings list, a number and a name as text, written as an
 * mpmmeasurestooling element when the list is serialized. Both fields start null and hold whatever
 * the XML supplies.
 */
using System;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public partial class SegmentResourceTool
    {
        public SegmentResourceTool()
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

    public partial class SegmentResourceTool
    {
        /// <summary>
        /// Duplicates are not rejected; two entries with the same number both stay in the list.
        /// </summary>
        private string _number;
        /// <summary>
        /// 工装号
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
        /// 工装名称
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
