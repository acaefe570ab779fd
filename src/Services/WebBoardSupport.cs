/*
 * Builds the data behind a set of dashboard charts. Each public static method opens its own
 * source, aggregates it and returns a response model, most often as a list of BasicChartDataModel
 * label/value entries. The equipment-status method calls a remote service client and parses its
 * JSON reply. The others each open a CustomEntities context, filter records by a time window
 * computed from DateTime.Now, and group them by work center, model or month. Work-center totals
 * are shown under the name of an STF_DEPARTMENT row flagged EXT_TYPE01 == "Y", and unmatched
 * groups are dropped. The methods share only the logger, so they can be called in any order.
 */
using PrilaRo.Mes.Business.Service;
using PrilaRo.Mes.Business.Service.AutoLineSupport;
using PrilaRo.Mes.CustomDataModel;
using PrilaRo.Mes.DataModel;
using PrilaRo.Mes.Web.Basic;
using PrilaRo.Mes.Web.Core;
using PrilaRo.Mes.WebServer.Services.WebBoardResponse;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// 大屏展示API依赖后台
    /// </summary>
    public static class WebBoardSupport
    {
        /// <summary>
        /// Logger For this class
        /// </summary>
        public static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region API方法

        /// <summary>
        /// 获取车间生产情况
        /// </summary>
        /// <returns></returns>
        public static RunStatusDataModel GetPullEqpRunStatusData()
        {
            // Declared outside both try blocks so the second catch can log the raw reply text.
            string equipData = string.Empty;
            try
            {
                // A new client is created for each call and closed once the reply arrives, so no
                // connection is kept between requests.
                var _PillBoxAutoLineService = new PrilaRo.Mes.Business.Service.PillBoxAutoLineReference.mesServiceClient();
              
                // The request argument is an empty string; the reply is expected to be a JSON
                // array of EquipData records.
                equipData = _PillBoxAutoLineService.sendEquipData(string.Empty);
                _PillBoxAutoLineService.Close();
            }
            catch (Exception ex)
            {
                // Any failure while creating, calling or closing the client ends here. The caller
                // then gets a single slice labelled 正常 with value 100 rather than an exception.
                log.Info(string.Format("自动化药盒:接口 sendEquipData 不通,详情：{0}", ex.ToString()));
                return new RunStatusDataModel()
                {
                    data = new List<BasicChartDataModel>() { new BasicChartDataModel() { label="正常",value1= 100 } }
                };
            }
            try
            {
                // An empty or "null" reply deserializes to null, so the Count check below throws
                // and the catch returns an empty model.
                var batchList = JsonConvert.DeserializeObject<List<EquipData>>(equipData);

                // An empty array gives a model whose data list is never assigned.
                if (batchList.Count == 0)
                {
                    log.Info("自动化药盒：未获取有效数据");
                    return new RunStatusDataModel();
                }
                var returnData = new RunStatusDataModel();
                var list = new List<BasicChartDataModel>();
                // At least 1 here because the empty case has already returned, so the percentage
                // division below cannot divide by zero.
                var totleCount = batchList.Count();
                // One group per distinct STATUS value, each with the number of equipment records
                // in that status.
                var data = batchList.GroupBy(p => p.STATUS)
                    .Select(p => new { type = p.Key, ct = p.Count() }).ToList();
                foreach (var item in data)
                {
                    var model = new BasicChartDataModel();
                    model.label = item.type;
                    // Integer division truncates, so the slices can total less than 100. For
                    // example, 3 statuses with 1 record each give 100/3 = 33 per slice, 99 in all.
                    model.value1 = item.ct * 100 / totleCount;
                    list.Add(model);
                }
                returnData.data = list;
                return returnData;
            }
            catch (Exception ex)
            {
                // Parse or grouping errors are logged with the full reply text, and an empty model
                // is returned.
                log.Info(string.Format("自动化药盒：数据异常：{0} ， 异常原因：{1}", equipData, ex.ToString()));
                return new RunStatusDataModel();
            }
        }

        /// <summary>
        /// 客户名称执行量统计
        /// </summary>
        /// <returns></returns>
        public static DepartmentInfoDataModel GetPullDepartmentExcuteData()
        {
            // Today's local midnight converted to UTC, so the window bounds used in the queries
            // are UTC values.
            var endTime = DateTime.Now.Date.ToUniversalTime();
            // The window starts six months before today's midnight. Run on 15 June local time, it
            // spans 15 December 00:00 to 16 June 00:00.
            var startTime = endTime.AddMonths(-6);
            // Moved to the next midnight so every record from today falls below the exclusive
            // upper bound.
            endTime = endTime.AddDays(1);
            using (CustomEntities db = new CustomEntities())
            {
                // Sums dispatched QUANTITY per work center in the database. Grouping makes the
                // keys unique, so ToDictionary cannot hit a duplicate key.
                var dispatchDatas = db.PO_DISPATCH_ORDER.Where(p => p.DISP_TIME < endTime && p.DISP_TIME >= startTime && !string.IsNullOrEmpty(p.PO_SEGMENT.WORK_CENTER))
                    .GroupBy(p => p.PO_SEGMENT.WORK_CENTER).Select(p => new { Key = p.Key, Sum = p.Sum(g => g.QUANTITY) })
                    .ToDictionary(p => p.Key, p => p.Sum);
                // Sums reported PRD_QTY per work center. The sum is nullable, hence the HasValue
                // check below.
                var reportDatas = db.PP_PRODUCTION_REPORT.Where(p => p.PRA_TIME < endTime && p.PRA_TIME >= startTime && !string.IsNullOrEmpty(p.PO_SEGMENT.WORK_CENTER))
                    .GroupBy(p => p.PO_SEGMENT.WORK_CENTER).Select(p => new { Key = p.Key, Sum = p.Sum(g => g.PRD_QTY) })
                    .ToDictionary(p => p.Key, p => p.Sum);
                // Every work center that has either dispatches or reports, so a center with only
                // one kind still gets a bar.
                List<string> alltype = dispatchDatas.Keys.Union(reportDatas.Keys).Distinct().ToList();
                // Work-center codes are matched against DEPT_ID of the flagged departments only.
                var allDept = db.STF_DEPARTMENT.Where(p => p.EXT_TYPE01 == "Y").Select(p => new { DEPT_ID = p.DEPT_ID, DEPT_NAME = p.DEPT_NAME }).ToList();
                var allDicCW = new Dictionary<string, string>();
                // Indexer assignment lets a repeated DEPT_ID overwrite the earlier name instead of
                // throwing.
                allDept.ForEach(p => allDicCW[p.DEPT_ID] = p.DEPT_NAME);
                DepartmentInfoDataModel data = new DepartmentInfoDataModel();
                List<BasicChartDataModel> datas = new List<BasicChartDataModel>();
                foreach (var type in alltype)
                {
                    var model = new BasicChartDataModel();
                    // Work centers with no flagged department are left out of the chart entirely.
                    if (!allDicCW.ContainsKey(type))
                    {
                        continue;
                    }
                    model.label = allDicCW[type];
                    // value1 holds reported quantity and value2 dispatched quantity; a side with
                    // no data stays unassigned.
                    if (reportDatas.ContainsKey(type) && reportDatas[type].HasValue)
                    {
                        model.value1 = reportDatas[type].Value;
                    }
                    if (dispatchDatas.ContainsKey(type))
                    {
                        model.value2 = dispatchDatas[type];
                    }
                    datas.Add(model);
                }
                data.data = datas;
                return data;
            }
        }

        /// <summary>
        /// 获取产线报警统计
        /// </summary>
        /// <returns></returns>
        public static AlarmInfoDataModel GetPullAlarmInfoData()
        {
            AlarmInfoDataModel returnData = new AlarmInfoDataModel();
            // Today's midnight in UTC. Together with the two lines below, the window covers today
            // plus the seven previous days.
            var endTime = DateTime.Now.Date.ToUniversalTime();
            //根据文档要求，整周时间-非自然周
            var startTime = endTime.AddDays(-7);
            endTime = endTime.AddDays(1);//模糊匹配，需全包含当天数据

            using (CustomEntities db = new CustomEntities())
            {
                //统计数据
                var datas = db.USER_DOWN_TIME_REC.Where(p => p.REC_TIME < endTime && p.REC_TIME >= startTime)
                    .Select(p => p.ERR_REASON).ToList();

                // Returns the ERR_REASON of every downtime record in the window, duplicates
                // included; no counting is done here.
                returnData.data = datas;
            }

            return returnData;
        }

        /// <summary>
        /// 月度累计生产数据
        /// </summary>
        /// <returns></returns>
        public static MonthProductionDataModel GetPullMonthProductionData()
        {
            MonthProductionDataModel returnData = new MonthProductionDataModel();
            using (CustomEntities db = new CustomEntities())
            {
                // The cast to decimal? makes Sum return null over zero rows instead of throwing,
                // and ?? turns that into 0. Only orders in status A or R are counted.
                var data = db.PO_PRODUCTION_ORDER.Where(P => P.STATUS == "A" || P.STATUS == "R").Sum(P => (decimal?)P.QUANTITY) ?? 0;
                // Casting to int drops any fraction and throws OverflowException if the total
                // exceeds the int range.
                returnData.data = (int)data;
                return returnData;
            }
        }

        /// <summary>
        /// 生产型号情况数据
        /// </summary>
        /// <returns></returns>
        public static ListBasicModelDataModel GetPullModelData()
        {
            ListBasicModelDataModel returndata = new ListBasicModelDataModel();
            List<BasicModelDataModel> result = new List<BasicModelDataModel>();

            using (CustomEntities db = new CustomEntities())
            {
                // Per MODEL_ID, counts orders in status A; these feed the 执行 share below.
                var exModel = db.PO_PRODUCTION_ORDER.Where(p => p.STATUS == "A").Where(p => !string.IsNullOrEmpty(p.MM_DEFINITION.MODEL_ID))
                    .GroupBy(p => p.MM_DEFINITION.MODEL_ID).Select(p => new { type = p.Key, data = p.Count() }).ToDictionary(p => p.type, p => p.data);
                // Counts status R orders per model, used for the 下发 share.
                var upModel = db.PO_PRODUCTION_ORDER.Where(p => p.STATUS == "R").Where(p => !string.IsNullOrEmpty(p.MM_DEFINITION.MODEL_ID))
                    .GroupBy(p => p.MM_DEFINITION.MODEL_ID).Select(p => new { type = p.Key, data = p.Count() }).ToDictionary(p => p.type, p => p.data);
                // Counts status F orders per model, used for the 完成 share.
                var finModel = db.PO_PRODUCTION_ORDER.Where(p => p.STATUS == "F").Where(p => !string.IsNullOrEmpty(p.MM_DEFINITION.MODEL_ID))
                    .GroupBy(p => p.MM_DEFINITION.MODEL_ID).Select(p => new { type = p.Key, data = p.Count() }).ToDictionary(p => p.type, p => p.data);
                // Total per model over statuses A, F and R, the denominator for all three shares.
                var downModel = db.PO_PRODUCTION_ORDER.Where(p => p.STATUS == "A" || p.STATUS == "F" || p.STATUS == "R")
                    .Where(p => !string.IsNullOrEmpty(p.MM_DEFINITION.MODEL_ID)).GroupBy(p => p.MM_DEFINITION.MODEL_ID)
                    .Select(p => new { type = p.Key, data = p.Count() }).ToList();

                // Largest totals first, so the loop keeps the three busiest models.
                var allModel = downModel.OrderByDescending(p => p.data).ToList();
                foreach (var item in allModel)
                {
                    // Stops after three models; fewer are returned if fewer models have orders.
                    if (result.Count == 3)
                    {
                        break;
                    }
                    // Counts produced by GroupBy are at least 1, so this guard does not skip any
                    // group from the query above.
                    if (item.data == 0)
                    {
                        continue;
                    }
                    var model = new BasicModelDataModel();
                    model.label = item.type;
                    model.data = new List<BasicChartDataModel>();

                    var releasedModel = new BasicChartDataModel();
                    releasedModel.label = "下发";
                    if (upModel.ContainsKey(item.type))
                    {
                        // Share of the model's orders in the given status. With 10 orders (3 R, 5
                        // A, 2 F) the values are 30, 50 and 20. A status absent for the model
                        // leaves value1 unassigned.
                        releasedModel.value1 = (decimal)((double)(upModel[item.type] * 100) / (double)item.data);
                    }
                    model.data.Add(releasedModel);

                    var executingModel = new BasicChartDataModel();
                    executingModel.label = "执行";
                    if (exModel.ContainsKey(item.type))
                    {
                        executingModel.value1 = (decimal)((double)(exModel[item.type] * 100) / (double)item.data);
                    }
                    model.data.Add(executingModel);

                    var finishedModel = new BasicChartDataModel();
                    finishedModel.label = "完成";
                    if (finModel.ContainsKey(item.type))
                    {
                        finishedModel.value1 = (decimal)((double)(finModel[item.type] * 100) / (double)item.data);
                    }
                    model.data.Add(finishedModel);

                    result.Add(model);
                }

            }
            returndata.list = result;
            return returndata;
        }

        /// <summary>
        /// 月度车间生产情况
        /// </summary>
        /// <returns></returns>
        public static MonthWorkshopManufactureSituationDataModel GetPullManufactureSituationData()
        {
            MonthWorkshopManufactureSituationDataModel returnData = new MonthWorkshopManufactureSituationDataModel();
            var list = new List<BasicChartDataModel>();

            var startTime = DateTime.Now;
            // Local midnight on the first day of the current month, converted to UTC.
            startTime = new DateTime(startTime.Year, DateTime.Now.Month, 1).ToUniversalTime();
            // Exclusive end one month later, so the window is the current calendar month.
            var endTime = startTime.AddMonths(1);
            using (CustomEntities db = new CustomEntities())
            {
                var allDept = db.STF_DEPARTMENT.Where(p => p.EXT_TYPE01 == "Y").Select(p => new { DEPT_ID = p.DEPT_ID, DEPT_NAME = p.DEPT_NAME }).ToList();
                var allDicCW = new Dictionary<string, string>();
                allDept.ForEach(p => allDicCW[p.DEPT_ID] = p.DEPT_NAME);

                //查询工单生产数量
                var sumDatas = db.PP_PRODUCTION_REPORT.Where(p => p.PRA_TIME < endTime && p.PRA_TIME >= startTime && !string.IsNullOrEmpty(p.PO_SEGMENT.WORK_CENTER))
                            .GroupBy(p => new { WorkCenter = p.PO_SEGMENT.WORK_CENTER })
                             .Select(p => new { type = p.Key.WorkCenter, count = p.Sum(g => g.PRD_QTY) })
                             .ToDictionary(p => p.type, p => p.count);
                //查询工单交接数量
                var handoverDatas = (from Item in db.USER_PRD_MAT_HAND_ITEM
                              join Handover in db.USER_PRD_MAT_HANDOVER.Where(p => p.CREATE_TIME < endTime && p.CREATE_TIME >= startTime) on Item.HDO_NO equals Handover.HDO_NO
                              join Segment in db.PO_SEGMENT.Where(p => p.WORK_CENTER != null)
                              on new { PO_NO = Handover.PO_NO.Value, CODE = Handover.EXT_VALUE01 }
                              equals new { PO_NO = Segment.PO_NO, CODE = Segment.PS_CODE }
                              select new { Item, Segment }).GroupBy(p => new { WorkCenter = p.Segment.WORK_CENTER })
                            .Select(p => new { type = p.Key.WorkCenter, count = p.Sum(g => g.Item.SEND_QTY) })
                            .ToDictionary(p => p.type, p => p.count);
                //查询工单不良数量
                var defectDatas = (from Lot in db.MM_LOT
                              join Segment in db.PO_SEGMENT
                              on Lot.PO_NO equals Segment.PO_NO
                              where (((Lot.CREATE_TIME < endTime) && (Lot.CREATE_TIME >= startTime))
                              && Segment.WORK_CENTER != null)
                              select new { Lot, Segment })
                              .GroupBy(p => new { WorkCenter = p.Segment.WORK_CENTER })
                              .Select(p => new { type = p.Key.WorkCenter, count = p.Sum(g => g.Lot.PCK_NO) })
                              .ToDictionary(p => p.type, p => p.count);
                // Merges the keys from the three queries above. sumDatas sums reported PRD_QTY.
                // handoverDatas sums SEND_QTY of handover items, matching each handover to a
                // segment by PO_NO and EXT_VALUE01 = PS_CODE. defectDatas sums Lot.PCK_NO, pairing
                // each lot with every segment of its order that has a work center.
                List<string> alltype = sumDatas.Keys.Union(handoverDatas.Keys).Union(defectDatas.Keys).Distinct().ToList();
                foreach (var type in alltype)
                {
                    var model = new BasicChartDataModel();
                    // As in the executed-quantity chart, only work centers mapped to a flagged
                    // department are shown.
                    if (!allDicCW.ContainsKey(type))
                    {
                        continue;
                    }
                    model.label = allDicCW[type];
                    // value1 is produced quantity, value2 handed-over quantity and value3 the
                    // summed PCK_NO. Each is left unassigned when that query has no entry.
                    if (sumDatas.ContainsKey(type) && sumDatas[type].HasValue)
                    {
                        model.value1 = sumDatas[type].Value;
                    }
                    if (handoverDatas.ContainsKey(type))
                    {
                        model.value2 = handoverDatas[type];
                    }
                    if (defectDatas.ContainsKey(type) && defectDatas[type].HasValue)
                    {
                        model.value3 = defectDatas[type].Value;
                    }
                    list.Add(model);
                }
                returnData.data = list;
                return returnData;
            }
        }

        /// <summary>
        /// 获取月开动率趋势数据
        /// </summary>
        /// <returns></returns>
        public static MonthHoursTendDataModel GetPullMonthHoursTendData()
        {
            MonthHoursTendDataModel returnData = new MonthHoursTendDataModel();
            var result = new List<BasicChartDataModel>();

            var startTime = DateTime.Now;
            // First day of the current month at local midnight.
            startTime = new DateTime(startTime.Year, DateTime.Now.Month, 1);
            // Here startTime becomes the exclusive upper bound: the first of next month, in UTC.
            startTime = startTime.AddMonths(1).ToUniversalTime();
            // endTime is the inclusive lower bound, six months earlier. Run in June, the window
            // covers January through June.
            var endTime = startTime.AddMonths(-6);
            using (CustomEntities db = new CustomEntities())
            {
                // The MySQL EF provider writes invalid SQL for a group key of two computed columns,
                // so the six months of reports are grouped in memory.
                var dataRs = db.PP_PRODUCTION_REPORT.Where(p => p.PRA_TIME < startTime && p.PRA_TIME >= endTime).AsEnumerable()
                    .GroupBy(p => new { Year = p.PRA_TIME.Year, Month = p.PRA_TIME.Month })
                    .Select(p => new { Key = p.Key, Sum = p.Sum(g => g.STF_ACT_HOUR) }).ToList();

                // Keys are Year + "." + Month with no zero padding. Dictionary order does not
                // matter, because the loop below sets the output order.
                var data = dataRs.Select(p => new { Date = p.Key.Year + "." + p.Key.Month, Sum = p.Sum }).OrderBy(p => p.Date).ToDictionary(p => p.Date, p => p.Sum);

                // Steps one month at a time from the lower bound in local time, giving six labels
                // in calendar order.
                var s = endTime.ToLocalTime();
                for (; s < startTime.ToLocalTime(); s = s.AddMonths(1))
                {
                    var realTime = s.Year + "." + s.Month;
                    var model = new BasicChartDataModel();
                    model.label = realTime;
                    // A month with no reports still gets an entry, with value1 unassigned, so the
                    // trend keeps all six points.
                    if (data.ContainsKey(realTime) && data[realTime].HasValue)
                    {
                        model.value1 = data[realTime].Value;
                    }
                    result.Add(model);
                }
                returnData.data = result;
                return returnData;
            }
        }

        /// <summary>
        /// 获取质量问题占比数据
        /// </summary>
        /// <returns></returns>
        public static QualityProblemRateDataModel GetPullQualityProblemRateData()
        {
            QualityProblemRateDataModel returnData = new QualityProblemRateDataModel();
            returnData.data = new List<BasicChartDataModel>();

            var startTime = DateTime.Now;
            // First of the current month locally. The next two lines turn this into a six-month
            // window ending at the first of next month, in UTC.
            startTime = new DateTime(startTime.Year, DateTime.Now.Month, 1);
            var endTime = startTime.AddMonths(1).ToUniversalTime();
            startTime = endTime.AddMonths(-6);
            using (CustomEntities db = new CustomEntities())
            {
                // Each category is a separate aggregate query over the same window. A null sum
                // from zero rows becomes 0.
                var qualifiedQty = db.PP_PRODUCTION_REPORT.Where(p => p.PRA_TIME < endTime && p.PRA_TIME >= startTime)
                    .Sum(p => p.QLY_QTY);
                var qualifiedModel = new BasicChartDataModel() { label = "合格", value1 = qualifiedQty.HasValue ? qualifiedQty.Value : 0 };
                returnData.data.Add(qualifiedModel);

                // Rework quantity, shown second under 返工.
                var reworkQty = db.PP_PRODUCTION_REPORT.Where(p => p.PRA_TIME < endTime && p.PRA_TIME >= startTime)
                    .Sum(p => p.REWORK_QTY);
                var reworkModel = new BasicChartDataModel() { label = "返工", value1 = reworkQty.HasValue ? reworkQty.Value : 0 };
                returnData.data.Add(reworkModel);

                // Scrap quantity, shown third under 报废.
                var scrapQty = db.PP_PRODUCTION_REPORT.Where(p => p.PRA_TIME < endTime && p.PRA_TIME >= startTime)
                    .Sum(p => p.SCRAP_QTY);
                var scrapModel = new BasicChartDataModel() { label = "报废", value1 = scrapQty.HasValue ? scrapQty.Value : 0 };
                returnData.data.Add(scrapModel);

                // DGRADE_QTY is shown under the 返修 label, fourth in the fixed order.
                var downgradeQty = db.PP_PRODUCTION_REPORT.Where(p => p.PRA_TIME < endTime && p.PRA_TIME >= startTime)
                    .Sum(p => p.DGRADE_QTY);
                var downgradeModel = new BasicChartDataModel() { label = "返修", value1 = downgradeQty.HasValue ? downgradeQty.Value : 0 };
                returnData.data.Add(downgradeModel);

                return returnData;

            }
        }

        /// <summary>
        /// 获取各型号合格率数据
        /// </summary>
        /// <returns></returns>
        public static ModelQualifiedDataModel GetPullModelQualifiedData()
        {
            ModelQualifiedDataModel returnData = new ModelQualifiedDataModel();
            var list = new List<BasicChartDataModel>();

            using (CustomEntities db = new CustomEntities())
            {
                // No time filter: per model, sums produced and qualified quantity over all
                // reports.
                var datas = db.PP_PRODUCTION_REPORT.Where(p => p.MM_DEFINITION.MODEL_ID != null)
                    .GroupBy(p => p.MM_DEFINITION.MODEL_ID).Select(p => new { p.Key, PrdQty = p.Sum(g => g.PRD_QTY), QlyQty = p.Sum(g => g.QLY_QTY) }).ToList();
                foreach (var data in datas)
                {
                    // Skips models with no or non-positive production, so the percentage below
                    // never divides by zero.
                    if (!data.PrdQty.HasValue || data.PrdQty.Value <= 0)
                    {
                        continue;
                    }
                    var model = new BasicChartDataModel();
                    model.label = data.Key;
                    var qlyQty = data.QlyQty.HasValue ? data.QlyQty.Value : 0;
                    // Qualified share as a percentage of produced quantity. For example, 45
                    // qualified out of 50 produced gives 90. A missing qualified sum counts as 0.
                    model.value1 = qlyQty * 100 / data.PrdQty.Value;

                    list.Add(model);
                }

                returnData.data = list;
                return returnData;
            }
        }

        #endregion API方法

    }
}
