/*
 * A base property bag whose user field and numbered extension slots are inherited by each Copy
 * request model shown. It holds data only and does no validation.
 */
using System;

namespace PrilaRo.Mes.WebServer.Support
{
    /// <summary>
    /// 復製的Model都會有的屬性
    /// </summary>
    public class ExtModel
    {
        ///屬性
        public string USER_ID { get; set; }
        /// <summary>
        /// The numbered slots have no fixed meaning here. Type codes and values are strings,
        /// quantities are nullable decimals and times are nullable DateTimes.
        /// </summary>
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }


        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }

        /// <summary>
        /// These are nullable, so an omitted quantity stays null instead of becoming 0.
        /// </summary>
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }

        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
    }
}
