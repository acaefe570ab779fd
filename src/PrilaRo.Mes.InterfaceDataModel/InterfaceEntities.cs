/*
 * Entity Framework context over the interface database that exposes the four interface tables. It
 * never creates or migrates the schema, clears the ambient transaction on each new instance, keeps
 * table names equal to class names, and can run raw SQL directly.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace PrilaRo.Mes.InterfaceDataModel
{
    /// <summary>
    /// 接口数据库（PLM中间表）实体
    /// </summary>
    public partial class InterfaceEntities : DbContext
    {
        static InterfaceEntities()
        {
            // A null initializer means Entity Framework never checks, creates or alters the
            // database for this context.
            Database.SetInitializer<InterfaceEntities>(null);
        }

        public InterfaceEntities()
            : base("name=InterfaceEntities")
        {
            // 同 MesDbContext：不加入 Mono 留在线程上的环境事务
            System.Transactions.Transaction.Current = null;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without this, Entity Framework would map to pluralized table names that differ from
            // the class names.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }

        public virtual DbSet<A_BOM_INFO> A_BOM_INFO { get; set; }
        public virtual DbSet<A_PART_INFO> A_PART_INFO { get; set; }
        public virtual DbSet<A_PURCHASE_PART_INFO> A_PURCHASE_PART_INFO { get; set; }
        public virtual DbSet<INTF_SPC_DATA> INTF_SPC_DATA { get; set; }

        /// <summary>
        /// 立即执行SQL语句
        /// </summary>
        public int ExecuteSQL(string sql)
        {
            // Runs the text as given, without parameters, and returns the count the database
            // reports, normally rows affected.
            return Database.ExecuteSqlCommand(sql);
        }
    }
}
