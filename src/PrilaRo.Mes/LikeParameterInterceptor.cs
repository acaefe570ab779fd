/*
 * Command interceptor that rewrites LIKE patterns before each reader, scalar or non-query command
 * runs; the executed hooks do nothing.
 */
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Text.RegularExpressions;

namespace PrilaRo.Mes
{
    /// <summary>
    /// MySQL的EF6提供程序(MySql.Data.Entity 6.9.5)把 Contains/StartsWith/EndsWith 的参数名写进了
    /// LIKE 的字符串常量里（LIKE '%p__linq__0%'），此处改回按参数值匹配（值中的 %、_ 按原字符匹配）
    /// </summary>
    public class LikeParameterInterceptor : IDbCommandInterceptor
    {
        /// <summary>
        /// Captures an optional leading %, the parameter name and an optional trailing %.
        /// </summary>
        private static readonly Regex s_likeParameter = new Regex(@"LIKE '(%?)(p__linq__\d+)(%?)'");

        private static void Mend(DbCommand command)
        {
            // LIKE '%p__linq__0%' becomes LIKE CONCAT('%', escaped @p__linq__0, '%') ESCAPE '!'.
            // '!' is doubled first so the escapes added for % and _ stay single; a value 10% then
            // matches literally as 10!%. Texts without p__linq__ skip the regex.
            if (command.CommandText.Contains("p__linq__"))
                command.CommandText = s_likeParameter.Replace(command.CommandText, "LIKE CONCAT('$1', REPLACE(REPLACE(REPLACE(@$2, '!', '!!'), '%', '!%'), '_', '!_'), '$3') ESCAPE '!'");
        }

        public void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext) { Mend(command); }
        public void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext) { Mend(command); }
        public void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext) { Mend(command); }
        public void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext) { }
        public void ScalarExecuted(DbCommand command, DbCommandInterceptionContext<object> interceptionContext) { }
        public void NonQueryExecuted(DbCommand command, DbCommandInterceptionContext<int> interceptionContext) { }
    }
}
