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

        public virtual DbSet<MM_SAMPLE> MM_SAMPLE { get; set; }
        public virtual DbSet<MM_SMP_TR_PROPERTY> MM_SMP_TR_PROPERTY { get; set; }
        public virtual DbSet<MM_SMP_TST_RESULT> MM_SMP_TST_RESULT { get; set; }
        public virtual DbSet<QC_INSP_ORDER> QC_INSP_ORDER { get; set; }
        public virtual DbSet<STF_STAFF> STF_STAFF { get; set; }
        public virtual DbSet<USER_DEV_INTE_RECORD> USER_DEV_INTE_RECORD { get; set; }
    }
}
