/*
 * Entity classes mapped to interface tables: BOM lines, parts and purchased parts with a nullable
 * MESSTATE column, and SPC inspection results with one measured item per row. Each class has a
 * single [Key] property that Entity Framework uses as the primary key.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PrilaRo.Mes.InterfaceDataModel
{
    /// <summary>
    /// PLM写入的BOM行
    /// </summary>
    public partial class A_BOM_INFO
    {
        /// <summary>
        /// [Key] makes ID the primary key; Entity Framework uses it to track and update rows.
        /// </summary>
        [Key]
        public long ID { get; set; }
        public string PARENT_NUMBER { get; set; }
        public string CHILD_NUMBER { get; set; }
        /// <summary>
        /// Quantity of the child per parent, kept as double, so fractional amounts are allowed.
        /// </summary>
        public double ACOUNT { get; set; }
        public string UNIT { get; set; }
        /// <summary>
        /// Nullable, so rows can exist with no MESSTATE value.
        /// </summary>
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

    /// <summary>
    /// SPC接口：检验单的实测结果，每个检验项目一行
    /// </summary>
    public partial class INTF_SPC_DATA
    {
        /// <summary>
        /// Primary key of the SPC row, a decimal rather than an integer type.
        /// </summary>
        [Key]
        public decimal PRP_NO { get; set; }
        public string INSP_TYPE { get; set; }
        public string INSP_ORDER_ID { get; set; }
        public string TEST_ID { get; set; }
        public string PAR_ID { get; set; }
        public string PAR_NAME { get; set; }
        /// <summary>
        /// Limits, standard and measured values are all strings, so any numeric comparison needs
        /// parsing by the caller.
        /// </summary>
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string STD_VALUE { get; set; }
        public string REC_VALUE { get; set; }
        public string EXTRACT_STATUS { get; set; }
        /// <summary>
        /// Non-nullable, so every row has an extract time.
        /// </summary>
        public DateTime EXTRACT_TIME { get; set; }
    }
}
