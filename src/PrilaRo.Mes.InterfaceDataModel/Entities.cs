using System;
using System.ComponentModel.DataAnnotations;

namespace PrilaRo.Mes.InterfaceDataModel
{
    /// <summary>
    /// SPC接口：检验单的实测结果，每个检验项目一行
    /// </summary>
    public partial class INTF_SPC_DATA
    {
        [Key]
        public decimal PRP_NO { get; set; }
        public string INSP_TYPE { get; set; }
        public string INSP_ORDER_ID { get; set; }
        public string TEST_ID { get; set; }
        public string PAR_ID { get; set; }
        public string PAR_NAME { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string STD_VALUE { get; set; }
        public string REC_VALUE { get; set; }
        public string EXTRACT_STATUS { get; set; }
        public DateTime EXTRACT_TIME { get; set; }
    }
}
