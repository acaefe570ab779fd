/*
 * Finite-capacity scheduling in three steps. ScheduleForward only computes a plan and does not
 * touch the resource. AssignSchedule commits it by adding its loads to the resource, and
 * ReleaseSchedule takes them back off. A plan must be assigned before its loads reduce the hours
 * that later GetAvailableHours calls report.
 */
using System;
using System.Collections.Generic;
using PrilaRo.Mes.Planning.Common.Model;

namespace PrilaRo.Mes.Planning.Common.Algorithms
{
    /// <summary>
    /// 有限能力排程算法
    /// </summary>
    public static class SchedulingAlgorithms
    {
        /// <summary>
        /// 从最早开工时间起，按计划日顺序占用作业资源的剩余能力，直到排满作业工时；
        /// 计划周期内能力不足时返回null
        /// </summary>
        public static ActivityPlan ScheduleForward(ProduceActivity activity, DateTime earliestStartTime)
        {
            var resource = activity.ActualSegmentEquipment;
            // Total hours to place; zero or less yields a plan with no loads.
            decimal remainingHours = activity.Segment.SegmentHour;
            var loads = new List<ResourceLoad>();
            // Timeline is a SortedDictionary, so days are visited in ascending order and the work
            // fills the earliest days first.
            foreach (var date in resource.Timeline.Keys)
            {
                if (remainingHours <= 0)
                    break;

                // Takes the smaller of what is left on this day and what is still needed; e.g. 10
                // hours needed with 6 and 8 available gives loads of 6 and 4.
                decimal hours = Math.Min(resource.GetAvailableHours(date, earliestStartTime), remainingHours);
                // Days with no capacity left, or that end before the earliest start, give zero and
                // are skipped.
                if (hours <= 0)
                    continue;

                loads.Add(new ResourceLoad(activity, resource, date, hours));
                remainingHours -= hours;
            }

            // If the timeline runs out first, null is returned and the partial loads are dropped;
            // they were never added to the resource.
            return remainingHours > 0 ? null : new ActivityPlan(activity, loads);
        }

        /// <summary>
        /// 将排程指派给作业，并在资源上占用其负荷
        /// </summary>
        public static void AssignSchedule(ProduceActivity activity, ActivityPlan activityPlan)
        {
            // Releasing first keeps the old plan's loads from staying on the resource and being
            // counted twice.
            ReleaseSchedule(activity);
            activity.ActivityPlan = activityPlan;
            foreach (var load in activityPlan.ResourceLoads)
                load.Resource.Loads.Add(load);
        }

        /// <summary>
        /// 撤销作业的排程，释放其资源负荷
        /// </summary>
        public static void ReleaseSchedule(ProduceActivity activity)
        {
            if (activity.ActivityPlan == null)
                return;

            // Each load is removed from the resource it names, so plans spread across loads are
            // undone in full.
            foreach (var load in activity.ActivityPlan.ResourceLoads)
                load.Resource.Loads.Remove(load);
            activity.ActivityPlan = null;
        }
    }
}
