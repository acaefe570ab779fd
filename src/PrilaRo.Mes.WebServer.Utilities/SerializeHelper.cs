/*
 * Serializes data-contract objects of type T to XML text with DataContractSerializer.
 */
using System.IO;
using System.Runtime.Serialization;

namespace PrilaRo.Mes.WebServer.Utilities
{
    /// <summary>
    /// 数据契约对象与文本(XML)之间的序列化
    /// </summary>
    public static class SerializeHelper
    {
        /// <summary>
        /// 将数据契约对象序列化为XML文本
        /// </summary>
        public static string SaveToText<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var writer = new StringWriter())
            {
                using (var xmlWriter = System.Xml.XmlWriter.Create(writer))
                {
                    serializer.WriteObject(xmlWriter, value);
                }
                // Read only after the XmlWriter is disposed, which flushes its output; the text
                // starts with an XML declaration naming utf-16, the StringWriter's encoding.
                return writer.ToString();
            }
        }
    }
}
