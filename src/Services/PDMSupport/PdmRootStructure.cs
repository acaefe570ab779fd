/*
 * Maps the whole XML export onto one object for XmlSerializer. The <root> element holds three
 * plain string headers and six wrapper elements, each read into a list of parts, links, routes,
 * plans, operations or documents. Every value stays a string, so nothing here parses numbers or
 * times.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    [XmlRoot("root", IsNullable = false)]
    public class PdmRootStructure
    {
        #region Property

        public string sendinfo { get; set; }
        public string receivinginfo { get; set; }
        public string system { get; set; }

        /// <summary>
        /// Each list comes from a wrapper element named after the property, for example
        /// &lt;partlist&gt;&lt;part/&gt;…&lt;/partlist&gt;. Nothing here creates the lists, so an
        /// absent wrapper leaves the property null.
        /// </summary>
        [XmlArrayItem("part")]
        public List<BomMaterialItem> partlist { get; set; }

        [XmlArrayItem("memberlink")]
        public List<BomMemberLink> memberlinklist { get; set; }

        [XmlArrayItem("processroute")]
        public List<ProcessRoute> processroutelist { get; set; }

        [XmlArrayItem("processplan")]
        public List<ProcessPlan> processplanlist { get; set; }

        [XmlArrayItem("operation")]
        public List<ProcessSegment> operationlist { get; set; }

        [XmlArrayItem("document")]
        public List<DocumentFile> documents { get; set; }

        #endregion

        #region Constructors

        public PdmRootStructure()
        {
            Initialize();
        }

        [OnDeserializing()]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion
    }

}
