/*
 * Serves WCF Data Services media resources for entities that implement IEntityHasStream, keeping
 * each blob as a file at root folder, then entity type name, then the entity's PATH. Reads open
 * that file directly. Non-POST writes overwrite it in place. A POST instead fills the new entity's
 * fields from the Slug header, caches the entity and streams into a temp file unique to this
 * instance. Dispose then copies the temp file to the final path only if the object context reports
 * the entity as Unchanged, which is the state an added entity reaches after it has been saved;
 * otherwise it deletes the entity and throws. This means GetWriteStream must run before Dispose,
 * and each instance flushes only the one entity it cached last. ETags are not supported.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Data.Services;
using System.Data.Services.Providers;
using System.Linq;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Reflection;
using PrilaRo.Mes.DataModel;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// 内嵌文件Media Resource数据服务流提供器
    /// </summary>
    internal class DataServiceStreamProvider: IDataServiceStreamProvider, IDisposable
    {
        public DataServiceStreamProvider(PPEntities context)
        {
            // The context and its underlying ObjectContext are kept so that Dispose can check the
            // cached entity's state and delete it.
            m_context = context;
            m_objectContext = ((IObjectContextAdapter)m_context).ObjectContext;
            m_rootFolder = WebConfigurationManager.AppSettings["DataServiceStreamRootFolder"];
            // An empty app setting falls back to the mapped "~/Desktop/Files"; a "~/" value is
            // mapped to a physical path; any other value is used as given. In every case the
            // result is then normalized by CheckRootFolder.
            if (string.IsNullOrEmpty(m_rootFolder))
            {
                m_rootFolder = HostingEnvironment.MapPath("~/Desktop/Files");
            }
            else if (m_rootFolder.StartsWith("~/"))
            {
                m_rootFolder = HostingEnvironment.MapPath(m_rootFolder);
            }
            CheckRootFolder();
            // A fresh Guid gives each instance its own temp file, for example FILE_<guid>.TMP in
            // the system temp folder, so concurrent POSTs do not share a buffer.
            m_tempFilePath = Path.Combine(Path.GetTempPath(),
                string.Format("FILE_{0}.TMP", Guid.NewGuid()));
        }

        public void Dispose()
        {
            // Nothing happens when no POST cached an entity, so read and non-POST write requests
            // leave no temp file to handle.
            if (m_cachedEntity != null)
            {
                string tmpEntityFilePath = GetEntityFilePath(m_cachedEntity);
                ObjectStateEntry tmpCachedEntityObjectStateEntry =
                    m_objectContext.ObjectStateManager.GetObjectStateEntry(m_cachedEntity);
                // Unchanged means the context holds the new entity as saved, so the uploaded bytes
                // are moved into place, overwriting any existing file.
                if (tmpCachedEntityObjectStateEntry.State == System.Data.Entity.EntityState.Unchanged)
                {
                    File.Copy(m_tempFilePath, tmpEntityFilePath, true);
                    File.Delete(m_tempFilePath);
                }
                else
                {
                    // A failure to detach the unsaved entity is swallowed so that the 500 below is
                    // still raised; the temp file is removed on this branch either way.
                    try
                    {
                        m_objectContext.DeleteObject(m_cachedEntity);
                    }
                    catch
                    { }
                    File.Delete(m_tempFilePath);
                    throw CreateException(500, "The file '{0}' could not be saved.",
                        tmpEntityFilePath);
                }
            }
        }

        public void DeleteStream(object entity,
            DataServiceOperationContext operationContext)
        {
            // Every stream method starts with this cast check, because the path and content type
            // are derived from IEntityHasStream members.
            IEntityHasStream tmpEntityHasStream = entity as IEntityHasStream;
            if (tmpEntityHasStream == null)
            {
                throw CreateException(500, "Entity type '{0}' does not implement IEntityHasStream interface.",
                    entity.GetType().FullName);
            }
            // GetEntityFilePath also rejects paths that leave the entity folder (400), so a bad
            // PATH fails before anything is deleted.
            string tmpEntityFilePath = GetEntityFilePath(tmpEntityHasStream);
            try
            {
                // A missing file counts as already deleted, and only IOException is wrapped below;
                // other exceptions from File.Delete propagate unchanged.
                if (!File.Exists(tmpEntityFilePath))
                {
                    return;
                }
                File.Delete(tmpEntityFilePath);
            }
            catch (IOException err)
            {
                throw new DataServiceException(string.Format(
                    "Delete stream file '{0}' failed.", tmpEntityFilePath), err);
            }
        }

        public Stream GetReadStream(object entity, string etag,
            bool? checkETagForEquality,
            DataServiceOperationContext operationContext)
        {
            // Any ETag check, whether equal or not-equal, is refused with 400, because
            // GetStreamETag never issues an ETag.
            if (checkETagForEquality != null)
            {
                throw new DataServiceException(400,
                    "This service does not support the ETag header for a media resource.");
            }
            IEntityHasStream tmpEntityHasStream = entity as IEntityHasStream;
            if (tmpEntityHasStream == null)
            {
                throw CreateException(500, "Entity type '{0}' does not implement IEntityHasStream interface.",
                    entity.GetType().FullName);
            }
            string tmpEntityFilePath = GetEntityFilePath(tmpEntityHasStream);
            if (!File.Exists(tmpEntityFilePath))
            {
                throw CreateException(500, "The file '{0}' could not be found.",
                    tmpEntityFilePath);
            }
            // The caller owns the returned stream; FileShare.ReadWrite lets the file be read while
            // another request holds it open for writing.
            return new FileStream(tmpEntityFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        public Uri GetReadStreamUri(object entity,
            DataServiceOperationContext operationContext)
        {
            // Returning null means the content is streamed through GetReadStream instead of being
            // served from a separate URI.
            return null;
        }

        public string GetStreamContentType(object entity,
            DataServiceOperationContext operationContext)
        {
            IEntityHasStream tmpEntityHasStream = entity as IEntityHasStream;
            if (tmpEntityHasStream == null)
            {
                throw CreateException(500, "Entity type '{0}' does not implement IEntityHasStream interface.",
                    entity.GetType().FullName);
            }
            // The type comes only from the PATH extension, ignoring case: "docs/A.PNG" gives
            // image/png, and "docs/a.pdf" gives application/octet-stream.
            return GetContentTypeFromFileName(tmpEntityHasStream.PATH);
        }

        public string GetStreamETag(object entity,
            DataServiceOperationContext operationContext)
        {
            return null;
        }

        public Stream GetWriteStream(object entity, string etag,
            bool? checkETagForEquality,
            DataServiceOperationContext operationContext)
        {
            if (checkETagForEquality != null)
            {
                throw new DataServiceException(400, "This provider does not support ETags associated with BLOBs");
            }
            IEntityHasStream tmpEntityHasStream = entity as IEntityHasStream;
            if (tmpEntityHasStream == null)
            {
                throw CreateException(500, "Entity type '{0}' does not implement IEntityHasStream interface.",
                    entity.GetType().FullName);
            }
            // A POST creates a new entity that has not been saved yet, so its bytes are buffered
            // in the temp file until Dispose checks the save.
            if (operationContext.RequestMethod == "POST")
            {
                HandleEntityForPostRequest(tmpEntityHasStream, operationContext);
                // Only one entity is cached, so a second POST on the same instance would replace
                // the first one before Dispose.
                m_cachedEntity = tmpEntityHasStream;
                return new FileStream(m_tempFilePath, FileMode.OpenOrCreate);
            }
            else
            {
                // Other write methods target an existing entity and truncate or create its final
                // file directly through FileMode.Create.
                return new FileStream(GetEntityFilePath(tmpEntityHasStream),
                    FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            }
        }

        private void HandleEntityForPostRequest(IEntityHasStream entityObject,
            DataServiceOperationContext operationContext)
        {
            // The Slug header carries hex text, turned into bytes by Utils.FromHexString and read
            // as UTF-8. Its content is colon-separated: file number, relative path, then one value
            // for each further required field, in order.
            string tmpSlug = operationContext.RequestHeaders["Slug"];
            if (string.IsNullOrEmpty(tmpSlug))
            {
                throw new DataServiceException(500, "Internal Server Error: the Slug header is empty.");
            }
            byte[] tmpSlugBytes = Utils.FromHexString(tmpSlug);
            string tmpSlugContent = System.Text.Encoding.UTF8.GetString(tmpSlugBytes);
            System.Collections.Generic.List<string> tmpSlugFieldList = entityObject.RequiredFields.ToList();
            int tmpSlugFieldCount = tmpSlugFieldList.Count();
            // Because ':' is the separator, no field value can contain a colon, and any items
            // beyond those consumed are ignored.
            string[] tmpSlugItems = tmpSlugContent.Split(new char[] { ':' });
            if (tmpSlugItems.Length < tmpSlugFieldCount)
            {
                throw CreateException(500, "Internal Server Error: the Slug header '{0}' is invalid.", tmpSlugContent);
            }
            decimal tmpFileNo = 0;
            string tmpFilePath = tmpSlugItems[1];
            // Example: Slug text "12:docs/a.png:Main" with RequiredFields FILE_NO, FILE_ID, NAME
            // gives FILE_NO 12, FILE_ID "a", PATH "docs/a.png", and then NAME "Main" through the
            // loop below.
            if (!decimal.TryParse(tmpSlugItems[0], out tmpFileNo) || string.IsNullOrEmpty(tmpFilePath))
            {
                throw CreateException(500, "Internal Server Error: the Slug header '{0}' is invalid.", tmpSlugContent);
            }
            entityObject.FILE_NO = tmpFileNo;
            entityObject.FILE_ID = Path.GetFileNameWithoutExtension(tmpFilePath);
            entityObject.PATH = tmpFilePath;
            // Called only for its side effects: it throws 400 if PATH escapes the entity folder
            // and creates the parent directory; the returned path is discarded.
            GetEntityFilePath(entityObject);
            // The remaining required fields map by position to the Slug items from index 2 onward,
            // so their order in RequiredFields must match the order in the Slug.
            if (tmpSlugFieldCount > 2)
            {
                tmpSlugFieldList.Remove("FILE_NO");
                tmpSlugFieldList.Remove("FILE_ID");
                for (int i = 0; i < tmpSlugFieldList.Count; i++)
                {
                    HandleEntityExtraRequiredField(entityObject, tmpSlugFieldList[i], tmpSlugItems[2 + i]);
                }
            }
        }

        private void HandleEntityExtraRequiredField(IEntityHasStream entityObject, string fieldName,
            string fieldValue)
        {
            try
            {
                Type tmpEntityObjectType = entityObject.GetType();
                // Public instance properties, including inherited ones, are matched by exact name;
                // a missing property leaves this null, and the resulting exception ends in the
                // catch below.
                PropertyInfo tmpEntityPropertyInfo = tmpEntityObjectType.GetProperty(fieldName,
                    BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.Instance);
                Type tmpEntityPropertyType = tmpEntityPropertyInfo.PropertyType;
                // Only exact types match, so a nullable property such as decimal? falls through to
                // NotSupportedException. The Convert calls parse with the current culture.
                if (tmpEntityPropertyType == typeof(decimal))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, Convert.ToDecimal(fieldValue), null);
                }
                else if (tmpEntityPropertyType == typeof(string))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, fieldValue, null);
                }
                else if (tmpEntityPropertyType == typeof(bool))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, Convert.ToBoolean(fieldValue), null);
                }
                else if (tmpEntityPropertyType == typeof(sbyte))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, Convert.ToSByte(fieldValue), null);
                }
                else if (tmpEntityPropertyType == typeof(byte))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, Convert.ToByte(fieldValue), null);
                }
                else if (tmpEntityPropertyType == typeof(short))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, Convert.ToInt16(fieldValue), null);
                }
                else if (tmpEntityPropertyType == typeof(ushort))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, Convert.ToUInt16(fieldValue), null);
                }
                else if (tmpEntityPropertyType == typeof(int))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, Convert.ToInt32(fieldValue), null);
                }
                else if (tmpEntityPropertyType == typeof(uint))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, Convert.ToUInt32(fieldValue), null);
                }
                else if (tmpEntityPropertyType == typeof(long))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, Convert.ToInt64(fieldValue), null);
                }
                else if (tmpEntityPropertyType == typeof(ulong))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, Convert.ToUInt64(fieldValue), null);
                }
                else if (tmpEntityPropertyType == typeof(float))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, Convert.ToSingle(fieldValue), null);
                }
                else if (tmpEntityPropertyType == typeof(double))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, Convert.ToDouble(fieldValue), null);
                }
                else if (tmpEntityPropertyType == typeof(DateTime))
                {
                    tmpEntityPropertyInfo.SetValue(entityObject, Convert.ToDateTime(fieldValue), null);
                }
                else if (tmpEntityPropertyType == typeof(byte[]))
                {
                    // A byte[] field is given in hex within the Slug and converted with the same
                    // Utils.FromHexString used for the header itself.
                    tmpEntityPropertyInfo.SetValue(entityObject, Utils.FromHexString(fieldValue), null);
                }
                else
                {
                    throw new NotSupportedException(string.Format("Field of type '{0}' not supported.",
                        tmpEntityPropertyType.FullName));
                }
            }
            catch (Exception err)
            {
                // Every failure, including an unsupported type or a bad conversion, is rewrapped
                // with the field name, entity type and raw value.
                throw new DataServiceException(string.Format("Handle required field '{0}' of entity type '{1}' with value '{2}' failed.",
                    fieldName, entityObject.GetType().FullName, fieldValue), err);
            }
        }

        #region IDataServiceStreamProvider Members

        public string ResolveType(string entitySetName,
            DataServiceOperationContext operationContext)
        {
            // EntitySetName额外增加后缀“_FILE”避免与Entity类相同
            if (entitySetName.EndsWith("_FILE") || entitySetName.EndsWith("_IMAGE"))
            {
                // Example: "DOC_FILE" resolves to "PrilaRo.Mes.DataModel.DOC_FILE"; sets without a
                // "_FILE" or "_IMAGE" suffix get null.
                return ("PrilaRo.Mes.DataModel." + entitySetName);
            }
            else
            {
                return null;
            }
        }

        #endregion

        /// <summary>
        /// 缓冲大小，默认为64K
        /// </summary>
        public int StreamBufferSize
        {
            get
            {
                // 65536 bytes.
                return 1024 * 64;
            }
        }

        #region Private Functions

        /// <summary>
        /// 获取文件实体对应的文件绝对路径
        /// </summary>
        /// <param name="entity">文件实体对象</param>
        /// <returns>文件绝对路径</returns>
        private string GetEntityFilePath(IEntityHasStream entity)
        {
            // The folder is named after the actual entity class, never the EF proxy, so files for
            // one entity type always share a folder.
            string tmpEntityFolder = Path.GetFullPath(Path.Combine(m_rootFolder,
                GetActualEntityType(entity).Name));
            // GetFullPath resolves ".." segments, and Path.Combine returns PATH itself when PATH
            // is rooted, so both cases are caught by the prefix check below.
            string rtnValue = Path.GetFullPath(Path.Combine(tmpEntityFolder, entity.PATH));
            // The trailing separator stops a sibling folder from passing. With root C:\R and type
            // DOC_FILE, a PATH resolving to C:\R\DOC_FILE2\x fails against C:\R\DOC_FILE\, and so
            // does "..\x", which resolves to C:\R\x.
            string tmpEntityFolderPrefix = tmpEntityFolder.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? tmpEntityFolder : tmpEntityFolder + Path.DirectorySeparatorChar;
            if (!rtnValue.StartsWith(tmpEntityFolderPrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw CreateException(400, "The file path '{0}' is invalid.", entity.PATH);
            }
            string tmpRealParentFolder = Path.GetDirectoryName(rtnValue);
            if (!Directory.Exists(tmpRealParentFolder))
            {
                // A failure to create the directory is swallowed here; it surfaces later when the
                // file itself is opened for writing.
                try
                {
                    Directory.CreateDirectory(tmpRealParentFolder);
                }
                catch (Exception)
                { }
            }
            return rtnValue;
        }

        /// <summary>
        /// 获取实际的类型，如果是动态代理类型的话获取其父类类型
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns>实体对象类型</returns>
        private static Type GetActualEntityType(object entity)
        {
            if (entity == null) return null;
            Type rtnValue = entity.GetType();
            // EF generates lazy-loading proxy classes in this namespace that derive from the real
            // entity class, so the base type gives the entity's own name.
            if (rtnValue.Namespace == "System.Data.Entity.DynamicProxies")
            {
                return (rtnValue.BaseType ?? rtnValue);
            }
            return rtnValue;
        }

        private void CheckRootFolder()
        {
            // The root path is replaced by the value from Utils.GetAbsoluteDirectoryPath, and the
            // prefix check in GetEntityFilePath compares against this value.
            m_rootFolder = Utils.GetAbsoluteDirectoryPath(m_rootFolder, true, true, true);
        }

        private static DataServiceException CreateException(int statusCode,
            string message, params object[] args)
        {
            // string.Format runs only when arguments are given, so a message without arguments is
            // passed through unchanged.
            if (args != null && args.Length > 0)
            {
                string tmpMessage = string.Format(message, args);
                return new DataServiceException(statusCode, tmpMessage);
            }
            else
            {
                return new DataServiceException(statusCode, message);
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// 根据FileName得出对应的内容类型
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns>内容类型</returns>
        public static string GetContentTypeFromFileName(string fileName)
        {
            string tmpFileExt = Path.GetExtension(fileName);
            // The extension is lowercased before matching, so ".JPG" and ".jpg" both give
            // image/jpeg; an empty extension falls to the default.
            switch (tmpFileExt.ToLower())
            {
                case ".jpeg": return "image/jpeg";
                case ".jpg": return "image/jpeg";
                case ".gif": return "image/gif";
                case ".png": return "image/png";
                case ".tiff": return "image/tiff";
                case ".bmp": return "image/bmp";
                default: return "application/octet-stream";
            }
        }

        #endregion

        #region Members

        /// <summary>
        /// Base folder for all entity files, set in the constructor and normalized by
        /// CheckRootFolder.
        /// </summary>
        private string m_rootFolder;
        /// <summary>
        /// Per-instance buffer file for POST uploads, copied to the final path or deleted in
        /// Dispose.
        /// </summary>
        private string m_tempFilePath;
        /// <summary>
        /// Set only by a POST in GetWriteStream and consumed by Dispose.
        /// </summary>
        private IEntityHasStream m_cachedEntity;
        private PPEntities m_context;
        /// <summary>
        /// Used in Dispose for ObjectStateManager lookups and DeleteObject.
        /// </summary>
        private ObjectContext m_objectContext;

        #endregion
    }
}
