/*
 * Builds codes from CODE_RULE rows: the serial is incremented and read back in one transaction,
 * then PREFIX, bizContext, the current date and the zero-padded serial are joined.
 */
using System;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using PrilaRo.Mes.DataModel;

namespace PrilaRo.Mes.Web.Core.Business.CodeRule
{
    /// <summary>
    /// 编码生成器：按 CODE_RULE 表中的编码规则生成编码值
    /// 编码 = 前缀 + 业务上下文 + 日期(按日期格式) + 流水号(补零到流水号长度)
    /// </summary>
    public class CodeGenerator
    {
        private readonly PPEntities m_context;

        public CodeGenerator(PPEntities context)
        {
            m_context = context;
        }

        /// <summary>
        /// 生成编码值
        /// </summary>
        /// <param name="codeRuleId">编码规则ID</param>
        /// <param name="bizContext">业务上下文，放在前缀之后</param>
        public string GenerateCodeValue(string codeRuleId, string bizContext)
        {
            using (DbContextTransaction transaction = m_context.Database.BeginTransaction())
            {
                // 先在数据库中递增流水号(行被锁到提交)，同时生成的编码不会重号
                int count = m_context.Database.ExecuteSqlCommand(
                    "UPDATE CODE_RULE SET LAST_SERIAL = LAST_SERIAL + 1 WHERE CODE_RULE_ID = {0}", codeRuleId);
                // No row was updated, so the rule does not exist; the uncommitted transaction is
                // rolled back when disposed.
                if (count == 0)
                {
                    throw new ArgumentException(string.Format("编码规则'{0}'不存在。", codeRuleId), "codeRuleId");
                }
                // Read untracked so the value just incremented in the database is returned, not
                // one cached by the context.
                CODE_RULE rule = m_context.CODE_RULE.AsNoTracking().Single(p => p.CODE_RULE_ID == codeRuleId);
                transaction.Commit();

                string date = string.IsNullOrEmpty(rule.DATE_FORMAT) ? string.Empty : DateTime.Now.ToString(rule.DATE_FORMAT, CultureInfo.InvariantCulture);
                // LAST_SERIAL 42 with SERIAL_LENGTH 5 gives 00042; a serial longer than the length
                // is kept whole.
                string serial = rule.LAST_SERIAL.ToString(CultureInfo.InvariantCulture).PadLeft(rule.SERIAL_LENGTH, '0');
                return rule.PREFIX + bizContext + date + serial;
            }
        }
    }
}
