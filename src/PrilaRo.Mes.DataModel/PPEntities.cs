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
            Database.SetInitializer<PPEntities>(null);
        }

        public PPEntities()
            : base("name=PPEntities")
        {
        }

        public virtual DbSet<CODE_RULE> CODE_RULE { get; set; }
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

        public string DeletePO_SEGMENT(decimal segmentNumber)
        {
            return CascadeDelete(() =>
            {
                DeleteRows(PO_POS_PROPERTY.Where(p => p.POS_NO == segmentNumber));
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
                DeleteRows(QC_STANDARD.Where(p => p.STD_NO == standardNumber));
            });
        }

        public string DeleteQC_INSP_ORDER(decimal orderNumber)
        {
            return CascadeDelete(() =>
            {
                DeleteRows(QC_INSP_ORDER_TEST_PROPERTY.Where(p => QC_INSP_ORDER_TEST.Any(t => t.TEST_NO == p.TEST_NO && t.INSP_ORDER_NO == orderNumber)));
                DeleteRows(QC_INSP_ORDER_TEST.Where(p => p.INSP_ORDER_NO == orderNumber));
                DeleteRows(QC_INSP_ORDER_FILE.Where(p => p.INSP_ORDER_NO == orderNumber));
                DeleteRows(QC_INSP_ORDER.Where(p => p.INSP_ORDER_NO == orderNumber));
            });
        }

        public string DeleteSTF_STAFF(decimal staffNumber)
        {
            return CascadeDelete(() =>
            {
                DeleteRows(STF_STAFF_BELONG.Where(p => p.STF_NO == staffNumber));
                DeleteRows(STF_STAFF.Where(p => p.STF_NO == staffNumber));
            });
        }

        // 在一个事务中依次删除(从属记录先于主记录)，结果格式同深度清除：{STATUS, ERROR_MSG}
        private string CascadeDelete(Action deleteRows)
        {
            try
            {
                using (var transaction = Database.BeginTransaction())
                {
                    deleteRows();
                    transaction.Commit();
                }
                return JsonConvert.SerializeObject(new { STATUS = "Y", ERROR_MSG = string.Empty });
            }
            catch (Exception ex)
            {
                return JsonConvert.SerializeObject(new { STATUS = "N", ERROR_MSG = ex.GetBaseException().Message });
            }
        }

        private void DeleteRows<T>(IQueryable<T> rows) where T : class
        {
            Set<T>().RemoveRange(rows.ToList());
            SaveChanges();
        }

        #endregion
    }
}
