/*
 * Stand-in for the WCF Data Services host (DataServiceHostFactory): the HTTP handler that
 * Web.config registers for each data service's .svc path. The service class is the one the
 * markup file names in Service="..."; InitializeService runs once per service type, and each
 * request gets a new service instance (DataService<T> serves it).
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Compilation;

namespace System.Data.Services
{
    public sealed class DataServiceHandler : IHttpHandler
    {
        private static readonly Dictionary<string, Type> s_serviceTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<Type, DataServiceConfiguration> s_configurations = new Dictionary<Type, DataServiceConfiguration>();

        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            // "/Services/X.svc/Set(1M)/$value": the service is "/Services/X.svc", the resource "/Set(1M)/$value".
            string path = context.Request.Path;
            int end = path.IndexOf(".svc", StringComparison.OrdinalIgnoreCase) + 4;
            string servicePath = path.Substring(0, end);

            Type serviceType;
            DataServiceConfiguration configuration;
            lock (s_serviceTypes)
            {
                if (!s_serviceTypes.TryGetValue(servicePath, out serviceType))
                {
                    string markup = File.ReadAllText(context.Server.MapPath(servicePath));
                    Match service = Regex.Match(markup, "Service\\s*=\\s*\"([^\"]+)\"");
                    serviceType = BuildManager.GetType(service.Groups[1].Value, true);
                    s_serviceTypes[servicePath] = serviceType;
                }
                if (!s_configurations.TryGetValue(serviceType, out configuration))
                {
                    configuration = new DataServiceConfiguration();
                    MethodInfo initialize = serviceType.GetMethod("InitializeService", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy,
                        null, new[] { typeof(DataServiceConfiguration) }, null);
                    if (initialize != null) initialize.Invoke(null, new object[] { configuration });
                    s_configurations[serviceType] = configuration;
                }
            }

            IDataServiceRequestProcessor processor = (IDataServiceRequestProcessor)Activator.CreateInstance(serviceType);
            processor.ProcessRequest(context, configuration, servicePath, path.Substring(end));
        }
    }
}
