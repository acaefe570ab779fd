/*
 * Pages through manufacturing data as JSON. GetAllEquipmentsByPmdPosNo lists the equipment
 * recorded in segment results for one route step, and GetAllDncFileByEquipment lists the .nc files
 * attached to segment results on one piece of equipment. Each call creates its own CustomEntities
 * context and returns a total count together with one page of rows. Any exception becomes a reply
 * with resultStatus "N" and the exception text instead of being thrown.
 */
using PrilaRo.Mes.CustomDataModel;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PrilaRo.Mes.WebServer.Services.DNCSupport
{
    public class DNCUtils
    {
        private static readonly ILog log = LogManager.GetLogger
            (MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// 获取在某个工序中使用的设备信息
        /// </summary>
        /// <param name="PdmPsNo">工步路线编号</param>
        /// <param name="indexPage">索引页数</param>
        /// <param name="pageSize">页面大小</param>
        /// <returns>以Json的方式返回</returns>
        public static string GetAllEquipmentsByPmdPosNo(decimal PdmPsNo, int indexPage, int pageSize)
        {
            try
            {
                CustomEntities customDB = new CustomEntities();
                // With lazy loading off, serializing the entities does not trigger loads of
                // related entities.
                customDB.Configuration.LazyLoadingEnabled = false;
                // Distinct keeps each equipment number once even when it ran many segments of the
                // step. The join then maps each number to its PM_EQUIPMENT row and drops numbers
                // with no match.
                IQueryable<decimal?> eqpNos = customDB.PP_SEGMENT_RESULT.Where(p => p.PO_SEGMENT.PDM_PS_NO == PdmPsNo).Select(p => p.EQP_NO).Distinct();
                IQueryable<PM_EQUIPMENT> allEqp = eqpNos.Join(customDB.PM_EQUIPMENT, eqpNo => eqpNo, eqp => eqp.EQP_NO, (eqpNo, eqp) => eqp);
                // recordCount is the total before paging, so clients can work out how many pages
                // exist.
                int count = allEqp.Count();
                // indexPage is zero-based: indexPage 2 with pageSize 10 skips 20 rows and returns
                // rows 21 to 30. Ordering by EQP_NO keeps pages stable between calls.
                List<PM_EQUIPMENT> eqps = allEqp.OrderBy(p => p.EQP_NO).Skip(indexPage * pageSize).Take(pageSize).ToList();
                var result = new
                {
                    resultStatus = "Y",
                    message = "",
                    recordCount = count,
                    result = eqps
                };
                string json = JsonConvert.SerializeObject(result);
                return json;

            }
            catch (Exception ex)
            {
                var result = new
                {
                    resultStatus = "N",
                    message = "统计工序使用设备发生异常：" + ex.ToString(),
                    recordCount = 0,
                    result = new List<PM_EQUIPMENT>()
                };
                string json = JsonConvert.SerializeObject(result);
                return json;
            }
        }



        /// <summary>
        /// 获取在一个设备上使用过的所有DNC文件
        /// </summary>
        /// <param name="eqpNo">设备编号</param>
        /// <param name="indexPage">索引页数</param>
        /// <param name="pageSize">页面大小</param>
        /// <returns>以JSON格式返回</returns>
        public static string GetAllDncFileByEquipment(decimal eqpNo, int indexPage, int pageSize)
        {
            try
            {
                CustomEntities customDB = new CustomEntities();
                customDB.Configuration.LazyLoadingEnabled = false;
                // srnos is materialized as a list, so the following Join runs in memory and reads
                // every .nc file row from the database.
                List<decimal> srnos = customDB.PP_SEGMENT_RESULT.Where(p => p.EQP_NO == eqpNo).Select(p => p.SR_NO).ToList();
                // Only these two exact extension casings are matched, and any other casing is
                // excluded.
                IQueryable<USER_PP_SR_FILE> ncFiles = customDB.USER_PP_SR_FILE.Where(p => p.FILE_TYPE == ".nc" || p.FILE_TYPE == ".NC");
                // Within each FILE_NAME group the rows keep their descending FILE_NO order, so
                // FirstOrDefault picks the highest FILE_NO. For example, two files named a.nc with
                // FILE_NO 5 and 9 yield only the one with 9.
                IEnumerable<USER_PP_SR_FILE> result = srnos.Join(ncFiles, sr => sr, userFile => userFile.SR_NO, (sr, userFile) => userFile).OrderByDescending(p => p.FILE_NO).GroupBy(p => p.FILE_NAME).Select(p=>p.FirstOrDefault());
                int totalCount=result.Count();
                // The remaining files are re-sorted ascending by FILE_NO and then paged with the
                // same zero-based indexPage rule as GetAllEquipmentsByPmdPosNo.
                List<USER_PP_SR_FILE> pageResult = result.OrderBy(p => p.FILE_NO).Skip(indexPage * pageSize).Take(pageSize).ToList();
                var json_result = new
                {
                    resultStatus = "Y",
                    message = "",
                    recordCount = totalCount,
                    result = pageResult
                };
                string json = JsonConvert.SerializeObject(json_result);
                return json;

            }
            catch (Exception ex)
            {
                var result = new
                {
                    resultStatus = "N",
                    message = "统计工序设备使用的nc程序发生异常：" + ex.ToString(),
                    recordCount = 0,
                    result = new List<PM_EQUIPMENT>()
                };
                string json = JsonConvert.SerializeObject(result);
                return json;
            }
        }
    }
}
