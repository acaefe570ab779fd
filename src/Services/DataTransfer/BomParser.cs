/*
 * Imports BOM master data from a UTF-8 JSON file into the database through one shared
 * CustomEntities context. Each deserialized record is matched to a stored BOM by BOM_ID and
 * VERSION, or created with a new sequence number. Its header fields are overwritten, its stored
 * items are removed, and its items are rebuilt with source material numbers remapped to local
 * DEF_NO values. All changes are saved in a single SaveChanges call at the end. Any exception
 * abandons the whole file and is reported through errorMessage.
 */
using PrilaRo.Mes.CustomDataModel;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PrilaRo.Mes.WebServer.Services.DataTransfer
{
    /// <summary>
    /// 物料BOM数据解析导入类
    /// </summary>
    public class BomParser
    {
        /// <summary>
        /// 数据库连接对象
        /// </summary>
        private CustomEntities m_dbEntities;

        /// <summary>
        /// Creates the context that StartDataParser uses and then disposes in its finally block, so
        /// each BomParser instance serves one import call.
        /// </summary>
        public BomParser()
        {
            // 初始化方案数据库连接
            m_dbEntities = new CustomEntities();
        }

        /// <summary>
        /// 数据解析
        /// </summary>
        /// <param name="jsonFilePath">JSON格式数据文件路径</param>
        public bool StartDataParser(string jsonFilePath, out string errorMessage)
        {
            // False with an empty errorMessage means the input was missing or empty; false with a
            // message means an exception occurred.
            errorMessage = string.Empty;
            try
            {
                if (!File.Exists(jsonFilePath))
                    return false;
                string jsonData = File.ReadAllText(jsonFilePath, System.Text.Encoding.UTF8);
                if (string.IsNullOrEmpty(jsonData))
                    return false;
                // An empty JSON array returns false here as well, the same as a missing file.
                var dataRecords = JsonConvert.DeserializeObject<List<Models.MM_BOM>>(jsonData);
                if (dataRecords == null || dataRecords.Count <= 0)
                    return false;

                foreach (var dataRecord in dataRecords)
                {
                    // A record with no linked material is skipped silently and adds nothing to the
                    // save.
                    if (dataRecord.DEF_NONavigation == null)
                        continue;

                    // BOM主数据
                    var definition = m_dbEntities.MM_BOM.Where(p => p.BOM_ID == dataRecord.BOM_ID && p.VERSION == dataRecord.VERSION).FirstOrDefault();

                    // Upsert by BOM_ID plus VERSION: a new version of an existing BOM_ID becomes a
                    // separate row with its own BOM_NO drawn from MM_SEQ_NO.
                    if (definition == null)
                    {
                        definition = new CustomDataModel.MM_BOM();
                        definition.BOM_NO = m_dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                        definition.BOM_ID = dataRecord.BOM_ID;
                        definition.VERSION = dataRecord.VERSION;
                        m_dbEntities.MM_BOM.Add(definition);
                    }

                    // 绑定物料
                    var refDefinition = m_dbEntities.MM_DEFINITION.Where(p => p.DEF_ID == dataRecord.DEF_NONavigation.DEF_ID).FirstOrDefault();
                    // Throwing here skips the SaveChanges below, so no record from this file is
                    // saved, including records handled earlier in the loop.
                    if (refDefinition == null)
                    {
                        string error = string.Format("BOM（编码：{0}）导入失败，无法匹配到编码为‘{1}’的物料定义数据！", dataRecord.BOM_ID, dataRecord.DEF_NONavigation.DEF_ID);
                        throw new System.Exception(error);
                    }

                    // BOM属性
                    definition.BOM_NAME = dataRecord.BOM_NAME;
                    // DEF_NO is taken from the local material found by DEF_ID, not from the JSON,
                    // because source and local numbering can differ.
                    definition.DEF_NO = refDefinition.DEF_NO;
                    definition.PRIORITY = dataRecord.PRIORITY;
                    definition.STATUS = dataRecord.STATUS;
                    definition.BOM_TYPE = dataRecord.BOM_TYPE;
                    definition.IS_CURRENT = dataRecord.IS_CURRENT;
                    definition.IS_LOCKED = dataRecord.IS_LOCKED;
                    definition.CREATE_TIME = dataRecord.CREATE_TIME;
                    definition.CREATE_USER = dataRecord.CREATE_USER;
                    definition.UPDATE_TIME = dataRecord.UPDATE_TIME;
                    definition.UPDATE_USER = dataRecord.UPDATE_USER;
                    definition.REMARK = dataRecord.REMARK;
                    definition.EXT_TYPE01 = dataRecord.EXT_TYPE01;
                    definition.EXT_TYPE02 = dataRecord.EXT_TYPE02;
                    definition.EXT_TYPE03 = dataRecord.EXT_TYPE03;
                    definition.EXT_VALUE01 = dataRecord.EXT_VALUE01;
                    definition.EXT_VALUE02 = dataRecord.EXT_VALUE02;
                    definition.EXT_VALUE03 = dataRecord.EXT_VALUE03;
                    definition.EXT_VALUE04 = dataRecord.EXT_VALUE04;
                    definition.EXT_VALUE05 = dataRecord.EXT_VALUE05;
                    definition.EXT_VALUE06 = dataRecord.EXT_VALUE06;
                    definition.EXT_VALUE07 = dataRecord.EXT_VALUE07;
                    definition.EXT_VALUE08 = dataRecord.EXT_VALUE08;
                    definition.EXT_VALUE09 = dataRecord.EXT_VALUE09;
                    definition.EXT_VALUE10 = dataRecord.EXT_VALUE10;
                    definition.EXT_QTY01 = dataRecord.EXT_QTY01;
                    definition.EXT_QTY02 = dataRecord.EXT_QTY02;
                    definition.EXT_QTY03 = dataRecord.EXT_QTY03;
                    definition.EXT_QTY04 = dataRecord.EXT_QTY04;
                    definition.EXT_TIME01 = dataRecord.EXT_TIME01;
                    definition.EXT_TIME02 = dataRecord.EXT_TIME02;
                    definition.EXT_TIME03 = dataRecord.EXT_TIME03;

                    // 删除原BOM项数据
                    var bomItems = m_dbEntities.MM_BOM_ITEM.Where(p => p.BOM_NO == definition.BOM_NO).ToList();
                    if (bomItems != null && bomItems.Count > 0)
                    {
                        foreach (var item in bomItems)
                        {
                            m_dbEntities.MM_BOM_ITEM.Remove(item);
                        }
                    }

                    // BOM项数据
                    if (dataRecord.MM_BOM_ITEM.Any())
                    {
                        // 以原物料编号为键，新物料编号为值
                        var dictParendNo = new Dictionary<decimal, decimal>();
                        // Seeding with the header material lets top-level items name the BOM's own
                        // material as their parent.
                        dictParendNo[dataRecord.DEF_NO] = definition.DEF_NO;

                        foreach (var itemRecord in dataRecord.MM_BOM_ITEM)
                        {
                            // A skipped item gets no entry in the map, so any later item whose
                            // parent is that item fails the parent check.
                            if (itemRecord.DEF_NONavigation == null)
                                continue;

                            // 绑定物料
                            var refDef = m_dbEntities.MM_DEFINITION.Where(p => p.DEF_ID == itemRecord.DEF_NONavigation.DEF_ID).FirstOrDefault();
                            if (refDef == null)
                            {
                                string error = string.Format("BOM（编码：{0}）导入失败，无法匹配到编码为‘{1}’的物料定义数据！", dataRecord.BOM_ID, itemRecord.DEF_NONavigation.DEF_ID);
                                throw new System.Exception(error);
                            }

                            // The mapping is added before the parent check. An item resolves only
                            // a parent that is the header or an earlier item in the list. Example:
                            // header DEF_NO 100 maps to 5, and item A with DEF_NO 200 maps to 7. A
                            // later item with PARENT_NO 200 gets PARENT_NO 7, but an item listed
                            // before A with PARENT_NO 200 throws. A repeated source DEF_NO
                            // overwrites its earlier mapping.
                            dictParendNo[itemRecord.DEF_NO] = refDef.DEF_NO;

                            var bomItem = new CustomDataModel.MM_BOM_ITEM();
                            bomItem.BOMI_NO = m_dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                            bomItem.BOM_NO = definition.BOM_NO;
                            bomItem.DEF_NO = refDef.DEF_NO;
                            bomItem.QUANTITY = itemRecord.QUANTITY;
                            bomItem.UOM_ID = itemRecord.UOM_ID;
                            bomItem.IS_NECESSARY = itemRecord.IS_NECESSARY;
                            bomItem.PRD_TYPE = itemRecord.PRD_TYPE;
                            bomItem.MAT_TYPE = itemRecord.MAT_TYPE;
                            bomItem.REMARK = itemRecord.REMARK;
                            bomItem.EXT_TYPE01 = itemRecord.EXT_TYPE01;
                            bomItem.EXT_TYPE02 = itemRecord.EXT_TYPE02;
                            bomItem.EXT_TYPE03 = itemRecord.EXT_TYPE03;
                            bomItem.EXT_VALUE01 = itemRecord.EXT_VALUE01;
                            bomItem.EXT_VALUE02 = itemRecord.EXT_VALUE02;
                            bomItem.EXT_VALUE03 = itemRecord.EXT_VALUE03;
                            bomItem.EXT_VALUE04 = itemRecord.EXT_VALUE04;
                            bomItem.EXT_VALUE05 = itemRecord.EXT_VALUE05;
                            bomItem.EXT_VALUE06 = itemRecord.EXT_VALUE06;
                            bomItem.EXT_VALUE07 = itemRecord.EXT_VALUE07;
                            bomItem.EXT_VALUE08 = itemRecord.EXT_VALUE08;
                            bomItem.EXT_VALUE09 = itemRecord.EXT_VALUE09;
                            bomItem.EXT_VALUE10 = itemRecord.EXT_VALUE10;
                            bomItem.EXT_QTY01 = itemRecord.EXT_QTY01;
                            bomItem.EXT_QTY02 = itemRecord.EXT_QTY02;
                            bomItem.EXT_QTY03 = itemRecord.EXT_QTY03;
                            bomItem.EXT_QTY04 = itemRecord.EXT_QTY04;
                            bomItem.EXT_TIME01 = itemRecord.EXT_TIME01;
                            bomItem.EXT_TIME02 = itemRecord.EXT_TIME02;
                            bomItem.EXT_TIME03 = itemRecord.EXT_TIME03;

                            // A null PARENT_NO is kept as null on the new item, so the item gets
                            // no parent.
                            if (itemRecord.PARENT_NO != null)
                            {
                                if (!dictParendNo.ContainsKey(itemRecord.PARENT_NO.Value))
                                {
                                    string error = string.Format("BOM（编码：{0}）导入失败，无法匹配到父物料编号为‘{1}’的物料定义数据！", dataRecord.BOM_ID, itemRecord.PARENT_NO.Value);
                                    throw new System.Exception(error);
                                }

                                bomItem.PARENT_NO = dictParendNo[itemRecord.PARENT_NO.Value];
                            }

                            m_dbEntities.MM_BOM_ITEM.Add(bomItem);
                        }
                    }
                }

                // This is the only commit, so either all records in the file are written or none
                // are.
                m_dbEntities.SaveChanges();

                return true;
            }
            catch (System.Exception ex)
            {
                // GetBaseException gives the innermost message, such as a database error wrapped
                // by the save.
                errorMessage = string.Format("BOM主数据上传异常，错误信息：{0}", ex.GetBaseException().Message);
                return false;
            }
            finally
            {
                // Runs on every path, including the early false returns.
                m_dbEntities.Dispose();
            }
        }
    }
}
