namespace PrilaRo.Mes.WebServer.TicboPdmServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BizOperation_Req", WrapperNamespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", IsWrapped=true)]
    public class bizOperationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=0)]
        public string fromUnit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=1)]
        public string toUnit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=2)]
        public string fromSys;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=3)]
        public string toSys;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=4)]
        public string bizOperation;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=5)]
        public string key;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=6)]
        public string bizData;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=7)]
        public string Op1;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=8)]
        public string Op2;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=9)]
        public string Op3;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=10)]
        public string Op4;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=11)]
        public string Op5;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=12)]
        public string Op6;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=13)]
        public string Op7;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=14)]
        public string Op8;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=15)]
        public string Op9;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=16)]
        public string Op10;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=17)]
        public string Op11;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=18)]
        public string Op12;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=19)]
        public string Op13;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=20)]
        public string Op14;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=21)]
        public string Op15;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=22)]
        public string Op16;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=23)]
        public string Op17;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=24)]
        public string Op18;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=25)]
        public string Op19;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=26)]
        public string Op20;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=27)]
        public string Op21;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=28)]
        public string Op22;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=29)]
        public string Op23;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=30)]
        public string Op24;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=31)]
        public string Op25;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=32)]
        public string Op26;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=33)]
        public string Op27;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=34)]
        public string Op28;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=35)]
        public string Op29;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=36)]
        public string Op30;
        
        public bizOperationRequest() {
        }
        
        public bizOperationRequest(string fromUnit, string toUnit, string fromSys, string toSys, string bizOperation, string key, string bizData, string Op1, string Op2, string Op3, string Op4, string Op5, string Op6, string Op7, string Op8, string Op9, string Op10, string Op11, string Op12, string Op13, string Op14, string Op15, string Op16, string Op17, string Op18, string Op19, string Op20, string Op21, string Op22, string Op23, string Op24, string Op25, string Op26, string Op27, string Op28, string Op29, string Op30) {
            this.fromUnit = fromUnit;
            this.toUnit = toUnit;
            this.fromSys = fromSys;
            this.toSys = toSys;
            this.bizOperation = bizOperation;
            this.key = key;
            this.bizData = bizData;
            this.Op1 = Op1;
            this.Op2 = Op2;
            this.Op3 = Op3;
            this.Op4 = Op4;
            this.Op5 = Op5;
            this.Op6 = Op6;
            this.Op7 = Op7;
            this.Op8 = Op8;
            this.Op9 = Op9;
            this.Op10 = Op10;
            this.Op11 = Op11;
            this.Op12 = Op12;
            this.Op13 = Op13;
            this.Op14 = Op14;
            this.Op15 = Op15;
            this.Op16 = Op16;
            this.Op17 = Op17;
            this.Op18 = Op18;
            this.Op19 = Op19;
            this.Op20 = Op20;
            this.Op21 = Op21;
            this.Op22 = Op22;
            this.Op23 = Op23;
            this.Op24 = Op24;
            this.Op25 = Op25;
            this.Op26 = Op26;
            this.Op27 = Op27;
            this.Op28 = Op28;
            this.Op29 = Op29;
            this.Op30 = Op30;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BizOperation_Res", WrapperNamespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Res.xsd", IsWrapped=true)]
    public class bizOperationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Res.xsd", Order=0)]
        public string result;
        
        public bizOperationResponse() {
        }
        
        public bizOperationResponse(string result) {
            this.result = result;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="FileTransferOperation_Res", WrapperNamespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Res.xsd", IsWrapped=true)]
    public class fileTransferOperationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Res.xsd", Order=0)]
        public string result;
        
        public fileTransferOperationResponse() {
        }
        
        public fileTransferOperationResponse(string result) {
            this.result = result;
        }
    }
}
