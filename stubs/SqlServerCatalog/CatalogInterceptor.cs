// 替身：SQL Server 的 information_schema.table_constraints 和 information_schema.constraint_column_usage。
// MariaDB 不允许在 information_schema 中建对象，所以这两个视图建在 MES 库里（SqlServerCatalog.sql），
// 本拦截器（Web.config 的 entityFramework/interceptors 注册）把 SQL 中对它们的引用指向 MES 库的同名视图。
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Text.RegularExpressions;

namespace SqlServerCatalog
{
    public class CatalogInterceptor : DbCommandInterceptor
    {
        private static readonly Regex s_catalogViews = new Regex(@"\binformation_schema\.(table_constraints|constraint_column_usage)\b", RegexOptions.IgnoreCase);

        public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            command.CommandText = s_catalogViews.Replace(command.CommandText, "$1");
        }
    }
}
