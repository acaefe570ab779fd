/*
 * Models the ERP reply as a MESSAGE root holding a list of result items, and creates that list
 * empty on every creation path.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PrilaRo.Mes.WebServer.Services.ERPSupport
{
    [XmlRoot("MESSAGE", IsNullable = false)]
    public class ERPReportResponse
    {
        #region private members

        private List<ERPReportResponseItem> m_responseItems;

        #endregion //private members

        #region constructors

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public ERPReportResponse()
        {
            Initialize();
        }

        /// <summary>
        /// Runs when a serializer builds the object without calling its constructor, so the list
        /// exists before items are read in.
        /// </summary>
        [OnDeserializing()]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize()
        {
           m_responseItems = new List<ERPReportResponseItem>();

        }

        #endregion //constructors

        #region public properties

        /// <summary>
        /// The items appear as repeated ITEM elements directly under MESSAGE, with no wrapper
        /// element around them.
        /// </summary>
        [XmlElement(ElementName = "ITEM")]
        [DataMember(IsRequired = true, Order = 0)]
        public List<ERPReportResponseItem> ResponseItems
        {
            get { return m_responseItems; }
            set { m_responseItems = value; }
        }
        #endregion //public properties
    }
}
