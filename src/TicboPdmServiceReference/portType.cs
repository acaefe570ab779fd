namespace PrilaRo.Mes.WebServer.TicboPdmServiceReference {
    
    
    /// <summary>
    /// TIBCO总线的服务契约（portTypeClient所调用的三个操作）
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/", ConfigurationName="TicboPdmServiceReference.portType")]
    public interface portType {
        
        [System.ServiceModel.OperationContractAttribute(Action="/BusinessServices/bizOperation", ReplyAction="*")]
        bizOperationResponse bizOperation(bizOperationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="/BusinessServices/bizOperationV1", ReplyAction="*")]
        bizOperationV1Response bizOperationV1(bizOperationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="/BusinessServices/fileTransferOperation", ReplyAction="*")]
        fileTransferOperationResponse fileTransferOperation(fileTransferOperationRequest request);
    }
}
