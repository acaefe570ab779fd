/*
 * Builds the XML reply string for interface calls. The boolean outcome becomes ResultCode "Y" or
 * "N", the message and up to three optional data arguments are copied into an InterfaceResult, and
 * XmlSerializeUtil serializes it.
 */
using PrilaRo.Mes.Web.Models;

namespace PrilaRo.Mes.WebServer.Services.Support
{
    public static class CustomIntfUtils
    {
        public static string GenerateInterfaceResult(bool result, string message)
        {
            InterfaceResult interfaceResult = new InterfaceResult();
            interfaceResult.ResultCode = result ? "Y" : "N";
            interfaceResult.Message = message;
            return XmlSerializeUtil.Serializer(typeof(InterfaceResult), interfaceResult);
        }

        /// <summary>
        /// Use this overload when extra values must travel back. The two-argument overload never
        /// sets the DataArg fields.
        /// </summary>
        public static string GenerateInterfaceResult(bool result, string message, string dataArg01, string dataArg02, string dataArg03)
        {
            InterfaceResult interfaceResult = new InterfaceResult();
            interfaceResult.ResultCode = result ? "Y" : "N";
            interfaceResult.Message = message;
            interfaceResult.DataArg01 = dataArg01;
            interfaceResult.DataArg02 = dataArg02;
            interfaceResult.DataArg03 = dataArg03;
            return XmlSerializeUtil.Serializer(typeof(InterfaceResult), interfaceResult);
        }
    }
}
