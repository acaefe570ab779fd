/*
 * Interface result returned as XML: a Y/N result code, a message and three free string data slots.
 */
namespace PrilaRo.Mes.Web.Models
{
    /// <summary>
    /// 接口处理结果(以XML返回给调用方)
    /// </summary>
    public class InterfaceResult
    {
        /// <summary>
        /// 结果：Y 成功，N 失败
        /// </summary>
        public string ResultCode { get; set; }

        public string Message { get; set; }

        public string DataArg01 { get; set; }

        public string DataArg02 { get; set; }

        public string DataArg03 { get; set; }
    }
}
