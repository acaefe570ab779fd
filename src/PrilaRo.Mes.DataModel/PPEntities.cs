using System.Data.Entity;

namespace PrilaRo.Mes.DataModel
{
    /// <summary>
    /// MES数据库的标准实体
    /// </summary>
    public partial class PPEntities : MesDbContext
    {
        static PPEntities()
        {
            Database.SetInitializer<PPEntities>(null);
        }

        public PPEntities()
            : base("name=PPEntities")
        {
        }

        public virtual DbSet<CODE_RULE> CODE_RULE { get; set; }
        public virtual DbSet<MM_BOM> MM_BOM { get; set; }
        public virtual DbSet<MM_BOMI_PROPERTY> MM_BOMI_PROPERTY { get; set; }
        public virtual DbSet<MM_BOMI_SUBSTITUDE> MM_BOMI_SUBSTITUDE { get; set; }
        public virtual DbSet<MM_BOM_ITEM> MM_BOM_ITEM { get; set; }
        public virtual DbSet<MM_BOM_PROPERTY> MM_BOM_PROPERTY { get; set; }
        public virtual DbSet<MM_DEFINITION> MM_DEFINITION { get; set; }
        public virtual DbSet<MM_DEF_FILE> MM_DEF_FILE { get; set; }
        public virtual DbSet<MM_DEF_INSP_STANDARD> MM_DEF_INSP_STANDARD { get; set; }
        public virtual DbSet<MM_DEF_PROPERTY> MM_DEF_PROPERTY { get; set; }
        public virtual DbSet<MM_DEF_REPORT> MM_DEF_REPORT { get; set; }
        public virtual DbSet<MM_DEF_TEST> MM_DEF_TEST { get; set; }
        public virtual DbSet<MM_DEF_TRANS_RELATION> MM_DEF_TRANS_RELATION { get; set; }
        public virtual DbSet<MM_DEF_TST_PARAMETER> MM_DEF_TST_PARAMETER { get; set; }
        public virtual DbSet<MM_RCP_ITEM_PROPERTY> MM_RCP_ITEM_PROPERTY { get; set; }
        public virtual DbSet<MM_RECIPE> MM_RECIPE { get; set; }
        public virtual DbSet<MM_RECIPE_ITEM> MM_RECIPE_ITEM { get; set; }
        public virtual DbSet<MM_RECIPE_PROPERTY> MM_RECIPE_PROPERTY { get; set; }
        public virtual DbSet<PDM_PPR_DEF> PDM_PPR_DEF { get; set; }
        public virtual DbSet<PDM_PPR_DEF_REPORT> PDM_PPR_DEF_REPORT { get; set; }
        public virtual DbSet<PDM_PPR_FILE> PDM_PPR_FILE { get; set; }
        public virtual DbSet<PDM_PPR_PARAMETER> PDM_PPR_PARAMETER { get; set; }
        public virtual DbSet<PDM_PRODUCTION_ROUTE> PDM_PRODUCTION_ROUTE { get; set; }
        public virtual DbSet<PDM_PRODUCT_SEGMENT> PDM_PRODUCT_SEGMENT { get; set; }
        public virtual DbSet<PDM_PS_DEPENDENCY> PDM_PS_DEPENDENCY { get; set; }
        public virtual DbSet<PDM_PS_EQP_PARAMETER> PDM_PS_EQP_PARAMETER { get; set; }
        public virtual DbSet<PDM_PS_EQUIPMENT> PDM_PS_EQUIPMENT { get; set; }
        public virtual DbSet<PDM_PS_FILE> PDM_PS_FILE { get; set; }
        public virtual DbSet<PDM_PS_MATERIAL> PDM_PS_MATERIAL { get; set; }
        public virtual DbSet<PDM_PS_MAT_PARAMETER> PDM_PS_MAT_PARAMETER { get; set; }
        public virtual DbSet<PDM_PS_OPERATION> PDM_PS_OPERATION { get; set; }
        public virtual DbSet<PDM_PS_OP_PARAMETER> PDM_PS_OP_PARAMETER { get; set; }
        public virtual DbSet<PDM_PS_PARAMETER> PDM_PS_PARAMETER { get; set; }
        public virtual DbSet<PDM_PS_RULE> PDM_PS_RULE { get; set; }
        public virtual DbSet<PDM_PS_TRANSITION> PDM_PS_TRANSITION { get; set; }
        public virtual DbSet<PDM_PS_TST> PDM_PS_TST { get; set; }
        public virtual DbSet<PDM_PS_TST_PARAMETER> PDM_PS_TST_PARAMETER { get; set; }
        public virtual DbSet<PM_PROCESS_SEGMENT> PM_PROCESS_SEGMENT { get; set; }
        public virtual DbSet<PM_PS_EQP_PARAMETER> PM_PS_EQP_PARAMETER { get; set; }
        public virtual DbSet<PM_PS_EQUIPMENT> PM_PS_EQUIPMENT { get; set; }
        public virtual DbSet<PM_PS_MATERIAL> PM_PS_MATERIAL { get; set; }
        public virtual DbSet<PM_PS_MAT_PARAMETER> PM_PS_MAT_PARAMETER { get; set; }
        public virtual DbSet<PM_PS_OPERATION> PM_PS_OPERATION { get; set; }
        public virtual DbSet<PM_PS_OP_PARAMETER> PM_PS_OP_PARAMETER { get; set; }
        public virtual DbSet<PM_PS_PARAMETER> PM_PS_PARAMETER { get; set; }
        public virtual DbSet<PM_PS_RULE> PM_PS_RULE { get; set; }
        public virtual DbSet<PM_PS_TST> PM_PS_TST { get; set; }
        public virtual DbSet<PM_PS_TST_PARAMETER> PM_PS_TST_PARAMETER { get; set; }
    }
}
