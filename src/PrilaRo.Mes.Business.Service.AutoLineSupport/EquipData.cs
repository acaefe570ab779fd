namespace PrilaRo.Mes.Business.Service.AutoLineSupport
{
    /// <summary>
    /// 自动化药盒产线的设备数据（mesService.sendEquipData 回答的数组元素）
    /// </summary>
    public class EquipData
    {
        /// <summary>
        /// 设备状态
        /// </summary>
        public string STATUS { get; set; }
    }
}
