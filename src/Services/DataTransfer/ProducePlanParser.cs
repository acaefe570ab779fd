/*
 * Imports production plan sets and their produce plans from a JSON file into the database in a
 * single save. StartDataParser reads the file and deserializes it into the transfer model. For
 * each set it finds or creates the stored set by PSET_ID and copies the fields. It then does the
 * same for each child plan by PLAN_ID, resolving the child's material by DEF_ID. New rows take
 * their numbers from the SP_SEQ_NO sequence, and all work goes through one context that the
 * constructor creates and StartDataParser disposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using PrilaRo.Mes.CustomDataModel;
using Newtonsoft.Json;
using PrilaRo.Mes.WebServer.Services.DataTransfer.Models;
using PrilaRo.Mes.DataModel;

namespace PrilaRo.Mes.WebServer.Services.DataTransfer
{
    public class ProducePlanParser
    {
        /// <summary>
        /// Owned by this parser and disposed at the end of every StartDataParser call. A later call
        /// on the same instance that reaches the database therefore fails inside the try and
        /// returns false with an error message, so use a new parser for each file.
        /// </summary>
        private CustomEntities m_dbEntities;

        public ProducePlanParser()
        {
            m_dbEntities = new CustomEntities();
        }

        /// <summary>
        /// Returns true only after SaveChanges succeeds. False with an empty errorMessage means the
        /// file was missing, empty or held no records. False with a message means an exception
        /// occurred, and no set or plan from this call has been saved.
        /// </summary>
        public bool StartDataParser(string jsonFilePath,out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                if (!File.Exists(jsonFilePath))
                    return false;

                string jsonContent = File.ReadAllText(jsonFilePath, Encoding.UTF8);
                if (string.IsNullOrEmpty(jsonContent))
                    return false;

                
                // The content must be a JSON array. A single object or malformed text throws and
                // is reported through the catch, while "[]" yields an empty list and returns false
                // with no message.
                List<Models.SP_PROD_PLAN_SET> planRecords = JsonConvert.DeserializeObject<List<Models.SP_PROD_PLAN_SET>>(jsonContent);
                if (planRecords == null || planRecords.Count <= 0)
                    return false;

                foreach(Models.SP_PROD_PLAN_SET dataRecord in planRecords)
                {
                    // Sets are matched by PSET_ID, pending additions first, so a file listing the
                    // same ID twice finds the set added for the first record.
                    CustomDataModel.SP_PROD_PLAN_SET planSetRecord = m_dbEntities.SP_PROD_PLAN_SET.Local.Where(p => p.PSET_ID == dataRecord.PSET_ID).FirstOrDefault()
                        ?? m_dbEntities.SP_PROD_PLAN_SET.Where(p => p.PSET_ID == dataRecord.PSET_ID).FirstOrDefault();
                    if (planSetRecord == null)
                    {
                        //新增计划集合
                        planSetRecord = new CustomDataModel.SP_PROD_PLAN_SET();
                        // The key comes from the sequence, not from the file, so the model's
                        // PSET_NO is never used.
                        planSetRecord.PSET_NO = m_dbEntities.GetSequenceNextValue("SP_SEQ_NO");
                        planSetRecord.PSET_ID = dataRecord.PSET_ID;

                        m_dbEntities.SP_PROD_PLAN_SET.Add(planSetRecord);
                    }
                    else //仅对已定义和已复核状态的计划进行更新操作
                    {
                        // A skipped set also skips all of its child plans, because continue leaves
                        // the outer loop body before the children are read.
                        if (planSetRecord.STATUS != "N" && planSetRecord.STATUS != "R")
                            continue;
                    }
                    // The status check above ran on the stored value. From here on, every field
                    // overwrites the stored one, nulls and STATUS included.
                    planSetRecord.PSET_TYPE = dataRecord.PSET_TYPE;
                    planSetRecord.SRC_TYPE = dataRecord.SRC_TYPE;
                    planSetRecord.PRIORITY = dataRecord.PRIORITY;
                    planSetRecord.STATUS = dataRecord.STATUS;
                    planSetRecord.PRD_TYPE = dataRecord.PRD_TYPE;
                    planSetRecord.PLANT_ID = dataRecord.PLANT_ID;
                    planSetRecord.DUE_DATE = dataRecord.DUE_DATE;
                    planSetRecord.PLAN_START_TIME = dataRecord.PLAN_START_TIME;
                    planSetRecord.PLAN_END_TIME = dataRecord.PLAN_END_TIME;
                    planSetRecord.START_TIME = dataRecord.START_TIME;
                    planSetRecord.END_TIME = dataRecord.END_TIME;
                    planSetRecord.CREATE_TIME = dataRecord.CREATE_TIME;
                    planSetRecord.CREATE_USER = dataRecord.CREATE_USER;
                    planSetRecord.UPDATE_TIME = dataRecord.UPDATE_TIME;
                    planSetRecord.UPDATE_USER = dataRecord.UPDATE_USER;
                    planSetRecord.REMARK = dataRecord.REMARK;

                    planSetRecord.EXT_TYPE01 = dataRecord.EXT_TYPE01;
                    planSetRecord.EXT_TYPE02 = dataRecord.EXT_TYPE02;
                    planSetRecord.EXT_TYPE03 = dataRecord.EXT_TYPE03;
                    planSetRecord.EXT_VALUE01 = dataRecord.EXT_VALUE01;
                    planSetRecord.EXT_VALUE02 = dataRecord.EXT_VALUE02;
                    planSetRecord.EXT_VALUE03 = dataRecord.EXT_VALUE03;
                    planSetRecord.EXT_VALUE04 = dataRecord.EXT_VALUE04;
                    planSetRecord.EXT_VALUE05 = dataRecord.EXT_VALUE05;
                    planSetRecord.EXT_VALUE06 = dataRecord.EXT_VALUE06;
                    planSetRecord.EXT_VALUE07 = dataRecord.EXT_VALUE07;
                    planSetRecord.EXT_VALUE08 = dataRecord.EXT_VALUE08;
                    planSetRecord.EXT_VALUE09 = dataRecord.EXT_VALUE09;
                    planSetRecord.EXT_VALUE10 = dataRecord.EXT_VALUE10;
                    planSetRecord.EXT_QTY01 = dataRecord.EXT_QTY01;
                    planSetRecord.EXT_QTY02 = dataRecord.EXT_QTY02;
                    planSetRecord.EXT_QTY03 = dataRecord.EXT_QTY03;
                    planSetRecord.EXT_QTY04 = dataRecord.EXT_QTY04;
                    planSetRecord.EXT_TIME01 = dataRecord.EXT_TIME01;
                    planSetRecord.EXT_TIME02 = dataRecord.EXT_TIME02;
                    planSetRecord.EXT_TIME03 = dataRecord.EXT_TIME03;
                    

                    //添加生产计划明细
                    if (dataRecord.SP_PRODUCE_PLAN != null && dataRecord.SP_PRODUCE_PLAN.Any())
                    {
                        foreach(Models.SP_PRODUCE_PLAN itemRecord in dataRecord.SP_PRODUCE_PLAN)
                        {
                            // A child with no material reference is dropped silently and does not
                            // fail the import.
                            if (itemRecord.DEF_NONavigation == null)
                                continue;

                            // Runs one database query per child. The DEF_NO found here, not
                            // anything from the file, becomes the plan's DEF_NO.
                            CustomDataModel.MM_DEFINITION materialDefRecord = m_dbEntities.MM_DEFINITION.Where(p => p.DEF_ID == itemRecord.DEF_NONavigation.DEF_ID).FirstOrDefault();
                            if (materialDefRecord == null)
                            {
                                //无法匹配到目标记录，抛出异常
                                string errorMsg = string.Format("生产计划（编码：{0}）导入失败，无法匹配到编码为‘{1}’的物料定义数据！", dataRecord.PSET_ID, itemRecord.DEF_NONavigation.DEF_ID);
                                // One unmatched material aborts the whole file. The catch turns
                                // this into errorMessage and SaveChanges is never reached, so sets
                                // processed earlier in the same file are not saved either.
                                throw new Exception(errorMsg);
                            }

                            // Matched by PLAN_ID alone, so a plan already stored under another set
                            // is found and updated here.
                            CustomDataModel.SP_PRODUCE_PLAN producePlanRecord=m_dbEntities.SP_PRODUCE_PLAN.Where(p=>p.PLAN_ID==itemRecord.PLAN_ID).FirstOrDefault();
                            if(producePlanRecord==null)
                            {
                                producePlanRecord=new CustomDataModel.SP_PRODUCE_PLAN();
                                producePlanRecord.PLAN_NO=m_dbEntities.GetSequenceNextValue("SP_SEQ_NO");
                                producePlanRecord.PLAN_ID=itemRecord.PLAN_ID;
                                // Only new plans are linked to the current set, and an existing
                                // plan keeps its stored PSET_NO. For a new set this number was
                                // already drawn from the sequence, so the link holds before
                                // saving.
                                producePlanRecord.PSET_NO=planSetRecord.PSET_NO;

                                m_dbEntities.SP_PRODUCE_PLAN.Add(producePlanRecord);
                            }
                            else
                            {
                                // As with sets, a stored plan whose status is not "N" or "R" is
                                // left untouched. Only that child is skipped, and its set's
                                // changes still apply.
                                if(producePlanRecord.STATUS != "N" && producePlanRecord.STATUS != "R")
                                    continue;
                            }

                            producePlanRecord.PLAN_TYPE=itemRecord.PLAN_TYPE;
                            producePlanRecord.DEF_NO=materialDefRecord.DEF_NO;
                            producePlanRecord.QUANTITY=itemRecord.QUANTITY;
                            producePlanRecord.UOM_ID=itemRecord.UOM_ID;
                            producePlanRecord.SRC_TYPE=itemRecord.SRC_TYPE;
                            producePlanRecord.PRD_TYPE=itemRecord.PRD_TYPE;
                            producePlanRecord.LVL_TYPE=itemRecord.LVL_TYPE;
                            producePlanRecord.STATUS=itemRecord.STATUS;
                            producePlanRecord.DUE_DATE=itemRecord.DUE_DATE;
                            producePlanRecord.PRIORITY=itemRecord.PRIORITY;
                            producePlanRecord.PLANT_ID=itemRecord.PLANT_ID;
                            producePlanRecord.PLAN_START_TIME=itemRecord.PLAN_START_TIME;
                            producePlanRecord.PLAN_END_TIME=itemRecord.PLAN_END_TIME;
                            producePlanRecord.REMARK=itemRecord.REMARK;

                            producePlanRecord.EXT_TYPE01=itemRecord.EXT_TYPE01;
                            producePlanRecord.EXT_TYPE02=itemRecord.EXT_TYPE02;
                            producePlanRecord.EXT_TYPE03=itemRecord.EXT_TYPE03;
                            producePlanRecord.EXT_VALUE01=itemRecord.EXT_VALUE01;
                            producePlanRecord.EXT_VALUE02=itemRecord.EXT_VALUE02;
                            producePlanRecord.EXT_VALUE03=itemRecord.EXT_VALUE03;
                            producePlanRecord.EXT_VALUE04=itemRecord.EXT_VALUE04;
                            producePlanRecord.EXT_VALUE05=itemRecord.EXT_VALUE05;
                            producePlanRecord.EXT_VALUE06=itemRecord.EXT_VALUE06;
                            producePlanRecord.EXT_VALUE07=itemRecord.EXT_VALUE07;
                            producePlanRecord.EXT_VALUE08=itemRecord.EXT_VALUE08;
                            producePlanRecord.EXT_VALUE09=itemRecord.EXT_VALUE09;
                            producePlanRecord.EXT_VALUE10=itemRecord.EXT_VALUE10;
                            producePlanRecord.EXT_QTY01=itemRecord.EXT_QTY01;
                            producePlanRecord.EXT_QTY02=itemRecord.EXT_QTY02;
                            producePlanRecord.EXT_QTY03=itemRecord.EXT_QTY03;
                            producePlanRecord.EXT_QTY04=itemRecord.EXT_QTY04;
                            producePlanRecord.EXT_TIME01=itemRecord.EXT_TIME01;
                            producePlanRecord.EXT_TIME02=itemRecord.EXT_TIME02;
                            producePlanRecord.EXT_TIME03=itemRecord.EXT_TIME03;

                        }
                    }
                }

                // The single save for the whole file; an error raised here is caught below like
                // any other.
                m_dbEntities.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                // GetBaseException gives the innermost exception's message, for example the
                // database error beneath an update failure rather than the wrapper's text.
                errorMessage = string.Format("生产计划上传异常，错误信息：{0}", ex.GetBaseException().Message);
                return false;
            }
            finally
            {
                // Also runs for the early returns above, so even a call that finds no file ends
                // with a disposed context.
                m_dbEntities.Dispose();
            }
        }
    }
    

   


}
