/*
 * Defines the WCF data contracts that report production progress: one for a whole production order
 * and one for a single segment. Each is paired with a result wrapper that holds an error flag, a
 * message and the progress payload. Every class sends both its public constructor and an
 * OnDeserializing callback to the same private Initialize, so an object built in code and one
 * rebuilt from a message start from the same defaults. The quantity members are optional and
 * default to zero, while the wrapper members are required.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace PrilaRo.Mes.WebServer.Support.Business {
	/// <summary>
	/// Order-level progress with sixteen optional decimal quantities, grouped by Order number into
	/// general counts (1 to 7), dispatch counts (11 to 15) and report counts (21 to 24).
	/// </summary>
	[DataContract(Namespace = "http://www.vendor.example/MES")]
	public class ProductionOrderProgress {

		/// <summary>
		/// Backing fields are reached only through the properties; Initialize writes each one
		/// through its setter.
		/// </summary>
		private decimal totalQuantity;

		private decimal finishedQuantity;

		private decimal producedQuantity;

		private decimal producingQuantity;

		private decimal remainQuantity;

		private decimal scrapQuantity;

		private decimal qualifyQuantity;

		private decimal dispatchQuantity;

		private decimal dispatchFirstQuantity;

		private decimal dispatchFirstRemainQuantity;

		private decimal dispatchLastQuantity;

		private decimal dispatchLastRemainQuantity;

		private decimal reportFirstQuantity;

		private decimal reportFirstRemainQuantity;

		private decimal reportLastQuantity;

		private decimal reportLastRemainQuantity;

		/// <summary>
		/// Runs the shared Initialize, so a progress object built in code reports zero for every
		/// quantity until the service sets them.
		/// </summary>
		public ProductionOrderProgress() {
			this.Initialize();
		}

		/// <summary>
		/// DataContractSerializer creates the object without running the constructor, so this
		/// callback runs Initialize before any member is read. A quantity left out of the message,
		/// which IsRequired = false allows, then reads as zero: a message holding only
		/// TotalQuantity 100 yields TotalQuantity 100 and every other quantity 0.
		/// </summary>
		[OnDeserializing]
		private void Initialize(StreamingContext context) {
			this.Initialize();
		}

		/// <summary>
		/// Zeroes all sixteen quantities for both the constructor and deserialization; a new
		/// quantity member needs a line here to share that default.
		/// </summary>
		private void Initialize() {
			this.TotalQuantity = 0;
			this.FinishedQuantity = 0;
			this.ProducedQuantity = 0;
			this.ProducingQuantity = 0;
			this.RemainQuantity = 0;
			this.ScrapQuantity = 0;
			this.QualifyQuantity = 0;
			this.DispatchQuantity = 0;
			this.DispatchFirstQuantity = 0;
			this.DispatchFirstRemainQuantity = 0;
			this.DispatchLastQuantity = 0;
			this.DispatchLastRemainQuantity = 0;
			this.ReportFirstQuantity = 0;
			this.ReportLastQuantity = 0;
			this.ReportFirstRemainQuantity = 0;
			this.ReportLastRemainQuantity = 0;
		}

		/// <summary>
		/// Members are written in ascending Order, and the numbers only rank them, so the jumps
		/// from 7 to 11 and from 15 to 21 affect nothing but the sequence.
		/// </summary>
		[DataMember(IsRequired = false, Order = 1)]
		public decimal TotalQuantity {
			get {
				return this.totalQuantity;
			}
			set {
				this.totalQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 2)]
		public decimal FinishedQuantity {
			get {
				return this.finishedQuantity;
			}
			set {
				this.finishedQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 3)]
		public decimal ProducedQuantity {
			get {
				return this.producedQuantity;
			}
			set {
				this.producedQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 4)]
		public decimal ProducingQuantity {
			get {
				return this.producingQuantity;
			}
			set {
				this.producingQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 5)]
		public decimal RemainQuantity {
			get {
				return this.remainQuantity;
			}
			set {
				this.remainQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 6)]
		public decimal ScrapQuantity {
			get {
				return this.scrapQuantity;
			}
			set {
				this.scrapQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 7)]
		public decimal QualifyQuantity {
			get {
				return this.qualifyQuantity;
			}
			set {
				this.qualifyQuantity = value;
			}
		}

		/// <summary>
		/// The dispatch group begins here: an overall dispatch quantity, then first and last
		/// counts, each followed by its remaining counterpart.
		/// </summary>
		[DataMember(IsRequired = false, Order = 11)]
		public decimal DispatchQuantity {
			get {
				return this.dispatchQuantity;
			}
			set {
				this.dispatchQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 12)]
		public decimal DispatchFirstQuantity {
			get {
				return this.dispatchFirstQuantity;
			}
			set {
				this.dispatchFirstQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 13)]
		public decimal DispatchFirstRemainQuantity {
			get {
				return this.dispatchFirstRemainQuantity;
			}
			set {
				this.dispatchFirstRemainQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 14)]
		public decimal DispatchLastQuantity {
			get {
				return this.dispatchLastQuantity;
			}
			set {
				this.dispatchLastQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 15)]
		public decimal DispatchLastRemainQuantity {
			get {
				return this.dispatchLastRemainQuantity;
			}
			set {
				this.dispatchLastRemainQuantity = value;
			}
		}

		/// <summary>
		/// The report group has the same first/last layout as the dispatch group but no overall
		/// total.
		/// </summary>
		[DataMember(IsRequired = false, Order = 21)]
		public decimal ReportFirstQuantity {
			get {
				return this.reportFirstQuantity;
			}
			set {
				this.reportFirstQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 22)]
		public decimal ReportFirstRemainQuantity {
			get {
				return this.reportFirstRemainQuantity;
			}
			set {
				this.reportFirstRemainQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 23)]
		public decimal ReportLastQuantity {
			get {
				return this.reportLastQuantity;
			}
			set {
				this.reportLastQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 24)]
		public decimal ReportLastRemainQuantity {
			get {
				return this.reportLastRemainQuantity;
			}
			set {
				this.reportLastRemainQuantity = value;
			}
		}

	}

	/// <summary>
	/// Result of an order progress query. Error, ErrorMessage and Data are all required, so reading
	/// a message that lacks any of them fails instead of keeping a default.
	/// </summary>
	[DataContract(Namespace = "http://www.vendor.example/MES")]
	public class ReturnProductionOrderProgress {

		private bool error;

		private string errorMessage;

		private ProductionOrderProgress data;

		public ReturnProductionOrderProgress() {
			this.Initialize();
		}

		[OnDeserializing]
		private void Initialize(StreamingContext context) {
			this.Initialize();
		}

		/// <summary>
		/// A new result starts as a success with an empty message and a zeroed
		/// ProductionOrderProgress, so Data is never null on a fresh object. During deserialization
		/// the required members then overwrite these values.
		/// </summary>
		private void Initialize() {
			this.Error = false;
			this.ErrorMessage = string.Empty;
			this.Data = new ProductionOrderProgress();
		}

		/// <summary>
		/// True marks a failed query with the reason in ErrorMessage; nothing here links the two,
		/// so the code filling the result must set both.
		/// </summary>
		[DataMember(IsRequired = true, Order = 1)]
		public bool Error {
			get {
				return this.error;
			}
			set {
				this.error = value;
			}
		}

		[DataMember(IsRequired = true, Order = 2)]
		public string ErrorMessage {
			get {
				return this.errorMessage;
			}
			set {
				this.errorMessage = value;
			}
		}

		/// <summary>
		/// Keeps the zeroed default unless the code filling the result assigns another object, so a
		/// failed result still carries all-zero quantities.
		/// </summary>
		[DataMember(IsRequired = true, Order = 3)]
		public ProductionOrderProgress Data {
			get {
				return this.data;
			}
			set {
				this.data = value;
			}
		}

	}

	/// <summary>
	/// Segment-level progress with nine quantities and a single dispatch and report pair in place
	/// of first/last pairs. Members shared with ProductionOrderProgress by name keep its Order
	/// numbers (Remain 5, Scrap 6, Qualify 7, Dispatch 11, Report 21).
	/// </summary>
	[DataContract(Namespace = "http://www.vendor.example/MES")]
	public class ProductionOrderSegmentProgress {

		private decimal totalQuantity;

		private decimal finishedQuantity;

		private decimal remainQuantity;

		private decimal scrapQuantity;

		private decimal qualifyQuantity;

		private decimal dispatchQuantity;

		private decimal dispatchRemainQuantity;

		private decimal reportQuantity;

		private decimal reportRemainQuantity;

		public ProductionOrderSegmentProgress() {
			this.Initialize();
		}

		/// <summary>
		/// As at order level, this lets any optional quantity missing from a message read as zero.
		/// </summary>
		[OnDeserializing]
		private void Initialize(StreamingContext context) {
			this.Initialize();
		}

		/// <summary>
		/// Zeroes all nine quantities.
		/// </summary>
		private void Initialize() {
			this.TotalQuantity = 0;
			this.FinishedQuantity = 0;
			this.RemainQuantity = 0;
			this.ScrapQuantity = 0;
			this.QualifyQuantity = 0;
			this.DispatchQuantity = 0;
			this.DispatchRemainQuantity = 0;
			this.ReportQuantity = 0;
			this.ReportRemainQuantity = 0;
		}

		[DataMember(IsRequired = false, Order = 1)]
		public decimal TotalQuantity {
			get {
				return this.totalQuantity;
			}
			set {
				this.totalQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 2)]
		public decimal FinishedQuantity {
			get {
				return this.finishedQuantity;
			}
			set {
				this.finishedQuantity = value;
			}
		}

		/// <summary>
		/// Order jumps from 2 to 5 because this class has no produced or producing counts, which
		/// hold 3 and 4 at order level.
		/// </summary>
		[DataMember(IsRequired = false, Order = 5)]
		public decimal RemainQuantity {
			get {
				return this.remainQuantity;
			}
			set {
				this.remainQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 6)]
		public decimal ScrapQuantity {
			get {
				return this.scrapQuantity;
			}
			set {
				this.scrapQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 7)]
		public decimal QualifyQuantity {
			get {
				return this.qualifyQuantity;
			}
			set {
				this.qualifyQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 11)]
		public decimal DispatchQuantity {
			get {
				return this.dispatchQuantity;
			}
			set {
				this.dispatchQuantity = value;
			}
		}

		/// <summary>
		/// Takes Order 12, which the order-level class gives to DispatchFirstQuantity, so the two
		/// classes line up only for the shared names.
		/// </summary>
		[DataMember(IsRequired = false, Order = 12)]
		public decimal DispatchRemainQuantity {
			get {
				return this.dispatchRemainQuantity;
			}
			set {
				this.dispatchRemainQuantity = value;
			}
		}

		/// <summary>
		/// The report pair mirrors the dispatch pair: a reported quantity at 21 and its remaining
		/// count at 22.
		/// </summary>
		[DataMember(IsRequired = false, Order = 21)]
		public decimal ReportQuantity {
			get {
				return this.reportQuantity;
			}
			set {
				this.reportQuantity = value;
			}
		}

		[DataMember(IsRequired = false, Order = 22)]
		public decimal ReportRemainQuantity {
			get {
				return this.reportRemainQuantity;
			}
			set {
				this.reportRemainQuantity = value;
			}
		}

	}

	/// <summary>
	/// Segment counterpart of ReturnProductionOrderProgress, with the same required error flag,
	/// message and payload.
	/// </summary>
	[DataContract(Namespace = "http://www.vendor.example/MES")]
	public class ReturnProductionOrderSegmentProgress {

		private bool error;

		private string errorMessage;

		private ProductionOrderSegmentProgress data;

		public ReturnProductionOrderSegmentProgress() {
			this.Initialize();
		}

		[OnDeserializing]
		private void Initialize(StreamingContext context) {
			this.Initialize();
		}

		/// <summary>
		/// Same defaults as the order-level wrapper: success, an empty message and a zeroed segment
		/// progress, all replaced by the required members on deserialization.
		/// </summary>
		private void Initialize() {
			this.Error = false;
			this.ErrorMessage = string.Empty;
			this.Data = new ProductionOrderSegmentProgress();
		}

		[DataMember(IsRequired = true, Order = 1)]
		public bool Error {
			get {
				return this.error;
			}
			set {
				this.error = value;
			}
		}

		[DataMember(IsRequired = true, Order = 2)]
		public string ErrorMessage {
			get {
				return this.errorMessage;
			}
			set {
				this.errorMessage = value;
			}
		}

		[DataMember(IsRequired = true, Order = 3)]
		public ProductionOrderSegmentProgress Data {
			get {
				return this.data;
			}
			set {
				this.data = value;
			}
		}

	}

}
