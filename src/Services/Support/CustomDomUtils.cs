/*
 * Collects the short string codes that business tables store in status, type and flag columns,
 * each group as a nested class of constants. The same letter means different things in different
 * groups. "O" is Cancel in IntfMessageStatus, DispOrderStatus and DomPOSegmentStatus, but
 * OutStroke in MaterialLotStatus. "C" is Cancel in ProducePlanStatus but Calculated in
 * DomPOSegmentStatus. A code is therefore only meaningful together with its group.
 */
using System.Data.Entity;
using PrilaRo.Mes.CustomDataModel;

namespace PrilaRo.Mes.WebServer.Services.Support
{
    /// <summary>
    /// The outer class is static, while the nested groups are plain classes holding const fields
    /// only. Const values are copied into calling assemblies at build time, so changing one means
    /// rebuilding every caller.
    /// </summary>
    public static class CustomDomUtils
    {
        /// <summary>
        /// 业务逻辑层的一些字段常规取值定义
        /// </summary>
        public class BooleanChar
        {
            /// <summary>
            /// Yes/no columns store a one-letter code rather than a boolean. The PDM notification
            /// row sets PROC_YN with False.
            /// </summary>
            public const string True = "Y";
            /// <summary>
            /// CustomIntfUtils writes the same "Y"/"N" letters into ResultCode, using literals
            /// rather than these constants.
            /// </summary>
            public const string False = "N";
        }

        /// <summary>
        /// 数据流动方向
        /// </summary>
        public class DataTransferFlag
        {
            /// <summary>
            /// The codes are digit strings, not integers, so they must be compared as text.
            /// </summary>
            public const string Normal = "0";
            /// <summary>
            /// "1" marks a row whose flow is a deletion.
            /// </summary>
            public const string Delete = "1";
        }

        /// <summary>
        /// 生产计划状态
        /// </summary>
        public class ProducePlanStatus
        {
            /// <summary>
            /// "-" serves as the empty value in ProducePlanStatus, MatDefinitionStatus,
            /// MaterialLotStatus, ProductionOrderReportStatus, QualityInspectOrderType and
            /// ProductSegmentType. In ComSysTaskStatus, "-" means Fail instead.
            /// </summary>
            public const string Null = "-";
            /// <summary>
            /// A plan moves through letters such as New "N", Released "R" and Actived "A"; this
            /// group defines no transitions.
            /// </summary>
            public const string New = "N";
            public const string Released = "R";
            public const string Actived = "A";
            public const string Finished = "F";
            /// <summary>
            /// Cancellation is "C" in this group, whereas DispOrderStatus and IntfMessageStatus use
            /// "O".
            /// </summary>
            public const string Cancel = "C";
            /// <summary>
            /// Hold "H" matches the letter DispOrderStatus uses for a pause.
            /// </summary>
            public const string Hold = "H";

        }

        /// <summary>
        /// 生产计划的来源方式
        /// </summary>
        public class ProducePlanSourceType
        {
            //空生产计划
            public const string Null = "-";
            //由销售订单下发
            public const string SalesOrder = "SO";
            //由制造计划单生成
            public const string DocumentImport = "DOC";
            //由外部系统导入
            public const string Interface = "INTF";
            //用户手工创建
            public const string ManualCreate = "MANC";
        }

        /// <summary>
        /// BOM定义状态
        /// </summary>
        public class MatDefinitionStatus
        {
            /// <summary>
            /// Besides the empty value, a BOM definition has only two states: approved and voided.
            /// </summary>
            public const string Null = "-";
            public const string Approved = "A"; //批准
            /// <summary>
            /// "C" here means voided, the same letter ProducePlanStatus uses for cancelled.
            /// </summary>
            public const string Cancel = "C";   //作废
        }

        /// <summary>
        /// The two codes name the two network sides that data moves between.
        /// </summary>
        public class DataFerryInterfaceType
        {
            //安全网
            public const string SecretNet = "S";
            //生产网
            public const string ProduceNet = "P";
        }

        /// <summary>
        /// 跨网数据传输操作类型
        /// </summary>
        public class DataFerryOperationType
        {
            /// <summary>
            /// 数据包出口
            /// </summary>
            public const string DataExport = "DE";
            /// <summary>
            /// 数据包进口
            /// </summary>
            public const string DataImport = "DI";
            /// <summary>
            /// 文件获取
            /// </summary>
            public const string FileDownload = "FD";
            /// <summary>
            /// 文件上传
            /// </summary>
            public const string FileUpload = "FU";
        }

        //数据传递操作接口状态
        public class DataFerryOperationStatus
        {
            //初始状态
            public const string New = "N";
            //成功
            public const string Success = "S";
            //异常
            public const string Error = "E";
        }
        /// <summary>
        /// 消息交互状态
        /// </summary>
        public class IntfMessageStatus
        {
            //初始状态
            public const string New = "N";
            //被替代
            public const string Cancel = "O";
            //异常
            public const string Error = "E";
            //完成
            public const string Finish = "F";
        }
        //SPC
        public class SPCExtractStatus
        {
            //初始状态
            public const string New = "N";
            //成功
            public const string Finished = "F";
            //被替代
            public const string Cancel = "C";
            //异常
            public const string Error = "E";
        }
        /// <summary>
        /// These are one-letter codes, whereas ProductSegmentType spells part kinds with two or
        /// three letters ("ASM", "WX"). Values from the two groups are not interchangeable.
        /// </summary>
        public class ProductionReportType
        {
            //生产报工
            public const string Product = "P";
            //质检报工
            public const string Quality = "Q";
            //协作件
            public const string Virtual = "V";
            //外协
            public const string Outsource = "W";
        }

        /// <summary>
        /// 生产指令单状态定义
        /// </summary>
        public class DispOrderStatus
        {
            //初始状态
            public const string New = "N";
            //已拣料
            public const string Pick = "P";
            //激活
            public const string Actived = "A";
            //完成
            public const string Finished = "F";
            //暂停
            public const string Hold = "H";
            //取消
            public const string Cancel = "O";
        }
               
        /// <summary>
        /// 质量状态
        /// </summary>
        public class MaterialLotQualityStatus
        {
            //合格品
            public const string Product = "P";
            //待检品
            public const string QCPending = "Q";
            //报废品
            public const string Scrap = "S";
        }

        /// <summary>
        /// 物料批次的流程状态
        /// </summary>
        public class MaterialLotStatus
        {
            //空状态
            public const string Null = "-";
            //初始状态：物料批次刚刚创建
            public const string New = "N";
            //生产状态：物料批次已开始处理
            public const string Produced = "P";
            //转出状态：物料批次被转出（这儿不是指发运，主要是指被其他任务使用）
            public const string Transfer = "T";
            //完成状态：物料批次已完成当前阶段处理
            public const string Finished = "F";
            //线边库入库
            public const string InStroke = "I";
            //线边库出库
            public const string OutStroke = "O";
        }

        /// <summary>
        /// 生产状态定义
        /// </summary>
        public class ProductionOrderReportStatus
        {
            //完成
            public const string Finish = "F";
            //初始状态：生产指令单刚刚创建
            public const string New = "N";
            //空值状态，页面视图使用
            public const string Null = "-";
            //部分生产
            public const string Part = "P";
        }

        /// <summary>
        /// 计划工序的状态定义
        /// </summary>
        public class DomPOSegmentStatus
        {
            //初始状态：生产计划工序刚刚创建
            public const string Calculated = "C";
            //任务已转出
            public const string Released = "R";
            //启用状态：计划工序执行中（生产开始）
            public const string Started = "S";
            //完成状态：计划工序已完成
            public const string Finished = "F";
            //取消状态：计划无效或被替代
            public const string Cancel = "O";
        }

        /// <summary>
        /// 任务表的状态定义
        /// </summary>
        public class ComSysTaskStatus
        {
            //转出失败
            public const string Fail = "-";
            //初始状态：生产计划工序刚刚创建
            public const string New = "N";
            //转出状态
            public const string Release = "R";
            //执行状态
            public const string Excute = "E";
            //完成状态：计划工序已完成
            public const string Finish = "F";
            //取消状态：计划无效或被替代
            public const string Cancel = "C";
        }

        /// <summary>
        /// 质检单类型的定义
        /// </summary>
        public class QualityInspectOrderType
        {
            //制程检验
            public const string FQC = "FQC";
            //过程检验
            public const string IPQC = "IPQC";
            //不明确
            public const string IQC = "IQC";
            /// <summary>
            /// Null is a single "-", while every other code in this group is a three- or
            /// four-letter abbreviation.
            /// </summary>
            public const string Null = "-";
            //巡检
            public const string PQC = "PQC";
            //停线
            public const string BPQC = "BPQC";
        }

        /// <summary>
        /// 生产指令单类型定义
        /// </summary>
        public class ProductSegmentType
        {
            //无声明类型
            public const string Null = "-";
            //生产件
            public const string Product = "PRD";
            //协作件
            public const string Assembly = "ASM";
            //质检件
            public const string Quality = "QC";
            //外协件
            public const string OutSource = "WX";
        }
    }
}
