/*
 * Builds a production schedule from database records: it loads the equipment, their calendars, the
 * requested production plans and the dependencies between plans into a Scheduler, then runs the
 * scheduler and turns its output into data entities. ExecuteSchedule calls SchedulePlatformLoader
 * and then SchedulePlatformExecuter, and the order matters: the loader replaces m_scheduler with
 * one built from the request, and the executer works on that instance. QuerySchedule keeps the
 * current scheduler, sets its horizon, loads resources and the hours already booked, and builds
 * entities without scheduling anything. ProducePlanPool and ResourcePool read straight from
 * m_scheduler, so they always show the pools of whichever scheduler is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Activation;
using System.Data.Entity;

using PrilaRo.Mes.Planning.Common;
using PrilaRo.Mes.Planning.Common.Model;
using PrilaRo.Mes.Planning.Common.Algorithms;
using PrilaRo.Mes.Common;
using PrilaRo.Mes.Business.Service;
using PrilaRo.Mes.CustomDataModel;

namespace PrilaRo.Mes.WebServer.Services.Planning
{
    /// <summary>
    /// 计划引擎
    /// </summary>
    public class PlanningEngine
    {
        #region Private Fields

        /// <summary>
        /// One entity context, created in the constructor and used by every loader for the life of
        /// the engine.
        /// </summary>
        private CustomEntities m_dbEntities;
        /// <summary>
        /// Replaced on every SchedulePlatformLoader call. Every helper that logs or reads the
        /// horizon or pools goes through this field, so it must hold the right instance before they
        /// run.
        /// </summary>
        private Scheduler m_scheduler;

        /// <summary>
        /// Raw plan rows keyed by PLAN_ID. LoadFullProducePlan fills it at the same moment it adds
        /// the plan to ProducePlanPool.
        /// </summary>
        private Dictionary<string, SP_PRODUCE_PLAN> m_producePlanCache;
        private Dictionary<string, List<decimal>> m_resourceGroups;

        #endregion

        /// <summary>
        /// 生产订单
        /// </summary>
        public Dictionary<string, ProducePlan> ProducePlanPool { get { return m_scheduler.ProducePlanPool; } }

        /// <summary>
        /// 资源设备
        /// </summary>
        public Dictionary<decimal, Resource> ResourcePool { get { return m_scheduler.ResourcePool; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlanningEngine" /> class.
        /// </summary>
        public PlanningEngine()
        {
            // Until an ExecuteSchedule call replaces it, QuerySchedule works on this default
            // scheduler, because the query path never builds a new one.
            m_dbEntities = new CustomEntities();
            m_scheduler = new Scheduler();

            m_producePlanCache = new Dictionary<string, SP_PRODUCE_PLAN>();
            m_resourceGroups = new Dictionary<string, List<decimal>>();
        }

        /// <summary>
        /// 执行计算
        /// </summary>
        public PlanningResult ExecuteSchedule(PlanningObject planningObject)
        {
            // An invalid request is rejected before any scheduler state or database is touched.
            if (planningObject == null || !planningObject.IsValid)
                return new PlanningErrorResult("计划请求对象无效,请检查计划请求配置！");

            // A loader step that fails has already written its reason to the scheduler log through
            // AddScheduleLog.
            if (!SchedulePlatformLoader(planningObject))
                return new PlanningErrorResult(m_scheduler);

            // The executer uses the scheduler that the loader just built. It only runs when
            // loading fully succeeded.
            if (!SchedulePlatformExecuter(planningObject))
                return new PlanningErrorResult(m_scheduler);

            return new PlanningSuccessResult(m_scheduler);
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        public PlanningResult QuerySchedule(PlanningObject planningObject)
        {
            // This is the same validity check as ExecuteSchedule, with a message for a query
            // request.
            if (planningObject == null || !planningObject.IsValid)
                return new PlanningErrorResult("调度请求对象无效,请检查调度请求配置！");

            // No new Scheduler is created here, so resources and plans left over from an earlier
            // run stay in the pools.
            if (!SchedulePlatformQueryLoader(planningObject))
                return new PlanningErrorResult(m_scheduler);

            return new PlanningSuccessResult(m_scheduler);
        }

        #region Private Methods

        /// <summary>
        /// 加载排程实体
        /// </summary>
        public bool SchedulePlatformLoader(PlanningObject planningObject)
        {
            //- 加载计划实体
            m_scheduler = new Scheduler(planningObject);

            //- 初始化资源池
            if (!InitializePlatformResource(planningObject.ResourceLimits, planningObject.DateBoundHour))
                return false;

            //- 初始化待计划SchedulePlatform序列
            if (!LoadSchedulePlatformPlans(planningObject.ProducePlans))
                return false;
            
            //- 初始化SchedulePlatform之间的约束
            if (!LoadOrderTemporalConstraints())
                return false;

            //- 初始化扩展调度池
            m_scheduler.ConstructProducePlanDependencyMap();
            // This runs last, once the plans, resources and plan-to-plan constraints are all in
            // the new scheduler.
            m_scheduler.ExpandProducePlans();

            return true;
        }

        /// <summary>
        /// 加载排程查询实体
        /// </summary>
        public bool SchedulePlatformQueryLoader(PlanningObject planningObject)
        {
            // The horizon must be set before the next steps, because LoadCalendar and
            // InitializeResourceLoad read HorizonStart and HorizonEnd from the scheduler.
            m_scheduler.HorizonStart = planningObject.HorizonStart;
            m_scheduler.HorizonEnd = planningObject.HorizonEnd;

            //- 初始化资源池
            if (!InitializePlatformResource(planningObject.ResourceLimits, planningObject.DateBoundHour))
                return false;

            //- 初始化资源负荷
            if (!InitializeResourceLoad())
                return false;

            // A query only turns the loaded existing bookings into entities. Initialize and
            // ScheduleActivities are not called.
            m_scheduler.ConstructDataEntity();
            return true;
        }

        /// <summary>
        /// 执行排程
        /// </summary>
        public bool SchedulePlatformExecuter(PlanningObject planningObject)
        {
            // The method is public and can be called directly, so it checks for a missing
            // scheduler instead of failing inside the calls below.
            if (m_scheduler == null)
                return false;

            //- 初始化资源负荷
            if (!InitializeResourceLoad())
                return false;

            //- 初始化调度引擎
            m_scheduler.Initialize();

            //- 执行调度
            m_scheduler.ScheduleActivities();

            //- 构建返回给数据库计划实体
            m_scheduler.ConstructDataEntity();
            // Existing bookings are attached to activities first. Only then do Initialize and
            // ScheduleActivities run on the scheduler.
            return true;
        }

        /// <summary>
        /// 初始化已排程的资源负荷
        /// </summary>
        public bool InitializeResourceLoad()
        {
            // Any exception while loading bookings is logged as an Exception entry and turned into
            // false, which stops the run.
            try
            {
                //- 查询计划平台已经存在的排程资源信息
                var querySchedules = m_dbEntities.SP_PROD_PLAN_SCHEDULE.Where(s => s.SCHE_DATE <= m_scheduler.HorizonEnd && s.SCHE_DATE >= m_scheduler.HorizonStart);
                // Schedule rows whose SCHE_DATE lies in [HorizonStart, HorizonEnd], both ends
                // included. No rows means nothing is booked, which counts as success.
                if (querySchedules.Count() <= 0)
                    return true;

                // Each group holds every booking row of one plan number, so each plan gets a
                // single ActivityPlan built from all its rows.
                var planGroups = querySchedules.GroupBy(s => s.PLAN_NO).ToList();
                foreach (var schePlan in planGroups)
                {
                    //- 载入排程计划
                    var dbPlan = m_dbEntities.SP_PRODUCE_PLAN.FirstOrDefault(p => p.PLAN_NO == schePlan.Key);
                    // A plan already in ProducePlanPool is reused, for example one this run loaded
                    // in full. Any other plan is built as a minimal plan with one DEFAULT segment.
                    var produceOrder = LoadSimpleProducePlan(dbPlan);
                    // All loads of the plan are attached to its first activity only.
                    var produceActivity = produceOrder.AllActivities.FirstOrDefault();
                    // A plan whose first activity has no actual equipment gets no loads at all.
                    if (produceActivity.ActualSegmentEquipment == null)
                        continue;

                    var resourceLoads = new List<ResourceLoad>();
                    foreach (var sched in schePlan)
                    {
                        // Rows with a null, zero or negative WORK_HOUR add no load.
                        if (sched.WORK_HOUR == null || sched.WORK_HOUR <= 0)
                            continue;

                        // EQP_NO is looked up only in ResourcePool. Equipment that
                        // InitializePlatformResource did not load is skipped, for example one
                        // outside the resource limits or not at level "A".
                        var resource = LoadResource(sched.EQP_NO);
                        if (resource == null)
                            continue;

                        // The date is cut to midnight. A row stamped 14:00 with WORK_HOUR 6
                        // becomes a 6-hour load on that day.
                        var load = new ResourceLoad(produceActivity, resource, sched.SCHE_DATE.Date, sched.WORK_HOUR.Value);
                        resourceLoads.Add(load);
                    }

                    // If every row of the plan was filtered out, no schedule is assigned to its
                    // activity.
                    if (resourceLoads.Count <= 0)
                        continue;

                    //- 构建计划
                    var activityPlan = new ActivityPlan(produceActivity, resourceLoads);
                    // The plan's booked hours are tied to its activity through AssignSchedule.
                    SchedulingAlgorithms.AssignSchedule(produceActivity, activityPlan);
                }

                return true;
            }
            catch (Exception ex)
            {
                // The exception text goes into the scheduler log. The caller's error result is
                // then built from that scheduler.
                string expMessage = string.Format("已计划任务结果加载异常，详细信息：{0}，计划中止！", ex.Message);
                m_scheduler.AddScheduleLog(ScheduleLogType.Exception, expMessage);
                return false;
            }
        }

        /// <summary>
        /// 初始化调度资源对象
        /// </summary>
        private bool InitializePlatformResource(IList<string> resourceLimits, double dateBoundHour)
        {
            // All level "A" equipment is read once into memory. Both branches below pick from this
            // list.
            var platformEquipments = m_dbEntities.PM_EQUIPMENT.Where(p => p.EQP_LEVEL == "A").ToList();      //- 仅加载设备台数的ID
            ResourceCalendar platformCalendar = null;
            Resource platformResource = null;
            // With no resource limits in the request, every level "A" equipment becomes a
            // resource.
            if (resourceLimits == null || resourceLimits.Count <= 0)
            {
                foreach (PM_EQUIPMENT platformEQP in platformEquipments)
                {
                    // Each resource gets its own calendar over the scheduler horizon, with days
                    // cut at dateBoundHour.
                    platformCalendar = LoadCalendar(platformEQP.EQP_NO, m_scheduler.HorizonStart, m_scheduler.HorizonEnd, dateBoundHour);
                    // Each resource is created with 1 as its last constructor argument.
                    platformResource = new Resource(platformEQP.EQP_NO, platformEQP.EQP_ID, platformEQP.EQP_NAME, platformCalendar, 1);
                    // Attributes and typed fields such as MaxCapacity are set before the timeline
                    // is built.
                    LoadResourceProperties(platformResource);
                    platformResource.ContructTimeline();

                    // Assigning by index overwrites any entry with the same EQP_NO. On a reused
                    // scheduler this branch rebuilds every resource.
                    ResourcePool[platformEQP.EQP_NO] = platformResource;
                    // A resource without calendar dates is still added to the pool. Only a warning
                    // is logged.
                    if (platformCalendar == null || !(platformCalendar.CalendarDates.Count > 0))
                    {
                        string unavailableMessage = string.Format("设备资源'编码:{0};名称:{1}'上没有配置有效的工厂日历，当前资源不可用！", platformEQP.EQP_ID, platformEQP.EQP_NAME);
                        m_scheduler.AddScheduleLog(ScheduleLogType.Warning, unavailableMessage);
                    }
                }
            }
            else
            {
                // Each limit is matched against EQP_ID. An unknown id, or one with an empty
                // EQP_RTID, is skipped without a log entry.
                foreach (string resourceLimit in resourceLimits)
                {
                    var limitEquipment = m_dbEntities.PM_EQUIPMENT.Where(p => p.EQP_ID == resourceLimit).FirstOrDefault();
                    if (limitEquipment == null || string.IsNullOrEmpty(limitEquipment.EQP_RTID))
                        continue;

                    // This is a prefix match on EQP_RTID. A limit with "01.02" selects level "A"
                    // equipment with "01.02" or "01.02.05", and it selects the limit equipment
                    // itself if that is level "A".
                    var platformEqpGroup = platformEquipments.Where(p => p.EQP_RTID != null && p.EQP_RTID.StartsWith(limitEquipment.EQP_RTID)).ToList();
                    // A limit that matches no level "A" equipment adds nothing.
                    if (platformEqpGroup == null || platformEqpGroup.Count <= 0)
                        continue;

                    foreach (PM_EQUIPMENT platformEQP in platformEqpGroup)
                    {
                        // Equipment reached through several overlapping limits is built only once.
                        // Unlike the branch above, resources already in a reused pool are kept as
                        // they are.
                        if (ResourcePool.ContainsKey(platformEQP.EQP_NO))
                            continue;

                        platformCalendar = LoadCalendar(platformEQP.EQP_NO, m_scheduler.HorizonStart, m_scheduler.HorizonEnd, dateBoundHour);
                        platformResource = new Resource(platformEQP.EQP_NO, platformEQP.EQP_ID, platformEQP.EQP_NAME, platformCalendar, 1);
                        LoadResourceProperties(platformResource);
                        platformResource.ContructTimeline();

                        ResourcePool[platformEQP.EQP_NO] = platformResource;
                        if (platformCalendar == null || !(platformCalendar.CalendarDates.Count > 0))
                        {
                            string unavailableMessage = string.Format("设备资源'编码:{0};名称:{1}'上没有配置有效的工厂日历，当前资源不可用！", platformEQP.EQP_ID, platformEQP.EQP_NAME);
                            m_scheduler.AddScheduleLog(ScheduleLogType.Warning, unavailableMessage);
                        }
                    }
                }
            }

            // This method always returns true. Missing equipment only shrinks the pool or adds
            // warnings.
            return true;
        }

        /// <summary>
        /// 加载SchedulePlatform计划
        /// </summary>
        /// <param name="producePlans">计划编码列表</param>
        private bool LoadSchedulePlatformPlans(IList<string> producePlans)
        {
            // An empty or null list of plan ids fails the load with an Exception log entry.
            if (producePlans == null || producePlans.Count == 0)
            {
                m_scheduler.AddScheduleLog(ScheduleLogType.Exception, "计划平台的待计划队列为空，请检查计划请求！");
                return false;
            }

            // Each id is loaded on its own. A plan that fails is logged inside LoadFullProducePlan
            // and skipped, so one bad id does not stop the others.
            for (int i = 0; i < producePlans.Count; i++)
            {
                var produceOrder = LoadFullProducePlan(producePlans[i]);
                if (produceOrder != null)
                {
                    // A plan id that appears twice returns the same cached ProducePlan, which is
                    // then added to ProducePlans twice.
                    m_scheduler.ProducePlans.Add(produceOrder);
                }
            }

            // Loading fails only when not a single requested plan could be loaded.
            if (m_scheduler.ProducePlans.Count <= 0 || !(ProducePlanPool.Count > 0))
            {
                m_scheduler.AddScheduleLog(ScheduleLogType.Exception, "计划平台的待计划队列均无效，请检查计划请求！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 加载SchedulePlatform约束
        /// </summary>
        private bool LoadOrderTemporalConstraints()
        {
            // The list is built fresh and always assigned, so a run without dependencies ends with
            // an empty constraint list.
            var constraints = new List<ProducePlanTemporalConstraint>();

            //先找到所有存在依赖的生产计划
            if (m_scheduler.ProducePlans.Any())
            {
                // For each loaded plan, one database query finds the dependency rows whose
                // SRC_PLAN_NO is that plan's PLAN_NO.
                foreach (var prodPlan in m_scheduler.ProducePlans)
                {
                    //所有与当前生产计划有依赖关系的记录
                    var dependencys = m_dbEntities.SP_PROD_PLAN_DEPENDENCY.Where(p => p.SRC_PLAN_NO == prodPlan.PLAN_NO);
                    if (dependencys.Any())
                    {
                        foreach (var dependency in dependencys)
                        {
                            //该记录依赖的生产计划
                            var targetProdPlan = m_scheduler.ProducePlans.FirstOrDefault(depen => depen.PLAN_NO == dependency.TGT_PLAN_NO);
                            // Dependencies whose target plan is not loaded in this run are
                            // dropped. Constraints therefore only link plans that are both in
                            // ProducePlans.
                            if (targetProdPlan == null)
                                continue;

                            // Each constraint is built from the source plan first and the target
                            // plan second.
                            var constraint = new ProducePlanTemporalConstraint(prodPlan, targetProdPlan);
                            constraints.Add(constraint);
                        }
                    }
                }
            }

            // Any constraint list from before is replaced.
            m_scheduler.PlanTemporalConstraints = constraints;
            return true;
        }

        /// <summary>
        /// 加载单个SchedulePlatform实体
        /// </summary>
        private ProducePlan LoadFullProducePlan(string planId)
        {
            //- 检查已加载缓存 -----------------------------------------
            ProducePlan producePlan = null;
            // The cache key is the PLAN_ID string, shared with LoadSimpleProducePlan. A plan
            // loaded once per scheduler is returned again without a query.
            if (ProducePlanPool.TryGetValue(planId, out producePlan))
                return producePlan;

            //- 验证计划存在-------------------------------------------
            var dbProducePlan = m_dbEntities.SP_PRODUCE_PLAN.FirstOrDefault(p => p.PLAN_ID == planId);
            // A plan id with no matching row is logged and gives null. The caller skips it.
            if (dbProducePlan == null)
            {
                string notExistedMessage = string.Format("编码为'{0}'的生产计划不存在，请检查待计划任务！", planId);
                m_scheduler.AddScheduleLog(ScheduleLogType.Exception, notExistedMessage);
                return null;
            }

            //- 加载计划工艺
            var produceRoute = LoadProductionRouting(dbProducePlan.PLAN_NO);
            if (produceRoute == null)
            {
                string noRouteMessage = string.Format("编码为'{0}'的生产计划没有配置有效的生产流程，请检查待计划任务！", planId);
                m_scheduler.AddScheduleLog(ScheduleLogType.Exception, noRouteMessage);
                return null;
            }

            //- 设置生产计划基础信息
            if (string.IsNullOrEmpty(dbProducePlan.EXT_VALUE01) || !dbProducePlan.EXT_QTY04.HasValue)
            {
                // Both the equipment id (EXT_VALUE01) and the hours (EXT_QTY04) are required.
                // Because of this, the fallback of 30 hours in LoadProducePlanSegments does not
                // apply on this path.
                string noMESMessage = string.Format("编码为'{0}'的生产计划生产信息不全，缺少工时或作业区域！", planId);
                m_scheduler.AddScheduleLog(ScheduleLogType.Exception, noMESMessage);
                return null;
            }

            //- 设置生产计划
            producePlan = new ProducePlan(m_scheduler, dbProducePlan.PLAN_NO, dbProducePlan.PLAN_ID, produceRoute, false);
            // The earliest start is the later of the plan's START_TIME and HorizonStart, and
            // HorizonStart when START_TIME is null. A start two days after the horizon begins is
            // kept. A start before the horizon becomes HorizonStart.
            var startTime = dbProducePlan.START_TIME != null && dbProducePlan.START_TIME > m_scheduler.HorizonStart ? dbProducePlan.START_TIME.Value : m_scheduler.HorizonStart;

            producePlan.Priority = dbProducePlan.PRIORITY;
            // Definition id and name come from the plan's MM_DEFINITION navigation property.
            producePlan.DefinitionId = dbProducePlan.MM_DEFINITION.DEF_ID;
            producePlan.DefinitionName = dbProducePlan.MM_DEFINITION.DEF_NAME;
            producePlan.Quantity = dbProducePlan.QUANTITY;
            producePlan.LatestEndTime = dbProducePlan.DUE_DATE;
            producePlan.EarliestStartTime = startTime;

            // Plan attributes are loaded before the segments and routing are set up.
            LoadProducePlanProperties(producePlan);
            LoadProducePlanSegments(producePlan, dbProducePlan);

            //- 将已加载
            ProducePlanPool[planId] = producePlan;
            // The plan goes into both caches only after every check has passed, so a plan that
            // failed is not cached.
            m_producePlanCache[planId] = dbProducePlan;

            return producePlan;
        }

        /// <summary>
        /// 加载最精简的SchedulePlatform实体
        /// </summary>
        private ProducePlan LoadSimpleProducePlan(SP_PRODUCE_PLAN planEntity)
        {
            //- 检查已加载缓存 -----------------------------------------
            ProducePlan producePlan = null;
            // The pool is keyed by PLAN_ID. A plan already loaded in full is returned as it is,
            // without the simple setup.
            if (ProducePlanPool.TryGetValue(planEntity.PLAN_ID, out producePlan))
                return producePlan;

            //- 验证计划存在-------------------------------------------
            SP_PRODUCE_PLAN dbProducePlan = m_dbEntities.SP_PRODUCE_PLAN.FirstOrDefault(p => p.PLAN_ID == planEntity.PLAN_ID);
            // The row is read again by PLAN_ID. PLAN_NO, PLAN_ID and the route come from this row,
            // while priority, definition, quantity and due date come from planEntity.
            if (dbProducePlan == null)
            {
                string notExistedMessage = string.Format("编码为'{0}'的生产计划不存在，请检查待计划任务！", planEntity.PLAN_ID);
                m_scheduler.AddScheduleLog(ScheduleLogType.Exception, notExistedMessage);
                return null;
            }

            //- 加载计划工艺
            var produceRoute = LoadProductionRouting(dbProducePlan.PLAN_NO);
            if (produceRoute == null)
            {
                string noRouteMessage = string.Format("编码为'{0}'的生产计划没有配置有效的生产工艺，请检查待计划任务！", planEntity.PLAN_ID);
                m_scheduler.AddScheduleLog(ScheduleLogType.Exception, noRouteMessage);
                return null;
            }

            //- 设置生产计划
            producePlan = new ProducePlan(m_scheduler, dbProducePlan.PLAN_NO, dbProducePlan.PLAN_ID, produceRoute, true);
            // Unlike the full load, no EarliestStartTime is set, and the last constructor argument
            // is true.
            producePlan.Priority = planEntity.PRIORITY;
            producePlan.DefinitionId = planEntity.MM_DEFINITION.DEF_ID;
            producePlan.DefinitionName = planEntity.MM_DEFINITION.DEF_NAME;
            producePlan.Quantity = planEntity.QUANTITY;
            producePlan.LatestEndTime = planEntity.DUE_DATE;
            // The plan is added to the pool before its routing is set up.
            ProducePlanPool[planEntity.PLAN_ID] = producePlan;

            //- 加载计划主工序
            var segments = new Dictionary<decimal, ProduceSegment>();
            // The single segment uses number 1001 and code "DEFAULT", the same as in
            // LoadProducePlanSegments.
            ProduceSegment segment = new ProduceSegment(producePlan.Routing, 1001, "DEFAULT");
            segment.SegmentName = "默认生产段";
            segment.SegmentCode = "DEFAULT";
            // No validation is done here. A missing EXT_QTY04 falls back to 30 hours.
            segment.SegmentHour = planEntity.EXT_QTY04 != null ? planEntity.EXT_QTY04.Value : 30; //- 加载生产时间
            // The equipment is found by EQP_ID in ResourcePool. If it was not loaded,
            // SegmentEquipment stays null.
            segment.SegmentEquipment = LoadResource(planEntity.EXT_VALUE01);                 //- 加载设备资源
            segments.Add(segment.SegmentNo, segment);

            //- 初始化生产路径对象
            producePlan.Routing.Initialize(segments.Values.ToList(), null);
            // The routing is set up with no segment constraints. Expand runs only when the plan
            // has no activities yet.
            if (!producePlan.AllActivities.Any())
                producePlan.Expand();

            return producePlan;
        }

        /// <summary>
        /// 加载生产路线
        /// </summary>
        /// <param name="planNo">计划编号</param>
        private ProduceRoute LoadProductionRouting(decimal planNo)
        {
            //- 加载计划
            var produceRoute = new ProduceRoute(planNo, planNo.ToString(), planNo.ToString());

            // No database query is made. The route always exists, and its code and name are both
            // the plan number as text.
            return produceRoute;
        }

        #region Order's Details

        /// <summary>
        /// 加载计划生产段
        /// </summary>
        private bool LoadProducePlanSegments(ProducePlan producePlan, SP_PRODUCE_PLAN planEntity)
        {
            //- 加载计划主工序
            var segments = new Dictionary<decimal, ProduceSegment>();
            // A single default segment, number 1001, stands for the whole plan.
            ProduceSegment segment = new ProduceSegment(producePlan.Routing, 1001, "DEFAULT");
            segment.SegmentName = "默认生产段";
            segment.SegmentCode = "DEFAULT";
            // The hours come from EXT_QTY04, or 30 when it is null.
            segment.SegmentHour = planEntity.EXT_QTY04 != null ? planEntity.EXT_QTY04.Value : 30;//- 加载生产时间
            // The equipment is looked up by the EQP_ID in EXT_VALUE01. It is null when that
            // equipment is not in ResourcePool.
            segment.SegmentEquipment = LoadResource(planEntity.EXT_VALUE01);                     //- 加载设备资源
            segments.Add(segment.SegmentNo, segment);

            //- 加载计划工序之间的约束
            var segmentConstraint = LoadTemporalConstraints(producePlan.PLAN_NO, segments);

            //- 初始化生产路径对象
            producePlan.Routing.Initialize(segments.Values.ToList(), segmentConstraint);
            // This method always returns true.
            return true;
        }

        /// <summary>
        /// 加载生产工序之间的约束
        /// </summary>
        private IList<SegmentTemporalConstraint> LoadTemporalConstraints(decimal poNo, IDictionary<decimal, ProduceSegment> operations)
        {
            // An empty list is returned when the plan has no position dependencies.
            var constraints = new List<SegmentTemporalConstraint>();

            //- 查找约束
            var segmDependencys = m_dbEntities.PO_POS_DEPENDENCY
                .Where(p => p.PO_NO == poNo)
                .ToList();

            // Dependency rows are read for the given plan number.
            for (int posIndex = 0; posIndex < segmDependencys.Count; posIndex++)
            {
                //- 检查约束存在性
                PO_POS_DEPENDENCY segmDependency = segmDependencys[posIndex];
                // A row is kept only when both its source and target numbers are keys of the
                // segment map. With only segment 1001, only a 1001 to 1001 row would survive.
                if (!operations.ContainsKey(segmDependency.SRC_POS_NO) || !operations.ContainsKey(segmDependency.TGT_POS_NO))
                    continue;

                // Each constraint is built from the source segment first and the target segment
                // second.
                var constraint = new SegmentTemporalConstraint(operations[segmDependency.SRC_POS_NO], operations[segmDependency.TGT_POS_NO]);
                constraints.Add(constraint);
            }

            return constraints;
        }

        /// <summary>
        /// 加载生产段详细信息
        /// </summary>
        private bool LoadFullSegment(ProducePlan order, ProduceSegment segment)
        {
            //- 加载工艺扩展属性
            LoadSegmentProperties(segment);

            //- 加载设备资源
            segment.SegmentEquipment = LoadResource(1);

            //- 设置生产工时
            segment.SegmentHour = 50;

            // The order argument is not used. The equipment is the pool resource with EQP_NO 1, or
            // null, and the hours are fixed at 50.
            return true;
        }

        /// <summary>
        /// 加载生产段详细信息
        /// </summary>
        private bool LoadSimpleSegment(ProducePlan order, ProduceSegment segment)
        {
            //- 加载生产段扩展属性
            LoadSegmentProperties(segment);

            //- 加载设备资源
            segment.SegmentEquipment = LoadResource(1);

            //- 设置生产工时
            segment.SegmentHour = 50;

            // This does the same as LoadFullSegment: attributes, then the resource with EQP_NO 1,
            // then a fixed 50 hours.
            return true;
        }

        /// <summary>
        /// 加载资源对象
        /// </summary>
        private Resource LoadResource(decimal eqpNo)
        {
            // This is a direct key lookup by EQP_NO. It gives null when the equipment is not in
            // the pool.
            if (ResourcePool.ContainsKey(eqpNo))
                return ResourcePool[eqpNo];

            return null;
        }

        /// <summary>
        /// 加载资源对象
        /// </summary>
        private Resource LoadResource(string resourceId)
        {
            // A null or empty id matches nothing.
            if (string.IsNullOrEmpty(resourceId))
                return null;

            // An empty pool gives null without a scan.
            if (!(ResourcePool.Count > 0))
                return null;

            // This is a linear scan comparing ResourceId. The first match is returned.
            var resource = ResourcePool.Values.FirstOrDefault(p => p.ResourceId == resourceId);
            return resource;
        }

        #endregion

        #region Calendar And Shifts

        /// <summary>
        /// 加载日历
        /// </summary>
        private ResourceCalendar LoadCalendar(decimal eqpNo, DateTime startDate, DateTime endDate, double boundHour)
        {
            // Each calendar is named by the equipment number as text.
            var calendar = new ResourceCalendar(eqpNo.ToString());

            // The window runs from startDate's midnight plus boundHour to the midnight after
            // endDate plus boundHour, converted to UTC. With boundHour 8 and a horizon from the
            // 1st to the 3rd, it runs from the 1st 08:00 to the 4th 08:00, local time before
            // conversion.
            DateTime queryStart = startDate.Date.AddHours(boundHour).ToUniversalTime();
            DateTime queryEnd = endDate.Date.AddDays(1).AddHours(boundHour).ToUniversalTime();

            //- 加载班次日历
            var planningCalendar = m_dbEntities.PPA_EQP_CALENDAR.Where(p => p.EQP_NO == eqpNo && p.START_TIME < queryEnd && p.END_TIME > queryStart).ToList();
            // A calendar is included when it overlaps the window: it starts before queryEnd and
            // ends after queryStart.
            if (planningCalendar != null && planningCalendar.Count() != 0)
            {
                foreach (var eqpCalendar in planningCalendar)
                {
                    // One shift query is run per calendar, with the same overlap test.
                    var eqpShifts = m_dbEntities.PPA_SHIFT.Where(p => p.CALD_NO == eqpCalendar.CALD_NO && p.START_TIME < queryEnd && p.END_TIME > queryStart);
                    foreach (var eqpShift in eqpShifts)
                    {
                        // Shift start and end are clipped to the window. A shift from 06:00 to
                        // 14:00 with a 08:00 window start becomes 08:00 to 14:00.
                        var shiftStart = eqpShift.START_TIME > queryStart ? eqpShift.START_TIME : queryStart;
                        var shiftEnd = eqpShift.END_TIME < queryEnd ? eqpShift.END_TIME : queryEnd;
                        // Regular shifts go straight into Shifts, while change records use
                        // AddCalendarShift and AddCalendarBreak.
                        calendar.Shifts.Add(new CalendarShift(shiftStart, shiftEnd));
                    }
                }
            }

            //- 加载变更日历
            var planingCalendarChanges = m_dbEntities.PPA_EQP_CAL_CHANGE.Where(p => p.EQP_NO == eqpNo && p.START_TIME < queryEnd && p.END_TIME > queryStart);
            // Change records for this equipment that overlap the window are applied after the
            // regular shifts.
            if (planingCalendarChanges != null && planingCalendarChanges.Count() != 0)
            {
                //- 工作日
                var workingDays = planingCalendarChanges.Where(p => p.CHG_TYPE == "A").ToList();
                // Type "A" changes are added as extra working periods, clipped to the window.
                if (workingDays.Any())
                {
                    foreach (var changeDate in workingDays)
                    {
                        var workingStart = changeDate.START_TIME > queryStart ? changeDate.START_TIME : queryStart;
                        var workingEnd = changeDate.END_TIME < queryEnd ? changeDate.END_TIME : queryEnd;
                        calendar.AddCalendarShift(new CalendarShift(workingStart, workingEnd));
                    }

                }

                //- 维修假
                var changebreaks = planingCalendarChanges.Where(p => p.CHG_TYPE == "D").ToList();
                // Type "D" changes are added as breaks, clipped to the window the same way.
                if (changebreaks.Any())
                {
                    foreach (var changeDate in changebreaks)
                    {
                        var breakStart = changeDate.START_TIME > queryStart ? changeDate.START_TIME : queryStart;
                        var breakEnd = changeDate.END_TIME < queryEnd ? changeDate.END_TIME : queryEnd;
                        calendar.AddCalendarBreak(new CalendarShift(breakStart, breakEnd));
                    }
                }
            }

            // The calendar dates are built only after all shifts and breaks are in place, using
            // the same boundHour as the window.
            calendar.ConstructCalendarDates(boundHour);
            return calendar;
        }

        #endregion

        #region Properties

        /// <summary>
        /// 加载计划属性
        /// </summary>
        private void LoadProducePlanProperties(ProducePlan plan)
        {
            // Each property row's LOW_VALUE is stored under its PAR_ID. A later row with the same
            // PAR_ID overwrites an earlier one.
            var planProperties = m_dbEntities.SP_PROD_PLAN_PROPERTY.Where(p => p.PLAN_NO == plan.PLAN_NO);
            foreach (var planProp in planProperties)
            {
                plan.SetAttribute(planProp.PAR_ID, planProp.LOW_VALUE);
            }
        }

        /// <summary>
        /// 加载工序属性
        /// </summary>
        private void LoadSegmentProperties(ProduceSegment segment)
        {
            // Segment properties use STD_VALUE, not LOW_VALUE, and are found by the segment
            // number.
            var segmentProperties = m_dbEntities.PO_POS_PROPERTY.Where(p => p.POS_NO == segment.SegmentNo);
            foreach (var segProp in segmentProperties)
            {
                segment.SetAttribute(segProp.PAR_ID, segProp.STD_VALUE);
            }
        }

        /// <summary>
        /// 加载资源属性
        /// </summary>
        private void LoadResourceProperties(Resource resObject)
        {
            // Every property is stored as a generic attribute. Three known ids also set typed
            // fields.
            var resourceProperties = m_dbEntities.PM_EQP_PROPERTY.Where(p => p.EQP_NO == resObject.ResourceNo);
            foreach (var resProp in resourceProperties)
            {
                resObject.SetAttribute(resProp.PAR_ID, resProp.LOW_VALUE);
                // The id is matched without regard to case. Any other id stays only as an
                // attribute.
                switch (resProp.PAR_ID.ToUpperInvariant())
                {
                    case "APS_EQP_MAX_CAPACITY":
                        resObject.MaxCapacity = (decimal)MESDataUtils.Cast(resProp.LOW_VALUE, MESDataType.Float);
                        break;
                    case "APS_EQP_PRIORITY":
                        resObject.Priority = (short)MESDataUtils.Cast(resProp.LOW_VALUE, MESDataType.Short);
                        break;
                    case "APS_EQP_COLOR":
                        resObject.DisplayColor = resProp.LOW_VALUE;
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #endregion
    }
}
