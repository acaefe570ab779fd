/*
 * Exposes SOAP web methods for a production line: a connectivity test, a receiver for segment
 * results, a receiver for downtime records, and a generator that builds sample segment results
 * from a production order. The segment-result receiver stores each request and its JSON reply in
 * one log table row. Both receivers answer with a serialized ResponseResult: STATUS is "Y" on
 * success, or "N" with ERROR_MSG set on failure. Parsing and storage of the submitted data happen
 * in AutoLineUtils, while this class wraps those calls in logging, status building and
 * serialization.
 */
using System.Web.Services;
using PrilaRo.Mes.CustomDataModel;
using PrilaRo.Mes.Business.Service.AutoLineSupport;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// 产线数据获取接口
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class AutoLineService : System.Web.Services.WebService
    {
        /// <summary>
        /// Logger named after the declaring type and shared by all instances; PostSegmentResults
        /// writes each raw request to it before doing anything else.
        /// </summary>
        public static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// 产线接口测试
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string HelloWorld()
        {
            // A fixed reply lets a caller check that the service answers without touching the
            // database.
            return "Hello World";
        }


        /// <summary>
        /// 产线加工数据提交接收方法
        /// </summary>
        /// <param name="requestObj">加工数据</param>
        /// <returns></returns>
        [WebMethod(Description = "加工过程汇报")]
        public string PostSegmentResults(string requestObj)
        {
            // Logged first so the raw payload is kept in the log even if a later step throws.
            log.InfoFormat("接收到加工数据 ： {0}",requestObj);

            var responseResult = new ResponseResult();
            using (var ctx = new CustomEntities())
            {
                // The log row is built before parsing and holds the raw request in CONT_DETAIL; it
                // is added and saved only once the reply is known, so request and reply land in
                // the same row.
                var autoLineLog = AutoLineUtils.GetAutoLineLog(ctx, "auto", "PillBox", "MES");
                autoLineLog.CONT_DETAIL = requestObj;

                // ParseSegmentResults reports failure through its return value: an empty string
                // means success and any other text becomes ERROR_MSG. There is no catch here, so
                // an exception from parsing or saving leaves the method and no log row is saved.
                string errorMsg = AutoLineUtils.ParseSegmentResults(requestObj);
                string jsonStr = string.Empty;
                if (errorMsg.Length > 0)
                {
                    // Failure path: reply with N and the message, store the same JSON in the log
                    // row, save, then return.
                    responseResult.STATUS = "N";
                    responseResult.ERROR_MSG = errorMsg;
                    jsonStr = JsonConvert.SerializeObject(responseResult);
                    autoLineLog.CONT_RESPONSE = jsonStr;
                    ctx.USER_IF_AUTOLINE_LOG.Add(autoLineLog);
                    ctx.SaveChanges();
                    return jsonStr;
                }
                // The success path mirrors the failure path, with STATUS Y and an empty message.
                responseResult.STATUS = "Y";
                responseResult.ERROR_MSG = string.Empty;
                jsonStr = JsonConvert.SerializeObject(responseResult);
                autoLineLog.CONT_RESPONSE = jsonStr;
                ctx.USER_IF_AUTOLINE_LOG.Add(autoLineLog);
                ctx.SaveChanges();
                return jsonStr;
            }
        }



        /// <summary>
        /// 设备故障、报警提交方法
        /// </summary>
        /// <param name="requestObj">设备故障数据</param>
        /// <returns></returns>
        [WebMethod(Description = "故障报警汇报")]
        public string PostDownTimeRecords(string requestObj)
        {
            var responseResult = new ResponseResult();
            try
            {
                // A null or empty body is answered with N without attempting to deserialize.
                if (string.IsNullOrEmpty(requestObj))
                {
                    responseResult.STATUS = "N";
                    responseResult.ERROR_MSG = "故障报警数据为空";
                    return JsonConvert.SerializeObject(responseResult);
                }

                // The body must be a JSON array of DownTimeRecord objects; a single object or
                // malformed JSON throws, and the catch turns that into an N reply.
                var dtrFacts = JsonConvert.DeserializeObject<List<DownTimeRecord>>(requestObj);
                AutoLineUtils.AddDownTimeRecord(dtrFacts);
                responseResult.STATUS = "Y";
                responseResult.ERROR_MSG = "";
                return JsonConvert.SerializeObject(responseResult);
            }
            catch (Exception ex)
            {
                responseResult.STATUS = "N";
                // The full exception text, including the stack trace, goes back to the caller in
                // ERROR_MSG.
                responseResult.ERROR_MSG = ex.ToString();
                return JsonConvert.SerializeObject(responseResult);
            }
        }

        /// <summary>
        /// 数据产生器（静态）
        /// </summary>
        /// <param name="requestStr"></param>
        /// <returns></returns>
        [WebMethod(Description = "测试接口")]
        public string GeneraterData(string requestStr)
        {
            // Produces one SegmentResult per pair of material lot and production segment, so 2
            // lots and 3 segments give 6 results. Each result carries the segment's test
            // parameters as both produce and inspect properties. A null request string or a null
            // lot, segment or parameter list throws.
            var productionOrder = JsonConvert.DeserializeObject<ProductionOrder>(requestStr);

            var segmentResults = new List<SegmentResult>();
            foreach (var materialLot in productionOrder.MaterialLots)
            {
                foreach (var productionSegment in productionOrder.ProductionSegments)
                {
                    var result = new SegmentResult();
                    result.PO_ID = productionOrder.PO_ID;
                    result.POS_ID = productionSegment.POS_ID;
                    result.LOT_ID = materialLot.LOT_ID;
                    // Date drops the time part, so START_TIME is 00:00:00 today and END_TIME is
                    // 00:00:00 the following day.
                    result.START_TIME = DateTime.Now.Date.ToString("yyyy-MM-dd HH:mm:ss");
                    result.END_TIME = DateTime.Now.Date.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
                    // Every generated result gets the same fixed equipment id.
                    result.EQP_ID = "EQP_001";

                    var produceProperties = new List<SegmentResultProduceProperty>();
                    var inspectProperties = new List<SegmentResultInspectPropert>();

                    foreach (var testParameter in productionSegment.TestParameters)
                    {
                        var produceProperty = new SegmentResultProduceProperty();
                        produceProperty.PAR_ID = testParameter.PAR_ID;
                        produceProperty.PAR_NAME = testParameter.PAR_NAME;
                        produceProperty.HIGH_VALUE = testParameter.HIGH_VALUE;
                        produceProperty.LOW_VALUE = testParameter.LOW_VALUE;
                        produceProperty.STD_VALUE = testParameter.STD_VALUE;
                        // Placeholder text stands where a measured value would go, for both
                        // property kinds.
                        produceProperty.ACTUAL_VALUE = "实测值";
                        produceProperty.REMARK = testParameter.REMARK;
                        produceProperties.Add(produceProperty);

                        // The inspect property carries PAR_NO, TEST_ID and TEST_NAME in addition
                        // to the fields copied into the produce property.
                        var inspectProperty = new SegmentResultInspectPropert();
                        inspectProperty.PAR_NO = testParameter.PAR_NO;
                        inspectProperty.TEST_ID = testParameter.TEST_ID;
                        inspectProperty.TEST_NAME = testParameter.TEST_NAME;
                        inspectProperty.PAR_ID = testParameter.PAR_ID;
                        inspectProperty.PAR_NAME = testParameter.PAR_NAME;
                        inspectProperty.HIGH_VALUE = testParameter.HIGH_VALUE;
                        inspectProperty.LOW_VALUE = testParameter.LOW_VALUE;
                        inspectProperty.STD_VALUE = testParameter.STD_VALUE;
                        inspectProperty.ACTUAL_VALUE = "实测值";
                        inspectProperty.REMARK = testParameter.REMARK;
                        inspectProperties.Add(inspectProperty);

                    }
                    result.ProduceProperties = produceProperties;
                    result.InspectProperties = inspectProperties;
                    segmentResults.Add(result);
                }
            }

            // SerializeObject without formatting options yields compact single-line JSON.
            var beautyJsonStr = JsonConvert.SerializeObject(segmentResults);
            return beautyJsonStr;
        }
    }
}
