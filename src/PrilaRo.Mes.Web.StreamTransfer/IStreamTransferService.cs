/*
 * WCF service contract for streamed file download and upload. Each message is a wrapped message
 * contract: file name, type, result and error travel as SOAP headers, and the Stream is the only
 * body member, as streamed transfer requires. Every element uses the one namespace constant below.
 */
using System.IO;
using System.ServiceModel;

namespace PrilaRo.Mes.Web.StreamTransfer
{
    /// <summary>
    /// 文件传输服务契约（流式传输，消息契约）
    /// </summary>
    [ServiceContract(Namespace = StreamTransferNamespace.Value)]
    public interface IStreamTransferService
    {
        [OperationContract]
        StreamDownloadResponse DownloadStreamObject(StreamDownloadRequest fileInfo);

        [OperationContract]
        StreamUploadResponse UploadStreamObject(StreamUploadRequest streamInfo);
    }

    /// <summary>
    /// Shared by the contract, wrappers and headers; changing it changes the wire names, and
    /// clients built against the old value no longer match.
    /// </summary>
    internal static class StreamTransferNamespace
    {
        public const string Value = "http://www.vendor.example/MES";
    }

    [MessageContract(WrapperName = "StreamDownloadRequest", WrapperNamespace = StreamTransferNamespace.Value, IsWrapped = true)]
    public class StreamDownloadRequest
    {
        [MessageHeader(Namespace = StreamTransferNamespace.Value)]
        public string FileName;

        [MessageHeader(Namespace = StreamTransferNamespace.Value)]
        public string FileType;
    }

    [MessageContract(WrapperName = "StreamDownloadResponse", WrapperNamespace = StreamTransferNamespace.Value, IsWrapped = true)]
    public class StreamDownloadResponse
    {
        /// <summary>
        /// AResult is the download's success flag; on failure ErrorMessage carries the reason.
        /// </summary>
        [MessageHeader(Namespace = StreamTransferNamespace.Value)]
        public bool AResult;

        [MessageHeader(Namespace = StreamTransferNamespace.Value)]
        public string ErrorMessage;

        // 失败响应不带文件：流式消息体不能为null，默认空流
        [MessageBodyMember(Namespace = StreamTransferNamespace.Value, Order = 0)]
        public Stream Stream = Stream.Null;
    }

    [MessageContract(WrapperName = "StreamUploadRequest", WrapperNamespace = StreamTransferNamespace.Value, IsWrapped = true)]
    public class StreamUploadRequest
    {
        [MessageHeader(Namespace = StreamTransferNamespace.Value)]
        public string FileName;

        [MessageHeader(Namespace = StreamTransferNamespace.Value)]
        public string FileType;

        /// <summary>
        /// The caller supplies the upload stream; unlike the download response it has no default.
        /// </summary>
        [MessageBodyMember(Namespace = StreamTransferNamespace.Value, Order = 0)]
        public Stream Stream;
    }

    [MessageContract(WrapperName = "StreamUploadResponse", WrapperNamespace = StreamTransferNamespace.Value, IsWrapped = true)]
    public class StreamUploadResponse
    {
        /// <summary>
        /// Upload replies carry headers only, no body.
        /// </summary>
        [MessageHeader(Namespace = StreamTransferNamespace.Value)]
        public bool Result;

        [MessageHeader(Namespace = StreamTransferNamespace.Value)]
        public string ErrorMessage;
    }
}
