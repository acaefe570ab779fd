/*
 * Handles the automated-line interface. It builds the CustomEntities model at startup, prepares
 * interface log rows, and saves posted processing results and downtime records.
 * ParseSegmentResults deserializes a JSON list and, for each item, resolves the order, then the
 * segment and lot within it, and the optional equipment. It then adds one PP_SEGMENT_RESULT with
 * its parameter rows, and everything goes through a single SaveChanges. Failures come back as a
 * returned message. AddDownTimeRecord lets exceptions reach its caller instead. New rows take keys
 * from named database sequences, and times are stored as UTC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaRo.Mes.CustomDataModel;
using Newtonsoft.Json;
using log4net;

namespace PrilaRo.Mes.Business.Service.AutoLineSupport
{
    /// <summary>
    /// 自动化产线（药盒产线）接口的业务处理
    /// </summary>
    public static class AutoLineUtils
    {
        /// <summary>
        /// Public, so other code in the interface can log under this class's logger.
        /// </summary>
        public static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 初始化产线接口：启动时建立MES数据模型，产线首次汇报时不必等待
        /// </summary>
        public static void InitializeAutoLine()
        {
            try
            {
                using (var ctx = new CustomEntities())
                {
                    // Initialize(false) runs the context's initialization only if it has not
                    // already run in this process, so the model is built here and not on the
                    // line's first report. Because CustomEntities sets a null initializer, the
                    // schema is not created or changed.
                    ctx.Database.Initialize(false);
                }
                log.Info("产线接口初始化完成");
            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed so startup continues. The first real request
                // then meets the same initialization.
                log.Error(string.Format("产线接口初始化失败：{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 新建一条产线接口日志（由调用方加入上下文并保存）
        /// </summary>
        public static USER_IF_AUTOLINE_LOG GetAutoLineLog(CustomEntities ctx, string logType, string fromSys, string toSys)
        {
            // The row is only built here. The caller adds it to ctx and fills CONT_DETAIL and
            // CONT_RESPONSE before saving, but the USER_SEQ_NO value for LOG_NO is taken at once.
            var autoLineLog = new USER_IF_AUTOLINE_LOG();
            autoLineLog.LOG_NO = ctx.GetSequenceNextValue("USER_SEQ_NO");
            autoLineLog.LOG_TIME = DateTime.UtcNow;
            autoLineLog.LOG_TYPE = logType;
            autoLineLog.FROM_SYS = fromSys;
            autoLineLog.TO_SYS = toSys;
            return autoLineLog;
        }

        /// <summary>
        /// 保存产线的加工实绩
        /// </summary>
        /// <param name="json">SegmentResult列表</param>
        /// <returns>保存成功返回空串，否则返回错误原因</returns>
        public static string ParseSegmentResults(string json)
        {
            try
            {
                // A body of "null" gives null and the fixed message. Malformed JSON throws and is
                // reported through the catch.
                var segmentResults = JsonConvert.DeserializeObject<List<SegmentResult>>(json);
                if (segmentResults == null)
                    return "加工数据为空";

                using (var ctx = new CustomEntities())
                {
                    foreach (var result in segmentResults)
                    {
                        // The lookups go order, segment, lot, and the first miss returns from
                        // inside the using, so SaveChanges is never reached. For example, with
                        // three items where the second names an unknown POS_ID, the call returns
                        // that item's message and none of the three is written.
                        var order = ctx.PO_PRODUCTION_ORDER.FirstOrDefault(p => p.PO_ID == result.PO_ID);
                        if (order == null)
                            return string.Format("生产订单{0}不存在", result.PO_ID);
                        // Segment and lot are matched inside the found order's PO_NO, so a POS_ID
                        // or LOT_ID counts only if it belongs to that order.
                        var segment = ctx.PO_SEGMENT.FirstOrDefault(p => p.PO_NO == order.PO_NO && p.POS_ID == result.POS_ID);
                        if (segment == null)
                            return string.Format("生产订单{0}无工序{1}", result.PO_ID, result.POS_ID);
                        var lot = ctx.MM_LOT.FirstOrDefault(p => p.PO_NO == order.PO_NO && p.LOT_ID == result.LOT_ID);
                        if (lot == null)
                            return string.Format("生产订单{0}无批次{1}", result.PO_ID, result.LOT_ID);
                        // An unknown or empty EQP_ID does not reject the item; EQP_NO is simply
                        // left null.
                        var equipment = ctx.PM_EQUIPMENT.FirstOrDefault(p => p.EQP_ID == result.EQP_ID);

                        var srResult = new PP_SEGMENT_RESULT();
                        srResult.SR_NO = ctx.GetSequenceNextValue("PO_SEQ_NO");
                        srResult.LOT_NO = lot.LOT_NO;
                        srResult.POS_NO = segment.POS_NO;
                        srResult.EQP_NO = equipment == null ? (decimal?)null : equipment.EQP_NO;
                        //时间按本地时间接收，按UTC保存
                        srResult.ACT_START = DateTime.Parse(result.START_TIME).ToUniversalTime();
                        // An empty or null END_TIME leaves ACT_END null.
                        if (!string.IsNullOrEmpty(result.END_TIME))
                            srResult.ACT_END = DateTime.Parse(result.END_TIME).ToUniversalTime();
                        srResult.USER_ID = result.OP_USER;
                        srResult.REMARK = result.REMARK;
                        ctx.PP_SEGMENT_RESULT.Add(srResult);

                        // Produce rows are added before inspect rows, in list order, through the
                        // same helper.
                        foreach (var property in result.ProduceProperties)
                            AddSrProperty(ctx, srResult, property.PAR_ID, property.HIGH_VALUE, property.LOW_VALUE, property.STD_VALUE, property.ACTUAL_VALUE, property.REMARK);
                        foreach (var property in result.InspectProperties)
                            AddSrProperty(ctx, srResult, property.PAR_ID, property.HIGH_VALUE, property.LOW_VALUE, property.STD_VALUE, property.ACTUAL_VALUE, property.REMARK);
                    }
                    // One SaveChanges for the whole list, so the posted batch is written together
                    // or not at all.
                    ctx.SaveChanges();
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                log.Error(string.Format("产线加工数据保存失败：{0}", ex.ToString()));
                // Only the message is returned; the full exception goes to the log. An empty
                // string is the success signal, so callers test for empty, not null.
                return ex.Message;
            }
        }

        /// <summary>
        /// PRP_NO comes from PO_SEQ_NO, the same sequence as SR_NO. Both the SR_NO column and the
        /// parent navigation are set, so the row stays linked to a result saved in the same call.
        /// recValue goes into REC_VALUE.
        /// </summary>
        private static void AddSrProperty(CustomEntities ctx, PP_SEGMENT_RESULT srResult, string parId, string highValue, string lowValue, string stdValue, string recValue, string remark)
        {
            var srProperty = new PP_SR_PROPERTY();
            srProperty.PRP_NO = ctx.GetSequenceNextValue("PO_SEQ_NO");
            srProperty.SR_NO = srResult.SR_NO;
            srProperty.PP_SEGMENT_RESULT = srResult;
            srProperty.PAR_ID = parId;
            srProperty.HIGH_VALUE = highValue;
            srProperty.LOW_VALUE = lowValue;
            srProperty.STD_VALUE = stdValue;
            srProperty.REC_VALUE = recValue;
            srProperty.REMARK = remark;
            ctx.PP_SR_PROPERTY.Add(srProperty);
        }

        /// <summary>
        /// 保存产线的设备故障、报警记录
        /// </summary>
        public static void AddDownTimeRecord(List<DownTimeRecord> records)
        {
            // There is no catch here. A parse or save error propagates, and rows already added in
            // the loop are discarded with the context. EQP_ID is stored as sent, without an
            // equipment lookup.
            using (var ctx = new CustomEntities())
            {
                foreach (var record in records)
                {
                    var downTimeRec = new USER_DOWN_TIME_REC();
                    downTimeRec.REC_NO = ctx.GetSequenceNextValue("USER_SEQ_NO");
                    downTimeRec.EQP_ID = record.EQP_ID;
                    downTimeRec.REC_TIME = DateTime.Parse(record.REC_TIME).ToUniversalTime();
                    downTimeRec.ERR_REASON = record.ERR_REASON;
                    ctx.USER_DOWN_TIME_REC.Add(downTimeRec);
                }
                ctx.SaveChanges();
            }
        }
    }
}
