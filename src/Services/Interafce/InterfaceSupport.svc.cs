/*
 * Static helpers for a final-inspection interface; each returns a JSON string carrying an rc flag
 * and a message, and turns any exception into rc=false. GetLotSegment pairs lots with the segments
 * of their production order, filters and pages those pairs, and marks each one Y or N by whether a
 * USER_UNIT_TASK row exists for it. UnitTaskGoBack undoes one lot's report at one segment: it
 * reopens the dispatch order, resets lot and segment statuses, then deletes the task result, the
 * QC inspection and sample data, the segment result and the production report, child rows before
 * parents. Each call creates its own CustomEntities context, so no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using PrilaRo.Mes.CustomDataModel;
using Newtonsoft.Json;
using Z.EntityFramework.Extensions;
namespace PrilaRo.Mes.WebServer.Services.Interafce
{
    public static class InterfaceSupport
    {
        /// <summary>
        /// //获取项目终检信息
        /// </summary>
        public static string GetLotSegment(string taskID, string productCode, string pdwID, string defName, string defID, string lotID, string batchID, string lotName, string posName, string posCode, string poID, string isExist, string startTimeStr, string endTimestr, string segmentType, int pageIndex, int pageSize)
        {
            string result;
            // The filter strings are gathered into one anonymous object that every Where lambda
            // reads; a null or empty value means that filter is not applied.
            var data = new
            {
                taskID = taskID,
                productCode = productCode,
                pdwID = pdwID,
                defName = defName,
                defID = defID,
                lotID = lotID,
                batchID = batchID,
                lotName = lotName,
                posName = posName,
                posCode = posCode,
                poID = poID
            };
            try
            {
                // A start or end string that cannot be parsed throws here, and the catch returns
                // rc=false with zero records.
                DateTime startTime = DateTime.Parse(startTimeStr);
                // One day is added so the end day is fully included: an end string for a day at
                // midnight becomes midnight of the next day, used as an exclusive bound.
                DateTime endTime = DateTime.Parse(endTimestr).AddDays(1);
                CustomEntities ce = new CustomEntities();
                // The order and definition are eager-loaded because the TaskModel mapping reads
                // them after the page is materialized.
                var dataQuery = from p in ce.MM_LOT.Include("PO_PRODUCTION_ORDER").Include("MM_DEFINITION").Where(p => p.CREATE_TIME < endTime && p.CREATE_TIME >= startTime) select p;
                // Each lot filter is a substring match, and all supplied filters combine with AND.
                if (!string.IsNullOrEmpty(data.taskID))
                    dataQuery = dataQuery.Where(p => p.PO_PRODUCTION_ORDER.EXT_VALUE02.Contains(data.taskID));
                if (!string.IsNullOrEmpty(data.productCode))
                    dataQuery = dataQuery.Where(p => p.MM_DEFINITION.EXT_VALUE01.Contains(data.productCode));
                if (!string.IsNullOrEmpty(data.pdwID))
                    dataQuery = dataQuery.Where(p => p.MM_DEFINITION.PDW_ID.Contains(data.pdwID));
                if (!string.IsNullOrEmpty(data.defName))
                    dataQuery = dataQuery.Where(p => p.MM_DEFINITION.DEF_NAME.Contains(data.defName));
                if (!string.IsNullOrEmpty(data.defID))
                    dataQuery = dataQuery.Where(p => p.MM_DEFINITION.DEF_ID.Contains(data.defID));
                if (!string.IsNullOrEmpty(data.lotID))
                    dataQuery = dataQuery.Where(p => p.LOT_ID.Contains(data.lotID));
                if (!string.IsNullOrEmpty(data.lotName))
                    dataQuery = dataQuery.Where(p => p.LOT_NAME.Contains(data.lotName));
                if (!string.IsNullOrEmpty(data.poID))
                    dataQuery = dataQuery.Where(p => p.PO_PRODUCTION_ORDER.PO_ID.Contains(data.poID));
                if (!string.IsNullOrEmpty(data.batchID))
                    dataQuery = dataQuery.Where(p => p.PO_PRODUCTION_ORDER.EXT_VALUE03.Contains(data.batchID));
                // Segment filters are built separately because they apply to the other side of the
                // join below.
                IQueryable<PO_SEGMENT> segmentQuery = ce.PO_SEGMENT;
                if (!string.IsNullOrEmpty(data.posName))
                    segmentQuery = segmentQuery.Where(p => p.POS_NAME.Contains(data.posName));
                if (!string.IsNullOrEmpty(data.posCode))
                    segmentQuery = segmentQuery.Where(p => p.PS_CODE.Contains(data.posCode));
                if (!string.IsNullOrEmpty(segmentType))
                {
                    // Only the exact value "QC" keeps QC segments; any other non-empty value keeps
                    // every segment whose type is not QC.
                    if (segmentType == "QC")
                        segmentQuery = segmentQuery.Where(p => p.PS_TYPE == "QC");
                    else
                        segmentQuery = segmentQuery.Where(p => p.PS_TYPE != "QC");
                }
                // This is an inner join on PO_NO, so a lot whose order has three matching segments
                // yields three rows.
                var query = from lot in dataQuery
                            join segment in segmentQuery on lot.PO_NO equals segment.PO_NO
                            select new { lot, segment };

                // An empty isExist skips the task check, "Y" keeps pairs that have a unit task,
                // and any other value keeps pairs that have none.
                if (!string.IsNullOrEmpty(isExist))
                {
                    if (isExist == "Y")
                    {
                        var exist = from p in ce.USER_UNIT_TASK select new { p.LOT_NO, p.POS_NO };
                        // The join matches on lot and position together, so two unit tasks for the
                        // same pair would produce that pair twice.
                        query = from lotSegment in query
                                join unitTask in exist
                                    on new { LOT_NO = lotSegment.lot.LOT_NO, POS_NO = lotSegment.segment.POS_NO } equals new { LOT_NO = unitTask.LOT_NO.Value, POS_NO = unitTask.POS_NO.Value }
                                select lotSegment;
                    }
                    else
                    {
                        var exist = from p in ce.USER_UNIT_TASK select new { LOT_NO = p.LOT_NO.Value, POS_NO = p.POS_NO.Value };
                        // Keeps each (lot, segment) pair that has no unit task (the MySQL provider
                        // has no EXCEPT, so this is a NOT EXISTS).
                        query = from lotSegment in query
                                where !exist.Any(unitTask => unitTask.LOT_NO == lotSegment.lot.LOT_NO && unitTask.POS_NO == lotSegment.segment.POS_NO)
                                select lotSegment;
                    }
                }
                // The count runs before paging, so records reports every match, not just the rows
                // on this page.
                int totalNum = query.Count();
                // pageIndex is zero-based: with pageSize 20 and pageIndex 2, rows 41 to 60 are
                // returned, newest lots first and then by segment position.
                var list = query.OrderByDescending(p => p.lot.CREATE_TIME).ThenBy(p => p.segment.PS_POS).Skip(pageSize * pageIndex).Take(pageSize).ToList();
                // The distinct lot numbers on the page drive a single follow-up query, which
                // avoids one unit-task lookup per row.
                List<decimal> lotNos = list.GroupBy(p => p.lot.LOT_NO).Select(p => p.Key).ToList();
                // Only unit tasks with a lot number are loaded, and the Contains becomes an IN
                // over this page's lots.
                var lotList = ce.USER_UNIT_TASK.Where(p => p.LOT_NO.HasValue && lotNos.Contains(p.LOT_NO.Value)).ToList();
                List<TaskModel> taskModels = new List<TaskModel>();
                foreach (var item in list)
                {
                    // Status starts as "N" and is set to "Y" below when a unit task exists for
                    // this lot and position.
                    TaskModel model = new TaskModel
                    {
                        LotNo = item.lot.LOT_NO,
                        PosNo = item.segment.POS_NO,
                        Status = "N",
                        TaskID = item.lot.PO_PRODUCTION_ORDER.EXT_VALUE02,
                        ProductCode = item.lot.MM_DEFINITION.EXT_VALUE01,
                        PdwID = item.lot.MM_DEFINITION.PDW_ID,
                        DefName = item.lot.MM_DEFINITION.DEF_NAME,
                        DefID = item.lot.MM_DEFINITION.DEF_ID,
                        BatchID = item.lot.PO_PRODUCTION_ORDER.EXT_VALUE03,
                        LotName = item.lot.LOT_NAME,
                        LotID = item.lot.LOT_ID,
                        PosCode = item.segment.PS_CODE,
                        PosName = item.segment.POS_NAME,
                        PosID = item.segment.POS_ID,
                        PoID = item.lot.PO_PRODUCTION_ORDER.PO_ID,
                        PoNo = item.lot.PO_NO ?? 0,
                    };
                    // The match runs in memory against the tasks loaded above, and both position
                    // and lot must be equal.
                    if (lotList.Any(p => p.POS_NO == model.PosNo && p.LOT_NO == model.LotNo))
                        model.Status = "Y";
                    model.CreateTime = item.lot.CREATE_TIME;
                    model.PosExt = item.segment.EXT_TYPE02;
                    taskModels.Add(model);
                }
                // Callers get the page in rows and the full match count in records.
                var response = new { rc = true, rows = taskModels, records = totalNum, message = "" };
                result = JsonConvert.SerializeObject(response);
            }
            catch (Exception ex)
            {
                // A failure keeps the same response shape, with empty rows and the full exception
                // text in message.
                var response = new { rc = false, rows = new List<TaskModel>(), records = 0, message = ex.ToString() };
                result = JsonConvert.SerializeObject(response);
            }
            return result;
        }

        //终检退回
        public static string UnitTaskGoBack(decimal poNO, decimal posNO, decimal lotNO, string taskNum)
        {
            string result;
            try
            {
                using (CustomEntities ce = new CustomEntities())
                {
                    // Each lookup takes the first match by key. Only the segment result is tested
                    // for absence, so a missing order, segment or lot surfaces as an exception
                    // that the catch reports as rc=false.
                    var currentOrder = ce.PO_PRODUCTION_ORDER.Where(p => p.PO_NO == poNO).FirstOrDefault();
                    var currentSegment = ce.PO_SEGMENT.Where(p => p.POS_NO == posNO).FirstOrDefault();
                    var reportLot = ce.MM_LOT.Where(p => p.LOT_NO == lotNO).FirstOrDefault();
                    var currentSR = ce.PP_SEGMENT_RESULT.Where(p => p.POS_NO == posNO && p.LOT_NO == lotNO).FirstOrDefault();
                    // Without a segment result for this lot and position, the method returns
                    // before changing anything.
                    if (currentSR == null)
                    {
                        result = JsonConvert.SerializeObject(new { rc = false, message = "无对应的加工信息" });
                        return result;
                    }
                    if (currentSR.EXT_QTY01 != null)
                    {
                        // The segment result's EXT_QTY01 is used as the dispatch order number.
                        var dispatchOrder = ce.PO_DISPATCH_ORDER.Where(p => p.DSPO_NO == currentSR.EXT_QTY01.Value).FirstOrDefault();
                        if (dispatchOrder != null)
                        {
                            // The lot's quantity is handed back to the dispatch order. With a
                            // dispatch quantity of 100 and a lot of 30, the value is 70 and the
                            // status becomes "N"; with a lot of 100, the value is 0 and the status
                            // becomes "A".
                            dispatchOrder.EXT_QTY01 = dispatchOrder.QUANTITY - reportLot.QUANTITY;
                            if (dispatchOrder.EXT_QTY01 == 0)
                                dispatchOrder.STATUS = "A";
                            else
                                dispatchOrder.STATUS = "N";
                            dispatchOrder.END_TIME = null;
                            ce.SingleUpdate(dispatchOrder);
                        }
                    }
                    // The lot returns to status "P" for both QC and processing.
                    reportLot.QC_STATUS = "P";
                    var query = ce.PO_SEGMENT.Include("PO_PRODUCTION_ORDER").Where(p => p.PO_NO == currentOrder.PO_NO).ToList();
                    // The next segment is the one with the smallest position above the current
                    // one. With positions 10, 20 and 30 and a current position of 20, that is 30;
                    // at 30 there is none.
                    var nextSegment = query.Where(p => p.PS_POS > currentSegment.PS_POS).OrderBy(p => p.PS_POS).FirstOrDefault();
                    reportLot.STATUS = "P";
                    // At the last segment, the order's produced quantity loses what the lot's "P"
                    // report added; 500 minus a report of 50 gives 450. The order is tracked by
                    // the context, so SaveChanges below stores this change.
                    if (nextSegment == null && reportLot.POS_NO != null)
                    {
                        var productionReport = ce.PP_PRODUCTION_REPORT.Where(p => (p.LOT_NO == reportLot.LOT_NO) && (p.POS_NO == reportLot.POS_NO)
                        && (p.PR_TYPE == "P")).FirstOrDefault();
                        if (productionReport != null)
                        {
                            currentOrder.PRD_QTY = currentOrder.PRD_QTY - productionReport.PRD_QTY;
                        }
                    }
                    else
                    {
                        // Before the last segment, the lot's target position points back to the
                        // current segment so it can be processed there again.
                        reportLot.TGT_POS_NO = currentSegment.POS_NO;
                    }
                    ce.SingleUpdate(reportLot);
                    // The segment is marked "P" for reporting and "S" for status.
                    currentSegment.RP_STATUS = "P";
                    currentSegment.STATUS = "S";
                    ce.SingleUpdate(currentSegment);
                    // Status changes are saved before any deletion. Each later block saves on its
                    // own, so if a step throws, the changes already saved remain and rc=false is
                    // returned.
                    ce.SaveChanges();
                    // Result parameters and files refer to the task result, so they are deleted
                    // before the result row.
                    var currentUnitTaskParameters = ce.USER_UNIT_TASK_RST_PAR.Where(p => p.USER_UNIT_TASK_RESULT.TASK_NUM == taskNum).ToList();
                    if (currentUnitTaskParameters.Count > 0)
                    {
                        ce.BulkDelete(currentUnitTaskParameters);
                        ce.BulkSaveChanges();
                    }
                    var currentFiles = ce.USER_UNIT_TASK_RST_FILE.Where(p => p.USER_UNIT_TASK_RESULT.TASK_NUM == taskNum).ToList();
                    if (currentFiles.Count > 0)
                    {
                        ce.BulkDelete(currentFiles);
                        ce.BulkSaveChanges();
                    }
                    var userUnitTaskResult = ce.USER_UNIT_TASK_RESULT.Where(p => p.TASK_NUM == taskNum).FirstOrDefault();
                    if (userUnitTaskResult != null)
                    {
                        ce.SingleDelete(userUnitTaskResult);
                        ce.SaveChanges();
                    }
                    //检查是否有补样记录
                    var qcInspOrder = ce.QC_INSP_ORDER.Where(p => p.LOT_NO == lotNO && p.POS_NO == posNO && p.TEST_TYPE == "PQC").FirstOrDefault();
                    List<MM_SMP_TST_RESULT> mmSampleTestResults = null;
                    List<QC_INSP_ORDER_TEST> qcInspOrderTests = null;
                    List<QC_INSP_ORDER_TEST_PROPERTY> qcInspOrderTestProperties = null;
                    List<MM_SMP_TR_PROPERTY> mmSampleTestResultProperties = null;
                    MM_SAMPLE mmSample = null;
                    if (qcInspOrder != null)
                    {
                        mmSample = ce.MM_SAMPLE.Where(p => p.INSP_ORDER_NO == qcInspOrder.INSP_ORDER_NO).FirstOrDefault();
                        qcInspOrderTests = ce.QC_INSP_ORDER_TEST.Where(p => p.INSP_ORDER_NO == qcInspOrder.INSP_ORDER_NO).ToList();
                        qcInspOrderTestProperties = ce.QC_INSP_ORDER_TEST_PROPERTY.Where(p => p.QC_INSP_ORDER_TEST.INSP_ORDER_NO == qcInspOrder.INSP_ORDER_NO).ToList();
                    }
                    if (mmSample != null)
                    {
                        mmSampleTestResults = ce.MM_SMP_TST_RESULT.Where(p => p.SMP_NO == mmSample.SMP_NO).ToList();
                        mmSampleTestResultProperties = ce.MM_SMP_TR_PROPERTY.Where(p => p.MM_SMP_TST_RESULT.SMP_NO == mmSample.SMP_NO).ToList();
                    }
                    //  删除QC
                    if (mmSampleTestResultProperties != null && mmSampleTestResultProperties.Count > 0)
                        ce.BulkDelete(mmSampleTestResultProperties);
                    if (qcInspOrderTestProperties != null && qcInspOrderTestProperties.Count > 0)
                        ce.BulkDelete(qcInspOrderTestProperties);
                    ce.BulkSaveChanges();
                    if (mmSampleTestResults != null && mmSampleTestResults.Count > 0)
                        ce.BulkDelete(mmSampleTestResults);
                    if (qcInspOrderTests != null && qcInspOrderTests.Count > 0)
                        ce.BulkDelete(qcInspOrderTests);
                    ce.BulkSaveChanges();
                    if (mmSample != null)
                    {
                        ce.SingleDelete(mmSample);
                        ce.SaveChanges();
                    }
                    if (qcInspOrder != null)
                    {
                        ce.SingleDelete(qcInspOrder);
                        ce.SaveChanges();
                    }
                    //删除加工数据
                    var currentPrTSRProperties = ce.PP_SR_PROPERTY.Where(p => p.SR_NO == currentSR.SR_NO).ToList();
                    if (currentPrTSRProperties.Count > 0)
                    {
                        ce.BulkDelete(currentPrTSRProperties);
                        ce.BulkSaveChanges();
                    }
                    var currentPrTSRFiles = ce.USER_PP_SR_FILE.Where(p => p.SR_NO == currentSR.SR_NO).ToList();
                    if (currentPrTSRFiles.Count > 0)
                    {
                        ce.BulkDelete(currentPrTSRFiles);
                        ce.BulkSaveChanges();
                    }
                    if (currentSR != null)
                    {
                        ce.SingleDelete(currentSR);
                        ce.SaveChanges();
                    }
                    //查询是否有待删除的工单报工记录
                    var reportToDelete = ce.PP_PRODUCTION_REPORT.Where(p => (p.POS_NO == posNO) && (p.LOT_NO == lotNO)
                  && (p.PR_TYPE == "P")).FirstOrDefault();
                    if (reportToDelete != null)
                    {
                        var unitTask = ce.USER_UNIT_TASK.Where(p => p.TASK_NUM == taskNum).FirstOrDefault();
                        // The unit task's link to the report is cleared and saved first, so the
                        // task no longer references the report when it is deleted.
                        if (unitTask != null && unitTask.PR_NO != null)
                        {
                            unitTask.PP_PRODUCTION_REPORT = null;
                            unitTask.PR_NO = null;
                            ce.SingleUpdate(unitTask);
                            ce.SaveChanges();
                        }
                        ce.SingleDelete(reportToDelete);
                        ce.SaveChanges();
                    }
                }
                // rc=true is returned only after every step above has completed without an
                // exception.
                result = JsonConvert.SerializeObject(new { rc = true, message = "" });
            }
            catch (Exception ex)
            {
                result = JsonConvert.SerializeObject(new { rc = false, message = ex.ToString() });
            }
            return result;
        }
    }
}
