/*
 * Gives Entity Framework access to the MES tables and deletes a parent record together with its
 * dependent rows. Each public Delete method passes CascadeDelete a sequence of DeleteRows steps,
 * which CascadeDelete runs inside one database transaction. Each step loads the matching rows,
 * removes them and saves at once, so the next step's query sees the rows already gone. For that
 * reason the steps run from the deepest children up to the parent. The result is a JSON string
 * with STATUS and ERROR_MSG rather than an exception.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Newtonsoft.Json;

namespace PrilaRo.Mes.DataModel
{
    /// <summary>
    /// MES数据库的标准实体
    /// </summary>
    public partial class PPEntities : MesDbContext
    {
        static PPEntities()
        {
            // Passing null turns off database initialization for this context, so Entity Framework
            // neither creates nor checks the schema and works against the tables as they exist.
            Database.SetInitializer<PPEntities>(null);
        }

        public PPEntities()
            : base("name=PPEntities")
        {
        }

        // 在另一上下文的连接(及其事务)上操作
        public PPEntities(System.Data.Common.DbConnection existingConnection)
            : base(existingConnection)
        {
        }

        /// <summary>
        /// The cascade deletes below query these sets directly, so a new table holding child rows
        /// of one of these parents is not cleaned up unless a DeleteRows step for it runs before
        /// its parent's step.
        /// </summary>
        public virtual DbSet<CODE_RULE> CODE_RULE { get; set; }
        public virtual DbSet<MM_BOM> MM_BOM { get; set; }
        public virtual DbSet<MM_BOMI_PROPERTY> MM_BOMI_PROPERTY { get; set; }
        public virtual DbSet<MM_BOMI_SUBSTITUDE> MM_BOMI_SUBSTITUDE { get; set; }
        public virtual DbSet<MM_BOM_ITEM> MM_BOM_ITEM { get; set; }
        public virtual DbSet<MM_BOM_PROPERTY> MM_BOM_PROPERTY { get; set; }
        public virtual DbSet<MM_DEFINITION> MM_DEFINITION { get; set; }
        public virtual DbSet<MM_DEF_FILE> MM_DEF_FILE { get; set; }
        public virtual DbSet<MM_DEF_INSP_STANDARD> MM_DEF_INSP_STANDARD { get; set; }
        public virtual DbSet<MM_DEF_PROPERTY> MM_DEF_PROPERTY { get; set; }
        public virtual DbSet<MM_DEF_REPORT> MM_DEF_REPORT { get; set; }
        public virtual DbSet<MM_DEF_TEST> MM_DEF_TEST { get; set; }
        public virtual DbSet<MM_DEF_TRANS_RELATION> MM_DEF_TRANS_RELATION { get; set; }
        public virtual DbSet<MM_DEF_TST_PARAMETER> MM_DEF_TST_PARAMETER { get; set; }
        public virtual DbSet<MM_RCP_ITEM_PROPERTY> MM_RCP_ITEM_PROPERTY { get; set; }
        public virtual DbSet<MM_RECIPE> MM_RECIPE { get; set; }
        public virtual DbSet<MM_RECIPE_ITEM> MM_RECIPE_ITEM { get; set; }
        public virtual DbSet<MM_RECIPE_PROPERTY> MM_RECIPE_PROPERTY { get; set; }
        public virtual DbSet<MM_SAMPLE> MM_SAMPLE { get; set; }
        public virtual DbSet<MM_SMP_TR_PROPERTY> MM_SMP_TR_PROPERTY { get; set; }
        public virtual DbSet<MM_SMP_TST_RESULT> MM_SMP_TST_RESULT { get; set; }
        public virtual DbSet<PDM_PPR_DEF> PDM_PPR_DEF { get; set; }
        public virtual DbSet<PDM_PPR_DEF_REPORT> PDM_PPR_DEF_REPORT { get; set; }
        public virtual DbSet<PDM_PPR_FILE> PDM_PPR_FILE { get; set; }
        public virtual DbSet<PDM_PPR_PARAMETER> PDM_PPR_PARAMETER { get; set; }
        public virtual DbSet<PDM_PRODUCTION_ROUTE> PDM_PRODUCTION_ROUTE { get; set; }
        public virtual DbSet<PDM_PRODUCT_SEGMENT> PDM_PRODUCT_SEGMENT { get; set; }
        public virtual DbSet<PDM_PS_DEPENDENCY> PDM_PS_DEPENDENCY { get; set; }
        public virtual DbSet<PDM_PS_EQP_PARAMETER> PDM_PS_EQP_PARAMETER { get; set; }
        public virtual DbSet<PDM_PS_EQUIPMENT> PDM_PS_EQUIPMENT { get; set; }
        public virtual DbSet<PDM_PS_FILE> PDM_PS_FILE { get; set; }
        public virtual DbSet<PDM_PS_MATERIAL> PDM_PS_MATERIAL { get; set; }
        public virtual DbSet<PDM_PS_MAT_PARAMETER> PDM_PS_MAT_PARAMETER { get; set; }
        public virtual DbSet<PDM_PS_OPERATION> PDM_PS_OPERATION { get; set; }
        public virtual DbSet<PDM_PS_OP_PARAMETER> PDM_PS_OP_PARAMETER { get; set; }
        public virtual DbSet<PDM_PS_PARAMETER> PDM_PS_PARAMETER { get; set; }
        public virtual DbSet<PDM_PS_RULE> PDM_PS_RULE { get; set; }
        public virtual DbSet<PDM_PS_TRANSITION> PDM_PS_TRANSITION { get; set; }
        public virtual DbSet<PDM_PS_TST> PDM_PS_TST { get; set; }
        public virtual DbSet<PDM_PS_TST_PARAMETER> PDM_PS_TST_PARAMETER { get; set; }
        public virtual DbSet<PM_PROCESS_SEGMENT> PM_PROCESS_SEGMENT { get; set; }
        public virtual DbSet<PM_PS_EQP_PARAMETER> PM_PS_EQP_PARAMETER { get; set; }
        public virtual DbSet<PM_PS_EQUIPMENT> PM_PS_EQUIPMENT { get; set; }
        public virtual DbSet<PM_PS_MATERIAL> PM_PS_MATERIAL { get; set; }
        public virtual DbSet<PM_PS_MAT_PARAMETER> PM_PS_MAT_PARAMETER { get; set; }
        public virtual DbSet<PM_PS_OPERATION> PM_PS_OPERATION { get; set; }
        public virtual DbSet<PM_PS_OP_PARAMETER> PM_PS_OP_PARAMETER { get; set; }
        public virtual DbSet<PM_PS_PARAMETER> PM_PS_PARAMETER { get; set; }
        public virtual DbSet<PM_PS_RULE> PM_PS_RULE { get; set; }
        public virtual DbSet<PM_PS_TST> PM_PS_TST { get; set; }
        public virtual DbSet<PM_PS_TST_PARAMETER> PM_PS_TST_PARAMETER { get; set; }
        public virtual DbSet<PO_DISPATCH_ORDER> PO_DISPATCH_ORDER { get; set; }
        public virtual DbSet<PO_POS_DEPENDENCY> PO_POS_DEPENDENCY { get; set; }
        public virtual DbSet<PO_POS_PROPERTY> PO_POS_PROPERTY { get; set; }
        public virtual DbSet<PO_PRODUCTION_ORDER> PO_PRODUCTION_ORDER { get; set; }
        public virtual DbSet<PO_SEGMENT> PO_SEGMENT { get; set; }
        public virtual DbSet<PP_PRODUCTION_REPORT> PP_PRODUCTION_REPORT { get; set; }
        public virtual DbSet<PPA_CALENDAR> PPA_CALENDAR { get; set; }
        public virtual DbSet<PPA_EQP_CALENDAR> PPA_EQP_CALENDAR { get; set; }
        public virtual DbSet<PPA_SHIFT> PPA_SHIFT { get; set; }
        public virtual DbSet<QC_INSP_ORDER> QC_INSP_ORDER { get; set; }
        public virtual DbSet<QC_INSP_ORDER_FILE> QC_INSP_ORDER_FILE { get; set; }
        public virtual DbSet<QC_INSP_ORDER_TEST> QC_INSP_ORDER_TEST { get; set; }
        public virtual DbSet<QC_INSP_ORDER_TEST_PROPERTY> QC_INSP_ORDER_TEST_PROPERTY { get; set; }
        public virtual DbSet<QC_STANDARD> QC_STANDARD { get; set; }
        public virtual DbSet<QC_STANDARD_ITEM> QC_STANDARD_ITEM { get; set; }
        public virtual DbSet<STF_STAFF> STF_STAFF { get; set; }
        public virtual DbSet<STF_STAFF_BELONG> STF_STAFF_BELONG { get; set; }

        #region 级联删除：删除主记录及其从属记录

        /// <summary>
        /// Returns {"STATUS":"Y","ERROR_MSG":""} when all steps commit, or STATUS "N" with the
        /// innermost exception message, in which case nothing is deleted.
        /// </summary>
        public string DeleteMM_BOM(decimal bomNumber)
        {
            return CascadeDelete(() =>
            {
                // BOM items go first because DeleteBomItems finds their properties and substitutes
                // through the items query, which must still match rows when it runs.
                DeleteBomItems(MM_BOM_ITEM.Where(p => p.BOM_NO == bomNumber));
                DeleteRows(MM_BOM_PROPERTY.Where(p => p.BOM_NO == bomNumber));
                DeleteRows(MM_BOM.Where(p => p.BOM_NO == bomNumber));
            });
        }

        // 删除BOM行及其属性和替代料
        public void DeleteBomItems(IQueryable<MM_BOM_ITEM> items)
        {
            // The items query is deferred and evaluated again for each step, so it matches the
            // same rows only while they still exist; that is why the item rows themselves are
            // deleted last.
            DeleteRows(MM_BOMI_PROPERTY.Where(p => items.Any(i => i.BOMI_NO == p.BOMI_NO)));
            DeleteRows(MM_BOMI_SUBSTITUDE.Where(p => items.Any(i => i.BOMI_NO == p.BOMI_NO)));
            // Called outside CascadeDelete, these steps have no shared transaction, so each
            // SaveChanges is committed on its own and an error leaves the earlier steps deleted.
            DeleteRows(items);
        }

        public string DeleteMM_RECIPE(decimal recipeNumber)
        {
            return CascadeDelete(() =>
            {
                // Item properties are found through MM_RECIPE_ITEM: for recipe 5 a property
                // matches when its RCPI_NO belongs to an item with RCP_NO 5. If the item step ran
                // first, this query would match nothing and the properties would be left behind.
                DeleteRows(MM_RCP_ITEM_PROPERTY.Where(p => MM_RECIPE_ITEM.Any(i => i.RCPI_NO == p.RCPI_NO && i.RCP_NO == recipeNumber)));
                DeleteRows(MM_RECIPE_ITEM.Where(p => p.RCP_NO == recipeNumber));
                DeleteRows(MM_RECIPE_PROPERTY.Where(p => p.RCP_NO == recipeNumber));
                DeleteRows(MM_RECIPE.Where(p => p.RCP_NO == recipeNumber));
            });
        }

        public string DeletePM_PROCESS_SEGMENT(decimal segmentNumber)
        {
            return CascadeDelete(() =>
            {
                // The four parameter tables link to the segment only through their equipment,
                // material, operation and test rows, so they are deleted while those rows still
                // exist.
                DeleteRows(PM_PS_EQP_PARAMETER.Where(p => PM_PS_EQUIPMENT.Any(e => e.PS_EQP_NO == p.PS_EQP_NO && e.PS_NO == segmentNumber)));
                DeleteRows(PM_PS_MAT_PARAMETER.Where(p => PM_PS_MATERIAL.Any(m => m.PS_MAT_NO == p.PS_MAT_NO && m.PS_NO == segmentNumber)));
                DeleteRows(PM_PS_OP_PARAMETER.Where(p => PM_PS_OPERATION.Any(o => o.PS_OP_NO == p.PS_OP_NO && o.PS_NO == segmentNumber)));
                DeleteRows(PM_PS_TST_PARAMETER.Where(p => PM_PS_TST.Any(t => t.PS_TST_NO == p.PS_TST_NO && t.PS_NO == segmentNumber)));
                DeleteRows(PM_PS_PARAMETER.Where(p => p.PS_NO == segmentNumber));
                DeleteRows(PM_PS_EQUIPMENT.Where(p => p.PS_NO == segmentNumber));
                DeleteRows(PM_PS_MATERIAL.Where(p => p.PS_NO == segmentNumber));
                DeleteRows(PM_PS_OPERATION.Where(p => p.PS_NO == segmentNumber));
                DeleteRows(PM_PS_RULE.Where(p => p.PS_NO == segmentNumber));
                DeleteRows(PM_PS_TST.Where(p => p.PS_NO == segmentNumber));
                DeleteRows(PM_PROCESS_SEGMENT.Where(p => p.PS_NO == segmentNumber));
            });
        }

        public string DeletePDM_PRODCUTION_ROUTE(decimal routeNumber)
        {
            return CascadeDelete(() =>
            {
                // Dependencies are removed here by route number; DeleteProductSegments below also
                // removes any that point to or from one of the route's segments.
                DeleteRows(PDM_PPR_PARAMETER.Where(p => p.PPR_NO == routeNumber));
                DeleteRows(PDM_PPR_DEF.Where(p => p.PPR_NO == routeNumber));
                DeleteRows(PDM_PPR_DEF_REPORT.Where(p => p.PPR_NO == routeNumber));
                DeleteRows(PDM_PPR_FILE.Where(p => p.PPR_NO == routeNumber));
                DeleteRows(PDM_PS_DEPENDENCY.Where(p => p.PPR_NO == routeNumber));
                // The segments query is deferred, so DeleteProductSegments deletes every product
                // segment of the route together with all of that segment's child rows.
                DeleteProductSegments(PDM_PRODUCT_SEGMENT.Where(p => p.PPR_NO == routeNumber));
                DeleteRows(PDM_PRODUCTION_ROUTE.Where(p => p.PPR_NO == routeNumber));
            });
        }

        public string DeletePDM_PRODUCT_SEGMENT(decimal segmentNumber)
        {
            // Reuses the shared segment cascade with a query that matches a single segment number;
            // if no segment has that number, every step deletes nothing and STATUS is still "Y".
            return CascadeDelete(() => DeleteProductSegments(PDM_PRODUCT_SEGMENT.Where(p => p.PS_NO == segmentNumber)));
        }

        // 删除工艺路线工序及其参数、设备、物料、操作、规则、检验、文件、依赖和转移
        public void DeleteProductSegments(IQueryable<PDM_PRODUCT_SEGMENT> segments)
        {
            // Each parameter table reaches its segment through a child table, and that child table
            // is in turn filtered by the segments query. Both the child rows and the segments must
            // still exist, so these four steps come first.
            DeleteRows(PDM_PS_EQP_PARAMETER.Where(p => PDM_PS_EQUIPMENT.Any(e => e.PS_EQP_NO == p.PS_EQP_NO && segments.Any(s => s.PS_NO == e.PS_NO))));
            DeleteRows(PDM_PS_MAT_PARAMETER.Where(p => PDM_PS_MATERIAL.Any(m => m.PS_MAT_NO == p.PS_MAT_NO && segments.Any(s => s.PS_NO == m.PS_NO))));
            DeleteRows(PDM_PS_OP_PARAMETER.Where(p => PDM_PS_OPERATION.Any(o => o.PS_OP_NO == p.PS_OP_NO && segments.Any(s => s.PS_NO == o.PS_NO))));
            DeleteRows(PDM_PS_TST_PARAMETER.Where(p => PDM_PS_TST.Any(t => t.PS_TST_NO == p.PS_TST_NO && segments.Any(s => s.PS_NO == t.PS_NO))));
            DeleteRows(PDM_PS_PARAMETER.Where(p => segments.Any(s => s.PS_NO == p.PS_NO)));
            DeleteRows(PDM_PS_EQUIPMENT.Where(p => segments.Any(s => s.PS_NO == p.PS_NO)));
            DeleteRows(PDM_PS_MATERIAL.Where(p => segments.Any(s => s.PS_NO == p.PS_NO)));
            DeleteRows(PDM_PS_OPERATION.Where(p => segments.Any(s => s.PS_NO == p.PS_NO)));
            DeleteRows(PDM_PS_RULE.Where(p => segments.Any(s => s.PS_NO == p.PS_NO)));
            DeleteRows(PDM_PS_TST.Where(p => segments.Any(s => s.PS_NO == p.PS_NO)));
            DeleteRows(PDM_PS_FILE.Where(p => segments.Any(s => s.PS_NO == p.PS_NO)));
            // A dependency or transition is removed when the segment is at either end, source or
            // target, so no link is left pointing at a deleted segment.
            DeleteRows(PDM_PS_DEPENDENCY.Where(p => segments.Any(s => s.PS_NO == p.SRC_PS_NO || s.PS_NO == p.TGT_PS_NO)));
            DeleteRows(PDM_PS_TRANSITION.Where(p => segments.Any(s => s.PS_NO == p.SRC_PS_NO || s.PS_NO == p.TGT_PS_NO)));
            // Last step, because every query above filters through these segment rows.
            DeleteRows(segments);
        }

        public string DeletePO_SEGMENT(decimal segmentNumber)
        {
            return CascadeDelete(() =>
            {
                DeleteRows(PO_POS_PROPERTY.Where(p => p.POS_NO == segmentNumber));
                // A dispatch segment can be either end of a dependency, so both columns are
                // matched.
                DeleteRows(PO_POS_DEPENDENCY.Where(p => p.SRC_POS_NO == segmentNumber || p.TGT_POS_NO == segmentNumber));
                DeleteRows(PO_DISPATCH_ORDER.Where(p => p.POS_NO == segmentNumber));
                DeleteRows(PO_SEGMENT.Where(p => p.POS_NO == segmentNumber));
            });
        }

        public string DeletePPA_CALENDAR(decimal calendarNumber)
        {
            return CascadeDelete(() =>
            {
                DeleteRows(PPA_SHIFT.Where(p => p.CALD_NO == calendarNumber));
                DeleteRows(PPA_EQP_CALENDAR.Where(p => p.CALD_NO == calendarNumber));
                DeleteRows(PPA_CALENDAR.Where(p => p.CALD_NO == calendarNumber));
            });
        }

        public string DeleteQC_STANDARD(decimal standardNumber)
        {
            return CascadeDelete(() =>
            {
                DeleteRows(QC_STANDARD_ITEM.Where(p => p.STD_NO == standardNumber));
                // Besides the standard's own items, this also removes the MM_DEF_INSP_STANDARD
                // rows that tie material definitions to the standard; the definitions themselves
                // stay.
                DeleteRows(MM_DEF_INSP_STANDARD.Where(p => p.STD_NO == standardNumber));
                DeleteRows(QC_STANDARD.Where(p => p.STD_NO == standardNumber));
            });
        }

        public string DeleteQC_INSP_ORDER(decimal orderNumber)
        {
            return CascadeDelete(() =>
            {
                // Test properties are reached through their test rows, which must still carry this
                // order number.
                DeleteRows(QC_INSP_ORDER_TEST_PROPERTY.Where(p => QC_INSP_ORDER_TEST.Any(t => t.TEST_NO == p.TEST_NO && t.INSP_ORDER_NO == orderNumber)));
                DeleteRows(QC_INSP_ORDER_TEST.Where(p => p.INSP_ORDER_NO == orderNumber));
                DeleteRows(QC_INSP_ORDER_FILE.Where(p => p.INSP_ORDER_NO == orderNumber));
                // Sample test-result properties sit two levels below the order, through result and
                // then sample, so the order is properties, then results, then samples.
                DeleteRows(MM_SMP_TR_PROPERTY.Where(p => MM_SMP_TST_RESULT.Any(t => t.TR_NO == p.TR_NO && MM_SAMPLE.Any(m => m.SMP_NO == t.SMP_NO && m.INSP_ORDER_NO == orderNumber))));
                DeleteRows(MM_SMP_TST_RESULT.Where(p => MM_SAMPLE.Any(m => m.SMP_NO == p.SMP_NO && m.INSP_ORDER_NO == orderNumber)));
                DeleteRows(MM_SAMPLE.Where(p => p.INSP_ORDER_NO == orderNumber));
                DeleteRows(QC_INSP_ORDER.Where(p => p.INSP_ORDER_NO == orderNumber));
            });
        }

        public string DeleteSTF_STAFF(decimal staffNumber)
        {
            return CascadeDelete(() =>
            {
                // Membership rows are removed before the staff row they refer to.
                DeleteRows(STF_STAFF_BELONG.Where(p => p.STF_NO == staffNumber));
                DeleteRows(STF_STAFF.Where(p => p.STF_NO == staffNumber));
            });
        }

        // 在一个事务中依次删除(从属记录先于主记录)，结果格式同深度清除：{STATUS, ERROR_MSG}
        private string CascadeDelete(Action deleteRows)
        {
            try
            {
                // Every SaveChanges made by the steps runs inside this transaction. If a step
                // throws, Commit is skipped and disposing the transaction rolls back all earlier
                // steps.
                using (var transaction = Database.BeginTransaction())
                {
                    deleteRows();
                    transaction.Commit();
                }
                // Serialized as {"STATUS":"Y","ERROR_MSG":""}; callers read STATUS rather than
                // catching exceptions.
                return JsonConvert.SerializeObject(new { STATUS = "Y", ERROR_MSG = string.Empty });
            }
            catch (Exception ex)
            {
                // GetBaseException reports the innermost cause, such as the database error beneath
                // Entity Framework's update exception, rather than the outer wrapper message.
                return JsonConvert.SerializeObject(new { STATUS = "N", ERROR_MSG = ex.GetBaseException().Message });
            }
        }

        private void DeleteRows<T>(IQueryable<T> rows) where T : class
        {
            // ToList loads every matching row into the context before marking them deleted, so a
            // step touching many rows holds them all in memory. An empty query removes nothing.
            Set<T>().RemoveRange(rows.ToList());
            // Saving after each step sends the deletes at once, so the next step's query, which
            // may join on the table just cleared, sees the current state inside the same
            // transaction.
            SaveChanges();
        }

        #endregion
    }
}
