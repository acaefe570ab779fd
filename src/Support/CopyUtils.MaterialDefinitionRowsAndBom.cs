/*
 * Makes new copies of process-flow and BOM records and, for a BOM, copies the whole tree in one
 * entity context. CopyMM_BOM reads a JSON request and builds the new BOM header. It then copies
 * the source BOM's properties and items, and for each item its item properties and whatever
 * CopyBomSubstitude copies. Each new header, property, item and item-property row gets its own key
 * from the MM_SEQ_NO sequence and is pointed at its new parent's key. The Create helpers only fill
 * a new entity, from the request for headers and from a source row otherwise; the copy routines
 * set keys and parent links after calling them. Nothing is written until the single SaveChanges at
 * the end, and the result comes back as a serialized CopyResponseModel rather than as a thrown
 * exception.
 */
using PrilaRo.Mes.DataModel;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using Z.EntityFramework.Extensions;

namespace PrilaRo.Mes.WebServer.Support
{
    public static partial class CopyUtils
    {
        #region ========工艺流程专用========

        #region 新建工艺流程对象

        /// <summary>
        /// Builds a new process-flow header from the request fields alone, not from a stored row.
        /// Both timestamps are set to the current UTC time and both user columns to
        /// request.USER_ID, so the copy counts as newly created by the requesting user. The
        /// returned object is not added to any context.
        /// </summary>
        private static MM_DEFINITION CreateMM_DEFINITION(CopyMM_DEFINITIONRequestModel request)
        {
            return new MM_DEFINITION()
            {
                DEF_ID = request.DEF_ID,
                DEF_NAME = request.DEF_NAME,
                VERSION = request.VERSION,
                DEF_TYPE = request.DEF_TYPE,
                PRD_TYPE = request.PRD_TYPE,
                STATUS = request.STATUS,
                UOM_ID = request.UOM_ID,
                PDW_ID = request.PDW_ID,
                MODEL_ID = request.MODEL_ID,
                DEF_SPEC = request.DEF_SPEC,
                SAFE_QTY = request.SAFE_QTY,
                QGP_HOUR = request.QGP_HOUR,
                CLS_NO = request.CLS_NO,
                EFFECTIVE_FR = request.EFFECTIVE_FR,
                EFFECTIVE_TO = request.EFFECTIVE_TO,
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
                EXT_TIME03 = request.EXT_TIME03,
            };
        }

        #endregion

        #region 新建工艺流程参数对象

        /// <summary>
        /// Copies the listed fields of one process-flow parameter row into a new, untracked entity.
        /// Any column not listed, including any key or owner link, keeps its default value, so the
        /// caller must set those before adding the row.
        /// </summary>
        private static MM_DEF_PROPERTY CreateMM_DEF_PROPERTY(MM_DEF_PROPERTY originItem)
        {
            return new MM_DEF_PROPERTY()
            {
                PAR_ID = originItem.PAR_ID,
                PAR_POS = originItem.PAR_POS,
                PAR_TYPE = originItem.PAR_TYPE,
                DATA_TYPE = originItem.DATA_TYPE,
                HIGH_VALUE = originItem.HIGH_VALUE,
                LOW_VALUE = originItem.LOW_VALUE,
                RANGE_TYPE = originItem.RANGE_TYPE,
                PRP_TYPE = originItem.PRP_TYPE,
                REMARK = originItem.REMARK,
            };
        }

        #endregion

        #region 新建工艺流程报表对象

        /// <summary>
        /// Copies a report row's page identity, type, PRIORITY, CONDITION and REMARK. As with the
        /// other helpers here, unlisted columns keep their defaults until the caller sets them.
        /// </summary>
        private static MM_DEF_REPORT CreateMM_DEF_REPORT(MM_DEF_REPORT originItem)
        {
            return new MM_DEF_REPORT()
            {
                PAGE_ID = originItem.PAGE_ID,
                PAGE_NAME = originItem.PAGE_NAME,
                PAGE_TYPE = originItem.PAGE_TYPE,
                PRIORITY = originItem.PRIORITY,
                CONDITION = originItem.CONDITION,
                REMARK = originItem.REMARK,
            };
        }

        #endregion

        #region 新建工艺流程规范对象

        /// <summary>
        /// Copies an inspection standard's number, priority, description, remark and all extension
        /// fields. The result is not tracked until the caller adds it.
        /// </summary>
        private static MM_DEF_INSP_STANDARD CreateMM_DEF_INSP_STANDARD(MM_DEF_INSP_STANDARD originItem)
        {
            return new MM_DEF_INSP_STANDARD()
            {
                STD_NO = originItem.STD_NO,
                PRIORITY = originItem.PRIORITY,
                DESCRIPTION = originItem.DESCRIPTION,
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
                EXT_TIME03 = originItem.EXT_TIME03,
            };
        }

        #endregion

        #region 新建工艺流程转换关系对象

        /// <summary>
        /// The predecessor and successor definition numbers, units and specs and the COEFFICIENT
        /// are taken over unchanged, so the copied relation still refers to the same definitions as
        /// the source row.
        /// </summary>
        private static MM_DEF_TRANS_RELATION CreateMM_DEF_TRANS_RELATION(MM_DEF_TRANS_RELATION originItem)
        {
            return new MM_DEF_TRANS_RELATION()
            {
                RELA_TYPE = originItem.RELA_TYPE,
                PRED_DEF_NO = originItem.PRED_DEF_NO,
                PRED_DEF_UOM = originItem.PRED_DEF_UOM,
                PRED_DEF_SPEC = originItem.PRED_DEF_SPEC,
                SUCC_DEF_NO = originItem.SUCC_DEF_NO,
                SUCC_DEF_UOM = originItem.SUCC_DEF_UOM,
                SUCC_DEF_SPEC = originItem.SUCC_DEF_SPEC,
                COEFFICIENT = originItem.COEFFICIENT,
                DESCRIPTION = originItem.DESCRIPTION,
                REMARK = originItem.REMARK,
            };
        }

        #endregion

        #region 新建工艺流程检验项目对象

        /// <summary>
        /// DTST_NO, which CopyDefinitionTstParameters uses to find a test's parameters, is not
        /// copied. The copy therefore needs its own DTST_NO before its parameters can be attached
        /// to it.
        /// </summary>
        private static MM_DEF_TEST CreateMM_DEF_TEST(MM_DEF_TEST originItem)
        {
            return new MM_DEF_TEST()
            {
                TEST_ID = originItem.TEST_ID,
                TEST_POS = originItem.TEST_POS,
                TEST_NAME = originItem.TEST_NAME,
                REQUIRED_YN = originItem.REQUIRED_YN,
                FREQUENCY = originItem.FREQUENCY,
                EQP_NO = originItem.EQP_NO,
                TEST_TYPE = originItem.TEST_TYPE,
                TEST_TRIGGER = originItem.TEST_TRIGGER,
                DEPARTMENT = originItem.DEPARTMENT,
                SAMPLE_YN = originItem.SAMPLE_YN,
                QUANTITY = originItem.QUANTITY,
                SMPL_QTY = originItem.SMPL_QTY,
                UOM_ID = originItem.UOM_ID,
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
                EXT_TIME03 = originItem.EXT_TIME03,
            };
        }

        #endregion

        #region 复制工艺流程检验参数

        /// <summary>
        /// Copies every parameter row of one source test onto the new test whose key is newPK. The
        /// rows are only added to the context and are written by a later SaveChanges on the same
        /// dbEntities.
        /// </summary>
        private static void CopyDefinitionTstParameters(PPEntities dbEntities, MM_DEF_TEST originItem, decimal newPK)
        {
            // Ordering by PAR_NO makes the new keys follow the source order. For example, source
            // rows 5 and 9 become 101 and 102 if the sequence returns 101 and then 102.
            var parameters = dbEntities.MM_DEF_TST_PARAMETER.Where(p => p.DTST_NO == originItem.DTST_NO).OrderBy(p => p.PAR_NO).ToList();
            // When the source test has no parameters the list is empty and nothing is added.
            if (parameters.Count() > 0)
            {
                foreach (var item in parameters)
                {
                    MM_DEF_TST_PARAMETER newItem = CreateMM_DEF_TST_PARAMETER(item);
                    // CreateMM_DEF_TST_PARAMETER leaves DTST_NO at its default, so this step is
                    // what attaches the copy to the new test.
                    newItem.DTST_NO = newPK;
                    // Each copy takes a fresh key from MM_SEQ_NO, the same sequence every copy
                    // routine in this file uses.
                    newItem.PAR_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                    dbEntities.MM_DEF_TST_PARAMETER.Add(newItem);
                }
            }
        }

        #endregion

        #region 新建工艺流程检验参数对象

        /// <summary>
        /// Copies the parameter's limits (STD_VALUE, HIGH_VALUE, LOW_VALUE, RANGE_TYPE), inspection
        /// settings and recording rules. It copies neither DTST_NO nor PAR_NO;
        /// CopyDefinitionTstParameters sets both right after calling this.
        /// </summary>
        private static MM_DEF_TST_PARAMETER CreateMM_DEF_TST_PARAMETER(MM_DEF_TST_PARAMETER originItem)
        {
            return new MM_DEF_TST_PARAMETER()
            {
                PAR_ID = originItem.PAR_ID,
                PAR_POS = originItem.PAR_POS,
                PAR_TYPE = originItem.PAR_TYPE,
                PRESERVE_YN = originItem.PRESERVE_YN,
                DATA_TYPE = originItem.DATA_TYPE,
                UA_BASE = originItem.UA_BASE,
                UA_PATH = originItem.UA_PATH,
                DOM_ID = originItem.DOM_ID,
                REQUIRED_YN = originItem.REQUIRED_YN,
                DETECTOR = originItem.DETECTOR,
                INSP_REQUEST = originItem.INSP_REQUEST,
                INSP_METHOD = originItem.INSP_METHOD,
                INSP_LEVEL = originItem.INSP_LEVEL,
                UOM_ID = originItem.UOM_ID,
                STD_VALUE = originItem.STD_VALUE,
                HIGH_VALUE = originItem.HIGH_VALUE,
                LOW_VALUE = originItem.LOW_VALUE,
                RANGE_TYPE = originItem.RANGE_TYPE,
                RECORD_MODE = originItem.RECORD_MODE,
                PRP_TYPE = originItem.PRP_TYPE,
                REC_TYPE = originItem.REC_TYPE,
                REC_RULE = originItem.REC_RULE,
                SPECIFIED_ID = originItem.SPECIFIED_ID,
                RESULT_RULE = originItem.RESULT_RULE,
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
                EXT_TIME03 = originItem.EXT_TIME03,
            };
        }

        #endregion

        #region 新建工艺流程文件对象

        /// <summary>
        /// Copies only the file row's name, type, content type, extension, first three EXT_TYPE
        /// fields and REMARK. Every column not listed keeps its default in the copy.
        /// </summary>
        private static MM_DEF_FILE CreateMM_DEF_FILE(MM_DEF_FILE originItem)
        {
            return new MM_DEF_FILE()
            {
                FILE_NAME = originItem.FILE_NAME,
                FILE_TYPE= originItem.FILE_TYPE,
                CONT_TYPE= originItem.CONT_TYPE,
                EXTENSION= originItem.EXTENSION,
                EXT_TYPE01= originItem.EXT_TYPE01,
                EXT_TYPE02= originItem.EXT_TYPE02,
                EXT_TYPE03= originItem.EXT_TYPE03,
                REMARK= originItem.REMARK
            };
        } 

        #endregion

        #endregion

        #region ==========BOM工单复制辅助方法==========

        /// <summary>
        /// Copies a whole BOM described by routeJson and returns a JSON CopyResponseModel. Every
        /// failure is caught and reported in the response, so callers must check ReturnCode instead
        /// of expecting an exception.
        /// </summary>
        public static string CopyMM_BOM(PPEntities dbEntities, string routeJson)
        {
            // The response starts in the failure state (ReturnCode 0) and switches to 1 only after
            // SaveChanges returns. ReturnStep stays 0 throughout this method.
            CopyResponseModel response = new CopyResponseModel();
            response.ReturnCode = 0;
            response.ReturnErrorMessage = string.Empty;
            response.ReturnStep = 0;
            // progress names the stage under way and becomes the prefix of any error message. It
            // is still empty during deserialization, so a malformed routeJson gives a message that
            // starts with the error marker itself.
            string progress = string.Empty;
            try
            {
                //反序列化为复制对象
                var request = JsonConvert.DeserializeObject<CopyMM_BOMRequestModel>(routeJson);

                // If routeJson deserializes to null, as the literal null does, CreateMM_BOM throws
                // here and the error carries this stage label.
                progress = "复制BOM(MM_BOM)信息过程中,";
                //第1部分：复制BOM对象(MM_BOM)
                var entity = CreateMM_BOM(request);
                //生成新的主键值
                entity.BOM_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                //保存到DataContext(此时并没有提交物理库)
                dbEntities.MM_BOM.Add(entity);

                // Properties are read from the stored source BOM, ORIGIN_BOM_NO, not from the
                // request. Each copy is re-pointed to the new BOM_NO and gets its own sequence
                // key, drawn in PRP_NO order.
                progress = "复制BOM参数(MM_BOM_PROPERTY)信息过程中,";
                //第2部分：复制BOM参数(MM_BOM_PROPERTY)
                var properties = dbEntities.MM_BOM_PROPERTY.Where(p => p.BOM_NO == request.ORIGIN_BOM_NO).OrderBy(p => p.PRP_NO).ToList();
                if (properties.Count() > 0)
                {
                    foreach (var item in properties)
                    {
                        MM_BOM_PROPERTY newItem = CreateMM_BOM_PROPERTY(item);
                        // entity.BOM_NO was assigned above, so this attaches the property to the
                        // new header; without it the column would keep its default.
                        newItem.BOM_NO = entity.BOM_NO;
                        newItem.PRP_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                        dbEntities.MM_BOM_PROPERTY.Add(newItem);
                    }
                }

                // Items are copied one at a time so that each new item already has its key when
                // its child rows are copied.
                progress = "复制BOM子节点(MM_BOM_ITEM)信息过程中,";
                //第3部分：复制BOM子节点(MM_BOM_ITEM)
                var bomItems = dbEntities.MM_BOM_ITEM.Where(p => p.BOM_NO == request.ORIGIN_BOM_NO).OrderBy(p => p.BOMI_NO).ToList();
                if (bomItems.Count() > 0)
                {
                    foreach (var item in bomItems)
                    {
                        MM_BOM_ITEM newItem = CreateMM_BOM_ITEM(item);
                        newItem.BOM_NO = entity.BOM_NO;
                        // The key must be set before the two calls below, because they attach the
                        // item's child rows to newItem.BOMI_NO. The source item is passed to them
                        // only to find those children.
                        newItem.BOMI_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                        dbEntities.MM_BOM_ITEM.Add(newItem);
                        //复制子节点参数
                        CopyBomProperties(dbEntities, item, newItem.BOMI_NO);
                        //复制子节点替代料
                        CopyBomSubstitude(dbEntities, item, newItem.BOMI_NO);
                    }
                }
                // All rows added above exist only in the context until this one call writes the
                // header, properties, items and their child rows. If the call throws, the error
                // carries this stage label.
                progress = "数据处理完成，开始保存过程中,";
                //保存到物理库
                dbEntities.SaveChanges();
                response.ReturnCode = 1;
                // ReturnPK carries the sequence key assigned to the new BOM header.
                response.ReturnPK = entity.BOM_NO;
                response.ReturnErrorMessage = string.Empty;
                //通过.Net框架序列化工作对象为JSON字符串返回给B/S客户端
                return JsonConvert.SerializeObject(response);
            }
            catch (Exception ex)
            {
                // Reached on any failure: bad JSON, a null request, a failed sequence call or a
                // failed save. This method saves nothing, because SaveChanges was either not
                // reached or did not complete.
                response.ReturnCode = 0;
                // ex.ToString() includes the exception type, message and stack trace. The client
                // therefore gets the stage label, then the fixed error marker, then the full
                // exception text.
                response.ReturnErrorMessage = progress + "发生错误：" + ex.ToString();
                //通过.Net框架序列化工作对象为JSON字符串返回给B/S客户端
                return JsonConvert.SerializeObject(response);
            }
        }

 

        /// <summary>
        /// 新建BOM对象
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private static MM_BOM CreateMM_BOM(CopyMM_BOMRequestModel request)
        {
            // Header fields, including DEF_NO, come from the request rather than the source BOM,
            // so the copy takes whatever definition number the request carries. BOM_NO is left for
            // CopyMM_BOM to assign from the sequence.
            return new MM_BOM()
            {
                BOM_ID = request.BOM_ID,
                BOM_NAME = request.BOM_NAME,
                DEF_NO = request.DEF_NO,
                VERSION = request.VERSION,
                PRIORITY = request.PRIORITY,
                BOM_TYPE = request.BOM_TYPE,
                STATUS = request.STATUS,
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
                EXT_TIME03 = request.EXT_TIME03,
            };
        }

        /// <summary>
        /// 新建BOM参数对象
        /// </summary>
        /// <param name="originItem"></param>
        /// <returns></returns>
        private static MM_BOM_PROPERTY CreateMM_BOM_PROPERTY(MM_BOM_PROPERTY originItem)
        {
            // Copies a BOM property's definition fields. BOM_NO and PRP_NO are not copied because
            // CopyMM_BOM sets both on the result.
            return new MM_BOM_PROPERTY()
            {
                PAR_ID = originItem.PAR_ID,
                PAR_POS = originItem.PAR_POS,
                PAR_TYPE = originItem.PAR_TYPE,
                DATA_TYPE = originItem.DATA_TYPE,
                HIGH_VALUE = originItem.HIGH_VALUE,
                LOW_VALUE = originItem.LOW_VALUE,
                RANGE_TYPE = originItem.RANGE_TYPE,
                PRP_TYPE = originItem.PRP_TYPE,
                REMARK = originItem.REMARK,
            };
        }

        /// <summary>
        /// 新建BOM子节点对象
        /// </summary>
        /// <param name="originItem"></param>
        /// <returns></returns>
        private static MM_BOM_ITEM CreateMM_BOM_ITEM(MM_BOM_ITEM originItem)
        {
            // Copies a BOM item's material, quantity, unit, type and extension fields; BOM_NO and
            // BOMI_NO are left for CopyMM_BOM. PARENT_NO is copied unchanged from the source item.
            return new MM_BOM_ITEM()
            {
                DEF_NO = originItem.DEF_NO,
                QUANTITY = originItem.QUANTITY,
                UOM_ID = originItem.UOM_ID,
                PARENT_NO = originItem.PARENT_NO,
                IS_NECESSARY = originItem.IS_NECESSARY,
                PRD_TYPE = originItem.PRD_TYPE,
                MAT_TYPE = originItem.MAT_TYPE,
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
                EXT_TIME03 = originItem.EXT_TIME03,
            };
        }

        /// <summary>
        /// 复制子节点参数
        /// </summary>
        /// <param name="dbEntities"></param>
        /// <param name="originItem"></param>
        /// <param name="newPK"></param>
        private static void CopyBomProperties(PPEntities dbEntities, MM_BOM_ITEM originItem, decimal newPK)
        {
            // Finds the source item's properties by its BOMI_NO. Ordering by PRP_NO keeps the new
            // sequence keys in source order, and an empty result adds nothing.
            var parameters = dbEntities.MM_BOMI_PROPERTY.Where(p => p.BOMI_NO == originItem.BOMI_NO).OrderBy(p => p.PRP_NO).ToList();
            if (parameters.Count() > 0)
            {
                foreach (var item in parameters)
                {
                    MM_BOMI_PROPERTY newItem = CreateMM_BOMI_PROPERTY(item);
                    // newPK is the key already given to the new item, so each property attaches to
                    // the copy and not to the source item.
                    newItem.BOMI_NO = newPK;
                    // Each property gets its own key from the shared MM_SEQ_NO sequence.
                    newItem.PRP_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                    // The row is only added to the context; the final SaveChanges in CopyMM_BOM
                    // writes it together with the rest of the BOM.
                    dbEntities.MM_BOMI_PROPERTY.Add(newItem);
                }
            }
        }

        #endregion
    }
}
