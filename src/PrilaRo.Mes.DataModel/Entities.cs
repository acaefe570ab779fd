/*
 * Declares the Entity Framework entity classes, each keyed by a decimal [Key] property and
 * otherwise made of scalar properties that EF maps to columns of the same name unless the context
 * says otherwise. Relationships are declared only from child to parent: a scalar foreign-key
 * property is paired with a virtual navigation property through [ForeignKey], so a child can reach
 * its parent, but no class here lists its children. Most links converge on three roots:
 * MM_DEFINITION, PDM_PRODUCTION_ROUTE with its PDM_PRODUCT_SEGMENT rows, and PM_PROCESS_SEGMENT,
 * whose PM_PS_* children repeat the shape of the PDM_PS_* ones. The four [HasStream] classes also
 * expose a [NotMapped] RequiredFields list of property names. The rest hold foreign-key numbers
 * with no navigation property, so related rows must be matched by value in queries.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using System.Data.Services.Common;

namespace PrilaRo.Mes.DataModel
{
    public partial class CODE_RULE
    {
        /// <summary>
        /// Like every key in this namespace the key is a decimal, so a new instance starts at 0
        /// until code or the store assigns it; an unset key cannot be told apart from a real key of
        /// 0 by its value alone.
        /// </summary>
        [Key]
        public decimal CODE_RULE_NO { get; set; }
        /// <summary>
        /// The string identifier is separate from the numeric key, and this class puts no
        /// uniqueness rule on it, so two rules with the same CODE_RULE_ID are not rejected here.
        /// </summary>
        public string CODE_RULE_ID { get; set; }
        public string PREFIX { get; set; }
        /// <summary>
        /// The date format is kept as plain text and is not parsed or checked by this class, so a
        /// malformed pattern only shows up in the code that formats with it.
        /// </summary>
        public string DATE_FORMAT { get; set; }
        /// <summary>
        /// SERIAL_LENGTH is an int and LAST_SERIAL a decimal, and nothing here checks one against
        /// the other: a LAST_SERIAL of 12345 with a SERIAL_LENGTH of 4 is stored exactly as given.
        /// </summary>
        public int SERIAL_LENGTH { get; set; }
        /// <summary>
        /// Non-nullable, so a freshly created rule holds 0 here rather than null.
        /// </summary>
        public decimal LAST_SERIAL { get; set; }
    }

    public partial class PO_PRODUCTION_ORDER
    {
        /// <summary>
        /// No navigation property is declared on the order; PO_SEGMENT points here through its own
        /// PO_NO, but reaching an order's segments means querying PO_SEGMENT by that number.
        /// </summary>
        [Key]
        public decimal PO_NO { get; set; }
        public string PO_ID { get; set; }
        /// <summary>
        /// A non-nullable decimal, so a new order reports a quantity of 0 until one is set, with no
        /// sign that the value was never filled in.
        /// </summary>
        public decimal QUANTITY { get; set; }
    }

    public partial class PO_SEGMENT
    {
        /// <summary>
        /// The only PO_* class here that declares a navigation property, and that navigation leads
        /// to its order.
        /// </summary>
        [Key]
        public decimal POS_NO { get; set; }
        /// <summary>
        /// Non-nullable, which makes the link to PO_PRODUCTION_ORDER a required relationship in EF:
        /// every segment row must carry an order number, and a new segment starts out pointing at
        /// order 0.
        /// </summary>
        public decimal PO_NO { get; set; }
        public string POS_ID { get; set; }
        /// <summary>
        /// Nullable, so null (not set) and 0 are different values; code that reads it must handle
        /// the null case before doing arithmetic or comparisons.
        /// </summary>
        public decimal? PS_POS { get; set; }
        /// <summary>
        /// Ties the navigation below to PO_NO; being virtual, it can be filled by an EF
        /// lazy-loading proxy when the context allows it, and otherwise stays null until it is
        /// included in a query or loaded explicitly.
        /// </summary>
        [ForeignKey("PO_NO")]
        public virtual PO_PRODUCTION_ORDER PO_PRODUCTION_ORDER { get; set; }
    }

    public partial class PO_POS_PROPERTY
    {
        /// <summary>
        /// Holds a segment number in POS_NO with no navigation or ForeignKey, so EF does not relate
        /// it to PO_SEGMENT, and a join on POS_NO is needed to reach the segment.
        /// </summary>
        [Key]
        public decimal PROP_NO { get; set; }
        public decimal POS_NO { get; set; }
    }

    public partial class PO_POS_DEPENDENCY
    {
        /// <summary>
        /// Each row names two segments by number, a source and a target; both are required values,
        /// and nothing in this class stops SRC_POS_NO from equalling TGT_POS_NO or rows from
        /// forming a cycle.
        /// </summary>
        [Key]
        public decimal DEP_NO { get; set; }
        public decimal SRC_POS_NO { get; set; }
        public decimal TGT_POS_NO { get; set; }
    }

    public partial class PO_DISPATCH_ORDER
    {
        /// <summary>
        /// A dispatch order keeps only a quantity and an optional segment number, with no
        /// navigation to either order or segment.
        /// </summary>
        [Key]
        public decimal DSPO_NO { get; set; }
        /// <summary>
        /// Nullable, so a dispatch order may exist without any segment; a lookup by segment has to
        /// skip or handle the null rows.
        /// </summary>
        public decimal? POS_NO { get; set; }
        /// <summary>
        /// Required decimal; it defaults to 0 on a new instance.
        /// </summary>
        public decimal QUANTITY { get; set; }
    }

    public partial class PP_PRODUCTION_REPORT
    {
        /// <summary>
        /// Every column besides the key is nullable, so a report can exist without an order, a
        /// segment, or any quantity.
        /// </summary>
        [Key]
        public decimal PR_NO { get; set; }
        public decimal? PO_NO { get; set; }
        public decimal? POS_NO { get; set; }
        /// <summary>
        /// The three quantities are independent nullable decimals, and C# lifted arithmetic spreads
        /// null: with PRD_QTY 10 and SCRAP_QTY null, PRD_QTY + SCRAP_QTY is null, not 10, so totals
        /// need explicit null handling such as GetValueOrDefault.
        /// </summary>
        public decimal? PRD_QTY { get; set; }
        public decimal? QLY_QTY { get; set; }
        public decimal? SCRAP_QTY { get; set; }
    }

    public partial class PPA_CALENDAR
    {
        /// <summary>
        /// Holds only its key here; PPA_SHIFT and PPA_EQP_CALENDAR refer to it through their own
        /// CALD_NO values.
        /// </summary>
        [Key]
        public decimal CALD_NO { get; set; }
    }

    public partial class PPA_SHIFT
    {
        /// <summary>
        /// A shift row holds a calendar number; no navigation is declared, so the calendar is found
        /// by matching CALD_NO.
        /// </summary>
        [Key]
        public decimal SHIFT_NO { get; set; }
        /// <summary>
        /// Non-nullable, so every shift carries a calendar number and a new one starts at 0.
        /// </summary>
        public decimal CALD_NO { get; set; }
    }

    public partial class PPA_EQP_CALENDAR
    {
        /// <summary>
        /// Refers to a calendar by number only, like PPA_SHIFT; no equipment number is declared on
        /// this class.
        /// </summary>
        [Key]
        public decimal EQP_CALD_NO { get; set; }
        /// <summary>
        /// Required value with no navigation; EF does not check that a PPA_CALENDAR with this
        /// number exists.
        /// </summary>
        public decimal CALD_NO { get; set; }
    }

    public partial class QC_STANDARD
    {
        /// <summary>
        /// Holds only its key here; QC_STANDARD_ITEM and MM_DEF_INSP_STANDARD refer to it by
        /// STD_NO.
        /// </summary>
        [Key]
        public decimal STD_NO { get; set; }
    }

    public partial class QC_STANDARD_ITEM
    {
        /// <summary>
        /// An item belongs to a standard through STD_NO, which is non-nullable, so every item
        /// carries a standard number.
        /// </summary>
        [Key]
        public decimal STDI_NO { get; set; }
        /// <summary>
        /// A plain value with no navigation or ForeignKey, so the relation to QC_STANDARD is kept
        /// only by matching numbers.
        /// </summary>
        public decimal STD_NO { get; set; }
    }

    public partial class QC_INSP_ORDER
    {
        /// <summary>
        /// Holds only its key here; tests, files and samples refer to it through their own
        /// INSP_ORDER_NO.
        /// </summary>
        [Key]
        public decimal INSP_ORDER_NO { get; set; }
    }

    public partial class QC_INSP_ORDER_TEST
    {
        /// <summary>
        /// A test row may be attached to an inspection order or not, since its order number is
        /// nullable.
        /// </summary>
        [Key]
        public decimal TEST_NO { get; set; }
        /// <summary>
        /// Nullable and without navigation, so tests with no order are allowed and must be filtered
        /// out when grouping tests by order.
        /// </summary>
        public decimal? INSP_ORDER_NO { get; set; }
    }

    public partial class QC_INSP_ORDER_TEST_PROPERTY
    {
        /// <summary>
        /// A property row hangs off a test through the nullable TEST_NO, making the chain order,
        /// test, property all optional links.
        /// </summary>
        [Key]
        public decimal PRP_NO { get; set; }
        /// <summary>
        /// Null here means the property is attached to no test.
        /// </summary>
        public decimal? TEST_NO { get; set; }
    }

    [HasStream]
    public partial class QC_INSP_ORDER_FILE : IEntityHasStream
    {
        /// <summary>
        /// [HasStream], from WCF Data Services, marks this entity as carrying a binary stream of
        /// its own besides its properties, which a data service can serve or accept separately from
        /// the entity's fields.
        /// </summary>
        [Key]
        public decimal FILE_NO { get; set; }
        /// <summary>
        /// FILE_ID and PATH are strings that this class does not validate; FILE_ID is listed in
        /// RequiredFields below, PATH is not.
        /// </summary>
        public string FILE_ID { get; set; }
        public string PATH { get; set; }
        /// <summary>
        /// Non-nullable, unlike the nullable order numbers on tests and samples, so every file
        /// belongs to an inspection order, even though no navigation is declared.
        /// </summary>
        public decimal INSP_ORDER_NO { get; set; }

        /// <summary>
        /// [NotMapped] keeps EF from treating RequiredFields as a column; without it EF would try
        /// to map an IEnumerable&lt;string&gt; property and fail at model build.
        /// </summary>
        [NotMapped]
        public IEnumerable<string> RequiredFields
        {
            // Returns a new array on each get, holding property names as plain strings: FILE_NO,
            // FILE_ID and INSP_ORDER_NO. Renaming one of those properties does not update this
            // list, and the compiler will not flag the mismatch.
            get { return new[] { "FILE_NO", "FILE_ID", "INSP_ORDER_NO" }; }
        }
    }

    public partial class MM_SAMPLE
    {
        /// <summary>
        /// A sample may be tied to an inspection order or stand alone, since its order number is
        /// nullable.
        /// </summary>
        [Key]
        public decimal SMP_NO { get; set; }
        /// <summary>
        /// Nullable value without navigation; the inspection order is found by matching numbers.
        /// </summary>
        public decimal? INSP_ORDER_NO { get; set; }
    }

    public partial class MM_SMP_TST_RESULT
    {
        /// <summary>
        /// A test result belongs, optionally, to a sample through SMP_NO.
        /// </summary>
        [Key]
        public decimal TR_NO { get; set; }
        /// <summary>
        /// Null means the result is attached to no sample.
        /// </summary>
        public decimal? SMP_NO { get; set; }
    }

    public partial class MM_SMP_TR_PROPERTY
    {
        /// <summary>
        /// A property belongs, optionally, to a test result, giving the chain sample, result,
        /// property with every link nullable.
        /// </summary>
        [Key]
        public decimal PRP_NO { get; set; }
        /// <summary>
        /// Null means the property is attached to no test result.
        /// </summary>
        public decimal? TR_NO { get; set; }
    }

    public partial class STF_STAFF
    {
        /// <summary>
        /// Holds only its key here; STF_STAFF_BELONG refers to it by STF_NO.
        /// </summary>
        [Key]
        public decimal STF_NO { get; set; }
    }

    public partial class STF_STAFF_BELONG
    {
        /// <summary>
        /// Each row pairs one staff number with one department number; several rows for one staff
        /// number are allowed, and nothing here prevents the same pair from being stored twice.
        /// </summary>
        [Key]
        public decimal BELONG_NO { get; set; }
        /// <summary>
        /// Both numbers are required values, so a new row starts as the pair (0, 0) until set.
        /// </summary>
        public decimal STF_NO { get; set; }
        /// <summary>
        /// No department class is declared here, so DEPT_NO is matched only by value.
        /// </summary>
        public decimal DEPT_NO { get; set; }
    }

    public partial class MM_BOM
    {
        /// <summary>
        /// A BOM belongs to one MM_DEFINITION through the required DEF_NO and is itself the parent
        /// of MM_BOM_ITEM and MM_BOM_PROPERTY rows.
        /// </summary>
        [Key]
        public decimal BOM_NO { get; set; }
        /// <summary>
        /// BOM_ID and VERSION are separate strings, so one identifier can appear in several
        /// versions; this class enforces no uniqueness over either.
        /// </summary>
        public string BOM_ID { get; set; }
        public string BOM_NAME { get; set; }
        public decimal DEF_NO { get; set; }
        public string VERSION { get; set; }
        /// <summary>
        /// A short, so priorities range from -32768 to 32767, and a new BOM has priority 0.
        /// </summary>
        public short PRIORITY { get; set; }
        public string BOM_TYPE { get; set; }
        public string STATUS { get; set; }
        public decimal? CLS_NO { get; set; }
        /// <summary>
        /// Flags are stored as strings, not booleans, so checks on them are string comparisons that
        /// are case- and spelling-sensitive.
        /// </summary>
        public string IS_CURRENT { get; set; }
        public string IS_LOCKED { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Audit timestamps are nullable and carry no time zone of their own; the DateTimeKind
        /// depends on how they were written and read.
        /// </summary>
        public DateTime? CREATE_TIME { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public string UPDATE_USER { get; set; }
        /// <summary>
        /// The block of EXT_TYPE, EXT_VALUE, EXT_QTY and EXT_TIME slots (three types, ten values,
        /// four quantities, three times) is generic extension storage whose meaning this class does
        /// not fix; the same block repeats on most classes below.
        /// </summary>
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Links the navigation to DEF_NO; because DEF_NO is non-nullable, EF treats the definition
        /// as required for every BOM.
        /// </summary>
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class MM_BOMI_PROPERTY
    {
        /// <summary>
        /// A parameter row for one BOM item, sharing the PAR_ID, PAR_POS, DATA_TYPE and HIGH/LOW
        /// range shape used by the other property classes.
        /// </summary>
        [Key]
        public decimal PRP_NO { get; set; }
        public decimal BOMI_NO { get; set; }
        public string PAR_ID { get; set; }
        /// <summary>
        /// A short position, defaulting to 0; duplicates within one item are not prevented here, so
        /// sorting by it alone may not give a stable order.
        /// </summary>
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        /// <summary>
        /// DATA_TYPE, HIGH_VALUE and LOW_VALUE are all strings, so limits have to be parsed by
        /// their data type before comparing: as text "10" sorts before "9", while as numbers 10 is
        /// greater.
        /// </summary>
        public string DATA_TYPE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        /// <summary>
        /// RANGE_TYPE is free text here, and no check ties it to the two limits.
        /// </summary>
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning MM_BOM_ITEM through BOMI_NO.
        /// </summary>
        [ForeignKey("BOMI_NO")]
        public virtual MM_BOM_ITEM MM_BOM_ITEM { get; set; }
    }

    public partial class MM_BOMI_SUBSTITUDE
    {
        /// <summary>
        /// A substitute line belongs to a BOM item; its own DEF_NO is nullable and has no
        /// navigation, unlike the required DEF_NO on MM_BOM_ITEM.
        /// </summary>
        [Key]
        public decimal BOMS_NO { get; set; }
        public decimal BOMI_NO { get; set; }
        public decimal? DEF_NO { get; set; }
        /// <summary>
        /// Nullable quantity, so a substitute may have no quantity at all, distinct from a quantity
        /// of 0.
        /// </summary>
        public decimal? QUANTITY { get; set; }
        public string UOM_ID { get; set; }
        public string STATUS { get; set; }
        /// <summary>
        /// Non-nullable short, defaulting to 0 when not set.
        /// </summary>
        public short PRIORITY { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the BOM item this substitute belongs to.
        /// </summary>
        [ForeignKey("BOMI_NO")]
        public virtual MM_BOM_ITEM MM_BOM_ITEM { get; set; }
    }

    public partial class MM_BOM_ITEM
    {
        /// <summary>
        /// A BOM line with two required parents, its MM_BOM and the MM_DEFINITION it consumes, each
        /// with its own ForeignKey-named navigation.
        /// </summary>
        [Key]
        public decimal BOMI_NO { get; set; }
        public decimal BOM_NO { get; set; }
        public decimal DEF_NO { get; set; }
        /// <summary>
        /// Required decimal quantity, 0 on a new item; no unit conversion happens here, the unit is
        /// held separately in UOM_ID.
        /// </summary>
        public decimal QUANTITY { get; set; }
        public string UOM_ID { get; set; }
        /// <summary>
        /// A nullable number with no ForeignKey or navigation, so EF does not check it against any
        /// key, and nothing here prevents an item from naming itself or forming a loop.
        /// </summary>
        public decimal? PARENT_NO { get; set; }
        /// <summary>
        /// Another string flag; its allowed values are not constrained by this class.
        /// </summary>
        public string IS_NECESSARY { get; set; }
        public string PRD_TYPE { get; set; }
        public string MAT_TYPE { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// BOM_NO and DEF_NO are both required, so an item cannot be saved without both parents
        /// being set to some number.
        /// </summary>
        [ForeignKey("BOM_NO")]
        public virtual MM_BOM MM_BOM { get; set; }
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class MM_BOM_PROPERTY
    {
        /// <summary>
        /// Same parameter shape as MM_BOMI_PROPERTY but attached to a whole BOM rather than to one
        /// of its items.
        /// </summary>
        [Key]
        public decimal PRP_NO { get; set; }
        public decimal BOM_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning BOM.
        /// </summary>
        [ForeignKey("BOM_NO")]
        public virtual MM_BOM MM_BOM { get; set; }
    }

    public partial class MM_DEFINITION
    {
        /// <summary>
        /// The definition row holds no foreign key of its own; BOMs, BOM items, recipes, tests,
        /// files, reports, relations, route links and segment materials all point at it.
        /// </summary>
        [Key]
        public decimal DEF_NO { get; set; }
        /// <summary>
        /// DEF_ID and VERSION are independent strings; this class does not enforce that an ID and
        /// version pair is unique.
        /// </summary>
        public string DEF_ID { get; set; }
        public string DEF_NAME { get; set; }
        public string VERSION { get; set; }
        public string DEF_TYPE { get; set; }
        public string PRD_TYPE { get; set; }
        public string STATUS { get; set; }
        public string UOM_ID { get; set; }
        public string PDW_ID { get; set; }
        public string MODEL_ID { get; set; }
        public string DEF_SPEC { get; set; }
        /// <summary>
        /// SAFE_QTY and QGP_HOUR are nullable decimals without checks on sign or range.
        /// </summary>
        public decimal? SAFE_QTY { get; set; }
        public decimal? QGP_HOUR { get; set; }
        public decimal? CLS_NO { get; set; }
        /// <summary>
        /// Either end of the validity window may be null, and this class does not ensure
        /// EFFECTIVE_FR is before EFFECTIVE_TO.
        /// </summary>
        public DateTime? EFFECTIVE_FR { get; set; }
        public DateTime? EFFECTIVE_TO { get; set; }
        public string IS_CURRENT { get; set; }
        public string IS_LOCKED { get; set; }
        public string REMARK { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public string UPDATE_USER { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
    }

    [HasStream]
    public partial class MM_DEF_FILE : IEntityHasStream
    {
        /// <summary>
        /// A definition file: [HasStream] gives it a binary stream, and it also carries name, type,
        /// content type and extension strings for that content.
        /// </summary>
        [Key]
        public decimal FILE_NO { get; set; }
        public decimal DEF_NO { get; set; }
        public string FILE_NAME { get; set; }
        public string FILE_TYPE { get; set; }
        /// <summary>
        /// CONT_TYPE and EXTENSION are stored as given, with no check that they agree with each
        /// other or with the stream.
        /// </summary>
        public string CONT_TYPE { get; set; }
        public string EXTENSION { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string REMARK { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        /// <summary>
        /// FILE_ID and PATH sit after the audit fields but are, with FILE_NO and DEF_NO, what
        /// RequiredFields names.
        /// </summary>
        public string FILE_ID { get; set; }
        public string PATH { get; set; }
        /// <summary>
        /// Required link to the owning definition through DEF_NO.
        /// </summary>
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }

        /// <summary>
        /// Excluded from the EF model like the other RequiredFields properties.
        /// </summary>
        [NotMapped]
        public IEnumerable<string> RequiredFields
        {
            // Returns a new array of FILE_NO, FILE_ID and DEF_NO each time; FILE_NAME, PATH and
            // the content type are not part of it.
            get { return new[] { "FILE_NO", "FILE_ID", "DEF_NO" }; }
        }
    }

    public partial class MM_DEF_INSP_STANDARD
    {
        /// <summary>
        /// Links a definition to a standard: DEF_NO is required and navigable, while STD_NO is
        /// nullable and reaches QC_STANDARD only by value.
        /// </summary>
        [Key]
        public decimal DSTD_NO { get; set; }
        public decimal DEF_NO { get; set; }
        /// <summary>
        /// Null means the row names no standard.
        /// </summary>
        public decimal? STD_NO { get; set; }
        /// <summary>
        /// Short priority, 0 when unset.
        /// </summary>
        public short PRIORITY { get; set; }
        public string DESCRIPTION { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the definition this standard row belongs to.
        /// </summary>
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class MM_DEF_PROPERTY
    {
        [Key]
        public decimal PRP_NO { get; set; }
        public decimal DEF_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning definition.
        /// </summary>
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class MM_DEF_REPORT
    {
        /// <summary>
        /// Associates a page, identified by PAGE_ID and PAGE_NAME, with a definition, ordered by
        /// PRIORITY.
        /// </summary>
        [Key]
        public decimal DEF_RP_NO { get; set; }
        public decimal DEF_NO { get; set; }
        public string PAGE_ID { get; set; }
        public string PAGE_NAME { get; set; }
        public string PAGE_TYPE { get; set; }
        public short PRIORITY { get; set; }
        /// <summary>
        /// CONDITION is stored as text and is not parsed or evaluated here.
        /// </summary>
        public string CONDITION { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning definition.
        /// </summary>
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class MM_DEF_TEST
    {
        /// <summary>
        /// A test defined on a material definition, parent of MM_DEF_TST_PARAMETER rows.
        /// </summary>
        [Key]
        public decimal DTST_NO { get; set; }
        public decimal DEF_NO { get; set; }
        public string TEST_ID { get; set; }
        /// <summary>
        /// Short position, 0 by default; several tests may share a position.
        /// </summary>
        public short TEST_POS { get; set; }
        public string TEST_NAME { get; set; }
        /// <summary>
        /// REQUIRED_YN and SAMPLE_YN are string flags, compared as text.
        /// </summary>
        public string REQUIRED_YN { get; set; }
        public string FREQUENCY { get; set; }
        /// <summary>
        /// A nullable equipment number with no navigation; EF does not check it against any
        /// equipment key.
        /// </summary>
        public decimal? EQP_NO { get; set; }
        public string TEST_TYPE { get; set; }
        public string TEST_TRIGGER { get; set; }
        public string DEPARTMENT { get; set; }
        public string SAMPLE_YN { get; set; }
        /// <summary>
        /// QUANTITY and SMPL_QTY are both nullable, and this class does not require SMPL_QTY to
        /// stay within QUANTITY.
        /// </summary>
        public decimal? QUANTITY { get; set; }
        public decimal? SMPL_QTY { get; set; }
        public string UOM_ID { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the owning definition.
        /// </summary>
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class MM_DEF_TRANS_RELATION
    {
        /// <summary>
        /// A relation between two definitions, each side with its own unit and spec text and an
        /// optional coefficient.
        /// </summary>
        [Key]
        public decimal RELA_NO { get; set; }
        /// <summary>
        /// Both ends are required, and nothing here stops PRED_DEF_NO and SUCC_DEF_NO from being
        /// equal.
        /// </summary>
        public decimal PRED_DEF_NO { get; set; }
        public decimal SUCC_DEF_NO { get; set; }
        public string RELA_TYPE { get; set; }
        public string PRED_DEF_UOM { get; set; }
        public string PRED_DEF_SPEC { get; set; }
        public string SUCC_DEF_UOM { get; set; }
        public string SUCC_DEF_SPEC { get; set; }
        /// <summary>
        /// Nullable, so a relation may have no coefficient; any calculation with it has to handle
        /// null first, since a lifted multiply with null gives null.
        /// </summary>
        public decimal? COEFFICIENT { get; set; }
        public string DESCRIPTION { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Because two navigations here have the same type, each needs its own ForeignKey: this one
        /// pairs MM_DEFINITION with PRED_DEF_NO, and without these attributes EF could not tell
        /// which column belongs to which navigation.
        /// </summary>
        [ForeignKey("PRED_DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
        /// <summary>
        /// MM_DEFINITION1 is the navigation for SUCC_DEF_NO, the second end of the relation.
        /// </summary>
        [ForeignKey("SUCC_DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION1 { get; set; }
    }

    public partial class MM_DEF_TST_PARAMETER
    {
        /// <summary>
        /// A parameter of a definition test, with inspection and recording fields in addition to
        /// the common parameter shape.
        /// </summary>
        [Key]
        public decimal PAR_NO { get; set; }
        public decimal DTST_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        /// <summary>
        /// PRESERVE_YN and REQUIRED_YN are string flags; their values are not constrained here.
        /// </summary>
        public string PRESERVE_YN { get; set; }
        public string DATA_TYPE { get; set; }
        /// <summary>
        /// UA_BASE, UA_PATH and DOM_ID are plain strings that this class neither builds nor checks.
        /// </summary>
        public string UA_BASE { get; set; }
        public string UA_PATH { get; set; }
        public string DOM_ID { get; set; }
        public string REQUIRED_YN { get; set; }
        public string DETECTOR { get; set; }
        public string INSP_REQUEST { get; set; }
        public string INSP_METHOD { get; set; }
        public string INSP_LEVEL { get; set; }
        public string UOM_ID { get; set; }
        /// <summary>
        /// STD_VALUE joins HIGH_VALUE and LOW_VALUE as strings, so a check that the standard lies
        /// within the limits needs parsing by DATA_TYPE first.
        /// </summary>
        public string STD_VALUE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string RECORD_MODE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REC_TYPE { get; set; }
        public string REC_RULE { get; set; }
        public string SPECIFIED_ID { get; set; }
        /// <summary>
        /// RESULT_RULE and REC_RULE are text that is stored, not evaluated, by this class.
        /// </summary>
        public string RESULT_RULE { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the owning MM_DEF_TEST through DTST_NO.
        /// </summary>
        [ForeignKey("DTST_NO")]
        public virtual MM_DEF_TEST MM_DEF_TEST { get; set; }
    }

    public partial class MM_RCP_ITEM_PROPERTY
    {
        /// <summary>
        /// Parameter of one recipe item, using the shared property shape.
        /// </summary>
        [Key]
        public decimal PRP_NO { get; set; }
        public decimal RCPI_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning recipe item through RCPI_NO.
        /// </summary>
        [ForeignKey("RCPI_NO")]
        public virtual MM_RECIPE_ITEM MM_RECIPE_ITEM { get; set; }
    }

    public partial class MM_RECIPE
    {
        /// <summary>
        /// A recipe is owned by one definition and is the parent of MM_RECIPE_ITEM and
        /// MM_RECIPE_PROPERTY rows.
        /// </summary>
        [Key]
        public decimal RCP_NO { get; set; }
        public string RCP_ID { get; set; }
        public string RCP_NAME { get; set; }
        public decimal DEF_NO { get; set; }
        public string VERSION { get; set; }
        public short PRIORITY { get; set; }
        public string RCP_TYPE { get; set; }
        public string STATUS { get; set; }
        /// <summary>
        /// Required quantity paired with a separate UOM_ID string; it defaults to 0 on a new
        /// recipe.
        /// </summary>
        public decimal QUANTITY { get; set; }
        public string UOM_ID { get; set; }
        public decimal? CLS_NO { get; set; }
        public string IS_CURRENT { get; set; }
        public string IS_LOCKED { get; set; }
        public string REMARK { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public string UPDATE_USER { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the definition this recipe produces or belongs to, through DEF_NO.
        /// </summary>
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class MM_RECIPE_ITEM
    {
        /// <summary>
        /// A recipe line whose own DEF_NO is nullable and has no navigation, so the material of a
        /// line is reached only by matching numbers.
        /// </summary>
        [Key]
        public decimal RCPI_NO { get; set; }
        public decimal RCP_NO { get; set; }
        public string RCPI_ID { get; set; }
        public string RCPI_NAME { get; set; }
        public decimal? DEF_NO { get; set; }
        public decimal? QUANTITY { get; set; }
        public string UOM_ID { get; set; }
        /// <summary>
        /// YIELD, SCRAP and FIXED_AMOUNT are nullable decimals with no range checks; this class
        /// does not combine them with QUANTITY.
        /// </summary>
        public decimal? YIELD { get; set; }
        public decimal? SCRAP { get; set; }
        public string RCPI_TYPE { get; set; }
        public decimal? FIXED_AMOUNT { get; set; }
        /// <summary>
        /// FEED_STAGE is text, while FEED_POS is a non-nullable short that is 0 when unset.
        /// </summary>
        public string FEED_STAGE { get; set; }
        public short FEED_POS { get; set; }
        public string MEASURING_WAY { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the owning recipe through RCP_NO.
        /// </summary>
        [ForeignKey("RCP_NO")]
        public virtual MM_RECIPE MM_RECIPE { get; set; }
    }

    public partial class MM_RECIPE_PROPERTY
    {
        /// <summary>
        /// Recipe-level parameter with the shared property shape.
        /// </summary>
        [Key]
        public decimal PRP_NO { get; set; }
        public decimal RCP_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning recipe.
        /// </summary>
        [ForeignKey("RCP_NO")]
        public virtual MM_RECIPE MM_RECIPE { get; set; }
    }

    public partial class PDM_PPR_DEF
    {
        /// <summary>
        /// A link row between one route and one definition, both required; the same pair can be
        /// stored more than once as far as this class goes.
        /// </summary>
        [Key]
        public decimal PPR_DEF_NO { get; set; }
        public decimal DEF_NO { get; set; }
        public decimal PPR_NO { get; set; }
        public short PRIORITY { get; set; }
        /// <summary>
        /// The column name is used as spelled; it is text and not evaluated here.
        /// </summary>
        public string CONDTION { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Two ForeignKey attributes pair each navigation with its own column, PPR_NO for the route
        /// and DEF_NO for the definition.
        /// </summary>
        [ForeignKey("PPR_NO")]
        public virtual PDM_PRODUCTION_ROUTE PDM_PRODUCTION_ROUTE { get; set; }
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class PDM_PPR_DEF_REPORT
    {
        /// <summary>
        /// A page entry scoped by both a definition and a route; its key is named like
        /// MM_DEF_REPORT's but belongs to this class's own table.
        /// </summary>
        [Key]
        public decimal DEF_RP_NO { get; set; }
        public decimal DEF_NO { get; set; }
        public decimal PPR_NO { get; set; }
        public short PRIORITY { get; set; }
        public string PAGE_ID { get; set; }
        public string PAGE_NAME { get; set; }
        public string CONDITION { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Both parents are required, with each navigation pinned to its column by ForeignKey.
        /// </summary>
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
        [ForeignKey("PPR_NO")]
        public virtual PDM_PRODUCTION_ROUTE PDM_PRODUCTION_ROUTE { get; set; }
    }

    [HasStream]
    public partial class PDM_PPR_FILE : IEntityHasStream
    {
        /// <summary>
        /// A route file with a stream, the same layout as MM_DEF_FILE but owned by a route through
        /// PPR_NO.
        /// </summary>
        [Key]
        public decimal FILE_NO { get; set; }
        public decimal PPR_NO { get; set; }
        public string FILE_NAME { get; set; }
        public string FILE_TYPE { get; set; }
        public string CONT_TYPE { get; set; }
        public string EXTENSION { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string REMARK { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public string FILE_ID { get; set; }
        public string PATH { get; set; }
        /// <summary>
        /// Required link to the owning route.
        /// </summary>
        [ForeignKey("PPR_NO")]
        public virtual PDM_PRODUCTION_ROUTE PDM_PRODUCTION_ROUTE { get; set; }

        /// <summary>
        /// Excluded from the EF model like the other RequiredFields.
        /// </summary>
        [NotMapped]
        public IEnumerable<string> RequiredFields
        {
            // Returns a new array of FILE_NO, FILE_ID and PPR_NO on each get; the strings must be
            // kept in step with the property names by hand.
            get { return new[] { "FILE_NO", "FILE_ID", "PPR_NO" }; }
        }
    }

    public partial class PDM_PPR_PARAMETER
    {
        /// <summary>
        /// A route-level parameter; it adds VALUE_TYPE next to DATA_TYPE, both free text.
        /// </summary>
        [Key]
        public decimal PAR_NO { get; set; }
        public decimal PPR_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string VALUE_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning route.
        /// </summary>
        [ForeignKey("PPR_NO")]
        public virtual PDM_PRODUCTION_ROUTE PDM_PRODUCTION_ROUTE { get; set; }
    }

    public partial class PDM_PRODUCTION_ROUTE
    {
        /// <summary>
        /// The route has no foreign key of its own and is the root for segments, dependencies,
        /// files, parameters and definition links.
        /// </summary>
        [Key]
        public decimal PPR_NO { get; set; }
        public string PPR_ID { get; set; }
        public string PPR_NAME { get; set; }
        public string VERSION { get; set; }
        public string PPR_TYPE { get; set; }
        public string PRD_TYPE { get; set; }
        public string STATUS { get; set; }
        public short PRIORITY { get; set; }
        /// <summary>
        /// PLANT_NO is nullable and has no navigation, so no plant key is checked.
        /// </summary>
        public decimal? PLANT_NO { get; set; }
        /// <summary>
        /// The three batch sizes are independent nullable decimals; this class does not keep MIN at
        /// or below DFT and MAX, so MIN 100 with MAX 50 is stored as given.
        /// </summary>
        public decimal? DFT_BATCH_QTY { get; set; }
        public decimal? MIN_BATCH_QTY { get; set; }
        public decimal? MAX_BATCH_QTY { get; set; }
        public string UOM_ID { get; set; }
        public string DESCRIPTION { get; set; }
        public decimal? CLS_NO { get; set; }
        /// <summary>
        /// Validity dates are nullable and unordered here, as on MM_DEFINITION.
        /// </summary>
        public DateTime? EFFECTIVE_FR { get; set; }
        public DateTime? EFFECTIVE_TO { get; set; }
        public string IS_CURRENT { get; set; }
        public string IS_LOCKED { get; set; }
        public string REMARK { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public string UPDATE_USER { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
    }

    public partial class PDM_PRODUCT_SEGMENT
    {
        /// <summary>
        /// A segment of a route, parent of equipment, material, operation, parameter, rule, test
        /// and file rows, and the endpoint of dependencies and transitions.
        /// </summary>
        [Key]
        public decimal PS_NO { get; set; }
        public decimal PPR_NO { get; set; }
        public string PS_ID { get; set; }
        public string PS_NAME { get; set; }
        public string PS_CODE { get; set; }
        /// <summary>
        /// PM_PS_ID is a string, not a foreign key, so the link to a PM_PROCESS_SEGMENT, if any, is
        /// by matching PS_ID text, and EF does not check it.
        /// </summary>
        public string PM_PS_ID { get; set; }
        /// <summary>
        /// Short position within the route, 0 when unset; uniqueness within a route is not enforced
        /// here.
        /// </summary>
        public short PS_POS { get; set; }
        public string PS_TYPE { get; set; }
        public string STATUS { get; set; }
        public string WORK_CENTER { get; set; }
        /// <summary>
        /// STD_HOUR is a nullable decimal whose unit is in the separate STD_HOUR_UOM string; no
        /// conversion happens here.
        /// </summary>
        public decimal? STD_HOUR { get; set; }
        public string STD_HOUR_UOM { get; set; }
        public string IS_KEY_SEG { get; set; }
        public string DESCRIPTION { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public string UPDATE_USER { get; set; }
        /// <summary>
        /// Required link to the owning route through PPR_NO.
        /// </summary>
        [ForeignKey("PPR_NO")]
        public virtual PDM_PRODUCTION_ROUTE PDM_PRODUCTION_ROUTE { get; set; }
    }

    public partial class PDM_PS_DEPENDENCY
    {
        /// <summary>
        /// A dependency between two segments within a route, carrying three required foreign keys.
        /// </summary>
        [Key]
        public decimal PSD_NO { get; set; }
        public decimal PPR_NO { get; set; }
        public string DPD_TYPE { get; set; }
        public string STATUS { get; set; }
        /// <summary>
        /// Separations are stored as strings with their units in separate strings, so using them as
        /// numbers means parsing both value and unit.
        /// </summary>
        public string MIN_SEPARATION { get; set; }
        public string MIN_UOM { get; set; }
        public string MAX_SEPARATION { get; set; }
        public string MAX_UOM { get; set; }
        /// <summary>
        /// Both segment numbers are required; nothing here checks that they differ or that both
        /// segments belong to the route in PPR_NO.
        /// </summary>
        public decimal SRC_PS_NO { get; set; }
        public decimal TGT_PS_NO { get; set; }
        /// <summary>
        /// Links the navigation to the route through PPR_NO.
        /// </summary>
        [ForeignKey("PPR_NO")]
        public virtual PDM_PRODUCTION_ROUTE PDM_PRODUCTION_ROUTE { get; set; }
        /// <summary>
        /// With two navigations to PDM_PRODUCT_SEGMENT, ForeignKey pairs this one with SRC_PS_NO.
        /// </summary>
        [ForeignKey("SRC_PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }
        /// <summary>
        /// PDM_PRODUCT_SEGMENT1 is the target segment, paired with TGT_PS_NO.
        /// </summary>
        [ForeignKey("TGT_PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT1 { get; set; }
    }

    public partial class PDM_PS_EQP_PARAMETER
    {
        /// <summary>
        /// A parameter for one segment-equipment row, with the full PDM parameter shape
        /// (PRESERVE_YN, VALUE_TYPE, UA_*, STD/HIGH/LOW, REC_*).
        /// </summary>
        [Key]
        public decimal PAR_NO { get; set; }
        public decimal PS_EQP_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string PRESERVE_YN { get; set; }
        public string VALUE_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string UA_BASE { get; set; }
        public string UA_PATH { get; set; }
        public string DOM_ID { get; set; }
        public string STD_VALUE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REC_TYPE { get; set; }
        public string REC_RULE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning PDM_PS_EQUIPMENT through PS_EQP_NO.
        /// </summary>
        [ForeignKey("PS_EQP_NO")]
        public virtual PDM_PS_EQUIPMENT PDM_PS_EQUIPMENT { get; set; }
    }

    public partial class PDM_PS_EQUIPMENT
    {
        /// <summary>
        /// Equipment assigned to a segment; it names equipment by optional number and category
        /// string, and has its own parameter rows.
        /// </summary>
        [Key]
        public decimal PS_EQP_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string PS_EQP_ID { get; set; }
        /// <summary>
        /// EQP_NO is nullable with no navigation, and EQP_CAT_ID is an unchecked string, so this
        /// class does not require either one to be filled.
        /// </summary>
        public decimal? EQP_NO { get; set; }
        public string EQP_CAT_ID { get; set; }
        /// <summary>
        /// STATUS and VALID_YN are separate strings; no rule here keeps them consistent.
        /// </summary>
        public string STATUS { get; set; }
        public string VALID_YN { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the owning segment.
        /// </summary>
        [ForeignKey("PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }
    }

    [HasStream]
    public partial class PDM_PS_FILE : IEntityHasStream
    {
        /// <summary>
        /// A segment file with a stream, the same layout as the route and definition files but
        /// owned through PS_NO.
        /// </summary>
        [Key]
        public decimal FILE_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string FILE_NAME { get; set; }
        public string FILE_TYPE { get; set; }
        public string CONT_TYPE { get; set; }
        public string EXTENSION { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string REMARK { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public string FILE_ID { get; set; }
        public string PATH { get; set; }
        /// <summary>
        /// Required link to the owning segment.
        /// </summary>
        [ForeignKey("PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }

        /// <summary>
        /// Excluded from the EF model like the other RequiredFields.
        /// </summary>
        [NotMapped]
        public IEnumerable<string> RequiredFields
        {
            // Returns a new array of FILE_NO, FILE_ID and PS_NO on each get.
            get { return new[] { "FILE_NO", "FILE_ID", "PS_NO" }; }
        }
    }

    public partial class PDM_PS_MATERIAL
    {
        /// <summary>
        /// A material line of a segment, optionally tied to a definition; it is the parent of
        /// PDM_PS_MAT_PARAMETER rows.
        /// </summary>
        [Key]
        public decimal PS_MAT_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string PS_MAT_ID { get; set; }
        /// <summary>
        /// DIRECTION, CONSUMED_TYPE and MAINPRD_YN are strings whose values are not constrained
        /// here.
        /// </summary>
        public string DIRECTION { get; set; }
        public string CONSUMED_TYPE { get; set; }
        public string MAINPRD_YN { get; set; }
        public string STATUS { get; set; }
        /// <summary>
        /// Nullable, making the definition link optional: the MM_DEFINITION navigation below can be
        /// null even after it is loaded.
        /// </summary>
        public decimal? MAT_DEF_NO { get; set; }
        /// <summary>
        /// BATCH_QTY and QUANTITY are both nullable and are not related to each other by this
        /// class.
        /// </summary>
        public decimal? BATCH_QTY { get; set; }
        public decimal? QUANTITY { get; set; }
        public string UOM_ID { get; set; }
        public short FEED_POS { get; set; }
        public string FEED_LOC { get; set; }
        /// <summary>
        /// ERROR_RANGE is text, not a number pair, so it must be parsed before use.
        /// </summary>
        public string ERROR_RANGE { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the owning segment through PS_NO.
        /// </summary>
        [ForeignKey("PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }
        /// <summary>
        /// Optional link to the material definition through MAT_DEF_NO.
        /// </summary>
        [ForeignKey("MAT_DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class PDM_PS_MAT_PARAMETER
    {
        /// <summary>
        /// A parameter of one segment material line.
        /// </summary>
        [Key]
        public decimal PAR_NO { get; set; }
        public decimal PS_MAT_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string PRESERVE_YN { get; set; }
        public string VALUE_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string UA_BASE { get; set; }
        public string UA_PATH { get; set; }
        public string DOM_ID { get; set; }
        public string STD_VALUE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REC_TYPE { get; set; }
        public string REC_RULE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning material line through PS_MAT_NO.
        /// </summary>
        [ForeignKey("PS_MAT_NO")]
        public virtual PDM_PS_MATERIAL PDM_PS_MATERIAL { get; set; }
    }

    public partial class PDM_PS_OPERATION
    {
        /// <summary>
        /// An operation within a segment, parent of PDM_PS_OP_PARAMETER rows.
        /// </summary>
        [Key]
        public decimal PS_OP_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string PS_OP_ID { get; set; }
        public string OP_NAME { get; set; }
        /// <summary>
        /// Short position within the segment, 0 when unset.
        /// </summary>
        public short OP_POS { get; set; }
        public string OP_TYPE { get; set; }
        public string STATUS { get; set; }
        public decimal? STD_HOUR { get; set; }
        public string STD_HOUR_UOM { get; set; }
        public string DESCRIPTION { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the owning segment.
        /// </summary>
        [ForeignKey("PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }
    }

    public partial class PDM_PS_OP_PARAMETER
    {
        /// <summary>
        /// A parameter of one segment operation.
        /// </summary>
        [Key]
        public decimal PAR_NO { get; set; }
        public decimal PS_OP_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string PRESERVE_YN { get; set; }
        public string VALUE_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string UA_BASE { get; set; }
        public string UA_PATH { get; set; }
        public string DOM_ID { get; set; }
        public string STD_VALUE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REC_TYPE { get; set; }
        public string REC_RULE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning operation through PS_OP_NO.
        /// </summary>
        [ForeignKey("PS_OP_NO")]
        public virtual PDM_PS_OPERATION PDM_PS_OPERATION { get; set; }
    }

    public partial class PDM_PS_PARAMETER
    {
        /// <summary>
        /// A parameter attached directly to a segment rather than to its equipment, materials,
        /// operations or tests.
        /// </summary>
        [Key]
        public decimal PAR_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string PRESERVE_YN { get; set; }
        public string VALUE_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string UA_BASE { get; set; }
        public string UA_PATH { get; set; }
        public string DOM_ID { get; set; }
        public string STD_VALUE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REC_TYPE { get; set; }
        public string REC_RULE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning segment.
        /// </summary>
        [ForeignKey("PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }
    }

    public partial class PDM_PS_RULE
    {
        /// <summary>
        /// A rule row with a status and a PROGRAM text that this class stores but does not parse or
        /// run.
        /// </summary>
        [Key]
        public decimal RL_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string STATUS { get; set; }
        public string PROGRAM { get; set; }
        /// <summary>
        /// Required link to the owning segment.
        /// </summary>
        [ForeignKey("PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }
    }

    public partial class PDM_PS_TRANSITION
    {
        /// <summary>
        /// A transition between two segments; unlike PDM_PS_DEPENDENCY it carries no route number,
        /// so the route is reached only through the segments.
        /// </summary>
        [Key]
        public decimal TRS_NO { get; set; }
        public string TRS_ID { get; set; }
        public string STATUS { get; set; }
        public string ACTION { get; set; }
        /// <summary>
        /// CONDITION, ACTION and FLAGS are stored as text, and IS_MAIN is a string flag; none of
        /// them is interpreted here.
        /// </summary>
        public string CONDITION { get; set; }
        public string IS_MAIN { get; set; }
        public string FLAGS { get; set; }
        /// <summary>
        /// Both ends are required; a transition from a segment to itself or between segments of
        /// different routes is not rejected by this class.
        /// </summary>
        public decimal SRC_PS_NO { get; set; }
        public decimal TGT_PS_NO { get; set; }
        /// <summary>
        /// ForeignKey pairs this navigation with SRC_PS_NO, as two navigations share the segment
        /// type.
        /// </summary>
        [ForeignKey("SRC_PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }
        /// <summary>
        /// PDM_PRODUCT_SEGMENT1 is the target segment, paired with TGT_PS_NO.
        /// </summary>
        [ForeignKey("TGT_PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT1 { get; set; }
    }

    public partial class PDM_PS_TST
    {
        /// <summary>
        /// A test defined on a segment, with the same fields as MM_DEF_TEST plus an optional
        /// definition number.
        /// </summary>
        [Key]
        public decimal PS_TST_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string TEST_ID { get; set; }
        public string TEST_NAME { get; set; }
        public short TEST_POS { get; set; }
        public string REQUIRED_YN { get; set; }
        public string FREQUENCY { get; set; }
        /// <summary>
        /// DEF_NO and EQP_NO are nullable values without navigations, so neither is checked against
        /// a key by EF.
        /// </summary>
        public decimal? DEF_NO { get; set; }
        public decimal? EQP_NO { get; set; }
        public string TEST_TYPE { get; set; }
        public string TEST_TRIGGER { get; set; }
        public string DEPARTMENT { get; set; }
        public string SAMPLE_YN { get; set; }
        public decimal? QUANTITY { get; set; }
        public decimal? SMPL_QTY { get; set; }
        public string UOM_ID { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the owning segment.
        /// </summary>
        [ForeignKey("PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }
    }

    public partial class PDM_PS_TST_PARAMETER
    {
        /// <summary>
        /// A segment test parameter; it adds PAR_NAME to the fields of MM_DEF_TST_PARAMETER.
        /// </summary>
        [Key]
        public decimal PAR_NO { get; set; }
        public decimal PS_TST_NO { get; set; }
        public string PAR_ID { get; set; }
        public string PAR_NAME { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string PRESERVE_YN { get; set; }
        public string VALUE_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string UA_BASE { get; set; }
        public string UA_PATH { get; set; }
        public string DOM_ID { get; set; }
        public string REQUIRED_YN { get; set; }
        public string DETECTOR { get; set; }
        public string INSP_REQUEST { get; set; }
        public string INSP_METHOD { get; set; }
        public string INSP_LEVEL { get; set; }
        public string UOM_ID { get; set; }
        public string STD_VALUE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string RECORD_MODE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REC_TYPE { get; set; }
        public string REC_RULE { get; set; }
        public string SPECIFIED_ID { get; set; }
        public string RESULT_RULE { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the owning segment test through PS_TST_NO.
        /// </summary>
        [ForeignKey("PS_TST_NO")]
        public virtual PDM_PS_TST PDM_PS_TST { get; set; }
    }

    public partial class PM_PROCESS_SEGMENT
    {
        /// <summary>
        /// The root of the PM cluster: it has the descriptive fields of PDM_PRODUCT_SEGMENT but no
        /// route, position, status or code, and no foreign key of its own.
        /// </summary>
        [Key]
        public decimal PS_NO { get; set; }
        public string PS_ID { get; set; }
        public string PS_NAME { get; set; }
        public string PS_TYPE { get; set; }
        public string WORK_CENTER { get; set; }
        public decimal? STD_HOUR { get; set; }
        public string STD_HOUR_UOM { get; set; }
        public string IS_KEY_SEG { get; set; }
        public string DESCRIPTION { get; set; }
        public string REMARK { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public string UPDATE_USER { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
    }

    public partial class PM_PS_EQP_PARAMETER
    {
        /// <summary>
        /// A parameter for one process-segment equipment row, with the same shape as its PDM
        /// counterpart.
        /// </summary>
        [Key]
        public decimal PAR_NO { get; set; }
        public decimal PS_EQP_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string PRESERVE_YN { get; set; }
        public string VALUE_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string UA_BASE { get; set; }
        public string UA_PATH { get; set; }
        public string DOM_ID { get; set; }
        public string STD_VALUE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REC_TYPE { get; set; }
        public string REC_RULE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning PM_PS_EQUIPMENT.
        /// </summary>
        [ForeignKey("PS_EQP_NO")]
        public virtual PM_PS_EQUIPMENT PM_PS_EQUIPMENT { get; set; }
    }

    public partial class PM_PS_EQUIPMENT
    {
        /// <summary>
        /// Equipment for a process segment; unlike PDM_PS_EQUIPMENT it has no STATUS, only
        /// VALID_YN.
        /// </summary>
        [Key]
        public decimal PS_EQP_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string PS_EQP_ID { get; set; }
        /// <summary>
        /// Nullable equipment number with no navigation, as in the PDM version.
        /// </summary>
        public decimal? EQP_NO { get; set; }
        public string EQP_CAT_ID { get; set; }
        public string VALID_YN { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the owning process segment.
        /// </summary>
        [ForeignKey("PS_NO")]
        public virtual PM_PROCESS_SEGMENT PM_PROCESS_SEGMENT { get; set; }
    }

    public partial class PM_PS_MATERIAL
    {
        /// <summary>
        /// A material line of a process segment, matching PDM_PS_MATERIAL field for field.
        /// </summary>
        [Key]
        public decimal PS_MAT_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string PS_MAT_ID { get; set; }
        public string DIRECTION { get; set; }
        public string CONSUMED_TYPE { get; set; }
        public string MAINPRD_YN { get; set; }
        public string STATUS { get; set; }
        /// <summary>
        /// Here MAT_DEF_NO has no navigation, unlike PDM_PS_MATERIAL, so the definition is found
        /// only by matching numbers.
        /// </summary>
        public decimal? MAT_DEF_NO { get; set; }
        public decimal? BATCH_QTY { get; set; }
        public decimal? QUANTITY { get; set; }
        public string UOM_ID { get; set; }
        public short FEED_POS { get; set; }
        public string FEED_LOC { get; set; }
        public string ERROR_RANGE { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the owning process segment.
        /// </summary>
        [ForeignKey("PS_NO")]
        public virtual PM_PROCESS_SEGMENT PM_PROCESS_SEGMENT { get; set; }
    }

    public partial class PM_PS_MAT_PARAMETER
    {
        /// <summary>
        /// A parameter of one process-segment material line.
        /// </summary>
        [Key]
        public decimal PAR_NO { get; set; }
        public decimal PS_MAT_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string PRESERVE_YN { get; set; }
        public string VALUE_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string UA_BASE { get; set; }
        public string UA_PATH { get; set; }
        public string DOM_ID { get; set; }
        public string STD_VALUE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REC_TYPE { get; set; }
        public string REC_RULE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning material line.
        /// </summary>
        [ForeignKey("PS_MAT_NO")]
        public virtual PM_PS_MATERIAL PM_PS_MATERIAL { get; set; }
    }

    public partial class PM_PS_OPERATION
    {
        /// <summary>
        /// An operation of a process segment; it has no STATUS, unlike PDM_PS_OPERATION.
        /// </summary>
        [Key]
        public decimal PS_OP_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string PS_OP_ID { get; set; }
        public string OP_NAME { get; set; }
        public short OP_POS { get; set; }
        public string OP_TYPE { get; set; }
        public decimal? STD_HOUR { get; set; }
        public string STD_HOUR_UOM { get; set; }
        public string DESCRIPTION { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the owning process segment.
        /// </summary>
        [ForeignKey("PS_NO")]
        public virtual PM_PROCESS_SEGMENT PM_PROCESS_SEGMENT { get; set; }
    }

    public partial class PM_PS_OP_PARAMETER
    {
        /// <summary>
        /// A parameter of one process-segment operation.
        /// </summary>
        [Key]
        public decimal PAR_NO { get; set; }
        public decimal PS_OP_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string PRESERVE_YN { get; set; }
        public string VALUE_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string UA_BASE { get; set; }
        public string UA_PATH { get; set; }
        public string DOM_ID { get; set; }
        public string STD_VALUE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REC_TYPE { get; set; }
        public string REC_RULE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning operation.
        /// </summary>
        [ForeignKey("PS_OP_NO")]
        public virtual PM_PS_OPERATION PM_PS_OPERATION { get; set; }
    }

    public partial class PM_PS_PARAMETER
    {
        /// <summary>
        /// A parameter attached directly to a process segment.
        /// </summary>
        [Key]
        public decimal PAR_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string PRESERVE_YN { get; set; }
        public string VALUE_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string UA_BASE { get; set; }
        public string UA_PATH { get; set; }
        public string DOM_ID { get; set; }
        public string STD_VALUE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REC_TYPE { get; set; }
        public string REC_RULE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Required link to the owning process segment.
        /// </summary>
        [ForeignKey("PS_NO")]
        public virtual PM_PROCESS_SEGMENT PM_PROCESS_SEGMENT { get; set; }
    }

    public partial class PM_PS_RULE
    {
        /// <summary>
        /// A rule with STATUS and PROGRAM text, stored and not interpreted here.
        /// </summary>
        [Key]
        public decimal RL_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string STATUS { get; set; }
        public string PROGRAM { get; set; }
        /// <summary>
        /// Required link to the owning process segment.
        /// </summary>
        [ForeignKey("PS_NO")]
        public virtual PM_PROCESS_SEGMENT PM_PROCESS_SEGMENT { get; set; }
    }

    public partial class PM_PS_TST
    {
        /// <summary>
        /// A test defined on a process segment, with the same fields as PDM_PS_TST.
        /// </summary>
        [Key]
        public decimal PS_TST_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string TEST_ID { get; set; }
        public string TEST_NAME { get; set; }
        public short TEST_POS { get; set; }
        public string REQUIRED_YN { get; set; }
        public string FREQUENCY { get; set; }
        /// <summary>
        /// DEF_NO and EQP_NO are nullable and have no navigations.
        /// </summary>
        public decimal? DEF_NO { get; set; }
        public decimal? EQP_NO { get; set; }
        public string TEST_TYPE { get; set; }
        public string TEST_TRIGGER { get; set; }
        public string DEPARTMENT { get; set; }
        public string SAMPLE_YN { get; set; }
        public decimal? QUANTITY { get; set; }
        public decimal? SMPL_QTY { get; set; }
        public string UOM_ID { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the owning process segment.
        /// </summary>
        [ForeignKey("PS_NO")]
        public virtual PM_PROCESS_SEGMENT PM_PROCESS_SEGMENT { get; set; }
    }

    public partial class PM_PS_TST_PARAMETER
    {
        /// <summary>
        /// A parameter of a process-segment test, with the same fields as PDM_PS_TST_PARAMETER
        /// including PAR_NAME.
        /// </summary>
        [Key]
        public decimal PAR_NO { get; set; }
        public decimal PS_TST_NO { get; set; }
        public string PAR_ID { get; set; }
        public string PAR_NAME { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string PRESERVE_YN { get; set; }
        public string VALUE_TYPE { get; set; }
        public string DATA_TYPE { get; set; }
        public string UA_BASE { get; set; }
        public string UA_PATH { get; set; }
        public string DOM_ID { get; set; }
        public string REQUIRED_YN { get; set; }
        public string DETECTOR { get; set; }
        public string INSP_REQUEST { get; set; }
        public string INSP_METHOD { get; set; }
        public string INSP_LEVEL { get; set; }
        public string UOM_ID { get; set; }
        public string STD_VALUE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string RECORD_MODE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REC_TYPE { get; set; }
        public string REC_RULE { get; set; }
        public string SPECIFIED_ID { get; set; }
        public string RESULT_RULE { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Required link to the owning process-segment test through PS_TST_NO.
        /// </summary>
        [ForeignKey("PS_TST_NO")]
        public virtual PM_PS_TST PM_PS_TST { get; set; }
    }
}
