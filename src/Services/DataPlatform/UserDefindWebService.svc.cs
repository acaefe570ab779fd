using System.Collections.Generic;

namespace PrilaRo.Mes.WebServer.Services.DataPlatform
{
    /// <summary>
    /// 批次出站请求
    /// </summary>
    public class SegmentResult
    {
        /// <summary>
        /// 批次ID
        /// </summary>
        public string LOT_ID { get; set; }

        /// <summary>
        /// 批次编号
        /// </summary>
        public string LOT_NAME { get; set; }

        /// <summary>
        /// 物料批次编码
        /// </summary>
        public string DEF_ID { get; set; }

        /// <summary>
        /// 物料批次名称
        /// </summary>
        public string DEF_NAME { get; set; }

        /// <summary>
        /// 任务单号
        /// </summary>
        public string TASK_ID { get; set; }

        /// <summary>
        /// 工程批次号
        /// </summary>
        public string BATCH_ID { get; set; }

        /// <summary>
        /// 产品编码（跳板板为工序编码ID）
        /// </summary>
        public string PROD_CODE { get; set; }

        /// <summary>
        /// 工艺流程Id
        /// </summary>
        public string PDW_ID { get; set; }

        /// <summary>
        /// 批次数量
        /// </summary>
        public string QUANTITY { get; set; }

        /// <summary>
        /// 批次数量单位
        /// </summary>
        public string UOM_ID { get; set; }

        /// <summary>
        /// 产品批次ID
        /// </summary>
        public string PO_ID { get; set; }

        /// <summary>
        /// 产品工序ID
        /// </summary>
        public string POS_ID { get; set; }

        /// <summary>
        /// 产品工序名称
        /// </summary>
        public string POS_NAME { get; set; }

        /// <summary>
        /// 加工状态（1: 生产中；2:  报废；3: 返工；5: 补批；6: 待工艺；7: 停滞；8: 工序完成；9: 订单完成；10: 拆批；11: 暂修；12: 成品入库；13: 工序中断；14:工序挂起；15: 工序锁定；16: 测试)
        /// </summary>
        public string PS_CODE { get; set; }

        /// <summary>
        /// 开始时间（交易时WIPTXN_DATETIME,回退时WIP_CREATE_TIME）
        /// </summary>
        public string START_TIME { get; set; }

        /// <summary>
        /// 结束时间（交易时WIPTXN_DATETIME,回退时RESULT_CHECKIN_TIME）
        /// </summary>
        public string END_TIME { get; set; }

        /// <summary>
        /// 设备编码（回退时设备无）
        /// </summary>
        public string EQP_ID { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string EQP_NAME { get; set; }

        /// <summary>
        /// 操作人员
        /// </summary>
        public string OP_USER { get; set; }

        /// <summary>
        /// 批次备注（必填且不能为空）
        /// </summary>
        public string REMARK { get; set; }

        /// <summary>
        /// Every field is a string, so quantities, status codes and times pass through without
        /// parsing; any conversion falls to the code that reads or writes this record.
        /// </summary>
        public SegmentResult()
        {
            // The list starts empty rather than null, so a batch with no measured parameters can
            // be iterated without a null check.
            ProduceProperties = new List<SegmentResultProduceProperty>();
        }

        /// <summary>
        /// 生产参数
        /// </summary>
        public List<SegmentResultProduceProperty> ProduceProperties { get; set; }
    }

    /// <summary>
    /// 批次出站生产参数
    /// </summary>
    public class SegmentResultProduceProperty
    {
        /// <summary>
        /// 生产参数顺序
        /// </summary>
        public string PAR_NO { get; set; }

        /// <summary>
        /// 生产参数ID
        /// </summary>
        public string PAR_ID { get; set; }

        /// <summary>
        /// 生产参数名称
        /// </summary>
        public string PAR_NAME { get; set; }

        /// <summary>
        /// 生产参数规格上限
        /// </summary>
        public string HIGH_VALUE { get; set; }

        /// <summary>
        /// 生产参数规格下限
        /// </summary>
        public string LOW_VALUE { get; set; }

        /// <summary>
        /// 生产参数标准值
        /// </summary>
        public string STD_VALUE { get; set; }

        /// <summary>
        /// 生产参数实际值
        /// </summary>
        public string ACTUAL_VALUE { get; set; }


        /// <summary>
        /// 参数备注
        /// </summary>
        public string REMARK { get; set; }
    }
}
