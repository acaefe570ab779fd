/*
 * Stand-in for WCF Data Services (System.Data.Services), which does not run on Mono:
 * DataService<T> serves an Entity Framework DbContext over OData for DataServiceHandler.
 * Per request it creates the data source, raises the processing pipeline's events in the
 * framework's order, and serves [WebGet] service operations, entity sets (paged)
 * and single entities as JSON (OData verbose JSON), and the media resources of [HasStream]
 * entities through the service's IDataServiceStreamProvider (POST with a Slug header, GET and
 * PUT of $value, DELETE). Errors go through HandleException and answer the HTTP status of a
 * DataServiceException (else 500) with its message. No $filter, $expand, $batch or $metadata.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Services.Common;
using System.Data.Services.Providers;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Reflection;
using System.ServiceModel.Web;
using System.Web;
using Newtonsoft.Json;

namespace System.Data.Services
{
    /// <summary>Event data of the request events of the processing pipeline.</summary>
    public class DataServiceProcessingPipelineEventArgs : EventArgs
    {
        internal DataServiceProcessingPipelineEventArgs(DataServiceOperationContext operationContext)
        {
            OperationContext = operationContext;
        }

        public DataServiceOperationContext OperationContext { get; private set; }
    }

    /// <summary>Events raised around each request and each change set.</summary>
    public sealed class DataServiceProcessingPipeline
    {
        public event EventHandler<DataServiceProcessingPipelineEventArgs> ProcessingRequest;
        public event EventHandler<DataServiceProcessingPipelineEventArgs> ProcessedRequest;
        public event EventHandler<EventArgs> ProcessingChangeset;
        public event EventHandler<EventArgs> ProcessedChangeset;

        internal void OnProcessingRequest(object sender, DataServiceProcessingPipelineEventArgs e)
        {
            if (ProcessingRequest != null) ProcessingRequest(sender, e);
        }

        internal void OnProcessedRequest(object sender, DataServiceProcessingPipelineEventArgs e)
        {
            if (ProcessedRequest != null) ProcessedRequest(sender, e);
        }

        internal void OnProcessingChangeset(object sender)
        {
            if (ProcessingChangeset != null) ProcessingChangeset(sender, EventArgs.Empty);
        }

        internal void OnProcessedChangeset(object sender)
        {
            if (ProcessedChangeset != null) ProcessedChangeset(sender, EventArgs.Empty);
        }
    }

    /// <summary>What DataServiceHandler calls on a new service instance.</summary>
    internal interface IDataServiceRequestProcessor
    {
        void ProcessRequest(HttpContext context, DataServiceConfiguration configuration, string servicePath, string resourcePath);
    }

    /// <summary>A data service over the data source T (an Entity Framework DbContext).</summary>
    public class DataService<T> : IDataServiceRequestProcessor
    {
        private static readonly JsonSerializerSettings s_jsonSettings = new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.MicrosoftDateFormat };

        private HttpRequest m_request;
        private DataServiceConfiguration m_configuration;
        private DataServiceOperationContext m_operationContext;
        private string m_serviceRoot;
        private IDataServiceStreamProvider m_streamProvider;

        public DataService()
        {
            ProcessingPipeline = new DataServiceProcessingPipeline();
        }

        public DataServiceProcessingPipeline ProcessingPipeline { get; private set; }

        protected T CurrentDataSource { get; private set; }

        protected virtual T CreateDataSource()
        {
            return (T)Activator.CreateInstance(typeof(T));
        }

        protected virtual void HandleException(HandleExceptionArgs args)
        {
        }

        void IDataServiceRequestProcessor.ProcessRequest(HttpContext context, DataServiceConfiguration configuration, string servicePath, string resourcePath)
        {
            m_request = context.Request;
            m_configuration = configuration;
            var headers = new WebHeaderCollection();
            foreach (string name in m_request.Headers)
            {
                headers.Add(name, m_request.Headers[name]);
            }
            m_operationContext = new DataServiceOperationContext(m_request.Url, m_request.HttpMethod, headers);
            m_serviceRoot = new Uri(m_request.Url, servicePath + "/").ToString();

            Action<HttpResponse> answer;
            try
            {
                CurrentDataSource = CreateDataSource();
                var args = new DataServiceProcessingPipelineEventArgs(m_operationContext);
                ProcessingPipeline.OnProcessingRequest(this, args);
                answer = Dispatch(resourcePath);
                ProcessingPipeline.OnProcessedRequest(this, args);
                DisposeStreamProvider();
            }
            catch (Exception ex)
            {
                try
                {
                    DisposeStreamProvider();
                }
                catch (Exception)
                {
                }
                answer = HandleError(ex);
            }

            try
            {
                answer(context.Response);
            }
            finally
            {
                IDisposable service = this as IDisposable;
                if (service != null) service.Dispose();
                IDisposable dataSource = CurrentDataSource as IDisposable;
                if (dataSource != null) dataSource.Dispose();
            }
        }

        private void DisposeStreamProvider()
        {
            IDisposable provider = m_streamProvider as IDisposable;
            m_streamProvider = null;
            if (provider != null) provider.Dispose();
        }

        private Action<HttpResponse> HandleError(Exception ex)
        {
            if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            var args = new HandleExceptionArgs(ex);
            HandleException(args);

            DataServiceException dataServiceException = args.Exception as DataServiceException;
            int status = dataServiceException != null ? dataServiceException.StatusCode : 500;
            var error = new Dictionary<string, object>
            {
                { "code", string.Empty },
                { "message", new Dictionary<string, object> { { "lang", "en-US" }, { "value", args.Exception.Message } } },
            };
            Exception inner = args.Exception.InnerException;
            if (m_configuration.UseVerboseErrors && inner != null)
            {
                error["innererror"] = new Dictionary<string, object> { { "message", inner.Message }, { "type", inner.GetType().FullName }, { "stacktrace", inner.StackTrace } };
            }
            var body = new Dictionary<string, object> { { "error", error } };
            return r => WriteJson(r, status, body);
        }

        #region Dispatch

        private Action<HttpResponse> Dispatch(string resourcePath)
        {
            resourcePath = resourcePath.Trim('/');
            string[] segments = resourcePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0) throw NotFound(resourcePath);

            string name = segments[0];
            string keyText = null;
            int paren = name.IndexOf('(');
            if (paren > 0 && name.EndsWith(")"))
            {
                keyText = name.Substring(paren + 1, name.Length - paren - 2);
                name = name.Substring(0, paren);
            }

            MethodInfo operation = GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance);
            // Only [WebGet] methods are served as operations in this stub, unlike WCF Data
            // Services, which also serves [WebInvoke] operations such as POST.
            if (operation != null && keyText == null && segments.Length == 1 && OperationMethod(operation) != null)
            {
                return InvokeServiceOperation(operation);
            }

            Type type = FindEntitySet(name);
            bool value = segments.Length == 2 && segments[1] == "$value";
            // A DbSet property is found here whatever its access rule is, so a set whose rule is
            // None answers 403 from Demand. WCF Data Services treats such a set as not exposed and
            // answers 404.
            if (type == null || segments.Length > (value ? 2 : 1)) throw NotFound(resourcePath);

            string method = m_request.HttpMethod;
            if (keyText == null && !value)
            {
                if (method == "GET") return ReadEntitySet(name, type);
                // Only media link entries can be posted here, and entities cannot be PUT or
                // MERGEd. WCF Data Services also creates, replaces and merges ordinary entities
                // from a request body.
                if (method == "POST") return CreateMediaLinkEntry(name, type);
            }
            else if (keyText != null)
            {
                if (value && !type.IsDefined(typeof(HasStreamAttribute), true))
                {
                    throw new DataServiceException(400, string.Format("The entity type '{0}' has no media resource.", type.FullName));
                }
                if (method == "GET") return value ? ReadMediaResource(name, FindEntity(name, type, keyText)) : ReadEntity(name, FindEntity(name, type, keyText));
                if (method == "PUT" && value) return WriteMediaResource(name, FindEntity(name, type, keyText));
                if (method == "DELETE" && !value) return DeleteEntity(name, FindEntity(name, type, keyText));
            }
            throw new DataServiceException(405, string.Format("The method '{0}' is not allowed on '{1}'.", method, resourcePath));
        }

        // The HTTP method a service operation answers: GET for [WebGet].
        private static string OperationMethod(MethodInfo operation)
        {
            if (operation.IsDefined(typeof(WebGetAttribute), true)) return "GET";
            return null;
        }

        private Action<HttpResponse> InvokeServiceOperation(MethodInfo operation)
        {
            // Only a rule of None blocks an operation in this stub. ReadSingle and ReadMultiple
            // are not told apart, and the entity set rights are never applied to the result.
            if (m_configuration.GetServiceOperationRights(operation.Name) == ServiceOperationRights.None) throw NotFound(operation.Name);
            if (OperationMethod(operation) != m_request.HttpMethod)
            {
                throw new DataServiceException(405, string.Format("The method '{0}' is not allowed on '{1}'.", m_request.HttpMethod, operation.Name));
            }

            ParameterInfo[] parameters = operation.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                values[i] = ParseLiteral(m_request.QueryString[parameters[i].Name], parameters[i].ParameterType);
            }

            object result = operation.Invoke(this, values);
            if (operation.ReturnType == typeof(void)) return r => r.StatusCode = 204;

            object d;
            IEnumerable items = result as IEnumerable;
            if (items != null && !(result is string) && !(result is byte[]))
            {
                d = items.Cast<object>().Select(ToJsonValue).ToList();
            }
            else
            {
                d = new Dictionary<string, object> { { operation.Name, ToJsonValue(result) } };
            }
            return r => WriteJson(r, 200, new Dictionary<string, object> { { "d", d } });
        }

        private Action<HttpResponse> ReadEntitySet(string setName, Type type)
        {
            Demand(setName, EntitySetRights.ReadMultiple);
            int pageSize = m_configuration.GetPageSize(setName);
            // $skip is the only query option read here, so $top, $orderby, $select and the rest
            // are ignored rather than applied as WCF Data Services does. The order is always by
            // key.
            int skip = (int?)ParseLiteral(m_request.QueryString["$skip"], typeof(int?)) ?? 0;

            // Ordered by key so that pages follow each other.
            IQueryable query = Db.Set(type);
            ParameterExpression e = Expression.Parameter(type, "e");
            PropertyInfo key = KeyProperty(type);
            query = query.Provider.CreateQuery(Expression.Call(typeof(Queryable), "OrderBy", new[] { type, key.PropertyType },
                query.Expression, Expression.Quote(Expression.Lambda(Expression.Property(e, key), e))));
            if (skip > 0)
            {
                query = query.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Skip", new[] { type }, query.Expression, Expression.Constant(skip)));
            }
            if (pageSize > 0)
            {
                query = query.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Take", new[] { type }, query.Expression, Expression.Constant(pageSize + 1)));
            }

            var entities = new List<object>();
            foreach (object entity in query)
            {
                entities.Add(entity);
            }
            var results = new Dictionary<string, object>();
            bool more = pageSize > 0 && entities.Count > pageSize;
            if (more) entities.RemoveAt(pageSize);
            results["results"] = entities.Select(ToJsonValue).ToList();
            // The next link carries a row offset in $skip. WCF Data Services writes a $skiptoken
            // holding the key of the last entry instead.
            if (more) results["__next"] = m_serviceRoot + setName + "?$skip=" + (skip + pageSize);
            return r => WriteJson(r, 200, new Dictionary<string, object> { { "d", results } });
        }

        private Action<HttpResponse> ReadEntity(string setName, object entity)
        {
            Demand(setName, EntitySetRights.ReadSingle);
            object entry = ToJsonValue(entity);
            return r => WriteJson(r, 200, new Dictionary<string, object> { { "d", entry } });
        }

        // POST of a media resource: the entity is created and added, the stream provider fills it
        // (from the Slug header) and takes the body, then the change set is saved.
        private Action<HttpResponse> CreateMediaLinkEntry(string setName, Type type)
        {
            Demand(setName, EntitySetRights.WriteAppend);
            if (!type.IsDefined(typeof(HasStreamAttribute), true))
            {
                throw new DataServiceException(415, string.Format("Only media resources can be posted to '{0}'.", setName));
            }

            DbSet set = Db.Set(type);
            // The entity is made from the set's own element type, and
            // IDataServiceStreamProvider.ResolveType is never called. WCF Data Services asks
            // ResolveType which type to create for a posted media resource.
            object entity = set.Create();
            Changeset(() =>
            {
                set.Add(entity);
                WriteBody(StreamProvider.GetWriteStream(entity, ETag, CheckETagForEquality, m_operationContext));
            });
            string location = EntityUri(setName, entity);
            object entry = ToJsonValue(entity);
            return r =>
            {
                r.AddHeader("Location", location);
                WriteJson(r, 201, new Dictionary<string, object> { { "d", entry } });
            };
        }

        private Action<HttpResponse> ReadMediaResource(string setName, object entity)
        {
            Demand(setName, EntitySetRights.ReadSingle);
            IDataServiceStreamProvider provider = StreamProvider;
            Stream stream = provider.GetReadStream(entity, ETag, CheckETagForEquality, m_operationContext);
            string contentType = provider.GetStreamContentType(entity, m_operationContext);
            string etag = provider.GetStreamETag(entity, m_operationContext);
            int bufferSize = provider.StreamBufferSize;
            return r =>
            {
                using (stream)
                {
                    r.StatusCode = 200;
                    r.ContentType = contentType;
                    if (etag != null) r.AddHeader("ETag", etag);
                    stream.CopyTo(r.OutputStream, bufferSize);
                }
            };
        }

        private Action<HttpResponse> WriteMediaResource(string setName, object entity)
        {
            Demand(setName, EntitySetRights.WriteReplace);
            Changeset(() => WriteBody(StreamProvider.GetWriteStream(entity, ETag, CheckETagForEquality, m_operationContext)));
            return r => r.StatusCode = 204;
        }

        private Action<HttpResponse> DeleteEntity(string setName, object entity)
        {
            Demand(setName, EntitySetRights.WriteDelete);
            Changeset(() =>
            {
                if (entity.GetType().IsDefined(typeof(HasStreamAttribute), true))
                {
                    StreamProvider.DeleteStream(entity, m_operationContext);
                }
                Db.Set(ObjectContext.GetObjectType(entity.GetType())).Remove(entity);
            });
            return r => r.StatusCode = 204;
        }

        private void Changeset(Action change)
        {
            ProcessingPipeline.OnProcessingChangeset(this);
            change();
            Db.SaveChanges();
            ProcessingPipeline.OnProcessedChangeset(this);
        }

        private void WriteBody(Stream target)
        {
            using (target)
            {
                m_request.InputStream.CopyTo(target, StreamProvider.StreamBufferSize);
            }
        }

        #endregion Dispatch

        #region Data source

        private DbContext Db
        {
            get
            {
                DbContext db = CurrentDataSource as DbContext;
                if (db == null) throw new DataServiceException(501, "The data source has no entity sets.");
                return db;
            }
        }

        private IDataServiceStreamProvider StreamProvider
        {
            get
            {
                if (m_streamProvider == null)
                {
                    IServiceProvider services = this as IServiceProvider;
                    m_streamProvider = services == null ? null : services.GetService(typeof(IDataServiceStreamProvider)) as IDataServiceStreamProvider;
                    if (m_streamProvider == null) throw new DataServiceException(501, "The data service has no stream provider.");
                }
                return m_streamProvider;
            }
        }

        private string ETag
        {
            get { return m_request.Headers["If-Match"] ?? m_request.Headers["If-None-Match"]; }
        }

        private bool? CheckETagForEquality
        {
            get
            {
                if (m_request.Headers["If-Match"] != null) return true;
                if (m_request.Headers["If-None-Match"] != null) return false;
                return null;
            }
        }

        private void Demand(string setName, EntitySetRights rights)
        {
            if ((m_configuration.GetEntitySetRights(setName) & rights) == 0)
            {
                throw new DataServiceException(403, string.Format("The entity set '{0}' does not allow this request.", setName));
            }
        }

        // The element type of the DbSet property named setName, or null.
        private Type FindEntitySet(string setName)
        {
            PropertyInfo property = CurrentDataSource.GetType().GetProperty(setName, BindingFlags.Public | BindingFlags.Instance);
            return property != null && IsEntitySet(property) ? property.PropertyType.GetGenericArguments()[0] : null;
        }

        private static bool IsEntitySet(PropertyInfo property)
        {
            Type type = property.PropertyType;
            return type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(DbSet<>) || type.GetGenericTypeDefinition() == typeof(IDbSet<>));
        }

        private string SetNameOf(Type type)
        {
            PropertyInfo property = CurrentDataSource.GetType().GetProperties()
                .FirstOrDefault(p => IsEntitySet(p) && p.PropertyType.GetGenericArguments()[0].IsAssignableFrom(type));
            return property == null ? type.Name : property.Name;
        }

        private static PropertyInfo KeyProperty(Type type)
        {
            // Only the first property marked [Key] is used, and First throws when none is marked.
            // WCF Data Services takes keys from the Entity Framework model, so it handles
            // convention-based and composite keys.
            return type.GetProperties().First(p => p.IsDefined(typeof(KeyAttribute), true));
        }

        private object FindEntity(string setName, Type type, string keyText)
        {
            object entity = Db.Set(type).Find(ParseLiteral(keyText, KeyProperty(type).PropertyType));
            if (entity == null) throw NotFound(setName + "(" + keyText + ")");
            return entity;
        }

        private string EntityUri(string setName, object entity)
        {
            return m_serviceRoot + setName + "(" + ToLiteral(KeyProperty(ObjectContext.GetObjectType(entity.GetType())).GetValue(entity, null)) + ")";
        }

        #endregion Data source

        #region JSON and literals

        // An entity becomes its entry (metadata and primitive properties), a decimal or long a
        // string (as OData's JSON has them); other values stay.
        private object ToJsonValue(object value)
        {
            if (value is decimal || value is long) return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            if (value == null || IsPrimitive(value.GetType()) || !(CurrentDataSource is DbContext)) return value;

            Type type = ObjectContext.GetObjectType(value.GetType());
            string uri = EntityUri(SetNameOf(type), value);
            var metadata = new Dictionary<string, object> { { "uri", uri }, { "type", type.FullName } };
            if (type.IsDefined(typeof(HasStreamAttribute), true))
            {
                Uri readUri = StreamProvider.GetReadStreamUri(value, m_operationContext);
                metadata["media_src"] = readUri != null ? readUri.ToString() : uri + "/$value";
                metadata["edit_media"] = uri + "/$value";
                metadata["content_type"] = StreamProvider.GetStreamContentType(value, m_operationContext);
                string etag = StreamProvider.GetStreamETag(value, m_operationContext);
                if (etag != null) metadata["media_etag"] = etag;
            }
            var entry = new Dictionary<string, object> { { "__metadata", metadata } };
            foreach (PropertyInfo property in type.GetProperties())
            {
                // Navigation properties are left out of the entry here, whereas WCF Data Services'
                // verbose JSON writes a __deferred link for each one.
                if (IsPrimitive(property.PropertyType) && property.GetIndexParameters().Length == 0)
                {
                    entry[property.Name] = ToJsonValue(property.GetValue(value, null));
                }
            }
            return entry;
        }

        private static bool IsPrimitive(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(byte[]);
        }

        private static void WriteJson(HttpResponse response, int status, object body)
        {
            response.StatusCode = status;
            response.ContentType = "application/json;odata=verbose";
            response.Write(JsonConvert.SerializeObject(body, s_jsonSettings));
        }

        // An OData literal ('text', 12M, 3, 3L, 1.5D, true, null) as a value of type.
        private static object ParseLiteral(string text, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (text == null || text == "null")
            {
                if (target == type && type.IsValueType) throw BadRequest();
                return null;
            }

            bool quoted = false;
            int quote = text.IndexOf('\'');
            if (quote >= 0 && text.Length >= quote + 2 && text.EndsWith("'"))
            {
                quoted = true;
                if (target == typeof(string) && quote > 0) throw BadRequest();
                text = text.Substring(quote + 1, text.Length - quote - 2).Replace("''", "'");
            }
            if (target == typeof(string))
            {
                if (!quoted) throw BadRequest();
                return text;
            }
            if (!quoted) text = text.TrimEnd('M', 'm', 'L', 'l', 'D', 'd', 'F', 'f');
            try
            {
                // Guid does not implement IConvertible, so a guid key or parameter fails the
                // conversion and answers 400. WCF Data Services accepts guid literals.
                return Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                if (ex is FormatException || ex is OverflowException || ex is InvalidCastException) throw BadRequest();
                throw;
            }
        }

        private static string ToLiteral(object value)
        {
            if (value is string) return "'" + ((string)value).Replace("'", "''") + "'";
            if (value is decimal) return ((decimal)value).ToString(CultureInfo.InvariantCulture) + "M";
            if (value is long) return ((long)value).ToString(CultureInfo.InvariantCulture) + "L";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static DataServiceException BadRequest()
        {
            return new DataServiceException(400, "Bad Request - Error in query syntax.");
        }

        private static DataServiceException NotFound(string resource)
        {
            return new DataServiceException(404, string.Format("Resource not found for the segment '{0}'.", resource));
        }

        #endregion JSON and literals
    }
}
