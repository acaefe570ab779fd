/*
 * Exchanges production data with an external data platform. The Get* methods share one pattern:
 * check a CommonRequest time window, convert it to UTC, load rows from CustomEntities whose time
 * column falls in the half-open range [start, end), skip rows missing required related records,
 * and flatten the rest into string-valued transfer objects with local-time stamps.
 * ReportDeleteNotifyDataPlatform posts deleted report numbers as JSON and records each attempt
 * through AddInterfaceLog. PostInspectOrderFiles zips inspection attachments into an outbound
 * folder and posts each package. Every method that touches the database opens and disposes its own
 * context, so no database state is shared between calls.
 */
using PrilaRo.Mes.CustomDataModel;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Configuration;
using System.Web.Hosting;

namespace PrilaRo.Mes.WebServer.Services.DataPlatform
{
    public static class DataPlatformUtils
    {
        /// <summary>
        /// The logger is named after this class, so its entries can be filtered apart from other
        /// services.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Bracketed prefix put at the start of each log line this class writes about the data
        /// platform, so those lines can be grepped as one trace.
        /// </summary>
        private static readonly string s_traceDataPlatform = "数据中台接口";

        #region 数据中台接口对象类

        /// <summary>
        /// 系统集成接口方向
        /// </summary>
        public class InterfaceDirection
        {
            /// <summary>
            /// Direction codes stored in the DIRECTION column of the integration log; every call in
            /// this class passes Send.
            /// </summary>
            public const string Send = "S";
            public const string Receive = "R";
        }

        /// <summary>
        /// 系统集成接口状态
        /// </summary>
        public class InterfaceMessageStatus
        {
            /// <summary>
            /// Status codes stored in the STATUS column of the integration log; this class writes
            /// Finish after a post returns and Error when one throws.
            /// </summary>
            public const string New = "N";
            public const string Cancel = "O";
            public const string Error = "E";
            public const string Finish = "F";
        }

        /// <summary>
        /// 系统集成接口消息类型
        /// </summary>
        public class InterfaceMessageType
        {
            /// <summary>
            /// Business type codes for the BIZ_TYPE column of the integration log; of these, this
            /// class itself logs only ReportDelete.
            /// </summary>
            public const string ProducePlan = "PLAN";           //生产计划单
            public const string ProductionOrder = "PO";         //工单数据
            public const string MaterialStructure = "STRU";     //物料结构
            public const string SegmentResult = "SR";           //工序作业实绩
            public const string ProductionReport = "PR";        //生产汇报实绩
            public const string ReportDelete = "PRDEL";         //生产汇报实绩删除
            public const string InspectOrder = "INSP";          //检验单管理
        }

        #endregion

        #region 私有变量定义

        /// <summary>
        /// In a .NET custom format the "/" is replaced by the current culture's date separator, so
        /// the exact text depends on the server culture.
        /// </summary>
        private const string DATE_STRTING_FORMAT = "yyyy/MM/dd";
        
        private const string TIME_STRTING_FORMAT = "yyyy/MM/dd HH:mm:ss";

        /// <summary>
        /// The Get* methods compare TotalDays with "&gt;", so a window of exactly 100 days passes
        /// and one of 100 days and one second is rejected.
        /// </summary>
        private const int MAX_QUERY_DAYS = 100;

        /// <summary>
        /// Written into SYS_ID of every integration log row. Because it is a public static field
        /// and not a constant, other code can change it at run time.
        /// </summary>
        public static string SYS_ID_DATA_PLATFORM = "INDATAX";

        /// <summary>
        /// Function identifiers passed to the posting helper to pick the target endpoint; the
        /// report-delete one is used by ReportDeleteNotifyDataPlatform.
        /// </summary>
        public static string TIBCO_FUNC_ID_ERP_PLAN = "PostPlan";
        public static string TIBCO_FUNC_ID_PR_DELETE = "ReportDelete";
        #endregion

        #region 系统集成接口相关业务方法
        /// <summary>
        /// 读取物料结构数据
        /// </summary>
        /// <param name="request">请求信息</param>
        /// <returns>物料结构列表</returns>
        public static List<MaterialStructure> GetMaterialStructures(CommonRequest request)
        {
            // Rejects a null request, an unset (MinValue) start or end, and a start that is not
            // strictly before the end; an equal start and end count as invalid. The same check is
            // repeated in each Get* method.
            if (request == null || request.START_TIME <= DateTime.MinValue || request.END_TIME <= DateTime.MinValue || request.START_TIME >= request.END_TIME)
                throw new Exception("无效的数据查询请求，查询时间范围无效！");
            // Example: a start at 08:00 and an end 100.5 days later gives TotalDays 100.5, which
            // is above 100, so the request throws before any query runs.
            if ((request.END_TIME - request.START_TIME).TotalDays > MAX_QUERY_DAYS)
                throw new Exception(string.Format("无效的数据查询请求，查询时间范围不能超过{0}天！", MAX_QUERY_DAYS));

            List<MaterialStructure> items = new List<MaterialStructure>();
            using (CustomEntities customEntities = new CustomEntities())
            {
                // Stored times are in UTC, as the ToLocalTime calls on output show, so the window
                // is converted first. ToUniversalTime treats a DateTime of Unspecified kind as
                // local time.
                DateTime startTime = request.START_TIME.ToUniversalTime();
                DateTime endTime = request.END_TIME.ToUniversalTime();

                // Eager-loads the lot with its definition and production order, plus MM_LOT1,
                // whose LOT_ID becomes PARENT_ID. The range is half-open, so a row stamped exactly
                // at endTime belongs to the next window.
                List<MM_LOT_STRUCTURE_ELEMENT> lotStructureElements = customEntities.MM_LOT_STRUCTURE_ELEMENT
                    .Include("MM_LOT.MM_DEFINITION")
                    .Include("MM_LOT.PO_PRODUCTION_ORDER")
                    .Include("MM_LOT1")
                    .Where(p => p.STRE_TIME >= startTime && p.STRE_TIME < endTime)
                    .ToList();

                foreach (MM_LOT_STRUCTURE_ELEMENT lotStructureElement in lotStructureElements)
                {
                    // Rows with a missing related record are left out of the result without an
                    // error, so the output can hold fewer items than rows in the window.
                    if (lotStructureElement.MM_LOT == null || lotStructureElement.MM_LOT.PO_PRODUCTION_ORDER == null 
                        || lotStructureElement.MM_LOT.MM_DEFINITION == null || lotStructureElement.MM_LOT1 == null)
                        continue;

                    // A null PRED_QTY is sent as "0". STRE_TIME.Value cannot throw here, because
                    // the SQL range filter already drops rows whose STRE_TIME is null.
                    MaterialStructure item = new MaterialStructure()
                    {
                        LOT_ID = lotStructureElement.MM_LOT.LOT_ID,
                        LOT_NAME = lotStructureElement.MM_LOT.LOT_NAME,
                        DEF_ID = lotStructureElement.MM_LOT.MM_DEFINITION.DEF_ID,
                        DEF_NAME = lotStructureElement.MM_LOT.MM_DEFINITION.DEF_NAME,
                        TASK_ID = lotStructureElement.MM_LOT.PO_PRODUCTION_ORDER.EXT_VALUE02,
                        BATCH_ID = lotStructureElement.MM_LOT.PO_PRODUCTION_ORDER.EXT_VALUE03,
                        PROD_CODE = lotStructureElement.MM_LOT.MM_DEFINITION.EXT_VALUE01,
                        PDW_ID = lotStructureElement.MM_LOT.MM_DEFINITION.PDW_ID,
                        QUANTITY = (lotStructureElement.PRED_QTY ?? 0M).ToString(),
                        UOM_ID = lotStructureElement.MM_LOT.UOM_ID,
                        PARENT_ID = lotStructureElement.MM_LOT1.LOT_ID,
                        ASS_TIME = lotStructureElement.STRE_TIME.Value.ToLocalTime().ToString(TIME_STRTING_FORMAT)
                    };

                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// 读取工单数据
        /// </summary>
        /// <param name="request">请求信息</param>
        /// <returns>工单列表</returns>
        public static List<ProductionOrder> GetProductionOrders(CommonRequest request)
        {
            if (request == null || request.START_TIME <= DateTime.MinValue || request.END_TIME <= DateTime.MinValue || request.START_TIME >= request.END_TIME)
                throw new Exception("无效的数据查询请求，查询时间范围无效！");
            if ((request.END_TIME - request.START_TIME).TotalDays > MAX_QUERY_DAYS)
                throw new Exception(string.Format("无效的数据查询请求，查询时间范围不能超过{0}天！", MAX_QUERY_DAYS));

            List<ProductionOrder> productionOrders = new List<ProductionOrder>();
            using (CustomEntities customEntities = new CustomEntities())
            {
                DateTime startTime = request.START_TIME.ToUniversalTime();
                DateTime endTime = request.END_TIME.ToUniversalTime();

                // Cancelled orders (STATUS "O") are left out. The window applies to the order's
                // START_TIME, not to its due date.
                List<PO_PRODUCTION_ORDER> orders = customEntities.PO_PRODUCTION_ORDER
                    .Include("MM_DEFINITION")
                    .Include("PDM_PRODUCTION_ROUTE")
                    .Where(p => p.START_TIME >= startTime && p.START_TIME < endTime && p.STATUS != "O")
                    .ToList();

                foreach (PO_PRODUCTION_ORDER order in orders)
                {
                    // Each order costs two more queries, one for segments and one for lots by
                    // PO_NO. For 50 orders that is 1 + 2 × 50 = 101 round trips inside one
                    // context.
                    List<PO_SEGMENT> segments =  customEntities.PO_SEGMENT
                        .Where(p => p.PO_NO == order.PO_NO)
                        .ToList();

                    List<MM_LOT> lots = customEntities.MM_LOT
                        .Where(p => p.PO_NO == order.PO_NO)
                        .ToList();

                    // DUE_DATE is converted to local time and formatted as a date only, so the
                    // time of day is dropped.
                    ProductionOrder item = new ProductionOrder()
                    {
                        PO_ID = order.PO_ID,
                        TASK_ID = order.EXT_VALUE02,
                        DEF_ID = order.MM_DEFINITION.DEF_ID,
                        DEF_NAME = order.MM_DEFINITION.DEF_NAME,
                        PDW_ID = order.MM_DEFINITION.PDW_ID,
                        PROD_CODE = order.MM_DEFINITION.EXT_VALUE01,
                        BATCH_ID = order.EXT_VALUE03,
                        QUANTITY = order.QUANTITY.ToString(),
                        UOM_ID = order.UOM_ID,
                        PPR_ID = order.PDM_PRODUCTION_ROUTE.PPR_ID,
                        PPR_NAME = order.PDM_PRODUCTION_ROUTE.PPR_NAME,
                        PPR_VERSION = order.PDM_PRODUCTION_ROUTE.VERSION,
                        DUE_DATE = order.DUE_DATE.ToLocalTime().ToString(DATE_STRTING_FORMAT),
                        REMARK = order.REMARK
                    };

                    foreach (PO_SEGMENT segment in segments)
                    {
                        // A null STD_HOUR becomes an empty string here, while null quantities
                        // elsewhere become "0".
                        ProductionSegment ps = new ProductionSegment()
                        {
                            POS_ID = segment.POS_ID,
                            POS_NAME = segment.POS_NAME,
                            PS_CODE = segment.PS_CODE,
                            WORK_CENTER = segment.WORK_CENTER,
                            WORK_HOUR = segment.STD_HOUR.HasValue ? segment.STD_HOUR.Value.ToString() : string.Empty,
                            REMARK = segment.REMARK
                        };

                        item.ProductionSegments.Add(ps);
                    }

                    foreach (MM_LOT lot in lots)
                    {
                        // BATCH_ID comes from the parent order's EXT_VALUE03 through item, not
                        // from the lot, so every lot of one order carries the same batch.
                        MaterialLot ml = new MaterialLot()
                        {
                            LOT_ID = lot.LOT_ID,
                            LOT_NAME = lot.LOT_NAME,
                            BATCH_ID = item.BATCH_ID,
                            QUANTITY = lot.QUANTITY.ToString(),
                            UOM_ID = lot.UOM_ID,
                            REMARK = lot.REMARK
                        };

                        item.MaterialLots.Add(ml);
                    }

                    productionOrders.Add(item);
                }
            }

            return productionOrders;
        }

        /// <summary>
        /// 读取汇报数据
        /// </summary>
        /// <param name="request">请求信息</param>
        /// <returns>汇报记录列表</returns>
        public static List<ProductionReport> GetProductionReports(CommonRequest request)
        {
            if (request == null || request.START_TIME <= DateTime.MinValue || request.END_TIME <= DateTime.MinValue || request.START_TIME >= request.END_TIME)
                throw new Exception("无效的数据查询请求，查询时间范围无效！");
            if ((request.END_TIME - request.START_TIME).TotalDays > MAX_QUERY_DAYS)
                throw new Exception(string.Format("无效的数据查询请求，查询时间范围不能超过{0}天！", MAX_QUERY_DAYS));

            List<ProductionReport> items = new List<ProductionReport>();
            using (CustomEntities customEntities = new CustomEntities())
            {
                DateTime startTime = request.START_TIME.ToUniversalTime();
                DateTime endTime = request.END_TIME.ToUniversalTime();

                // The window applies to PRE_TIME, while the output time field is PRA_TIME, so a
                // report is selected by one timestamp and shown with another.
                List<PP_PRODUCTION_REPORT> productionReports = customEntities.PP_PRODUCTION_REPORT
                    .Include("MM_DEFINITION")
                    .Include("MM_LOT")
                    .Include("PO_PRODUCTION_ORDER")
                    .Include("PO_SEGMENT")
                    .Include("PM_EQUIPMENT")
                    .Where(p => p.PRE_TIME >= startTime && p.PRE_TIME < endTime)
                    .ToList();

                foreach (PP_PRODUCTION_REPORT productionReport in productionReports)
                {
                    if (productionReport.MM_LOT == null || productionReport.PO_PRODUCTION_ORDER == null 
                        || productionReport.MM_DEFINITION == null || productionReport.PO_SEGMENT == null)
                        continue;

                    // QUANTITY is the lot's quantity, not the reported quantity; the reported
                    // amounts are in PRD_QTY, QLY_QTY, REWORK_QTY and SCRAP_QTY, each "0" when
                    // null. WORK_HOUR comes from STF_ACT_HOUR.
                    ProductionReport item = new ProductionReport()
                    {
                        PR_NO = productionReport.PR_NO.ToString(),
                        LOT_ID = productionReport.MM_LOT.LOT_ID,
                        LOT_NAME = productionReport.MM_LOT.LOT_NAME,
                        DEF_ID = productionReport.MM_DEFINITION.DEF_ID,
                        DEF_NAME = productionReport.MM_DEFINITION.DEF_NAME,
                        TASK_ID = productionReport.PO_PRODUCTION_ORDER.EXT_VALUE02,
                        BATCH_ID = productionReport.PO_PRODUCTION_ORDER.EXT_VALUE03,
                        PROD_CODE = productionReport.MM_DEFINITION.EXT_VALUE01,
                        PDW_ID = productionReport.MM_DEFINITION.PDW_ID,
                        QUANTITY = productionReport.MM_LOT.QUANTITY.ToString(),
                        UOM_ID = productionReport.MM_LOT.UOM_ID,
                        PO_ID = productionReport.PO_PRODUCTION_ORDER.PO_ID,
                        POS_ID = productionReport.PO_SEGMENT.POS_ID,
                        POS_NAME = productionReport.PO_SEGMENT.POS_NAME,
                        PS_CODE = productionReport.PO_SEGMENT.PS_CODE,
                        PRA_TIME = productionReport.PRA_TIME.ToLocalTime().ToString(TIME_STRTING_FORMAT),
                        PRD_QTY = (productionReport.PRD_QTY ?? 0M).ToString(),
                        QLY_QTY = (productionReport.QLY_QTY ?? 0M).ToString(),
                        REWORK_QTY = (productionReport.REWORK_QTY ?? 0M).ToString(),
                        SCRAP_QTY = (productionReport.SCRAP_QTY ?? 0M).ToString(),
                        WORK_HOUR = (productionReport.STF_ACT_HOUR ?? 0M).ToString(),
                        PR_USER = productionReport.PR_USER,
                        REMARK = productionReport.REMARK
                    };

                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// 读取检验单数据
        /// </summary>
        /// <param name="request">请求信息</param>
        /// <returns>检验单列表</returns>
        public static List<InspectOrder> GetInspectOrders(CommonRequest request)
        {
            if (request == null || request.START_TIME <= DateTime.MinValue || request.END_TIME <= DateTime.MinValue || request.START_TIME >= request.END_TIME)
                throw new Exception("无效的数据查询请求，查询时间范围无效！");
            if ((request.END_TIME - request.START_TIME).TotalDays > MAX_QUERY_DAYS)
                throw new Exception(string.Format("无效的数据查询请求，查询时间范围不能超过{0}天！", MAX_QUERY_DAYS));

            List<InspectOrder> items = new List<InspectOrder>();
            using (CustomEntities customEntities = new CustomEntities())
            {
                DateTime startTime = request.START_TIME.ToUniversalTime();
                DateTime endTime = request.END_TIME.ToUniversalTime();

                // Inspection orders are chosen by START_TIME in the half-open UTC window. Rows
                // with a null START_TIME fail the SQL comparison, which makes the later
                // START_TIME.Value safe.
                List<QC_INSP_ORDER> inspOrders = customEntities.QC_INSP_ORDER
                    .Include("MM_DEFINITION")
                    .Include("MM_LOT")
                    .Include("PO_PRODUCTION_ORDER")
                    .Include("PO_SEGMENT")
                    .Where(p => p.START_TIME >= startTime && p.START_TIME < endTime)
                    .ToList();

                foreach (QC_INSP_ORDER inspOrder in inspOrders)
                {
                    if (inspOrder.MM_LOT == null || inspOrder.PO_PRODUCTION_ORDER == null
                         || inspOrder.MM_DEFINITION == null || inspOrder.PO_SEGMENT == null)
                        continue;

                    // A null INSP_QTY is sent as "1", unlike the "0" default of the other
                    // mappings. For an unfinished order, END_TIME falls back to START_TIME, so
                    // start and end are equal.
                    InspectOrder item = new InspectOrder()
                    {
                        INSP_ORDER_ID = inspOrder.INSP_ORDER_ID,
                        LOT_ID = inspOrder.MM_LOT.LOT_ID,
                        LOT_NAME = inspOrder.MM_LOT.LOT_NAME,
                        DEF_ID = inspOrder.MM_DEFINITION.DEF_ID,
                        DEF_NAME = inspOrder.MM_DEFINITION.DEF_NAME,
                        TASK_ID = inspOrder.PO_PRODUCTION_ORDER.EXT_VALUE02,
                        BATCH_ID = inspOrder.PO_PRODUCTION_ORDER.EXT_VALUE03,
                        PROD_CODE = inspOrder.MM_DEFINITION.EXT_VALUE01,
                        PDW_ID = inspOrder.MM_DEFINITION.PDW_ID,
                        QUANTITY = (inspOrder.INSP_QTY ?? 1).ToString(),
                        UOM_ID = inspOrder.MM_LOT.UOM_ID,
                        PO_ID = inspOrder.MM_LOT.PO_PRODUCTION_ORDER.PO_ID,
                        POS_ID = inspOrder.PO_SEGMENT.POS_ID,
                        POS_NAME = inspOrder.PO_SEGMENT.POS_NAME,
                        PS_CODE = inspOrder.PO_SEGMENT.PS_CODE,
                        START_TIME = inspOrder.START_TIME.Value.ToLocalTime().ToString(TIME_STRTING_FORMAT),
                        END_TIME = (inspOrder.FINISH_TIME ?? inspOrder.START_TIME.Value).ToLocalTime().ToString(TIME_STRTING_FORMAT),
                        RESULT = inspOrder.RESULT,
                        INSP_USER = inspOrder.INSP_USER,
                        REMARK = inspOrder.REMARK
                    };

                    // The item is added before its properties are filled. That works because the
                    // list holds a reference, and the loop below changes the same object.
                    items.Add(item);

                    // Runs one query per inspection order. It joins property, test result and
                    // sample on the internal INSP_ORDER_NO, while the exported key is
                    // INSP_ORDER_ID.
                    List<MM_SMP_TR_PROPERTY> trProperties = customEntities.MM_SMP_TR_PROPERTY
                        .Include("MM_SMP_TST_RESULT.MM_SAMPLE")
                        .Where(p => p.MM_SMP_TST_RESULT.MM_SAMPLE.INSP_ORDER_NO == inspOrder.INSP_ORDER_NO)
                        .ToList();

                    foreach (MM_SMP_TR_PROPERTY trProperty in trProperties)
                    {
                        // PAR_NO is filled from PRP_NO, DEMAND from EXT_VALUE04, and ACTUAL_VALUE
                        // from the recorded REC_VALUE.
                        InspectProperty ip = new InspectProperty()
                        {
                            PAR_NO = trProperty.PRP_NO.ToString(),
                            TEST_ID = trProperty.MM_SMP_TST_RESULT.TEST_ID,
                            TEST_NAME = trProperty.MM_SMP_TST_RESULT.TEST_NAME,
                            PAR_ID = trProperty.PAR_ID,
                            PAR_NAME = trProperty.PAR_NAME,
                            INSP_METHOD = trProperty.INSP_METHOD,
                            INSP_REQUEST = trProperty.INSP_REQUEST,
                            DEMAND = trProperty.EXT_VALUE04,
                            HIGH_VALUE = trProperty.HIGH_VALUE,
                            LOW_VALUE = trProperty.LOW_VALUE,
                            STD_VALUE = trProperty.STD_VALUE,
                            ACTUAL_VALUE = trProperty.REC_VALUE,
                            REMARK = trProperty.REMARK
                        };

                        item.InspectProperties.Add(ip);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// 汇报数据删除后通知数据平台
        /// </summary>
        public static void ReportDeleteNotifyDataPlatform(string reportNumbers)
        {
            // Everything runs inside one try, so the caller never sees an exception; a failure
            // shows up only in the file log and as an Error row.
            try
            {
                // A null or empty string means there is nothing to notify, so no log row is
                // written.
                if (string.IsNullOrEmpty(reportNumbers)) return;
                // Entries are not trimmed and empty entries are kept: "12, 15" yields "12" and "
                // 15", and "12,,15" yields an empty PR_NO in the middle.
                string[] prIds = reportNumbers.Split(',');
                if (prIds.Count() <= 0) return;

                // Each number becomes its own object, so "12,15" serializes to a JSON array of two
                // objects with PR_NO "12" and "15".
                List<ProductionReportDelete> requests = prIds.Select(p => new ProductionReportDelete() { PR_NO = p }).ToList();
                string request = JsonConvert.SerializeObject(requests);
                log.Info(string.Format("[{0}]调用方法：{1}，请求参数：{2}", 
                    s_traceDataPlatform, "ReportDeleteNotifyDataPlatform", request));
                string response = TibcoUtils.TibcoPostDataPlatform(TIBCO_FUNC_ID_PR_DELETE, request, string.Empty);
                // Logged as Finish as soon as the post returns. The response text is stored, but
                // its content is not inspected.
                AddInterfaceLog(InterfaceMessageType.ReportDelete, InterfaceDirection.Send, InterfaceMessageStatus.Finish, request, response, string.Empty);
                log.Info(string.Format("[{0}]调用方法：{1}，响应结果：{2}",
                    s_traceDataPlatform, "ReportDeleteNotifyDataPlatform", response));
            }
            catch (Exception ex)
            {
                // The file log gets the full exception text with its stack trace, while the
                // interface log row gets only the message.
                string logMsg = string.Format("[{0}]发生异常，异常内容：{1}……", s_traceDataPlatform, ex.ToString());
                string interfaceErrMsg = string.Format("[{0}]发生异常，异常内容：{1}……", s_traceDataPlatform, ex.Message);            
                log.Error(logMsg);
                // Stores the original comma-separated input, not the JSON, because the failure may
                // have happened before or during serialization.
                AddInterfaceLog(InterfaceMessageType.ReportDelete, InterfaceDirection.Send, InterfaceMessageStatus.Error, reportNumbers, string.Empty, interfaceErrMsg);
            }
        }
        #endregion

        #region 检验单附件相关

        /// <summary>
        /// For each order, collects attachments that exist on disk and copies them into a staging
        /// folder named after INSP_ORDER_ID. It then zips that folder into
        /// &lt;INSP_ORDER_ID&gt;.zip in the outbound folder and posts the package by name.
        /// </summary>
        public static void PostInspectOrderFiles(List<InspectOrder> inspectOrders)
        {
            //没有检验单数据，不需要处理
            if (inspectOrders == null || inspectOrders.Count <= 0) return;

            // Both folders are resolved once per call and created if absent, so the paths stay
            // valid for the whole loop.
            string tibcoFileFolder = GetTibcoFileFolder();
            string mesWebRootFolder = GetMesWebRootFolder();

            using (CustomEntities customEntities = new CustomEntities())
            {
                foreach (InspectOrder inspectOrder in inspectOrders)
                {
                    // An existing <INSP_ORDER_ID>.zip marks the order as done, so each order is
                    // packaged at most once; to send it again, the zip has to be deleted.
                    string zipPackageName = string.Format("{0}.zip", inspectOrder.INSP_ORDER_ID);
                    string zipPackagePath = Path.Combine(tibcoFileFolder, zipPackageName);

                    //如果文件已经存在，表示已经做成过，不需要再打包生成
                    if (File.Exists(zipPackagePath)) continue;

                    // Attachments are matched through the related order's INSP_ORDER_ID, the same
                    // key the input objects carry.
                    List<QC_INSP_ORDER_FILE> inspOrderFiles = customEntities.QC_INSP_ORDER_FILE
                        .Where(p => p.QC_INSP_ORDER.INSP_ORDER_ID == inspectOrder.INSP_ORDER_ID)
                        .ToList();

                    //没有附件，不需要打包
                    if (inspOrderFiles == null || inspOrderFiles.Count <= 0) continue;

                    List<string> files = new List<string>();
                    foreach (QC_INSP_ORDER_FILE inspOrderFile in inspOrderFiles)
                    {
                        // PATH is taken relative to the QC_INSP_ORDER_FILE subfolder. If PATH is
                        // absolute, Path.Combine returns PATH itself and ignores the root.
                        string file = Path.Combine(mesWebRootFolder, "QC_INSP_ORDER_FILE", inspOrderFile.PATH);
                        // Attachments whose files are missing are skipped; if none remain, the
                        // order gets no package and will be checked again on the next call.
                        if (!File.Exists(file)) continue;
                        files.Add(file);
                    }

                    //没有可打包的附件，不需要打包
                    if (files.Count <= 0) continue;

                    //拷贝文件至附件发送目录
                    string zipout = Path.Combine(tibcoFileFolder, inspectOrder.INSP_ORDER_ID);
                    // Staging folder under the outbound folder. It is reused on later runs and not
                    // emptied, so files left from earlier copies stay in it.
                    if (!Directory.Exists(zipout)) Directory.CreateDirectory(zipout);
                    foreach (string file in files)
                    {
                        // Files are flattened to their names, so two attachments with the same
                        // name in different subfolders collapse into one, and the later copy wins
                        // because of the overwrite flag.
                        string targetFile = Path.Combine(zipout, Path.GetFileName(file));
                        File.Copy(file, targetFile, true);
                    }

                    // The done check above relies on this call producing the file named by
                    // zipPackageName in tibcoFileFolder.
                    ZipHelper.ZipDirectory(zipout, tibcoFileFolder, inspectOrder.INSP_ORDER_ID, false, "ZIP_PASSWORD_PLACEHOLDER");
                    
                    //向Tibco发送压缩包
                    TibcoUtils.TibcoPostDataPlatformFile(zipPackageName, string.Empty, string.Empty, string.Empty);
                }
            }
        }

        /// <summary>
        /// The outbound folder is a fixed absolute path, created on first use; it is the same
        /// folder the posting helper is given package names for.
        /// </summary>
        private static string GetTibcoFileFolder()
        {
            string tibcoFileFolder = "D:\\MESProject\\INTF_DPM\\InspectTibco";
            if (!Directory.Exists(tibcoFileFolder)) Directory.CreateDirectory(tibcoFileFolder);
            return tibcoFileFolder;
        }

        private static string GetMesWebRootFolder()
        {
            // The configured root can be absolute or app-relative ("~/..."). An empty setting
            // falls back to ~/Desktop/Files. It is resolved from the application's physical path, as
            // this also runs in a background task, where no request is there to map a path.
            string webRootFolder = WebConfigurationManager.AppSettings["DataServiceStreamRootFolder"];
            if (string.IsNullOrEmpty(webRootFolder))
            {
                webRootFolder = Path.Combine(HostingEnvironment.ApplicationPhysicalPath, "Desktop/Files");
            }
            else if (webRootFolder.StartsWith("~/"))
            {
                // Only a "~/" prefix is treated as app-relative: "~/Files/Up" becomes the
                // application path plus "Files/Up". Any other relative value is resolved against
                // the process working directory.
                webRootFolder = Path.Combine(HostingEnvironment.ApplicationPhysicalPath, webRootFolder.Substring(2));
            }

            // Creating the root lets the attachment lookups run even on a fresh install; with an
            // empty root, every attachment is simply skipped as missing.
            if (!Directory.Exists(webRootFolder))
            {
                Directory.CreateDirectory(webRootFolder);
            }

            return webRootFolder;
        }
        #endregion

        #region 生产实绩查询相关

        /// <summary>
        /// 读取生产实绩数据
        /// </summary>
        /// <param name="request">请求信息</param>
        /// <returns>生产实绩列表</returns>
        public static List<SegmentResult> GetSegmentResults(CommonRequest request)
        {
            if (request == null || request.START_TIME <= DateTime.MinValue || request.END_TIME <= DateTime.MinValue || request.START_TIME >= request.END_TIME)
                throw new Exception("无效的数据查询请求，查询时间范围无效！");
            if ((request.END_TIME - request.START_TIME).TotalDays > MAX_QUERY_DAYS)
                throw new Exception(string.Format("无效的数据查询请求，查询时间范围不能超过{0}天！", MAX_QUERY_DAYS));

            List<SegmentResult> items = new List<SegmentResult>();
            using (CustomEntities customEntities = new CustomEntities())
            {
                // The whole parameter table is loaded once and searched in memory, so each
                // property needs no extra query for its name.
                List<MD_PARAMETER> parameters = customEntities.MD_PARAMETER.ToList();

                DateTime startTime = request.START_TIME.ToUniversalTime();
                DateTime endTime = request.END_TIME.ToUniversalTime();

                // Segment results are chosen by ACT_START in the half-open UTC window. This also
                // makes ACT_START.Value safe in the mapping below.
                List<PP_SEGMENT_RESULT> segmentResults = customEntities.PP_SEGMENT_RESULT
                    .Include("MM_LOT.MM_DEFINITION")
                    .Include("MM_LOT.PO_PRODUCTION_ORDER")
                    .Include("PO_SEGMENT")
                    .Include("PM_EQUIPMENT")
                    .Where(p => p.ACT_START >= startTime && p.ACT_START < endTime)
                    .ToList();

                foreach (PP_SEGMENT_RESULT srResult in segmentResults)
                {
                    if (srResult.MM_LOT == null || srResult.MM_LOT.PO_PRODUCTION_ORDER == null
                        || srResult.MM_LOT.MM_DEFINITION == null || srResult.PO_SEGMENT == null)
                        continue;

                    SegmentResult item = new SegmentResult()
                    {
                        LOT_ID = srResult.MM_LOT.LOT_ID,
                        LOT_NAME = srResult.MM_LOT.LOT_NAME,
                        DEF_ID = srResult.MM_LOT.MM_DEFINITION.DEF_ID,
                        DEF_NAME = srResult.MM_LOT.MM_DEFINITION.DEF_NAME,
                        TASK_ID = srResult.MM_LOT.PO_PRODUCTION_ORDER.EXT_VALUE02,
                        BATCH_ID = srResult.MM_LOT.PO_PRODUCTION_ORDER.EXT_VALUE03,
                        PROD_CODE = srResult.MM_LOT.MM_DEFINITION.EXT_VALUE01,
                        PDW_ID = srResult.MM_LOT.MM_DEFINITION.PDW_ID,
                        QUANTITY = srResult.MM_LOT.QUANTITY.ToString(),
                        UOM_ID = srResult.MM_LOT.UOM_ID,
                        PO_ID = srResult.MM_LOT.PO_PRODUCTION_ORDER.PO_ID,
                        POS_ID = srResult.PO_SEGMENT.POS_ID,
                        POS_NAME = srResult.PO_SEGMENT.POS_NAME,
                        PS_CODE = srResult.PO_SEGMENT.PS_CODE,
                        START_TIME = srResult.ACT_START.Value.ToLocalTime().ToString(TIME_STRTING_FORMAT),
                        END_TIME = (srResult.ACT_END ?? srResult.ACT_START.Value).ToLocalTime().ToString(TIME_STRTING_FORMAT),
                        OP_USER = srResult.USER_ID,
                        REMARK = srResult.REMARK
                    };

                    // Equipment is optional: unlike the lot, order, definition and segment, its
                    // absence does not skip the row, and EQP_ID and EQP_NAME keep their defaults.
                    if (srResult.PM_EQUIPMENT != null) 
                    {
                        item.EQP_ID = srResult.PM_EQUIPMENT.EQP_ID;
                        item.EQP_NAME = srResult.PM_EQUIPMENT.EQP_NAME;
                    }
                    items.Add(item);

                    //获取生产参数实绩数据
                    List<PP_SR_PROPERTY> srProperties = customEntities.PP_SR_PROPERTY
                        .Where(p => p.SR_NO == srResult.SR_NO)
                        .ToList();

                    // One query per segment result, by SR_NO, fetches its measured parameters.
                    foreach (PP_SR_PROPERTY srProperty in srProperties)
                    {
                        // Linear search per property. If a PAR_ID is not in the table, PAR_NAME
                        // falls back to the PAR_ID itself; if an ID appears twice, the first match
                        // wins.
                        MD_PARAMETER parameter = parameters.FirstOrDefault(p => p.PAR_ID == srProperty.PAR_ID);
                        SegmentResultProduceProperty srpp = new SegmentResultProduceProperty()
                        {
                            PAR_NO = srProperty.PRP_NO.ToString(),
                            PAR_ID = srProperty.PAR_ID,
                            PAR_NAME = parameter == null ? srProperty.PAR_ID : parameter.PAR_NAME,
                            HIGH_VALUE = srProperty.HIGH_VALUE,
                            LOW_VALUE = srProperty.LOW_VALUE,
                            STD_VALUE = srProperty.STD_VALUE,
                            ACTUAL_VALUE = srProperty.REC_VALUE,
                            REMARK = srProperty.REMARK
                        };
                        item.ProduceProperties.Add(srpp);
                    }
                }
            }

            return items;
        }
        #endregion

        #region 通用方法
        
        /// <summary>
        /// 将接收的requestObj转换为相应结构的对象
        /// </summary>
        /// <typeparam name="T">转换的目标数据结构</typeparam>
        /// <param name="requestObj">接受到的请求参数</param>
        /// <returns>转换后的requestPara对象</returns>
        public static T GetRequestObject<T>(string requestObj)
        {
            // Null or empty input is rejected before parsing; whitespace-only text goes on to the
            // deserializer.
            if (string.IsNullOrEmpty(requestObj))
            {
                throw new Exception("请求参数内容不能为空！");
            }

            // Malformed JSON makes Json.NET throw its own exception, which reaches the caller
            // unchanged.
            T newObject = JsonConvert.DeserializeObject<T>(requestObj);

            // Catches input that parses to null, such as the literal JSON null.
            if (newObject == null)
            {
                throw new Exception("请求参数内容不是约定的接口格式！");
            }

            return newObject;
        }

        /// <summary>
        /// Status "Y" marks success and carries the payload in BizData, leaving Message unset.
        /// </summary>
        public static TibcoResult GenerateSuccessResult(string bizData)
        {
            return new TibcoResult() { Status = "Y", BizData = bizData };
        }

        /// <summary>
        /// Status "N" marks failure and carries the text in Message, leaving BizData unset.
        /// </summary>
        public static TibcoResult GenerateErrorResult(string message)
        {
            return new TibcoResult() { Status = "N", Message = message };
        }
        #endregion

        #region 系统集成日志
        /// <summary>
        /// Writes one integration log row in its own context and commits it at once, so the row is
        /// kept no matter what the caller does next.
        /// </summary>
        public static void AddInterfaceLog(string bizType, string direction, string status, string request, string response, string errorMsg)
        {
            try
            {
                using (CustomEntities customEntities = new CustomEntities())
                {
                    USER_IF_COM_SYS_LOG item = new USER_IF_COM_SYS_LOG();
                    // The key comes from the database sequence USER_SEQ_NO, not from an identity
                    // column, so it is fetched before the insert.
                    item.LOG_NO = customEntities.GetSequenceNextValue("USER_SEQ_NO");
                    // Stored in UTC, the same convention the query methods assume for the other
                    // time columns.
                    item.LOG_TIME = DateTime.UtcNow;
                    item.SYS_ID = SYS_ID_DATA_PLATFORM;
                    item.LOG_TYPE = "-";
                    item.BIZ_TYPE = bizType;
                    item.DIRECTION = direction;
                    item.STATUS = status;
                    item.REQUEST_JSON = request;
                    item.RESPONSE_JSON = response;
                    item.ERROR_MSG = errorMsg;

                    customEntities.USER_IF_COM_SYS_LOG.Add(item);
                    customEntities.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the file log and never rethrown. This matters
                // because ReportDeleteNotifyDataPlatform also calls this method from inside its
                // own catch block.
                string interfaceErrMsg = string.Format("系统集成接口日志记录失败，失败原因：{0}……", ex.ToString());
                log.Error(interfaceErrMsg);
            }
        }
        #endregion
    }
}
