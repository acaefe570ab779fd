/*
 * Schedules production plans onto equipment resources and records problems in ScheduleLogs instead
 * of throwing. ExpandProducePlans expands plans that have no activities yet, and Initialize
 * releases the schedules of every non-fixed plan in ProducePlanPool.
 * ConstructProducePlanDependencyMap fills PrecedingPlans from PlanTemporalConstraints, which is
 * how ScheduleActivities sees order between plans. ScheduleActivities places the activities of
 * ProducePlans one at a time through SchedulingAlgorithms, and ConstructDataEntity then sums the
 * loads into ScheduleEntities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaRo.Mes.Planning.Common.Algorithms;
using PrilaRo.Mes.Planning.Common.Model;

namespace PrilaRo.Mes.Planning.Common
{
    /// <summary>
    /// 计划日志类型
    /// </summary>
    public enum ScheduleLogType
    {
        /// <summary>
        /// Warning marks a plan that was scheduled but ends late; Exception marks one that could
        /// not be scheduled.
        /// </summary>
        Warning,
        Exception
    }

    /// <summary>
    /// 计划日志
    /// </summary>
    public class ScheduleLog
    {
        public ScheduleLogType LogType { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// 排程器：将生产计划展开为作业，在资源日历和能力内按依赖顺序排程
    /// </summary>
    public class Scheduler
    {
        public Scheduler()
        {
            ProducePlanPool = new Dictionary<string, ProducePlan>();
            ResourcePool = new Dictionary<decimal, Resource>();
            ProducePlans = new List<ProducePlan>();
            PlanTemporalConstraints = new List<ProducePlanTemporalConstraint>();
            ScheduleLogs = new List<ScheduleLog>();
            ScheduleEntities = new List<ScheduleEntity>();
        }

        public Scheduler(PlanningObject planningObject)
            : this()
        {
            HorizonStart = planningObject.HorizonStart;
            HorizonEnd = planningObject.HorizonEnd;
            DateBoundHour = planningObject.DateBoundHour;
        }

        /// <summary>已加载的生产计划（按PLAN_ID）</summary>
        public Dictionary<string, ProducePlan> ProducePlanPool { get; private set; }

        /// <summary>设备资源（按EQP_NO）</summary>
        public Dictionary<decimal, Resource> ResourcePool { get; private set; }

        /// <summary>待排程的生产计划</summary>
        public List<ProducePlan> ProducePlans { get; private set; }

        /// <summary>生产计划之间的约束</summary>
        public List<ProducePlanTemporalConstraint> PlanTemporalConstraints { get; set; }

        public DateTime HorizonStart { get; set; }
        public DateTime HorizonEnd { get; set; }
        /// <summary>
        /// Hour at which a scheduling day starts; it offsets both the start after a predecessor and
        /// the due-date check.
        /// </summary>
        public double DateBoundHour { get; set; }

        public List<ScheduleLog> ScheduleLogs { get; private set; }

        /// <summary>排程结果：按计划、资源和日期</summary>
        public List<ScheduleEntity> ScheduleEntities { get; private set; }

        public void AddScheduleLog(ScheduleLogType logType, string message)
        {
            ScheduleLogs.Add(new ScheduleLog { LogType = logType, Message = message });
        }

        /// <summary>
        /// 由计划约束构建计划的前置计划
        /// </summary>
        public void ConstructProducePlanDependencyMap()
        {
            // The source plan then waits for every activity of the target plan, through
            // GetPredecessors.
            foreach (var constraint in PlanTemporalConstraints)
                constraint.SourcePlan.PrecedingPlans.Add(constraint.TargetPlan);
        }

        /// <summary>
        /// 展开待排程计划为作业
        /// </summary>
        public void ExpandProducePlans()
        {
            foreach (var plan in ProducePlans.Where(p => !p.AllActivities.Any()))
                plan.Expand();
        }

        /// <summary>
        /// 撤销待排程计划原有的排程，使其重新排程
        /// </summary>
        public void Initialize()
        {
            // Covers every loaded plan, not only ProducePlans; fixed plans keep any schedule they
            // have and can still satisfy predecessors.
            foreach (var activity in ProducePlanPool.Values.Where(p => !p.IsFixed).SelectMany(p => p.AllActivities))
                SchedulingAlgorithms.ReleaseSchedule(activity);
        }

        /// <summary>
        /// 按依赖顺序排程作业：前置作业均已排定者中，优先级高、交期早者先排
        /// </summary>
        public void ScheduleActivities()
        {
            // Only activities of ProducePlans are placed; a predecessor outside that list counts
            // as done only if it already has an ActivityPlan.
            var pending = ProducePlans.SelectMany(p => p.AllActivities).ToList();
            while (pending.Count > 0)
            {
                // Among activities whose predecessors all have an ActivityPlan, the lowest
                // Priority value wins, then the earliest LatestEndTime; ties keep list order.
                var activity = pending
                    .Where(p => GetPredecessors(p).All(a => a.ActivityPlan != null))
                    .OrderBy(p => p.ProducePlan.Priority)
                    .ThenBy(p => p.ProducePlan.LatestEndTime)
                    .FirstOrDefault();
                // Some activities remain but none is ready, because a predecessor failed below,
                // lies outside ProducePlans unscheduled, or the order is cyclic; one exception is
                // logged per remaining plan.
                if (activity == null)
                {
                    foreach (var plan in pending.Select(p => p.ProducePlan).Distinct())
                        AddScheduleLog(ScheduleLogType.Exception, string.Format("生产计划'{0}'依赖的计划未能排程，当前计划无法排程！", plan.PLAN_ID));
                    return;
                }

                // Removed before the checks, so a failed activity is not retried and its
                // successors end in the blocked case above.
                pending.Remove(activity);
                var producePlan = activity.ProducePlan;
                if (activity.ActualSegmentEquipment == null)
                {
                    AddScheduleLog(ScheduleLogType.Exception, string.Format("生产计划'{0}'的作业区域不是可用的设备资源，当前计划无法排程！", producePlan.PLAN_ID));
                    continue;
                }

                //- 在前置作业完工日之后开工
                var earliestStartTime = producePlan.EarliestStartTime;
                // With DateBoundHour 8 and a predecessor ending at midnight of day D, the start
                // moves to day D+1 at 08:00 if that is later than the plan's earliest start.
                foreach (var predecessor in GetPredecessors(activity))
                {
                    var afterPredecessor = predecessor.ActivityPlan.EndDate.AddDays(1).AddHours(DateBoundHour);
                    if (afterPredecessor > earliestStartTime)
                        earliestStartTime = afterPredecessor;
                }

                var activityPlan = SchedulingAlgorithms.ScheduleForward(activity, earliestStartTime);
                if (activityPlan == null)
                {
                    AddScheduleLog(ScheduleLogType.Exception, string.Format("生产计划'{0}'在计划周期内资源'{1}'能力不足，当前计划无法排程！", producePlan.PLAN_ID, activity.ActualSegmentEquipment.ResourceId));
                    continue;
                }

                SchedulingAlgorithms.AssignSchedule(activity, activityPlan);
                // The limit is the date of LatestEndTime minus DateBoundHour hours: with 8 hours
                // and a due time of 06:00 on day D it is day D-1, so ending on day D is reported.
                // The schedule is kept.
                if (activityPlan.EndDate > producePlan.LatestEndTime.AddHours(-DateBoundHour).Date)
                    AddScheduleLog(ScheduleLogType.Warning, string.Format("生产计划'{0}'将在交期后完工！", producePlan.PLAN_ID));
            }
        }

        /// <summary>
        /// 构建排程结果：每个计划在每个资源每天的工时
        /// </summary>
        public void ConstructDataEntity()
        {
            // Built from all loaded plans' scheduled activities: loads are grouped by plan,
            // resource and date and their hours summed, so 3 and 5 hours on one day give one
            // 8-hour row.
            ScheduleEntities = ProducePlanPool.Values
                .SelectMany(p => p.AllActivities)
                .Where(p => p.ActivityPlan != null)
                .SelectMany(p => p.ActivityPlan.ResourceLoads)
                .GroupBy(p => new { p.Activity.ProducePlan, p.Resource, p.LoadDate })
                .Select(g => new ScheduleEntity
                {
                    PLAN_NO = g.Key.ProducePlan.PLAN_NO,
                    PLAN_ID = g.Key.ProducePlan.PLAN_ID,
                    EQP_NO = g.Key.Resource.ResourceNo,
                    EQP_ID = g.Key.Resource.ResourceId,
                    SCHE_DATE = g.Key.LoadDate,
                    WORK_HOUR = g.Sum(p => p.LoadHour)
                })
                .OrderBy(p => p.PLAN_ID).ThenBy(p => p.SCHE_DATE).ThenBy(p => p.EQP_ID)
                .ToList();
        }

        /// <summary>
        /// 作业的前置作业：同一计划内的前置作业和前置计划的全部作业
        /// </summary>
        private IEnumerable<ProduceActivity> GetPredecessors(ProduceActivity activity)
        {
            return activity.Predecessors.Concat(activity.ProducePlan.PrecedingPlans.SelectMany(p => p.AllActivities));
        }
    }
}
