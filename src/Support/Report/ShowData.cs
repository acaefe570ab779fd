/*
 * Plain data classes that carry equipment OEE figures, loss figures and per-operation-period time
 * consumption to report services, with no logic of their own. ShowOperationPeriodConsumeData
 * groups four downtime categories (plan, OP, stop and alarm). Each category has a seconds total, a
 * rate and a list of DTClassForShow entries. Each DTClassForShow describes one downtime interval
 * together with its source PPA_DT_RECORD.
 */
using System;
using PrilaRo.Mes.DataModel;
using PrilaRo.Mes.CustomDataModel;
using System.Collections.ObjectModel;

namespace PrilaRo.Mes.WebServer.Support.Report
{
    /// <summary>
    /// 提供給互動設備OEE資訊之Report Service使用的資料模型
    /// </summary>
    public class ShowOEEData
    {
        /// <summary>
        /// Start and end times are kept as strings, so their format is whatever the filling code
        /// writes; nothing here parses or validates them.
        /// </summary>
        public string EqpName { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        /// <summary>
        /// The four PPA_ values are decimal while every time field is double, so combining them in
        /// arithmetic needs an explicit conversion.
        /// </summary>
        public decimal PPA_COM { get; set; }
        public decimal PPA_AVA { get; set; }
        public decimal PPA_PER { get; set; }
        public decimal PPA_QUA { get; set; }
        public double CLD_PL_TIME { get; set; }
        public double VALUE07 { get; set; }
        public double VALUE08 { get; set; }
        public double VALUE09 { get; set; }
        public double VALUE10 { get; set; }
        public double DT06_TIME { get; set; }
        public double DT07_TIME { get; set; }
        public double DT08_TIME { get; set; }
        public double DT09_TIME { get; set; }
        public double VALUE11 { get; set; }
        public double VALUE12 { get; set; } 
    }

    /// <summary>
    /// 提供給互動設備Loss資訊之Report Service使用的資料模型
    /// </summary>
    public class ShowLossData
    {
        public string EqpName { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public double CLD_PL_TIME { get; set; }
        public double VALUE07 { get; set; }
        public double VALUE08 { get; set; }
        public double VALUE09 { get; set; }
        public double VALUE10 { get; set; }
        public double DT06_TIME { get; set; }
        /// <summary>
        /// ShowLossData pairs each DT time with a count, which ShowOEEData lacks; the counts are
        /// typed double, not int.
        /// </summary>
        public double DT06_CNT { get; set; }
        public double DT07_TIME { get; set; }
        public double DT07_CNT { get; set; }
        public double DT08_TIME { get; set; }
        public double DT08_CNT { get; set; }
        public double DT09_TIME { get; set; }
        public double DT09_CNT { get; set; }
        public double VALUE11 { get; set; }
        public double VALUE12 { get; set; }
        
    }

    /// <summary>
    /// 提供給 GetPPAReport GetOperationPeriodConsumeData 方法使用
    /// </summary>
    public class ShowOperationPeriodConsumeData
    {
        public ShowOperationPeriodConsumeData()
        {
            // Creating all four lists here means a freshly constructed instance has no null list,
            // so callers can add entries straight away. The public setters can still replace a
            // list with null afterwards.
            PlanDTs = new ObservableCollection<DTClassForShow>();
            OPDTs = new ObservableCollection<DTClassForShow>();
            StopDTs = new ObservableCollection<DTClassForShow>();
            AlarmDTs = new ObservableCollection<DTClassForShow>();
        }
        public decimal PO_NO { get; set; }
        public string PO_ID { get; set; }
        public string POS_ID { get; set; }
        public string POS_NAME { get; set; }
        public string LOT_ID { get; set; }
        public string EQP_NAME { get; set; }
        /// <summary>
        /// Both actual times are nullable, so code computing a duration from them must check
        /// HasValue first.
        /// </summary>
        public DateTime? ACT_START { get; set; }
        public DateTime? ACT_END { get; set; }
        /// <summary>
        /// 屬於此時段OP消耗的總時間
        /// </summary>
        public double TIME { get; set; }
        /// <summary>
        /// 屬於此時段，在排序設定內的上班總時間
        /// </summary>
        public double ShiftTotalSeconds { get; set; }
        /// <summary>
        /// 在排序設定內的上班總時間內，製程產能花去的時間
        /// </summary>
        public double ProductSeconds { get; set; }
        /// <summary>
        /// Plan DT的損失時間
        /// </summary>
        public double PlanLossSeconds { get; set; }
        /// <summary>
        /// Plan DT的比例
        /// </summary>
        public double PlanLossRate { get; set; }
        /// <summary>
        /// The class does not keep PlanLossSeconds in step with this list, so whoever fills the
        /// object must keep the total matching the entries. The same holds for the OP, stop and
        /// alarm lists.
        /// </summary>
        public ObservableCollection<DTClassForShow> PlanDTs { get; set; }
        /// <summary>
        /// OP DT的損失時間
        /// </summary>
        public double OPLossSeconds { get; set; }
        /// <summary>
        /// OP DT的比例
        /// </summary>
        public double OPLossRate { get; set; }
        public ObservableCollection<DTClassForShow> OPDTs { get; set; }
        /// <summary>
        /// Stop DT的損失時間
        /// </summary>
        public double StopLossSeconds { get; set; }
        /// <summary>
        /// Stop DT的比例
        /// </summary>
        public double StopLossRate { get; set; }
        public ObservableCollection<DTClassForShow> StopDTs { get; set; }
        /// <summary>
        /// Alarm消耗時間
        /// </summary>
        public double AlarmLossSeconds { get; set; }
        /// <summary>
        /// Alarm消耗比例
        /// </summary>
        public double AlarmLossRate { get; set; }
        public ObservableCollection<DTClassForShow> AlarmDTs { get; set; }
        
    }

    /// <summary>
    /// One downtime or alarm interval in a report, with its alarm identity, its duration and its
    /// underlying record.
    /// </summary>
    public class DTClassForShow
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string AlarmID { get; set; }
        public string AlarmName { get; set; }
        /// <summary>
        /// Seconds is stored separately from StartTime and EndTime, and nothing here checks that it
        /// equals their difference.
        /// </summary>
        public double Seconds { get; set; }
        public PrilaRo.Mes.CustomDataModel.PPA_DT_RECORD Record { get; set; }
    }


}
