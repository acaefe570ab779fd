/*
 * Copies a recipe together with its child tables. CopyMM_RECIPE reads a JSON request and builds a
 * new recipe header from the request's own fields. It then clones the original recipe's properties
 * and items, and for each cloned item clones that item's properties, giving every new row a fresh
 * key from the MM_SEQ_NO sequence. All rows are only added to the shared context until one
 * SaveChanges at the end writes them, and the outcome is returned as a serialized
 * CopyResponseModel. The BOM helpers follow the same split: a Create method copies business
 * columns and the caller assigns keys and parent links.
 */
using PrilaRo.Mes.DataModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace PrilaRo.Mes.WebServer.Support
{
    /// <summary>
    /// 复制实体相关通用方法
    /// </summary>
    public static partial class CopyUtils
    {

        #region BOM信息 MM_BOMI_PROPERTY  MM_BOMI_SUBSTITUDE
        /// <summary>
        /// 根据请求参数创建BOM项目检验参数(MM_BOMI_PROPERTY)实体
        /// </summary>
        /// <param name="originItem"></param>
        /// <returns></returns>
        static MM_BOMI_PROPERTY CreateMM_BOMI_PROPERTY(MM_BOMI_PROPERTY originItem)
        {
            // Only the listed descriptive columns are copied; no key or parent link is set here,
            // so a caller has to assign them before adding the entity.
            return new MM_BOMI_PROPERTY
            {
                PAR_ID = originItem.PAR_ID,
                PAR_POS = originItem.PAR_POS,
                PAR_TYPE = originItem.PAR_TYPE,
                DATA_TYPE = originItem.DATA_TYPE,
                HIGH_VALUE = originItem.HIGH_VALUE,
                LOW_VALUE = originItem.LOW_VALUE,
                RANGE_TYPE = originItem.RANGE_TYPE,
                PRP_TYPE = originItem.PRP_TYPE,
                REMARK = originItem.REMARK
            };
        }

        /// <summary>
        /// 根据请求参数复制BOM替代料(MM_BOMI_SUBSTITUDE)实体
        /// </summary>
        static void CopyBomSubstitude(PPEntities dbEntities, MM_BOM_ITEM originItem, decimal newPK)
        {
            // Reads the original BOM item's substitutes ordered by BOMS_NO, so the new keys are
            // drawn in the originals' order: originals 10 and 12 receive the next two sequence
            // values in that same order.
            List<MM_BOMI_SUBSTITUDE> originItems = dbEntities.MM_BOMI_SUBSTITUDE.Where(p => p.BOMI_NO == originItem.BOMI_NO).OrderBy(p => p.BOMS_NO).ToList();
            // With no substitutes nothing is added and the method simply returns.
            if (originItems.Count() > 0)
            {
                foreach (MM_BOMI_SUBSTITUDE originRecord in originItems)
                {
                    MM_BOMI_SUBSTITUDE newOne_item = CreateMM_BOMI_SUBSTITUDE(originRecord);
                    // Links the copy to the new BOM item key passed in by the caller, not to the
                    // original's BOMI_NO.
                    newOne_item.BOMI_NO = newPK;
                    // Every copied row draws its own value from MM_SEQ_NO, the same sequence used
                    // for all keys in this file.
                    newOne_item.BOMS_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                    // The row is only tracked by dbEntities; it reaches the database when the
                    // caller later calls SaveChanges, together with that caller's other changes.
                    dbEntities.MM_BOMI_SUBSTITUDE.Add(newOne_item);
                }
            }
        }

        /// <summary>
        /// 根据请求参数创建BOM替代料(MM_BOMI_SUBSTITUDE)实体
        /// </summary>
        static MM_BOMI_SUBSTITUDE CreateMM_BOMI_SUBSTITUDE(MM_BOMI_SUBSTITUDE originItem)
        {
            // BOMI_NO and BOMS_NO are left for CopyBomSubstitude to set after this returns.
            return new MM_BOMI_SUBSTITUDE
            {
                DEF_NO = originItem.DEF_NO,
                QUANTITY = originItem.QUANTITY,
                UOM_ID = originItem.UOM_ID,
                STATUS = originItem.STATUS,
                PRIORITY = originItem.PRIORITY,
                REMARK = originItem.REMARK
            };
        }
        #endregion

        #region 配方信息:MM_RECIPE  MM_RECIPE_PROPERTY  MM_RECIPE_ITEM  MM_RCP_ITEM_PROPERTY
        /// <summary>
        /// 复制配方(MM_RECIPE)信息;主表,配方参数子表(MM_RECIPE_PROPERTY)信息;配方子项子表(MM_RECIPE_ITEM)信息;配方子项参数子表(MM_RCP_ITEM_PROPERTY)信息
        /// </summary>
        /// <param name="dbEntities"></param>
        /// <param name="routeJson"></param>
        /// <returns></returns>
        public static string CopyMM_RECIPE(PPEntities dbEntities, string routeJson)
        {
            // The response starts as a failure with ReturnCode 0; only the success path sets
            // ReturnCode 1 and ReturnPK.
            CopyResponseModel response = new CopyResponseModel();
            response.ReturnCode = 0;
            response.ReturnErrorMessage = String.Empty;
            response.ReturnStep = 0;

            // step names the current phase and is prefixed to the error text in the catch, so the
            // caller can tell which table copy failed.
            string step = String.Empty;
            try
            {
                // Deserialization runs before step is first set, so invalid JSON produces a
                // message that starts directly with "发生错误：".
                CopyMM_RECIPERequestModel request = JsonConvert.DeserializeObject<CopyMM_RECIPERequestModel>(routeJson);

                //新主记录
                step = "复制配方(MM_RECIPE)信息过程中,";
                // Header values come from the request rather than the original recipe, so the
                // caller can supply a new name, version or status. Only the child rows are read
                // from ORIGIN_RCP_NO.
                MM_RECIPE newOne = CreateMM_RECIPE(request);
                // The new key is assigned before any child is built because every child copies
                // newOne.RCP_NO as its parent link.
                newOne.RCP_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                dbEntities.MM_RECIPE.Add(newOne);

                //新配方参数数组
                step = "复制配方参数(MM_RECIPE_PROPERTY)信息过程中,";
                // Properties are read by the original recipe key and ordered by PRP_NO, so the new
                // keys follow the originals' order.
                List<MM_RECIPE_PROPERTY> items = dbEntities.MM_RECIPE_PROPERTY.Where(p => p.RCP_NO == request.ORIGIN_RCP_NO).OrderBy(p => p.PRP_NO).ToList();
                if (items.Count() > 0)
                {
                    foreach (MM_RECIPE_PROPERTY origin_item in items)
                    {
                        MM_RECIPE_PROPERTY newOne_item = CreateMM_RECIPE_PROPERTY(origin_item);
                        // Attaches the copied property to the new recipe instead of the original
                        // one.
                        newOne_item.RCP_NO = newOne.RCP_NO;
                        newOne_item.PRP_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                        dbEntities.MM_RECIPE_PROPERTY.Add(newOne_item);
                    }
                }


                //新配方子项数组
                step = "复制配方子项(MM_RECIPE_ITEM)信息过程中,";
                // Items of the original recipe are read in RCPI_NO order, and each one is copied
                // before its own properties.
                List<MM_RECIPE_ITEM> items_Item = dbEntities.MM_RECIPE_ITEM.Where(p => p.RCP_NO == request.ORIGIN_RCP_NO).OrderBy(p => p.RCPI_NO).ToList();
                if (items_Item.Count() > 0)
                {
                    foreach (MM_RECIPE_ITEM origin_item in items_Item)
                    {
                        MM_RECIPE_ITEM newOne_item = CreateMM_RECIPE_ITEM(origin_item);
                        newOne_item.RCP_NO = newOne.RCP_NO;
                        // The new item key has to exist before CopyRecipeProperties runs, because
                        // that call uses it as the parent of the copied item properties.
                        newOne_item.RCPI_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                        dbEntities.MM_RECIPE_ITEM.Add(newOne_item);

                        //新配方子项参数
                        CopyRecipeProperties(dbEntities, origin_item, newOne_item.RCPI_NO);
                    }
                }

                step = "数据处理完成，开始保存过程中,";
                // A single SaveChanges writes the header, properties, items and item properties
                // added above; if it throws, the catch reports the saving phase.
                dbEntities.SaveChanges();
                response.ReturnCode = 1;
                // The caller receives the new recipe's key, taken from the sequence value assigned
                // earlier.
                response.ReturnPK = newOne.RCP_NO;
                response.ReturnErrorMessage = String.Empty;
                return JsonConvert.SerializeObject(response);
            }
            catch (Exception ex)
            {
                // Any exception, including one from deserialization or saving, is returned as JSON
                // with ex.ToString() text instead of being rethrown. Entities added before the
                // failure stay tracked in dbEntities.
                response.ReturnCode = 0;
                response.ReturnErrorMessage = step + "发生错误：" + ex.ToString();
                return JsonConvert.SerializeObject(response);
            }
        }

        /// <summary>
        /// 根据请求参数创建配方(MM_RECIPE)实体
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        static MM_RECIPE CreateMM_RECIPE(CopyMM_RECIPERequestModel request)
        {
            // CREATE_TIME and UPDATE_TIME each call DateTime.UtcNow separately, and USER_ID is
            // used as both the create and the update user. RCP_NO is left for CopyMM_RECIPE to
            // set.
            return new MM_RECIPE
            {
                RCP_ID = request.RCP_ID,
                RCP_NAME = request.RCP_NAME,
                DEF_NO = request.DEF_NO,
                VERSION = request.VERSION,
                PRIORITY = request.PRIORITY,
                RCP_TYPE = request.RCP_TYPE,
                STATUS = request.STATUS,
                QUANTITY = request.QUANTITY,
                UOM_ID = request.UOM_ID,
                CLS_NO = request.CLS_NO,
                IS_CURRENT = request.IS_CURRENT,
                IS_LOCKED = request.IS_LOCKED,
                REMARK = request.REMARK,
                CREATE_TIME = DateTime.UtcNow,
                UPDATE_TIME = DateTime.UtcNow,
                CREATE_USER = request.USER_ID,
                UPDATE_USER = request.USER_ID,
                EXT_TYPE01 = request.EXT_TYPE01,
                EXT_TYPE02 = request.EXT_TYPE02,
                EXT_TYPE03 = request.EXT_TYPE03,
                EXT_VALUE01 = request.EXT_VALUE01,
                EXT_VALUE02 = request.EXT_VALUE02,
                EXT_VALUE03 = request.EXT_VALUE03,
                EXT_VALUE04 = request.EXT_VALUE04,
                EXT_VALUE05 = request.EXT_VALUE05,
                EXT_VALUE06 = request.EXT_VALUE06,
                EXT_VALUE07 = request.EXT_VALUE07,
                EXT_VALUE08 = request.EXT_VALUE08,
                EXT_VALUE09 = request.EXT_VALUE09,
                EXT_VALUE10 = request.EXT_VALUE10,
                EXT_QTY01 = request.EXT_QTY01,
                EXT_QTY02 = request.EXT_QTY02,
                EXT_QTY03 = request.EXT_QTY03,
                EXT_QTY04 = request.EXT_QTY04,
                EXT_TIME01 = request.EXT_TIME01,
                EXT_TIME02 = request.EXT_TIME02,
                EXT_TIME03 = request.EXT_TIME03
            };
        }

        /// <summary>
        /// 根据请求参数复制配方参数(MM_RECIPE_PROPERTY)实体
        /// </summary>
        /// <param name="originItem"></param>
        /// <returns></returns>
        static MM_RECIPE_PROPERTY CreateMM_RECIPE_PROPERTY(MM_RECIPE_PROPERTY originItem)
        {
            // RCP_NO and PRP_NO are not copied; CopyMM_RECIPE sets them to the new recipe key and
            // a fresh sequence value.
            return new MM_RECIPE_PROPERTY
            {
                PAR_ID = originItem.PAR_ID,
                PAR_POS = originItem.PAR_POS,
                PAR_TYPE = originItem.PAR_TYPE,
                DATA_TYPE = originItem.DATA_TYPE,
                HIGH_VALUE = originItem.HIGH_VALUE,
                LOW_VALUE = originItem.LOW_VALUE,
                RANGE_TYPE = originItem.RANGE_TYPE,
                PRP_TYPE = originItem.PRP_TYPE,
                REMARK = originItem.REMARK
            };
        }

        /// <summary>
        /// 根据请求参数复制配方子项(MM_RECIPE_ITEM)实体
        /// </summary>
        /// <param name="originItem"></param>
        /// <returns></returns>
        static MM_RECIPE_ITEM CreateMM_RECIPE_ITEM(MM_RECIPE_ITEM originItem)
        {
            // Every business and extension column of the item is copied. RCP_NO and RCPI_NO are
            // assigned by CopyMM_RECIPE after this returns.
            return new MM_RECIPE_ITEM
            {
                RCPI_ID = originItem.RCPI_ID,
                RCPI_NAME = originItem.RCPI_NAME,
                DEF_NO = originItem.DEF_NO,
                QUANTITY = originItem.QUANTITY,
                UOM_ID = originItem.UOM_ID,
                YIELD = originItem.YIELD,
                SCRAP = originItem.SCRAP,
                RCPI_TYPE = originItem.RCPI_TYPE,
                FIXED_AMOUNT = originItem.FIXED_AMOUNT,
                FEED_STAGE = originItem.FEED_STAGE,
                FEED_POS = originItem.FEED_POS,
                MEASURING_WAY = originItem.MEASURING_WAY,
                REMARK = originItem.REMARK,
                EXT_TYPE01 = originItem.EXT_TYPE01,
                EXT_TYPE02 = originItem.EXT_TYPE02,
                EXT_TYPE03 = originItem.EXT_TYPE03,
                EXT_VALUE01 = originItem.EXT_VALUE01,
                EXT_VALUE02 = originItem.EXT_VALUE02,
                EXT_VALUE03 = originItem.EXT_VALUE03,
                EXT_VALUE04 = originItem.EXT_VALUE04,
                EXT_VALUE05 = originItem.EXT_VALUE05,
                EXT_VALUE06 = originItem.EXT_VALUE06,
                EXT_VALUE07 = originItem.EXT_VALUE07,
                EXT_VALUE08 = originItem.EXT_VALUE08,
                EXT_VALUE09 = originItem.EXT_VALUE09,
                EXT_VALUE10 = originItem.EXT_VALUE10,
                EXT_QTY01 = originItem.EXT_QTY01,
                EXT_QTY02 = originItem.EXT_QTY02,
                EXT_QTY03 = originItem.EXT_QTY03,
                EXT_QTY04 = originItem.EXT_QTY04,
                EXT_TIME01 = originItem.EXT_TIME01,
                EXT_TIME02 = originItem.EXT_TIME02,
                EXT_TIME03 = originItem.EXT_TIME03
            };
        }

        /// <summary>
        /// 复制配方子项参数子表(MM_RCP_ITEM_PROPERTY)信息
        /// </summary>
        /// <param name="dbEntities"></param>
        /// <param name="originItem"></param>
        /// <param name="newPK"></param>
        static void CopyRecipeProperties(PPEntities dbEntities, MM_RECIPE_ITEM originItem, decimal newPK)
        {
            // Reads the item properties by the original item's key, ordered by PRP_NO; an item
            // without properties adds nothing.
            List<MM_RCP_ITEM_PROPERTY> originItems = dbEntities.MM_RCP_ITEM_PROPERTY.Where(p => p.RCPI_NO == originItem.RCPI_NO).OrderBy(p => p.PRP_NO).ToList();
            if (originItems.Count() > 0)
            {
                foreach (MM_RCP_ITEM_PROPERTY originRecord in originItems)
                {
                    MM_RCP_ITEM_PROPERTY newOne_item = CreateMM_RCP_ITEM_PROPERTY(originRecord);
                    // newPK is the copied item's RCPI_NO, so the properties hang under the new
                    // item.
                    newOne_item.RCPI_NO = newPK;
                    // Each copied property draws its own key from the same MM_SEQ_NO sequence as
                    // the recipe and its items.
                    newOne_item.PRP_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                    dbEntities.MM_RCP_ITEM_PROPERTY.Add(newOne_item);
                }
            }
        }

        /// <summary>
        /// 根据请求参数创建配方子项参数(MM_RCP_ITEM_PROPERTY)实体
        /// </summary>
        /// <param name="originItem"></param>
        /// <returns></returns>
        static MM_RCP_ITEM_PROPERTY CreateMM_RCP_ITEM_PROPERTY(MM_RCP_ITEM_PROPERTY originItem)
        {
            // RCPI_NO and PRP_NO are left unset here; CopyRecipeProperties fills both before
            // adding the row.
            return new MM_RCP_ITEM_PROPERTY
            {
                PAR_ID = originItem.PAR_ID,
                PAR_POS = originItem.PAR_POS,
                PAR_TYPE = originItem.PAR_TYPE,
                DATA_TYPE = originItem.DATA_TYPE,
                HIGH_VALUE = originItem.HIGH_VALUE,
                LOW_VALUE = originItem.LOW_VALUE,
                RANGE_TYPE = originItem.RANGE_TYPE,
                PRP_TYPE = originItem.PRP_TYPE,
                REMARK = originItem.REMARK
            };
        }
        #endregion

    }
}
