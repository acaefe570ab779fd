/*
 * Builds the OPC UA connection settings for the DataHub server once and caches them in a static
 * field, so every later call returns the same object. The server URI, user name and password come
 * from the application's appSettings. The security, encoding, authentication and timing values are
 * fixed in code.
 */
using System.Configuration;
using System.Data.Entity;
using PrilaRo.PPA.General.Configuration;
using Opc.Ua;

namespace PrilaRo.Mes.WebServer
{
    public static class DataHubConfiguration
    {
        private static OpcUaConnectionConfiguration Configuration;

        public static OpcUaConnectionConfiguration GetDataHubConfiguration()
        {
            if (Configuration != null)
            {
                return Configuration;
            }

            // Timing values are in milliseconds: a 1000 ms publishing interval, a 600000 ms (ten
            // minute) session timeout and a 15000 ms keep-alive interval.
            Configuration = new OpcUaConnectionConfiguration()
            {
                ServerUri = ConfigurationManager.AppSettings["DataHubServerUri"],
                SecurityMode = MessageSecurityMode.None,
                SecurityPolicyName = "None",
                UseBinaryEncoding = true,
                AuthenticationType = UserTokenType.UserName,
                UserName = ConfigurationManager.AppSettings["DataHubUserName"],
                Password = ConfigurationManager.AppSettings["DataHubPassword"],
                PublishingInterval = 1000,
                SessionTimeout = 600000,
                KeepAliveErrorThreshold = 3,
                KeepAliveInterval = 15000
            };

            return Configuration;
        }
    }
}
