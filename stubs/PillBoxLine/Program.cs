/*
 * 替身：自动化药盒产线的 mesService（SOAP 1.1，http://127.0.0.1:8088/ws/mesService）。
 * 产线是设备，这里不重建它：sendEquipData 回答产线现有设备及其状态（EquipData 数组的 JSON），
 * 设备取自状态文件，每行“设备编号 状态”（# 开头的行不计），每次请求时重新读取。
 * 状态文件不存在表示产线停机：连接被断开，不作回答。
 * 用法：mono PillBoxLine.exe 状态文件 [http://127.0.0.1:8088/]
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml.Linq;

namespace PillBoxLine
{
    public static class Program
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        public static void Main(string[] args)
        {
            string stateFile = args[0];
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 1 ? args[1] : "http://127.0.0.1:8088/");
            listener.Start();
            Console.WriteLine("pill-box line mesService: " + string.Join(" ", listener.Prefixes));
            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Answer(context, stateFile);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    context.Response.Abort();
                }
            }
        }

        private static void Answer(HttpListenerContext context, string stateFile)
        {
            if (!File.Exists(stateFile))
            {
                // 产线停机
                context.Response.Abort();
                return;
            }
            XElement operation = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
            XElement body;
            if (context.Request.Url.AbsolutePath.TrimEnd('/') != "/ws/mesService" || operation.Name.LocalName != "sendEquipData")
            {
                context.Response.StatusCode = 500;
                body = new XElement(Soap + "Fault",
                    new XElement("faultcode", "soap:Client"),
                    new XElement("faultstring", "unknown operation " + operation.Name.LocalName + " at " + context.Request.Url.AbsolutePath));
            }
            else
            {
                var equipment = File.ReadAllLines(stateFile, Encoding.UTF8)
                    .Where(line => !line.StartsWith("#"))
                    .Select(line => line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                    .Where(parts => parts.Length == 2)
                    .Select(parts => new { EQP_CODE = parts[0], STATUS = parts[1] })
                    .ToList();
                XNamespace ns = operation.Name.Namespace;
                body = new XElement(ns + "sendEquipDataResponse",
                    new XElement(ns + "return", new JavaScriptSerializer().Serialize(equipment)));
            }
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName), new XElement(Soap + "Body", body));
            byte[] bytes = new UTF8Encoding(false).GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
