/*
 * Holds one inspection record: year and month as short values, and test name, device name and
 * inspection time as strings. Each property reads and writes its own backing field with no checks.
 * The service fills these records and serializes them with Json.NET, so the uppercase property
 * names become the JSON keys.
 */
using System.Web;

namespace PrilaRo.Mes.WebServer.Services.Integration
{ 
    /// <summary>
    /// 鼓风机检测记录
    /// </summary>
    public class DeviceIntegRecord
    {
        #region 年度
        /// <summary>
        /// Any short value is accepted; the service stores 0 here when the source year is null.
        /// </summary>
        private short year;
        /// <summary>
        /// 年度
        /// </summary>
        public short YEAR
        {
            get { return year; }
            set { year = value; }
        }
        #endregion

        #region 月
        private short month;
        /// <summary>
        /// 月
        /// </summary>
        public short MONTH
        {
            get { return month; }
            set { month = value; }
        }
        #endregion

        #region 测试名称
        private string csmc;
        /// <summary>
        /// 测试名称
        /// </summary>
        public string CSMC
        {
            get { return csmc; }
            set { csmc = value; }
        }
        #endregion

        #region 设备名称
        private string sbmc;
        /// <summary>
        /// 设备名称
        /// </summary>
        public string SBMC
        {
            get { return sbmc; }
            set { sbmc = value; }
        }
        #endregion

        #region 检测时间
        /// <summary>
        /// A preformatted date string rather than a DateTime; the service writes a four-digit year,
        /// two-digit month and two-digit day with no time part.
        /// </summary>
        private string jcsj;
        /// <summary>
        /// 检测时间
        /// </summary>
        public string JCSJ
        {
            get { return jcsj; }
            set { jcsj = value; }
        }
        #endregion
    }
}
