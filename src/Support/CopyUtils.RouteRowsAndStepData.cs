/*
 * Builds unsaved copies of process definition rows and duplicates everything attached to one
 * product segment under a new segment key. The Create helpers copy only the fields they list, and
 * the caller fills in keys and parent links. CopySegmentData reads each child table of the source
 * segment in key order and clones every row. It points each clone at newPK, gives it a number from
 * GetSequenceNextValue("PDM_SEQ_NO") and adds it to the context. It then calls the matching
 * parameter copier for equipment, material, operation and test rows, and copies attachment files
 * on disk under basePath. Nothing here calls SaveChanges, and an empty returned string means every
 * step finished.
 */
#region using

using System;
using System.Linq;
using System.Text;
using PrilaRo.Mes.DataModel;
using System.Web.Security;
using PrilaRo.Mes.Web.Basic;
using log4net;
using Z.EntityFramework.Extensions;
using System.Data.Entity;
using System.IO;

#endregion

namespace PrilaRo.Mes.WebServer.Support
{
    /// <summary>
    /// 复制工具类
    /// </summary>
    public static partial class CopyUtils
    {
        #region 创建新对象

        /// <summary>
        /// 创建PDM_PPR_PARAMETER
        /// </summary>
        private static PDM_PPR_PARAMETER CreatePDM_PPR_PARAMETER(PDM_PPR_PARAMETER originItem)
        {
            // Only the listed fields are carried over. Every other field of the new
            // PDM_PPR_PARAMETER keeps its default, so the caller must set those before adding it
            // to the context.
            return new PDM_PPR_PARAMETER()
                       {
PAR_ID = originItem.PAR_ID,
PAR_POS = originItem.PAR_POS,
PAR_TYPE = originItem.PAR_TYPE,
VALUE_TYPE = originItem.VALUE_TYPE,
DATA_TYPE = originItem.DATA_TYPE,
HIGH_VALUE = originItem.HIGH_VALUE,
LOW_VALUE = originItem.LOW_VALUE,
RANGE_TYPE = originItem.RANGE_TYPE,
PRP_TYPE = originItem.PRP_TYPE,
REMARK = originItem.REMARK,
                       };
        }

        /// <summary>
        /// 创建PDM_PPR_DEF
        /// </summary>
        private static PDM_PPR_DEF CreatePDM_PPR_DEF(PDM_PPR_DEF originItem)
        {
            // DEF_NO and PPR_NO are copied unchanged, so the copy still carries the source's
            // numbers until the caller overwrites them. CONDTION is the entity's own property
            // name.
            return new PDM_PPR_DEF()
                       {
DEF_NO = originItem.DEF_NO,
PPR_NO = originItem.PPR_NO,
PRIORITY = originItem.PRIORITY,
CONDTION = originItem.CONDTION,
REMARK = originItem.REMARK,
                       };
        }

        /// <summary>
        /// 创建PDM_PPR_DEF_REPORT
        /// </summary>
        private static PDM_PPR_DEF_REPORT CreatePDM_PPR_DEF_REPORT(PDM_PPR_DEF_REPORT originItem)
        {
            // Same pattern as the definition copy, with PAGE_ID and PAGE_NAME added. DEF_NO and
            // PPR_NO are again copied as-is for the caller to replace.
            return new PDM_PPR_DEF_REPORT()
                       {
DEF_NO = originItem.DEF_NO,
PPR_NO = originItem.PPR_NO,
PRIORITY = originItem.PRIORITY,
PAGE_ID = originItem.PAGE_ID,
PAGE_NAME = originItem.PAGE_NAME,
CONDITION = originItem.CONDITION,
REMARK = originItem.REMARK,
                       };
        }

        /// <summary>
        /// 创建PDM_PRODUCT_SEGMENT
        /// </summary>
        private static PDM_PRODUCT_SEGMENT CreatePDM_PRODUCT_SEGMENT(PDM_PRODUCT_SEGMENT originItem)
        {
            // PS_NO is not copied, so the new segment's key must come from the caller;
            // CopySegmentData receives it as newPK. PM_PS_ID and all EXT_* values are copied
            // unchanged.
            return new PDM_PRODUCT_SEGMENT()
            {
                PS_ID = originItem.PS_ID,
                PS_NAME = originItem.PS_NAME,
                PS_CODE = originItem.PS_CODE,
                PM_PS_ID = originItem.PM_PS_ID,
                PS_POS = originItem.PS_POS,
                PS_TYPE = originItem.PS_TYPE,
                STATUS = originItem.STATUS,
                WORK_CENTER = originItem.WORK_CENTER,
                STD_HOUR = originItem.STD_HOUR,
                STD_HOUR_UOM = originItem.STD_HOUR_UOM,
                IS_KEY_SEG = originItem.IS_KEY_SEG,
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

        /// <summary>
        /// 复制工序
        /// </summary>
        private static string CopySegmentData(PPEntities dbEntities, PDM_PRODUCT_SEGMENT originItem, decimal newPK, string userID, string basePath)
        {
            // msg always holds the label of the step in progress, so the catch block can say which
            // table failed. For example, an exception while copying equipment returns
            // "复制工序设备(PDM_PS_EQUIPMENT)信息时发生错误：" followed by the exception text.
            var msg = string.Empty;
            try
            {
                msg = "复制工序参数(PDM_PS_PARAMETER)信息";
                // Rows are sorted by their own number, so fresh sequence numbers are drawn in the
                // same order as the source rows.
                var parameterList = dbEntities.PDM_PS_PARAMETER.Where(p => p.PS_NO == originItem.PS_NO).OrderBy(p => p.PAR_NO).ToList();
                if (parameterList.Count() > 0)
                {
                    foreach (var item in parameterList)
                    {
                        // Each clone is reparented to newPK and gets its own PAR_NO, so it cannot
                        // collide with the source row it was copied from.
                        var newItem = CreatePDM_PS_PARAMETER(item);
                        newItem.PS_NO = newPK;
                        newItem.PAR_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PS_PARAMETER.Add(newItem);
                    }
                }

                msg = "复制工序设备(PDM_PS_EQUIPMENT)信息";
                var equipmentList = dbEntities.PDM_PS_EQUIPMENT.Where(p => p.PS_NO == originItem.PS_NO).OrderBy(p => p.PS_EQP_NO).ToList();
                if (equipmentList.Count() > 0)
                {
                    foreach (var item in equipmentList)
                    {
                        // PS_EQP_NO must be assigned before CopySegmentEqpParameters runs, because
                        // that call receives the new number to attach the copied equipment
                        // parameters to. The source row is passed so its parameters can be read.
                        var newItem = CreatePDM_PS_EQUIPMENT(item);
                        newItem.PS_NO = newPK;
                        newItem.PS_EQP_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PS_EQUIPMENT.Add(newItem);
                        CopySegmentEqpParameters(dbEntities, item, newItem.PS_EQP_NO);
                    }
                }

                msg = "复制工序辅料(PDM_PS_MATERIAL)信息";
                var materialList = dbEntities.PDM_PS_MATERIAL.Where(p => p.PS_NO == originItem.PS_NO).OrderBy(p => p.PS_MAT_NO).ToList();
                if (materialList.Count() > 0)
                {
                    foreach (var item in materialList)
                    {
                        // As with equipment, the new PS_MAT_NO is set first and then handed to
                        // CopySegmentMatParameters together with the source material row.
                        var newItem = CreatePDM_PS_MATERIAL(item);
                        newItem.PS_NO = newPK;
                        newItem.PS_MAT_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PS_MATERIAL.Add(newItem);
                        CopySegmentMatParameters(dbEntities, item, newItem.PS_MAT_NO);
                    }
                }

                msg = "复制工序操作(PDM_PS_OPERATION)信息";
                var operationList = dbEntities.PDM_PS_OPERATION.Where(p => p.PS_NO == originItem.PS_NO).OrderBy(p => p.PS_OP_NO).ToList();
                if (operationList.Count() > 0)
                {
                    foreach (var item in operationList)
                    {
                        // The new PS_OP_NO is assigned before CopySegmentOPParameters so the
                        // copied operation parameters hang off the new operation.
                        var newItem = CreatePDM_PS_OPERATION(item);
                        newItem.PS_NO = newPK;
                        newItem.PS_OP_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PS_OPERATION.Add(newItem);
                        CopySegmentOPParameters(dbEntities, item, newItem.PS_OP_NO);
                    }
                }

                msg = "复制工序规则(PDM_PS_RULE)信息";
                var ruleList = dbEntities.PDM_PS_RULE.Where(p => p.PS_NO == originItem.PS_NO).OrderBy(p => p.RL_NO).ToList();
                if (ruleList.Count() > 0)
                {
                    foreach (var item in ruleList)
                    {
                        // CreatePDM_PS_RULE carries over only STATUS and PROGRAM. The segment link
                        // and RL_NO are set here.
                        var newItem = CreatePDM_PS_RULE(item);
                        newItem.PS_NO = newPK;
                        newItem.RL_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PS_RULE.Add(newItem);
                    }
                }

                msg = "复制工序检测(PDM_PS_TST)信息";
                var testList = dbEntities.PDM_PS_TST.Where(p => p.PS_NO == originItem.PS_NO).OrderBy(p => p.PS_TST_NO).ToList();
                if (testList.Count() > 0)
                {
                    foreach (var item in testList)
                    {
                        // The new PS_TST_NO is assigned before CopySegmentTstParameters is called
                        // with the source test row.
                        var newItem = CreatePDM_PS_TST(item);
                        newItem.PS_NO = newPK;
                        newItem.PS_TST_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PS_TST.Add(newItem);
                        CopySegmentTstParameters(dbEntities, item, newItem.PS_TST_NO);
                    }
                }

                msg = "复制工序附件(PDM_PS_FILE)信息";
                var fileList = dbEntities.PDM_PS_FILE.Where(p => p.PS_NO == originItem.PS_NO).OrderBy(p => p.FILE_NO).ToList();
                // Names the new attachment folder from the new key and the source PS_ID. For
                // example, newPK 1005 and PS_ID "S10" give basePath\PDM_PS_FILE\PSFILE_1005_S10.
                // The folders are created only when the source segment has attachments.
                var newFolderKeyWord = string.Concat("PSFILE_", newPK.ToString(), "_", originItem.PS_ID);
                var newFilePath = Path.Combine(basePath, "PDM_PS_FILE");
                var newFullFilePath = Path.Combine(newFilePath, newFolderKeyWord);
                //复制数据库中的附件信息
                if (fileList.Count() > 0)
                {
                    if (!Directory.Exists(newFilePath))
                    {
                        Directory.CreateDirectory(newFilePath);
                    }
                    if (!Directory.Exists(newFullFilePath))
                    {
                        Directory.CreateDirectory(newFullFilePath);
                    }

                    foreach (var item in fileList)
                    {
                        var newItem = CreatePDM_PS_FILE(item);
                        newItem.PS_NO = newPK;
                        newItem.FILE_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        // Copied attachment rows are stamped with the current UTC time and the
                        // calling user. They also get a new FILE_ID: a GUID in "N" format, which
                        // is 32 hex digits without hyphens.
                        newItem.CREATE_TIME = DateTime.UtcNow;
                        newItem.CREATE_USER = userID;
                        newItem.FILE_ID = Guid.NewGuid().ToString("N");
                        var oPath = item.PATH;
                        // Only the bare file name of the stored PATH is kept, after trimming, and
                        // it is placed under the new folder name. For example, a PATH of
                        // "PSFILE_77_S10\a.pdf" becomes "PSFILE_1005_S10\a.pdf".
                        var filename = Path.GetFileName(oPath.Trim());
                        filename = Path.Combine(newFolderKeyWord, filename);
                        // A relative path longer than 255 UTF-8 bytes stops the copy at once and
                        // returns that message. Rows already added to the context and files
                        // already copied for earlier attachments are left as they are.
                        if (Encoding.UTF8.GetByteCount(filename) > 255)
                        {
                            msg = string.Format("复制工序附件(PDM_PS_FILE)信息时,保存路径{0}长度超出限制！", filename);
                            return msg;
                        }

                        newItem.PATH = filename;
                        dbEntities.PDM_PS_FILE.Add(newItem);
                        // Both paths are resolved under basePath\PDM_PS_FILE. The source uses the
                        // stored PATH as written, and the destination uses the new relative path
                        // computed above.
                        var fileOPath = Path.Combine("PDM_PS_FILE", oPath);
                        var fileNPath = Path.Combine("PDM_PS_FILE", filename);
                        fileOPath = Path.Combine(basePath, fileOPath);
                        fileNPath = Path.Combine(basePath, fileNPath);
                        // If the source file is missing on disk, the database row is still added
                        // but no file is copied. An existing destination file is overwritten.
                        if (File.Exists(fileOPath))
                        {
                            //复制附件信息
                            File.Copy(fileOPath, fileNPath, true);
                        }
                    }
                }

                // Reaching this point clears the step label, so the method returns an empty string
                // when all steps succeed.
                msg = string.Empty;
            }
            catch (Exception ex)
            {
                // The failing step's label is joined with the exception message. Any rows already
                // added to the context before the failure stay there.
                msg = string.Concat(msg, "时发生错误：", ex.Message);
            }

            return msg;
        }

        /// <summary>
        /// 创建PDM_PS_PARAMETER
        /// </summary>
        private static PDM_PS_PARAMETER CreatePDM_PS_PARAMETER(PDM_PS_PARAMETER originItem)
        {
            // Copies the parameter definition, including its limits, standard value and recording
            // settings. PS_NO and PAR_NO are left for CopySegmentData to assign.
            return new PDM_PS_PARAMETER()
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
                REMARK = originItem.REMARK,
            };
        }

        /// <summary>
        /// 创建PDM_PS_RULE
        /// </summary>
        private static PDM_PS_RULE CreatePDM_PS_RULE(PDM_PS_RULE originItem)
        {
            return new PDM_PS_RULE()
            {
                STATUS = originItem.STATUS,
                PROGRAM = originItem.PROGRAM,
            };
        }

        /// <summary>
        /// 创建PDM_PS_FILE
        /// </summary>
        private static PDM_PS_FILE CreatePDM_PS_FILE(PDM_PS_FILE originItem)
        {
            // Copies only the descriptive fields of the attachment. PS_NO, FILE_NO, FILE_ID, PATH
            // and the create time and user are set by CopySegmentData, which also moves the
            // physical file.
            return new PDM_PS_FILE()
            {
                FILE_NAME = originItem.FILE_NAME,
                FILE_TYPE = originItem.FILE_TYPE,
                CONT_TYPE = originItem.CONT_TYPE,
                EXTENSION = originItem.EXTENSION,
                EXT_TYPE01 = originItem.EXT_TYPE01,
                EXT_TYPE02 = originItem.EXT_TYPE02,
                EXT_TYPE03 = originItem.EXT_TYPE03,
                REMARK = originItem.REMARK,
            };
        }
        #endregion
    }
}
