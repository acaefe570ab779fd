/*
 * Builds unsaved copies of product-segment child rows (files, equipment, materials, operations,
 * tests, dependencies, transitions) and of the parameter rows under equipment, materials,
 * operations and tests. Each Create method copies descriptive columns into a new entity. Number
 * and reference columns such as PS_EQP_NO, PS_MAT_NO, PS_OP_NO, PS_TST_NO and PAR_NO are not
 * copied, so the caller must set them. Each CopySegment*Parameters method loads one source child's
 * parameters, clones them, points them at newPK, gives each a fresh PAR_NO from the "PDM_SEQ_NO"
 * sequence and adds them to dbEntities. Nothing here saves; the added rows are only tracked by the
 * context until the caller saves it.
 */
using PrilaRo.Mes.DataModel;
using PrilaRo.Mes.Web.Basic;
using PrilaRo.Mes.Web.Core;
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.ServiceModel.Web;

namespace PrilaRo.Mes.WebServer.Support
{
    /// <summary>
    /// 데이터 복사 유틸
    /// </summary>
    public static partial class CopyUtils
    {
        #region Complex , Composite Copies

        /// <summary>
        /// Copies only the name, type, content type, extension, EXT_TYPE and REMARK columns. Every
        /// other property of the new row keeps its default, so the caller must fill in whatever
        /// keys and references it needs before saving.
        /// </summary>
        private static PDM_PPR_FILE CreatePDM_PPR_FILE(PDM_PPR_FILE originItem )
        {
            return new PDM_PPR_FILE { FILE_NAME=originItem.FILE_NAME,FILE_TYPE=originItem.FILE_TYPE,CONT_TYPE=originItem.CONT_TYPE,EXTENSION=originItem.EXTENSION,EXT_TYPE01=originItem.EXT_TYPE01,EXT_TYPE02=originItem.EXT_TYPE02,EXT_TYPE03=originItem.EXT_TYPE03,REMARK=originItem.REMARK};
        }
        /// <summary>
        /// PS_EQP_ID, EQP_NO and EQP_CAT_ID are copied as they are, so the clone refers to the same
        /// equipment as the source. PS_EQP_NO is not copied and stays at its default until the
        /// caller assigns one. CopySegmentEqpParameters takes the new number separately as newPK.
        /// </summary>
        private static PDM_PS_EQUIPMENT CreatePDM_PS_EQUIPMENT(PDM_PS_EQUIPMENT originItem )
        {
            return new PDM_PS_EQUIPMENT { PS_EQP_ID=originItem.PS_EQP_ID,EQP_NO=originItem.EQP_NO,EQP_CAT_ID=originItem.EQP_CAT_ID,STATUS=originItem.STATUS,VALID_YN=originItem.VALID_YN,REMARK=originItem.REMARK,EXT_TYPE01=originItem.EXT_TYPE01,EXT_TYPE02=originItem.EXT_TYPE02,EXT_TYPE03=originItem.EXT_TYPE03,EXT_VALUE01=originItem.EXT_VALUE01,EXT_VALUE02=originItem.EXT_VALUE02,EXT_VALUE03=originItem.EXT_VALUE03,EXT_VALUE04=originItem.EXT_VALUE04,EXT_VALUE05=originItem.EXT_VALUE05,EXT_VALUE06=originItem.EXT_VALUE06,EXT_VALUE07=originItem.EXT_VALUE07,EXT_VALUE08=originItem.EXT_VALUE08,EXT_VALUE09=originItem.EXT_VALUE09,EXT_VALUE10=originItem.EXT_VALUE10,EXT_QTY01=originItem.EXT_QTY01,EXT_QTY02=originItem.EXT_QTY02,EXT_QTY03=originItem.EXT_QTY03,EXT_QTY04=originItem.EXT_QTY04,EXT_TIME01=originItem.EXT_TIME01,EXT_TIME02=originItem.EXT_TIME02,EXT_TIME03=originItem.EXT_TIME03};
        }
        /// <summary>
        /// Finds the parameters whose PS_EQP_NO equals the source equipment's PS_EQP_NO and clones
        /// each under newPK. Nothing is removed or saved; the clones are only added to the context.
        /// </summary>
        private static void CopySegmentEqpParameters(PPEntities dbEntities, PDM_PS_EQUIPMENT originItem,Decimal newPK)
        {
            // The query is ordered by PAR_NO, so new numbers are drawn in source order. For
            // example, source parameters 5 and 9 are cloned so that the clone of 5 gets the first
            // drawn value and the clone of 9 the next. ToList finishes reading before the loop
            // calls the sequence and adds rows through the same context.
            var parameters = dbEntities.PDM_PS_EQP_PARAMETER.Where(p => p.PS_EQP_NO == originItem.PS_EQP_NO).OrderBy(p => p.PAR_NO).ToList();
            // If the source has no parameters, the method adds nothing and makes no sequence call.
            if (parameters.Count() > 0)
            {
                foreach (var parameter in parameters)
                {
                    var newParameter = CreatePDM_PS_EQP_PARAMETER(parameter);
                    // Moves the clone under the new equipment row. Without this, PS_EQP_NO would
                    // keep its default, because CreatePDM_PS_EQP_PARAMETER does not copy it.
                    newParameter.PS_EQP_NO = newPK;
                    // Makes one sequence call per row, so N source parameters use N values from
                    // PDM_SEQ_NO. All four parameter copiers in this class draw from this same
                    // sequence.
                    newParameter.PAR_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                    dbEntities.PDM_PS_EQP_PARAMETER.Add(newParameter);
                }
            }
        }
        /// <summary>
        /// Copies the parameter definition, position, value and data types, UA base and path,
        /// standard, high and low limits, and recording rule. PAR_NO and PS_EQP_NO are left for
        /// CopySegmentEqpParameters to set.
        /// </summary>
        private static PDM_PS_EQP_PARAMETER CreatePDM_PS_EQP_PARAMETER(PDM_PS_EQP_PARAMETER originItem)
        {
            return new PDM_PS_EQP_PARAMETER { PAR_ID=originItem.PAR_ID,PAR_POS=originItem.PAR_POS,PAR_TYPE=originItem.PAR_TYPE,PRESERVE_YN=originItem.PRESERVE_YN,VALUE_TYPE=originItem.VALUE_TYPE,DATA_TYPE=originItem.DATA_TYPE,UA_BASE=originItem.UA_BASE,UA_PATH=originItem.UA_PATH,DOM_ID=originItem.DOM_ID,STD_VALUE=originItem.STD_VALUE,HIGH_VALUE=originItem.HIGH_VALUE,LOW_VALUE=originItem.LOW_VALUE,RANGE_TYPE=originItem.RANGE_TYPE,PRP_TYPE=originItem.PRP_TYPE,REC_TYPE=originItem.REC_TYPE,REC_RULE=originItem.REC_RULE,REMARK=originItem.REMARK};
        }
        /// <summary>
        /// MAT_DEF_NO, direction and quantities are copied unchanged, so the clone points at the
        /// same material definition. PS_MAT_NO is not copied and must be set by the caller.
        /// </summary>
        private static PDM_PS_MATERIAL CreatePDM_PS_MATERIAL(PDM_PS_MATERIAL originItem )
        {
            return new PDM_PS_MATERIAL { PS_MAT_ID=originItem.PS_MAT_ID,DIRECTION=originItem.DIRECTION,CONSUMED_TYPE=originItem.CONSUMED_TYPE,MAINPRD_YN=originItem.MAINPRD_YN,STATUS=originItem.STATUS,MAT_DEF_NO=originItem.MAT_DEF_NO,BATCH_QTY=originItem.BATCH_QTY,QUANTITY=originItem.QUANTITY,UOM_ID=originItem.UOM_ID,FEED_POS=originItem.FEED_POS,FEED_LOC=originItem.FEED_LOC,ERROR_RANGE=originItem.ERROR_RANGE,REMARK=originItem.REMARK,EXT_TYPE01=originItem.EXT_TYPE01,EXT_TYPE02=originItem.EXT_TYPE02,EXT_TYPE03=originItem.EXT_TYPE03,EXT_VALUE01=originItem.EXT_VALUE01,EXT_VALUE02=originItem.EXT_VALUE02,EXT_VALUE03=originItem.EXT_VALUE03,EXT_VALUE04=originItem.EXT_VALUE04,EXT_VALUE05=originItem.EXT_VALUE05,EXT_VALUE06=originItem.EXT_VALUE06,EXT_VALUE07=originItem.EXT_VALUE07,EXT_VALUE08=originItem.EXT_VALUE08,EXT_VALUE09=originItem.EXT_VALUE09,EXT_VALUE10=originItem.EXT_VALUE10,EXT_QTY01=originItem.EXT_QTY01,EXT_QTY02=originItem.EXT_QTY02,EXT_QTY03=originItem.EXT_QTY03,EXT_QTY04=originItem.EXT_QTY04,EXT_TIME01=originItem.EXT_TIME01,EXT_TIME02=originItem.EXT_TIME02,EXT_TIME03=originItem.EXT_TIME03};
        }
        /// <summary>
        /// Follows the same steps as CopySegmentEqpParameters, but matches on PS_MAT_NO and writes
        /// into PDM_PS_MAT_PARAMETER.
        /// </summary>
        private static void CopySegmentMatParameters(PPEntities dbEntities, PDM_PS_MATERIAL originItem,Decimal newPK)
        {
            var parameters = dbEntities.PDM_PS_MAT_PARAMETER.Where(p => p.PS_MAT_NO == originItem.PS_MAT_NO).OrderBy(p => p.PAR_NO).ToList();
            if (parameters.Count() > 0)
            {
                foreach (var parameter in parameters)
                {
                    var newParameter = CreatePDM_PS_MAT_PARAMETER(parameter);
                    // Re-parents the clone to the new material row, because the Create method
                    // leaves PS_MAT_NO unset.
                    newParameter.PS_MAT_NO = newPK;
                    // Each cloned material parameter gets its own sequence value instead of the
                    // source's PAR_NO.
                    newParameter.PAR_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                    dbEntities.PDM_PS_MAT_PARAMETER.Add(newParameter);
                }
            }
        }
        /// <summary>
        /// Copies the same column set as the equipment parameter cloner. PAR_NO and PS_MAT_NO are
        /// left to the caller.
        /// </summary>
        private static PDM_PS_MAT_PARAMETER CreatePDM_PS_MAT_PARAMETER(PDM_PS_MAT_PARAMETER originItem)
        {
            return new PDM_PS_MAT_PARAMETER { PAR_ID=originItem.PAR_ID,PAR_POS=originItem.PAR_POS,PAR_TYPE=originItem.PAR_TYPE,PRESERVE_YN=originItem.PRESERVE_YN,VALUE_TYPE=originItem.VALUE_TYPE,DATA_TYPE=originItem.DATA_TYPE,UA_BASE=originItem.UA_BASE,UA_PATH=originItem.UA_PATH,DOM_ID=originItem.DOM_ID,STD_VALUE=originItem.STD_VALUE,HIGH_VALUE=originItem.HIGH_VALUE,LOW_VALUE=originItem.LOW_VALUE,RANGE_TYPE=originItem.RANGE_TYPE,PRP_TYPE=originItem.PRP_TYPE,REC_TYPE=originItem.REC_TYPE,REC_RULE=originItem.REC_RULE,REMARK=originItem.REMARK};
        }
        /// <summary>
        /// Copies name, position, type, status, standard hour with its unit, and the EXT columns.
        /// PS_OP_NO is not copied, so the new operation has no number until the caller assigns one.
        /// </summary>
        private static PDM_PS_OPERATION CreatePDM_PS_OPERATION(PDM_PS_OPERATION originItem )
        {
            return new PDM_PS_OPERATION { PS_OP_ID=originItem.PS_OP_ID,OP_NAME=originItem.OP_NAME,OP_POS=originItem.OP_POS,OP_TYPE=originItem.OP_TYPE,STATUS=originItem.STATUS,STD_HOUR=originItem.STD_HOUR,STD_HOUR_UOM=originItem.STD_HOUR_UOM,DESCRIPTION=originItem.DESCRIPTION,REMARK=originItem.REMARK,EXT_TYPE01=originItem.EXT_TYPE01,EXT_TYPE02=originItem.EXT_TYPE02,EXT_TYPE03=originItem.EXT_TYPE03,EXT_VALUE01=originItem.EXT_VALUE01,EXT_VALUE02=originItem.EXT_VALUE02,EXT_VALUE03=originItem.EXT_VALUE03,EXT_VALUE04=originItem.EXT_VALUE04,EXT_VALUE05=originItem.EXT_VALUE05,EXT_VALUE06=originItem.EXT_VALUE06,EXT_VALUE07=originItem.EXT_VALUE07,EXT_VALUE08=originItem.EXT_VALUE08,EXT_VALUE09=originItem.EXT_VALUE09,EXT_VALUE10=originItem.EXT_VALUE10,EXT_QTY01=originItem.EXT_QTY01,EXT_QTY02=originItem.EXT_QTY02,EXT_QTY03=originItem.EXT_QTY03,EXT_QTY04=originItem.EXT_QTY04,EXT_TIME01=originItem.EXT_TIME01,EXT_TIME02=originItem.EXT_TIME02,EXT_TIME03=originItem.EXT_TIME03};
        }
        /// <summary>
        /// Follows the same steps as the equipment and material copiers. It matches source rows on
        /// PS_OP_NO, ordered by PAR_NO, and adds the clones to PDM_PS_OP_PARAMETER.
        /// </summary>
        private static void CopySegmentOPParameters(PPEntities dbEntities, PDM_PS_OPERATION originItem,Decimal newPK)
        {
            var parameters = dbEntities.PDM_PS_OP_PARAMETER.Where(p => p.PS_OP_NO == originItem.PS_OP_NO).OrderBy(p => p.PAR_NO).ToList();
            if (parameters.Count() > 0)
            {
                foreach (var parameter in parameters)
                {
                    var newParameter = CreatePDM_PS_OP_PARAMETER(parameter);
                    // Without this assignment the clone would keep the default PS_OP_NO and would
                    // not belong to the new operation.
                    newParameter.PS_OP_NO = newPK;
                    // Draws a fresh PAR_NO from the shared PDM_SEQ_NO sequence, one value per
                    // cloned row.
                    newParameter.PAR_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                    dbEntities.PDM_PS_OP_PARAMETER.Add(newParameter);
                }
            }
        }
        /// <summary>
        /// Copies the same column set as the equipment and material parameter cloners. PAR_NO and
        /// PS_OP_NO are left unset for CopySegmentOPParameters.
        /// </summary>
        private static PDM_PS_OP_PARAMETER CreatePDM_PS_OP_PARAMETER(PDM_PS_OP_PARAMETER originItem)
        {
            return new PDM_PS_OP_PARAMETER { PAR_ID=originItem.PAR_ID,PAR_POS=originItem.PAR_POS,PAR_TYPE=originItem.PAR_TYPE,PRESERVE_YN=originItem.PRESERVE_YN,VALUE_TYPE=originItem.VALUE_TYPE,DATA_TYPE=originItem.DATA_TYPE,UA_BASE=originItem.UA_BASE,UA_PATH=originItem.UA_PATH,DOM_ID=originItem.DOM_ID,STD_VALUE=originItem.STD_VALUE,HIGH_VALUE=originItem.HIGH_VALUE,LOW_VALUE=originItem.LOW_VALUE,RANGE_TYPE=originItem.RANGE_TYPE,PRP_TYPE=originItem.PRP_TYPE,REC_TYPE=originItem.REC_TYPE,REC_RULE=originItem.REC_RULE,REMARK=originItem.REMARK};
        }
        /// <summary>
        /// DEF_NO and EQP_NO are copied unchanged, so the cloned test refers to the same definition
        /// and equipment as the source. PS_TST_NO is not copied and must be set by the caller.
        /// </summary>
        private static PDM_PS_TST CreatePDM_PS_TST(PDM_PS_TST originItem )
        {
            return new PDM_PS_TST { TEST_ID=originItem.TEST_ID,TEST_NAME=originItem.TEST_NAME,TEST_POS=originItem.TEST_POS,REQUIRED_YN=originItem.REQUIRED_YN,FREQUENCY=originItem.FREQUENCY,DEF_NO=originItem.DEF_NO,EQP_NO=originItem.EQP_NO,TEST_TYPE=originItem.TEST_TYPE,TEST_TRIGGER=originItem.TEST_TRIGGER,DEPARTMENT=originItem.DEPARTMENT,SAMPLE_YN=originItem.SAMPLE_YN,QUANTITY=originItem.QUANTITY,SMPL_QTY=originItem.SMPL_QTY,UOM_ID=originItem.UOM_ID,REMARK=originItem.REMARK,EXT_TYPE01=originItem.EXT_TYPE01,EXT_TYPE02=originItem.EXT_TYPE02,EXT_TYPE03=originItem.EXT_TYPE03,EXT_VALUE01=originItem.EXT_VALUE01,EXT_VALUE02=originItem.EXT_VALUE02,EXT_VALUE03=originItem.EXT_VALUE03,EXT_VALUE04=originItem.EXT_VALUE04,EXT_VALUE05=originItem.EXT_VALUE05,EXT_VALUE06=originItem.EXT_VALUE06,EXT_VALUE07=originItem.EXT_VALUE07,EXT_VALUE08=originItem.EXT_VALUE08,EXT_VALUE09=originItem.EXT_VALUE09,EXT_VALUE10=originItem.EXT_VALUE10,EXT_QTY01=originItem.EXT_QTY01,EXT_QTY02=originItem.EXT_QTY02,EXT_QTY03=originItem.EXT_QTY03,EXT_QTY04=originItem.EXT_QTY04,EXT_TIME01=originItem.EXT_TIME01,EXT_TIME02=originItem.EXT_TIME02,EXT_TIME03=originItem.EXT_TIME03};
        }
        /// <summary>
        /// Matches source rows on PS_TST_NO, ordered by PAR_NO, and adds the clones to
        /// PDM_PS_TST_PARAMETER under newPK.
        /// </summary>
        private static void CopySegmentTstParameters(PPEntities dbEntities, PDM_PS_TST originItem,Decimal newPK)
        {
            var parameters = dbEntities.PDM_PS_TST_PARAMETER.Where(p => p.PS_TST_NO == originItem.PS_TST_NO).OrderBy(p => p.PAR_NO).ToList();
            if (parameters.Count() > 0)
            {
                foreach (var parameter in parameters)
                {
                    var newParameter = CreatePDM_PS_TST_PARAMETER(parameter);
                    // Re-parents the clone, because CreatePDM_PS_TST_PARAMETER does not copy
                    // PS_TST_NO.
                    newParameter.PS_TST_NO = newPK;
                    // Each test parameter clone takes the next value from PDM_SEQ_NO, in the
                    // PAR_NO order of the source list.
                    newParameter.PAR_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                    dbEntities.PDM_PS_TST_PARAMETER.Add(newParameter);
                }
            }
        }
        /// <summary>
        /// Copies more columns than the other parameter cloners: name, required flag, detector,
        /// inspection request, method and level, unit, record mode, specified id, result rule and
        /// the EXT columns. PAR_NO and PS_TST_NO are still left for the caller.
        /// </summary>
        private static PDM_PS_TST_PARAMETER CreatePDM_PS_TST_PARAMETER(PDM_PS_TST_PARAMETER originItem)
        {
            return new PDM_PS_TST_PARAMETER { PAR_ID=originItem.PAR_ID,PAR_NAME=originItem.PAR_NAME,PAR_POS=originItem.PAR_POS,PAR_TYPE=originItem.PAR_TYPE,PRESERVE_YN=originItem.PRESERVE_YN,VALUE_TYPE=originItem.VALUE_TYPE,DATA_TYPE=originItem.DATA_TYPE,UA_BASE=originItem.UA_BASE,UA_PATH=originItem.UA_PATH,DOM_ID=originItem.DOM_ID,REQUIRED_YN=originItem.REQUIRED_YN,DETECTOR=originItem.DETECTOR,INSP_REQUEST=originItem.INSP_REQUEST,INSP_METHOD=originItem.INSP_METHOD,INSP_LEVEL=originItem.INSP_LEVEL,UOM_ID=originItem.UOM_ID,STD_VALUE=originItem.STD_VALUE,HIGH_VALUE=originItem.HIGH_VALUE,LOW_VALUE=originItem.LOW_VALUE,RANGE_TYPE=originItem.RANGE_TYPE,RECORD_MODE=originItem.RECORD_MODE,PRP_TYPE=originItem.PRP_TYPE,REC_TYPE=originItem.REC_TYPE,REC_RULE=originItem.REC_RULE,SPECIFIED_ID=originItem.SPECIFIED_ID,RESULT_RULE=originItem.RESULT_RULE,REMARK=originItem.REMARK,EXT_TYPE01=originItem.EXT_TYPE01,EXT_TYPE02=originItem.EXT_TYPE02,EXT_TYPE03=originItem.EXT_TYPE03,EXT_VALUE01=originItem.EXT_VALUE01,EXT_VALUE02=originItem.EXT_VALUE02,EXT_VALUE03=originItem.EXT_VALUE03,EXT_VALUE04=originItem.EXT_VALUE04,EXT_VALUE05=originItem.EXT_VALUE05,EXT_VALUE06=originItem.EXT_VALUE06,EXT_VALUE07=originItem.EXT_VALUE07,EXT_VALUE08=originItem.EXT_VALUE08,EXT_VALUE09=originItem.EXT_VALUE09,EXT_VALUE10=originItem.EXT_VALUE10,EXT_QTY01=originItem.EXT_QTY01,EXT_QTY02=originItem.EXT_QTY02,EXT_QTY03=originItem.EXT_QTY03,EXT_QTY04=originItem.EXT_QTY04,EXT_TIME01=originItem.EXT_TIME01,EXT_TIME02=originItem.EXT_TIME02,EXT_TIME03=originItem.EXT_TIME03};
        }
        /// <summary>
        /// Copies only the dependency type, status, and minimum and maximum separation with their
        /// units. Any column not listed stays at its default and must be set by the caller before
        /// saving.
        /// </summary>
        private static PDM_PS_DEPENDENCY CreatePDM_PS_DEPENDENCY(PDM_PS_DEPENDENCY originItem )
        {
            return new PDM_PS_DEPENDENCY { DPD_TYPE=originItem.DPD_TYPE,STATUS=originItem.STATUS,MIN_SEPARATION=originItem.MIN_SEPARATION,MIN_UOM=originItem.MIN_UOM,MAX_SEPARATION=originItem.MAX_SEPARATION,MAX_UOM=originItem.MAX_UOM};
        }
        /// <summary>
        /// Copies TRS_ID, status, action, condition, IS_MAIN and FLAGS. Any other column keeps its
        /// default, so the caller must supply it.
        /// </summary>
        private static PDM_PS_TRANSITION CreatePDM_PS_TRANSITION(PDM_PS_TRANSITION originItem )
        {
            return new PDM_PS_TRANSITION { TRS_ID=originItem.TRS_ID,STATUS=originItem.STATUS,ACTION=originItem.ACTION,CONDITION=originItem.CONDITION,IS_MAIN=originItem.IS_MAIN,FLAGS=originItem.FLAGS};
        }
        #endregion
    }
}
