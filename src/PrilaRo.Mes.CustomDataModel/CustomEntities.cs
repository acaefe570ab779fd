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
            Database.SetInitializer<CustomEntities>(null);
        }

        public CustomEntities()
            : base("name=CustomEntities")
        {
        }

        public virtual DbSet<MM_DEFINITION> MM_DEFINITION { get; set; }
        public virtual DbSet<MM_LOT> MM_LOT { get; set; }
        public virtual DbSet<PO_DISPATCH_ORDER> PO_DISPATCH_ORDER { get; set; }
        public virtual DbSet<PO_PRODUCTION_ORDER> PO_PRODUCTION_ORDER { get; set; }
        public virtual DbSet<PO_SEGMENT> PO_SEGMENT { get; set; }
        public virtual DbSet<PP_PRODUCTION_REPORT> PP_PRODUCTION_REPORT { get; set; }
        public virtual DbSet<STF_DEPARTMENT> STF_DEPARTMENT { get; set; }
        public virtual DbSet<STF_STAFF> STF_STAFF { get; set; }
        public virtual DbSet<USER_DEV_INTE_RECORD> USER_DEV_INTE_RECORD { get; set; }
        public virtual DbSet<USER_DOWN_TIME_REC> USER_DOWN_TIME_REC { get; set; }
        public virtual DbSet<USER_PRD_MAT_HAND_ITEM> USER_PRD_MAT_HAND_ITEM { get; set; }
        public virtual DbSet<USER_PRD_MAT_HANDOVER> USER_PRD_MAT_HANDOVER { get; set; }
    }
}
