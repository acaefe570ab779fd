namespace PrilaRo.Mes.WebServer.TicboPdmServiceReference {
    
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="Result", WrapperNamespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", IsWrapped=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class bizOperationV1Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=0)]
        public string Status;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=1)]
        public string Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=2)]
        public string BizData;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=3)]
        public string ReqId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=4)]
        public string ErrorCode;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=5)]
        public string OverToUnits;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=6)]
        public string ActivityName;

        public bizOperationV1Response() {
        }

        public bizOperationV1Response(string Status, string Message, string BizData, string ReqId, string ErrorCode, string OverToUnits, string ActivityName) {
            this.Status = Status;
            this.Message = Message;
            this.BizData = BizData;
            this.ReqId = ReqId;
            this.ErrorCode = ErrorCode;
            this.OverToUnits = OverToUnits;
            this.ActivityName = ActivityName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="FileTransferOperation_Req", WrapperNamespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", IsWrapped=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class fileTransferOperationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=0)]
        public string fromUnit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=1)]
        public string toUnit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=2)]
        public string fromSys;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=3)]
        public string toSys;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=4)]
        public string sourceFileName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=5)]
        public string bizData;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=6)]
        public string fileTransferFeedbackOp;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=7)]
        public string secrets;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=8)]
        public string key;
        
        public fileTransferOperationRequest() {
        }
        
        public fileTransferOperationRequest(string fromUnit, string toUnit, string fromSys, string toSys, string sourceFileName, string bizData, string fileTransferFeedbackOp, string secrets, string key) {
            this.fromUnit = fromUnit;
            this.toUnit = toUnit;
            this.fromSys = fromSys;
            this.toSys = toSys;
            this.sourceFileName = sourceFileName;
            this.bizData = bizData;
            this.fileTransferFeedbackOp = fileTransferFeedbackOp;
            this.secrets = secrets;
            this.key = key;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class portTypeClient : System.ServiceModel.ClientBase<portType>, portType {
        
        public portTypeClient() {
        }

        public portTypeClient(string endpointConfigurationName) : base(endpointConfigurationName) {
        }

        public portTypeClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) {
        }

        public portTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress) {
        }

        public portTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bizOperationResponse portType.bizOperation(bizOperationRequest request) {
            return base.Channel.bizOperation(request);
        }

        public string bizOperation(string fromUnit, string toUnit, string fromSys, string toSys, string bizOperation1, string key, string bizData, string Op1, string Op2, string Op3, string Op4, string Op5, string Op6, string Op7, string Op8, string Op9, string Op10, string Op11, string Op12, string Op13, string Op14, string Op15, string Op16, string Op17, string Op18, string Op19, string Op20, string Op21, string Op22, string Op23, string Op24, string Op25, string Op26,string Op27, string Op28, string Op29, string Op30)
        {
            bizOperationRequest request = new bizOperationRequest();
            request.fromUnit=fromUnit;
            request.toUnit = toUnit;
            request.fromSys = fromSys;
            request.toSys = toSys;
            request.bizOperation = bizOperation1;
            request.key = key;
            request.bizData = bizData;
            request.Op1 = Op1;
            request.Op2 = Op2;
            request.Op3 = Op3;
            request.Op4 = Op4;
            request.Op5 = Op5;
            request.Op6 = Op6;
            request.Op7 = Op7;
            request.Op8 = Op8;
            request.Op9 = Op9;
            request.Op10 = Op10;
            request.Op11 = Op11;
            request.Op12 = Op12;
            request.Op13 = Op13;
            request.Op14 = Op14;
            request.Op15 = Op15;
            request.Op16 = Op16;
            request.Op17 = Op17;
            request.Op18 = Op18;
            request.Op19 = Op19;
            request.Op20 = Op20;
            request.Op21 = Op21;
            request.Op22 = Op22;
            request.Op23 = Op23;
            request.Op24 = Op24;
            request.Op25 = Op25;
            request.Op26 = Op26;
            request.Op27 = Op27;
            request.Op28 = Op28;
            request.Op29 = Op29;
            request.Op30 = Op30;

            bizOperationResponse response = ((portType)(this)).bizOperation(request);
            return response.result;
        }


        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bizOperationV1Response portType.bizOperationV1(bizOperationRequest request) {
            return base.Channel.bizOperationV1(request);
        }
        
        public string bizOperationV1(string fromUnit, string toUnit, string fromSys, string toSys, string bizOperation, string key, string bizData, string Op1, string Op2, string Op3, string Op4, string Op5, string Op6, string Op7, string Op8, string Op9, string Op10, string Op11, string Op12, string Op13, string Op14, string Op15, string Op16, string Op17, string Op18, string Op19, string Op20, string Op21, string Op22, string Op23, string Op24, string Op25, string Op26, string Op27, string Op28, string Op29, string Op30, out string Message, out string BizData1, out string ReqId, out string ErrorCode, out string OverToUnits,out string ActivityName)
        {
            bizOperationRequest request = new bizOperationRequest();
            request.fromUnit = fromUnit;
            request.toUnit = toUnit;
            request.fromSys = fromSys;
            request.toSys = toSys;
            request.bizOperation = bizOperation;
            request.key = key;
            request.bizData = bizData;
            request.Op1 = Op1;
            request.Op2 = Op2;
            request.Op3 = Op3;
            request.Op4 = Op4;
            request.Op5 = Op5;
            request.Op6 = Op6;
            request.Op7 = Op7;
            request.Op8 = Op8;
            request.Op9 = Op9;
            request.Op10 = Op10;
            request.Op11 = Op11;
            request.Op12 = Op12;
            request.Op13 = Op13;
            request.Op14 = Op14;
            request.Op15 = Op15;
            request.Op16 = Op16;
            request.Op17 = Op17;
            request.Op18 = Op18;
            request.Op19 = Op19;
            request.Op20 = Op20;
            request.Op21 = Op21;
            request.Op22 = Op22;
            request.Op23 = Op23;
            request.Op24 = Op24;
            request.Op25 = Op25;
            request.Op26 = Op26;
            request.Op27 = Op27;
            request.Op28 = Op28;
            request.Op29 = Op29;
            request.Op30 = Op30;
            bizOperationV1Response response = ((portType)(this)).bizOperationV1(request);
            Message = response.Message;
            BizData1 = response.BizData;
            ReqId = response.ReqId;
            ErrorCode = response.ErrorCode;
            OverToUnits = response.OverToUnits;
            ActivityName = response.ActivityName;
            return response.Status;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        fileTransferOperationResponse portType.fileTransferOperation(fileTransferOperationRequest request) {
            return base.Channel.fileTransferOperation(request);
        }

        public string fileTransferOperation(string fromUnit, string toUnit, string fromSys, string toSys, string sourceFileName, string bizData, string fileTransferFeedbackOp, string secrets,string key)
        {
            fileTransferOperationRequest request=new fileTransferOperationRequest();
            request.fromUnit = fromUnit;
            request.toUnit = toUnit;
            request.fromSys = fromSys;
            request.toSys = toSys;
            request.sourceFileName = sourceFileName;
            request.bizData = bizData;
            request.fileTransferFeedbackOp = fileTransferFeedbackOp;
            request.secrets = secrets;
            request.key = key;

            fileTransferOperationResponse response = ((portType)(this)).fileTransferOperation(request);

            return response.result;
        }
    }
}
