/*
 * Receives production plans from the ERP side and sends production reports back. The plans are
 * stored in IF_ERP_SIMP_PLAN, and the messages travel as XML through XmlSerializeUtil and
 * TibcoUtils. ProcessProducePlan validates an incoming plan and inserts or updates the row keyed
 * by AUFPL and APLZL. When VBKZ is "D", it also cancels the plan's linked production orders, all
 * in one SaveChanges. PostProductionReport builds a report from a stored plan and its orders,
 * posts it, and records the exchange through AddInterfaceLog. It then unwraps the two-level XML
 * response into a CommonResponse. The static constructor fixes the routing IDs once, from app
 * settings or defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using PrilaRo.Mes.CustomDataModel;
using System.Reflection;
using System.Xml.Serialization;

namespace PrilaRo.Mes.WebServer.Services.ERPSupport
{
    public static class ERPDataUtils
    {
        /// <summary>
        /// Codes written to ERPResponse.RESCODE by GenerateSuccessResult ("S") and
        /// GenerateErrorResult ("E").
        /// </summary>
        public class ResponeResult
        {
            public const string Success = "S";
            public const string Error = "E";
        }

        public class InterfaceMessageType
        {
            public const string ProducePlan = "PLAN";
            public const string ProductReport = "REP";
        }

        public class InterfaceDirection
        {
            public const string Send = "S";
            public const string Receive = "R";
        }

        public class InterfaceMessageStatus
        {
            public const string New = "N";
            public const string Cancel = "O";
            public const string Error = "E";
            public const string Finish = "F";
        }

        /// <summary>
        /// ProcessProducePlan accepts an update only while a stored plan is New or Expanded; a "D"
        /// request sets Cancel whatever the current status.
        /// </summary>
        public class SimplePlanStatus
        {
            public const string New = "N";
            public const string Expanded = "E";
            public const string Actived = "A";
            public const string Finish = "F";
            public const string Cancel = "C";
        }

        /// <summary>
        /// The log4net logger is named after ERPDataUtils; AddInterfaceLog falls back to it when
        /// the database log cannot be written.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// These "NULL" initial values are always replaced by the static constructor before any
        /// method here can read them.
        /// </summary>
        private static string s_intfERPOrganizationID = "NULL";
        private static string s_intfERPInfoSystemID = "NULL";
        private static string s_intfERPOperationName = "NULL";
        private static string s_intfMESOrganizationID = "NULL";
        private static string s_intfMESInfoSystemID = "NULL";

        /// <summary>
        /// Tags put at the start of log4net lines so that a trace shows which interface produced
        /// it.
        /// </summary>
        private static string s_tracePlanHeader = "ERP生产计划接口";
        private static string s_traceReportHeader = "ERP生产报工接口";

        /// <summary>
        /// Runs once per application domain before first use, so setting changes only take effect
        /// after a restart; a missing or empty setting falls back to the literal default.
        /// </summary>
        static ERPDataUtils()
        {
            string tibco_erp_org_id = WebConfigurationManager.AppSettings["TIBCO_ERP_ORG_ID"];
            string tibco_erp_sys_id = WebConfigurationManager.AppSettings["TIBCO_ERP_SYS_ID"];
            string tibco_erp_func_id = WebConfigurationManager.AppSettings["TIBCO_ERP_FUNC_ID"];
            string tibco_mes_org_id = WebConfigurationManager.AppSettings["TIBCO_MES_ORG_ID"];
            string tibco_mes_sys_id = WebConfigurationManager.AppSettings["TIBCO_MES_SYS_ID"];

            s_intfERPOrganizationID = (string.IsNullOrEmpty(tibco_erp_org_id) ? "ERPORG01" : tibco_erp_org_id);
            s_intfERPInfoSystemID = (string.IsNullOrEmpty(tibco_erp_sys_id) ? "SAP" : tibco_erp_sys_id);
            s_intfERPOperationName = (string.IsNullOrEmpty(tibco_erp_func_id) ? "ZINT_RECEIVE_MES" : tibco_erp_func_id);
            s_intfMESOrganizationID = (string.IsNullOrEmpty(tibco_mes_org_id) ? "MESORG01" : tibco_mes_org_id);
            s_intfMESInfoSystemID = (string.IsNullOrEmpty(tibco_mes_sys_id) ? "MES" : tibco_mes_sys_id);
        }

        public static void ProcessProducePlan(ERPSimplePlan simplePlan)
        {
            CheckProducePlan(simplePlan);

            // The comparison ignores case, so "d" also cancels.
            bool isNeedCancel = string.Equals(simplePlan.VBKZ, "D", StringComparison.CurrentCultureIgnoreCase);

            CustomEntities db = new CustomEntities();
            // AUFPL plus APLZL identify a plan; if several rows match, only the first returned is
            // updated.
            IF_ERP_SIMP_PLAN planEntity = db.IF_ERP_SIMP_PLAN.FirstOrDefault(p => p.AUFPL == simplePlan.AUFPL && p.APLZL == simplePlan.APLZL);
            // For example, a stored row with status "A" and an incoming VBKZ of "U" throws here,
            // while the same row with VBKZ "D" goes on to be cancelled.
            if (planEntity != null && !isNeedCancel && (planEntity.STATUS != SimplePlanStatus.New && planEntity.STATUS != SimplePlanStatus.Expanded) )
            {
                string errorMsg = string.Format("计划（网络编码：{0}，计数器：{1}）已经存在，并且非新建或展开状态，无法进行更新！", simplePlan.AUFPL, simplePlan.APLZL);
                throw new Exception(errorMsg);
            }

            // This is called before a new entity is created, so a null planEntity tells
            // GetReallyVBKZ that no row is stored yet, and it answers "I".
            string reallyVBKZ = GetReallyVBKZ(simplePlan, planEntity);

            if (planEntity == null)
            {
                planEntity = new IF_ERP_SIMP_PLAN();
                // PLAN_NO comes from the USER_SEQ_NO sequence, which AddInterfaceLog also draws
                // from; PLAN_ID is "PP" plus the local clock to the second.
                planEntity.PLAN_NO = db.GetSequenceNextValue("USER_SEQ_NO");
                planEntity.PLAN_ID = string.Format("PP{0}", DateTime.Now.ToString("yyMMddHHmmss"));
                planEntity.STATUS = SimplePlanStatus.New;
                planEntity.CREATE_TIME = DateTime.UtcNow;
                planEntity.CREATE_USER = "SAP";
                db.IF_ERP_SIMP_PLAN.Add(planEntity);
            }

            // Every mapped field is overwritten even when unchanged; STATUS is left alone on
            // updates, so an updated row stays New or Expanded.
            planEntity.PSPID = simplePlan.PSPID;
            planEntity.ZPOST = simplePlan.ZPOST;
            planEntity.PISID = simplePlan.PISID;
            planEntity.POST1= simplePlan.POST1;
            planEntity.AUFPL = simplePlan.AUFPL;
            planEntity.KTEXT = simplePlan.KTEXT;
            planEntity.APLZL = simplePlan.APLZL;
            planEntity.LTXA1 = simplePlan.LTXA1;
            planEntity.ZWCBZ = simplePlan.ZWCBZ;
            planEntity.ZJFW = simplePlan.ZJFW;
            planEntity.NTANF = simplePlan.NTANF;
            planEntity.NTEND = simplePlan.NTEND;
            planEntity.ARBPL = simplePlan.ARBPL;
            planEntity.ZZCDDW = simplePlan.ZZCDDW;
            planEntity.USR00 = simplePlan.USR00;
            // The stored VBKZ is the value from GetReallyVBKZ, not the raw incoming code.
            planEntity.VBKZ = reallyVBKZ;
            planEntity.UPDATE_TIME=DateTime.UtcNow;
            planEntity.UPDATE_USER = "SAP";

            if (isNeedCancel)
            {
                planEntity.STATUS = SimplePlanStatus.Cancel;

                string cancelReasonRemark = "根据SAP接口取消";
                // The reason is appended after a semicolon, so an existing remark "abc" becomes
                // "abc;" followed by the reason text.
                planEntity.REMARK = string.IsNullOrEmpty(planEntity.REMARK) ? cancelReasonRemark : string.Format("{0};{1}", planEntity.REMARK, cancelReasonRemark);

                // Orders link to a plan through EXT_QTY01 holding PLAN_NO; only orders in status
                // "N" or "C" are moved to "O", and others keep their status.
                List<PO_PRODUCTION_ORDER> poList = db.PO_PRODUCTION_ORDER.Where(p => p.EXT_QTY01 == planEntity.PLAN_NO && (p.STATUS == "N" || p.STATUS == "C")).ToList();
                if (poList.Count() > 0)
                {
                    foreach (PO_PRODUCTION_ORDER order in poList)
                    {
                        // Each cancelled order gets a history row recording its status before and
                        // after.
                        PO_PO_STATUS_RECORD rec = new PO_PO_STATUS_RECORD();
                        rec.REC_NO = db.GetSequenceNextValue("PO_SEQ_NO");
                        rec.PO_NO = order.PO_NO;
                        rec.PRED_STATUS = order.STATUS;
                        rec.SUCC_STATUS = "O";
                        rec.UPDATE_TIME = DateTime.UtcNow;
                        rec.UPDATE_USER = "SAP";
                        db.PO_PO_STATUS_RECORD.Add(rec);

                        order.STATUS = "O";
                    }
                }
            }

            // One save commits the plan, the status records and the order changes together; any
            // exception thrown earlier leaves the database untouched and reaches the caller.
            db.SaveChanges();

        }

        /// <summary>
        /// Throws on the first of seven required fields that is null or empty, with a message
        /// naming it; the other fields may be empty.
        /// </summary>
        public static void CheckProducePlan(ERPSimplePlan simplePlan)
        {
            if (simplePlan == null)
                throw new Exception("无效的计划对象，不符合接口约定格式！");
            if (string.IsNullOrEmpty(simplePlan.PSPID))
                throw new Exception("无效的计划对象，ERP项目编码[PSPID]不能为空！");
            if (string.IsNullOrEmpty(simplePlan.ZPOST))
                throw new Exception("无效的计划对象，项目描述[ZPOST]不能为空！");
            if (string.IsNullOrEmpty(simplePlan.PISID))
                throw new Exception("无效的计划对象，二层WBS编码[PISID]不能为空！");
            if (string.IsNullOrEmpty(simplePlan.POST1))
                throw new Exception("无效的计划对象，二层WBS描述[POST1]不能为空！");
            if (string.IsNullOrEmpty(simplePlan.AUFPL))
                throw new Exception("无效的计划对象，网络编码[AUFPL]不能为空！");
            if (string.IsNullOrEmpty(simplePlan.KTEXT))
                throw new Exception("无效的计划对象，网络编码描述[KTEXT]不能为空！");
            if (string.IsNullOrEmpty(simplePlan.APLZL))
                throw new Exception("无效的计划对象，计数器[APLZL]不能为空！");
        }

        /// <summary>
        /// Maps the incoming change flag to the one to store. Empty gives "", and any code other
        /// than "U" (any case) is returned as is. "U" with no stored row gives "I". Otherwise it
        /// gives "U" if any field differs, else the stored VBKZ. Example: an incoming "u" whose
        /// fields all match a row stored with "I" returns "I".
        /// </summary>
        public static string GetReallyVBKZ(ERPSimplePlan simplePlan, IF_ERP_SIMP_PLAN planEntity)
        {
            if (simplePlan == null || string.IsNullOrEmpty(simplePlan.VBKZ))
            {
                return string.Empty;    // 默认状态
            }

            if (!string.Equals(simplePlan.VBKZ, "U", StringComparison.CurrentCultureIgnoreCase))
            {
                return simplePlan.VBKZ; // 不为U的代码需要返回原代码
            }

            if (planEntity == null)
            {
                return "I"; // 没有记录需要改为新增代码返回
            }

            // string.Equals here is case-sensitive and ordinal, so a difference only in letter
            // case also counts as a change.
            if (!string.Equals(simplePlan.PSPID, planEntity.PSPID)) return "U";
            if (!string.Equals(simplePlan.ZPOST, planEntity.ZPOST)) return "U";
            if (!string.Equals(simplePlan.PISID, planEntity.PISID)) return "U";
            if (!string.Equals(simplePlan.POST1, planEntity.POST1)) return "U";
            if (!string.Equals(simplePlan.AUFPL, planEntity.AUFPL)) return "U";
            if (!string.Equals(simplePlan.KTEXT, planEntity.KTEXT)) return "U";
            if (!string.Equals(simplePlan.APLZL, planEntity.APLZL)) return "U";
            if (!string.Equals(simplePlan.LTXA1, planEntity.LTXA1)) return "U";
            if (!string.Equals(simplePlan.ZWCBZ, planEntity.ZWCBZ)) return "U";
            if (!string.Equals(simplePlan.ZJFW, planEntity.ZJFW)) return "U";
            if (!string.Equals(simplePlan.NTANF, planEntity.NTANF)) return "U";
            if (!string.Equals(simplePlan.NTEND, planEntity.NTEND)) return "U";
            if (!string.Equals(simplePlan.ARBPL, planEntity.ARBPL)) return "U";
            if (!string.Equals(simplePlan.ZZCDDW, planEntity.ZZCDDW)) return "U";
            if (!string.Equals(simplePlan.USR00, planEntity.USR00)) return "U";
            else return planEntity.VBKZ;

        }

        /// <summary>
        /// Never throws: every failure, including exceptions, becomes a CommonResponse with STATUS
        /// "N" and an ERROR_MSG, and only a confirmed success gives "Y".
        /// </summary>
        public static PrilaRo.Mes.Web.Models.CommonResponse PostProductionReport(decimal planNumber)
        {
            try
            {
                CustomEntities db = new CustomEntities();
                IF_ERP_SIMP_PLAN planEntity=db.IF_ERP_SIMP_PLAN.Where(p=>p.PLAN_NO==planNumber).FirstOrDefault();
                if(planEntity==null)
                {
                    string errorText = string.Format("无法匹配到指定的生产计划！");
                    return new PrilaRo.Mes.Web.Models.CommonResponse() { STATUS = "N", ERROR_MSG = errorText };
                }

                // Unlike the cancel path, this takes the plan's orders in any status.
                List<PO_PRODUCTION_ORDER> poList = db.PO_PRODUCTION_ORDER.Where(p => p.EXT_QTY01 == planEntity.PLAN_NO).ToList();
                if(poList==null || poList.Count()<=0)
                {
                    string errorText = string.Format("当前生产计划没有有效的展开工单！");
                    return new PrilaRo.Mes.Web.Models.CommonResponse() { STATUS = "N", ERROR_MSG = errorText };
                }

                ERPSimpleReportItem item = new ERPSimpleReportItem();
                item.AUFPL = planEntity.AUFPL;
                item.APLZL = planEntity.APLZL;
                // Stored UTC times are converted to server local time and formatted as dates,
                // giving an empty string when unset.
                item.ISDD = !planEntity.START_TIME.HasValue ? string.Empty : planEntity.START_TIME.Value.ToLocalTime().ToString("yyyyMMdd");
                item.IEDD = !planEntity.END_TIME.HasValue ? string.Empty : planEntity.END_TIME.Value.ToLocalTime().ToString("yyyyMMdd");
                // Order IDs are joined with semicolons, e.g. two orders A1 and A2 give "A1;A2".
                item.ZGDH = string.Join(";", poList.Select(p => p.PO_ID).ToList());
                // A null quantity counts as 0; "N0" uses the current culture, e.g. 1200 gives
                // "1,200" where the group separator is a comma.
                item.ZSL = (planEntity.PRD_QTY ?? 0).ToString("N0");

                ERPSimpleReport report = new ERPSimpleReport();
                report.ReportItems.Add(item);

                string requestXML = XmlSerializeUtil.Serializer(typeof(ERPSimpleReport), report);

                log.Info(string.Format("[{0}]发送报工数据，数据内容：{1}", s_traceReportHeader, requestXML));
                // 发送报工数据到ERP
                string responseXML = TibcoUtils.TibcoPost(s_intfMESOrganizationID, s_intfERPOrganizationID, s_intfMESInfoSystemID, s_intfERPInfoSystemID, s_intfERPOperationName, requestXML,string.Empty);
                log.Info(string.Format("[{0}]发送报工数据，响应结果：{1}", s_traceReportHeader, responseXML));

                // The exchange is logged as Finish with no error text before the response is
                // checked, so a rejected report is still logged this way.
                AddInterfaceLog(ERPDataUtils.InterfaceMessageType.ProductReport, ERPDataUtils.InterfaceDirection.Send, ERPDataUtils.InterfaceMessageStatus.Finish, requestXML, responseXML, string.Empty);

                // The outer envelope reports whether the transport succeeded; the business answer
                // is nested XML in BizData.
                TibcoResult syncRes = XmlSerializeUtil.Deserialize(typeof(TibcoResult), responseXML) as TibcoResult;
                if (syncRes == null)
                {
                    string errorText = string.Format("SAP报工数据接口-TIBCO没有反馈有效的响应数据！");
                    return new PrilaRo.Mes.Web.Models.CommonResponse() { STATUS = "N", ERROR_MSG = errorText };
                }

                if (syncRes.Status == "Y")
                {
                    // BizData is parsed as its own XML document.
                    ERPReportResponse resObj = XmlSerializeUtil.Deserialize(typeof(ERPReportResponse), syncRes.BizData) as ERPReportResponse;
                    if (resObj == null || resObj.ResponseItems == null || resObj.ResponseItems.Count <= 0)
                    {
                        string errorText = string.Format("SAP报工数据接口-SAP没有反馈有效的响应数据！");
                        return new PrilaRo.Mes.Web.Models.CommonResponse() { STATUS = "N", ERROR_MSG = errorText };
                    }
                    else
                    {
                        // Only the first response item decides the outcome; later items are
                        // ignored.
                        ERPReportResponseItem resItem = resObj.ResponseItems.FirstOrDefault();
                        if (string.Equals(resItem.E_TYPE, "S"))
                        {
                            return new PrilaRo.Mes.Web.Models.CommonResponse() { STATUS = "Y", DATA_OBJ = null };
                        }
                        else
                        {
                            string errorText = string.Format("SAP系统反馈异常：{0}", resItem.E_MESS);
                            return new PrilaRo.Mes.Web.Models.CommonResponse() { STATUS = "N", ERROR_MSG = errorText };
                        }
                    }
                }
                else
                {
                    string errorText = string.Format("TIBCO系统反馈异常：{0}, BizData:{1}.", syncRes.Message, syncRes.BizData);
                    return new PrilaRo.Mes.Web.Models.CommonResponse() { STATUS = "N", ERROR_MSG = errorText };
                }
            }
            catch(Exception ex)
            {
                // Exceptions from the database, serialization or the post end up here, and only
                // their message is passed back.
                return new PrilaRo.Mes.Web.Models.CommonResponse() { STATUS = "N", ERROR_MSG = ex.Message };
            }
        }

        /// <summary>
        /// Throws when the text is null or empty, or when XmlSerializeUtil returns null for it;
        /// otherwise returns the deserialized object cast to T.
        /// </summary>
        public static T GetRequestObject<T>(string requestObj)
        {
            if (string.IsNullOrEmpty(requestObj))
            {
                throw new Exception("请求参数内容不能为空！");
            }

            object o = XmlSerializeUtil.Deserialize(typeof(T), requestObj);
            if (o == null)
            {
                throw new Exception("请求参数内容不是约定的接口格式！");
            }

            return (T)o;
        }

        /// <summary>
        /// Builds the XML acknowledgement returned to the ERP caller, with RESCODE "S" and an empty
        /// ERRMSG.
        /// </summary>
        public static string GenerateSuccessResult()
        {
            ERPResponse response = new ERPResponse();
            response.RESCODE = ERPDataUtils.ResponeResult.Success;
            response.ERRMSG = string.Empty;
            return XmlSerializeUtil.Serializer(typeof(ERPResponse), response);
        }

        /// <summary>
        /// Same shape as GenerateSuccessResult but with RESCODE "E" and the given message.
        /// </summary>
        public static string GenerateErrorResult(string errorMsg)
        {
            ERPResponse response = new ERPResponse();
            response.RESCODE = ERPDataUtils.ResponeResult.Error;
            response.ERRMSG = errorMsg;
            return XmlSerializeUtil.Serializer(typeof(ERPResponse), response);
        }

        /// <summary>
        /// 记录接口日志
        /// </summary>
        /// <param name="logType">类型</param>
        /// <param name="direction">方向</param>
        /// <param name="status">状态</param>
        /// <param name="request">请求消息</param>
        /// <param name="response">响应消息</param>
        public static void AddInterfaceLog(string logType, string direction, string status, string request, string response, string errorMsg)
        {
            // Uses its own context and save, so the log row is written apart from any caller's
            // pending changes, and a failure here never reaches the caller.
            try
            {
                CustomEntities db = new CustomEntities();

                IF_ERP_SIMP_LOG logEntity = new IF_ERP_SIMP_LOG();
                logEntity.LOG_NO = db.GetSequenceNextValue("USER_SEQ_NO");
                logEntity.LOG_TIME = DateTime.UtcNow;
                logEntity.TYPE = logType;
                logEntity.DIRECTION = direction;
                logEntity.STATUS = status;
                // The *_JSON columns hold whatever text is passed in; PostProductionReport passes
                // XML.
                logEntity.REQUEST_JSON = request;
                logEntity.RESPONSE_JSON = response;
                logEntity.ERROR_MSG = errorMsg;

                db.IF_ERP_SIMP_LOG.Add(logEntity);
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, goes to the log4net log
                // instead of the database.
                string logText = string.Format("ERP接口日志记录失败，失败原因：{0}……", ex.ToString());
                log.Error(logText);
            }
        }

    }
}
