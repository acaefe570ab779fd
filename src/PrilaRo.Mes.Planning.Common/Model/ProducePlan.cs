/*
 * Production planning model. A PlanningEntity carries a string attribute bag. A ProducePlan
 * expands along its ProduceRoute into one ProduceActivity per ProduceSegment, and segment
 * constraints become predecessor links between those activities. Each segment supplies the hours
 * and the equipment resource that its activity is scheduled on, and the activity keeps its
 * ActivityPlan once scheduled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaRo.Mes.Planning.Common.Model
{
    /// <summary>
    /// 带扩展属性的计划对象
    /// </summary>
    public abstract class PlanningEntity
    {
        /// <summary>
        /// Attributes returns this same dictionary, so callers may change it directly as well as
        /// through SetAttribute.
        /// </summary>
        private readonly Dictionary<string, string> m_attributes = new Dictionary<string, string>();

        /// <summary>扩展属性</summary>
        public IDictionary<string, string> Attributes { get { return m_attributes; } }

        public void SetAttribute(string name, string value)
        {
            // The indexer overwrites an existing name instead of throwing as Add would; a null
            // name throws ArgumentNullException.
            m_attributes[name] = value;
        }
    }

    /// <summary>
    /// 生产计划
    /// </summary>
    public class ProducePlan : PlanningEntity
    {
        /// <summary>
        /// PrecedingPlans and AllActivities start empty; AllActivities is filled by Expand.
        /// Priority, quantity and times are set afterwards.
        /// </summary>
        public ProducePlan(Scheduler scheduler, decimal planNo, string planId, ProduceRoute routing, bool isFixed)
        {
            Scheduler = scheduler;
            PLAN_NO = planNo;
            PLAN_ID = planId;
            Routing = routing;
            IsFixed = isFixed;
            AllActivities = new List<ProduceActivity>();
            PrecedingPlans = new List<ProducePlan>();
        }

        public Scheduler Scheduler { get; private set; }
        public decimal PLAN_NO { get; private set; }
        public string PLAN_ID { get; private set; }
        public ProduceRoute Routing { get; private set; }

        /// <summary>是否为已排定的计划（只载入其负荷，不再排程）</summary>
        public bool IsFixed { get; private set; }

        /// <summary>优先级，数值小者先排</summary>
        public short Priority { get; set; }
        /// <summary>
        /// Priority above is a short, and a lower value is scheduled first; the fields here are
        /// plain data set after construction.
        /// </summary>
        public string DefinitionId { get; set; }
        public string DefinitionName { get; set; }
        public decimal Quantity { get; set; }

        /// <summary>交期</summary>
        public DateTime LatestEndTime { get; set; }

        /// <summary>最早开工时间</summary>
        public DateTime EarliestStartTime { get; set; }

        /// <summary>须先完成的生产计划</summary>
        public List<ProducePlan> PrecedingPlans { get; private set; }

        /// <summary>计划展开的全部作业</summary>
        public List<ProduceActivity> AllActivities { get; private set; }

        /// <summary>
        /// 沿生产路线展开为作业：每个生产段一个作业，生产段约束成为作业的前置关系
        /// </summary>
        public void Expand()
        {
            // Clearing first means a repeated Expand replaces the activities instead of appending
            // duplicates.
            AllActivities.Clear();
            // Keyed by segment instance; the same segment listed twice throws ArgumentException.
            var activities = Routing.Segments.ToDictionary(s => s, s => new ProduceActivity(this, s));
            foreach (var constraint in Routing.Constraints)
                activities[constraint.SourceSegment].Predecessors.Add(activities[constraint.TargetSegment]);
            AllActivities.AddRange(activities.Values);
        }
    }

    /// <summary>
    /// 生产作业：一个生产计划在一个生产段上的作业
    /// </summary>
    public class ProduceActivity
    {
        /// <summary>
        /// Predecessors starts empty and is filled by ProducePlan.Expand.
        /// </summary>
        public ProduceActivity(ProducePlan producePlan, ProduceSegment segment)
        {
            ProducePlan = producePlan;
            Segment = segment;
            Predecessors = new List<ProduceActivity>();
        }

        public ProducePlan ProducePlan { get; private set; }
        /// <summary>
        /// The segment also supplies the resource (through ActualSegmentEquipment) and the hours
        /// that ScheduleForward places. ActivityPlan below is set by AssignSchedule and reset to
        /// null by ReleaseSchedule.
        /// </summary>
        public ProduceSegment Segment { get; private set; }

        /// <summary>同一计划内须先完成的作业</summary>
        public List<ProduceActivity> Predecessors { get; private set; }

        /// <summary>作业使用的设备资源</summary>
        public Resource ActualSegmentEquipment { get { return Segment.SegmentEquipment; } }

        /// <summary>作业的排程，未排定时为null</summary>
        public ActivityPlan ActivityPlan { get; set; }
    }

    /// <summary>
    /// 生产路线
    /// </summary>
    public class ProduceRoute
    {
        /// <summary>
        /// Segments and Constraints start empty until Initialize replaces them.
        /// </summary>
        public ProduceRoute(decimal routeNo, string routeId, string routeName)
        {
            RouteNo = routeNo;
            RouteId = routeId;
            RouteName = routeName;
            Segments = new List<ProduceSegment>();
            Constraints = new List<SegmentTemporalConstraint>();
        }

        public decimal RouteNo { get; private set; }
        public string RouteId { get; private set; }
        public string RouteName { get; private set; }
        public IList<ProduceSegment> Segments { get; private set; }
        public IList<SegmentTemporalConstraint> Constraints { get; private set; }

        public void Initialize(IList<ProduceSegment> segments, IList<SegmentTemporalConstraint> constraints)
        {
            Segments = segments;
            // Null constraints become an empty list so Expand can loop over them; segments are
            // used as given.
            Constraints = constraints ?? new List<SegmentTemporalConstraint>();
        }
    }

    /// <summary>
    /// 生产段
    /// </summary>
    public class ProduceSegment : PlanningEntity
    {
        /// <summary>
        /// SegmentHour and SegmentEquipment are set after construction, and ScheduleForward reads
        /// both.
        /// </summary>
        public ProduceSegment(ProduceRoute route, decimal segmentNo, string segmentId)
        {
            Route = route;
            SegmentNo = segmentNo;
            SegmentId = segmentId;
        }

        public ProduceRoute Route { get; private set; }
        public decimal SegmentNo { get; private set; }
        public string SegmentId { get; private set; }
        public string SegmentName { get; set; }
        public string SegmentCode { get; set; }

        /// <summary>生产工时（小时）</summary>
        public decimal SegmentHour { get; set; }

        /// <summary>生产设备资源</summary>
        public Resource SegmentEquipment { get; set; }
    }

    /// <summary>
    /// 生产段约束：源生产段依赖目标生产段，目标完成后源才能开始
    /// </summary>
    public class SegmentTemporalConstraint
    {
        public SegmentTemporalConstraint(ProduceSegment sourceSegment, ProduceSegment targetSegment)
        {
            SourceSegment = sourceSegment;
            TargetSegment = targetSegment;
        }

        /// <summary>
        /// Source is the dependent segment and target the prerequisite, matching how Expand builds
        /// Predecessors.
        /// </summary>
        public ProduceSegment SourceSegment { get; private set; }
        public ProduceSegment TargetSegment { get; private set; }
    }

    /// <summary>
    /// 生产计划约束：源计划依赖目标计划，目标计划完成后源计划才能开始
    /// </summary>
    public class ProducePlanTemporalConstraint
    {
        /// <summary>
        /// Same direction as segment constraints: SourcePlan depends on TargetPlan.
        /// </summary>
        public ProducePlanTemporalConstraint(ProducePlan sourcePlan, ProducePlan targetPlan)
        {
            SourcePlan = sourcePlan;
            TargetPlan = targetPlan;
        }

        public ProducePlan SourcePlan { get; private set; }
        public ProducePlan TargetPlan { get; private set; }
    }
}
