using System.Collections.Generic;

namespace PrilaRo.Mes
{
    /// <summary>
    /// 带文件(媒体资源)的实体：文件放在实体类名的目录下的 PATH 处
    /// </summary>
    public interface IEntityHasStream
    {
        decimal FILE_NO { get; set; }

        string FILE_ID { get; set; }

        string PATH { get; set; }

        /// <summary>
        /// 上传时必须由 Slug 头给出的字段：FILE_NO、FILE_ID 及其后的其他必填字段
        /// </summary>
        IEnumerable<string> RequiredFields { get; }
    }
}
