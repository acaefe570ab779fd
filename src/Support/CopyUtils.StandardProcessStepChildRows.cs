/*
 * Copies the child rows of a standard process step: material, operation and test records, plus the
 * parameter rows under each. Each Create method builds a new, unattached entity that repeats the
 * origin's listed columns but leaves its own key and parent link unset, so the caller must assign
 * them. Each CopySegment...Parameters method reads one origin record's parameter rows from the
 * database and clones them with the matching Create method. It points each clone at the new parent
 * key, gives it a fresh PAR_NO from the PM_SEQ_NO sequence, and stages it in the shared PPEntities
 * context. Nothing here saves changes, so the new rows reach the database only when the caller
 * commits that context.
 */
namespace PrilaRo.Mes.WebServer.Support
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PrilaRo.Mes.DataModel;

    public static partial class CopyUtils
    {
        #region Private Method
        /// <summary>
        /// Returns a new material row whose listed columns equal those of originItem, and leaves
        /// originItem untouched. Fields not listed, including PS_MAT_NO, keep their default values.
        /// </summary>
        private static PM_PS_MATERIAL CreatePM_PS_MATERIAL(PM_PS_MATERIAL originItem)
        {
            return new PM_PS_MATERIAL()
                {
                    PS_MAT_ID = originItem.PS_MAT_ID,
                    DIRECTION = originItem.DIRECTION,
                    CONSUMED_TYPE = originItem.CONSUMED_TYPE,
                    MAINPRD_YN = originItem.MAINPRD_YN,
                    STATUS = originItem.STATUS,
                    MAT_DEF_NO = originItem.MAT_DEF_NO,
                    BATCH_QTY = originItem.BATCH_QTY,
                    QUANTITY = originItem.QUANTITY,
                    UOM_ID = originItem.UOM_ID,
                    FEED_POS = originItem.FEED_POS,
                    FEED_LOC = originItem.FEED_LOC,
                    ERROR_RANGE = originItem.ERROR_RANGE,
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
        /// Duplicates every parameter row of the material originItem under the material whose key
        /// is newPK. originItem must carry the key of a stored row, because that key drives the
        /// lookup. newPK is written into the copies as given and is not checked here.
        /// </summary>
        private static void CopySegmentMatParameters(
            PPEntities dbEntities,
            PM_PS_MATERIAL originItem,
            decimal newPK)
        {
            // The query runs once and its result is buffered, so the loop below requests sequence
            // values and adds entities only after all origin rows are read. Sorting by PAR_NO
            // numbers the copies in the order of their originals. Origins with PAR_NO 12, 5 and 9
            // are handled as 5, 9, 12, so if the sequence hands out 101, 102 and 103, the copy of
            // 5 gets 101 and the copy of 12 gets 103.
            List<PM_PS_MAT_PARAMETER> originParamList = (from p in dbEntities.PM_PS_MAT_PARAMETER
                                                         where p.PS_MAT_NO == originItem.PS_MAT_NO
                                                         orderby p.PAR_NO
                                                         select p).ToList();
            // With no parameter rows, nothing is added and the context is not touched.
            if (originParamList.Count() > 0)
            {
                foreach (PM_PS_MAT_PARAMETER paramItem in originParamList)
                {
                    PM_PS_MAT_PARAMETER pm_ps_mat_paramCopy = CreatePM_PS_MAT_PARAMETER(paramItem);
                    // Re-parents the copy. CreatePM_PS_MAT_PARAMETER does not copy PS_MAT_NO, so
                    // without this line the copy would hold a default value rather than any
                    // material key.
                    pm_ps_mat_paramCopy.PS_MAT_NO = newPK;
                    // Each copy takes a new value from PM_SEQ_NO instead of reusing the origin's
                    // PAR_NO, and one sequence call is made per row.
                    pm_ps_mat_paramCopy.PAR_NO = dbEntities.GetSequenceNextValue("PM_SEQ_NO");
                    // Add only stages the row in the context. It is inserted when the caller
                    // saves, and is lost if the context is discarded first.
                    dbEntities.PM_PS_MAT_PARAMETER.Add(pm_ps_mat_paramCopy);
                }
            }
        }

        /// <summary>
        /// Field-for-field clone of a material parameter that leaves PAR_NO and PS_MAT_NO unset.
        /// CopySegmentMatParameters fills in both right after calling it.
        /// </summary>
        private static PM_PS_MAT_PARAMETER CreatePM_PS_MAT_PARAMETER(PM_PS_MAT_PARAMETER originItem)
        {
            return new PM_PS_MAT_PARAMETER() { 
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

        /// <summary>
        /// Follows the same pattern as the material clone for an operation row: the listed columns
        /// are copied and PS_OP_NO is left for the caller to assign.
        /// </summary>
        private static PM_PS_OPERATION CreatePM_PS_OPERATION(PM_PS_OPERATION originItem)
        {
            return new PM_PS_OPERATION()
            {
                PS_OP_ID = originItem.PS_OP_ID,
                OP_NAME = originItem.OP_NAME,
                OP_POS = originItem.OP_POS,
                OP_TYPE = originItem.OP_TYPE,
                STD_HOUR = originItem.STD_HOUR,
                STD_HOUR_UOM = originItem.STD_HOUR_UOM,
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
                EXT_TIME03 = originItem.EXT_TIME03
            };
        }

        /// <summary>
        /// Operation counterpart of CopySegmentMatParameters. Parameters are found by the origin's
        /// PS_OP_NO, cloned in PAR_NO order, attached to newPK and given new numbers from the same
        /// PM_SEQ_NO sequence.
        /// </summary>
        private static void CopySegmentOPParameters(
            PPEntities dbEntities,
            PM_PS_OPERATION originItem,
            decimal newPK)
        {
            // Buffered with ToList before the loop, as in the material copy. Ascending PAR_NO
            // fixes the order in which new numbers are drawn.
            List<PM_PS_OP_PARAMETER> originParamList = (from p in dbEntities.PM_PS_OP_PARAMETER
                                                        where p.PS_OP_NO == originItem.PS_OP_NO
                                                        orderby p.PAR_NO
                                                        select p).ToList();
            // An empty result means no rows are staged and no sequence values are consumed.
            if (originParamList.Count() > 0)
            {
                foreach (PM_PS_OP_PARAMETER paramItem in originParamList)
                {
                    PM_PS_OP_PARAMETER pm_ps_op_paramCopy = CreatePM_PS_OP_PARAMETER(paramItem);
                    // Without this assignment the copy would not reference the new operation,
                    // because CreatePM_PS_OP_PARAMETER does not copy PS_OP_NO.
                    pm_ps_op_paramCopy.PS_OP_NO = newPK;
                    // PM_SEQ_NO is used for material, operation and test parameters alike, so
                    // copying all three kinds draws from one numbering stream.
                    pm_ps_op_paramCopy.PAR_NO = dbEntities.GetSequenceNextValue("PM_SEQ_NO");
                    dbEntities.PM_PS_OP_PARAMETER.Add(pm_ps_op_paramCopy);
                }
            }
        }

        /// <summary>
        /// Clones an operation parameter with the same column set as the material parameter clone.
        /// PAR_NO and PS_OP_NO are left for the caller.
        /// </summary>
        private static PM_PS_OP_PARAMETER CreatePM_PS_OP_PARAMETER(PM_PS_OP_PARAMETER originItem)
        {
            return new PM_PS_OP_PARAMETER()
            {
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

        /// <summary>
        /// Copies a test row's settings and carries the DEF_NO and EQP_NO references over as plain
        /// values. PS_TST_NO is left for the caller to assign.
        /// </summary>
        private static PM_PS_TST CreatePM_PS_TST(PM_PS_TST originItem)
        {
            return new PM_PS_TST()
            {
                TEST_ID = originItem.TEST_ID,
                TEST_NAME = originItem.TEST_NAME,
                TEST_POS = originItem.TEST_POS,
                REQUIRED_YN = originItem.REQUIRED_YN,
                FREQUENCY = originItem.FREQUENCY,
                DEF_NO = originItem.DEF_NO,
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
                EXT_TIME03 = originItem.EXT_TIME03
            };
        }

        /// <summary>
        /// Test counterpart of the other two parameter copiers, keyed by PS_TST_NO. Like them, it
        /// only stages rows and relies on the caller to save.
        /// </summary>
        private static void CopySegmentTstParameters(
            PPEntities dbEntities,
            PM_PS_TST originItem,
            decimal newPK)
        {
            // The lookup uses the origin's PS_TST_NO and sorts by PAR_NO, so new numbers are drawn
            // in the original order.
            List<PM_PS_TST_PARAMETER> originParamList = (from p in dbEntities.PM_PS_TST_PARAMETER
                                                         where p.PS_TST_NO == originItem.PS_TST_NO
                                                         orderby p.PAR_NO
                                                         select p).ToList();
            // With no test parameters, the method returns without adding rows or drawing sequence
            // values.
            if (originParamList.Count() > 0)
            {
                foreach (PM_PS_TST_PARAMETER paramItem in originParamList)
                {
                    PM_PS_TST_PARAMETER pm_ps_tst_paramCopy = CreatePM_PS_TST_PARAMETER(paramItem);
                    // Links the copy to the new test record, because the clone leaves PS_TST_NO
                    // unset.
                    pm_ps_tst_paramCopy.PS_TST_NO = newPK;
                    // One sequence value is drawn per copied row; a test with four parameters
                    // consumes four PM_SEQ_NO values.
                    pm_ps_tst_paramCopy.PAR_NO = dbEntities.GetSequenceNextValue("PM_SEQ_NO");
                    // Staged only, like the material and operation parameter copies, so a failure
                    // before the caller saves leaves the database unchanged by this method.
                    dbEntities.PM_PS_TST_PARAMETER.Add(pm_ps_tst_paramCopy);
                }
            }
        }

        /// <summary>
        /// Unlike the material and operation parameter clones, this one also carries PAR_NAME,
        /// REQUIRED_YN, UOM_ID, DETECTOR, the INSP_ settings, RECORD_MODE, SPECIFIED_ID,
        /// RESULT_RULE and the EXT_ columns. PAR_NO and PS_TST_NO remain unset.
        /// </summary>
        private static PM_PS_TST_PARAMETER CreatePM_PS_TST_PARAMETER(PM_PS_TST_PARAMETER originItem)
        {
            return new PM_PS_TST_PARAMETER() { 
                PAR_ID = originItem.PAR_ID,
                PAR_NAME = originItem.PAR_NAME,
                PAR_POS = originItem.PAR_POS,
                PAR_TYPE = originItem.PAR_TYPE,
                PRESERVE_YN = originItem.PRESERVE_YN,
                VALUE_TYPE = originItem.VALUE_TYPE,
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
                EXT_TIME03 = originItem.EXT_TIME03
            };
        }
        #endregion
    }
}
