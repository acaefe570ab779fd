/*
 * Exposes ASMX web methods that each produce one dashboard data set and write it straight to the
 * HTTP response as JSON. Most methods fetch their model from WebBoardSupport;
 * PullJXManagermentData builds its five points here from random numbers instead. Every public
 * method returns void and ends in ResponseData, which clears the response, serializes the model
 * with Json.NET and ends the request, so no SOAP or script-service wrapper is added to the output.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using PrilaRo.Mes.WebServer.Services.WebBoardResponse;

using Newtonsoft.Json;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// ScriptService lets script clients call these methods over HTTP, but the body they receive
    /// comes from ResponseData, not from the script-service serializer.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class WebBoardService : System.Web.Services.WebService
    {
        /// <summary>
        /// 设备实时运行状态
        /// </summary>
        [WebMethod(Description = "设备运行状态")]
        public void PullEqpRunStatusData()
        {
            // The model is sent unchanged, so its property names become the JSON keys the
            // dashboard reads; renaming a property in WebBoardResponse changes the output.
            var value = WebBoardSupport.GetPullEqpRunStatusData();
            ResponseData(value);
        }

        /// <summary>
        /// 部门执行情况
        /// </summary>
        [WebMethod(Description = "部门执行")]
        public void PullDepartmentExcuteData()
        {
            var value = WebBoardSupport.GetPullDepartmentExcuteData();
            ResponseData(value);
        }

        /// <summary>
        /// 报警信息
        /// </summary>
        [WebMethod(Description = "报警信息")]
        public void PullAlarmInfoData()
        {
            var value = WebBoardSupport.GetPullAlarmInfoData();
            ResponseData(value);
        }

        /// <summary>
        /// 月产量
        /// </summary>
        [WebMethod(Description = "本月产量")]
        public void PullMonthProductionData()
        {
            var value = WebBoardSupport.GetPullMonthProductionData();
            ResponseData(value);
        }

        /// <summary>
        /// 月产型号完成率
        /// </summary>
        [WebMethod(Description = "型号完成率")]
        public void PullModelData()
        {
            var value = WebBoardSupport.GetPullModelData();
            ResponseData(value);
        }

        /// <summary>
        /// 本月车间制造情况
        /// </summary>
        [WebMethod(Description = "本月车间制造情况")]
        public void PullManufactureSituationData()
        {
            var value = WebBoardSupport.GetPullManufactureSituationData();
            ResponseData(value);
        }

        /// <summary>
        /// 月工时趋势
        /// </summary>
        [WebMethod(Description = "月工时趋势")]
        public void PullMonthHoursTendData()
        {
            var value = WebBoardSupport.GetPullMonthHoursTendData();
            ResponseData(value);
        }

        /// <summary>
        /// 九新管理
        /// </summary>
        [WebMethod(Description = "九新管理")]
        public void PullJXManagermentData()
        {
            // Random.Next has an exclusive upper bound, so each of the five points gets a whole
            // number from 10 to 99.
            Random random = new Random();

            var value = new JXManagermentData()
            {
                data = new List<BasicChartDataModel>()
            };

            // value1 passes through the BasicChartDataModel setter, which rounds to two places;
            // these whole numbers come through unchanged, for example 42 stays 42.
            value.data.Add(new BasicChartDataModel { label = "新工艺", value1 = random.Next(10, 100) });
            value.data.Add(new BasicChartDataModel { label = "新材料", value1 = random.Next(10, 100) });
            value.data.Add(new BasicChartDataModel { label = "新岗位", value1 = random.Next(10, 100) });
            value.data.Add(new BasicChartDataModel { label = "新人员", value1 = random.Next(10, 100) });
            value.data.Add(new BasicChartDataModel { label = "新设备", value1 = random.Next(10, 100) });
            ResponseData(value);
        }

        /// <summary>
        /// 质量问题占比
        /// </summary>
        [WebMethod(Description = "质量问题占比")]
        public void PullQualityProblemRateData()
        {
            var result = WebBoardSupport.GetPullQualityProblemRateData();
            ResponseData(result);
        }

        /// <summary>
        /// 型号合格率
        /// </summary>
        [WebMethod(Description = "型号合格率")]
        public void PullModelQualifiedData()
        {
            var result = WebBoardSupport.GetPullModelQualifiedData();
            ResponseData(result);
        }

        private void ResponseData(object value)
        {

            // Clear drops anything already buffered, so the body holds only the JSON written next.
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ContentType = "application/json; charset=utf-8";
            HttpContext.Current.Response.Write(JsonConvert.SerializeObject(value));
            HttpContext.Current.Response.Flush();
            // Response.End stops the request by raising ThreadAbortException, so no code placed
            // after a ResponseData call ever runs.
            HttpContext.Current.Response.End(); 
        }

        /// <summary>
        /// Returns an integer from 0 to endvalue minus 1 plus a fraction in [0, 1), capped at 100
        /// and rounded to one decimal place; for example 73 plus 0.46 gives 73.5, and with endvalue
        /// 101, 100.7 is capped to 100. An endvalue of 0 always yields a value below 1, and a
        /// negative endvalue makes Next throw.
        /// </summary>
        private double getvalue(int endvalue)
        {
            var random = new Random();
            var wholePart = random.Next(0, endvalue);
            var fraction = random.NextDouble();
            var value = wholePart + fraction;
            if (value > 100.00)
            {
                return 100.00;
            }

            return Math.Round(value,1);
        }
    }
}
