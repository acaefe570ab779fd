/*
 * Base Entity Framework context for the MES databases: it installs the LIKE interceptor, keeps
 * table names unpluralized, draws sequence values and records user login sessions.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;

namespace PrilaRo.Mes
{
    /// <summary>
    /// MES数据库上下文的公共部分：序列号和用户会话
    /// </summary>
    public abstract class MesDbContext : DbContext
    {
        /// <summary>
        /// Runs once per AppDomain before the first MesDbContext; DbInterception is global, so the
        /// interceptor applies to every other context too.
        /// </summary>
        static MesDbContext()
        {
            System.Data.Entity.Infrastructure.Interception.DbInterception.Add(new LikeParameterInterceptor());
        }

        protected MesDbContext(string nameOrConnectionString)
            : base(nameOrConnectionString)
        {
            // Mono 6.8 会在线程池线程上留下环境事务，EF 会让本上下文的连接加入它，写入便永不提交
            System.Transactions.Transaction.Current = null;
        }

        /// <summary>
        /// Disposing the context does not dispose this connection, so it can be shared with another
        /// context.
        /// </summary>
        protected MesDbContext(System.Data.Common.DbConnection existingConnection)
            : base(existingConnection, false)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }

        /// <summary>
        /// 取得序列的下一个值
        /// </summary>
        public decimal GetSequenceNextValue(string sequenceName)
        {
            // The name is backtick-quoted with inner backticks doubled, and the value is cast to
            // DECIMAL(18,0) to read as decimal.
            return Database.SqlQuery<decimal>("SELECT CAST(NEXTVAL(`" + sequenceName.Replace("`", "``") + "`) AS DECIMAL(18,0))").Single();
        }

        /// <summary>
        /// 取得序列的后续多个值
        /// </summary>
        public IEnumerable<decimal> GetSequenceNextValues(string sequenceName, int count)
        {
            // One query per value; ToList draws them now, since enumerating a lazy sequence twice
            // would draw new numbers. A negative count throws.
            return Enumerable.Range(0, count).Select(i => GetSequenceNextValue(sequenceName)).ToList();
        }

        /// <summary>
        /// 登记当前用户的会话，返回会话号
        /// </summary>
        public decimal RegisterUserSession(string userName)
        {
            decimal sessionNo = GetSequenceNextValue("USER_SEQ_NO");
            // A null user name is stored as empty text; login time is local.
            Database.ExecuteSqlCommand("INSERT INTO USER_SESSION (SESSION_NO, USER_NAME, LOGIN_TIME) VALUES ({0}, {1}, {2})", sessionNo, userName ?? string.Empty, DateTime.Now);
            return sessionNo;
        }

        /// <summary>
        /// 结束用户会话
        /// </summary>
        public void UnregisterUserSession(decimal sessionNo)
        {
            Database.ExecuteSqlCommand("UPDATE USER_SESSION SET LOGOUT_TIME = {0} WHERE SESSION_NO = {1}", DateTime.Now, sessionNo);
        }
    }
}
