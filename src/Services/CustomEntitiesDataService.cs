/*
 * Exposes a WCF Data Services (OData V3) endpoint over a data context whose concrete type is
 * loaded by name from app settings, plus GET service operations for sequences, code generation,
 * route-file import, data cleanup and production reports. Pipeline handlers wrap each request and
 * changeset. Before processing, they register a database session for the current HTTP user and
 * keep its id in m_sessionId. After processing, and again on Dispose, they unregister that session
 * and reset the field to decimal.MinValue. Both context types are resolved once and cached in
 * static fields shared by every instance, and exceptions are reduced to their innermost cause
 * before the base handler reports them.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel.Web;
using System.Linq.Expressions;

using PrilaRo.Mes.CustomDataModel;
using PrilaRo.Mes.DataModel;

using PrilaRo.Mes.Web.Models;
using PrilaRo.Mes.WebServer.Services.ERPSupport;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// 自定义数据服务
    /// 启用自定义业务处理。
    /// </summary>
    public class CustomEntitiesDataService : DataService<CustomEntities>, IDisposable, IServiceProvider
    {
        /// <summary>
        /// Cache for LoadCustomEntitiesType, shared by all service instances; it stays null until a
        /// type has been resolved.
        /// </summary>
        private static Type s_CustomEntitiesType = null;
        /// <summary>
        /// The same kind of cache for the second context type that GenerateCodeValue uses.
        /// </summary>
        private static Type s_PPEntitiesType = null;

        /// <summary>
        /// 初始化数据服务配置
        /// </summary>
        /// <remarks>
        /// 创建该服务时会自动调用此方法。
        /// </remarks>
        /// <param name="config">数据服务配置实例</param>
        public static void InitializeService(DataServiceConfiguration config)
        {
            // 支持普通读取(获取所有数据)、更新所有实体

            config.SetEntitySetAccessRule("*", EntitySetRights.AllRead | EntitySetRights.AllWrite);
            // Service operations have no access by default in WCF Data Services, so this rule is
            // what makes the WebGet methods below callable.
            config.SetServiceOperationAccessRule("*", ServiceOperationRights.All);

            // 设置分页大小(MDS客户端库每页最多返回100条数据)
            config.SetEntitySetPageSize("*", 100);

            // 启用错误详细信息显示
            config.UseVerboseErrors = true;

            // 该服务支持的协议版本范围
            config.DataServiceBehavior.MaxProtocolVersion = DataServiceProtocolVersion.V3;
        }

        public CustomEntitiesDataService()
        {
            // decimal.MinValue is the sentinel for "no session registered"; both the register and
            // unregister helpers test against it.
            m_sessionId = decimal.MinValue;

            // In a batch, changeset events fire inside the request events. A changeset therefore
            // ends the session at ProcessedChangeset, and ProcessedRequest then finds the sentinel
            // and does nothing.
            ProcessingPipeline.ProcessedChangeset += new EventHandler<EventArgs>(ProcessingPipeline_ProcessedChangeset);
            ProcessingPipeline.ProcessedRequest += new EventHandler<DataServiceProcessingPipelineEventArgs>(ProcessingPipeline_ProcessedRequest);
            ProcessingPipeline.ProcessingChangeset += new EventHandler<EventArgs>(ProcessingPipeline_ProcessingChangeset);
            ProcessingPipeline.ProcessingRequest += new EventHandler<DataServiceProcessingPipelineEventArgs>(ProcessingPipeline_ProcessingRequest);
        }

        /// <summary>
        /// 创建数据源
        /// </summary>
        /// <remarks>
        /// 创建该服务时会自动调用此方法。
        /// </remarks>
        /// <returns>数据源实例。</returns>
        protected override CustomEntities CreateDataSource()
        {
            Type entityType = LoadCustomEntitiesType();

            // Activator needs a public parameterless constructor; `as` yields null when the
            // configured type does not derive from CustomEntities.
            return Activator.CreateInstance(entityType) as CustomEntities;
        }

        // 从配置文件中动态加载数据实体类型
        private static Type LoadCustomEntitiesType()
        {
            // Concurrent first calls may each resolve the name and store it; they store the same
            // type.
            Type entityType = s_CustomEntitiesType;
            if (entityType != null)
            {
                return entityType;
            }

            string entityTypeName = null;

            NameValueCollection appSettings = WebConfigurationManager.AppSettings;
            if (appSettings != null)
            {
                entityTypeName = appSettings["CustomEntitiesTypeName"];
            }
            if (string.IsNullOrEmpty(entityTypeName))
            {
                // Assembly-qualified default ("Namespace.Type,Assembly"), used when the setting is
                // missing or empty.
                entityTypeName = "PrilaRo.Mes.CustomDataModel.CustomEntities,PrilaRo.Mes.CustomDataModel";
            }

            // Type.GetType returns null for a name it cannot resolve; null is cached, so the next
            // call tries the lookup again.
            entityType = Type.GetType(entityTypeName);
            s_CustomEntitiesType = entityType;
            return entityType;
        }

        #region 标准Authentication方式

        void ProcessingPipeline_ProcessingRequest(object sender, DataServiceProcessingPipelineEventArgs e)
        {
            string uri = e.OperationContext.AbsoluteRequestUri.ToString();
            if (uri.EndsWith("/$metadata") || uri.EndsWith("/$metadata/"))
            {
                // Metadata requests skip both the authentication hook and session registration.
                return;
            }

            VerifyUserAuthenticated();

            // The session is registered before the query or update runs, so the database work
            // happens under it.
            RegisterUserToDatabase();
        }

        void ProcessingPipeline_ProcessedRequest(object sender, DataServiceProcessingPipelineEventArgs e)
        {
            UnregisterUserFromDatabase();
        }

        void ProcessingPipeline_ProcessingChangeset(object sender, EventArgs e)
        {
            VerifyUserAuthenticated();

            RegisterUserToDatabase();
        }

        void ProcessingPipeline_ProcessedChangeset(object sender, EventArgs e)
        {
            UnregisterUserFromDatabase();
        }
        #endregion

        #region IDisposable Members

        private bool m_isDisposed;
        private decimal m_sessionId;
               
        /// <summary>
        /// The data services runtime asks the service for optional providers through
        /// IServiceProvider; answering for the stream provider enables media-resource streams, and
        /// null for other types leaves the defaults.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(System.Data.Services.Providers.IDataServiceStreamProvider))
            {
                // A new provider is built on every call, wrapping the current context.
                return new CustomDataServiceStreamProvider(this.CurrentDataSource);
            }
            return null;
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because cleanup has already run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        /// <param name="disposing">是否释放托管对象。</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing after the first.
            if (!m_isDisposed)
            {
                if (disposing)
                {
                    // Only on explicit disposal; the finalizer path (disposing false) makes no
                    // database call.
                    UnregisterUserFromDatabase();
                }
                m_isDisposed = true;
            }
        }

        // 析构器
        ~CustomEntitiesDataService()
        {
            Dispose(false);
        }

        #endregion
        
        #region HandleException

        /// <summary>
        /// 处理数据服务中的异常。
        /// </summary>
        /// <param name="args">异常随附的事件数据。</param>
        protected override void HandleException(HandleExceptionArgs args)
        {
            // The innermost cause decides what is sent back.
            Exception ex = GetRealException(args.Exception);
            if (ex is DataServiceException)
            {
                // An existing DataServiceException is passed on as is, so its status code reaches
                // the client.
                args.Exception = ex;
            }
            else
            {
                // Other causes are wrapped. The message comes from the outermost exception and the
                // root cause becomes the inner exception; for example, an update error wrapping a
                // database error keeps the update message.
                args.Exception = new DataServiceException(args.Exception.Message, ex);
            }

            // 调用基类方法处理
            base.HandleException(args);
        }

        /// <summary>
        /// 获取异常的根本异常。
        /// </summary>
        /// <param name="ex">一个异常。</param>
        /// <returns>发生真正错误的异常。</returns>
        public static Exception GetRealException(Exception ex)
        {
            Exception nextEx = ex;
            // Walks the InnerException chain, so the argument must not be null. For A→B→C it
            // returns C, and an exception with no inner returns itself.
            while (nextEx.InnerException != null)
            {
                nextEx = nextEx.InnerException;
            }

            return nextEx;
        }

        #endregion HandleException

        #region Others

        // 以下方法在调用时注意使用 WebGet 特性

        [WebGet]
        public decimal GetSequenceNextValue(string sequenceName)
        {
            if (string.IsNullOrEmpty(sequenceName))
            {
                throw new ArgumentNullException("sequenceName");
            }
            VerifyUserAuthenticated();

            return CurrentDataSource.GetSequenceNextValue(sequenceName);
        }

        [WebGet]
        public IQueryable<decimal> GetSequenceNextValues(string sequenceName, int count)
        {
            if (string.IsNullOrEmpty(sequenceName))
            {
                throw new ArgumentNullException("sequenceName");
            }
            if (count <= 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }
            VerifyUserAuthenticated();

            // Each value comes from the context; AsQueryable lets the framework return the list as
            // a collection result.
            return CurrentDataSource.GetSequenceNextValues(sequenceName, count).AsQueryable();
        }       

        // 生成编码值
        [WebGet]
        public string GenerateCodeValue(string codeRuleId, string bizContext)
        {
            if (string.IsNullOrEmpty(codeRuleId))
                throw new ArgumentNullException("codeRuleId");

            VerifyUserAuthenticated();

            // A separate context is created for each call and disposed once the code is generated.
            using (PPEntities ctxPP = CreatePPDataSource())
            {
                Web.Core.Business.CodeRule.CodeGenerator generator =
                    new Web.Core.Business.CodeRule.CodeGenerator(ctxPP);
                return generator.GenerateCodeValue(codeRuleId, bizContext);
            }
        }

        private void VerifyUserAuthenticated()
        {
            // 页面和接口权限放在前端来控制
        }

        private void RegisterUserToDatabase()
        {
            // 请求与其变更集各触发一次注册：已登记的会话沿用，不覆盖（否则前一个会话无法注销）
            if (m_sessionId != decimal.MinValue) return;
            try
            {
                // The returned id is kept for UnregisterUserFromDatabase.
                m_sessionId = CurrentDataSource.RegisterUserSession(HttpContext.Current.User.Identity.Name);
            }
            catch
            {
                // Any failure, including a missing HttpContext, leaves the sentinel, so
                // unregistration is skipped later.
                m_sessionId = decimal.MinValue;
            }
        }

        private void UnregisterUserFromDatabase()
        {
            try
            {
                // The field is reset only after a successful unregister. If the call throws, the
                // error is swallowed and the id is kept, so a later call (for example Dispose)
                // tries again.
                if (m_sessionId != decimal.MinValue)
                {
                    CurrentDataSource.UnregisterUserSession(m_sessionId);

                    m_sessionId = decimal.MinValue;
                }
            }
            catch (Exception)
            {
            }
        }

        private PPEntities CreatePPDataSource()
        {
            Type entityType = LoadPPEntitiesType();

            // Same construction rules as CreateDataSource: public parameterless constructor, null
            // when the type does not derive from PPEntities.
            return Activator.CreateInstance(entityType) as PPEntities;
        }

        // 从配置文件中动态加载数据实体类型
        private static Type LoadPPEntitiesType()
        {
            Type entityType = s_PPEntitiesType;
            if (entityType != null) return entityType;

            string entityTypeName = null;

            NameValueCollection appSettings = WebConfigurationManager.AppSettings;
            if (appSettings != null)
            {
                entityTypeName = appSettings["PPEntitiesTypeName"];
            }
            if (string.IsNullOrEmpty(entityTypeName))
            {
                entityTypeName = "PrilaRo.Mes.DataModel.Oracle.PPEntities,PrilaRo.Mes.DataModel.Oracle";
            }

            // As in LoadCustomEntitiesType, an unresolvable name caches null.
            entityType = Type.GetType(entityTypeName);
            s_PPEntitiesType = entityType;
            return entityType;
        }

        #endregion Others

        #region Demo inteface from pdm to mes.

        [WebGet]
        public string ImportPDMRouteFile(string fileName)
        {
            string msg = string.Empty;
            if (string.IsNullOrEmpty(fileName))
            {
                msg = "文件名不能为空！";
                return Support.CustomIntfUtils.GenerateInterfaceResult(false, msg);
            }

            //Here define a batch folder for testing(or at any properitory folder you design).
            string batchFolder = @"D:\MESProject\INTF_PDM\TibcoFile";
            string basePath = Path.GetFullPath(batchFolder);
            // The trailing separator keeps the prefix check from matching a sibling folder whose
            // name merely starts with the same text.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            // GetFullPath resolves ".." segments, so a name like "..\x.xml" ends outside basePath
            // and is rejected. An absolute fileName makes Combine return it unchanged, and it
            // passes only if it lies inside basePath.
            string completeFileName = Path.GetFullPath(Path.Combine(basePath, fileName));
            if (!completeFileName.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                msg = "文件名无效！";
                return Support.CustomIntfUtils.GenerateInterfaceResult(false, msg);
            }

            // ProcessRouteFile fills msg; on success that message is discarded and an empty one is
            // returned.
            bool r = PDMSupport.PDMUtils.ProcessRouteFile(completeFileName, out msg);
            if (!r)
            {
                return Support.CustomIntfUtils.GenerateInterfaceResult(false, msg);
            }
            else
            {
                return Support.CustomIntfUtils.GenerateInterfaceResult(true, string.Empty);
            }
        }

        #endregion Demo inteface from pdm to mes.

        //================================================================================
        //Generic Cleanup Data Service for PP domain.
        [WebGet]
        public string DeepCleanData(string tableName, string F_PK_Column, decimal No)
        {
            // Arguments are forwarded unchanged, and the helper's string is returned as the
            // response.
            return Common.DeepCleanData.CleanData(tableName, F_PK_Column, No);
        }

        //================================================================================
        //Below are Sap B1 intef section.

        [WebGet]
        public string PostERPProductionReport(decimal planNumber)
        {
            // Zero and negative plan numbers are rejected before any ERP call.
            if (planNumber <= 0)
            {
                throw new ArgumentNullException("planNumber");
            }
           
            CommonResponse r = ERPDataUtils.PostProductionReport(planNumber);
            // The response object is returned as a JSON string.
            return Newtonsoft.Json.JsonConvert.SerializeObject(r);
        }

    }
}
