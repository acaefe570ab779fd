/*
 * Two web methods copy part and BOM data from interface tables, read through InterfaceEntities,
 * into MES tables, written through CustomEntities. GetDefDataTransferResult reads pending
 * A_PART_INFO rows and then pending A_PURCHASE_PART_INFO rows. For each row it updates or creates
 * an MM_DEFINITION matched by part number and version, and sets the row's MESSTATE to 1.
 * GetBomDataTransferResult picks the top parents among pending A_BOM_INFO rows and creates one
 * MM_BOM for each. InsertMMBomi then adds child items one level at a time until a level adds
 * nothing. Each method stores a USER_DATATRANSFER_RECORD with counts or a shortened error message,
 * and returns the same text.
 */
using PrilaRo.Mes.CustomDataModel;
using PrilaRo.Mes.InterfaceDataModel;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Services;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// The class keeps no instance state; each web method opens its own contexts, and only the
    /// static log field is shared.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class DataTransferService : System.Web.Services.WebService
    {
        /// <summary>
        /// 物料同步
        /// </summary>
        /// <returns>返回同步结果</returns>
        [WebMethod(Description = "物料同步,返回同步结果")]
        public string GetDefDataTransferResult()
        {
            // Taken before the try so that both the success record and the failure record carry
            // the same start time.
            DateTime startTime = DateTime.UtcNow;
            // Both counters count source rows, so a part that appears in both source tables adds
            // to the counts twice.
            int insertedCount = 0;
            int updatedCount = 0;
            try
            {
                using (CustomEntities dbEntities = new CustomEntities())
                {
                    // Loaded once per run; definitions added during the run are appended, so a
                    // part sent twice, or in both tables, is found again and updated.
                    List<MM_DEFINITION> defs = dbEntities.MM_DEFINITION.ToList();

                    using (InterfaceEntities interfaceEntities = new InterfaceEntities())
                    {
                        // A row is pending when MESSTATE is null or any value other than 1; a
                        // value of 1 marks a row already copied.
                        List<A_PART_INFO> datas = interfaceEntities.A_PART_INFO.Where(p => p.MESSTATE == null||(p.MESSTATE.HasValue&&p.MESSTATE!=1)).ToList();
                        foreach (var item in datas)
                        {
                            // Matches on both DEF_ID and VERSION; if several definitions match,
                            // the first one in defs is used.
                            MM_DEFINITION def = defs.Where(p => p.DEF_ID == item.PARTNUMBER && p.VERSION == item.VERSION).FirstOrDefault();
                            if (def != null)
                            {
                                // STATUS is C only when STATE equals this exact text; any other
                                // value, including null, gives A.
                                def.STATUS = (item.STATE == "已作废" ? "C" : "A");
                                def.DEF_NAME = item.PARTNAME;
                                def.DEF_SPEC = item.MANUFACTURERMODEL;
                                def.UOM_ID = item.DEFAULTUNIT;
                                // CREATE_TIME of an existing definition is overwritten from the
                                // source stamp; ToUniversalTime treats a stamp of Unspecified kind
                                // as local time.
                                def.CREATE_TIME = item.CREATESTAMP.ToUniversalTime();
                                def.CREATE_USER = item.CREATOR;
                                def.UPDATE_TIME = DateTime.UtcNow;
                                    def.UPDATE_USER ="plm2erp";

                                // MESSTATE is changed on the tracked entity and is stored only by
                                // interfaceEntities.SaveChanges further down.
                                item.MESSTATE = 1;
                                updatedCount++;
                            }
                            else
                            {
                                MM_DEFINITION newDef = new MM_DEFINITION();
                                // Every new definition takes a fresh DEF_NO from
                                // GetSequenceNextValue("MM_SEQ_NO") as soon as it is built.
                                newDef.DEF_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                                newDef.DEF_ID = item.PARTNUMBER;
                                newDef.DEF_NAME = item.PARTNAME;
                                newDef.VERSION = item.VERSION;
                                // Parts from A_PART_INFO get "-" for both types; purchase parts
                                // below get the purchase domain value as PRD_TYPE instead.
                                newDef.DEF_TYPE = "-";
                                newDef.PRD_TYPE = "-";
                                newDef.STATUS = (item.STATE == "已作废" ? "C" : "A");
                                newDef.UOM_ID = item.DEFAULTUNIT;
                                newDef.DEF_SPEC = item.MANUFACTURERMODEL;
                                newDef.CREATE_TIME = item.CREATESTAMP.ToUniversalTime();
                                newDef.CREATE_USER = item.CREATOR;
                                newDef.UPDATE_TIME = DateTime.UtcNow;
                                    newDef.UPDATE_USER = "plm2erp";
                                dbEntities.MM_DEFINITION.Add(newDef);
                                defs.Add(newDef);

                                item.MESSTATE = 1;
                                insertedCount++;
                            }
                        }

                        MD_DOM_VALUE domValue = null;
                          // Loads the MM_PRD_TYPE domain and looks for the purchase-part entry by
                          // its DESCRIPTION text.
                          List<MD_DOM_VALUE> prdTypeDomValues = dbEntities.MD_DOM_VALUE.Where(p => p.DOM_ID == "MM_PRD_TYPE").ToList();
                     if (prdTypeDomValues!=null&&prdTypeDomValues.Count>0)
                        domValue = prdTypeDomValues.Where(p => p.DESCRIPTION == "采购件").FirstOrDefault();
                       // If the entry is missing, one is created, so domValue is never null when
                       // the purchase loop reads it.
                       if(domValue==null)
                       {
                          MD_DOM_VALUE newDomValue=new MD_DOM_VALUE();
                           newDomValue.DOM_VAL_NO=dbEntities.GetSequenceNextValue("MD_SEQ_NO");
                           newDomValue.DOM_ID = "MM_PRD_TYPE";
                           // The new position is 1 for an empty domain, otherwise the highest
                           // position plus one; for positions 1, 2 and 5 it becomes 6.
                           newDomValue.DOM_VAL_POS = (prdTypeDomValues==null||prdTypeDomValues.Count<=0)?(short)1:(short)(prdTypeDomValues.Max(p => p.DOM_VAL_POS) + 1);
                           // This VALUE "P" becomes PRD_TYPE for purchase parts inserted below.
                           newDomValue.VALUE = "P";
                           newDomValue.DESCRIPTION = "采购件";
                           newDomValue.VALID_YN = "Y";
                           // The new domain value is only added to the context and is stored by
                           // the first dbEntities.SaveChanges, even when no purchase rows are
                           // pending.
                           dbEntities.MD_DOM_VALUE.Add(newDomValue);

                           domValue = newDomValue;
                       }



                        List<A_PURCHASE_PART_INFO> purchaseDatas = interfaceEntities.A_PURCHASE_PART_INFO.Where(p => p.MESSTATE == null || (p.MESSTATE.HasValue && p.MESSTATE != 1)).ToList();
                        foreach (var item in purchaseDatas)
                        {
                            // defs already holds definitions inserted by the part loop, so a
                            // purchase row that matches one updates it instead of inserting again.
                            MM_DEFINITION def = defs.Where(p => p.DEF_ID == item.PARTNUMBER && p.VERSION == item.VERSION).FirstOrDefault();
                            if (def != null)
                            {
                                // Purchase rows update fewer fields than part rows; DEF_SPEC and
                                // the CREATE fields stay as they are.
                                def.STATUS = (item.STATE == "已作废" ? "C" : "A");
                                def.DEF_NAME = item.PARTNAME;
                                def.UOM_ID = item.DEFAULTUNIT;
                                def.UPDATE_TIME = DateTime.UtcNow;
                                def.UPDATE_USER = "plm2erp";

                                item.MESSTATE = 1;
                                updatedCount++;
                            }
                            else
                            {
                                MM_DEFINITION newDef = new MM_DEFINITION();
                                newDef.DEF_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                                newDef.DEF_ID = item.PARTNUMBER;
                                newDef.DEF_NAME = item.PARTNAME;
                                newDef.VERSION = item.VERSION;
                              
                                newDef.DEF_TYPE = "-";
                                // For a purchase part, PRD_TYPE comes from the domain value found
                                // or created above.
                                newDef.PRD_TYPE = domValue.VALUE;
                                newDef.STATUS = (item.STATE == "已作废" ? "C" : "A");
                                newDef.UOM_ID = item.DEFAULTUNIT;
                                // No CREATE_TIME or CREATE_USER is set for definitions created
                                // from purchase rows.
                                newDef.UPDATE_TIME = DateTime.UtcNow;
                                newDef.UPDATE_USER = "plm2erp";
                                dbEntities.MM_DEFINITION.Add(newDef);
                                defs.Add(newDef);

                                item.MESSTATE = 1;
                                insertedCount++;
                            }
                        }
                        // Definitions are stored before the source rows are marked. If the second
                        // save fails, the definitions stay stored and the rows stay pending; the
                        // next run finds them by DEF_ID and VERSION and updates them.
                        dbEntities.SaveChanges();
                        interfaceEntities.SaveChanges();

                        DateTime endTime = DateTime.UtcNow;
                        //更新数据交换记录表
                        USER_DATATRANSFER_RECORD transferRecord = new USER_DATATRANSFER_RECORD();
                        // The record is saved on its own after the data saves, so END_TIME
                        // includes the time spent saving.
                        transferRecord.REC_NO = dbEntities.GetSequenceNextValue("USER_SEQ_NO");
                        transferRecord.TYPE = "物料";
                        transferRecord.RESULT = "成功";
                        transferRecord.START_TIME = startTime;
                        transferRecord.END_TIME = endTime;
                        transferRecord.DESCRIPTION = string.Format("同步成功。新增了{0}条物料,更新了{1}条物料。", insertedCount, updatedCount);
                        dbEntities.USER_DATATRANSFER_RECORD.Add(transferRecord);
                        dbEntities.SaveChanges();
                    }
                }

                return string.Format("同步成功。新增了{0}条物料,更新了{1}条物料。", insertedCount, updatedCount);
            }
            catch (Exception ex)
            {
                DateTime endTime = DateTime.UtcNow;
                // Keeps at most the first 250 characters of the message; a 300-character message
                // is cut to 250.
                string message = ex.Message.Length > 250 ? ex.Message.Substring(0,250) : ex.Message;

                // A new context is opened because the one from the try block has been disposed;
                // changes it had not saved are lost.
                using (CustomEntities dbEntities = new CustomEntities())
                {

                    USER_DATATRANSFER_RECORD transferRecord = new USER_DATATRANSFER_RECORD();
                    transferRecord.REC_NO = dbEntities.GetSequenceNextValue("USER_SEQ_NO");
                    transferRecord.TYPE = "物料";
                    transferRecord.RESULT = "失败";
                    transferRecord.START_TIME = startTime;
                    transferRecord.END_TIME = endTime;
                    transferRecord.DESCRIPTION = string.Format("同步失败。{0}", message);
                    dbEntities.USER_DATATRANSFER_RECORD.Add(transferRecord);
                    dbEntities.SaveChanges();
                }
                // Returns the same text that was stored in the failure record.
                return string.Format("同步失败。{0}", message);
            }
        }

        /// <summary>
        /// BOM同步
        /// </summary>
        /// <returns>返回同步结果</returns>
        [WebMethod(Description = "BOM同步。返回同步结果")]
        public string GetBomDataTransferResult()
        {
            DateTime startTime = DateTime.UtcNow;
            // Counts new top-level BOMs only; child items are not counted.
            int insertedCount = 0;
            try
            {
                using (CustomEntities dbEntities = new CustomEntities())
                {
                    // This method adds no definitions, so defs stays the same for the whole run.
                    List<MM_DEFINITION> defs = dbEntities.MM_DEFINITION.ToList();


                    // Only the interface context runs in an explicit transaction; dbEntities saves
                    // without one.
                    using (InterfaceEntities interfaceEntities = new InterfaceEntities())
                    using (var interfaceTransaction = interfaceEntities.Database.BeginTransaction())
                    {
                        // BOMDatas_All keeps rows in any state. Only pending rows choose the
                        // roots, but children are looked up in all rows.
                        List<A_BOM_INFO> BOMDatas_All = interfaceEntities.A_BOM_INFO.ToList().Distinct().ToList();
                        List<string> parentIDs = BOMDatas_All.Where(p => p.MESSTATE==null||(p.MESSTATE!=null&&p.MESSTATE!=1)).Select(p => p.PARENT_NUMBER).ToList();//所有更新的BOM父层
                        List<string> childIDs = BOMDatas_All.Where(p => p.MESSTATE == null || (p.MESSTATE != null && p.MESSTATE != 1)).Select(p => p.CHILD_NUMBER).ToList();//所有更新的BOM子层
                        // Except also removes duplicates. For parents {A, A, B} and children {B},
                        // the result is {A}, and each such top part becomes the root of one new BOM.
                        List<string> boms = parentIDs.Except(childIDs).ToList();//所有不是子层的父层
                        List<MM_BOM> newBoms=new List<MM_BOM>();
                        foreach (var item in boms)
                        {
                            // Matches on DEF_ID alone, ignoring VERSION, and takes the definition
                            // with the latest UPDATE_TIME.
                            MM_DEFINITION def = defs.Where(p => p.DEF_ID == item).OrderByDescending(p=>p.UPDATE_TIME).FirstOrDefault();
                            if (def == null)
                            {
                                // A root part with no definition is logged and skipped; it gets no
                                // BOM and is not counted.
                                log.Error(string.Format("BOM同步:插入Bom出错,物料不存在，跳过当前物料，物料编码：{0}",item));
                                continue;
                            }

                            MM_BOM newBom = new MM_BOM();
                            newBom.BOM_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                            newBom.BOM_ID = item;
                            newBom.BOM_NAME = def.DEF_NAME;
                            // VERSION is local time written as 17 digits, from the year down to
                            // milliseconds.
                            newBom.VERSION = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            // The new BOM is marked current; this method does not change any older
                            // MM_BOM rows for the same BOM_ID.
                            newBom.IS_CURRENT = "Y";
                            newBom.IS_LOCKED = "N";
                            newBom.DEF_NO = def.DEF_NO;
                            newBom.STATUS = "A";
                            newBom.BOM_TYPE = "-";
                            newBom.PRIORITY = 0;
                            newBom.CREATE_USER =  "plm2erp";
                            newBom.CREATE_TIME = DateTime.UtcNow;
                            newBom.UPDATE_USER = "plm2erp";
                            newBom.UPDATE_TIME = DateTime.UtcNow;
                            dbEntities.MM_BOM.Add(newBom);
                            newBoms.Add(newBom);

                            // The root item points at the top part itself, with quantity 1, the
                            // definition's unit and no PARENT_NO.
                            MM_BOM_ITEM newBomi = new MM_BOM_ITEM();
                            newBomi.BOMI_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                            newBomi.BOM_NO = newBom.BOM_NO;
                            newBomi.DEF_NO = def.DEF_NO;
                            newBomi.QUANTITY = 1;
                            newBomi.UOM_ID = def.UOM_ID;
                            newBomi.IS_NECESSARY = "Y";
                            newBomi.PRD_TYPE = "-";
                            newBomi.MAT_TYPE = "-";
                            dbEntities.MM_BOM_ITEM.Add(newBomi);

                            insertedCount++;
                        }

                        // items holds the first level of children and starts the level loop below.
                        List<MM_BOM_ITEM> items = new List<MM_BOM_ITEM>();
                        foreach (var item in newBoms)
                        {
                            // parentDef is always found here, because newBom.DEF_NO was copied
                            // from a definition in defs.
                            MM_DEFINITION parentDef = defs.Where(p => p.DEF_NO == item.DEF_NO).FirstOrDefault();
                            List<A_BOM_INFO> BOMDatas = BOMDatas_All.Where(p => p.PARENT_NUMBER == item.BOM_ID).ToList();
                            foreach (var bomi in BOMDatas)
                            {
                                // A child is matched on DEF_ID alone, and the definition with the
                                // latest UPDATE_TIME is used.
                                MM_DEFINITION def = defs.Where(p => p.DEF_ID == bomi.CHILD_NUMBER).OrderByDescending(p => p.UPDATE_TIME).FirstOrDefault();
                                if (def == null)
                                {
                                    log.Error(string.Format("BOM同步:插入Bom出错,物料不存在，跳过当前物料，物料编码：{0}", bomi.CHILD_NUMBER));
                                    continue;
                                }
                                MM_BOM_ITEM newBomi = new MM_BOM_ITEM();
                                newBomi.BOMI_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                                newBomi.BOM_NO = item.BOM_NO;
                                newBomi.DEF_NO = def.DEF_NO;
                                // Quantity and unit come from the BOM row, not from the child's
                                // definition.
                                newBomi.QUANTITY = (decimal)bomi.ACOUNT;
                                newBomi.UOM_ID = bomi.UNIT;
                                newBomi.IS_NECESSARY = "Y";
                                newBomi.PRD_TYPE = "-";
                                newBomi.MAT_TYPE = "-";
                                // PARENT_NO holds the parent part's DEF_NO, not a BOM item number.
                                newBomi.PARENT_NO = item.DEF_NO;
                                
                                dbEntities.MM_BOM_ITEM.Add(newBomi);
                                items.Add(newBomi);
                                // ExecuteSQL runs right away in the interface transaction, which
                                // is committed only after the BOM items are saved.
                                interfaceEntities.ExecuteSQL(string.Format("UPDATE A_BOM_INFO SET MESSTATE=1 where PARENT_NUMBER='{0}' and CHILD_NUMBER='{1}'", EscapeSqlLiteral(parentDef.DEF_ID), EscapeSqlLiteral(bomi.CHILD_NUMBER)));
                            }
                        }

                        // Each call returns the items of the next level down. For A→B→C, the first
                        // call gets B and returns C; the next call gets C, finds no rows for C and
                        // returns an empty list, which ends the loop.
                        while (items != null && items.Count > 0)
                        {
                            items = InsertMMBomi(dbEntities, interfaceEntities, items, defs, BOMDatas_All);
                        }
                        // BOM data is saved before the commit, so if that save throws, the
                        // uncommitted interface transaction is rolled back when it is disposed,
                        // and every row keeps its MESSTATE.
                        dbEntities.SaveChanges();
                        interfaceEntities.SaveChanges();
                        interfaceTransaction.Commit();

                        DateTime endTime = DateTime.UtcNow;
                        //更新数据交换记录表
                        USER_DATATRANSFER_RECORD transferRecord = new USER_DATATRANSFER_RECORD();
                        // The success record is written only after the commit.
                        transferRecord.REC_NO = dbEntities.GetSequenceNextValue("USER_SEQ_NO");
                        transferRecord.TYPE = "BOM";
                        transferRecord.RESULT = "成功";
                        transferRecord.START_TIME = startTime;
                        transferRecord.END_TIME = endTime;
                        transferRecord.DESCRIPTION = string.Format("同步成功。新增了{0}条BOM。", insertedCount);
                        dbEntities.USER_DATATRANSFER_RECORD.Add(transferRecord);
                        dbEntities.SaveChanges();
                    }
                }
                return string.Format("同步成功。新增了{0}条BOM。", insertedCount);
            }
            catch (Exception ex)
            {
                DateTime endTime = DateTime.UtcNow;
               // Cut to 250 characters in the same way as in the material sync.
               string message = ex.Message.Length > 250 ? ex.Message.Substring(0,250) : ex.Message;
                using (CustomEntities dbEntities = new CustomEntities())
                {

                    USER_DATATRANSFER_RECORD transferRecord = new USER_DATATRANSFER_RECORD();
                    transferRecord.REC_NO = dbEntities.GetSequenceNextValue("USER_SEQ_NO");
                    transferRecord.TYPE = "BOM";
                    transferRecord.RESULT = "失败";
                    transferRecord.START_TIME = startTime;
                    transferRecord.END_TIME = endTime;
                    transferRecord.DESCRIPTION = string.Format("同步失败。{0}", message);
                    dbEntities.USER_DATATRANSFER_RECORD.Add(transferRecord);
                    dbEntities.SaveChanges();
                }
                return string.Format("同步失败。{0}", message);
            }
        }

         /// <summary>
         /// A single static logger for this type, used by both web methods and by InsertMMBomi.
         /// </summary>
         static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote, so O'Ring becomes O''Ring; null is returned as null, and
            // string.Format writes it as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 插入MMBomi
        /// </summary>
        /// <param name="dbEntities"></param>
        /// <param name="interfaceEntities"></param>
        /// <param name="list"></param>
        /// <param name="defs"></param>
        private List<MM_BOM_ITEM> InsertMMBomi(CustomEntities dbEntities, InterfaceEntities interfaceEntities,List<MM_BOM_ITEM> list,List<MM_DEFINITION> defs,List<A_BOM_INFO> BOMDatas)
        {
            // Takes one level of BOM items and, for each item, adds items for its children found
            // in BOMDatas; it returns these as the next level.
            List<MM_BOM_ITEM> items = new List<MM_BOM_ITEM>();
            foreach (var item in list)
            {
                // item.DEF_NO always comes from a definition in defs, so the part number used to
                // find child rows is available.
                MM_DEFINITION parentDef = defs.Where(p => p.DEF_NO == item.DEF_NO).FirstOrDefault();
                List<A_BOM_INFO> bomis = BOMDatas.Where(p => p.PARENT_NUMBER == parentDef.DEF_ID).ToList();
                // A leaf part has no rows as a parent and adds nothing to the next level.
                if (bomis == null || bomis.Count <= 0)
                    continue;
                foreach (var bomi in bomis)
                {
                    MM_DEFINITION def = defs.Where(p => p.DEF_ID ==bomi.CHILD_NUMBER).OrderByDescending(p => p.UPDATE_TIME).FirstOrDefault();
                    if (def == null)
                    {
                        log.Error(string.Format("BOM同步:插入Bom出错,物料不存在，跳过当前物料，物料编码：{0}", bomi.CHILD_NUMBER));
                        continue;
                    }
                    MM_BOM_ITEM newBomi = new MM_BOM_ITEM();
                    newBomi.BOMI_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                    // BOM_NO is carried down from the item, so every level stays under the same
                    // root BOM.
                    newBomi.BOM_NO = item.BOM_NO;
                    newBomi.DEF_NO = def.DEF_NO;
                    newBomi.QUANTITY = (decimal)bomi.ACOUNT;
                    newBomi.UOM_ID = bomi.UNIT;
                    newBomi.IS_NECESSARY = "Y";
                    newBomi.PRD_TYPE = "-";
                    newBomi.MAT_TYPE = "-";
                    // As in the first level, PARENT_NO holds the parent part's DEF_NO.
                    newBomi.PARENT_NO = item.DEF_NO;
                    dbEntities.MM_BOM_ITEM.Add(newBomi);
                    items.Add(newBomi);

                    // Each child row is marked with MESSTATE 1 inside the interface transaction
                    // opened by GetBomDataTransferResult.
                    interfaceEntities.ExecuteSQL(string.Format("UPDATE A_BOM_INFO SET MESSTATE=1 where PARENT_NUMBER='{0}' and CHILD_NUMBER='{1}'", EscapeSqlLiteral(parentDef.DEF_ID), EscapeSqlLiteral(bomi.CHILD_NUMBER)));
                }
            }
            // An empty list here ends the while loop in GetBomDataTransferResult.
            return items;
        }
    }
}
