/*
 * The Entity Framework context over the MES business tables, found through the CustomEntities
 * connection string. It exposes the entities of Entities.cs as DbSets and turns off database
 * initialization so the existing schema is used as it stands. The AutoLineUtils and DataFerryUtils
 * helpers either create one per call or receive one. They add rows keyed from its sequences and
 * call SaveChanges. The class is partial, so more members can be added in other files.
 */
using System.Data.Entity;

namespace PrilaRo.Mes.CustomDataModel
{
    /// <summary>
    /// MES数据库的自定义业务实体
    /// </summary>
    public partial class CustomEntities : MesDbContext
    {
        static CustomEntities()
        {
            // A null initializer stops Entity Framework from creating, checking or migrating the
            // schema. The static constructor sets it once for the type, before any instance is
            // used.
            Database.SetInitializer<CustomEntities>(null);
        }

        /// <summary>
        /// DataFerryUtils parses the same connection string entry when it builds the dump command.
        /// </summary>
        public CustomEntities()
            : base("name=CustomEntities")
        {
        }

        /// <summary>
        /// The sets are virtual so they can be overridden, for example by proxies or test doubles.
        /// </summary>
        public virtual DbSet<IF_ERP_SIMP_LOG> IF_ERP_SIMP_LOG { get; set; }
        public virtual DbSet<IF_ERP_SIMP_PLAN> IF_ERP_SIMP_PLAN { get; set; }
        public virtual DbSet<IF_PDM_NOTIFY_MESSAGE> IF_PDM_NOTIFY_MESSAGE { get; set; }
        public virtual DbSet<MD_DOM_VALUE> MD_DOM_VALUE { get; set; }
        public virtual DbSet<MD_PARAMETER> MD_PARAMETER { get; set; }
        public virtual DbSet<MM_BOM> MM_BOM { get; set; }
        public virtual DbSet<MM_BOM_ITEM> MM_BOM_ITEM { get; set; }
        public virtual DbSet<MM_DEFINITION> MM_DEFINITION { get; set; }
        /// <summary>
        /// ParseSegmentResults finds lots here by PO_NO together with LOT_ID.
        /// </summary>
        public virtual DbSet<MM_LOT> MM_LOT { get; set; }
        public virtual DbSet<MM_LOT_STRUCTURE_ELEMENT> MM_LOT_STRUCTURE_ELEMENT { get; set; }
        public virtual DbSet<MM_SAMPLE> MM_SAMPLE { get; set; }
        public virtual DbSet<MM_SMP_TR_PROPERTY> MM_SMP_TR_PROPERTY { get; set; }
        public virtual DbSet<MM_SMP_TST_RESULT> MM_SMP_TST_RESULT { get; set; }
        public virtual DbSet<PDM_PPR_DEF> PDM_PPR_DEF { get; set; }
        public virtual DbSet<PDM_PPR_FILE> PDM_PPR_FILE { get; set; }
        public virtual DbSet<PDM_PRODUCTION_ROUTE> PDM_PRODUCTION_ROUTE { get; set; }
        public virtual DbSet<PDM_PRODUCT_SEGMENT> PDM_PRODUCT_SEGMENT { get; set; }
        public virtual DbSet<PDM_PS_EQUIPMENT> PDM_PS_EQUIPMENT { get; set; }
        public virtual DbSet<PDM_PS_FILE> PDM_PS_FILE { get; set; }
        public virtual DbSet<PDM_PS_MATERIAL> PDM_PS_MATERIAL { get; set; }
        public virtual DbSet<PDM_PS_OPERATION> PDM_PS_OPERATION { get; set; }
        public virtual DbSet<PDM_PS_OP_PARAMETER> PDM_PS_OP_PARAMETER { get; set; }
        public virtual DbSet<PDM_PS_PARAMETER> PDM_PS_PARAMETER { get; set; }
        public virtual DbSet<PM_EQP_PROPERTY> PM_EQP_PROPERTY { get; set; }
        /// <summary>
        /// Searched by EQP_ID when results are saved; a miss is allowed.
        /// </summary>
        public virtual DbSet<PM_EQUIPMENT> PM_EQUIPMENT { get; set; }
        public virtual DbSet<PO_DISPATCH_ORDER> PO_DISPATCH_ORDER { get; set; }
        public virtual DbSet<PO_POS_DEPENDENCY> PO_POS_DEPENDENCY { get; set; }
        public virtual DbSet<PO_POS_PROPERTY> PO_POS_PROPERTY { get; set; }
        public virtual DbSet<PO_PO_STATUS_RECORD> PO_PO_STATUS_RECORD { get; set; }
        /// <summary>
        /// Searched by PO_ID, the order code the line sends. PO_NO is the number the other tables
        /// refer to.
        /// </summary>
        public virtual DbSet<PO_PRODUCTION_ORDER> PO_PRODUCTION_ORDER { get; set; }
        /// <summary>
        /// Searched by PO_NO together with POS_ID.
        /// </summary>
        public virtual DbSet<PO_SEGMENT> PO_SEGMENT { get; set; }
        public virtual DbSet<PPA_EQP_CALENDAR> PPA_EQP_CALENDAR { get; set; }
        public virtual DbSet<PPA_EQP_CAL_CHANGE> PPA_EQP_CAL_CHANGE { get; set; }
        public virtual DbSet<PPA_SHIFT> PPA_SHIFT { get; set; }
        public virtual DbSet<PP_PRODUCTION_REPORT> PP_PRODUCTION_REPORT { get; set; }
        /// <summary>
        /// ParseSegmentResults writes one row per posted item, keyed from PO_SEQ_NO.
        /// </summary>
        public virtual DbSet<PP_SEGMENT_RESULT> PP_SEGMENT_RESULT { get; set; }
        /// <summary>
        /// Holds the parameter rows of those results, keyed from the same PO_SEQ_NO sequence.
        /// </summary>
        public virtual DbSet<PP_SR_PROPERTY> PP_SR_PROPERTY { get; set; }
        public virtual DbSet<QC_INSP_ORDER> QC_INSP_ORDER { get; set; }
        public virtual DbSet<QC_INSP_ORDER_FILE> QC_INSP_ORDER_FILE { get; set; }
        public virtual DbSet<QC_INSP_ORDER_TEST> QC_INSP_ORDER_TEST { get; set; }
        public virtual DbSet<QC_INSP_ORDER_TEST_PROPERTY> QC_INSP_ORDER_TEST_PROPERTY { get; set; }
        public virtual DbSet<SP_PRODUCE_PLAN> SP_PRODUCE_PLAN { get; set; }
        public virtual DbSet<SP_PROD_PLAN_SET> SP_PROD_PLAN_SET { get; set; }
        public virtual DbSet<SP_PROD_PLAN_DEPENDENCY> SP_PROD_PLAN_DEPENDENCY { get; set; }
        public virtual DbSet<SP_PROD_PLAN_PROPERTY> SP_PROD_PLAN_PROPERTY { get; set; }
        public virtual DbSet<SP_PROD_PLAN_SCHEDULE> SP_PROD_PLAN_SCHEDULE { get; set; }
        public virtual DbSet<STF_DEPARTMENT> STF_DEPARTMENT { get; set; }
        public virtual DbSet<STF_STAFF> STF_STAFF { get; set; }
        /// <summary>
        /// DataFerryUtils adds one row per download or upload, each saved on its own context.
        /// </summary>
        public virtual DbSet<USER_DATA_FERRY_LOG> USER_DATA_FERRY_LOG { get; set; }
        public virtual DbSet<USER_DATATRANSFER_RECORD> USER_DATATRANSFER_RECORD { get; set; }
        public virtual DbSet<USER_DEV_INTE_RECORD> USER_DEV_INTE_RECORD { get; set; }
        /// <summary>
        /// Filled by AddDownTimeRecord, with keys from USER_SEQ_NO.
        /// </summary>
        public virtual DbSet<USER_DOWN_TIME_REC> USER_DOWN_TIME_REC { get; set; }
        /// <summary>
        /// GetAutoLineLog builds rows for this set but leaves adding them to the caller.
        /// </summary>
        public virtual DbSet<USER_IF_AUTOLINE_LOG> USER_IF_AUTOLINE_LOG { get; set; }
        public virtual DbSet<USER_IF_COM_SYS_LOG> USER_IF_COM_SYS_LOG { get; set; }
        public virtual DbSet<USER_PP_SR_FILE> USER_PP_SR_FILE { get; set; }
        public virtual DbSet<USER_PRD_MAT_HANDOVER> USER_PRD_MAT_HANDOVER { get; set; }
        public virtual DbSet<USER_PRD_MAT_HAND_ITEM> USER_PRD_MAT_HAND_ITEM { get; set; }
        public virtual DbSet<USER_UNIT_TASK> USER_UNIT_TASK { get; set; }
        public virtual DbSet<USER_UNIT_TASK_FILE> USER_UNIT_TASK_FILE { get; set; }
        public virtual DbSet<USER_UNIT_TASK_PAR> USER_UNIT_TASK_PAR { get; set; }
        public virtual DbSet<USER_UNIT_TASK_RESULT> USER_UNIT_TASK_RESULT { get; set; }
        public virtual DbSet<USER_UNIT_TASK_RST_FILE> USER_UNIT_TASK_RST_FILE { get; set; }
        public virtual DbSet<USER_UNIT_TASK_RST_PAR> USER_UNIT_TASK_RST_PAR { get; set; }
        public virtual DbSet<USER_UT_OP_RECORD> USER_UT_OP_RECORD { get; set; }
    }
}
