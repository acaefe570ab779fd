/*
 * Keeps a process-wide registry of planning sessions keyed by GUID so that no two live sessions
 * hold the same production plan, or related equipment over overlapping time windows.
 * CreateTransaction parses the request JSON and either refreshes a known session or creates a new
 * ID and hands the parsed object to VerifyTransaction. VerifyTransaction first purges expired
 * sessions, then builds a PlanningTransaction through GeneratePlanningTransaction, which loads
 * equipment rows from the database. It tests that session against every stored one with
 * CheckScheduleTransactionConflict and stores it only when there is no clash. Sessions expire 20
 * minutes after their last request, and callers receive serialized success or error objects
 * instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PrilaRo.Mes.WebServer.Services.Planning
{
    /// <summary>
    /// 计划会话
    /// </summary>
    public class PlanningTransaction
    {
        #region Fields
        /// <summary>会话ID</summary>
        private string m_transactionID;

        /// <summary>会话用户</summary>
        private string m_userId;

        /// <summary>上次请求时间</summary>
        private DateTime m_lastRequestTime;

        /// <summary>会话超时事件</summary>
        private TimeSpan m_transactionTimeout;

        /// <summary>已发布的计划集合</summary>
        private List<string> m_planCollection;

        /// <summary>已发布的资源集合</summary>
        private Dictionary<string, CustomDataModel.PM_EQUIPMENT> m_reourceCollection;

        /// <summary>计划发布起始时间</summary>
        private DateTime m_horizonStart;

        /// <summary>计划发布结束时间</summary>
        private DateTime m_horizonEnd;
        #endregion

        /// <summary>
        /// Starts the expiry clock at construction, in UTC, and creates empty plan and resource
        /// collections so they can be filled without null checks; the ID, user and horizon keep
        /// their defaults until set.
        /// </summary>
        public PlanningTransaction(TimeSpan transactionTimeout)
        {
            m_transactionTimeout = transactionTimeout;
            m_lastRequestTime = DateTime.UtcNow;
            m_planCollection = new List<string>();
            m_reourceCollection = new Dictionary<string, CustomDataModel.PM_EQUIPMENT>();
        }

        #region Properties
        /// <summary>会话ID</summary>
        public string TransactionID
        {
            get { return m_transactionID; }
            set { m_transactionID = value; }
        }

        /// <summary>会话用户</summary>
        public string UserId
        {
            get { return m_userId; }
            set { m_userId = value; }
        }

        /// <summary>上次请求时间</summary>
        public DateTime LastRequestTime
        {
            get { return m_lastRequestTime; }
            set { m_lastRequestTime = value; }
        }

        /// <summary>已发布的计划集合</summary>
        public List<string> PlanCollection
        {
            get { return m_planCollection; }
            set { m_planCollection = value; }
        }

        /// <summary>已发布的资源集合</summary>
        public Dictionary<string, CustomDataModel.PM_EQUIPMENT> ReourceCollection
        {
            get { return m_reourceCollection; }
            set { m_reourceCollection = value; }
        }

        /// <summary>计划发布起始时间</summary>
        public DateTime HorizonStart
        {
            get { return m_horizonStart; }
            set { m_horizonStart = value; }
        }

        /// <summary>计划发布结束时间</summary>
        public DateTime HorizonEnd
        {
            get { return m_horizonEnd; }
            set { m_horizonEnd = value; }
        }

        /// <summary>会话是否处于激活状态</summary>
        public bool IsTransactionAlive
        {
            // A session counts as alive while the current UTC time is within the timeout of its
            // last request; with a last request at 10:00 and a 20-minute timeout it is alive up to
            // and including 10:20:00.
            get { return DateTime.UtcNow <= (m_lastRequestTime.Add(m_transactionTimeout)); }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Moves the expiry forward by resetting the last request time to now; CreateTransaction
        /// calls this when a client sends an ID that is still registered.
        /// </summary>
        public void SetTransactionAlive()
        {
            this.LastRequestTime = DateTime.UtcNow;
        }
        #endregion

    }

    /// <summary>
    /// Holds the session registry shared by all requests; the public methods are marked
    /// Synchronized, which on static methods locks the type, so they exclude one another.
    /// </summary>
    public static class TransactionUtils
    {
        /// <summary>排产会话字典</summary>
        private static Dictionary<string, PlanningTransaction> m_planningTransactions;

        /// <summary>会话超时事件</summary>
        private static TimeSpan m_transactionTimeout;

        static TransactionUtils()
        {
            m_planningTransactions = new Dictionary<string, PlanningTransaction>();
            // TimeSpan(days, hours, minutes, seconds), so every session created here times out
            // after 20 minutes without a refresh.
            m_transactionTimeout = new TimeSpan(0, 0, 20, 0);
        }

        public static Dictionary<string, PlanningTransaction> PlanningTransactions
        {
            get { return m_planningTransactions; }
        }

        /// <summary>
        /// 创建计划会话
        /// </summary>
        /// <param name="transactionID">会话ID，如果已有则为已创建的会话</param>
        /// <param name="planningObjectJson">计划发布对象（序列化的JSON对象）</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)] // 会话字典只由一个请求同时读写
        public static string CreateTransaction(string transactionID, string planningObjectJson)
        {
            // Any exception below, such as malformed JSON or a database error, is turned into an
            // error result by the catch, so callers always get a JSON string.
            try
            {
                // The body is checked before the session lookup, so even a refresh of an existing
                // session needs a non-empty request.
                if (string.IsNullOrEmpty(planningObjectJson))
                {
                    string errorInfo = "计划请求失败，无效的请求对象！";
                    return Newtonsoft.Json.JsonConvert.SerializeObject(new PrilaRo.Mes.Planning.Common.Model.PlanningErrorResult(errorInfo));
                }

                // A registered ID is only refreshed and returned unchanged; the plans and
                // resources in this request are not checked again.
                if (!string.IsNullOrEmpty(transactionID) && m_planningTransactions.ContainsKey(transactionID))
                {
                    m_planningTransactions[transactionID].SetTransactionAlive();
                    return Newtonsoft.Json.JsonConvert.SerializeObject(new PrilaRo.Mes.Planning.Common.Model.PlanningSuccessResult(transactionID));
                }

                var planningObject = Newtonsoft.Json.JsonConvert.DeserializeObject<PrilaRo.Mes.Planning.Common.Model.PlanningObject>(planningObjectJson);
                // Besides throwing on malformed input, Json.NET returns null for a body such as
                // the literal null, which is reported here.
                if (planningObject == null)
                {
                    string errorInfo = "计划请求失败，请求对象反序列化失败！";
                    return Newtonsoft.Json.JsonConvert.SerializeObject(new PrilaRo.Mes.Planning.Common.Model.PlanningErrorResult(errorInfo));
                }

                // A fresh GUID is used whenever the given ID is empty or no longer registered, for
                // example after it expired, so the client gets a different ID back.
                string newTransactionID = Guid.NewGuid().ToString();
                string verifyTransactionInfo;
                var isSuccess = VerifyTransaction(newTransactionID, planningObject, out verifyTransactionInfo);
                if (isSuccess)
                {
                    return Newtonsoft.Json.JsonConvert.SerializeObject(new PrilaRo.Mes.Planning.Common.Model.PlanningSuccessResult(newTransactionID));
                }

                // Verification can fail without a message, and this generic "resources occupied"
                // text covers that case.
                string conflictErrorInfo = string.IsNullOrEmpty(verifyTransactionInfo)
                                               ? "调度请求失败，请求的计划资源已经被占用！"
                                               : verifyTransactionInfo;
                return Newtonsoft.Json.JsonConvert.SerializeObject(new PrilaRo.Mes.Planning.Common.Model.PlanningErrorResult(conflictErrorInfo));
            }
            catch (Exception ex)
            {
                string errorInfo = string.Format("会话创建失败，异常原因：{0}", ex.Message);
                return Newtonsoft.Json.JsonConvert.SerializeObject(new PrilaRo.Mes.Planning.Common.Model.PlanningErrorResult(errorInfo));
            }
        }

        /// <summary>
        /// 撤销计划会话
        /// </summary>
        /// <param name="transactionID">会话ID</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)] // 会话字典只由一个请求同时读写
        public static string CancelTransaction(string transactionID)
        {
            try
            {
                // Removing an unknown ID still reports success, so repeated cancels are harmless;
                // a null ID makes ContainsKey throw, and the catch returns an error result.
                if (m_planningTransactions != null && m_planningTransactions.ContainsKey(transactionID))
                {
                    m_planningTransactions.Remove(transactionID);
                }

                return Newtonsoft.Json.JsonConvert.SerializeObject(new PrilaRo.Mes.Planning.Common.Model.PlanningSuccessResult());
            }
            catch (Exception ex)
            {
                string errorInfo = string.Format("会话创建失败，异常原因：{0}", ex.Message);
                return Newtonsoft.Json.JsonConvert.SerializeObject(new PrilaRo.Mes.Planning.Common.Model.PlanningErrorResult(errorInfo));
            }
        }

        /// <summary>
        ///  验证排产会话
        /// </summary>
        /// <param name="transactionID">会话ID</param>
        /// <param name="planningObject">排产对象</param>
        /// <param name="errorInfo">排产对象</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)] // 会话字典只由一个请求同时读写
        public static bool VerifyTransaction(string transactionID, PrilaRo.Mes.Planning.Common.Model.PlanningObject planningObject, out string errorInfo)
        {
            // Expired sessions are removed first so they neither block the new request nor pile
            // up; the ToList snapshot is needed because removing entries while enumerating the
            // dictionary itself would throw.
            errorInfo = string.Empty;
            var timeOutTransactions = m_planningTransactions.Where(p => p.Value.IsTransactionAlive == false).ToList();
            if (timeOutTransactions.Any())
            {
                foreach (var item in timeOutTransactions)
                {
                    m_planningTransactions.Remove(item.Key);
                }
            }

            var planningTransaction = GeneratePlanningTransaction(transactionID, planningObject);
            if (planningTransaction == null)
            {
                return false;
            }

            // The check runs before the new session is added, so it is never compared with itself.
            bool isConflict = CheckScheduleTransactionConflict(planningTransaction, out errorInfo);
            if (isConflict)
            {
                return false;
            }

            // Dictionary.Add throws on a duplicate key; CreateTransaction always passes a newly
            // generated GUID here.
            m_planningTransactions.Add(transactionID, planningTransaction);
            return true;
        }

        #region Private methods

        /// <summary>
        /// Copies the request fields into a new session and maps each resource ID to its equipment
        /// row; empty IDs, repeats and IDs without a matching row are skipped, so the session may
        /// hold fewer resources than the request listed.
        /// </summary>
        private static PlanningTransaction GeneratePlanningTransaction(string transactionID, PrilaRo.Mes.Planning.Common.Model.PlanningObject planningObject)
        {
            var planningTransaction = new PlanningTransaction(m_transactionTimeout);
            planningTransaction.TransactionID = transactionID;
            planningTransaction.UserId = planningObject.UserId;
            planningTransaction.HorizonStart = planningObject.HorizonStart;
            planningTransaction.HorizonEnd = planningObject.HorizonEnd;
            planningTransaction.PlanCollection = planningObject.ProducePlans;

            if (planningObject.ResourceLimits.Any())
            {
                // The database context is opened only when resource IDs were sent, and it is
                // disposed after the loop.
                using (var entities = new CustomDataModel.CustomEntities())
                {
                    foreach (var resourceLimit in planningObject.ResourceLimits)
                    {
                        if (string.IsNullOrEmpty(resourceLimit))
                        {
                            continue;
                        }

                        if (planningTransaction.ReourceCollection.ContainsKey(resourceLimit))
                        {
                            continue;
                        }

                        // Takes the first row whose EQP_ID matches; further rows with the same ID
                        // are ignored.
                        var equipment = entities.PM_EQUIPMENT.Where(p => p.EQP_ID == resourceLimit).FirstOrDefault();
                        if (equipment == null)
                        {
                            continue;
                        }

                        planningTransaction.ReourceCollection.Add(resourceLimit, equipment);
                    }
                }
            }

            return planningTransaction;
        }

        /// <summary>
        /// Compares the new session with each stored one and stops at the first clash, putting that
        /// session's user into errorInfo. A shared plan ID is a conflict whatever the dates are.
        /// Related resources are a conflict only if the horizons also overlap.
        /// </summary>
        private static bool CheckScheduleTransactionConflict(PlanningTransaction transaction, out string errorInfo)
        {
            errorInfo = string.Empty;
            if (m_planningTransactions == null || m_planningTransactions.Count <= 0)
            {
                return false;
            }

            foreach (var planningTransaction in m_planningTransactions.Values)
            {
                var conflictLevel0 = false;
                var conflictLevel1 = false;
                var isTimeConflict = false;

                // Plan level: any order ID present in both lists clashes, for example new
                // ["P1","P2"] against existing ["P2"].
                if (transaction.PlanCollection.Any() && planningTransaction.PlanCollection.Any())
                {
                    foreach (var orderId in transaction.PlanCollection)
                    {
                        if (planningTransaction.PlanCollection.Any(p => p == orderId))
                        {
                            conflictLevel0 = true;
                            errorInfo = string.Format("计划请求失败，请求的生产计划已经被占用, 当前占用用户：{0}.", planningTransaction.UserId);
                            return conflictLevel0;
                        }
                    }
                }

                // 检查Resource是否冲突，如果Resource冲突的话，检查时间段是否冲突
                if (transaction.ReourceCollection.Any() && planningTransaction.ReourceCollection.Any())
                {
                    // 只要检查当前计划的最高级别的Resource是否与已发布的最高级别的Resource是否冲突即可
                    // 如果最高级别的Resource存在冲突，则计划资源存在冲突，然后只要进一步判断时间段是否存在冲突即可
                    foreach (var resourceLimit in transaction.ReourceCollection.Values)
                    {
                        // Two resources are related when either EQP_RTID is a prefix of the other,
                        // checked in both directions; for example "AB" and "ABC" are related,
                        // while "AB" and "AC" are not.
                        if (planningTransaction.ReourceCollection.Values.Any(p => p.EQP_RTID.StartsWith(resourceLimit.EQP_RTID)))
                            conflictLevel1 = true;
                        if (planningTransaction.ReourceCollection.Values.Any(p => resourceLimit.EQP_RTID.StartsWith(p.EQP_RTID)))
                            conflictLevel1 = true;
                    }
                }
                else
                {
                    // If either session lists no resources, it is treated as touching all
                    // resources, so only the time check decides.
                    conflictLevel1 = true;
                }

                // 计划资源存在冲突，检查计划的计划时间是否存在冲突
                if (conflictLevel1)
                {
                    // 如果计划上次地时间段在当前已发布的计划的时间段之后或之前，判定计划错开，反之则计划冲突
                    isTimeConflict = transaction.HorizonEnd > planningTransaction.HorizonStart && transaction.HorizonStart < planningTransaction.HorizonEnd;
                    // The test is a strict overlap, so windows that only touch do not clash: new
                    // 08:00–12:00 against existing 12:00–16:00 gives 12:00 > 12:00, which is
                    // false, while 08:00–13:00 would conflict.
                    if (isTimeConflict)
                    {
                        errorInfo = string.Format("计划请求失败，请求的计划资源已经被占用, 当前占用用户：{0}.", planningTransaction.UserId);
                        return true;
                    }
                }
            }

            // Reached only when no stored session clashed on plans or on resources and time.
            return false;
        }

        #endregion
    }
}
