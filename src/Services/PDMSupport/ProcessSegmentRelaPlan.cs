/*
 * Holds one routing reference linked to a process segment, as a number and a version string
 * carried in the exchanged XML. The public constructor and the deserializing callback both call
 * the same empty Initialize, so setup added there runs whether an instance is built in code or by
 * a serializer.
 */
using System;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public partial class ProcessSegmentRelaPlan
    {
        public ProcessSegmentRelaPlan()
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

    public partial class ProcessSegmentRelaPlan
    {
        private string _relatedprocessplannumber;
        /// <summary>
        /// 工序工艺段关联的工艺路线号
        /// </summary>		
        public string relatedprocessplannumber
        {
            get
            {
                return _relatedprocessplannumber;
            }
            set
            {
                _relatedprocessplannumber = value;
            }
        }
        /// <summary>
        /// Held as one string; nothing in this class splits it into several versions.
        /// </summary>
        private string _relatedprocessplanversion;
        /// <summary>
        /// 工序工艺段关联的工艺路线版本(列表类型,多个工艺路线)
        /// </summary>		
        public string relatedprocessplanversion
        {
            get
            {
                return _relatedprocessplanversion;
            }
            set
            {
                _relatedprocessplanversion = value;
            }
        }
    }
}
