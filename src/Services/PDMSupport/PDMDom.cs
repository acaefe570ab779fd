/*
 * Holds fixed PDM code tables and small functions that turn PDM values (product category, segment
 * boundary type, part degree, department name, material number) into MES codes. The department
 * table starts with built-in entries and can be replaced from database rows by
 * UpdateDicProductDepartments. DomGetProductDepartment reads whichever table is current, so its
 * result depends on whether that refresh has run. The other translators are plain switches or
 * comparisons. Each falls back to a default such as "-", "F", "Y" or "个" when the input does not
 * match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaRo.Mes.CustomDataModel;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    /// <summary>
    /// PDM DOM表定义
    /// </summary>
    public static class PDMDom
    {
        // 产品部门字典
        public static string DOMID_USER_PDM_IF_DEPARTMENT = "USER_PDM_IF_DEPARTMENT";

        /// <summary>
        /// 产品编码(料号)规则:检索的料号必须以下表列出的编码为前缀。（检索的料号用于查找料品编码）
        /// A：成品料件 , B:半成品料件 , C:零件料件 , L:外购零件料件 , T:辅料 , W:外购配伴件 , G:盘元件 , X:材料包 , S:性能与质量证明 , AT:废料1 , WT:回用料 , XT:废料2
        /// </summary>
        public static string[] DomProductCodes = new string[] { "A", "B", "C", "L", "T", "W", "G", "X", "S", "AT", "WT", "XT" };

        /// <summary>
        /// 测试片段边界类型
        /// 1:[ ] 左右闭合，2:[ ) 左闭右开，3:( ] 左开右闭，4:( ) 左右开合
        /// 7:( ) 单边界右开，6:[ ) 单边界左闭，8:( ]单边界右闭
        /// 5:[ ) 缺陷部分周长，9:[ ] 缺陷封闭区域 ,10:( ) 将阈值小于某极小值的视为不记录
        /// </summary>
        public static string[] DomSegmentTestRangeTypes = new string[] 
        { 
            "1", "2", "3", "4","5","6","7","8","10" 
        };

        /// <summary>
        /// 测试片段评定方式
        /// 1:ERO等效累积当量，2：SPC偏差超处数目，3:SPC偏差累积超出，4:SPC偏差超点个数,
        /// 10:将超限评定从质量日志系统去掉；当此次检测攳该规则时，将提示测试人员录入人工操作性记录。
        /// </summary>
        public static string[] DomSegmentTestEvaluationTypes = new string[] { "1", "2", "3", "4", "10" };

        /// <summary>
        /// 产品部门字典
        /// </summary>
        public static Dictionary<string, string> DicProductDepartments = new Dictionary<string, string>() 
        { 
            {"一","02200100"}, {"二","02200200"}, {"二表","02200200"}, {"二热","02200200"},{"二锻","02200200"},
            {"三","02200300"},{"四","02200400"},{"五","02200500"},
            {"分析检测","02200600"},{"质检","02201000"},{"八","02200800"}, {"九","02200900"},
            {"生产处","02201100"},{"外购处","02201400"},{"木工房","木工房"}, {"研发","02201500"}
        };

        /// <summary>
        /// 刷新产品部门信息
        /// </summary>
        public static void UpdateDicProductDepartments()
        {
            // Reads every department row of the dictionary domain into memory.
            List<MD_DOM_VALUE> productDepartments;
            using (var context = new CustomEntities())
            {
                // ToList runs the query while the context is still open; a deferred query would
                // fail once the using block disposes it.
                productDepartments = context.MD_DOM_VALUE.Where(p => p.DOM_ID == PDMDom.DOMID_USER_PDM_IF_DEPARTMENT).ToList();
            }
            // When no rows come back, the current table (built-in or from an earlier refresh) is
            // kept instead of being emptied.
            if (productDepartments != null && productDepartments.Count > 0)
            {
                // A new dictionary is filled and then swapped in by one assignment, so callers
                // keep using the old table until the swap.
                var departments = new Dictionary<string, string>();
                foreach (var pd in productDepartments)
                {
                    // Rows missing a value or description are skipped; if every row is skipped,
                    // the swapped-in table is empty.
                    if (string.IsNullOrEmpty(pd.VALUE) || string.IsNullOrEmpty(pd.DESCRIPTION)) { continue; }
                    // The indexer is used instead of Add, so a duplicate VALUE does not throw and
                    // the last such row wins.
                    departments[pd.VALUE] = pd.DESCRIPTION;                    
                }
                DicProductDepartments = departments;
            }
        }

        /// <summary>
        /// 物料材料类型
        /// </summary>
        /// <param name="productcategory"></param>
        /// <returns></returns>
        public static string DomGetMaterialType(string productcategory)
        {
            // Only "C", in either case, gives "S"; null and every other category give "F".
            if (string.Equals(productcategory, "C", StringComparison.CurrentCultureIgnoreCase)) { return "S"; }
            return "F";
        }

        /// <summary>
        ///  物料计量单位
        /// </summary>
        /// <param name="matExtID">物料编号</param>
        /// <param name="memberlinklist">行列表数据</param>
        /// <returns></returns>
        public static string DomGetMaterialUnit(string matExtID, List<BomMemberLink> memberlinklist)
        {
            if (memberlinklist == null || memberlinklist.Count <= 0) { return "个"; }
            // Takes the first link whose children include this file number, then that child's
            // unit. For example, a child "C123" with unit "kg" gives "kg".
            var member = memberlinklist.Where(m => m.children.Any(c => c.childfilenumber == matExtID)).FirstOrDefault();
            // "个" is also the default when the list is null or empty.
            if (member == null) { return "个"; }
            var child = member.children.Where(c => c.childfilenumber == matExtID).FirstOrDefault();
            return child.unit;
        }

        /// <summary>
        /// 转换片段边界类型
        /// </summary>
        /// <param name="rangeType"></param>
        /// <returns></returns>
        public static string DomGetRangeType(string rangeType)
        {
            // Codes 5 and 6 both give "[)", 7 gives "()" and 8 gives "(]". Any other input,
            // including "9", "10" and null, falls through to "-".
            switch (rangeType)
            {
                case "1":
                    return "[]";
                case "2":
                    return "[)";
                case "3":
                    return "(]";
                case "4":
                    return "()";
                case "5":
                    return "[)";
                case "6":
                    return "[)";
                case "7":
                    return "()";
                case "8":
                    return "(]";
                default:
                    break;
            }

            return "-";
        }

        // 检验状态代码定义
        public class ResultStatusCode
        {
            public const string Successed = "S"; // 检验成功	
            public const string Failed = "E"; // 检验失败
        }

        /// <summary>
        /// 转换产品部门
        /// </summary>
        /// <param name="department"></param>
        /// <returns></returns>
        public static string DomGetProductDepartment(string department)
        {
            // Null or empty input returns an empty string before the lookup, since TryGetValue
            // throws on a null key.
            if (string.IsNullOrEmpty(department)) { return string.Empty; }
            string code;
            if (DicProductDepartments.TryGetValue(department, out code)) { return code; }
            // Unknown names pass through unchanged, so "十" returns "十".
            return department;
        }

        /// <summary>
        /// 零部件类型 件类型：P—分散件；B—部件；W—外购件；V—虚拟件；-—普通件或其他
        /// </summary>
        /// <param name="productcategory"></param>
        /// <returns></returns>
        public static string DomGetBomItemPType(string productcategory)
        {
            // The match is case-sensitive. For example, "AT" gives "P", "WT" gives "W", and "at"
            // or any unknown category gives "-".
            switch (productcategory)
            {
                case "A":
                case "B":
                case "X":
                case "S":
                case "AT":
                case "XT":
                    return "P";
                case "C":
                case "L":
                    return "B";
                case "W":
                case "WT":
                    return "W";
                case "G":
                case "T":
                    return "V";
                default:
                    break;
            }

            return "-";
        }

        /// <summary>
        /// 零部件成捆包装件类型
        /// 0—不是成捆包装件；1—是成捆包装件；2—半捆包装件
        /// </summary>
        /// <param name="productcategory"></param>
        /// <returns></returns>
        public static string DomGetBomItemDType(string productcategory)
        {
            return "-";
        }

        /// <summary>
        /// 重要件标记
        /// </summary>
        /// <param name="partdegree"></param>
        /// <returns></returns>
        public static string DomGetBomItemNecessary(string partdegree)
        {
            // Only the exact text "一般件" (not important) gives "N"; null or any other degree is
            // treated as important and gives "Y".
            if (string.Equals(partdegree, "一般件", StringComparison.CurrentCultureIgnoreCase)) { return "N"; }
            return "Y";
        }
    }
}
