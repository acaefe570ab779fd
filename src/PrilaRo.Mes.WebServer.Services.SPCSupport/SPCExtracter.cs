/*
 * Copies measured test values into INTF_SPC_DATA for SPC, once per inspection order type; each
 * public method runs the same extraction for IQC, PQC or BPQC. A property is extracted once: those
 * already in the interface table for the type, matched by PRP_NO, are skipped, and new rows start
 * with status New. Failures are logged, not thrown.
 */
using System;
using System.Linq;
using System.Reflection;
using log4net;
using PrilaRo.Mes.CustomDataModel;
using PrilaRo.Mes.InterfaceDataModel;
using PrilaRo.Mes.WebServer.Services.Support;

namespace PrilaRo.Mes.WebServer.Services.SPCSupport
{
    /// <summary>
    /// SPC数据采集器：把检验单的实测结果抽取到SPC接口表
    /// </summary>
    public class SPCExtracter
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 抽取IQC检验数据
        /// </summary>
        public void ExtractInspectIQCData()
        {
            ExtractInspectData(CustomDomUtils.QualityInspectOrderType.IQC);
        }

        /// <summary>
        /// 抽取PQC检验数据
        /// </summary>
        public void ExtractInspectPQCData()
        {
            ExtractInspectData(CustomDomUtils.QualityInspectOrderType.PQC);
        }

        /// <summary>
        /// 抽取BPQC检验数据
        /// </summary>
        public void ExtractInspectBPQCData()
        {
            ExtractInspectData(CustomDomUtils.QualityInspectOrderType.BPQC);
        }

        /// <summary>
        /// 抽取一种检验单的实测结果，已抽取的检验项目不再抽取
        /// </summary>
        private void ExtractInspectData(string inspectType)
        {
            try
            {
                using (CustomEntities customEntities = new CustomEntities())
                using (InterfaceEntities interfaceEntities = new InterfaceEntities())
                {
                    // PRP_NO values already extracted for this type only; the same PRP_NO under
                    // another type does not block extraction.
                    var extracted = interfaceEntities.INTF_SPC_DATA.Where(p => p.INSP_TYPE == inspectType).Select(p => p.PRP_NO).ToList();

                    // Loads properties of this type with a non-empty recorded value, with sample
                    // and inspection order included for the fields copied below; excluding
                    // extracted ones happens in memory after loading.
                    var properties = customEntities.MM_SMP_TR_PROPERTY
                        .Include("MM_SMP_TST_RESULT.MM_SAMPLE.QC_INSP_ORDER")
                        .Where(p => p.MM_SMP_TST_RESULT.MM_SAMPLE.QC_INSP_ORDER.TEST_TYPE == inspectType && p.REC_VALUE != null && p.REC_VALUE != "")
                        .ToList()
                        .Where(p => !extracted.Contains(p.PRP_NO))
                        .ToList();

                    foreach (var property in properties)
                    {
                        interfaceEntities.INTF_SPC_DATA.Add(new INTF_SPC_DATA()
                        {
                            PRP_NO = property.PRP_NO,
                            INSP_TYPE = inspectType,
                            INSP_ORDER_ID = property.MM_SMP_TST_RESULT.MM_SAMPLE.QC_INSP_ORDER.INSP_ORDER_ID,
                            TEST_ID = property.MM_SMP_TST_RESULT.TEST_ID,
                            PAR_ID = property.PAR_ID,
                            PAR_NAME = property.PAR_NAME,
                            HIGH_VALUE = property.HIGH_VALUE,
                            LOW_VALUE = property.LOW_VALUE,
                            STD_VALUE = property.STD_VALUE,
                            REC_VALUE = property.REC_VALUE,
                            EXTRACT_STATUS = CustomDomUtils.SPCExtractStatus.New,
                            EXTRACT_TIME = DateTime.Now
                        });
                    }

                    // One save for all new rows; if anything fails before or during it, no row of
                    // this pass is stored and the next run finds them again.
                    interfaceEntities.SaveChanges();
                    // Logs only when rows were found, so empty runs stay silent.
                    if (properties.Count > 0)
                        log.Info(string.Format("SPC数据抽取：{0}检验项目{1}条", inspectType, properties.Count));
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so callers never see the failure.
                log.Error(string.Format("SPC数据抽取{0}失败：{1}", inspectType, ex.ToString()));
            }
        }
    }
}
