/*
 * Copies one process segment and the child records keyed to it into a target route, and returns
 * the outcome as a JSON string. CopyPDM_PRODUCT_SEGMENT builds the new segment from the request
 * with CreateNewSegment. It then reads the origin segment's parameters, equipment, materials,
 * operations, rules, tests and files, clones each row through a Create helper, and gives the clone
 * a fresh key plus the new segment's PS_NO. Attachment files are also copied on disk into a folder
 * named after the new segment, checked by IsInsideFolder. Rows added here are written by the
 * single SaveChanges near the end.
 */
using PrilaRo.Mes.DataModel;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Text;

namespace PrilaRo.Mes.WebServer.Support
{
    public static partial class CopyUtils
    {
        /// <summary>
        /// Returns a serialized CopyResponseModel. On success ReturnCode is 1 and ReturnPK holds
        /// the new PS_NO. On failure ReturnCode is 0 and the message starts with the current stage
        /// text. ReturnStep stays 0 on every path.
        /// </summary>
        public static string CopyPDM_PRODUCT_SEGMENT(PPEntities dbEntities, string routeJson)
        {
            CopyResponseModel response = new CopyResponseModel();
            response.ReturnCode = 0;
            response.ReturnErrorMessage = string.Empty;
            response.ReturnStep = 0;
            // Set before each stage, so the catch block and the early returns can name the table
            // that was being copied when the failure happened.
            string functionMsg = string.Empty;
            string returnJson = string.Empty;
            try
            {
                // Malformed JSON throws here while functionMsg is still empty, so the error
                // message has no stage prefix. A JSON literal null gives a null request, which
                // then throws inside CreateNewSegment.
                var request = JsonConvert.DeserializeObject<CopyPDM_PRODUCT_SEGMENTRequestModel>(routeJson);
                // Attachments live under the PDM_PS_FILE folder below this root, and the stored
                // PATH values are relative to that folder.
                string strPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Desktop/Files");

                functionMsg = "复制工序(PDM_PRODUCTION_ROUTE)信息过程中,";
                //复制工序信息
                var newSegment = CreateNewSegment(request);
                // The key is assigned before any child is copied, because every child copy below
                // takes newSegment.PS_NO as its parent key. Every new row in this method draws its
                // key from the same PDM_SEQ_NO sequence name.
                newSegment.PS_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                dbEntities.PDM_PRODUCT_SEGMENT.Add(newSegment);

                #region 复制工序参数
                functionMsg = "复制工序参数(PDM_PS_PARAMETER)信息过程中,";
                // Filtering on ORIGIN_PS_NO selects only the source segment's rows. The query runs
                // against the database, so entities added in this call are not returned. Ordering
                // by key makes the copies get created in the originals' order.
                List<PDM_PS_PARAMETER> originPAList = dbEntities.PDM_PS_PARAMETER.Where(p => p.PS_NO == request.ORIGIN_PS_NO).OrderBy(p => p.PAR_NO).ToList();
                if (originPAList.Count() > 0)
                {
                    foreach (var originPA in originPAList)
                    {
                        //复制一份原工序参数
                        var newPA = CreatePDM_PS_PARAMETER(originPA);
                        //挂到新工序之下
                        newPA.PS_NO = newSegment.PS_NO;
                        // Overwrites the key carried over by the clone, so the copy does not reuse
                        // the origin's PAR_NO.
                        newPA.PAR_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PS_PARAMETER.Add(newPA);
                    }
                }
                #endregion

                #region 复制工序设备
                functionMsg = "复制工序设备(PDM_PS_EQUIPMENT)信息过程中,";
                List<PDM_PS_EQUIPMENT> originSegEquipments = dbEntities.PDM_PS_EQUIPMENT.Where(p => p.PS_NO == request.ORIGIN_PS_NO).OrderBy(p => p.PS_EQP_NO).ToList();
                if (originSegEquipments.Count() > 0)
                {
                    foreach (var originEqp in originSegEquipments)
                    {
                        //复制一份原工序设备信息
                        var newEqp = CreatePDM_PS_EQUIPMENT(originEqp);
                        newEqp.PS_NO = newSegment.PS_NO;
                        // The new key must be set before the helper call, because the helper
                        // receives PS_EQP_NO to attach the copied equipment parameters to the new
                        // row.
                        newEqp.PS_EQP_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PS_EQUIPMENT.Add(newEqp);

                        //复制原工序设备上的工艺设备参数数据
                        CopySegmentEqpParameters(dbEntities, originEqp, newEqp.PS_EQP_NO);
                    }//endforeach
                }
                #endregion

                #region 复制工序辅料
                functionMsg = "复制工序辅料(PDM_PS_MATERIAL)信息过程中,";
                List<PDM_PS_MATERIAL> originSegMaterials = dbEntities.PDM_PS_MATERIAL.Where(p => p.PS_NO == request.ORIGIN_PS_NO).OrderBy(p => p.PS_MAT_NO).ToList();
                if (originSegMaterials.Count() > 0)
                {
                    foreach (var originMaterial in originSegMaterials)
                    {
                        //复制一份原工序辅料信息
                        var newMaterial = CreatePDM_PS_MATERIAL(originMaterial);
                        newMaterial.PS_NO = newSegment.PS_NO;
                        // As with equipment, PS_MAT_NO is assigned first so the material
                        // parameters copied next point at the new material.
                        newMaterial.PS_MAT_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PS_MATERIAL.Add(newMaterial);

                        //复制原工序辅料上的工艺参数数据
                        CopySegmentMatParameters(dbEntities, originMaterial, newMaterial.PS_MAT_NO);
                    }//endforeach
                }
                #endregion

                #region 复制工序操作
                functionMsg = "复制工序操作(PDM_PS_OPERATION)信息过程中,";
                List<PDM_PS_OPERATION> originOperations = dbEntities.PDM_PS_OPERATION.Where(p => p.PS_NO == request.ORIGIN_PS_NO).OrderBy(p => p.PS_OP_NO).ToList();
                if (originOperations.Count() > 0)
                {
                    foreach (var originOP in originOperations)
                    {
                        //复制一份原工序操作信息
                        var newOP = CreatePDM_PS_OPERATION(originOP);
                        newOP.PS_NO = newSegment.PS_NO;
                        // PS_OP_NO is assigned before CopySegmentOPParameters, which takes the new
                        // key.
                        newOP.PS_OP_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PS_OPERATION.Add(newOP);

                        //复制原工序操作上的工艺参数数据
                        CopySegmentOPParameters(dbEntities, originOP, newOP.PS_OP_NO);
                    }//endforeach
                }
                #endregion

                #region 复制工序规则
                functionMsg = "复制工序规则(PDM_PS_RULE)信息过程中,";
                List<PDM_PS_RULE> originRules = dbEntities.PDM_PS_RULE.Where(p => p.PS_NO == request.ORIGIN_PS_NO).OrderBy(p => p.RL_NO).ToList();
                if (originRules.Count() > 0)
                {
                    foreach (var originRL in originRules)
                    {
                        //复制一份原工序规则
                        var newRule = CreatePDM_PS_RULE(originRL);
                        newRule.PS_NO = newSegment.PS_NO;
                        newRule.RL_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PS_RULE.Add(newRule);
                    }//endforeach
                }
                #endregion

                #region 复制工序检测
                functionMsg = "复制工序检测(PDM_PS_TST)信息过程中,";
                List<PDM_PS_TST> originTsts = dbEntities.PDM_PS_TST.Where(p => p.PS_NO == request.ORIGIN_PS_NO).OrderBy(p => p.PS_TST_NO).ToList();
                if (originTsts.Count() > 0)
                {
                    foreach (var originTst in originTsts)
                    {
                        //复制一份原工序检测信息
                        var newTst = CreatePDM_PS_TST(originTst);
                        newTst.PS_NO = newSegment.PS_NO;
                        // PS_TST_NO is assigned before CopySegmentTstParameters, which takes the
                        // new key.
                        newTst.PS_TST_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PS_TST.Add(newTst);

                        //复制工艺工序检测上的参数数据
                        CopySegmentTstParameters(dbEntities, originTst, newTst.PS_TST_NO);

                    }//endforeach
                }
                #endregion

                #region 复制工序文件
                functionMsg = "复制工序附件(PDM_PS_FILE)信息过程中,";
                List<PDM_PS_FILE> originSegFiles = dbEntities.PDM_PS_FILE.Where(p => p.PS_NO == request.ORIGIN_PS_NO).OrderBy(p => p.FILE_NO).ToList();
                // For example, PS_NO 1052 and PS_ID "OP10" give the folder name
                // "PSFILE_1052_OP10". PS_ID comes straight from the request.
                string psFilePath = "PSFILE_" + newSegment.PS_NO.ToString() + "_" + newSegment.PS_ID;
                string strFile = System.IO.Path.Combine(strPath, @"PDM_PS_FILE");
                string strPsFile = Path.Combine(strFile, psFilePath);
                // The folder checks and directory creation run only when attachments exist, so a
                // segment without files creates no directory.
                if (originSegFiles.Count() > 0)
                {
                    // Rejects a folder that resolves outside PDM_PS_FILE. For example, a PS_ID
                    // containing ..\..\ segments would lead out of it. The method returns
                    // ReturnCode 0 before SaveChanges.
                    if (!IsInsideFolder(strFile, strPsFile))
                    {
                        response.ReturnCode = 0;
                        response.ReturnErrorMessage = functionMsg + string.Format("复制工序附件(PDM_PS_FILE)信息时,保存路径{0}无效！", psFilePath);
                        returnJson = JsonConvert.SerializeObject(response);
                        return returnJson;
                    }
                    if (!Directory.Exists(strFile))
                    {
                        Directory.CreateDirectory(strFile);
                    }
                    if (!Directory.Exists(strPsFile))
                    {
                        Directory.CreateDirectory(strPsFile);
                    }
                    foreach (var originOF in originSegFiles)
                    {
                        //复制一份原工序文件记录
                        var newOF = CreatePDM_PS_FILE(originOF);
                        newOF.PS_NO = newSegment.PS_NO;
                        newOF.FILE_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        newOF.CREATE_TIME = DateTime.UtcNow;
                        newOF.CREATE_USER = request.USER_ID;
                        //复制附件字段
                        newOF.FILE_ID = Guid.NewGuid().ToString("N");
                        string strPath1="";
						string strPath2="";
                        
						//复制附件文件到新工序下
                        strPath1 = originOF.PATH;
                        // Only the file name of the original path is kept and moved under the new
                        // folder. For example, "PSFILE_980_OP10\drawing.pdf" becomes
                        // "PSFILE_1052_OP10\drawing.pdf".
                        string fileName = Path.GetFileName(strPath1.Trim());
                        fileName = Path.Combine(psFilePath, fileName);
                        // The limit is counted in UTF-8 bytes, not characters, so each Chinese
                        // character counts as three bytes. Exceeding it returns ReturnCode 0
                        // without reaching SaveChanges.
                        if (Encoding.UTF8.GetByteCount(fileName) > 255)
                        {
                            response.ReturnCode = 0;
                            response.ReturnErrorMessage = functionMsg + string.Format("复制工序附件(PDM_PS_FILE)信息时,保存路径{0}长度超出限制！", fileName);
                            returnJson = JsonConvert.SerializeObject(response);
                            return returnJson;
                        }
                        newOF.PATH = fileName;
                        dbEntities.PDM_PS_FILE.Add(newOF);

                        // The source path is resolved from the original's PATH and the destination
                        // from the new relative path. Both sit under strPath\PDM_PS_FILE, for
                        // example strPath\PDM_PS_FILE\PSFILE_980_OP10\drawing.pdf copied to
                        // strPath\PDM_PS_FILE\PSFILE_1052_OP10\drawing.pdf.
                        strPath1 = System.IO.Path.Combine(@"PDM_PS_FILE", strPath1);
                        strPath2 = System.IO.Path.Combine(@"PDM_PS_FILE", fileName);

                        strPath1 = Path.Combine(strPath, strPath1);
                        strPath2 = Path.Combine(strPath, strPath2);

                        // A missing source file is skipped, but its row has already been added.
                        // Overwrite is true, so two originals with the same file name map to the
                        // same destination, and the later copy replaces the earlier one.
                        if (File.Exists(strPath1))
                        {
                            File.Copy(strPath1, strPath2, true);
                        }
                    }

                }
                #endregion

                functionMsg = "数据处理完成，开始保存过程中,";
                // Entity Framework runs all pending inserts of this context together here, inside
                // its default transaction.
                dbEntities.SaveChanges();

                response.ReturnCode = 1;
                response.ReturnPK = newSegment.PS_NO;
                response.ReturnErrorMessage = string.Empty;
                returnJson = JsonConvert.SerializeObject(response);

            }
            catch (Exception ex)
            {
                response.ReturnCode = 0;
                // ex.ToString includes the exception type, message and stack trace, all of which
                // go into the returned JSON.
                response.ReturnErrorMessage = functionMsg + "发生错误：" + ex.ToString();
                returnJson = JsonConvert.SerializeObject(response);
            }
            return returnJson;
        }

        #region 私有工具函数
        /// <summary>
        /// Normalizes both paths with GetFullPath, trims trailing separators and appends exactly
        /// one. This makes "C:\a\b" and "C:\a\b\" compare equal, and keeps "C:\a\bc\" from matching
        /// the base "C:\a\b\".
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The length must be strictly greater, so a path equal to the base folder itself
            // returns false. The comparison ignores case.
            return fullPath.Length > fullBase.Length && fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Maps request fields onto a new segment, with PPR_NO taken from TARGET_PPR_NO so the copy
        /// belongs to the target route. Both timestamps are UTC now and both user fields are
        /// USER_ID. PS_NO is left unset for the caller to assign.
        /// </summary>
        private static PDM_PRODUCT_SEGMENT CreateNewSegment(CopyPDM_PRODUCT_SEGMENTRequestModel request)
        {
            return new PDM_PRODUCT_SEGMENT()
            {
                PS_ID = request.PS_ID,
                PS_NAME = request.PS_NAME,
                PS_CODE = request.PS_CODE,
                PM_PS_ID = request.PM_PS_ID,
                PPR_NO = request.TARGET_PPR_NO,
                PS_POS = request.PS_POS,
                PS_TYPE = request.PS_TYPE,
                STATUS = request.STATUS,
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
                EXT_TIME03 = request.EXT_TIME03
            };
        }
        #endregion
    }
}
