/*
 * 替身：TIBCO总线（stand-in for the TIBCO message bus and the SAP, PDM and data-platform systems
 * behind it). A small SOAP 1.1 server serving the three portType operations the MES calls
 * (bizOperation, bizOperationV1, fileTransferOperation, told apart by their SOAPAction).
 * Every message received is kept as <dir>/<ReqId, 4 digits>-<operation>.xml (the request body
 * element, with the URL path in attribute "path"). Each answer has Status "Y" and the ReqId;
 * for SAP's production report (operation given on the command line, bizData <MESSAGE><ITEM>...)
 * the BizData is SAP's reply: one <ITEM> per item received with its AUFPL, APLZL and E_TYPE "S".
 *   mono TibcoBus.exe <port> <message dir> <SAP report operation>
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace TibcoBus
{
    public static class Program
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Schemas = "http://www.tibco.com/schemas/MFT_BW/Schemas/";
        private static string s_dir;
        private static string s_sapOperation;
        private static int s_reqId;

        public static void Main(string[] args)
        {
            s_dir = args[1];
            s_sapOperation = args.Length > 2 ? args[2] : string.Empty;
            Directory.CreateDirectory(s_dir);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try { Handle(context); }
                catch (Exception ex) { Reply(context, 500, Fault(ex.Message)); }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            string action = (context.Request.Headers["SOAPAction"] ?? string.Empty).Trim('"');
            string operation = action.Substring(action.LastIndexOf('/') + 1);
            XDocument request;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                request = XDocument.Parse(reader.ReadToEnd());
            XElement body = request.Root.Element(Soap + "Body").Elements().First();

            string reqId;
            lock (s_dir) reqId = (++s_reqId).ToString("D4");
            body.SetAttributeValue("path", context.Request.Url.AbsolutePath);
            File.WriteAllText(Path.Combine(s_dir, reqId + "-" + operation + ".xml"), body.ToString(), new UTF8Encoding(false));

            string bizData = string.Empty;
            if (operation.StartsWith("bizOperation") && Field(body, "bizOperation") == s_sapOperation)
                bizData = SapReportReply(Field(body, "bizData"));

            XElement result;
            if (operation == "bizOperationV1")
            {
                XNamespace ns = Schemas + "BizOperation_Req.xsd";
                result = new XElement(ns + "Result", new XElement(ns + "Status", "Y"), new XElement(ns + "Message", string.Empty),
                    new XElement(ns + "BizData", bizData), new XElement(ns + "ReqId", reqId));
            }
            else if (operation == "bizOperation" || operation == "fileTransferOperation")
            {
                string wrapper = operation == "bizOperation" ? "BizOperation_Res" : "FileTransferOperation_Res";
                XNamespace ns = Schemas + wrapper + ".xsd";
                XElement answer = new XElement("Result", new XElement("Status", "Y"), new XElement("BizData", bizData), new XElement("ReqId", reqId));
                result = new XElement(ns + wrapper, new XElement(ns + "result", answer.ToString()));
            }
            else
            {
                Reply(context, 500, Fault("unknown SOAPAction: " + action));
                return;
            }
            Reply(context, 200, new XElement(Soap + "Envelope", new XElement(Soap + "Body", result)));
        }

        private static string Field(XElement body, string name)
        {
            XElement field = body.Elements().FirstOrDefault(p => p.Name.LocalName == name);
            return field == null ? null : field.Value;
        }

        //SAP对报工的回复：每个ITEM一条，带回AUFPL、APLZL，E_TYPE为S
        private static string SapReportReply(string bizData)
        {
            XElement message = XElement.Parse(bizData);
            XElement reply = new XElement("MESSAGE", message.Elements("ITEM").Select(item => new XElement("ITEM",
                new XElement("AUFPL", (string)item.Element("AUFPL")), new XElement("APLZL", (string)item.Element("APLZL")),
                new XElement("E_TYPE", "S"), new XElement("E_MESS", string.Empty))));
            return reply.ToString();
        }

        private static XElement Fault(string message)
        {
            return new XElement(Soap + "Envelope", new XElement(Soap + "Body", new XElement(Soap + "Fault",
                new XElement("faultcode", "s:Client"), new XElement("faultstring", message))));
        }

        private static void Reply(HttpListenerContext context, int status, XElement envelope)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
