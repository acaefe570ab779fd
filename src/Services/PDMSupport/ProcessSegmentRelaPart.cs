/*
 * Holds one part reference linked to a process segment, as a part number and a version string in
 * the exchanged XML. Construction and deserialization share one empty Initialize, so any setup
 * placed there covers both paths.
 */
using System;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public partial class ProcessSegmentRelaPart
    {
        public ProcessSegmentRelaPart()
        {
            Initialize();
        }
        /// <summary>
        /// Runs before members are filled in, for serializers that honor this callback and skip the
        /// constructor.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize() {}
    }

    public partial class ProcessSegmentRelaPart
    {
        private string _relatedpartnumber;
        /// <summary>
        /// 工序工艺段关联的物料号
        /// </summary>		
        public string relatedpartnumber
        {
            get
            {
                return _relatedpartnumber;
            }
            set
            {
                _relatedpartnumber = value;
            }
        }
        /// <summary>
        /// A single string, not a collection; nothing here splits it into several part versions.
        /// </summary>
        private string _relatedpartversion;
        /// <summary>
        /// 工序工艺段关联的物料版本(列表类型,多个物料)
        /// </summary>		
        public string relatedpartversion
        {
            get
            {
                return _relatedpartversion;
            }
            set
            {
                _relatedpartversion = value;
            }
        }
    }
}
