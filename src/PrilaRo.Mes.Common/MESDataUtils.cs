/*
 * Converts parameter text into typed values for the two MESDataType members, parsing with the
 * invariant culture.
 */
using System.Globalization;

namespace PrilaRo.Mes.Common
{
    /// <summary>
    /// MES参数的数据类型
    /// </summary>
    public enum MESDataType
    {
        Short,
        Float
    }

    /// <summary>
    /// MES数据转换工具
    /// </summary>
    public static class MESDataUtils
    {
        /// <summary>
        /// 将参数的文本值转换为指定数据类型的值（Float为decimal），空值为该类型的零值
        /// </summary>
        public static object Cast(string value, MESDataType dataType)
        {
            switch (dataType)
            {
                case MESDataType.Short:
                    // Null or empty gives 0, and "12" gives 12. "1.5" or anything above 32767
                    // throws.
                    return string.IsNullOrEmpty(value) ? (short)0 : short.Parse(value, CultureInfo.InvariantCulture);
                case MESDataType.Float:
                    // NumberStyles.Float accepts a sign, a decimal point and an exponent, so
                    // "1.5e2" gives 150m. A comma separator such as "1,5" throws.
                    return string.IsNullOrEmpty(value) ? 0m : decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
                default:
                    return value;
            }
        }
    }
}
