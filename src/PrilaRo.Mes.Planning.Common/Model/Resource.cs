/*
 * Capacity model of equipment resources. ResourceCalendar merges shifts, cuts out breaks and sums
 * working hours for each planning day. Resource.ContructTimeline scales those hours by
 * MaxCapacity, and GetAvailableHours subtracts assigned loads and clips to a start time. The calls
 * must run in that order: ConstructCalendarDates, then ContructTimeline, then scheduling.
 * ResourceLoad and ActivityPlan record what each activity holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaRo.Mes.Planning.Common.Model
{
    /// <summary>
    /// 设备资源
    /// </summary>
    public class Resource : PlanningEntity
    {
        /// <summary>
        /// Timeline and Loads start empty; they are filled by ContructTimeline and AssignSchedule.
        /// </summary>
        public Resource(decimal resourceNo, string resourceId, string resourceName, ResourceCalendar calendar, decimal maxCapacity)
        {
            ResourceNo = resourceNo;
            ResourceId = resourceId;
            ResourceName = resourceName;
            Calendar = calendar;
            MaxCapacity = maxCapacity;
            Timeline = new SortedDictionary<DateTime, decimal>();
            Loads = new List<ResourceLoad>();
        }

        public decimal ResourceNo { get; private set; }
        public string ResourceId { get; private set; }
        public string ResourceName { get; private set; }
        public ResourceCalendar Calendar { get; private set; }

        /// <summary>能力系数：每个日历工作小时可承担的工时</summary>
        public decimal MaxCapacity { get; set; }
        public short Priority { get; set; }
        public string DisplayColor { get; set; }

        /// <summary>每个计划日的能力工时</summary>
        public SortedDictionary<DateTime, decimal> Timeline { get; private set; }

        /// <summary>已占用的负荷</summary>
        public List<ResourceLoad> Loads { get; private set; }

        /// <summary>
        /// 由工厂日历和能力系数构建每日能力
        /// </summary>
        public void ContructTimeline()
        {
            // Clearing drops days that a rebuilt calendar no longer has.
            Timeline.Clear();
            foreach (var calendarDate in Calendar.CalendarDates)
                Timeline[calendarDate.Key] = calendarDate.Value * MaxCapacity;
        }

        /// <summary>
        /// 计划日在指定时间之后尚可占用的工时
        /// </summary>
        public decimal GetAvailableHours(DateTime date, DateTime fromTime)
        {
            decimal capacity;
            // Days outside the timeline have no working hours, so nothing is available.
            if (!Timeline.TryGetValue(date, out capacity))
                return 0;

            // A planning day D starts at BoundHour on D; e.g. with 8 it starts at 08:00.
            DateTime dayStart = date.AddHours(Calendar.BoundHour);
            if (fromTime > dayStart)
                capacity = Math.Min(capacity, Calendar.GetWorkingHours(fromTime, dayStart.AddDays(1)) * MaxCapacity);

            // Subtracts hours already loaded on this day by any activity; e.g. capacity 12 with
            // loads 5 and 3 leaves 4.
            return Math.Min(capacity, Timeline[date] - Loads.Where(p => p.LoadDate == date).Sum(p => p.LoadHour));
        }
    }

    /// <summary>
    /// 资源的工厂日历
    /// </summary>
    public class ResourceCalendar
    {
        /// <summary>
        /// Breaks are kept apart from Shifts and are cut out only in ConstructCalendarDates.
        /// </summary>
        private readonly List<CalendarShift> m_breaks = new List<CalendarShift>();

        public ResourceCalendar(string calendarId)
        {
            CalendarId = calendarId;
            Shifts = new List<CalendarShift>();
            WorkingShifts = new List<CalendarShift>();
            CalendarDates = new SortedDictionary<DateTime, decimal>();
        }

        public string CalendarId { get; private set; }

        /// <summary>班次</summary>
        public List<CalendarShift> Shifts { get; private set; }

        /// <summary>合并班次、加班并扣除停机后的工作时段</summary>
        public List<CalendarShift> WorkingShifts { get; private set; }

        /// <summary>每个计划日的工作小时</summary>
        public SortedDictionary<DateTime, decimal> CalendarDates { get; private set; }

        /// <summary>日期分界小时</summary>
        public double BoundHour { get; private set; }

        /// <summary>增加工作时段（加班、调休工作日）</summary>
        public void AddCalendarShift(CalendarShift shift)
        {
            // Shifts may overlap; ConstructCalendarDates merges them.
            Shifts.Add(shift);
        }

        /// <summary>增加停机时段（维修、假期）</summary>
        public void AddCalendarBreak(CalendarShift shift)
        {
            m_breaks.Add(shift);
        }

        /// <summary>
        /// 计算工作时段和每个计划日（从当日分界小时到次日分界小时）的工作小时
        /// </summary>
        public void ConstructCalendarDates(double boundHour)
        {
            // Stored so GetAvailableHours uses the same day boundary as the buckets below.
            BoundHour = boundHour;

            var working = new List<CalendarShift>();
            // Zero- or negative-length shifts are dropped, and sorting by start lets each shift be
            // compared only with the last merged one.
            foreach (var shift in Shifts.Where(p => p.EndTime > p.StartTime).OrderBy(p => p.StartTime))
            {
                var last = working.LastOrDefault();
                // Overlapping or touching shifts merge, e.g. 08–12 and 11–17 become 08–17. Only
                // the new copies in working are changed, never the caller's shifts.
                if (last != null && shift.StartTime <= last.EndTime)
                    last.EndTime = shift.EndTime > last.EndTime ? shift.EndTime : last.EndTime;
                else
                    working.Add(new CalendarShift(shift.StartTime, shift.EndTime));
            }

            // Each break splits every working span into the part before it and the part after it,
            // and empty parts are removed; e.g. 08–17 with a 12–13 break gives 08–12 and 13–17. A
            // break outside the span leaves it whole, and one covering it removes it.
            foreach (var shiftBreak in m_breaks)
            {
                working = working.SelectMany(p => new[]
                {
                    new CalendarShift(p.StartTime, shiftBreak.StartTime < p.EndTime ? shiftBreak.StartTime : p.EndTime),
                    new CalendarShift(shiftBreak.EndTime > p.StartTime ? shiftBreak.EndTime : p.StartTime, p.EndTime)
                }).Where(p => p.EndTime > p.StartTime).ToList();
            }

            WorkingShifts = working;
            CalendarDates.Clear();
            foreach (var shift in WorkingShifts)
            {
                // Starts at the planning day holding the shift start; e.g. with bound 8, a
                // 02:00–10:00 shift on day D falls on day D−1 (to 08:00, 6 h) and day D (2 h).
                for (var date = shift.StartTime.AddHours(-boundHour).Date; date.AddHours(boundHour) < shift.EndTime; date = date.AddDays(1))
                {
                    decimal hours;
                    // A missing day leaves hours at 0, so hours from several shifts add up on the
                    // same day.
                    CalendarDates.TryGetValue(date, out hours);
                    CalendarDates[date] = hours + shift.GetOverlapHours(date.AddHours(boundHour), date.AddDays(1).AddHours(boundHour));
                }
            }
        }

        /// <summary>
        /// 时间段内的工作小时
        /// </summary>
        public decimal GetWorkingHours(DateTime startTime, DateTime endTime)
        {
            // Summing is valid because the merged spans do not overlap.
            return WorkingShifts.Sum(p => p.GetOverlapHours(startTime, endTime));
        }
    }

    /// <summary>
    /// 日历时段
    /// </summary>
    public class CalendarShift
    {
        public CalendarShift(DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        /// <summary>与时间段重叠的小时数</summary>
        public decimal GetOverlapHours(DateTime startTime, DateTime endTime)
        {
            // Overlap is the later start to the earlier end, and 0 if they do not meet; e.g. 08–17
            // against 12–20 gives 5.
            var start = StartTime > startTime ? StartTime : startTime;
            var end = EndTime < endTime ? EndTime : endTime;
            return end > start ? (decimal)(end - start).TotalHours : 0;
        }
    }

    /// <summary>
    /// 作业在资源上一个计划日的负荷
    /// </summary>
    public class ResourceLoad
    {
        /// <summary>
        /// LoadHour is the hours one activity holds on the resource for one planning day.
        /// </summary>
        public ResourceLoad(ProduceActivity activity, Resource resource, DateTime loadDate, decimal loadHour)
        {
            Activity = activity;
            Resource = resource;
            LoadDate = loadDate;
            LoadHour = loadHour;
        }

        public ProduceActivity Activity { get; private set; }
        public Resource Resource { get; private set; }
        public DateTime LoadDate { get; private set; }
        public decimal LoadHour { get; private set; }
    }

    /// <summary>
    /// 作业的排程：各计划日的资源负荷
    /// </summary>
    public class ActivityPlan
    {
        public ActivityPlan(ProduceActivity activity, IList<ResourceLoad> resourceLoads)
        {
            Activity = activity;
            ResourceLoads = resourceLoads;
        }

        public ProduceActivity Activity { get; private set; }
        /// <summary>
        /// StartDate and EndDate below take the min and max LoadDate and give DateTime.MinValue for
        /// an empty list, which ScheduleForward returns when SegmentHour is zero or less.
        /// </summary>
        public IList<ResourceLoad> ResourceLoads { get; private set; }

        /// <summary>开工计划日</summary>
        public DateTime StartDate { get { return ResourceLoads.Select(p => p.LoadDate).DefaultIfEmpty().Min(); } }

        /// <summary>完工计划日</summary>
        public DateTime EndDate { get { return ResourceLoads.Select(p => p.LoadDate).DefaultIfEmpty().Max(); } }
    }
}
