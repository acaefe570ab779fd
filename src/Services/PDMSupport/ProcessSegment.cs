/*
 * Holds one full operation from the root's operationlist: identity and audit strings, outsourcing
 * and department details, its index and quotas, file paths, parameters, steps and resources. It
 * also holds a reference to one process plan and a list of related parts. All scalars are strings,
 * copied from the XML as text.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public class ProcessSegment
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

        public string isoutsource { get; set; }

        public string outsourceunit { get; set; }

        public string description { get; set; }

        /// <summary>
        /// Kept as text, so sorting by index as strings puts "10" before "2".
        /// </summary>
        public string index { get; set; }

        public string productdepartment { get; set; }

        public string bmsch { get; set; }

        public string hourquota { get; set; }

        public string meinh { get; set; }

        public string vge01 { get; set; }

        public string keypro { get; set; }

        [XmlArrayItem("filepath")]
        public List<string> filepaths { get; set; }

        /// <summary>
        /// Despite the name, this is a single object mapped from one element. The same holds for
        /// resourcelist, and their own types define the children.
        /// </summary>
        public ProcessSegmentParameter parameterslist { get; set; }

        /// <summary>
        /// Built from &lt;steplist&gt;&lt;step&gt;…&lt;/step&gt;&lt;/steplist&gt;, keeping the
        /// document order of the steps.
        /// </summary>
        [XmlArrayItem("step")]
        public List<ProcessSegmentStep> steplist { get; set; }

        public ProcessSegmentResource resourcelist { get; set; }

        public ProcessSegmentRelaPlan relatedprocessplan { get; set; }

        /// <summary>
        /// An operation refers to one plan but may list several parts, each read from a
        /// &lt;relatedpart&gt; item inside &lt;relatedparts&gt;.
        /// </summary>
        [XmlArrayItem("relatedpart")]
        public List<ProcessSegmentRelaPart> relatedparts { get; set; }

        #endregion

        #region Constructors

        public ProcessSegment()
        {
            Initialize();
        }

        /// <summary>
        /// Routes DataContractSerializer, which bypasses the constructor, into the same Initialize
        /// the constructor calls.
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
