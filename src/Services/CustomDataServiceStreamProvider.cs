/*
 * Stores the files attached to WCF Data Services entities under a root folder, in one subfolder
 * per entity class, at each entity's PATH. On a POST, GetWriteStream first fills FILE_NO, FILE_ID,
 * PATH and any extra required fields from the Slug header. It then returns a stream over a private
 * temporary file and remembers the entity. Dispose checks whether that entity was saved: if so,
 * the temporary file is copied to the final path; if not, the entity is removed from the context
 * and an error is thrown. Reads, deletes and content types all find the file the same way, through
 * GetEntityFullPath, which rejects any PATH that leads outside the entity's folder.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Data.Services;
using System.Data.Services.Providers;
using System.IO;
using System.Web;
using System.Web.Configuration;
using System.Web.Hosting;
using PrilaRo.Mes.CustomDataModel;
using System.Data.Entity.Infrastructure;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// The temporary file path and the cached entity belong to the instance, which is what ties a
    /// POST upload to the later Dispose call on the same instance.
    /// </summary>
    class CustomDataServiceStreamProvider : IDataServiceStreamProvider, IDisposable
    {
        /// <summary>
        /// Root folder of all entity stream files.
        /// </summary>
        private string m_rootFolder;

        /// <summary>
        /// The full path of temporary file.
        /// </summary>
        private string m_tempFilePath;

        /// <summary>
        /// The last page-added entity having stream.
        /// </summary>
        private IEntityHasStream m_cachedEntity;

        /// <summary>
        /// Data service context object.
        /// </summary>
        private CustomEntities m_context;

        /// <summary>
        /// The context of data services.
        /// </summary>
        private ObjectContext m_objectContext;

        /// <summary>
        /// Initialize a new CustomDataServiceStreamProvider instance.
        /// </summary>
        /// <param name="context">The context of data services.</param>
        public CustomDataServiceStreamProvider(CustomEntities context)
        {
            m_context = context;
            // Dispose reads ObjectStateManager entries and calls DeleteObject through this
            // ObjectContext, which is reached by casting to IObjectContextAdapter.
            m_objectContext = ((IObjectContextAdapter) m_context).ObjectContext;
            // The root comes from the DataServiceStreamRootFolder app setting. An empty or absent
            // value falls back to the application-relative ~/Desktop/Files, and a value starting
            // with "~/" is mapped from the application root. Any other value goes on unchanged to
            // CheckRootFolder.
            m_rootFolder = WebConfigurationManager.AppSettings["DataServiceStreamRootFolder"];
            if (string.IsNullOrEmpty(m_rootFolder))
            {
                m_rootFolder = HostingEnvironment.MapPath("~/Desktop/Files");
            }
            else if (m_rootFolder.StartsWith("~/"))
            {
                m_rootFolder = HostingEnvironment.MapPath(m_rootFolder);
            }
            CheckRootFolder();
            // A new GUID for each instance gives every provider its own temporary file in the
            // system temp folder, so concurrent uploads do not write into one file.
            m_tempFilePath = Path.Combine(Path.GetTempPath(), string.Format("FILE_{0}.TMP", Guid.NewGuid()));
        }

        public void Dispose()
        {
            // Only a POST sets m_cachedEntity, so reads, deletes and updates of existing files
            // skip this block entirely.
            if(m_cachedEntity != null)
            {
                string filePath = GetEntityFilePath(m_cachedEntity);
                ObjectStateEntry state = m_objectContext.ObjectStateManager.GetObjectStateEntry(m_cachedEntity);
                // Unchanged means the added entity was saved before the provider was disposed;
                // only then is the upload moved into place, overwriting any file already at that
                // path. For example, PATH "a.png" on an ORDER_FILE entity copies the temp file to
                // root\ORDER_FILE\a.png.
                if (state.State == System.Data.Entity.EntityState.Unchanged)
                {
                    File.Copy(m_tempFilePath, filePath, true);
                    File.Delete(m_tempFilePath);
                }
                else
                {
                    try
                    {
                        // Any other state, such as Added, means the entity was not saved. The
                        // entity is dropped from the context, and a failure of that removal is
                        // ignored. The temp file is deleted before the 500 error is raised, so the
                        // upload is not kept.
                        m_objectContext.DeleteObject(m_cachedEntity);
                    }
                    catch
                    {

                    }
                    File.Delete(m_tempFilePath);
                    // HTTP status code 500/501 means internal server error.
                    throw CreateException(500, "The file '{0}' could not be saved.", filePath); 
                }
            }
        }

        /// <summary>
        /// Delete a stream file of an entity.
        /// </summary>
        /// <param name="entity">Entity to delete.</param>
        /// <param name="operationContext"></param>
        public void DeleteStream(object entity, DataServiceOperationContext operationContext)
        {
            // Every stream method needs IEntityHasStream, because the file location is built from
            // the entity's PATH; other entity types get a 500.
            IEntityHasStream filableEntity = entity as IEntityHasStream;
            if (filableEntity == null)
            {
                // HTTP status code 500/501 means internal server error.
                throw CreateException(500, "Entity type '{0}' does not implement IEntityHasStream interface.",
                    entity.GetType().FullName);
            }

            string filePath = GetEntityFilePath(filableEntity);
            try
            {
                // A missing file is not an error: deleting an entity still succeeds when it never
                // had a stored file.
                if (!File.Exists(filePath))
                {
                    return;
                }

                File.Delete(filePath);
            }
            catch (IOException ex)
            {
                // Only IOException is wrapped, and the message keeps the file path; other failures
                // pass through unchanged.
                throw new DataServiceException(string.Format("Delete stream file '{0}' failed.", filePath), ex);
            }
        }

        /// <summary>
        /// Get a file stream of an entity.
        /// </summary>
        /// <param name="entity">The entity to get.</param>
        /// <param name="etag">Entity tag of an entity. This is ignored in this implementation</param>
        /// <param name="checkETagForEquality"></param>
        /// <param name="operationContext">Data service operation context.</param>
        /// <returns>The file stream.</returns>
        public Stream GetReadStream(object entity, string etag, bool? checkETagForEquality, DataServiceOperationContext operationContext)
        {
            // GetStreamETag always returns null, so there is never an ETag to compare. Any
            // conditional request arrives here as a non-null flag and is refused with 400.
            if (checkETagForEquality != null)
            {
                throw new DataServiceException(400, "This service does not support the ETag header for a media resource.");
            }
            IEntityHasStream filableEntity = entity as IEntityHasStream;
            if (filableEntity == null)
            {
                // HTTP status code 500/501 means internal server error.
                throw CreateException(500, "Entity type '{0}' does not implement IEntityHasStream interface.",
                    entity.GetType().FullName);
            }

            // GetEntityFilePath also creates the entity's folder when it is missing, so even a
            // read can create an empty folder before the existence check fails with 500.
            string filePath = GetEntityFilePath(filableEntity);
            if (!File.Exists(filePath))
            {
                // HTTP status code 500/501 means internal server error.
                throw CreateException(500, "The file '{0}' could not be found.", filePath);
            }

            // FileShare.ReadWrite lets another request write to the same file while this stream is
            // open for reading; the data service disposes the returned stream after sending it.
            return new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        /// <summary>
        /// Get the URI that can be used to get a file stream of an entity.
        /// </summary>
        /// <param name="entity">The entity to get.</param>
        /// <param name="operationContext">Data service operation context.</param>
        /// <returns>The URI of file.</returns>
        public Uri GetReadStreamUri(object entity, DataServiceOperationContext operationContext)
        {
            // Returning null leaves the address of the media resource to the data service's
            // default for the entity.
            return null;
        }

        /// <summary>
        /// Get content type of file of an entity.
        /// </summary>
        /// <param name="entity">The entity to get stream from.</param>
        /// <param name="operationContext">Data service operation context.</param>
        /// <returns>The content type of stream.</returns>
        public string GetStreamContentType(object entity, DataServiceOperationContext operationContext)
        {
            IEntityHasStream filableEntity = entity as IEntityHasStream;
            if (filableEntity == null)
            {
                // HTTP status code 500/501 means internal server error.
                throw CreateException(500, "Entity type '{0}' does not implement IEntityHasStream interface.",
                    entity.GetType().FullName);
            }

            // The media type is chosen from the extension of PATH alone; the file's contents are
            // never read.
            return GetContentTypeFromFileName(filableEntity.PATH);
        }

        public string GetStreamETag(object entity, DataServiceOperationContext operationContext)
        {
            // Returning null means media resources carry no ETag, which matches GetReadStream and
            // GetWriteStream refusing ETag checks.
            return null;
        }

        /// <summary>
        /// The data service writes the request body into the returned stream, and where that stream
        /// points depends on whether the entity is new.
        /// </summary>
        public Stream GetWriteStream(object entity, string etag, bool? checkETagForEquality, DataServiceOperationContext operationContext)
        {
            if(checkETagForEquality != null)
            {
                throw new DataServiceException(400, "This provider does not support ETags associated with BLOBs");
            }

            IEntityHasStream filableEntity = entity as IEntityHasStream;
            if (filableEntity == null)
            {
                // HTTP status code 500/501 means internal server error.
                throw CreateException(500, "Entity type '{0}' does not implement IEntityHasStream interface.",
                    entity.GetType().FullName);
            }

            // Entity is stored in a stream with its ObjectStateEntry state set to EntityState.Added
            if (operationContext.RequestMethod == "POST")
            {
                // A POST creates a new entity that is not yet saved. The Slug header fills its key
                // and path fields, and the entity is cached for Dispose. The body goes to the
                // temporary file rather than the final path, which is written only once the save
                // is known to have succeeded. Any other method writes straight to the existing
                // entity's file.
                HandleEntityForPostRequest(filableEntity, operationContext);
                m_cachedEntity = filableEntity;
                return new FileStream(m_tempFilePath, FileMode.OpenOrCreate);
            }

            // Entity has been stored already with an ObjectStateEntry state set to EntityState.Unchanged
            return new FileStream(GetEntityFilePath(filableEntity), FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
        }

        /// <summary>
        /// Handle entity sent from HTTP POST request.
        /// Slug header in HTTP always has byte type, and it contains [FILE_NO][: PATH][: REQUIRED_FIELDS].
        /// </summary>
        /// <param name="entityObject">The entity to handle.</param>
        /// <param name="operationContext">The data service operation context.</param>
        private void HandleEntityForPostRequest(IEntityHasStream entityObject, DataServiceOperationContext operationContext)
        {
            string slugString = operationContext.RequestHeaders["Slug"];
			// An empty or missing Slug is refused before decoding, because FILE_NO and PATH come
			// only from this header.
			if(string.IsNullOrEmpty(slugString))
			{
                // HTTP status code 500/501 means internal server error.
				throw new DataServiceException(500, "Internal Server Error: the Slug header is empty.");
			}
            // The header value is passed through Utils.FromHexString, and the bytes that result
            // are read as UTF-8 text.
            byte[] byteBuffer = Utils.FromHexString(slugString);
            string slug = Encoding.UTF8.GetString(byteBuffer);
            
            // Construct the list of required fields.
            List<string> requiredFields = entityObject.RequiredFields.ToList();
            int requiredFieldCount = requiredFields.Count; // At least two fields are FILE_NO and FILE_ID.
            // Example: decoded text "12:docs/a.png:5" with RequiredFields FILE_NO, FILE_ID and
            // LINE_NO splits into "12", "docs/a.png" and "5", and three parts meet the count of
            // three. The split happens at every colon, so neither the path nor a field value can
            // contain a colon without shifting the later parts.
            string[] slugParts = slug.Split(':');
            if(slugParts.Length < requiredFieldCount)
            {
                // HTTP status code 500/501 means internal server error.
                throw CreateException(500, "Internal Server Error: the Slug header '{0}' is invalid.", slug);
            }

            decimal fileNo = 0;
            string path = slugParts[1];
            // The first part must parse as a decimal in the current culture, and the second must
            // be non-empty; in the example, fileNo becomes 12 and path becomes "docs/a.png".
            if(!decimal.TryParse(slugParts[0], out fileNo) || string.IsNullOrEmpty(path))
            {
                // HTTP status code 500/501 means internal server error.
                throw CreateException(500, "Internal Server Error: the Slug header '{0}' is invalid.", slug);
            }

            entityObject.FILE_NO = fileNo;
            // FILE_ID is the file name without its folder or extension, which is "a" for
            // "docs/a.png".
            entityObject.FILE_ID = Path.GetFileNameWithoutExtension(path);
            entityObject.PATH = path;
            // The return value is discarded, because the call runs only for its check: a PATH that
            // leads outside the entity's folder is refused with 400 before any byte is written.
            GetEntityFullPath(entityObject);
            // FILE_NO and FILE_ID are already set from the first two parts. The other required
            // names are paired, in list order, with the parts from the third onward, so in the
            // example LINE_NO receives "5". Any extra parts are ignored.
            if (requiredFieldCount > 2)
            {
                requiredFields.Remove("FILE_NO");
                requiredFields.Remove("FILE_ID");
                for (int i = 0; i < requiredFields.Count; i++)
                {
                    HandleEntityExtraRequiredField(entityObject, requiredFields[i], slugParts[2 + i]);
                }
            }
        }

        /// <summary>
        /// Handle extra required field of entity.
        /// </summary>
        /// <param name="entityObject">The entity to handle.</param>
        /// <param name="fieldName">The name of field.</param>
        /// <param name="fieldValue">The string value of field.</param>
        private void HandleEntityExtraRequiredField(IEntityHasStream entityObject, string fieldName,
            string fieldValue)
        {
            try
            {
                Type entityType = entityObject.GetType();
                // The property is looked up by name among public instance properties. A name with
                // no such property leaves fieldProperty null, and the error that follows is
                // wrapped below like any other.
                PropertyInfo fieldProperty = entityType.GetProperty(fieldName,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
                Type fieldType = fieldProperty.PropertyType;

                // Types are compared exactly, so a nullable property such as decimal?, or an enum,
                // falls to the unsupported branch. Conversions use the current culture, so whether
                // "1.5" parses as a decimal depends on the server's decimal separator.
                if (fieldType == typeof(decimal))
                {
                    fieldProperty.SetValue(entityObject, Convert.ToDecimal(fieldValue), null);
                }
                else if (fieldType == typeof(string))
                {
                    fieldProperty.SetValue(entityObject, fieldValue, null);
                }
                else if (fieldType == typeof(bool))
                {
                    fieldProperty.SetValue(entityObject, Convert.ToBoolean(fieldValue), null);
                }
                else if (fieldType == typeof(sbyte))
                {
                    fieldProperty.SetValue(entityObject, Convert.ToSByte(fieldValue), null);
                }
                else if (fieldType == typeof(byte))
                {
                    fieldProperty.SetValue(entityObject, Convert.ToByte(fieldValue), null);
                }
                else if (fieldType == typeof(short))
                {
                    fieldProperty.SetValue(entityObject, Convert.ToInt16(fieldValue), null);
                }
                else if (fieldType == typeof(ushort))
                {
                    fieldProperty.SetValue(entityObject, Convert.ToUInt16(fieldValue), null);
                }
                else if (fieldType == typeof(int))
                {
                    fieldProperty.SetValue(entityObject, Convert.ToInt32(fieldValue), null);
                }
                else if (fieldType == typeof(uint))
                {
                    fieldProperty.SetValue(entityObject, Convert.ToUInt32(fieldValue), null);
                }
                else if (fieldType == typeof(long))
                {
                    fieldProperty.SetValue(entityObject, Convert.ToInt64(fieldValue), null);
                }
                else if (fieldType == typeof(ulong))
                {
                    fieldProperty.SetValue(entityObject, Convert.ToUInt64(fieldValue), null);
                }
                else if (fieldType == typeof(float))
                {
                    fieldProperty.SetValue(entityObject, Convert.ToSingle(fieldValue), null);
                }
                else if (fieldType == typeof(double))
                {
                    fieldProperty.SetValue(entityObject, Convert.ToDouble(fieldValue), null);
                }
                else if (fieldType == typeof(DateTime))
                {
                    fieldProperty.SetValue(entityObject, Convert.ToDateTime(fieldValue), null);
                }
                else if (fieldType == typeof(byte[]))
                {
                    // Byte array values are decoded with the same Utils.FromHexString call that
                    // the Slug header goes through.
                    fieldProperty.SetValue(entityObject, Utils.FromHexString(fieldValue), null);
                }
                else
                {
                    throw new NotSupportedException(string.Format("Field of type '{0}' not supported.", fieldType.FullName));
                }
            }
            catch (Exception ex)
            {
                // Any failure, from a missing property to a value such as "abc" for an int, is
                // rethrown as a single DataServiceException. It names the field, the entity type
                // and the raw value, and keeps the original error as the inner exception.
                throw new DataServiceException(
                    string.Format("Handle required field '{0}' of entity type '{1}' with value '{2}' failed.",
                        fieldName, entityObject.GetType().FullName, fieldValue), ex);
            }
        }

        public string ResolveType(string entitySetName, DataServiceOperationContext operationContext)
        {
            // An entity set whose name ends with _FILE or _IMAGE resolves to a type name made by
            // adding the namespace prefix, so ORDER_FILE becomes PrilaRo.Mes.DataModel.ORDER_FILE.
            // Every other set gets null.
            if (entitySetName.EndsWith("_FILE") || entitySetName.EndsWith("_IMAGE"))
            {
                return "PrilaRo.Mes.DataModel." + entitySetName;
            }
            return null;
        }

        /// <summary>
        /// Gets the size of the stream copy buffer in bytes.
        /// </summary>
        public int StreamBufferSize
        {
            // 65536 bytes (64 KiB) is the buffer the data service uses when it copies between the
            // request or response and the file streams.
            get { return 65536; }
        }

        private void CheckRootFolder()
        {
            // The configured root is replaced by the value Utils.GetAbsoluteDirectoryPath returns,
            // and all later paths are built from it.
            m_rootFolder = Utils.GetAbsoluteDirectoryPath(m_rootFolder, true, true, true);
        }

        private string GetEntityFullPath(IEntityHasStream entity)
        {
            // Example: with root R, entity class ORDER_FILE and PATH "docs/a.png", typeFolder is
            // R\ORDER_FILE and the full path is R\ORDER_FILE\docs\a.png. GetFullPath resolves ".."
            // segments, so PATH "..\x.png" becomes R\x.png and fails the check below.
            string typeFolder = Path.GetFullPath(Path.Combine(m_rootFolder, GetActualEntityType(entity).Name));
            string fileFullPath = Path.GetFullPath(Path.Combine(typeFolder, entity.PATH));
            // The prefix always ends in exactly one separator. This stops a sibling folder such as
            // R\ORDER_FILE2 from passing for R\ORDER_FILE, and it also refuses a PATH that
            // resolves to the folder itself.
            string folderPrefix = typeFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                + Path.DirectorySeparatorChar;
            // Case is ignored in the comparison. A rooted PATH replaces the folder in
            // Path.Combine, so it is refused unless it lies inside the folder.
            if (!fileFullPath.StartsWith(folderPrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw CreateException(400, "The file path '{0}' is invalid.", entity.PATH);
            }
            return fileFullPath;
        }

        private string GetEntityFilePath(IEntityHasStream entity)
        {
            // Every file operation calls this method; unlike GetEntityFullPath, it also makes sure
            // the parent folder exists.
            string fileFullPath = GetEntityFullPath(entity);
            string dir = Path.GetDirectoryName(fileFullPath);
            if(!Directory.Exists(dir))
            {
                try
                {
                    // A failure to create the folder is swallowed here, so the next operation that
                    // needs the folder meets it missing.
                    Directory.CreateDirectory(dir);
                }
                catch(Exception)
                {
                    
                }
            }
            return fileFullPath;
        }

        /// <summary>
        /// Entity Framework may create entities as runtime proxy subclasses. Taking the base type
        /// keeps the folder name equal to the entity class name rather than the generated proxy
        /// name.
        /// </summary>
        private static Type GetActualEntityType(object entity)
        {
            if (entity == null) return null;
            Type entityType = entity.GetType();
            // Dynamic data proxies are types which do not use the original entity namespace.
            if (entityType.Namespace == "System.Data.Entity.DynamicProxies")
            {
                // By convention, the base type is the actual entity type
                return entityType.BaseType ?? entityType;
            }
            return entityType;
        }

        /// <summary>
        /// CreateException helper-method.
        /// </summary>
        /// <param name="statusCode">The status code.</param>
        /// <param name="message">The exception message.</param>
        /// <param name="args">Format arguments.</param>
        /// <returns></returns>
        private static DataServiceException CreateException(int statusCode, string message, params object[] args)
        {
            // Formatting only when arguments are given means a literal message containing braces
            // never goes through string.Format, which would throw on them.
            if (args != null && args.Length > 0)
            {
                string errorMessage = string.Format(message, args);
                return new DataServiceException(statusCode, errorMessage);
            }
            else
            {
                return new DataServiceException(statusCode, message);
            }
        }

        /// <summary>
        /// Gets the content type for the given file name.
        /// </summary>
        /// <param name="fileName">the file name - including the extension.</param>
        /// <returns>the mime type of the file which includes file name</returns>
        public static string GetContentTypeFromFileName(string fileName)
        {
            // Matching ignores case, so "A.JPG" gives image/jpeg. A name with no extension, or
            // with an unlisted one such as ".pdf", gets application/octet-stream.
            string extension = Path.GetExtension(fileName);
            switch (extension.ToLower())
            {
                case ".jpeg":
                    return "image/jpeg";
                case ".jpg":
                    return "image/jpeg";
                case ".gif":
                    return "image/gif";
                case ".png":
                    return "image/png";
                case ".tiff":
                    return "image/tiff";
                case ".bmp":
                    return "image/bmp";
                default:
                    return "application/octet-stream";
            }
        }
    }
}
