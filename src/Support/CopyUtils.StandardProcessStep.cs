/*
 * Copies a standard process segment into a new one within one PPEntities context.
 * CopyPM_PROCESS_SEGMENT reads a JSON request, builds the new PM_PROCESS_SEGMENT from the
 * request's own field values, then clones each child row of the origin segment (parameters,
 * equipment, materials, operations, rules, tests) under a fresh key. Every new key, parent and
 * child alike, is drawn from the PM_SEQ_NO sequence, and each cloned child is re-pointed at the
 * new segment's PS_NO. Equipment, material, operation and test rows also pass their origin row and
 * new key to a helper for their nested rows. The result is returned as a serialized
 * CopyResponseModel, including on failure, rather than thrown.
 */
using PrilaRo.Mes.CustomDataModel;
using PrilaRo.Mes.DataModel;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Web;

namespace PrilaRo.Mes.WebServer.Support {
    /// <summary>
    /// 管理模块复制工具
    /// </summary>
    public static partial class CopyUtils {
        /// <summary>
        /// 复制标准工序/工步
        /// </summary>
        public static string CopyPM_PROCESS_SEGMENT(PPEntities dbEntities, string routeJson) {
            // ReturnStep is set to 0 here and never changed in this method, so callers can rely
            // only on ReturnCode (1 success, 0 failure), ReturnPK and ReturnErrorMessage.
            CopyResponseModel result = new CopyResponseModel() {
                ReturnCode = 0,
                ReturnErrorMessage = string.Empty,
                ReturnStep = 0
            };
            // Holds a prefix naming the stage in progress; each stage overwrites it before doing
            // work so the catch block can report where the failure happened. It is still empty
            // during deserialization, so a malformed routeJson yields a message that starts
            // directly with 发生错误：.
            string errorMessage = string.Empty;
            try {
                // If routeJson is the JSON literal null, request is null and the first dereference
                // happens in CreatePM_PROCESS_SEGMENT, so the error is reported under the
                // segment-stage prefix rather than as a parse error.
                CopyPM_PROCESS_SEGMENTRequestModel request = JsonConvert.DeserializeObject<CopyPM_PROCESS_SEGMENTRequestModel>(routeJson);

                #region PM_PROCESS_SEGMENT
                errorMessage = "复制标准工序(PM_PROCESS_SEGMENT)信息过程中,";
                // The new header takes its names, work center, standard hours and extension fields
                // from the request, not from the origin row; of the request, only ORIGIN_PS_NO is
                // used to find the rows to clone.
                var newSegment = CreatePM_PROCESS_SEGMENT(request);
                // The key must be set before any child is built, because every child below copies
                // newSegment.PS_NO as its parent link.
                newSegment.PS_NO = dbEntities.GetSequenceNextValue("PM_SEQ_NO");
                dbEntities.PM_PROCESS_SEGMENT.Add(newSegment);
                #endregion

                #region PM_PS_PARAMETER
                errorMessage = "复制标准工序参数(PM_PS_PARAMETER)信息过程中,";
                // Children are located by the origin key, and ordering by PAR_NO means sequence
                // values are drawn for the clones in the same order as the origin keys.
                var originPSParameters = (from p in dbEntities.PM_PS_PARAMETER
                                          where p.PS_NO == request.ORIGIN_PS_NO
                                          orderby p.PAR_NO
                                          select p).ToList();

                // An empty list simply adds nothing, so a segment with no parameters still copies
                // successfully.
                if (originPSParameters.Count() > 0) {
                    foreach (var item in originPSParameters) {
                        var parameter = CreatePM_PS_PARAMETER(item);
                        parameter.PS_NO = newSegment.PS_NO;
                        // Child keys share PM_SEQ_NO with the segment and every other table copied
                        // here, so copying a segment with 3 parameters and 2 equipment rows
                        // consumes at least 1 + 3 + 2 = 6 sequence values.
                        parameter.PAR_NO = dbEntities.GetSequenceNextValue("PM_SEQ_NO");
                        dbEntities.PM_PS_PARAMETER.Add(parameter);
                    }
                }
                #endregion

                #region  PM_PS_EQUIPMENT
                errorMessage = "复制标准工序设备(PM_PS_EQUIPMENT)信息过程中,";
                var originSegementEqps = (from p in dbEntities.PM_PS_EQUIPMENT
                                          where p.PS_NO == request.ORIGIN_PS_NO
                                          orderby p.PS_EQP_NO
                                          select p).ToList();

                if (originSegementEqps.Count() > 0) {
                    foreach (var item in originSegementEqps) {
                        var newSegementEqp = CreatePM_PS_EQUIPMENT(item);
                        newSegementEqp.PS_NO = newSegment.PS_NO;
                        newSegementEqp.PS_EQP_NO = dbEntities.GetSequenceNextValue("PM_SEQ_NO");
                        dbEntities.PM_PS_EQUIPMENT.Add(newSegementEqp);

                        // The origin row is passed, not the clone; its PS_EQP_NO is untouched
                        // because the clone is a separate object, so the helper can still look up
                        // the origin's equipment parameters while attaching copies to the new key.
                        CopySegmentEqpParameters(dbEntities, item, newSegementEqp.PS_EQP_NO);
                    }
                }
                #endregion

                #region PM_PS_MATERIAL
                errorMessage = "复制标准工序辅料(PM_PS_MATERIAL)信息过程中,";
                var originSegmentMats = (from p in dbEntities.PM_PS_MATERIAL   
                                         where p.PS_NO == request.ORIGIN_PS_NO
                                         orderby p.PS_MAT_NO
                                         select p).ToList();

                if (originSegmentMats.Count() > 0) {
                    foreach (var item in originSegmentMats) {
                        var newSegmentMat = CreatePM_PS_MATERIAL(item);
                        newSegmentMat.PS_NO = newSegment.PS_NO;
                        newSegmentMat.PS_MAT_NO = dbEntities.GetSequenceNextValue("PM_SEQ_NO");
                        dbEntities.PM_PS_MATERIAL.Add(newSegmentMat);

                        // Same pattern as the equipment stage: the origin material row supplies
                        // the lookup key and the new PS_MAT_NO is handed over as the new parent
                        // key.
                        CopySegmentMatParameters(dbEntities,item, newSegmentMat.PS_MAT_NO);
                    }
                }
                #endregion

                #region PM_PS_OPERATION
                errorMessage = "复制工序操作(PM_PS_OPERATION)信息过程中,";
                var originSegmentOps = (from op in dbEntities.PM_PS_OPERATION   
                                         where op.PS_NO == request.ORIGIN_PS_NO
                                         orderby op.PS_OP_NO
                                         select op).ToList();

                if (originSegmentOps.Count() > 0) {
                    foreach (var item in originSegmentOps) {
                        var newSegmentOp = CreatePM_PS_OPERATION(item);
                        newSegmentOp.PS_NO = newSegment.PS_NO;
                        newSegmentOp.PS_OP_NO = dbEntities.GetSequenceNextValue("PM_SEQ_NO");
                        dbEntities.PM_PS_OPERATION.Add(newSegmentOp);

                        // The helper for each operation runs before the next operation is cloned,
                        // so its sequence draws interleave with those of the operations.
                        CopySegmentOPParameters(dbEntities, item, newSegmentOp.PS_OP_NO);
                    }
                }
                #endregion

                #region  PM_PS_RULE
                errorMessage = "复制工序规则(PM_PS_RULE)信息过程中,";
                var originSegmentRule = (from p in dbEntities.PM_PS_RULE
                                         where p.PS_NO == request.ORIGIN_PS_NO
                                         orderby p.RL_NO
                                         select p).ToList();

                if (originSegmentRule.Count() > 0) {
                    foreach (var item in originSegmentRule) {
                        // Rules are cloned without calling any nested-row helper, unlike
                        // equipment, materials, operations and tests.
                        var newSegmentRule = CreatePM_PS_RULE(item);
                        newSegmentRule.PS_NO = newSegment.PS_NO;
                        newSegmentRule.RL_NO = dbEntities.GetSequenceNextValue("PM_SEQ_NO");
                        dbEntities.PM_PS_RULE.Add(newSegmentRule);
                    }
                }
                #endregion

                #region PM_PS_TST
                errorMessage = "复制工序检测(PM_PS_TST)信息过程中,";
                var originSegmentTst = (from p in dbEntities.PM_PS_TST
                                        where p.PS_NO == request.ORIGIN_PS_NO
                                        orderby p.PS_TST_NO
                                        select p).ToList();

                if (originSegmentTst.Count() > 0) {
                    foreach (var item in originSegmentTst) {
                        var newSegmentTst = CreatePM_PS_TST(item);
                        newSegmentTst.PS_NO = newSegment.PS_NO;
                        newSegmentTst.PS_TST_NO = dbEntities.GetSequenceNextValue("PM_SEQ_NO");
                        dbEntities.PM_PS_TST.Add(newSegmentTst);

                        CopySegmentTstParameters(dbEntities, item, newSegmentTst.PS_TST_NO);
                    }
                }
                #endregion

                errorMessage = "数据处理完成，开始保存过程中,";
                // The only save in the method: rows added in the stages above, including those
                // from CopySegmentEqpParameters, are committed together here. If a stage throws
                // before this line, this method does not save the rows added so far.
                dbEntities.SaveChanges();

                result.ReturnCode = 1;
                result.ReturnPK = newSegment.PS_NO;
                result.ReturnErrorMessage = string.Empty;
                return JsonConvert.SerializeObject(result);
            }
            catch (Exception ex) {
                result.ReturnCode = 0;
                // ex.ToString() includes the exception type and stack trace, not just the message;
                // a failure in the test stage, for example, returns 复制工序检测(PM_PS_TST)信息过程中,发生错误：
                // followed by that full text.
                result.ReturnErrorMessage = errorMessage + "发生错误：" + ex.ToString();
                return JsonConvert.SerializeObject(result);
            }
        }

        #region Copy PM_PROCESS_SEGMENT

        /// <summary>
        /// Builds only the unsaved header entity; PS_NO is left unset and assigned by the caller
        /// from PM_SEQ_NO. CREATE_TIME and UPDATE_TIME come from two separate DateTime.UtcNow
        /// reads, and both user fields take request.USER_ID, so the copy is recorded under the
        /// requesting user.
        /// </summary>
        private static PM_PROCESS_SEGMENT CreatePM_PROCESS_SEGMENT(CopyPM_PROCESS_SEGMENTRequestModel request) {
            return new PM_PROCESS_SEGMENT {
                PS_ID = request.PS_ID,
                PS_NAME = request.PS_NAME,
                PS_TYPE = request.PS_TYPE,
                WORK_CENTER = request.WORK_CENTER,
                STD_HOUR = request.STD_HOUR,
                STD_HOUR_UOM = request.STD_HOUR_UOM,
                IS_KEY_SEG = request.IS_KEY_SEG,
                DESCRIPTION = request.DESCRIPTION,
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

        #region Copy PM_PS_PARAMETER
        /// <summary>
        /// Clones the descriptive fields of a segment parameter; PS_NO and PAR_NO are not set, so
        /// the caller must assign the new parent and a fresh key before adding it.
        /// </summary>
        private static PM_PS_PARAMETER CreatePM_PS_PARAMETER(PM_PS_PARAMETER originItem) {
            return new PM_PS_PARAMETER() {
                PAR_ID = originItem.PAR_ID,
                PAR_POS = originItem.PAR_POS,
                PAR_TYPE = originItem.PAR_TYPE,
                PRESERVE_YN = originItem.PRESERVE_YN,
                VALUE_TYPE = originItem.VALUE_TYPE,
                DATA_TYPE = originItem.DATA_TYPE,
                UA_BASE = originItem.UA_BASE,
                UA_PATH = originItem.UA_PATH,
                DOM_ID = originItem.DOM_ID,
                STD_VALUE = originItem.STD_VALUE,
                HIGH_VALUE = originItem.HIGH_VALUE,
                LOW_VALUE = originItem.LOW_VALUE,
                RANGE_TYPE = originItem.RANGE_TYPE,
                PRP_TYPE = originItem.PRP_TYPE,
                REC_TYPE = originItem.REC_TYPE,
                REC_RULE = originItem.REC_RULE,
                REMARK = originItem.REMARK
            };
        }
        #endregion

        #region Copy PM_PS_RULE
        /// <summary>
        /// Copies only STATUS and PROGRAM; the caller supplies PS_NO and RL_NO.
        /// </summary>
        private static PM_PS_RULE CreatePM_PS_RULE(PM_PS_RULE originItem) {
            return new PM_PS_RULE() {
                STATUS = originItem.STATUS,
                PROGRAM = originItem.PROGRAM
            };
        }
        #endregion

        #region Copy PM_PS_EQUIPMENT
        /// <summary>
        /// EQP_NO and EQP_CAT_ID are copied unchanged, so the new segment refers to the same
        /// equipment values as the origin; PS_NO and PS_EQP_NO are left for the caller to set.
        /// </summary>
        private static PM_PS_EQUIPMENT CreatePM_PS_EQUIPMENT(PM_PS_EQUIPMENT originItem) {
            return new PM_PS_EQUIPMENT() {
                PS_EQP_ID = originItem.PS_EQP_ID,
                EQP_NO = originItem.EQP_NO,
                EQP_CAT_ID = originItem.EQP_CAT_ID,
                VALID_YN = originItem.VALID_YN,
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

        #region CopySegmentEqpParameters
        /// <summary>
        /// 复制工序设备参数
        /// </summary>
        private static void CopySegmentEqpParameters(PPEntities dbEntities, PM_PS_EQUIPMENT originItem, decimal newPK) {
            // Copies the parameters of one origin equipment row under newPK. The lookup uses
            // originItem.PS_EQP_NO, so the caller must pass the origin row, not the clone, whose
            // key is already the new one. The copies are only added to dbEntities and are saved by
            // the caller's SaveChanges.
            var originParameters = (from p in dbEntities.PM_PS_EQP_PARAMETER
                                    where p.PS_EQP_NO == originItem.PS_EQP_NO
                                    orderby p.PAR_NO
                                    select p).ToList();

            if (originParameters.Count() > 0) {
                foreach (var item in originParameters) {
                    var parameter = CreatePM_PS_EQP_PARAMETER(item);
                    parameter.PS_EQP_NO = newPK;
                    // Each copied parameter draws its own PM_SEQ_NO value rather than reusing the
                    // origin PAR_NO, the same way segment parameters are keyed.
                    parameter.PAR_NO = dbEntities.GetSequenceNextValue("PM_SEQ_NO");
                    dbEntities.PM_PS_EQP_PARAMETER.Add(parameter);
                }
            }
        }

        /// <summary>
        /// Sets the same fields as CreatePM_PS_PARAMETER; PS_EQP_NO and PAR_NO are left for
        /// CopySegmentEqpParameters to fill.
        /// </summary>
        private static PM_PS_EQP_PARAMETER CreatePM_PS_EQP_PARAMETER(PM_PS_EQP_PARAMETER originItem) {
            return new PM_PS_EQP_PARAMETER() {
                PAR_ID = originItem.PAR_ID,
                PAR_POS = originItem.PAR_POS,
                PAR_TYPE = originItem.PAR_TYPE,
                PRESERVE_YN = originItem.PRESERVE_YN,
                VALUE_TYPE = originItem.VALUE_TYPE,
                DATA_TYPE = originItem.DATA_TYPE,
                UA_BASE = originItem.UA_BASE,
                UA_PATH = originItem.UA_PATH,
                DOM_ID = originItem.DOM_ID,
                STD_VALUE = originItem.STD_VALUE,
                HIGH_VALUE = originItem.HIGH_VALUE,
                LOW_VALUE = originItem.LOW_VALUE,
                RANGE_TYPE = originItem.RANGE_TYPE,
                PRP_TYPE = originItem.PRP_TYPE,
                REC_TYPE = originItem.REC_TYPE,
                REC_RULE = originItem.REC_RULE,
                REMARK = originItem.REMARK
            };
        }
        #endregion
    }
}
