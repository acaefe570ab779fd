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

        public virtual DbSet<MD_DOM_VALUE> MD_DOM_VALUE { get; set; }
        public virtual DbSet<MM_BOM> MM_BOM { get; set; }
        public virtual DbSet<MM_BOM_ITEM> MM_BOM_ITEM { get; set; }
        public virtual DbSet<MM_DEFINITION> MM_DEFINITION { get; set; }
        public virtual DbSet<STF_STAFF> STF_STAFF { get; set; }
        public virtual DbSet<USER_DATATRANSFER_RECORD> USER_DATATRANSFER_RECORD { get; set; }
        public virtual DbSet<USER_DEV_INTE_RECORD> USER_DEV_INTE_RECORD { get; set; }
    }
}
