/*
 * Copies a production route and its child rows into a new route with fresh keys, and returns the
 * outcome as a serialized CopyResponseModel JSON string. The new route header is built from
 * request fields by CreateNewRoute. Each child table of the original route is then loaded, cloned,
 * re-pointed at the new route and given new keys from the PDM_SEQ_NO sequence. Segments are cloned
 * before dependencies and transitions because the old-to-new segment key map built while copying
 * them is used to rewire those rows' endpoints. Attachment files are copied on disk, and all
 * tracked rows are written by one SaveChanges at the end.
 */
using PrilaRo.Mes.DataModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace PrilaRo.Mes.WebServer.Support
{

    /// <summary>
    /// 复制工艺工具
    /// </summary>
    public static partial class CopyUtils
    {
        /// <summary>
        /// 复制工艺路线主信息
        /// </summary>
        /// <param name="dbEntities"></param>
        /// <param name="routeJson"></param>
        /// <returns></returns>
        public static string CopyPDM_PRODUCT_ROUTE(PPEntities dbEntities, string routeJson)
        {
            // ReturnCode becomes 1 only after SaveChanges succeeds; every early return and the
            // catch block leave it at 0 with a message.
            CopyResponseModel response = new CopyResponseModel();
            response.ReturnCode = 0;
            response.ReturnErrorMessage = string.Empty;
            response.ReturnStep = 0;
            // error holds a prefix naming the stage in progress, so an early-return or exception
            // message says which table was being copied.
            string error = string.Empty;
            string strResult;
            try
            {
                // The request carries the new route's header fields plus ORIGIN_PPR_NO, the key of
                // the route whose child rows are cloned.
                var request = JsonConvert.DeserializeObject<CopyPDM_PRODUCT_ROUTERequestModel>(routeJson);

                // Source and destination attachment files both resolve under this root inside the
                // application base directory.
                string copyPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Desktop/Files");

                error = "复制工艺路线(PDM_PRODUCTION_ROUTE)信息过程中,";
                PDM_PRODUCTION_ROUTE R_ROUTE_NEW = CreateNewRoute(request);
                // The new route key is drawn before any child is built because each child copy is
                // stamped with it; Add only tracks the entity until SaveChanges.
                R_ROUTE_NEW.PPR_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                dbEntities.PDM_PRODUCTION_ROUTE.Add(R_ROUTE_NEW);
                

                error = "复制工艺路线参数(PDM_PPR_PARAMETER)信息过程中,";
                // Each child table follows this pattern: load by the original route key in key
                // order, clone, then replace the route key and the row's own key. With no matching
                // rows nothing is added.
                var R_PPR_PARAMETERS = dbEntities.PDM_PPR_PARAMETER.Where(p => p.PPR_NO == request.ORIGIN_PPR_NO).OrderBy(p => p.PAR_NO).ToList();
                if (R_PPR_PARAMETERS.Count() > 0)
                {
                    foreach (var R in R_PPR_PARAMETERS)
                    {
                        var PPR_PARAMETER_New = CreatePDM_PPR_PARAMETER(R);
                        PPR_PARAMETER_New.PPR_NO = R_ROUTE_NEW.PPR_NO;
                        PPR_PARAMETER_New.PAR_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PPR_PARAMETER.Add(PPR_PARAMETER_New);
                    }
                }

                error = "复制工艺路线参数(PDM_PPR_DEF)信息过程中,";
                var R_PPR_DEFS = dbEntities.PDM_PPR_DEF.Where(p => p.PPR_NO == request.ORIGIN_PPR_NO).OrderBy(p => p.PPR_DEF_NO).ToList();
                if (R_PPR_DEFS.Count() > 0)
                {
                    foreach (var R in R_PPR_DEFS)
                    {
                        var PPR_DEF_NEW = CreatePDM_PPR_DEF(R);
                        PPR_DEF_NEW.PPR_NO = R_ROUTE_NEW.PPR_NO;
                        PPR_DEF_NEW.PPR_DEF_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PPR_DEF.Add(PPR_DEF_NEW);
                    }
                }

                error = "复制工艺路线产品模板(PDM_PPR_DEF_REPORT)信息过程中,";
                var R_PPR_DEF_REPORTS = dbEntities.PDM_PPR_DEF_REPORT.Where(p => p.PPR_NO == request.ORIGIN_PPR_NO).OrderBy(p => p.DEF_RP_NO).ToList();
                if (R_PPR_DEF_REPORTS.Count() > 0)
                {
                    foreach (var R in R_PPR_DEF_REPORTS)
                    {
                        var PPR_DEF_REPORT_NEW = CreatePDM_PPR_DEF_REPORT(R);
                        PPR_DEF_REPORT_NEW.PPR_NO = R_ROUTE_NEW.PPR_NO;
                        PPR_DEF_REPORT_NEW.DEF_RP_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        dbEntities.PDM_PPR_DEF_REPORT.Add(PPR_DEF_REPORT_NEW);
                    }
                }
                
                error = "复制工艺路线工序步骤(PDM_PRODUCT_SEGMENT)信息过程中,";

                // Maps each original segment key to its copy's key, e.g. segment 101 copied as
                // 5001 gives 101 → 5001, so dependencies and transitions can point at the copied
                // segments.
                Dictionary<decimal, decimal> DIC_SEG_NO = new Dictionary<decimal, decimal>();

                var R_PRODUCT_SEGMENTS = dbEntities.PDM_PRODUCT_SEGMENT.Where(p => p.PPR_NO == request.ORIGIN_PPR_NO).OrderBy(p => p.PS_NO).ToList();
                if (R_PRODUCT_SEGMENTS.Count() > 0)
                {
                    foreach (var rPS in R_PRODUCT_SEGMENTS)
                    {
                        var PRODUCT_SEGMENT_NEW = CreatePDM_PRODUCT_SEGMENT(rPS);
                        PRODUCT_SEGMENT_NEW.PPR_NO = R_ROUTE_NEW.PPR_NO;
                        PRODUCT_SEGMENT_NEW.PS_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        PRODUCT_SEGMENT_NEW.CREATE_TIME = DateTime.UtcNow;
                        PRODUCT_SEGMENT_NEW.CREATE_USER = request.USER_ID;
                        PRODUCT_SEGMENT_NEW.UPDATE_TIME = DateTime.UtcNow;
                        PRODUCT_SEGMENT_NEW.UPDATE_USER = request.USER_ID;
                        dbEntities.PDM_PRODUCT_SEGMENT.Add(PRODUCT_SEGMENT_NEW);

                        // A repeated original PS_NO would make Add throw, ending the copy through
                        // the catch block.
                        DIC_SEG_NO.Add(rPS.PS_NO, PRODUCT_SEGMENT_NEW.PS_NO);


                        // Per-segment data is copied by CopySegmentData using the new segment key
                        // and the storage root. A non-blank result stops the whole copy before
                        // SaveChanges, so this call writes none of its tracked rows.
                        string segmentError = CopySegmentData(dbEntities, rPS, PRODUCT_SEGMENT_NEW.PS_NO, request.USER_ID, copyPath);
                        if (!string.IsNullOrWhiteSpace(segmentError))
                        {
                            response.ReturnCode = 0;
                            response.ReturnErrorMessage = error + segmentError;
                            strResult = JsonConvert.SerializeObject(response);
                            return strResult;
                        }


                    }
                }

                error = "复制工艺路线参数(获取PDM_PS_DEPENDENCY)信息过程中,";
                var R_PS_DEPENDENCYS = dbEntities.PDM_PS_DEPENDENCY.Where(p => p.PPR_NO == request.ORIGIN_PPR_NO).OrderBy(p => p.PSD_NO).ToList();
                if (R_PS_DEPENDENCYS.Count() > 0)
                {
                    foreach (var R in R_PS_DEPENDENCYS)
                    {
                        var PS_DEPENDENCY_NEW = CreatePDM_PS_DEPENDENCY(R);
                        PS_DEPENDENCY_NEW.PPR_NO = R_ROUTE_NEW.PPR_NO;
                        PS_DEPENDENCY_NEW.PSD_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");

                        // If either endpoint is not a copied segment of the original route, the
                        // copy stops and reports both original keys instead of letting the indexer
                        // throw. For example, a dependency 101 → 999, where 999 is not in the map,
                        // ends here.
                        if (!DIC_SEG_NO.ContainsKey(R.SRC_PS_NO) || !DIC_SEG_NO.ContainsKey(R.TGT_PS_NO))
                        {
                            response.ReturnCode = 0;
                            response.ReturnErrorMessage = error + string.Format("复制工艺路线的工序时序关系依赖表(PDM_PS_DEPENDENCY)信息时,工序步骤对应关系错误！源工序{0},目标工序{1}", R.SRC_PS_NO, R.TGT_PS_NO);
                            strResult = JsonConvert.SerializeObject(response);
                            return strResult;
                        }

                        PS_DEPENDENCY_NEW.SRC_PS_NO = DIC_SEG_NO[R.SRC_PS_NO];
                        PS_DEPENDENCY_NEW.TGT_PS_NO = DIC_SEG_NO[R.TGT_PS_NO];
                        dbEntities.PDM_PS_DEPENDENCY.Add(PS_DEPENDENCY_NEW);
                    }
                }

                error = "复制工艺路线参数(PDM_PS_TRANSITION)信息过程中,";
                // Transitions are selected through their related segment's PPR_NO, and Include
                // loads that segment with each transition.
                var R_PS_TRANSITIONS = dbEntities.PDM_PS_TRANSITION.Include("PDM_PRODUCT_SEGMENT").Where(p => p.PDM_PRODUCT_SEGMENT.PPR_NO == request.ORIGIN_PPR_NO).OrderBy(p => p.TRS_NO).ToList();
                if (R_PS_TRANSITIONS.Count() > 0)
                {
                    foreach (var R in R_PS_TRANSITIONS)
                    {
                        var R_PS_TRANSITION_NEW = CreatePDM_PS_TRANSITION(R);
                        R_PS_TRANSITION_NEW.TRS_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");

                        if (!DIC_SEG_NO.ContainsKey(R.SRC_PS_NO) || !DIC_SEG_NO.ContainsKey(R.TGT_PS_NO))
                        {
                            response.ReturnCode = 0;
                            response.ReturnErrorMessage = error + string.Format("复制工艺路线的工序连接表(PDM_PS_TRANSITION)信息时,工序连接对应关系错误！连接编号{0}", R.TRS_ID);
                            strResult = JsonConvert.SerializeObject(response);
                            return strResult;
                        }

                        R_PS_TRANSITION_NEW.SRC_PS_NO = DIC_SEG_NO[R.SRC_PS_NO];
                        R_PS_TRANSITION_NEW.TGT_PS_NO = DIC_SEG_NO[R.TGT_PS_NO];
                        dbEntities.PDM_PS_TRANSITION.Add(R_PS_TRANSITION_NEW);
                    }
                }


                error = "复制工艺路线附件(PDM_PPR_FILE)信息过程中,";
                var R_PPR_FILES = dbEntities.PDM_PPR_FILE.Where(p => p.PPR_NO == request.ORIGIN_PPR_NO).OrderBy(p => p.FILE_NO).ToList();

                // With new route key 5000 and ID R2 this gives PPRFILE_5000_R2 under
                // Desktop/Files/PDM_PPR_FILE.
                string folderName = "PPRFILE_" + R_ROUTE_NEW.PPR_NO.ToString() + "_" + R_ROUTE_NEW.PPR_ID;
                string rootPath = Path.Combine(copyPath, "PDM_PPR_FILE");
                string filePath = Path.Combine(rootPath, folderName);

                if (R_PPR_FILES.Count() > 0)
                {
                    // The check runs before any directory is created, since folderName includes
                    // the PPR_ID taken from the request.
                    if (!IsInsideFolder(rootPath, filePath))
                    {
                        response.ReturnCode = 0;
                        response.ReturnErrorMessage = error + string.Format("复制工艺路线附件(PDM_PPR_FILE)信息时,保存路径{0}不在附件目录内！", folderName);
                        strResult = JsonConvert.SerializeObject(response);
                        return strResult;
                    }
                    if (!Directory.Exists(rootPath))
                    {
                        Directory.CreateDirectory(rootPath); // 创建文件夹
                    }
                    if (!Directory.Exists(filePath))
                    {
                        Directory.CreateDirectory(filePath); // 创建文件夹
                    }

                    foreach (var R in R_PPR_FILES)
                    {
                        var PPR_FILE_NEW = CreatePDM_PPR_FILE(R);
                        PPR_FILE_NEW.PPR_NO = R_ROUTE_NEW.PPR_NO;
                        PPR_FILE_NEW.FILE_NO = dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                        PPR_FILE_NEW.CREATE_TIME = DateTime.UtcNow;
                        PPR_FILE_NEW.CREATE_USER = request.USER_ID;
                        PPR_FILE_NEW.FILE_ID = System.Guid.NewGuid().ToString("N");

                        // Only the trimmed file name of the stored PATH is kept and re-rooted in
                        // the new folder, e.g. "PPRFILE_10_R1/a.pdf" becomes "PPRFILE_5000_R2"
                        // joined to "a.pdf" with the platform separator.
                        string path = R.PATH;
                        string fileName = Path.GetFileName(path.Trim());
                        fileName = Path.Combine(folderName, fileName);

                        // The limit is on the UTF-8 byte count of the relative path stored in
                        // PATH, not the full disk path. Over 255 bytes stops the copy before this
                        // row is added.
                        if (System.Text.Encoding.UTF8.GetByteCount(fileName) > 255)
                        {
                            response.ReturnCode = 0;
                            response.ReturnErrorMessage = error + string.Format("复制工艺路线附件(PDM_PPR_FILE)信息时,保存路径{0}长度超出限制！", fileName);
                            strResult = JsonConvert.SerializeObject(response);
                            return strResult;
                        }

                        PPR_FILE_NEW.PATH = fileName;
                        dbEntities.PDM_PPR_FILE.Add(PPR_FILE_NEW);


                        // The source comes from the original untrimmed PATH and the destination
                        // from the new relative path.
                        string souPath = Path.Combine("PDM_PPR_FILE", path);
                        string desPath = Path.Combine("PDM_PPR_FILE", fileName);

                        souPath = Path.Combine(copyPath, souPath);
                        desPath = Path.Combine(copyPath, desPath);
                        // A missing source file is skipped silently, yet the new attachment row is
                        // still kept. An existing destination file is overwritten.
                        if (System.IO.File.Exists(souPath))
                        {
                            System.IO.File.Copy(souPath, desPath, true);
                        }
                    }


                }

                error = "数据处理完成，开始保存过程中,";
                // Files copied to disk earlier stay in place if this save throws.
                dbEntities.SaveChanges();

                response.ReturnCode = 1;
                response.ReturnErrorMessage = string.Empty;
                strResult = JsonConvert.SerializeObject(response);
            }
            catch (Exception e)
            {
                // Any exception ends here, including a deserialization, sequence or file I/O
                // failure. The message is the stage prefix plus e.ToString(), which includes the
                // stack trace.
                response.ReturnCode = 0;
                response.ReturnErrorMessage = error + "发生错误：" + e.ToString();
                strResult = JsonConvert.SerializeObject(response);
            }
            return strResult;
        }


        #region 工艺路线数据创建

        /// <summary>
        /// Builds the unsaved route header only from request fields, not from the original route
        /// row. PPR_NO is left for the caller to fill, and both create and update stamps use the
        /// current UTC time and the requesting user.
        /// </summary>
        private static PDM_PRODUCTION_ROUTE CreateNewRoute(CopyPDM_PRODUCT_ROUTERequestModel request)
        {
            PDM_PRODUCTION_ROUTE route = new PDM_PRODUCTION_ROUTE()
            {
                PPR_ID = request.PPR_ID,
                PPR_NAME = request.PPR_NAME,
                VERSION = request.VERSION,
                PPR_TYPE = request.PPR_TYPE,
                PRD_TYPE = request.PRD_TYPE,
                STATUS = request.STATUS,
                PRIORITY = request.PRIORITY,
                PLANT_NO = request.PLANT_NO,
                DFT_BATCH_QTY = request.DFT_BATCH_QTY,
                MIN_BATCH_QTY = request.MIN_BATCH_QTY,
                MAX_BATCH_QTY = request.MAX_BATCH_QTY,
                UOM_ID = request.UOM_ID,
                DESCRIPTION = request.DESCRIPTION,                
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
                EXT_TIME03 = request.EXT_TIME03


            };
            return route;
        }



        #endregion




        }
}
