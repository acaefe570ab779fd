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

        public virtual DbSet<STF_STAFF> STF_STAFF { get; set; }
        public virtual DbSet<USER_DEV_INTE_RECORD> USER_DEV_INTE_RECORD { get; set; }
        public virtual DbSet<USER_PP_SR_FILE> USER_PP_SR_FILE { get; set; }
    }
}
