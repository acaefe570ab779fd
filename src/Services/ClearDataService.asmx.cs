/*
 * Runs DeepCleanData.CleanData on rows chosen by numeric key, either stepping through a min to max
 * range or using an explicit comma list, and returns the joined text reports. The range form sends
 * keys in groups of at most 100, while the list form sends all keys in one call.
 */
using PrilaRo.Mes.Business.Service;
using PrilaRo.Mes.WebServer.Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// ClearDataService 的摘要说明
    /// </summary>
    /// 
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class ClearDataService : System.Web.Services.WebService
    {
        [WebMethod]
        public string HelloWorld()
        {
            return "Hello World";
        }
        [WebMethod]
        public string CleanData(string tableName, string F_PK_Column, decimal min, decimal max)
        {
            string result = string.Empty;
            List<decimal> param = new List<decimal>();
            // Keys step by exactly 1 from min, so min 1 and max 250 give 1..250, while min 1.5
            // gives 1.5, 2.5 and so on; if min exceeds max, the loop never runs and an empty
            // string is returned.
            for (decimal i = min; i <= max; i++)
            {
                param.Add(i);
                // Each full group of 100 is flushed at once. For 1..250 that is 1–100 and 101–200
                // here, leaving 201–250 for the tail block below.
                if (param.Count == 100)
                {
                    result += DeepCleanData.CleanData(tableName, F_PK_Column, param) + Environment.NewLine;
                    result += "----------------------------------------------------------------------------------------------";
                    param.Clear();
                }
            }
            // Sends the final partial group, which is skipped when the range size is an exact
            // multiple of 100.
            if (param.Count > 0)
            {
                result += DeepCleanData.CleanData(tableName, F_PK_Column, param) + Environment.NewLine;
                result += "----------------------------------------------------------------------------------------------";
                param.Clear();
            }

            return result;
        }

        [WebMethod]
        public string CleanDataByNos(string tableName, string F_PK_Column, string nos)
        {
            string result = string.Empty;
            string[] noArray = nos.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
            decimal res = 0;
            bool isSuccess = true;
            // Every entry is test-parsed first so one bad value rejects the whole input before any
            // CleanData call; res only receives the discarded parse output.
            Array.ForEach(noArray, p => { if (!decimal.TryParse(p, out res))isSuccess = false; });
            if (!isSuccess) return string.Format("{0}转成decimal类型时出错", nos);
            // An input made only of commas yields an empty list, which is still sent to CleanData.
            var list = noArray.Select(p => decimal.Parse(p)).ToList();


            result += DeepCleanData.CleanData(tableName, F_PK_Column, list) + Environment.NewLine;

            return result;
        }
    }
}
