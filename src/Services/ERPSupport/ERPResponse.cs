/*
 * Holds an ERP reply's result code and optional error text, read by XmlSerializer from a RESPONSE
 * root or by a data-contract serializer.
 */
using System.Xml.Serialization;
using System.ServiceModel;
using System.Runtime.Serialization;


namespace PrilaRo.Mes.WebServer.Services.ERPSupport
{
	/// <summary>
	/// ERP Data Reception class for RESPONSE nodes without MESCODE/MESENTRY/ERPCODE/ERPENTRY node.
	/// </summary>
	[XmlRoot("RESPONSE", IsNullable = false)]
	public class ERPResponse
	{
		private string m_RESCODE;
		/// <summary>
		/// Left null when the reply carries no error message.
		/// </summary>
		private string m_ERRMSG;

		#region Constructors

		public ERPResponse()
		{
			Initialize();
		}

		#endregion

		#region Serialization Timeline

		/// <summary>
		/// Runs before members are read, when the constructor may be skipped, so every creation
		/// path reaches Initialize.
		/// </summary>
		[OnDeserializing]
		private void Initialize(StreamingContext context)
		{
			Initialize();
		}

		private void Initialize()
		{
		}

		#endregion

		#region Properties
		[DataMember(IsRequired = true, Order = 0)]
		public string RESCODE
		{
			get { return m_RESCODE; }
			set { m_RESCODE = value; }
		}

		[DataMember(IsRequired = false, Order = 1)]
		public string ERRMSG
		{
			get { return m_ERRMSG; }
			set { m_ERRMSG = value; }
		}
		#endregion
	}
}
