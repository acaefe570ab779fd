using System.ComponentModel.DataAnnotations;

namespace PrilaRo.Mes.DataModel
{
    public partial class CODE_RULE
    {
        [Key]
        public decimal CODE_RULE_NO { get; set; }
        public string CODE_RULE_ID { get; set; }
        public string PREFIX { get; set; }
        public string DATE_FORMAT { get; set; }
        public int SERIAL_LENGTH { get; set; }
        public decimal LAST_SERIAL { get; set; }
    }
}
