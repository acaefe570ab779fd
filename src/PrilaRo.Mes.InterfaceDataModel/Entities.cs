using System;
using System.ComponentModel.DataAnnotations;

namespace PrilaRo.Mes.InterfaceDataModel
{
    /// <summary>
    /// PLM写入的BOM行
    /// </summary>
    public partial class A_BOM_INFO
    {
        [Key]
        public long ID { get; set; }
        public string PARENT_NUMBER { get; set; }
        public string CHILD_NUMBER { get; set; }
        public double ACOUNT { get; set; }
        public string UNIT { get; set; }
        public int? MESSTATE { get; set; }
    }

    /// <summary>
    /// PLM写入的零部件
    /// </summary>
    public partial class A_PART_INFO
    {
        [Key]
        public long ID { get; set; }
        public string PARTNUMBER { get; set; }
        public string PARTNAME { get; set; }
        public string VERSION { get; set; }
        public string STATE { get; set; }
        public string MANUFACTURERMODEL { get; set; }
        public string DEFAULTUNIT { get; set; }
        public DateTime CREATESTAMP { get; set; }
        public string CREATOR { get; set; }
        public int? MESSTATE { get; set; }
    }

    /// <summary>
    /// PLM写入的采购件
    /// </summary>
    public partial class A_PURCHASE_PART_INFO
    {
        [Key]
        public long ID { get; set; }
        public string PARTNUMBER { get; set; }
        public string PARTNAME { get; set; }
        public string VERSION { get; set; }
        public string STATE { get; set; }
        public string DEFAULTUNIT { get; set; }
        public int? MESSTATE { get; set; }
    }
}
