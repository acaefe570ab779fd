/*
 * Orders route segment names by the integer formed from all digits in each name. When those
 * integers are equal, it falls back to a case-insensitive ordinal text comparison.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using PrilaRo.Mes.CustomDataModel;
using PrilaRo.Mes.DataModel;
using PrilaRo.Mes.WebServer.Utilities;
using log4net;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    /// <summary>
    /// 工艺路线段排序比较器
    /// </summary>
    public class RouteSegmentComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            int sequenceDiff = GetStringIndex(x) - GetStringIndex(y);
            if (sequenceDiff == 0)
                return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
            return sequenceDiff;
        }

        public int GetStringIndex(string srcString)
        {
            if (string.IsNullOrEmpty(srcString))
                return 0;

            int intValue;
            // Every run of non-digits is removed, so digits separated by letters are joined into
            // one number, not read as separate numbers: "OP10-A2" becomes "102" and sorts as 102.
            string numStr = Regex.Replace(srcString, @"[^0-9]+", "");
            // A name with no digits, or a digit string too large for Int32, fails TryParse and
            // counts as 0.
            bool result = Int32.TryParse(numStr, out intValue);
            if (result)
                return intValue;
            else
                return 0;
        }
    }
}
