namespace PrilaRo.Mes.WebServer.StreamTransferService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StreamDownloadRequest", WrapperNamespace="http://www.vendor.example/MES", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class StreamDownloadRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.vendor.example/MES")]
        public string FileName;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.vendor.example/MES")]
        public string FileType;
        
        public StreamDownloadRequest() {
        }
        
        public StreamDownloadRequest(string FileName, string FileType) {
            this.FileName = FileName;
            this.FileType = FileType;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StreamDownloadResponse", WrapperNamespace="http://www.vendor.example/MES", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class StreamDownloadResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.vendor.example/MES")]
        public bool AResult;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.vendor.example/MES")]
        public string ErrorMessage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.vendor.example/MES", Order=0)]
        public System.IO.Stream Stream;
        
        public StreamDownloadResponse() {
        }
        
        public StreamDownloadResponse(bool AResult, string ErrorMessage, System.IO.Stream Stream) {
            this.AResult = AResult;
            this.ErrorMessage = ErrorMessage;
            this.Stream = Stream;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class StreamTransferServiceClient : System.ServiceModel.ClientBase<IStreamTransferService>, IStreamTransferService {
        
        /// <remarks/>
        public StreamTransferServiceClient() {
        }
        
        /// <remarks/>
        public StreamTransferServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <remarks/>
        public StreamTransferServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public StreamTransferServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public StreamTransferServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        StreamDownloadResponse IStreamTransferService.DownloadStreamObject(StreamDownloadRequest request) {
            return base.Channel.DownloadStreamObject(request);
        }
        
        public bool DownloadStreamObject(string FileName, string FileType, out string ErrorMessage, out System.IO.Stream Stream) {
            StreamDownloadRequest inValue = new StreamDownloadRequest();
            inValue.FileName = FileName;
            inValue.FileType = FileType;
            StreamDownloadResponse retVal = ((IStreamTransferService)(this)).DownloadStreamObject(inValue);
            ErrorMessage = retVal.ErrorMessage;
            Stream = retVal.Stream;
            return retVal.AResult;
        }
    }
}
