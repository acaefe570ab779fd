/*
 * Parameters of a planning request. The constructor creates both code lists empty, never null, and
 * IsValid checks the horizon and the day-boundary hour.
 */
using System;
using System.Collections.Generic;

namespace PrilaRo.Mes.Planning.Common.Model
{
    /// <summary>
    /// 高级计划请求对象
    /// </summary>
    public class PlanningObject
    {
        public PlanningObject()
        {
            // Empty rather than null, so callers can add codes at once.
            ProducePlans = new List<string>();
            ResourceLimits = new List<string>();
        }

        /// <summary>请求用户</summary>
        public string UserId { get; set; }

        /// <summary>待计划的生产计划编码（PLAN_ID）</summary>
        public List<string> ProducePlans { get; set; }

        /// <summary>限定的设备资源编码（EQP_ID），为空时为全部作业区域资源</summary>
        public List<string> ResourceLimits { get; set; }

        /// <summary>计划周期起始时间</summary>
        public DateTime HorizonStart { get; set; }

        /// <summary>计划周期结束时间</summary>
        public DateTime HorizonEnd { get; set; }

        /// <summary>日期分界小时：每个计划日从当日该小时起到次日该小时止</summary>
        public double DateBoundHour { get; set; }

        /// <summary>是否为计划查询请求</summary>
        public bool IsQueryMode { get; set; }

        /// <summary>计划周期和日期分界是否有效</summary>
        public bool IsValid
        {
            // The horizon must have positive length and the boundary hour must fall within [0,
            // 24); e.g. 8 means each planning day runs from 08:00 to 08:00 the next day.
            get { return HorizonEnd > HorizonStart && DateBoundHour >= 0 && DateBoundHour < 24; }
        }
    }
}
