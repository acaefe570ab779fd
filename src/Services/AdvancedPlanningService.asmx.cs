/*
 * Exposes production planning as ASMX web methods that take and return JSON strings. A client
 * reserves resources with CreatePlanningTransaction, runs the engine with StartPlanningEngine
 * under the same transaction ID, and releases the reservation with CancelPlanningTransaction.
 * QueryPlanningResult reads results without any transaction. State shared between calls lives in
 * TransactionUtils.PlanningTransactions, keyed by transaction ID. Rejections from the service's
 * own checks come back as a serialized PlanningErrorResult rather than an exception, so callers
 * must inspect the JSON to tell success from rejection.
 */
using System.Web;
using System.Web.Services;
using System.Data.SqlClient;
using Newtonsoft.Json;
using PrilaRo.Mes.Planning.Common;
using PrilaRo.Mes.Planning.Common.Model;
using PrilaRo.Mes.WebServer.Services.Planning;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// ScriptService lets script clients call these web methods in addition to SOAP clients.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class AdvancedPlanningService : System.Web.Services.WebService
    {
        /// <summary>
        /// 提交计划请求事务，验证计划资源是否可用，并为计划请求保留占用转换资源。
        /// </summary>
        /// <param name="transactionID">计划请求事务会话编码。</param>
        /// <param name="scheduleObjectJson">计划请求对象。</param>
        /// <returns>返回请求对象的JSON序列化内容。</returns>
        [WebMethod]
        public string CreatePlanningTransaction(string transactionID,string scheduleObjectJson)
        {
            // Validation and reservation are handled entirely by TransactionUtils, and its result
            // string is passed through unchanged.
            return TransactionUtils.CreateTransaction(transactionID, scheduleObjectJson);
        }

        /// <summary>
        /// 取消一个计划资源事务，释放计划资源的占有状态。
        /// </summary>
        /// <param name="transactionID">取消计划资源事务会话编码。</param>
        [WebMethod]
        public string CancelPlanningTransaction(string transactionID)
        {
            // Releasing the reservation is left to TransactionUtils, and its result string is
            // returned as is.
            return TransactionUtils.CancelTransaction(transactionID);
        }
        
        /// <summary>
        /// 启动高级生产计划制定引擎，制定生产计划。
        /// </summary>
        /// <param name="transactionID">高级计划制定请求事务会话编码。</param>
        /// <param name="planningObject">高级计划数据传输对象的JSON序列化内容。</param>
        /// <returns>返回高级计划的JSON序列化内容。</returns>
        [System.Web.Services.WebMethod]
        public string StartPlanningEngine(string transactionID,string planningObject)
        {
            // The cheap argument checks come first, then the parsed plan list, and only then the
            // transaction table, so a malformed request never touches the reservations.
            if (string.IsNullOrEmpty(transactionID))
            {
                string transactionIdNull = "高级计划事务会话编码为空，计划请求被拒绝！";
                return JsonConvert.SerializeObject(new PlanningErrorResult(transactionIdNull));
            }

            if (string.IsNullOrEmpty(planningObject))
            {
                string planningObjectNull = "无效的计划请求，计划请求不能为空！";
                return JsonConvert.SerializeObject(new PlanningErrorResult(planningObjectNull));
            }

            //反序列化计划请求的JSON序列化内容
            PlanningObject planning = JsonConvert.DeserializeObject<PlanningObject>(planningObject);
            // A request whose ProducePlans is missing or empty gets the same rejection message as
            // an empty request string.
            if (planning.ProducePlans == null || !(planning.ProducePlans.Count>0))
            {
                string planningObjectNull = "无效的计划请求，计划请求不能为空！";
                return JsonConvert.SerializeObject(new PlanningErrorResult(planningObjectNull));
            }

            //验证计划事务的有效性
            if (TransactionUtils.PlanningTransactions.ContainsKey(transactionID))
            {
                TransactionUtils.PlanningTransactions[transactionID].SetTransactionAlive();
            }
            else
            {
                string resultDetails = string.Empty;
                if(!TransactionUtils.VerifyTransaction(transactionID, planning, out resultDetails))
                {
                    // When VerifyTransaction supplies no detail, the rejection falls back to a
                    // message saying the requested resources are already occupied.
                    string invalidTransactionDetail=string.IsNullOrEmpty(resultDetails)?"计划请求失败，请求的计划资源已经被占用！":resultDetails;
                    return JsonConvert.SerializeObject(new PlanningErrorResult(invalidTransactionDetail));
                }
            }
            
            //实例化高级计划制定引擎
            PlanningEngine engine = new PlanningEngine();
            //执行计划制定
            PlanningResult scheduleResult = engine.ExecuteSchedule(planning);
            //构造JSON序列化设置
            JsonSerializerSettings jsonSetting = new JsonSerializerSettings()
            {
                //启动内容格式化，便于shell来解析
                Formatting = Formatting.Indented,
                //循环引用处理方式设置为序列化引用标识
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                //处理引用为$id/$ref标识方式
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                //按需输出类型名称
                TypeNameHandling = TypeNameHandling.Auto,
                //忽略null值
                NullValueHandling = NullValueHandling.Ignore
            };
            //序列化计划结果为JSON内容
            string result = JsonConvert.SerializeObject(scheduleResult,jsonSetting);
            //返回序列化内容
            return result;
        }

        /// <summary>
        /// 查询生产计划
        /// </summary>
        /// <param name="planningObject">查询条件</param>
        /// <returns>返回生产计划结果</returns>
        [System.Web.Services.WebMethod]
        public string QueryPlanningResult(string planningObject)
        {
            // Unlike StartPlanningEngine, this method takes no transaction ID and neither checks
            // nor refreshes any reservation.
            if (string.IsNullOrEmpty(planningObject))
            {
                string planningObjectNull = "无效的查询请求，查询请求不能为空！";
                return JsonConvert.SerializeObject(new PlanningErrorResult(planningObjectNull));
            }

            //反序列化计划请求的JSON序列化内容
            PlanningObject planning = JsonConvert.DeserializeObject<PlanningObject>(planningObject);
            // The parsed object must report itself both valid and in query mode, and failing
            // either check gives the same rejection.
            if (!planning.IsValid || !planning.IsQueryMode)
            {
                string planningObjectNull = "无效的查询请求，查询请求内容不合法！";
                return JsonConvert.SerializeObject(new PlanningErrorResult(planningObjectNull));
            }

            //实例化高级计划制定引擎
            PlanningEngine engine = new PlanningEngine();
            //执行计划查询
            PlanningResult scheduleResult = engine.QuerySchedule(planning);
            //构造JSON序列化设置
            JsonSerializerSettings jsonSetting = new JsonSerializerSettings()
            {
                //启动内容格式化，便于shell来解析
                Formatting = Formatting.Indented,
                //循环引用处理方式设置为序列化引用标识
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                //处理引用为$id/$ref标识方式
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                //按需输出类型名称
                TypeNameHandling = TypeNameHandling.Auto,
                //忽略null值
                NullValueHandling = NullValueHandling.Ignore
            };
            //序列化计划结果为JSON内容
            string result = JsonConvert.SerializeObject(scheduleResult, jsonSetting);
            //返回序列化内容
            return result;
        }
    }

    /// <summary>
    /// Plain data holder with auto-properties. Nothing here fills, checks or relates the quantities
    /// and ratios, so ScrapRatio is not derived from ScrapQuantity and TotalQuantity by this class.
    /// </summary>
    public class InspectStatisModel
    {
        public string ParameterType
        {
            get;
            set;
        }
        public int TotalQuantity
        {
            get;
            set;
        }

        public int ScrapQuantity
        {
            get;
            set;
        }

        public decimal ThresholdRatio
        {
            get;
            set;
        }
        public decimal ScrapRatio
        {
            get;
            set;
        }
    }
}
