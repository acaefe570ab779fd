/*
 * Wraps XmlSerializer to turn XML text or a stream into an object of a given type, and to turn an
 * object into indented XML text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PrilaRo.Mes.WebServer.Services
{
    public static class XmlSerializeUtil
    {
        public static object Deserialize(Type type, string xml)
        {
            using (StringReader sr = new StringReader(xml))
            {
                XmlSerializer xmldes = new XmlSerializer(type);
                return xmldes.Deserialize(sr);
            }
        }
        /// <summary>
        /// The stream is read from its current position and is not disposed here, so the caller
        /// keeps ownership of it.
        /// </summary>
        public static object Deserialize(Type type, Stream stream)
        {
            XmlSerializer xmldes = new XmlSerializer(type);
            return xmldes.Deserialize(stream);
        }

        //序列化
        public static string Serializer(Type type, Object obj)
        {
            string xmlStr = string.Empty;
            using (MemoryStream Stream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings()
                {
                    Encoding = new UTF8Encoding(false),
                    Indent = true
                };//设置XML样式
                XmlWriter xmlWriter = XmlWriter.Create(Stream, settings);

                try
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // An empty prefix-to-namespace mapping suppresses the default xsi and xsd
                    // namespace declarations on the root element.
                    ns.Add(string.Empty, string.Empty);
                    XmlSerializer xmlSerializer = new XmlSerializer(type);
                    xmlSerializer.Serialize(xmlWriter, obj, ns);
                    // Serialize flushes the writer, so the buffer already holds the full document
                    // when it is read here, before the writer is closed.
                    xmlStr = Encoding.UTF8.GetString(Stream.ToArray());
                }
                finally
                {
                    xmlWriter.Close();
                }

            }
            return xmlStr;
        }
    }
}
