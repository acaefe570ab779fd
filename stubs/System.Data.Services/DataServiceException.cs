/*
 * Stand-in for WCF Data Services (System.Data.Services): the exception types a data service
 * throws and handles, and the stream provider interface for media resources.
 */
using System.IO;
using System.Net;

namespace System.Data.Services
{
    /// <summary>An error answered with an HTTP status code.</summary>
    public class DataServiceException : InvalidOperationException
    {
        public DataServiceException(string message)
            : this(500, message)
        {
        }

        public DataServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
            StatusCode = 500;
        }

        public DataServiceException(int statusCode, string message)
            : base(message)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; private set; }
    }

    /// <summary>The exception handed to DataService.HandleException, which may replace it.</summary>
    public class HandleExceptionArgs
    {
        internal HandleExceptionArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; set; }
    }

    /// <summary>The request a data service is processing.</summary>
    public sealed class DataServiceOperationContext
    {
        internal DataServiceOperationContext(Uri absoluteRequestUri, string requestMethod, WebHeaderCollection requestHeaders)
        {
            AbsoluteRequestUri = absoluteRequestUri;
            RequestMethod = requestMethod;
            RequestHeaders = requestHeaders;
        }

        public Uri AbsoluteRequestUri { get; private set; }

        public string RequestMethod { get; private set; }

        public WebHeaderCollection RequestHeaders { get; private set; }
    }
}

namespace System.Data.Services.Providers
{
    /// <summary>Reads and writes the media resources (files) of media link entries.</summary>
    public interface IDataServiceStreamProvider
    {
        int StreamBufferSize { get; }

        void DeleteStream(object entity, DataServiceOperationContext operationContext);

        Stream GetReadStream(object entity, string etag, bool? checkETagForEquality, DataServiceOperationContext operationContext);

        Uri GetReadStreamUri(object entity, DataServiceOperationContext operationContext);

        string GetStreamContentType(object entity, DataServiceOperationContext operationContext);

        string GetStreamETag(object entity, DataServiceOperationContext operationContext);

        Stream GetWriteStream(object entity, string etag, bool? checkETagForEquality, DataServiceOperationContext operationContext);

        string ResolveType(string entitySetName, DataServiceOperationContext operationContext);
    }
}
