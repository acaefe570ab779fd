/*
 * Exposes a data model as an OData (WCF Data Services) endpoint. The concrete entity type is
 * chosen from app settings and cached per process. Each instance hooks the processing pipeline so
 * that a database user session is registered when a request or changeset starts and released when
 * it ends. It also adds GET service operations for sequences, code generation, deletes, progress
 * and copies, which forward to the data source or helper classes. Exceptions are unwrapped to the
 * innermost cause before they reach the client.
 */
using System;
using System.Collections.Specialized;
using System.Data.Services;
using System.Data.Services.Providers;
using System.Linq;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Configuration;
using PrilaRo.Mes.DataModel;

namespace PrilaRo.Mes.WebServer.Services
{
    public class PPEntitiesDataService : DataService<PPEntities>, IDisposable, IServiceProvider
    {
        /// <summary>
        /// Guards Dispose(Boolean) so the session release runs at most once per instance.
        /// </summary>
        private Boolean m_isDisposed = false;
        /// <summary>
        /// Session id returned by RegisterUserSession, with -1 meaning no session is held.
        /// RegisterUserToDatabase only sets it while it is -1, and UnregisterUserFromDatabase
        /// resets it after a successful release.
        /// </summary>
        private Decimal m_sessionId = -1;

        // This method is called only once to initialize service-wide policies.
        public static void InitializeService(DataServiceConfiguration config)
        {
            // Every entity set and service operation gets full rights for any caller. Feeds are
            // paged at 100 entries with a continuation link, and verbose errors send exception
            // details to clients.
            config.SetEntitySetAccessRule("*", EntitySetRights.All);
            config.SetServiceOperationAccessRule("*", ServiceOperationRights.All);
            config.SetEntitySetPageSize("*", 100);
            config.UseVerboseErrors = true;
            config.DataServiceBehavior.MaxProtocolVersion = System.Data.Services.Common.DataServiceProtocolVersion.V2;
        }

        public PPEntitiesDataService()
        {
            // Subscribed per instance. The handlers pair up, so a session opened in a Processing*
            // event is closed in the matching Processed* event.
            ProcessingPipeline.ProcessedChangeset += ProcessingPipeline_ProcessedChangeset;
            ProcessingPipeline.ProcessedRequest += ProcessingPipeline_ProcessedRequest;
            ProcessingPipeline.ProcessingChangeset += ProcessingPipeline_ProcessingChangeset;
            ProcessingPipeline.ProcessingRequest += ProcessingPipeline_ProcessingRequest;
        }

        // Needed for making the model customizable.
        protected override PPEntities CreateDataSource()
        {
            var type = LoadPPEntitiesType();

            // If the resolved type does not derive from PPEntities, the `as` cast yields null
            // rather than throwing.
            return Activator.CreateInstance(type) as PPEntities;
        }


        #region Data Type Loader

        /// <summary>
        /// Shared by every instance, and set without locking. Concurrent first calls may each
        /// resolve the name, but they store the same result.
        /// </summary>
        private static Type s_PPEntitiesType = null;

        private Type LoadPPEntitiesType()
        {
            // load object type
            Type objectType = s_PPEntitiesType;
            // Only a non-null type is ever cached. If Type.GetType fails, the lookup is repeated
            // on the next call.
            if ( objectType != null ) return objectType;

            // read type name from configuration
            String typeName = null;
            NameValueCollection settings = WebConfigurationManager.AppSettings;
            if ( settings != null ) {
                // Expects an assembly-qualified name in the form "Namespace.Type,Assembly", so
                // Type.GetType can load it from another assembly.
                typeName = settings["PPEntitiesTypeName"];
            }

            // default type name
            if ( String.IsNullOrEmpty(typeName) ) {
                // Used when the key is missing or empty.
                typeName = "PrilaRo.Mes.DataModel.Oracle.PPEntities,PrilaRo.Mes.DataModel.Oracle";
            }

            // load type
            objectType = Type.GetType(typeName);
            s_PPEntitiesType = objectType;
            return objectType;
        }
        #endregion

        #region Event handlers.

        private void ProcessingPipeline_ProcessingRequest(Object sender, System.Data.Services.DataServiceProcessingPipelineEventArgs e)
        {
            String urlString = e.OperationContext.AbsoluteRequestUri.ToString();
            // Metadata requests, with or without a trailing slash, skip the session
            // register/unregister steps.
            if ( urlString.EndsWith("/$metadata") || urlString.EndsWith("/$metadata/") ) {
                return;
            }

            String ipAddress = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            VerifyUserAuthenticated();

            // Runs before any query or change in this request executes, so database work happens
            // under the registered session.
            RegisterUserToDatabase();
        }

        private void ProcessingPipeline_ProcessedRequest(Object sender, System.Data.Services.DataServiceProcessingPipelineEventArgs e)
        {
            UnregisterUserFromDatabase();
        }

        /// <summary>
        /// A batch of changes raises this inside a request that ProcessingRequest has already
        /// handled. The order is request register, changeset register (no-op because the id is
        /// set), changeset unregister, then request unregister (no-op because the id is back to
        /// -1).
        /// </summary>
        private void ProcessingPipeline_ProcessingChangeset(Object sender, EventArgs e)
        {
            VerifyUserAuthenticated();

            RegisterUserToDatabase();
        }

        private void ProcessingPipeline_ProcessedChangeset(Object sender, EventArgs e)
        {
            UnregisterUserFromDatabase();
        }

        #endregion

        #region Implement of IServiceProvider

        /// <summary>
        /// The data service framework asks its host for IDataServiceStreamProvider when serving
        /// media resources. A new provider is built over the current data source on each call, and
        /// null means the service is not offered.
        /// </summary>
        public Object GetService(Type serviceType)
        {
            if ( serviceType == typeof(IDataServiceStreamProvider) ) {
                return new DataServiceStreamProvider(CurrentDataSource);
            }

            return null;
        }

        #endregion

        #region IDisposable 成员

        public new void Dispose()
        {
            // Releases the session first, then suppresses the finalizer, so Dispose(false) does
            // not run again later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path talks to the database. The finalizer path (disposing false) just
        /// sets the flag.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if ( m_isDisposed == false ) {
                if ( disposing ) {
                    // Clean up managed resources, if any.
                    UnregisterUserFromDatabase();
                }

                // Clean up unmanaged resources, if any.
                m_isDisposed = true;
            }
        }

        ~PPEntitiesDataService()
        {
            Dispose(false);
        }

        #endregion

        #region Database SEQUENECE Accesser

        protected override void HandleException(HandleExceptionArgs args)
        {
            // For example, if A wraps B and B wraps C, then C is found. If C is a
            // DataServiceException it is sent as is, keeping its status code. Otherwise a new
            // DataServiceException carries A's message with C as its inner exception.
            Exception realEx = GetRealException(args.Exception);
            if ( realEx is DataServiceException ) {
                args.Exception = realEx;
            }
            else {
                args.Exception = new DataServiceException(args.Exception.Message, realEx);
            }

            base.HandleException(args);
        }

        /// <summary>
        /// Follows InnerException until the last link and returns the exception itself when there
        /// is none. ex must not be null.
        /// </summary>
        public static Exception GetRealException(Exception ex)
        {
            Exception innerException = ex;
            while ( innerException.InnerException != null ) {
                innerException = innerException.InnerException;
            }

            return innerException;
        }

        #endregion


        #region WebService Function

        /// <summary>
        /// WebGet exposes each operation as an HTTP GET, with parameters bound from query-string
        /// values of the same name.
        /// </summary>
        [WebGet]
        public Decimal GetSequenceNextValue(String sequenceName)
        {
            // Rejects both null and "" before any database access.
            if ( String.IsNullOrEmpty(sequenceName) ) {
                throw new ArgumentNullException("sequenceName");
            }

            VerifyUserAuthenticated();

            return CurrentDataSource.GetSequenceNextValue(sequenceName);
        }

        [WebGet]
        public IQueryable<Decimal> GetSequenceNextValues(String sequenceName, Int32 count)
        {
            if ( String.IsNullOrEmpty(sequenceName) ) {
                throw new ArgumentNullException("sequenceName");
            }

            // A count of zero or less is rejected before anything is read from the sequence.
            if ( count <= 0 ) {
                throw new ArgumentOutOfRangeException("count");
            }

            VerifyUserAuthenticated();

            // Wrapped as IQueryable so the service serializes the values as a collection of
            // primitives.
            return CurrentDataSource.GetSequenceNextValues(sequenceName, count).AsQueryable<Decimal>();
        }

        [WebGet]
        public String GenerateCodeValue(string codeRuleId, string bizContext)
        {
            if ( String.IsNullOrEmpty(codeRuleId) ) {
                throw new ArgumentNullException("codeRuleId");
            }

            VerifyUserAuthenticated();
            // A fresh generator is built per call over the request's data source.
            var codeGenerator = new PrilaRo.Mes.Web.Core.Business.CodeRule.CodeGenerator(CurrentDataSource);

            return codeGenerator.GenerateCodeValue(codeRuleId, bizContext);
        }

        #endregion

        #region Business

        [WebGet]
        public String DeleteMM_BOM(Decimal bomNumber)
        {
            // Each delete operation rejects identifiers of zero or below before the authentication
            // call and before the data source is touched. It then returns whatever string the data
            // source's delete method produces.
            if ( bomNumber <= 0 ) {
                throw new ArgumentNullException("bomNumber");
            }

            VerifyUserAuthenticated();

            return CurrentDataSource.DeleteMM_BOM(bomNumber);
        }

        [WebGet]
        public String DeleteMM_RECIPE(Decimal recipeNumber)
        {
            if ( recipeNumber <= 0 ) {
                throw new ArgumentNullException("recipeNumber");
            }

            VerifyUserAuthenticated();

            return CurrentDataSource.DeleteMM_RECIPE(recipeNumber);
        }

        [WebGet]
        public String DeletePM_PROCESS_SEGMENT(Decimal segmentNumber)
        {
            if ( segmentNumber <= 0 ) {
                throw new ArgumentNullException("segmentNumber");
            }

            VerifyUserAuthenticated();

            return CurrentDataSource.DeletePM_PROCESS_SEGMENT(segmentNumber);
        }

        [WebGet]
        public String DeletePDM_PRODCUTION_ROUTE(Decimal routeNumber)
        {
            if ( routeNumber <= 0 ) {
                throw new ArgumentNullException("routeNumber");
            }

            VerifyUserAuthenticated();

            return CurrentDataSource.DeletePDM_PRODCUTION_ROUTE(routeNumber);
        }

        [WebGet]
        public String DeletePDM_PRODUCT_SEGMENT(Decimal segmentNumber)
        {
            if ( segmentNumber <= 0 ) {
                throw new ArgumentNullException("segmentNumber");
            }

            VerifyUserAuthenticated();

            return CurrentDataSource.DeletePDM_PRODUCT_SEGMENT(segmentNumber);
        }

        [WebGet]
        public String DeletePO_SEGMENT(Decimal segmentNumber)
        {
            if ( segmentNumber <= 0 ) {
                throw new ArgumentNullException("segmentNumber");
            }

            VerifyUserAuthenticated();

            return CurrentDataSource.DeletePO_SEGMENT(segmentNumber);
        }

        [WebGet]
        public String DeletePPA_CALENDAR(Decimal calendarNumber)
        {
            if ( calendarNumber <= 0 ) {
                throw new ArgumentNullException("calendarNumber");
            }

            VerifyUserAuthenticated();

            return CurrentDataSource.DeletePPA_CALENDAR(calendarNumber);
        }

        [WebGet]
        public String DeleteQC_STANDARD(Decimal standardNumber)
        {
            if ( standardNumber <= 0 ) {
                throw new ArgumentNullException("standardNumber");
            }

            VerifyUserAuthenticated();

            return CurrentDataSource.DeleteQC_STANDARD(standardNumber);
        }

        [WebGet]
        public String DeleteQC_INSP_ORDER(Decimal orderNumber)
        {
            if ( orderNumber <= 0 ) {
                throw new ArgumentNullException("orderNumber");
            }

            VerifyUserAuthenticated();

            return CurrentDataSource.DeleteQC_INSP_ORDER(orderNumber);
        }

        [WebGet]
        public String DeleteSTF_STAFF(Decimal staffNumber)
        {
            if ( staffNumber <= 0 ) {
                throw new ArgumentNullException("staffNumber");
            }

            VerifyUserAuthenticated();

            return CurrentDataSource.DeleteSTF_STAFF(staffNumber);
        }

        #endregion


        #region User Env Register

        void VerifyUserAuthenticated()
        {
        }

        private void RegisterUserToDatabase()
        {
            // 请求与其变更集各触发一次注册：已登记的会话沿用，不覆盖（否则前一个会话无法注销）
            if ( m_sessionId != -1 ) return;
            try {
                // Uses the current HTTP user's name. If registration throws, the id stays -1, so
                // the request goes on without a session and the release step does nothing.
                m_sessionId = CurrentDataSource.RegisterUserSession(HttpContext.Current.User.Identity.Name);
            }
            catch {
                m_sessionId = -1;
            }
        }

        private void UnregisterUserFromDatabase()
        {
            try {
                if ( m_sessionId != -1 ) {
                    // The id is reset only after a successful release. If the call throws, it
                    // stays set, so a later ProcessedRequest or Dispose tries again.
                    CurrentDataSource.UnregisterUserSession(m_sessionId);
                    m_sessionId = -1;
                }
            }
            catch (Exception ex) {
                //当数据库出现故障时，忽略注销过程
            }
        }

        #endregion

        #region Extra functions.

        [WebGet]
        public String GetProductionOrderProgress(String productionOrderID)
        {
            // This and the copy operations below do no argument checks and make no authentication
            // call here. The raw query-string values, including the JSON text, go straight to the
            // helper classes.
            return PrilaRo.Mes.WebServer.Support.Business.BusinessUtils.GetProductionOrderProgress(CurrentDataSource, productionOrderID);
        }

        [WebGet]
        public String GetProductionOrderSegmentProgress(String orderSegmentID)
        {
            return PrilaRo.Mes.WebServer.Support.Business.BusinessUtils.GetProductionOrderSegmentProgress(CurrentDataSource, orderSegmentID);
        }

        [WebGet]
        public string CopyPDM_PRODUCT_ROUTE(string routeJson)
        {
            return PrilaRo.Mes.WebServer.Support.CopyUtils.CopyPDM_PRODUCT_ROUTE(CurrentDataSource, routeJson);
        }

        [WebGet]
        public string CopyPDM_PRODUCT_SEGMENT(string routeJson)
        {
            return PrilaRo.Mes.WebServer.Support.CopyUtils.CopyPDM_PRODUCT_SEGMENT(CurrentDataSource, routeJson);
        }

        [WebGet]
        public string CopyMM_DEFINITION(string routeJson)
        {
            return PrilaRo.Mes.WebServer.Support.CopyUtils.CopyMM_DEFINITION(CurrentDataSource, routeJson);
        }

        [WebGet]
        public string CopyMM_BOM(string routeJson)
        {
            return PrilaRo.Mes.WebServer.Support.CopyUtils.CopyMM_BOM(CurrentDataSource, routeJson);
        }

        [WebGet]
        public string CopyMM_RECIPE(string routeJson)
        {
            return PrilaRo.Mes.WebServer.Support.CopyUtils.CopyMM_RECIPE(CurrentDataSource, routeJson);
        }

        [WebGet]
        public string CopyPM_PROCESS_SEGMENT(string routeJson)
        {
            return PrilaRo.Mes.WebServer.Support.CopyUtils.CopyPM_PROCESS_SEGMENT(CurrentDataSource, routeJson);
        }

        #endregion
    }
}
