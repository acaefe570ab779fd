/*
 * Data shapes exchanged as JSON with the automated line. ResponseResult is the reply,
 * DownTimeRecord carries equipment faults and alarms, and SegmentResult carries one lot's
 * processing on one segment, with separate produce and inspect parameter lists. ProductionOrder
 * nests segments, their test parameters and material lots. Every value, including times and
 * numeric limits, is plain text. AutoLineUtils reads the times as server-local text and stores
 * them as UTC, and it resolves PO_ID, POS_ID, LOT_ID and EQP_ID against MES tables.
 */
using System.Collections.Generic;

namespace PrilaRo.Mes.Business.Service.AutoLineSupport
{
    /// <summary>
    /// 产线接口应答（STATUS: Y 成功，N 失败）
    /// </summary>
    public class ResponseResult
    {
        /// <summary>
        /// Read together with ERROR_MSG, which holds the failure text. Nothing in this class checks
        /// that STATUS holds one of the two documented letters.
        /// </summary>
        public string STATUS { get; set; }

        public string ERROR_MSG { get; set; }
    }

    /// <summary>
    /// 设备故障、报警记录
    /// </summary>
    public class DownTimeRecord
    {
        /// <summary>
        /// 设备编码
        /// </summary>
        public string EQP_ID { get; set; }

        /// <summary>
        /// 发生时间（yyyy-MM-dd HH:mm:ss，本地时间）
        /// </summary>
        public string REC_TIME { get; set; }

        /// <summary>
        /// 故障、报警原因
        /// </summary>
        public string ERR_REASON { get; set; }
    }

    /// <summary>
    /// 下发产线的生产订单
    /// </summary>
    public class ProductionOrder
    {
        public ProductionOrder()
        {
            // Both lists start empty, so an order built in code always has lists to fill. A JSON
            // payload that omits either key still deserializes to an empty list, not null.
            this.ProductionSegments = new List<ProductionSegment>();
            this.MaterialLots = new List<MaterialLot>();
        }

        public string PO_ID { get; set; }

        public List<ProductionSegment> ProductionSegments { get; set; }

        public List<MaterialLot> MaterialLots { get; set; }
    }

    /// <summary>
    /// 生产订单的工序
    /// </summary>
    public class ProductionSegment
    {
        public ProductionSegment()
        {
            this.TestParameters = new List<TestParameter>();
        }

        public string POS_ID { get; set; }

        /// <summary>
        /// 工序的生产、检验参数
        /// </summary>
        public List<TestParameter> TestParameters { get; set; }
    }

    /// <summary>
    /// 生产订单的物料批次
    /// </summary>
    public class MaterialLot
    {
        public string LOT_ID { get; set; }
    }

    /// <summary>
    /// 工序参数
    /// </summary>
    public class TestParameter
    {
        /// <summary>
        /// All fields are text, limits included, so they keep whatever number format the sender
        /// used.
        /// </summary>
        public string PAR_NO { get; set; }
        public string TEST_ID { get; set; }
        public string TEST_NAME { get; set; }
        public string PAR_ID { get; set; }
        public string PAR_NAME { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string STD_VALUE { get; set; }
        public string REMARK { get; set; }
    }

    /// <summary>
    /// 产线加工实绩（批次在工序上的加工结果）
    /// </summary>
    public class SegmentResult
    {
        public SegmentResult()
        {
            // Starting empty matters to ParseSegmentResults, which loops over both lists. A result
            // posted without either key saves no parameter rows for that list.
            ProduceProperties = new List<SegmentResultProduceProperty>();
            InspectProperties = new List<SegmentResultInspectPropert>();
        }

        /// <summary>
        /// 生产订单ID
        /// </summary>
        public string PO_ID { get; set; }

        /// <summary>
        /// 工序ID
        /// </summary>
        public string POS_ID { get; set; }

        /// <summary>
        /// 批次ID
        /// </summary>
        public string LOT_ID { get; set; }

        /// <summary>
        /// 开始时间（yyyy-MM-dd HH:mm:ss，本地时间）
        /// </summary>
        public string START_TIME { get; set; }

        /// <summary>
        /// 结束时间（yyyy-MM-dd HH:mm:ss，本地时间）
        /// </summary>
        public string END_TIME { get; set; }

        /// <summary>
        /// 设备编码
        /// </summary>
        public string EQP_ID { get; set; }

        /// <summary>
        /// 操作人员
        /// </summary>
        public string OP_USER { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string REMARK { get; set; }

        /// <summary>
        /// 生产参数
        /// </summary>
        public List<SegmentResultProduceProperty> ProduceProperties { get; set; }

        /// <summary>
        /// 检验参数
        /// </summary>
        public List<SegmentResultInspectPropert> InspectProperties { get; set; }
    }

    /// <summary>
    /// 加工实绩的生产参数
    /// </summary>
    public class SegmentResultProduceProperty
    {
        /// <summary>
        /// ParseSegmentResults copies only PAR_ID, the three limits, ACTUAL_VALUE and REMARK into a
        /// PP_SR_PROPERTY row. PAR_NAME is not stored.
        /// </summary>
        public string PAR_ID { get; set; }
        public string PAR_NAME { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string STD_VALUE { get; set; }
        public string ACTUAL_VALUE { get; set; }
        public string REMARK { get; set; }
    }

    /// <summary>
    /// 加工实绩的检验参数
    /// </summary>
    public class SegmentResultInspectPropert
    {
        /// <summary>
        /// Saved through the same helper as produce parameters, so PAR_NO, TEST_ID, TEST_NAME and
        /// PAR_NAME are dropped. Both kinds land in one table, and no column records which list a
        /// row came from.
        /// </summary>
        public string PAR_NO { get; set; }
        public string TEST_ID { get; set; }
        public string TEST_NAME { get; set; }
        public string PAR_ID { get; set; }
        public string PAR_NAME { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string STD_VALUE { get; set; }
        public string ACTUAL_VALUE { get; set; }
        public string REMARK { get; set; }
    }
}
