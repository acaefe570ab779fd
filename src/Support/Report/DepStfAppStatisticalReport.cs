/*
 * Builds a paged, JSON-encoded report of how much each staff member used the shop-floor functions
 * (dispatch, production reporting, lot printing, stock in and out, logins), with optional totals
 * per work center. GetDepStfAppStatistical loads department, staff and membership data plus
 * per-user activity counts into dictionaries once. It then passes those dictionaries to
 * GetStaffID, GetStfDepartment or GetAllStaffID to choose the staff rows. Each staff member is
 * mapped to a work center by GetStaffBelongDepartment, which climbs the department tree. Counts
 * are looked up by staff ID string, and missing keys count as 0; paging happens in memory after
 * all filtering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using PrilaRo.Mes.CustomDataModel;
using PrilaRo.Mes.InterfaceDataModel;
using PrilaRo.Mes.WebServer.Code.Support.DataClass;
using Newtonsoft.Json;

using System.Diagnostics;

namespace PrilaRo.Mes.WebServer.Support.Report
{
    /// <summary>
    /// Holds only static methods, and each one opens its own CustomEntities context, so calls share
    /// data only through the dictionaries passed between them.
    /// </summary>
    public class DepStfAppStatisticalReport
    {
        #region DepStfAppStatistical 部门人员功能使用统计
        /// <summary>
        /// 部门人员功能使用统计
        /// </summary>
        /// <param name="ConName">查询条件（人员左轩码或姓名字符串）</param>
        /// <param name="DEPT_ID">部门</param>
        /// <param name="conEndTime">结束时间</param>
        /// <param name="conStartTime">开始时间</param>
        /// <param name="Pageindex">页码</param>
        /// <param name="PageSize">页大小</param>
        /// <param name="isApplication">是否只统计有操作人员</param>
        /// <returns>部门人员功能使用统计DepStfJsonDataBag</returns>
        public static string GetDepStfAppStatistical(string ConName, string DEPT_ID, string conEndTime, string conStartTime, int Pageindex, int PageSize, int IsStatistics, int isApplication)
        {
            //调试信息
            Stopwatch watch = new Stopwatch();
            // Timing goes to debug output only when the report completes; the failure path never
            // stops or writes the watch.
            watch.Start();

            DepStfJsonDataBag resultDt = new DepStfJsonDataBag();
            // Both dates are parsed before the try block, so an unparsable string throws out of
            // this method instead of producing a fail result. Every time filter below includes
            // both ends of the range.
            DateTime ConEndTime = Convert.ToDateTime(conEndTime);
            DateTime ConStartTime = Convert.ToDateTime(conStartTime);
            try
            {
                //PO_DISPATCH_ORDER//工单派工表  EXT_VALUE05 人工，末级部门 变成工作中心 调度 
                //PP_PRODUCTION_REPORT//报工记录表  PR_USER 员工  -报工
                //MM_LOT//工单批次表  PCL_NO 打印张数  -打印
                //WM_STORGE_ITEM //物料入库单明细表 -发料领料
                //USER_SYS_LOGIN_LOG //用户登陆记录


                CustomEntities dbContext = new CustomEntities();
                // Maps DEPT_ID to DEPT_NAME for departments whose EXT_TYPE01 is Y in any letter
                // case; it is used only at the end, to turn a work-center ID back into its display
                // name.
                Dictionary<string, string> dicDepartment = (from p in dbContext.STF_DEPARTMENT
                                                        where p.EXT_TYPE01.ToUpper()=="Y"
                                                        select new {DEPT_ID = p.DEPT_ID, DEPT_NAME=p.DEPT_NAME }).ToDictionary(p=>p.DEPT_ID,p=>p.DEPT_NAME);//人员对应部门
                // Parent link for every department, keyed by DEPT_NO; the tree walk uses it, and a
                // null parent marks a root.
                Dictionary<decimal, decimal?> dicDepartmentNode = (from p in dbContext.STF_DEPARTMENT 
                                                               select new {  
                                                                    DEPT_NO = p.DEPT_NO ,
                                                                    PARENT_NO =    p.PARENT_NO
                                                               }).ToDictionary(p => p.DEPT_NO, p => p.PARENT_NO);
                // Departments flagged Y act as work centers. The map is keyed by DEPT_NO so the
                // tree walk can stop as soon as it reaches one. Its value is DEPT_ID, which is
                // what staff rows carry and what a DEPT_ID filter is compared with.
                Dictionary<decimal, string> dicWorkCenter = (from p in dbContext.STF_DEPARTMENT
                                                                 where p.EXT_TYPE01.ToUpper() == "Y"
                                                                 select new 
                                                                 {
                                                                     DEPT_NO = p.DEPT_NO,
                                                                     DEPT_ID = p.DEPT_ID
                                                                 }).ToDictionary(p => p.DEPT_NO, p => p.DEPT_ID);
                // Reduces membership to one department per STF_NO by taking the first row of each
                // group, so a person in several departments is counted under just one of them.
                Dictionary<decimal, decimal> dicBelong = (from p in dbContext.STF_STAFF_BELONG
                                                          group p by new { STF_NO = p.STF_NO } into g
                                                          select new
                                                          { 
                                                            Key = g.Key ,
                                                            DEPT_NO = (from s in g select s).FirstOrDefault().DEPT_NO
                                                          }).ToDictionary(g => g.Key.STF_NO, p => p.DEPT_NO);//人员隶属表
                // STF_ID to STF_NO. Activity tables record the STF_ID string, so this map bridges
                // from an activity key to the number that dicBelong is keyed by.
                Dictionary<string, decimal> dicStaff = dbContext.STF_STAFF.Select(p => new { STF_ID = p.STF_ID, STF_NO = p.STF_NO }).ToDictionary(g => g.STF_ID, p => p.STF_NO);//人员和人员ID
                int count = 0;
                // Each activity dictionary is keyed by the user string stored in its table and
                // counts rows inside the range. For example, three dispatch orders with
                // EXT_VALUE05 'A01' in the range give dicDispatch['A01'] = 3.
                Dictionary<string, int> dicDispatch = dbContext.PO_DISPATCH_ORDER.Where(
                   p => p.DISP_TIME <= ConEndTime && p.DISP_TIME >= ConStartTime && p.EXT_VALUE05 != null
                   ).GroupBy(p => p.EXT_VALUE05).Select(g => new { USER_ID = g.Key, CountNum = g.Count() }).ToDictionary(p => p.USER_ID, g => g.CountNum);//派工统计

                Dictionary<string, int> dicPPReport = dbContext.PP_PRODUCTION_REPORT.Where(
                    p => p.PRA_TIME <= ConEndTime && p.PRA_TIME >= ConStartTime && p.PR_USER != null).GroupBy(p => p.PR_USER).Select(g => new { USER_ID = g.Key, CountNum = g.Count() }).ToDictionary(p => p.USER_ID, g => g.CountNum);//报工统计
                // Print is a sum rather than a row count: two lots updated by the same user with
                // PCK_NO 4 and 6 give 10. Lots with PCK_NO of 0 or less are left out.
                Dictionary<string, decimal?> dicPrint = dbContext.MM_LOT.Where(
                    p => p.UPDATE_TIME <= ConEndTime && p.UPDATE_TIME >= ConStartTime && p.UPDATE_USER != null && p.PCK_NO > 0).GroupBy(p => p.UPDATE_USER).Select(g => new { USER_ID = g.Key, CountNum = g.Sum(s=>s.PCK_NO) }).ToDictionary(p => p.USER_ID, p => p.CountNum);//打印
                Dictionary<string, int> dicIn = dbContext.WM_STORGE_ITEM.Where(p => p.WM_STORGE_ORDER.DRC_TYPE == "I").Where(
                    p => p.STG_USER != null).GroupBy(p => p.STG_USER).Select(g => new { USER_ID = g.Key, CountNum = g.Count() }).ToDictionary(p => p.USER_ID, g => g.CountNum);//入库
                Dictionary<string, int> dicOut = dbContext.WM_STORGE_ITEM.Where(p => p.WM_STORGE_ORDER.DRC_TYPE == "O").Where(
                    p => p.STG_USER != null).GroupBy(p => p.STG_USER).Select(g => new { USER_ID = g.Key, CountNum = g.Count() }).ToDictionary(p => p.USER_ID, g => g.CountNum);//出库
                // Login rows per user inside the range; these feed the Application count.
                Dictionary<string, int> dicLogin = dbContext.USER_SYS_LOGIN_LOG.Where(
                    p => p.LOGIN_TIME <= ConEndTime && p.LOGIN_TIME >= ConStartTime && p.USER_ID != null).GroupBy(p => p.USER_ID).Select(g => new { USER_ID = g.Key, CountNum = g.Count() }).ToDictionary(p => p.USER_ID, g => g.CountNum);//登陆
               

                ////////由于人员对应的部门,人员需要根据功能表的操作记录拿，且分页时需要统计人员功能使用个数，故统计人员功能时组织数据结构为条件（人员左轩码或姓名字符串，功能操作个数）然后查询结果 ，完成分页查询人员
                List<DepStfStatist> dsStfLst = new List<DepStfStatist>();
                // When isApplication is above 0, only staff who appear in at least one activity
                // table within the range are listed, and all of them are marked 是. Otherwise,
                // every named staff member with a resolvable work center is listed, and 是 or 否
                // comes from their totals.
                if (isApplication > 0)
                {
                    // Returns only the requested page and sets count to the total number of
                    // matches before paging.
                    List<Staff> ListStaff = GetStaffID(ConName, DEPT_ID, ConStartTime, ConEndTime, Pageindex, PageSize, out count, dicDepartmentNode, dicWorkCenter, dicBelong, dicStaff);
                    foreach (Staff lm in ListStaff)
                    {
                        DepStfStatist ds = new DepStfStatist();
                        // A failure while filling one row drops only that staff member from the
                        // page, and the loop moves on to the next one.
                        try
                        {
                            ds.USER_ID = lm.STF_ID;
                            ds.Department = lm.DEP_ID;
                            // Each ContainsKey check means a user with no activity of that kind
                            // gets 0 instead of a KeyNotFoundException.
                            ds.Dispatch = dicDispatch.ContainsKey(lm.STF_ID) ? Convert.ToInt32(dicDispatch[lm.STF_ID]) : 0;
                            ds.Report = dicPPReport.ContainsKey(lm.STF_ID) ? dicPPReport[lm.STF_ID] : 0;
                            // The cast drops any fractional part of the summed decimal.
                            ds.Print = dicPrint.ContainsKey(lm.STF_ID) ? (int)dicPrint[lm.STF_ID] : 0;
                            ds.Warehousing = dicIn.ContainsKey(lm.STF_ID) ? dicIn[lm.STF_ID] : 0;
                            ds.WarehouseOut = dicOut.ContainsKey(lm.STF_ID) ? dicOut[lm.STF_ID] : 0;
                            ds.Application = dicLogin.ContainsKey(lm.STF_ID) ? dicLogin[lm.STF_ID] : 0;
                            ds.IsApplication = "是";
                           
                            dsStfLst.Add(ds);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                }
                else
                {

                    // GetStfDepartment does not use the date range; the range only affects the
                    // counts taken from the dictionaries.
                    List<Staff> ListStaff = GetStfDepartment(ConName, DEPT_ID, Pageindex, PageSize, out count, dicDepartmentNode, dicWorkCenter, dicBelong);
                    foreach (Staff dr in ListStaff)
                    {
                        DepStfStatist ds = new DepStfStatist();
                        ds.USER_ID = dr.STF_ID;
                        ds.Department = dr.DEP_ID;
                        ds.Dispatch = dicDispatch.ContainsKey(dr.STF_ID) ? Convert.ToInt32(dicDispatch[dr.STF_ID]) : 0;
                        ds.Report = dicPPReport.ContainsKey(dr.STF_ID) ? dicPPReport[dr.STF_ID] : 0;
                        ds.Print = dicPrint.ContainsKey(dr.STF_ID) ? (int)dicPrint[dr.STF_ID] : 0;
                        ds.Warehousing = dicIn.ContainsKey(dr.STF_ID) ? dicIn[dr.STF_ID] : 0;
                        ds.WarehouseOut = dicOut.ContainsKey(dr.STF_ID) ? dicOut[dr.STF_ID] : 0;
                        ds.Application = dicLogin.ContainsKey(dr.STF_ID) ? dicLogin[dr.STF_ID] : 0;
                        // Any positive total marks the row 是. For example, Report 2 with
                        // everything else 0 gives a total of 2, so the row is 是.
                        int totalCount = ds.Dispatch + ds.Report + ds.Transfer + ds.Receive + ds.Print + ds.Warehousing + ds.WarehouseOut + ds.Application;
                        ds.IsApplication = "否";
                        if (totalCount > 0) ds.IsApplication = "是";
                        dsStfLst.Add(ds);
                    }
                }

                //部门人员功能使用统计 统计本页上所有部门对应的使用统计 页面的输出
                List<DepStfStatist> StatList = new List<DepStfStatist>();
                // The department summary is built only when IsStatistics is above 0; otherwise
                // AllDataBag is an empty list, not null.
                if (IsStatistics > 0)
                {
                    int dicCount = 0;
                    List<DepStfStatist> dss = new List<DepStfStatist>();
                    // GetAllStaffID takes users from every activity table without the date range,
                    // but the counts summed for them still come from the range-filtered
                    // dictionaries.
                    List<Staff> s = GetAllStaffID(ConName, DEPT_ID, dicDepartmentNode, dicWorkCenter, dicBelong, dicStaff);
                    foreach (Staff p in s)
                    {
                        // Skips users whose key is not a known STF_ID, because no department can
                        // be resolved without an STF_NO.
                        if (p == null || !dicStaff.ContainsKey(p.STF_ID))
                        {
                            continue;
                        }
                        // An empty result means no membership row, or no work center within reach
                        // of the tree walk; such staff are left out of the totals.
                        string dep = GetStaffBelongDepartment(dicStaff[p.STF_ID], dicDepartmentNode, dicWorkCenter, dicBelong);
                        if (string.IsNullOrEmpty(dep))
                        {
                            continue;
                        }
                        DepStfStatist ds = new DepStfStatist();
                        try
                        {
                            ds.Department = dep;
                            ds.Dispatch = dicDispatch.ContainsKey(p.STF_ID) ? Convert.ToInt32(dicDispatch[p.STF_ID]) : 0;
                            ds.Report = dicPPReport.ContainsKey(p.STF_ID) ? dicPPReport[p.STF_ID] : 0;
                            ds.Print = dicPrint.ContainsKey(p.STF_ID) ? (int)dicPrint[p.STF_ID] : 0;
                            ds.Application = dicLogin.ContainsKey(p.STF_ID) ? dicLogin[p.STF_ID] : 0;
                            dss.Add(ds);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                    // Groups the per-staff rows by work-center DEPT_ID and sums four counters;
                    // stock-in and stock-out are not part of the summary. For example, two staff
                    // in W1 with Report 3 and 5 give ReportCountNum 8.
                    var dicStatis = from g in dss
                                    group g by g.Department into p
                                    select new
                                    {
                                        DepartmentName = p.Key,
                                        DispatchCountNum = p.Sum(s => s.Dispatch),
                                        ReportCountNum = p.Sum(s => s.Report),
                                        PrintCountNum = p.Sum(s => s.Print),
                                        ApplicationCountNum = p.Sum(s => s.Application),
                                    };//全部列表统计
                    foreach (var p in dicStatis)
                    {
                        DepStfStatist ds = new DepStfStatist();
                        // The group key is a DEPT_ID taken from dicWorkCenter, and dicDepartment
                        // uses the same Y filter, so the name lookup runs against the same set of
                        // departments.
                        ds.Department = dicDepartment[p.DepartmentName];
                        ds.Dispatch = p.DispatchCountNum;
                        ds.Report = p.ReportCountNum;
                        ds.Print = p.PrintCountNum;
                        ds.Application = p.ApplicationCountNum;
                        StatList.Add(ds);
                    }
                }
                // Success is signalled by an empty Error and ErrorMessage. Count is the total
                // before paging, so the client can work out the page count: 45 rows at PageSize 20
                // gives 3 pages.
                resultDt.Error = string.Empty;
                resultDt.ErrorMessage = string.Empty;
                resultDt.CurrentDataBag = dsStfLst;
                resultDt.AllDataBag = StatList;
                resultDt.Count = count;
                watch.Stop();
                Debug.Write("总耗时：" + watch.Elapsed.ToString());
            }
            catch (Exception e)
            {
                // Any exception inside the try, including database errors, becomes Error 'fail'
                // with its message and null lists, so the method still returns JSON instead of
                // throwing.
                resultDt.Error = "fail";
                resultDt.ErrorMessage = e.Message;
                resultDt.CurrentDataBag = null;
                resultDt.AllDataBag = null;
                resultDt.Count = 0;
            }
            // The bag is serialized with Json.NET default settings.
            var strDT = JsonConvert.SerializeObject(resultDt);
            return strDT;
        }
        /// <summary>
        /// 直接工作中心
        /// </summary>
        /// <param name="ConName">查询条件(员工编号，员工名字)</param>
        /// <param name="DEPT_ID">所属部门</param>
        /// <param name="Pageindex">页码</param>
        /// <param name="PageSize">页内记录数</param>
        /// <param name="count">该条件下总记录数</param>
        /// <returns></returns>
        public static List<Staff> GetStfDepartment(string ConName, string DEPT_ID, int Pageindex, int PageSize, out int count, Dictionary<decimal, decimal?> dicDepartmentNode, Dictionary<decimal, string> dicWorkCenter, Dictionary<decimal, decimal> dicBelong)
        {
            CustomEntities dbContext = new CustomEntities();
            // Pageindex is zero-based: Pageindex 2 with PageSize 20 skips 40 rows and returns rows
            // 41 to 60.
            int SkipIndex = PageSize * Pageindex;
            // Staff with a null STF_NAME never appear. When ConName is given, it is a substring
            // match on the name, run by the query provider.
            var stfName = dbContext.STF_STAFF.Where(p => p.STF_NAME != null);
            if (!string.IsNullOrEmpty(ConName))
            {
                stfName = stfName.Where(p => p.STF_NAME.Contains(ConName));
            }
            List<Staff> dg = new List<Staff>();
            // Enumerating the query loads every matching staff row and resolves each work center
            // in memory, so the cost grows with the whole staff table rather than the page size.
            foreach (var ms in stfName)
            {
                string dep = GetStaffBelongDepartment(ms.STF_NO, dicDepartmentNode, dicWorkCenter, dicBelong);
                // With a DEPT_ID filter, only staff whose resolved work center equals it are kept.
                // Without one, any staff member with a non-empty work center is kept.
                if (!string.IsNullOrEmpty(DEPT_ID))
                {
                    if (string.Compare(dep, DEPT_ID) == 0)
                    {
                        Staff s = new Staff();
                        s.DEP_ID = dep;
                        s.STF_ID = ms.STF_ID;
                        dg.Add(s);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(dep))
                    {
                        Staff s = new Staff();
                        s.DEP_ID = dep;
                        s.STF_ID = ms.STF_ID;
                        dg.Add(s);
                    }
                }
            }
            // The total is taken before Skip and Take, so the caller can page through all matches.
            count = dg.Count();
            List<Staff> CurrentLstt = dg.Skip(SkipIndex).Take(PageSize).ToList();
            return CurrentLstt;
        }
        /// <summary>
        /// 获取功能表操作过的人员
        /// </summary>
        /// <param name="ConName">查询条件(员工编号，员工名字)</param>
        /// <param name="DEPT_ID">所属部门</param>
        /// <param name="Pageindex">页码</param>
        /// <param name="PageSize">页内记录数</param>
        /// <param name="count">该条件下总记录数</param>
        /// <returns></returns>
        public static List<Staff> GetStaffID(string ConName, string DEPT_ID, DateTime ConStartTime, DateTime ConEndTime, int Pageindex, int PageSize, out int count, Dictionary<decimal, decimal?> dicDepartmentNode, Dictionary<decimal, string> dicWorkCenter, Dictionary<decimal, decimal> dicBelong, Dictionary<string, decimal> dicStaff)
        {
            // Six grouped queries each yield the distinct user keys of one activity table. The
            // four dated queries use the same inclusive range as the counts in the caller.
            CustomEntities dbContext = new CustomEntities();
            //PO_DISPATCH_ORDER//工单派工表  EXT_VALUE05 人工，末级部门 变成工作中心 调度 
            var EXTVALUE05 = from p in dbContext.PO_DISPATCH_ORDER.Where(p => p.EXT_VALUE05 != null && p.DISP_TIME <= ConEndTime && p.DISP_TIME >= ConStartTime)
                             group p by p.EXT_VALUE05 into g
                             select new { Key = g.Key };
            //PP_PRODUCTION_REPORT//报工记录表  PR_USER 员工 
            var PRUSER = from p in dbContext.PP_PRODUCTION_REPORT.Where(p => p.PR_USER != null && p.PRA_TIME <= ConEndTime && p.PRA_TIME >= ConStartTime)
                         group p by p.PR_USER into g
                         select new { Key = g.Key };

            //MM_LOT//工单批次表  UPDATE_USER 修改人 MODIFY_USER 登陆 USER_ID  
            var UPDATEUSER = from p in dbContext.MM_LOT.Where(p => p.UPDATE_USER != null && p.UPDATE_TIME <= ConEndTime && p.UPDATE_TIME >= ConStartTime)
                             group p by p.UPDATE_USER into g
                             select new { Key = g.Key };
            var STGUSER1 = from p in dbContext.WM_STORGE_ITEM.Where(p => p.WM_STORGE_ORDER.DRC_TYPE == "I" && p.STG_USER != null)
                           group p by p.STG_USER into g
                           select new { Key = g.Key };//入
            //WM_STORGE_ITEM//物料入库单明细表 -发料领料
            var STGUSER2 = from p in dbContext.WM_STORGE_ITEM.Where(p => p.WM_STORGE_ORDER.DRC_TYPE == "O" && p.STG_USER != null)
                           group p by p.STG_USER into g
                           select new { Key = g.Key };//出
            //USER_SYS_LOGIN_LOG //用户登陆记录
            var USERID = from p in dbContext.USER_SYS_LOGIN_LOG.Where(p => p.USER_ID != null && p.LOGIN_TIME <= ConEndTime && p.LOGIN_TIME >= ConStartTime)
                         group p by p.USER_ID into g
                         select new { Key = g.Key };

            // Union over the same anonymous shape merges the six key sets into one query, so each
            // user key appears once however many tables mention it.
            var UnionID = EXTVALUE05.Select(p => new { Key = p.Key });
            UnionID = UnionID.Union(PRUSER.Select(p => new { Key = p.Key }));
            UnionID = UnionID.Union(UPDATEUSER.Select(p => new { Key = p.Key }));
            UnionID = UnionID.Union(STGUSER1.Select(p => new { Key = p.Key }));
            UnionID = UnionID.Union(STGUSER2.Select(p => new { Key = p.Key }));
            UnionID = UnionID.Union(USERID.Select(p => new { Key = p.Key }));

            var UnionEX = UnionID.Distinct();

            // STF_ID to STF_NAME, used for the name filter. It is built from the same table as the
            // caller's dicStaff, so any key that passes the dicStaff check is found here too.
            Dictionary<string, string> dicSTAFF = dbContext.STF_STAFF.ToDictionary(p => p.STF_ID, p => p.STF_NAME);
            List<Staff> dg = new List<Staff>();
            foreach (var ms in UnionEX)
            {
                // Null keys are skipped before the dictionary lookup, which would throw on a null
                // key.
                if (ms.Key == null)
                {
                    continue;
                }
                // Keys that match no STF_ID in the staff table are dropped.
                if (dicStaff.ContainsKey(ms.Key))
                {
                    // A null ConName becomes an empty string, and every name contains the empty
                    // string, so no name filter applies then. A null STF_NAME is treated as empty,
                    // so it passes only when ConName is null or empty.
                    if ((dicSTAFF[ms.Key] ?? string.Empty).Contains(ConName ?? string.Empty))
                    {
                        // Staff without a work center are left out even when no DEPT_ID is given.
                        string dep = GetStaffBelongDepartment(dicStaff[ms.Key], dicDepartmentNode, dicWorkCenter, dicBelong);
                        if (string.IsNullOrEmpty(dep))
                        {
                            continue;
                        }
                        if (!string.IsNullOrEmpty(DEPT_ID))
                        {
                            if (string.Compare(dep, DEPT_ID) != 0)
                            {
                                continue;
                            }
                        }
                        Staff s = new Staff();
                        s.STF_ID = ms.Key;
                        s.STF_NO = dicStaff[ms.Key];
                        s.DEP_ID = dep;
                        dg.Add(s);
                    }
                }
            }
            // Same zero-based paging as GetStfDepartment; count holds all matches before the page
            // is cut.
            int SkipIndex = PageSize * Pageindex;
            count = dg.Count;
            List<Staff> CurrentLstt = dg.Skip(SkipIndex).Take(PageSize).ToList();
            return CurrentLstt;
        }
        /// <summary>
        /// 查询员工对应的工作中心(产线)
        /// </summary>
        /// <param name="STF_NO">员工编码</param>
        /// <returns>部门ID</returns>
        public static string GetStaffBelongDepartment(decimal STF_NO, Dictionary<decimal, decimal?> dicDepartmentNode, Dictionary<decimal, string> dicWorkCenter, Dictionary<decimal, decimal> dicBelong)
        {
            // Returns an empty string when the staff number has no membership row; callers treat
            // empty as no work center.
            if (!dicBelong.ContainsKey(STF_NO))
                return "";
            bool bl = true;
            decimal No = dicBelong[STF_NO];
            int count = 0;
            // Climbs from the member department toward the root until it reaches a department
            // flagged as a work center. For example, if 5's parent is 3, 3's parent is 1 and 1 is
            // a work center, the climb takes two steps and returns dicWorkCenter[1]. A department
            // that is itself a work center returns at once.
            while (!dicWorkCenter.ContainsKey(No))
            {
                // A department with no parent entry, or with a null parent, ends the climb with no
                // result.
                if (!dicDepartmentNode.ContainsKey(No))
                {
                    bl = false;
                    break;
                }
                if (dicDepartmentNode[No].HasValue)
                {
                    No = dicDepartmentNode[No].Value;
                }
                else
                {
                    bl = false;
                    break;
                }
                // The counter caps the climb: a work center up to 11 levels above the member
                // department is still found, and the 12th step gives up, which also stops a cycle
                // in the parent links.
                if (count > 10)
                {
                    bl = false;
                    break;
                }
                count++;
            }
            // Only a climb that ended on a work center reads dicWorkCenter, so the indexer cannot
            // miss here.
            string DepID = string.Empty;
            if (bl)
                DepID = dicWorkCenter[No];
            return DepID;
        }
        /// <summary>
        /// 获取功能表操作过的人员
        /// </summary>
        /// <param name="ConName">查询条件(员工编号，员工名字)</param>
        /// <param name="DEPT_ID">所属部门</param>
        /// <returns></returns>
        public static List<Staff> GetAllStaffID(string ConName, string DEPT_ID, Dictionary<decimal, decimal?> dicDepartmentNode, Dictionary<decimal, string> dicWorkCenter, Dictionary<decimal, decimal> dicBelong, Dictionary<string, decimal> dicStaff)
        {
            // Uses the same six-table key union as GetStaffID but with no date condition, so it
            // lists everyone who has ever appeared in those tables.
            CustomEntities dbContext = new CustomEntities();
            //PO_DISPATCH_ORDER//工单派工表  EXT_VALUE05 人工，末级部门 变成工作中心 调度 
            var EXTVALUE05 = from p in dbContext.PO_DISPATCH_ORDER.Where(p => p.EXT_VALUE05 != null)
                             group p by p.EXT_VALUE05 into g
                             select new { Key = g.Key };
            //PP_PRODUCTION_REPORT//报工记录表  PR_USER 员工 
            var PRUSER = from p in dbContext.PP_PRODUCTION_REPORT.Where(p => p.PR_USER != null)
                         group p by p.PR_USER into g
                         select new { Key = g.Key };

            //MM_LOT//工单批次表  UPDATE_USER 修改人 MODIFY_USER 登陆 USER_ID  
            var UPDATEUSER = from p in dbContext.MM_LOT.Where(p => p.UPDATE_USER != null)
                             group p by p.UPDATE_USER into g
                             select new { Key = g.Key };
            var STGUSER1 = from p in dbContext.WM_STORGE_ITEM.Where(p => p.WM_STORGE_ORDER.DRC_TYPE == "I" && p.STG_USER != null)
                           group p by p.STG_USER into g
                           select new { Key = g.Key };//入
            //WM_STORGE_ITEM//物料入库单明细表 -发料领料
            var STGUSER2 = from p in dbContext.WM_STORGE_ITEM.Where(p => p.WM_STORGE_ORDER.DRC_TYPE == "O" && p.STG_USER != null)
                           group p by p.STG_USER into g
                           select new { Key = g.Key };//出
            //USER_SYS_LOGIN_LOG //用户登陆记录
            var USERID = from p in dbContext.USER_SYS_LOGIN_LOG.Where(p => p.USER_ID != null)
                         group p by p.USER_ID into g
                         select new { Key = g.Key };


            var UnionID = EXTVALUE05.Select(p => new { Key = p.Key });
            UnionID = UnionID.Union(PRUSER.Select(p => new { Key = p.Key }));
            UnionID = UnionID.Union(UPDATEUSER.Select(p => new { Key = p.Key }));
            UnionID = UnionID.Union(STGUSER1.Select(p => new { Key = p.Key }));
            UnionID = UnionID.Union(STGUSER2.Select(p => new { Key = p.Key }));
            UnionID = UnionID.Union(USERID.Select(p => new { Key = p.Key }));
            var UnionEX = UnionID.Distinct();
            Dictionary<string, string> dicSTAFF = dbContext.STF_STAFF.ToDictionary(p => p.STF_ID, p => p.STF_NAME);
            List<Staff> dg = new List<Staff>();
            foreach (var ms in UnionEX)
            {
                // Work centers are not resolved here and no paging is done; the caller resolves
                // them and drops staff without one.
                if (dicStaff.ContainsKey(ms.Key))
                {
                    // Same name rule as GetStaffID: a null or empty ConName lets every known staff
                    // member through.
                    if ((dicSTAFF[ms.Key] ?? string.Empty).Contains(ConName ?? string.Empty))
                    {
                        Staff s = new Staff();
                        s.STF_ID = ms.Key;
                        s.STF_NO = dicStaff[ms.Key];
                        dg.Add(s);
                    }
                }
            }
            return dg;
        }
        #endregion
    }
}
