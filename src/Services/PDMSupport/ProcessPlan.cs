/*
 * Holds one process plan from the export's processplanlist: identity, lifecycle and audit strings,
 * model, material and size details, attached file paths, and a reference to the route the plan
 * belongs to.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public class ProcessPlan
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

        public string cardtype { get; set; }

        public string materialcode { get; set; }

        public string productsize { get; set; }

        public string singleproductcount { get; set; }

        /// <summary>
        /// Read from &lt;filepaths&gt;&lt;filepath&gt;…&lt;/filepath&gt;&lt;/filepaths&gt;, with
        /// one string per path.
        /// </summary>
        [XmlArrayItem("filepath")]
        public List<string> filepaths { get; set; }

        /// <summary>
        /// Only a number and version pair, not a ProcessRoute object. Nothing here matches it
        /// against the root's processroutelist.
        /// </summary>
        public ProcessPlanRelaRoute relatedprocessroute { get; set; }

        #endregion

        #region Constructors

        public ProcessPlan()
        {
            Initialize();
        }

        /// <summary>
        /// XmlSerializer runs the public constructor, but DataContractSerializer skips constructors
        /// and calls this hook instead. Both paths lead to Initialize, so setup placed there runs
        /// under either serializer.
        /// </summary>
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
