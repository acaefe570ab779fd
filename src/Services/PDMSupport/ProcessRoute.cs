/*
 * Holds one process route from the export: the same identity and audit strings as a plan, the
 * operations it lists, its file paths, and the number and version of its linked part.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public class ProcessRoute
    {
        #region Property

        public string name { get; set; }

        public string number { get; set; }

        public string version { get; set; }

        public string state { get; set; }

        public string creator { get; set; }

        public string createtime { get; set; }

        public string modifier { get; set; }

        public string modifytime { get; set; }

        public string description { get; set; }

        public string modelcode { get; set; }

        public string secretlevel { get; set; }

        public string secretleveltime { get; set; }

        public string phasemark { get; set; }

        /// <summary>
        /// Uses the same item name, operation, as the root's operationlist. These items deserialize
        /// into ProcessSegmentShort rather than the full ProcessSegment.
        /// </summary>
        [XmlArrayItem("operation")]
        public List<ProcessSegmentShort> operationlist { get; set; }

        [XmlArrayItem("filepath")]
        public List<string> filepaths { get; set; }

        /// <summary>
        /// Only a number and version reference. Nothing here looks it up in the root's partlist.
        /// </summary>
        public ProcessRouteRelaPart relatedpart { get; set; }

        #endregion

        #region Constructors

        public ProcessRoute()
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
