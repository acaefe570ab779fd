/*
 * Imports material master records from a UTF-8 JSON file into the database. StartDataParser reads
 * the file and turns it into a list of transfer-model MM_DEFINITION objects. For each object it
 * finds the matching entity or creates one with a new sequence number, then copies every field
 * across. All changes are written by a single SaveChanges at the end, so if anything throws before
 * that call, no entity changes from this run are written. The context created in the constructor
 * is disposed when the method finishes, so one parser instance serves one import.
 */
using PrilaRo.Mes.CustomDataModel;
using PrilaRo.Mes.WebServer.Services.DataTransfer.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PrilaRo.Mes.WebServer.Services.DataTransfer
{
    public class MaterialParser
    {
        /// <summary>
        /// Entity context shared by the constructor and StartDataParser. The finally block disposes
        /// it, so this instance is not usable for a second import.
        /// </summary>
        private CustomEntities m_dbEntities;

        public MaterialParser()
        {
            m_dbEntities = new PrilaRo.Mes.CustomDataModel.CustomEntities();
        }

        /// <summary>
        /// Returns true only after SaveChanges succeeds. A missing file, empty text, a JSON null or
        /// an empty array each return false with errorMessage left empty, so only exceptions
        /// produce a message.
        /// </summary>
        public bool StartDataParser(string jsonFilePath, out string errorMessage)
        {
            errorMessage = string.Empty;

            try
            {
                if (!System.IO.File.Exists(jsonFilePath))
                    return false;

                string jsonData = System.IO.File.ReadAllText(jsonFilePath, Encoding.UTF8);
                if (string.IsNullOrEmpty(jsonData))
                    return false;

                // If the top level of the JSON is not an array, Newtonsoft throws here; the catch
                // block then reports it through errorMessage.
                List<Models.MM_DEFINITION> materialList = JsonConvert.DeserializeObject<List<Models.MM_DEFINITION>>(jsonData);

                if (materialList == null || materialList.Count <= 0)
                    return false;

                foreach (var dataRecord in materialList)
                {
                    // Records are matched on DEF_ID plus VERSION, so a new version of the same
                    // identifier becomes a new row. Pending additions are looked at first, so a
                    // second record in one file with the same key updates the first.
                    var existItem = m_dbEntities.MM_DEFINITION.Local.Where(p => p.DEF_ID == dataRecord.DEF_ID && p.VERSION == dataRecord.VERSION).FirstOrDefault()
                        ?? m_dbEntities.MM_DEFINITION.Where(p => p.DEF_ID == dataRecord.DEF_ID && p.VERSION == dataRecord.VERSION).FirstOrDefault();
                    // Example: records A/1, A/1 and B/1, with B/1 already stored, give one new row
                    // for A/1 (filled twice in memory) and one update for B/1.
                    if (existItem == null)
                    {
                        existItem = new PrilaRo.Mes.CustomDataModel.MM_DEFINITION();
                        // Only new rows draw a DEF_NO, so an existing row keeps its number and
                        // re-importing a file renumbers nothing.
                        existItem.DEF_NO = m_dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                        existItem.DEF_ID = dataRecord.DEF_ID;
                        existItem.VERSION = dataRecord.VERSION;
                        m_dbEntities.MM_DEFINITION.Add(existItem);
                    }

                    // Every field below is overwritten from the file, including nulls and the
                    // create audit fields, so the file's values replace whatever the row held.
                    existItem.DEF_NAME = dataRecord.DEF_NAME;
                    existItem.DEF_TYPE = dataRecord.DEF_TYPE;
                    existItem.PRD_TYPE = dataRecord.PRD_TYPE;
                    existItem.STATUS = dataRecord.STATUS;
                    existItem.UOM_ID = dataRecord.UOM_ID;
                    existItem.PDW_ID = dataRecord.PDW_ID;
                    existItem.MODEL_ID = dataRecord.MODEL_ID;
                    existItem.DEF_SPEC = dataRecord.DEF_SPEC;
                    existItem.SAFE_QTY = dataRecord.SAFE_QTY;
                    existItem.QGP_HOUR = dataRecord.QGP_HOUR;
                    existItem.EFFECTIVE_FR = dataRecord.EFFECTIVE_FR;
                    existItem.EFFECTIVE_TO = dataRecord.EFFECTIVE_TO;
                    existItem.IS_CURRENT = dataRecord.IS_CURRENT;
                    existItem.IS_LOCKED = dataRecord.IS_LOCKED;
                    existItem.CREATE_TIME = dataRecord.CREATE_TIME;
                    existItem.CREATE_USER = dataRecord.CREATE_USER;
                    existItem.UPDATE_TIME = dataRecord.UPDATE_TIME;
                    existItem.UPDATE_USER = dataRecord.UPDATE_USER;
                    existItem.REMARK = dataRecord.REMARK;
                    existItem.EXT_TYPE01 = dataRecord.EXT_TYPE01;
                    existItem.EXT_TYPE02 = dataRecord.EXT_TYPE02;
                    existItem.EXT_TYPE03 = dataRecord.EXT_TYPE03;
                    existItem.EXT_VALUE01 = dataRecord.EXT_VALUE01;
                    existItem.EXT_VALUE02 = dataRecord.EXT_VALUE02;
                    existItem.EXT_VALUE03 = dataRecord.EXT_VALUE03;
                    existItem.EXT_VALUE04 = dataRecord.EXT_VALUE04;
                    existItem.EXT_VALUE05 = dataRecord.EXT_VALUE05;
                    existItem.EXT_VALUE06 = dataRecord.EXT_VALUE06;
                    existItem.EXT_VALUE07 = dataRecord.EXT_VALUE07;
                    existItem.EXT_VALUE08 = dataRecord.EXT_VALUE08;
                    existItem.EXT_VALUE09 = dataRecord.EXT_VALUE09;
                    existItem.EXT_VALUE10 = dataRecord.EXT_VALUE10;
                    existItem.EXT_QTY01 = dataRecord.EXT_QTY01;
                    existItem.EXT_QTY02 = dataRecord.EXT_QTY02;
                    existItem.EXT_QTY03 = dataRecord.EXT_QTY03;
                    existItem.EXT_QTY04 = dataRecord.EXT_QTY04;
                    existItem.EXT_TIME01 = dataRecord.EXT_TIME01;
                    existItem.EXT_TIME02 = dataRecord.EXT_TIME02;
                    existItem.EXT_TIME03 = dataRecord.EXT_TIME03;
                }

                // Changes stay pending until this one save, and an exception in the loop skips
                // this call.
                m_dbEntities.SaveChanges();
                return true;
            }
            catch (Exception exc)
            {
                // The innermost exception's message is reported, as it holds the real cause.
                errorMessage = string.Format("物料主数据上传异常，错误信息：{0}", exc.GetBaseException().Message);
                return false;
            }
            finally
            {
                // Runs on every path, including the early false returns.
                m_dbEntities.Dispose();
            }
        }
    }
}
