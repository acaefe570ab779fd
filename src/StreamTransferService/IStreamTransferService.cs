/*
 * Declares a WCF service contract with one request/response operation for downloading a stream
 * object.
 */
namespace PrilaRo.Mes.WebServer.StreamTransferService {
    
    
    /// <remarks/>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.vendor.example/MES", ConfigurationName="StreamTransferService.IStreamTransferService")]
    public interface IStreamTransferService {
        
        /// <summary>
        /// The Action and ReplyAction strings must match the service's SOAP actions for the call to
        /// be routed.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/MES/IStreamTransferService/DownloadStreamObject", ReplyAction="http://www.vendor.example/MES/IStreamTransferService/DownloadStreamObjectResponse")]
        StreamDownloadResponse DownloadStreamObject(StreamDownloadRequest request);
    }
}
