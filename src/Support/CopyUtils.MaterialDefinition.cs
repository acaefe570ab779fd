/*
 * Copies a material definition and its dependent records into a new definition with fresh keys,
 * and copies its attachment files on disk. CopyMM_DEFINITION reads the request JSON and stages a
 * new MM_DEFINITION. It then walks each child table in turn, cloning every row that points at
 * ORIGIN_DEF_NO through a Create helper and repointing the clone at the new DEF_NO. Rows are only
 * added to dbEntities until the single SaveChanges at the end. Success or failure is returned as
 * serialized CopyResponseModel JSON rather than thrown.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using PrilaRo.Mes.Common;
using System.IO;
using PrilaRo.Mes.DataModel;
using log4net;
using Newtonsoft.Json;

namespace PrilaRo.Mes.WebServer.Support
{
    /// <summary>
    /// 数据复制处理类
    /// </summary>
    public static partial class CopyUtils
    {
        /// <summary>
        /// 复制物料定义信息
        /// </summary>
        /// <param name="dbEntities">数据处理对象</param>
        /// <param name="routeJson">通讯JSON</param>
        /// <returns></returns>
        public static string CopyMM_DEFINITION(PPEntities dbEntities, string routeJson)
        {
            // ReturnCode 0 means failure and 1 means success; the response starts as a failure and
            // switches to 1 only after SaveChanges succeeds. ReturnStep stays 0 throughout.
            CopyResponseModel resJson = new CopyResponseModel();
            resJson.ReturnCode = 0;
            resJson.ReturnErrorMessage = string.Empty;
            resJson.ReturnStep = 0;
            // Names the current stage; each region overwrites it first so the catch block can
            // report which table was being copied when an exception occurred.
            string strMessageTmp = string.Empty;
            try
            {
                // The request supplies ORIGIN_DEF_NO, the definition being copied, and USER_ID,
                // which is recorded as the creator of copied attachments.
                CopyMM_DEFINITIONRequestModel reqJson = JsonConvert.DeserializeObject<CopyMM_DEFINITIONRequestModel>(routeJson);
                // Attachment root under the application base directory; both source and
                // destination files are resolved inside its MM_DEF_FILE subfolder.
                string strFileDrive = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Desktop/Files");

                #region 复制主档
                strMessageTmp = "复制物料定义(MM_DEFINITION)信息过程中,";

                MM_DEFINITION mm_Definition = CreateMM_DEFINITION(reqJson);
                // The new key is drawn before any child is cloned because every child below copies
                // mm_Definition.DEF_NO as its foreign key, and the attachment folder name embeds
                // it.
                mm_Definition.DEF_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                dbEntities.MM_DEFINITION.Add(mm_Definition);
                #endregion

                #region 复制物料定义参数
                strMessageTmp = "复制物料定义参数(MM_DEF_PROPERTY)信息过程中,";

                // Source rows are read in ascending key order, and each takes the next sequence
                // value in that order. With an increasing sequence, the copies keep the originals'
                // relative order. An empty result adds nothing for this table.
                List<MM_DEF_PROPERTY> source_mm_Definition_Property = dbEntities.MM_DEF_PROPERTY.Where(p => p.DEF_NO == reqJson.ORIGIN_DEF_NO).OrderBy(p => p.PRP_NO).ToList();
                if (source_mm_Definition_Property.Count() > 0)
                {
                    MM_DEF_PROPERTY mm_Definition_Property = null;
                    foreach (MM_DEF_PROPERTY itemMMDefProperty in source_mm_Definition_Property)
                    {
                        mm_Definition_Property = CreateMM_DEF_PROPERTY(itemMMDefProperty);
                        mm_Definition_Property.DEF_NO = mm_Definition.DEF_NO;
                        mm_Definition_Property.PRP_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                        dbEntities.MM_DEF_PROPERTY.Add(mm_Definition_Property);
                    }
                }
                #endregion

                #region 复制物料定义模板
                strMessageTmp = "复制物料定义模板(MM_DEF_REPORT)信息过程中,";

                List<MM_DEF_REPORT> source_mm_Definition_Report = dbEntities.MM_DEF_REPORT.Where(p => p.DEF_NO == reqJson.ORIGIN_DEF_NO).OrderBy(p => p.DEF_RP_NO).ToList();
                if (source_mm_Definition_Report.Count() > 0)
                {
                    MM_DEF_REPORT mm_Definition_Report = null;
                    foreach (MM_DEF_REPORT itemMMDefReport in source_mm_Definition_Report)
                    {
                        mm_Definition_Report = CreateMM_DEF_REPORT(itemMMDefReport);
                        mm_Definition_Report.DEF_NO = mm_Definition.DEF_NO;
                        mm_Definition_Report.DEF_RP_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                        dbEntities.MM_DEF_REPORT.Add(mm_Definition_Report);
                    }
                }
                #endregion

                #region 复制物料定义检验标准
                strMessageTmp = "复制物料定义检验标准(MM_DEF_INSP_STANDARD)信息过程中,";

                List<MM_DEF_INSP_STANDARD> source_mm_Definition_InspStandard = dbEntities.MM_DEF_INSP_STANDARD.Where(p => p.DEF_NO == reqJson.ORIGIN_DEF_NO).OrderBy(p => p.DSTD_NO).ToList();
                if (source_mm_Definition_InspStandard.Count() > 0)
                {
                    MM_DEF_INSP_STANDARD mm_Def_Insp_Standard = null;
                    foreach (MM_DEF_INSP_STANDARD itemMMDefInspStandard in source_mm_Definition_InspStandard)
                    {
                        mm_Def_Insp_Standard = CreateMM_DEF_INSP_STANDARD(itemMMDefInspStandard);
                        mm_Def_Insp_Standard.DEF_NO = mm_Definition.DEF_NO;
                        mm_Def_Insp_Standard.DSTD_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                        dbEntities.MM_DEF_INSP_STANDARD.Add(mm_Def_Insp_Standard);
                    }
                }
                #endregion

                #region 复制物料定义转换关系
                strMessageTmp = "复制物料定义转换关系(MM_DEF_TRANS_RELATION)信息过程中,";

                // A transfer relation links two definitions, so rows are selected where the
                // original is either end. Only the end equal to ORIGIN_DEF_NO is replaced. For
                // example, PRED 7 and SUCC 9 copied from 7 become PRED new and SUCC 9. A relation
                // from the original to itself has both ends replaced.
                List<MM_DEF_TRANS_RELATION> source_mm_Definition_TransRelation = dbEntities.MM_DEF_TRANS_RELATION.Where(p => p.SUCC_DEF_NO == reqJson.ORIGIN_DEF_NO || p.PRED_DEF_NO == reqJson.ORIGIN_DEF_NO).OrderBy(p => p.RELA_NO).ToList();
                if (source_mm_Definition_TransRelation.Count() > 0)
                {
                    MM_DEF_TRANS_RELATION mm_Def_Trans_Relation = null;
                    foreach (MM_DEF_TRANS_RELATION itemMMDefTransRelation in source_mm_Definition_TransRelation)
                    {
                        mm_Def_Trans_Relation = CreateMM_DEF_TRANS_RELATION(itemMMDefTransRelation);
                        if (mm_Def_Trans_Relation.PRED_DEF_NO == reqJson.ORIGIN_DEF_NO)
                            mm_Def_Trans_Relation.PRED_DEF_NO = mm_Definition.DEF_NO;
                        if (mm_Def_Trans_Relation.SUCC_DEF_NO == reqJson.ORIGIN_DEF_NO)
                            mm_Def_Trans_Relation.SUCC_DEF_NO = mm_Definition.DEF_NO;
                        mm_Def_Trans_Relation.RELA_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                        dbEntities.MM_DEF_TRANS_RELATION.Add(mm_Def_Trans_Relation);
                    }
                }
                #endregion

                #region 复制物料定义测试标准
                strMessageTmp = "复制物料定义测试标准(MM_DEF_TEST)信息过程中,";

                List<MM_DEF_TEST> source_mm_Def_Test = dbEntities.MM_DEF_TEST.Where(p => p.DEF_NO == reqJson.ORIGIN_DEF_NO).OrderBy(p => p.DTST_NO).ToList();
                if (source_mm_Def_Test.Count() > 0)
                {
                    MM_DEF_TEST mm_Def_Test = null;
                    foreach (MM_DEF_TEST itemMMDefTest in source_mm_Def_Test)
                    {
                        mm_Def_Test = CreateMM_DEF_TEST(itemMMDefTest);
                        mm_Def_Test.DEF_NO = mm_Definition.DEF_NO;
                        mm_Def_Test.DTST_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                        // The new DTST_NO is assigned before this call because
                        // CopyDefinitionTstParameters receives it with the source test row, so the
                        // parameters attach to the copy.
                        dbEntities.MM_DEF_TEST.Add(mm_Def_Test);
                        //2.2.2、复制测试标准定义参数
                        CopyDefinitionTstParameters(dbEntities, itemMMDefTest, mm_Def_Test.DTST_NO);
                    }
                }
                #endregion

                #region 复制物料定义与工艺路线关系
                strMessageTmp = "复制物料定义与工艺路线关系(PDM_PPR_DEF)信息过程中,";

                List<PDM_PPR_DEF> source_pdm_Ppr_Def = dbEntities.PDM_PPR_DEF.Where(p => p.DEF_NO == reqJson.ORIGIN_DEF_NO).OrderBy(p => p.PPR_DEF_NO).ToList();
                if (source_pdm_Ppr_Def.Count > 0)
                {
                    PDM_PPR_DEF pdm_Ppr_Def = null;
                    foreach (PDM_PPR_DEF item in source_pdm_Ppr_Def)
                    {
                        pdm_Ppr_Def = CreatePDM_PPR_DEF(item);
                        pdm_Ppr_Def.DEF_NO = mm_Definition.DEF_NO;
                        // Process-route links and product templates take keys from PDM_SEQ_NO
                        // rather than MM_SEQ_NO, while their DEF_NO still points at the new
                        // material definition.
                        pdm_Ppr_Def.PPR_DEF_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PPR_DEF.Add(pdm_Ppr_Def);
                    }
                }
                #endregion

                #region 复制物料定义产品模板
                strMessageTmp = "复制物料定义产品模板(PDM_PPR_DEF_REPORT)信息过程中,";

                List<PDM_PPR_DEF_REPORT> source_pdm_Ppr_Def_Report = dbEntities.PDM_PPR_DEF_REPORT.Where(p => p.DEF_NO == reqJson.ORIGIN_DEF_NO).OrderBy(p => p.DEF_RP_NO).ToList();
                if (source_pdm_Ppr_Def_Report.Count() > 0)
                {
                    PDM_PPR_DEF_REPORT pdm_Ppr_Def_Report = null;
                    foreach (PDM_PPR_DEF_REPORT itemMMDefReport in source_pdm_Ppr_Def_Report)
                    {
                        pdm_Ppr_Def_Report = CreatePDM_PPR_DEF_REPORT(itemMMDefReport);
                        pdm_Ppr_Def_Report.DEF_NO = mm_Definition.DEF_NO;
                        pdm_Ppr_Def_Report.DEF_RP_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PPR_DEF_REPORT.Add(pdm_Ppr_Def_Report);
                    }
                }
                #endregion

                #region 复制物料定义附件
                strMessageTmp = "复制物料定义附件(MM_DEF_FILE)信息过程中,";

                List<MM_DEF_FILE> source_mm_Def_File = dbEntities.MM_DEF_FILE.Where(p => p.DEF_NO == reqJson.ORIGIN_DEF_NO).OrderBy(p => p.FILE_NO).ToList();

                // Copied attachments go into a folder named from the new key and DEF_ID; for
                // example, DEF_NO 120 and DEF_ID M01 give DEFFILE_120_M01. PATH values are stored
                // relative to the MM_DEF_FILE folder.
                string strFileSubPath = "DEFFILE_" + mm_Definition.DEF_NO.ToString() + "_" + mm_Definition.DEF_ID;
                string saveMM_DEF_FILEPath = Path.Combine(strFileDrive, "MM_DEF_FILE");
                string saveMM_DEF_FILEPathSub = Path.Combine(saveMM_DEF_FILEPath, strFileSubPath);
                if (source_mm_Def_File.Count() > 0)
                {
                    // Folders are created only when the original has at least one attachment.
                    if (!Directory.Exists(saveMM_DEF_FILEPath))
                    {
                        Directory.CreateDirectory(saveMM_DEF_FILEPath);
                    }
                    if (!Directory.Exists(saveMM_DEF_FILEPathSub))
                    {
                        Directory.CreateDirectory(saveMM_DEF_FILEPathSub);
                    }

                    MM_DEF_FILE mm_Def_File = null;
                    foreach (MM_DEF_FILE itemMMDefFile in source_mm_Def_File)
                    {
                        mm_Def_File = CreateMM_DEF_FILE(itemMMDefFile);
                        mm_Def_File.DEF_NO = mm_Definition.DEF_NO;
                        mm_Def_File.FILE_NO = dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                        // Unlike the other child tables, attachment rows get the current UTC time,
                        // the requesting user as creator and a fresh FILE_ID. The FILE_ID is a
                        // GUID written as 32 hex digits without hyphens.
                        mm_Def_File.CREATE_TIME = DateTime.UtcNow;
                        mm_Def_File.CREATE_USER = reqJson.USER_ID;
                        mm_Def_File.FILE_ID = Guid.NewGuid().ToString("N");

                        string strSrcFilePathSub = itemMMDefFile.PATH;
                        // Only the file name survives from the trimmed source PATH. Its directory
                        // part is replaced by the new folder.
                        string strDSTFileName = Path.GetFileName(strSrcFilePathSub.Trim());

                        //拼接文件的子目录(相对路径)
                        strDSTFileName = Path.Combine(strFileSubPath, strDSTFileName);

                        //新增字节数量判断
                        if (Encoding.UTF8.GetByteCount(strDSTFileName) > 255)
                        {
                            // The limit counts UTF-8 bytes, not characters, and a Chinese
                            // character takes three bytes. Returning here skips SaveChanges, while
                            // files copied for earlier attachments in this loop stay on disk.
                            resJson.ReturnCode = 0;
                            resJson.ReturnErrorMessage = strMessageTmp + string.Format("复制物料定义附件(MM_DEF_FILE)信息时,保存路径{0}长度超出限制！", strDSTFileName);
                            return JsonConvert.SerializeObject(resJson);
                        }

                        mm_Def_File.PATH = strDSTFileName;
                        dbEntities.MM_DEF_FILE.Add(mm_Def_File);

                        //拼接文件的绝对路径
                        string filePath = Path.Combine("MM_DEF_FILE", strSrcFilePathSub);
                        // The source file is located from the original PATH, and the copy is
                        // written to the new relative path.
                        string filePathNew = Path.Combine("MM_DEF_FILE", strDSTFileName);
                        filePath = Path.Combine(strFileDrive, filePath);
                        filePathNew = Path.Combine(strFileDrive, filePathNew);

                        //物理文件复制
                        if (File.Exists(filePath))
                        {
                            // A source file absent on disk is skipped without error, but its row
                            // has already been added. An existing destination file is overwritten.
                            File.Copy(filePath, filePathNew, true);
                        }
                    }
                }
                #endregion

                #region 数据保存
                // Every row staged across all tables is written by this one call. If it throws,
                // the catch reports the failure with this stage's prefix.
                strMessageTmp = "数据处理完成，开始保存过程中,";

                //数据保存(事务处理)
                dbEntities.SaveChanges();
                #endregion
                resJson.ReturnCode = 1;
                // ReturnPK carries the new DEF_NO of the copy.
                resJson.ReturnPK = mm_Definition.DEF_NO;
                resJson.ReturnErrorMessage = string.Empty;
                return JsonConvert.SerializeObject(resJson);

            }
            catch (Exception oEx)
            {
                resJson.ReturnCode = 0;
                // ToString includes the exception type and stack trace, not only the message.
                resJson.ReturnErrorMessage = strMessageTmp + "发生错误：" + oEx.ToString();
                return JsonConvert.SerializeObject(resJson);
            }
        }
    }
}
