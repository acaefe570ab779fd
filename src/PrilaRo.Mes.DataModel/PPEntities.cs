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
    }
}
