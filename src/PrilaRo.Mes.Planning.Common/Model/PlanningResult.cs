/*
 * Result types of a planning request. The base class holds the success flag, message and logs. An
 * error result takes a message or the scheduler's logs, while a success result sets IsSuccess in
 * its parameterless constructor, which the other success constructors chain to. ScheduleEntity is
 * one row of a plan's hours on one resource for one day.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaRo.Mes.Planning.Common.Model
{
    /// <summary>
    /// 计划请求结果
    /// </summary>
    public abstract class PlanningResult
    {
        /// <summary>请求是否成功</summary>
        public bool IsSuccess { get; protected set; }

        /// <summary>结果信息</summary>
        public string Message { get; set; }

        /// <summary>计划日志</summary>
        public List<ScheduleLog> ScheduleLogs { get; set; }
    }

    /// <summary>
    /// 失败的计划结果
    /// </summary>
    public class PlanningErrorResult : PlanningResult
    {
        /// <summary>
        /// IsSuccess stays at its default of false, and ScheduleLogs stays null.
        /// </summary>
        public PlanningErrorResult(string message)
        {
            Message = message;
        }

        /// <summary>计划引擎失败的结果：带计划日志，信息为最后一条异常</summary>
        public PlanningErrorResult(Scheduler scheduler)
        {
            // Takes the last Exception log; if there is none, the fixed failure text is used.
            var exception = scheduler.ScheduleLogs.LastOrDefault(p => p.LogType == ScheduleLogType.Exception);
            Message = exception != null ? exception.Message : "计划制定失败！";
            // Holds the scheduler's own list reference, not a copy.
            ScheduleLogs = scheduler.ScheduleLogs;
        }
    }

    /// <summary>
    /// 成功的计划结果
    /// </summary>
    public class PlanningSuccessResult : PlanningResult
    {
        public PlanningSuccessResult()
        {
            IsSuccess = true;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so IsSuccess is true here too.
        /// </summary>
        public PlanningSuccessResult(string transactionID)
            : this()
        {
            TransactionID = transactionID;
        }

        /// <summary>计划引擎的结果：按计划、资源和日期的排程</summary>
        public PlanningSuccessResult(Scheduler scheduler)
            : this()
        {
            // Logs and schedules are the scheduler's lists themselves.
            ScheduleLogs = scheduler.ScheduleLogs;
            Schedules = scheduler.ScheduleEntities;
        }

        /// <summary>计划事务会话编码</summary>
        public string TransactionID { get; set; }

        /// <summary>排程结果</summary>
        public List<ScheduleEntity> Schedules { get; set; }
    }

    /// <summary>
    /// 计划在资源上一天的排程（对应SP_PROD_PLAN_SCHEDULE）
    /// </summary>
    public class ScheduleEntity
    {
        /// <summary>
        /// PLAN_NO/PLAN_ID and EQP_NO/EQP_ID name the plan and resource; WORK_HOUR is the hours on
        /// SCHE_DATE.
        /// </summary>
        public decimal PLAN_NO { get; set; }
        public string PLAN_ID { get; set; }
        public decimal EQP_NO { get; set; }
        public string EQP_ID { get; set; }
        public DateTime SCHE_DATE { get; set; }
        public decimal WORK_HOUR { get; set; }
    }
}
