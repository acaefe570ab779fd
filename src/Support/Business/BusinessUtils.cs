/*
 * Works out progress figures for a production order or for one of its segments by summing
 * quantities from production report and dispatch order rows, then returns them as serialized text.
 * Both methods follow the same path: check the ID, load the entity, add up each quantity with zero
 * as the fallback for an empty set, derive remaining amounts clamped at zero, and wrap the figures
 * in an envelope with an error flag and message. Exceptions raised inside the try, including the
 * input checks, become an error envelope rather than reaching the caller. The methods keep no
 * state, and the caller supplies the entity context.
 */
using System;
using System.Linq;
using System.Web;
using PrilaRo.Mes.DataModel;
using PrilaRo.Mes.WebServer.Utilities;

namespace PrilaRo.Mes.WebServer.Support.Business
{
    public static class BusinessUtils
    {
        /// <summary>
        /// Finds the order by PO_ID and its segments by PO_NO. The lowest-positioned segment counts
        /// as the start and the highest as the last. Produced is the PRD_QTY reported on the start
        /// segment and finished is the PRD_QTY on the last one.
        /// </summary>
        public static String GetProductionOrderProgress(PPEntities dbEntities, String productionOrderID)
        {
            ReturnProductionOrderProgress returnProductionOrderProgress;
            ProductionOrderProgress productionOrderProgress = new ProductionOrderProgress();
            String result;
            try
            {
                // An empty string is rejected here too, even though the message only mentions
                // null.
                if (String.IsNullOrEmpty(productionOrderID))
                    throw new Exception("Invalid input parameter: productionOrderID, parameter can not be null.");

                // No ordering is applied, so if several rows share the ID, the first one the query
                // returns is used.
                var productionOrder = dbEntities.PO_PRODUCTION_ORDER.Where(p => p.PO_ID == productionOrderID).FirstOrDefault();
                if (productionOrder == null)
                    throw new Exception(String.Format("Invalid input parameter: productionOrderID, this is no order with ID:{0}", productionOrderID));

                // The total is set before the segment check, so an order with no segments still
                // reports its total.
                productionOrderProgress.TotalQuantity = productionOrder.QUANTITY;

                var segmentList = dbEntities.PO_SEGMENT.Where(p => p.PO_NO == productionOrder.PO_NO).ToList();
                // With no segments, every other quantity keeps the value a new
                // ProductionOrderProgress starts with.
                if (segmentList.Any())
                {
                    // Ties on PS_POS are broken by POS_ID. With a single segment, start and last
                    // are the same row, so produced and finished come out equal.
                    var startSegment = segmentList.OrderBy(p => p.PS_POS).ThenBy(p => p.POS_ID).FirstOrDefault();
                    var lastSegment = segmentList.OrderByDescending(p => p.PS_POS).ThenByDescending(p => p.POS_ID).FirstOrDefault();

                    var finishedResults = dbEntities.PP_PRODUCTION_REPORT.Where(p => p.POS_NO == lastSegment.POS_NO && p.PRD_QTY.HasValue);
                    // Checking Any first gives 0 for an empty set instead of summing over no rows.
                    // Each total therefore costs two queries.
                    decimal finishedQuantity = finishedResults.Any() ? finishedResults.Sum(p => p.PRD_QTY.Value) : 0;
                    var producedResults = dbEntities.PP_PRODUCTION_REPORT.Where(p => p.POS_NO == startSegment.POS_NO && p.PRD_QTY.HasValue);
                    decimal producedQuantity = producedResults.Any() ? producedResults.Sum(p => p.PRD_QTY.Value) : 0;
                    // Quality and scrap are summed over the whole order by PO_NO, not only the
                    // start or last segment.
                    var qualityResults = dbEntities.PP_PRODUCTION_REPORT.Where(p => p.PO_NO == productionOrder.PO_NO && p.QLY_QTY.HasValue);
                    decimal qualityQuantity = qualityResults.Any() ? qualityResults.Sum(p => p.QLY_QTY.Value) : 0;
                    var scrapResults = dbEntities.PP_PRODUCTION_REPORT.Where(p => p.PO_NO == productionOrder.PO_NO && p.SCRAP_QTY.HasValue);
                    decimal scrapQuantity = scrapResults.Any() ? scrapResults.Sum(p => p.SCRAP_QTY.Value) : 0;

                    var dispatchFirstResults = dbEntities.PO_DISPATCH_ORDER.Where(p => p.POS_NO == startSegment.POS_NO);
                    decimal dispatchFirstQuantity = dispatchFirstResults.Any() ? dispatchFirstResults.Sum(d => d.QUANTITY) : 0;
                    var dispatchLastResults = dbEntities.PO_DISPATCH_ORDER.Where(p => p.POS_NO == lastSegment.POS_NO);
                    decimal dispatchLastQuantity = dispatchLastResults.Any() ? dispatchLastResults.Sum(d => d.QUANTITY) : 0;

                    productionOrderProgress.FinishedQuantity = finishedQuantity;
                    productionOrderProgress.ProducedQuantity = producedQuantity;
                    // This is the amount started but not yet finished. For example, produced 80
                    // and finished 50 gives 30. If finished is 90, more than produced, the result
                    // is 0.
                    productionOrderProgress.ProducingQuantity = producedQuantity > finishedQuantity ? producedQuantity - finishedQuantity : 0;
                    // For example, total 100 and produced 80 leaves 20. Produced 120 gives 0
                    // rather than a negative number.
                    productionOrderProgress.RemainQuantity = productionOrderProgress.TotalQuantity > producedQuantity ? productionOrderProgress.TotalQuantity - producedQuantity : 0;

                    productionOrderProgress.QualifyQuantity = qualityQuantity;
                    productionOrderProgress.ScrapQuantity = scrapQuantity;

                    productionOrderProgress.DispatchFirstQuantity = dispatchFirstQuantity;
                    productionOrderProgress.DispatchLastQuantity = dispatchLastQuantity;
                    // The dispatch remainders use the same clamp. For example, total 100 with 40
                    // dispatched on the start segment leaves 60.
                    productionOrderProgress.DispatchFirstRemainQuantity = productionOrderProgress.TotalQuantity > dispatchFirstQuantity ? productionOrderProgress.TotalQuantity - dispatchFirstQuantity : 0;
                    productionOrderProgress.DispatchLastRemainQuantity = productionOrderProgress.TotalQuantity > dispatchLastQuantity ? productionOrderProgress.TotalQuantity - dispatchLastQuantity : 0;

                    // The report figures repeat produced and finished, so
                    // ReportFirstRemainQuantity always equals RemainQuantity.
                    productionOrderProgress.ReportFirstQuantity = producedQuantity;
                    productionOrderProgress.ReportLastQuantity = finishedQuantity;
                    productionOrderProgress.ReportFirstRemainQuantity = productionOrderProgress.TotalQuantity > producedQuantity ? productionOrderProgress.TotalQuantity - producedQuantity : 0;
                    productionOrderProgress.ReportLastRemainQuantity = productionOrderProgress.TotalQuantity > finishedQuantity ? productionOrderProgress.TotalQuantity - finishedQuantity : 0;
                }

                returnProductionOrderProgress = new ReturnProductionOrderProgress();
                returnProductionOrderProgress.Error = false;
                returnProductionOrderProgress.ErrorMessage = String.Empty;
                returnProductionOrderProgress.Data = productionOrderProgress;

                // The output format is whatever SerializeHelper.SaveToText produces for the
                // envelope.
                result = SerializeHelper.SaveToText(returnProductionOrderProgress);
            }
            catch (Exception ex)
            {
                // Any partly computed figures are dropped. Data is an empty progress object, so
                // consumers still get the same shape, with Error set to true.
                returnProductionOrderProgress = new ReturnProductionOrderProgress();
                returnProductionOrderProgress.Error = true;
                returnProductionOrderProgress.ErrorMessage = ex.Message;
                returnProductionOrderProgress.Data = new ProductionOrderProgress();
                result = SerializeHelper.SaveToText(returnProductionOrderProgress);
            }

            return result;
        }

        /// <summary>
        /// Finds one segment by POS_ID, takes the total from its parent order, and limits every sum
        /// to that segment's POS_NO.
        /// </summary>
        public static String GetProductionOrderSegmentProgress(PPEntities dbEntities, String orderSegmentID)
        {
            ReturnProductionOrderSegmentProgress returnProductionOrderSegmentProgress;
            ProductionOrderSegmentProgress productionOrderSegmentProgress = new ProductionOrderSegmentProgress();
            String result;
            try
            {
                if (String.IsNullOrEmpty(orderSegmentID))
                    throw new Exception("Invalid input parameter: orderSegmentID, parameter can not be null.");

                // Include loads the parent production order in the same query, because the next
                // step reads its QUANTITY. If that reference is missing, the resulting exception
                // becomes an error envelope.
                var orderSegment = dbEntities.PO_SEGMENT.Include("PO_PRODUCTION_ORDER").Where(p => p.POS_ID == orderSegmentID).FirstOrDefault();
                if (orderSegment == null)
                    throw new Exception(String.Format("Invalid input parameter: orderSegmentID, this is no order segment with ID:{0}", orderSegmentID));

                productionOrderSegmentProgress.TotalQuantity = orderSegment.PO_PRODUCTION_ORDER.QUANTITY;

                // Here finished means PRD_QTY reported on this segment alone, unlike the
                // order-level method, which uses the last segment.
                var finishedResults = dbEntities.PP_PRODUCTION_REPORT.Where(p => p.POS_NO == orderSegment.POS_NO && p.PRD_QTY.HasValue);
                decimal finishedQuantity = finishedResults.Any() ? finishedResults.Sum(p => p.PRD_QTY.Value) : 0;
                var qualityResults = dbEntities.PP_PRODUCTION_REPORT.Where(p => p.POS_NO == orderSegment.POS_NO && p.QLY_QTY.HasValue);
                decimal qualityQuantity = qualityResults.Any() ? qualityResults.Sum(p => p.QLY_QTY.Value) : 0;
                var scrapResults = dbEntities.PP_PRODUCTION_REPORT.Where(p => p.POS_NO == orderSegment.POS_NO && p.SCRAP_QTY.HasValue);
                decimal scrapQuantity = scrapResults.Any() ? scrapResults.Sum(p => p.SCRAP_QTY.Value) : 0;

                var dispatchResults = dbEntities.PO_DISPATCH_ORDER.Where(p => p.POS_NO == orderSegment.POS_NO);
                decimal dispatchQuantity = dispatchResults.Any() ? dispatchResults.Sum(d => d.QUANTITY) : 0;

                productionOrderSegmentProgress.FinishedQuantity = finishedQuantity;
                // For example, total 100 and finished 30 leaves 70. Finished 110 gives 0.
                productionOrderSegmentProgress.RemainQuantity = productionOrderSegmentProgress.TotalQuantity > finishedQuantity ? productionOrderSegmentProgress.TotalQuantity - finishedQuantity : 0;

                productionOrderSegmentProgress.QualifyQuantity = qualityQuantity;
                productionOrderSegmentProgress.ScrapQuantity = scrapQuantity;

                productionOrderSegmentProgress.DispatchQuantity = dispatchQuantity;
                // Dispatch is clamped the same way. For example, total 100 with 100 dispatched
                // gives 0.
                productionOrderSegmentProgress.DispatchRemainQuantity = productionOrderSegmentProgress.TotalQuantity > dispatchQuantity ? productionOrderSegmentProgress.TotalQuantity - dispatchQuantity : 0;

                // The report figures repeat finished and remaining, so ReportRemainQuantity always
                // equals RemainQuantity.
                productionOrderSegmentProgress.ReportQuantity = finishedQuantity;
                productionOrderSegmentProgress.ReportRemainQuantity = productionOrderSegmentProgress.TotalQuantity > finishedQuantity ? productionOrderSegmentProgress.TotalQuantity - finishedQuantity : 0;

                returnProductionOrderSegmentProgress = new ReturnProductionOrderSegmentProgress();
                returnProductionOrderSegmentProgress.Error = false;
                returnProductionOrderSegmentProgress.ErrorMessage = String.Empty;
                returnProductionOrderSegmentProgress.Data = productionOrderSegmentProgress;

                result = SerializeHelper.SaveToText(returnProductionOrderSegmentProgress);
            }
            catch (Exception ex)
            {
                // This mirrors the order-level error path: a fresh envelope with Error set and an
                // empty progress object.
                returnProductionOrderSegmentProgress = new ReturnProductionOrderSegmentProgress();
                returnProductionOrderSegmentProgress.Error = true;
                returnProductionOrderSegmentProgress.ErrorMessage = ex.Message;
                returnProductionOrderSegmentProgress.Data = new ProductionOrderSegmentProgress();
                result = SerializeHelper.SaveToText(returnProductionOrderSegmentProgress);
            }

            return result;
        }
    }
}
