/*
 * Collects four resource lists: materials, fixtures, tooling and equipment. Each list is a wrapper
 * element with one child per entry. The lists are not created in Initialize, so each is null until
 * set, and an XML document that lacks a wrapper leaves that list null rather than empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using AsDataSet = System.Data.DataSet;
using AsDataTable = System.Data.DataTable;
using AsDate = System.DateTime;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{

    public partial class ProcessSegmentResource
    {
        public ProcessSegmentResource()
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

    public partial class ProcessSegmentResource
    {
        private List<SegmentResourceMat> _processmaterials;
        /// <summary>
        /// 物料清单
        /// </summary>		
        [System.Xml.Serialization.XmlArrayItem("processmaterial")]
        public List<SegmentResourceMat> processmaterials
        {
            get
            {
                return _processmaterials;
            }
            set
            {
                _processmaterials = value;
            }
        }
        /// <summary>
        /// The wrapper element takes the property's spelling, mpmprocessequepments, while items are
        /// named mpmprocessequipment; both names are part of the XML format, so neither can change
        /// alone.
        /// </summary>
        private List<SegmentResourceFixt> _mpmprocessequepments;
        /// <summary>
        /// 装备清单
        /// </summary>		
        [System.Xml.Serialization.XmlArrayItem("mpmprocessequipment")]
        public List<SegmentResourceFixt> mpmprocessequepments
        {
            get
            {
                return _mpmprocessequepments;
            }
            set
            {
                _mpmprocessequepments = value;
            }
        }
        /// <summary>
        /// Items are SegmentResourceTool objects written as mpmmeasurestooling elements; the XML
        /// carries the element name, not the type name.
        /// </summary>
        private List<SegmentResourceTool> _mpmmeasurestoolings;
        /// <summary>
        /// 工装清单
        /// </summary>		
        [System.Xml.Serialization.XmlArrayItem("mpmmeasurestooling")]
        public List<SegmentResourceTool> mpmmeasurestoolings
        {
            get
            {
                return _mpmmeasurestoolings;
            }
            set
            {
                _mpmmeasurestoolings = value;
            }
        }
        private List<SegmentResourceEqp> _mpmequipments;
        /// <summary>
        /// 设备清单
        /// </summary>		
        [System.Xml.Serialization.XmlArrayItem("mpmequipment")]
        public List<SegmentResourceEqp> mpmequipments
        {
            get
            {
                return _mpmequipments;
            }
            set
            {
                _mpmequipments = value;
            }
        }
    }
}
