/*
 * Sends business messages to the PDM system over the TIBCO bus and builds a default file-callback
 * reply, borrowing the MES organization and system IDs from TibcoUtils.
 */
using PrilaRo.Mes.WebServer.TicboPdmServiceReference;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// 通过TIBCO总线与PDM交互
    /// </summary>
    public static class TibcoPdmUtils
    {
        //PDM在总线上的系统号
        private const string s_pdmSysID = "PDM";

        /// <summary>
        /// 文件传输回执的默认结果
        /// </summary>
        public static TibcoFileCallBackResult GenerateDefaultFileCallBackResult()
        {
            // Status "Y" matches the success status used by TibcoUtils, and Message starts as an
            // empty string rather than null.
            return new TibcoFileCallBackResult() { Status = "Y", Message = string.Empty };
        }

        /// <summary>
        /// 向PDM发送消息，返回总线的响应
        /// </summary>
        public static string TibcoPostPDM(string bizOperation, string bizData)
        {
            using (portTypeClient client = new portTypeClient())
            {
                // MES is both the sending and the receiving unit, the key argument is empty, and
                // the raw bus string is returned unparsed.
                return client.bizOperation(TibcoUtils.MesOrganizationID, TibcoUtils.MesOrganizationID, TibcoUtils.MesInfoSystemID, s_pdmSysID, bizOperation, string.Empty, bizData,
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            }
        }
    }
}
