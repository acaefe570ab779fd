/*
 * Builds three JSON reports for a web caller from the CustomEntities database: per-segment loss
 * breakdowns, OEE summaries per equipment and loss summaries per equipment. Each method parses two
 * time strings into UTC bounds, queries the database, copies rows into display objects held in an
 * ObservableCollection, and serializes that collection with Json.NET. The two summary methods
 * share the same equipment filter and the same time-window query and differ only in which columns
 * they copy. On any exception, each method returns the exception text in place of JSON, so callers
 * get a string either way.
 */
using System;
using System.Linq;
using System.Web;
using System.Data.Entity;
using PrilaRo.Mes.CustomDataModel; //複數表
using System.Collections.Generic; //存資料用
using System.Collections.ObjectModel; // 因為是 gridview 存放用

using System.Runtime.Serialization; // 用於取得json 資料
using System.Runtime.Serialization.Json; // 用於取得json 資料
using Newtonsoft;
using Newtonsoft.Json;


namespace PrilaRo.Mes.WebServer.Support.Report
{
    public static class ReportSupport
    {
        // 查 Loss History
        public static String QueryOPCRecprds(String conStartTime, String conEndTime, String PO_ID, String LOT_ID, String PS_ID, String EQP_NAME)
        {
        	try
        	{
				 // Convert.ToDateTime parses with the current culture, and a null string gives
				 // DateTime.MinValue. A malformed string throws, which lands in the catch below.
				 // ToUniversalTime treats unspecified kinds as local time, so the inputs are taken
				 // as server-local times.
				 var ConStartTime = Convert.ToDateTime(conStartTime).ToUniversalTime();
				 var ConEndTime = Convert.ToDateTime(conEndTime).ToUniversalTime();
				 var OEEDB = new CustomEntities();

				// Only the time window runs in the database: segments that started inside it and
				// have already ended inside it, so open segments never appear. The optional
				// filters below run in memory on this list as case-sensitive substring matches. A
				// segment with a null navigation throws and ends up as returned exception text.
				List<PP_SEGMENT_RESULT> results = OEEDB.PP_SEGMENT_RESULT.Where(p => p.ACT_START >= ConStartTime && p.ACT_END != null && p.ACT_END <= ConEndTime).ToList();
				if(!String.IsNullOrWhiteSpace(PO_ID)) results=results.Where(p=>p.MM_LOT.PO_PRODUCTION_ORDER.PO_ID.Contains(PO_ID)).ToList();
				if(!String.IsNullOrWhiteSpace(LOT_ID)) results = results.Where(p => p.MM_LOT.LOT_ID.Contains(LOT_ID)).ToList();
				if(!String.IsNullOrWhiteSpace(PS_ID)) results = results.Where(p => p.PO_SEGMENT.PM_PS_ID.Contains(PS_ID)).ToList();
				if(!String.IsNullOrWhiteSpace(EQP_NAME)) results = results.Where(p => p.PM_EQUIPMENT.EQP_NAME.Contains(EQP_NAME)).ToList();
				ObservableCollection<ShowOperationPeriodConsumeData> OperationPeriodConsumeDatas = new ObservableCollection<ShowOperationPeriodConsumeData>();

				foreach (var item in results)
				{

					ShowOperationPeriodConsumeData operationPeriodConsumeData = new ShowOperationPeriodConsumeData();

					// Picks downtime on the same equipment that overlaps the segment: it starts
					// before the segment ends and either is still open or ends after the segment
					// starts. This runs one database query per segment.
					List<PPA_DT_RECORD> DTRecords = OEEDB.PPA_DT_RECORD.Where(p => p.EQP_NO == item.EQP_NO && p.DT_START_TIME <= item.ACT_END && (p.DT_END_TIME == null || p.DT_END_TIME >= item.ACT_START)).ToList();
					foreach (var records in DTRecords)
					{
						DTClassForShow dtClassForShow = new DTClassForShow();
						dtClassForShow.AlarmID = records.DT_CAU_ID;
						// Downtime is clipped to the segment. For example, with a segment from
						// 08:00 to 10:00 and downtime from 07:30 to 08:20, the clipped span is
						// 08:00 to 08:20, which is 1200 seconds. Open downtime is cut at the
						// segment end.
						dtClassForShow.StartTime = item.ACT_START <= records.DT_START_TIME ? records.DT_START_TIME : item.ACT_START.Value;
						dtClassForShow.EndTime = records.DT_END_TIME == null ? item.ACT_END.Value : records.DT_END_TIME.Value <= item.ACT_END ? records.DT_END_TIME.Value : item.ACT_END.Value;
						dtClassForShow.Seconds = (dtClassForShow.EndTime - dtClassForShow.StartTime).TotalSeconds;
						// Buckets are chosen by prefix in this order, with case-sensitive
						// StartsWith, and any unmatched cause falls into alarms. A null cause ID
						// throws here.
						if (dtClassForShow.AlarmID.StartsWith("Plan"))
						{
							operationPeriodConsumeData.PlanDTs.Add(dtClassForShow);
						}
						else if (dtClassForShow.AlarmID.StartsWith("Operate") || dtClassForShow.AlarmID.StartsWith("Lack") || dtClassForShow.AlarmID.StartsWith("Block") || dtClassForShow.AlarmID.StartsWith("CIP"))
						{
							operationPeriodConsumeData.OPDTs.Add(dtClassForShow);
						}
						else if (dtClassForShow.AlarmID.StartsWith("StandBy") || dtClassForShow.AlarmID.StartsWith("Stop"))
						{
							operationPeriodConsumeData.StopDTs.Add(dtClassForShow);
						}
						else
						{
							operationPeriodConsumeData.AlarmDTs.Add(dtClassForShow);
						}
					}
					// This is the denominator for every rate below. A zero-length segment gives
					// NaN or infinity rates, because double division does not throw.
					operationPeriodConsumeData.ShiftTotalSeconds = (item.ACT_END.Value - item.ACT_START.Value).TotalSeconds;
					operationPeriodConsumeData.PlanLossSeconds = operationPeriodConsumeData.PlanDTs.Sum(p => p.Seconds);
					// Rates are fractions of the segment rounded to three places, so 1200 / 7200 =
					// 0.1666… becomes 0.167.
					operationPeriodConsumeData.PlanLossRate = Math.Round(operationPeriodConsumeData.PlanLossSeconds / operationPeriodConsumeData.ShiftTotalSeconds, 3);
					operationPeriodConsumeData.OPLossSeconds = operationPeriodConsumeData.OPDTs.Sum(p => p.Seconds);
					operationPeriodConsumeData.OPLossRate = Math.Round(operationPeriodConsumeData.OPLossSeconds / operationPeriodConsumeData.ShiftTotalSeconds, 3);
					operationPeriodConsumeData.StopLossSeconds = operationPeriodConsumeData.StopDTs.Sum(p => p.Seconds);
					operationPeriodConsumeData.StopLossRate = Math.Round(operationPeriodConsumeData.StopLossSeconds / operationPeriodConsumeData.ShiftTotalSeconds, 3);
					operationPeriodConsumeData.AlarmLossSeconds = operationPeriodConsumeData.AlarmDTs.Sum(p => p.Seconds);
					operationPeriodConsumeData.AlarmLossRate = Math.Round(operationPeriodConsumeData.AlarmLossSeconds / operationPeriodConsumeData.ShiftTotalSeconds, 3);
					// Production time is whatever the four loss buckets leave of the segment. With
					// 7200 seconds and 1200 seconds of losses, it is 6000.
					operationPeriodConsumeData.ProductSeconds = operationPeriodConsumeData.ShiftTotalSeconds - (operationPeriodConsumeData.PlanLossSeconds + operationPeriodConsumeData.OPLossSeconds + operationPeriodConsumeData.StopLossSeconds + operationPeriodConsumeData.AlarmLossSeconds);

					operationPeriodConsumeData.PO_NO = item.MM_LOT.PO_PRODUCTION_ORDER.PO_NO;
					operationPeriodConsumeData.PO_ID = item.MM_LOT.PO_PRODUCTION_ORDER.PO_ID;
					operationPeriodConsumeData.POS_ID = item.PO_SEGMENT.POS_ID;
					operationPeriodConsumeData.POS_NAME = item.PO_SEGMENT.POS_NAME;
					operationPeriodConsumeData.LOT_ID = item.MM_LOT.LOT_ID;
					operationPeriodConsumeData.EQP_NAME = item.PM_EQUIPMENT.EQP_NAME;
					// TIME carries the same value as ProductSeconds.
					operationPeriodConsumeData.TIME = operationPeriodConsumeData.ProductSeconds;
					operationPeriodConsumeData.ACT_START = item.ACT_START;
					operationPeriodConsumeData.ACT_END = item.ACT_END;
					OperationPeriodConsumeDatas.Add(operationPeriodConsumeData);
				}
        	
        		// An empty result serializes as an empty JSON array.
        		string SelectedOPCRecords = JsonConvert.SerializeObject(OperationPeriodConsumeDatas);
				return SelectedOPCRecords;
        	}
			catch(Exception f)
			{
				// The exception text is not JSON, so a caller parsing the result as an array will
				// fail on it.
				return f.ToString();
			}
        }

		// 查 OEE History
        public static String QueryOEERecords(String conStartTime, String conEndTime, String EQP_NAME)
        {
        	try
        	{
				var ConStartTime = Convert.ToDateTime(conStartTime).ToUniversalTime();
				var ConEndTime = Convert.ToDateTime(conEndTime).ToUniversalTime();
				var OEEDB = new CustomEntities();

				ObservableCollection<ShowOEEData> OEERecords = new ObservableCollection<ShowOEEData>();

				// Only equipment at levels C or U is kept, minus two equipment names excluded by
				// exact match.
				List<PM_EQUIPMENT> Equipments = OEEDB.PM_EQUIPMENT.Where(p => (p.EQP_LEVEL == "C" || p.EQP_LEVEL == "U") && p.EQP_NAME != "A线调配罐" && p.EQP_NAME != "B线调配罐").ToList();
				// This is an exact-name match, and only null or empty skips it. A whitespace-only
				// name therefore filters everything out unless some equipment has that exact name.
				if (!String.IsNullOrEmpty(EQP_NAME)) Equipments = Equipments.Where(p => p.EQP_NAME == EQP_NAME).ToList();
				foreach (var item in Equipments)
				{
					// One query per equipment selects summaries lying wholly inside the window,
					// ordered by start. The output is grouped by equipment and ordered by time
					// within each group.
					List<PPA_OEE_SUMMARY> Temps = OEEDB.PPA_OEE_SUMMARY.Where(p => p.PER_START_TIME >= ConStartTime && p.PER_END_TIME <= ConEndTime && p.EQP_NO == item.EQP_NO).OrderBy(p => p.PER_START_TIME).ToList();
					foreach (var tmp in Temps)
					{
						ShowOEEData oeeRecords = new ShowOEEData();

						oeeRecords.EqpName = item.EQP_NAME;
						// Times are converted back to server-local time and formatted with the
						// current culture's short date and short time pattern.
						oeeRecords.StartTime = String.Format("{0:g}", tmp.PER_START_TIME.ToLocalTime());
						oeeRecords.EndTime = String.Format("{0:g}", tmp.PER_END_TIME.ToLocalTime());

						oeeRecords.PPA_COM = tmp.PPA_COM;
						oeeRecords.PPA_AVA = tmp.PPA_AVA;
						oeeRecords.PPA_PER = tmp.PPA_PER;
						oeeRecords.PPA_QUA = tmp.PPA_QUA;

						// If these columns are nullable, a null value converts to 0 rather than
						// throwing.
						oeeRecords.CLD_PL_TIME = Convert.ToDouble(tmp.CLD_PL_TIME);
						oeeRecords.DT06_TIME = Convert.ToDouble(tmp.DT06_TIME);

						oeeRecords.VALUE07 = Convert.ToDouble(tmp.VALUE07);
						oeeRecords.DT07_TIME = Convert.ToDouble(tmp.DT07_TIME);
						oeeRecords.DT08_TIME = Convert.ToDouble(tmp.DT08_TIME);

						oeeRecords.VALUE08 = Convert.ToDouble(tmp.VALUE08);
						oeeRecords.DT09_TIME = Convert.ToDouble(tmp.DT09_TIME);

						oeeRecords.VALUE11 = Convert.ToDouble(tmp.VALUE11);
						oeeRecords.VALUE09 = Convert.ToDouble(tmp.VALUE09);

						oeeRecords.VALUE12 = Convert.ToDouble(tmp.VALUE12);
						oeeRecords.VALUE10 = Convert.ToDouble(tmp.VALUE10);

						OEERecords.Add(oeeRecords);
					}
				}

				string loss = JsonConvert.SerializeObject(OEERecords);
				return loss;
        	}
			catch(Exception f)
			{
				return f.ToString();
			}
        }

		// 查 Loss History
		public static String QueryLossRecords(String conStartTime, String conEndTime, String EQP_NAME)
        {
        	try
        	{
				var ConStartTime = Convert.ToDateTime(conStartTime).ToUniversalTime();
				var ConEndTime = Convert.ToDateTime(conEndTime).ToUniversalTime();
				var OEEDB = new CustomEntities();

				ObservableCollection<ShowLossData> OEERecords = new ObservableCollection<ShowLossData>();

				// This uses the same equipment selection as QueryOEERecords, so both reports cover
				// the same equipment.
				List<PM_EQUIPMENT> Equipments = OEEDB.PM_EQUIPMENT.Where(p => (p.EQP_LEVEL == "C" || p.EQP_LEVEL == "U") && p.EQP_NAME != "A线调配罐" && p.EQP_NAME != "B线调配罐").ToList();
				if (!String.IsNullOrEmpty(EQP_NAME)) Equipments = Equipments.Where(p => p.EQP_NAME == EQP_NAME).ToList();
				foreach (var item in Equipments)
				{
					// This uses the same window rule as the OEE report: only summaries that begin
					// and end inside the requested range.
					List<PPA_OEE_SUMMARY> Temps = OEEDB.PPA_OEE_SUMMARY.Where(p => p.PER_START_TIME >= ConStartTime && p.PER_END_TIME <= ConEndTime && p.EQP_NO == item.EQP_NO).OrderBy(p => p.PER_START_TIME).ToList();

					foreach (var tmp in Temps)
					{
						ShowLossData oeeRecords = new ShowLossData();

						oeeRecords.EqpName = item.EQP_NAME;
						oeeRecords.StartTime = String.Format("{0:g}", tmp.PER_START_TIME.ToLocalTime());
						oeeRecords.EndTime = String.Format("{0:g}", tmp.PER_END_TIME.ToLocalTime());

						oeeRecords.CLD_PL_TIME = Convert.ToDouble(tmp.CLD_PL_TIME);
						// Alongside each time, this report also copies the matching event count,
						// converted to double for the display object.
						oeeRecords.DT06_CNT = Convert.ToDouble(tmp.DT06_CNT);
						oeeRecords.DT06_TIME = Convert.ToDouble(tmp.DT06_TIME);

						oeeRecords.VALUE07 = Convert.ToDouble(tmp.VALUE07);
						oeeRecords.DT07_CNT = Convert.ToDouble(tmp.DT07_CNT);
						oeeRecords.DT07_TIME = Convert.ToDouble(tmp.DT07_TIME);
						oeeRecords.DT08_CNT = Convert.ToDouble(tmp.DT08_CNT);
						oeeRecords.DT08_TIME = Convert.ToDouble(tmp.DT08_TIME);

						oeeRecords.VALUE08 = Convert.ToDouble(tmp.VALUE08);
						oeeRecords.DT09_CNT = Convert.ToDouble(tmp.DT09_CNT);
						oeeRecords.DT09_TIME = Convert.ToDouble(tmp.DT09_TIME);

						oeeRecords.VALUE11 = Convert.ToDouble(tmp.VALUE11);
						oeeRecords.VALUE09 = Convert.ToDouble(tmp.VALUE09);

						oeeRecords.VALUE12 = Convert.ToDouble(tmp.VALUE12);
						oeeRecords.VALUE10 = Convert.ToDouble(tmp.VALUE10);
						OEERecords.Add(oeeRecords);
					}
				}

				// Serializes the rows grouped by equipment and then ordered by start time, as
				// built above.
				string loss = JsonConvert.SerializeObject(OEERecords);
				return loss;
        	}
			
			catch(Exception f)
			{
				// As in the other two methods, failures come back as plain exception text rather
				// than JSON.
				return f.ToString();
			}
        }
	}
}
