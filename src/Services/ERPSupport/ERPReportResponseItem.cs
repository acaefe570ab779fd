/*
 * Holds one ERP result row as four string values. Each is a private field reached only through its
 * public property, with no checks or defaults, so unset values read as null.
 */
using System.Runtime.Serialization;

namespace PrilaRo.Mes.WebServer.Services.ERPSupport
{
    public class ERPReportResponseItem
    {
        #region private members

        private string m_AUFPL;
        private string m_APLZL;
        private string m_E_TYPE;
        private string m_E_MESS;
        #endregion //private members

        #region constructors

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public ERPReportResponseItem()
        {
            Initialize();
        }

        [OnDeserializing()]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// Empty, but the constructor and the OnDeserializing hook both call it, so setup placed
        /// here runs on either creation path.
        /// </summary>
        private void Initialize()
        {
        }

        #endregion //constructors

        #region public properties
        
        /// <summary>
        /// The members carry no XmlElement names, so under each ITEM the XmlSerializer writes and
        /// reads elements named exactly AUFPL, APLZL, E_TYPE and E_MESS.
        /// </summary>
        [DataMember(IsRequired = false, Order = 1)]
        public string AUFPL
        {
            get { return m_AUFPL; }
            set { m_AUFPL = value; }
        }

        [DataMember(IsRequired = false, Order = 2)]
        public string APLZL
        {
            get { return m_APLZL; }
            set { m_APLZL = value; }
        }
        [DataMember(IsRequired = false, Order = 5)]
        public string E_TYPE
        {
            get { return m_E_TYPE; }
            set { m_E_TYPE = value; }
        }

        [DataMember(IsRequired = false, Order = 6)]
        public string E_MESS
        {
            get { return m_E_MESS; }
            set { m_E_MESS = value; }
        }
        #endregion //public properties
    }
}
