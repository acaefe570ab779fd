namespace PrilaRo.Mes.WebServer.TibcoServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class portTypeClient : System.ServiceModel.ClientBase<portType>, portType {
        
        public portTypeClient() {
        }
        
        public portTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public portTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public portTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public portTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrilaRo.Mes.WebServer.TibcoServiceReference.bizOperationResponse PrilaRo.Mes.WebServer.TibcoServiceReference.portType.bizOperation(PrilaRo.Mes.WebServer.TibcoServiceReference.bizOperationRequest request) {
            return base.Channel.bizOperation(request);
        }
        
        public string bizOperation(string fromUnit, string toUnit, string fromSys, string toSys, string bizOperation1, string key, string bizData, string Op1, string Op2, string Op3, string Op4, string Op5, string Op6, string Op7, string Op8, string Op9, string Op10, string Op11, string Op12, string Op13, string Op14, string Op15, string Op16, string Op17, string Op18, string Op19, string Op20, string Op21, string Op22, string Op23, string Op24, string Op25, string Op26, string Op27, string Op28, string Op29, string Op30) {
            PrilaRo.Mes.WebServer.TibcoServiceReference.bizOperationRequest inValue = new PrilaRo.Mes.WebServer.TibcoServiceReference.bizOperationRequest();
            inValue.fromUnit = fromUnit;
            inValue.toUnit = toUnit;
            inValue.fromSys = fromSys;
            inValue.toSys = toSys;
            inValue.bizOperation = bizOperation1;
            inValue.key = key;
            inValue.bizData = bizData;
            inValue.Op1 = Op1;
            inValue.Op2 = Op2;
            inValue.Op3 = Op3;
            inValue.Op4 = Op4;
            inValue.Op5 = Op5;
            inValue.Op6 = Op6;
            inValue.Op7 = Op7;
            inValue.Op8 = Op8;
            inValue.Op9 = Op9;
            inValue.Op10 = Op10;
            inValue.Op11 = Op11;
            inValue.Op12 = Op12;
            inValue.Op13 = Op13;
            inValue.Op14 = Op14;
            inValue.Op15 = Op15;
            inValue.Op16 = Op16;
            inValue.Op17 = Op17;
            inValue.Op18 = Op18;
            inValue.Op19 = Op19;
            inValue.Op20 = Op20;
            inValue.Op21 = Op21;
            inValue.Op22 = Op22;
            inValue.Op23 = Op23;
            inValue.Op24 = Op24;
            inValue.Op25 = Op25;
            inValue.Op26 = Op26;
            inValue.Op27 = Op27;
            inValue.Op28 = Op28;
            inValue.Op29 = Op29;
            inValue.Op30 = Op30;
            PrilaRo.Mes.WebServer.TibcoServiceReference.bizOperationResponse retVal = ((PrilaRo.Mes.WebServer.TibcoServiceReference.portType)(this)).bizOperation(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrilaRo.Mes.WebServer.TibcoServiceReference.bizOperationV1Response PrilaRo.Mes.WebServer.TibcoServiceReference.portType.bizOperationV1(PrilaRo.Mes.WebServer.TibcoServiceReference.bizOperationRequest request) {
            return base.Channel.bizOperationV1(request);
        }
        
        public string bizOperationV1(string fromUnit, string toUnit, string fromSys, string toSys, string bizOperation, string key, string bizData, string Op1, string Op2, string Op3, string Op4, string Op5, string Op6, string Op7, string Op8, string Op9, string Op10, string Op11, string Op12, string Op13, string Op14, string Op15, string Op16, string Op17, string Op18, string Op19, string Op20, string Op21, string Op22, string Op23, string Op24, string Op25, string Op26, string Op27, string Op28, string Op29, string Op30, out string Message, out string BizData1, out string ReqId, out string ErrorCode, out string OverToUnits, out string ActivityName) {
            PrilaRo.Mes.WebServer.TibcoServiceReference.bizOperationRequest inValue = new PrilaRo.Mes.WebServer.TibcoServiceReference.bizOperationRequest();
            inValue.fromUnit = fromUnit;
            inValue.toUnit = toUnit;
            inValue.fromSys = fromSys;
            inValue.toSys = toSys;
            inValue.bizOperation = bizOperation;
            inValue.key = key;
            inValue.bizData = bizData;
            inValue.Op1 = Op1;
            inValue.Op2 = Op2;
            inValue.Op3 = Op3;
            inValue.Op4 = Op4;
            inValue.Op5 = Op5;
            inValue.Op6 = Op6;
            inValue.Op7 = Op7;
            inValue.Op8 = Op8;
            inValue.Op9 = Op9;
            inValue.Op10 = Op10;
            inValue.Op11 = Op11;
            inValue.Op12 = Op12;
            inValue.Op13 = Op13;
            inValue.Op14 = Op14;
            inValue.Op15 = Op15;
            inValue.Op16 = Op16;
            inValue.Op17 = Op17;
            inValue.Op18 = Op18;
            inValue.Op19 = Op19;
            inValue.Op20 = Op20;
            inValue.Op21 = Op21;
            inValue.Op22 = Op22;
            inValue.Op23 = Op23;
            inValue.Op24 = Op24;
            inValue.Op25 = Op25;
            inValue.Op26 = Op26;
            inValue.Op27 = Op27;
            inValue.Op28 = Op28;
            inValue.Op29 = Op29;
            inValue.Op30 = Op30;
            PrilaRo.Mes.WebServer.TibcoServiceReference.bizOperationV1Response retVal = ((PrilaRo.Mes.WebServer.TibcoServiceReference.portType)(this)).bizOperationV1(inValue);
            Message = retVal.Message;
            BizData1 = retVal.BizData;
            ReqId = retVal.ReqId;
            ErrorCode = retVal.ErrorCode;
            OverToUnits = retVal.OverToUnits;
            ActivityName = retVal.ActivityName;
            return retVal.Status;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrilaRo.Mes.WebServer.TibcoServiceReference.fileTransferOperationResponse PrilaRo.Mes.WebServer.TibcoServiceReference.portType.fileTransferOperation(PrilaRo.Mes.WebServer.TibcoServiceReference.fileTransferOperationRequest request) {
            return base.Channel.fileTransferOperation(request);
        }
        
        public string fileTransferOperation(string fromUnit, string toUnit, string fromSys, string toSys, string sourceFileName, string bizData, string fileTransferFeedbackOp, string secrets, string key) {
            PrilaRo.Mes.WebServer.TibcoServiceReference.fileTransferOperationRequest inValue = new PrilaRo.Mes.WebServer.TibcoServiceReference.fileTransferOperationRequest();
            inValue.fromUnit = fromUnit;
            inValue.toUnit = toUnit;
            inValue.fromSys = fromSys;
            inValue.toSys = toSys;
            inValue.sourceFileName = sourceFileName;
            inValue.bizData = bizData;
            inValue.fileTransferFeedbackOp = fileTransferFeedbackOp;
            inValue.secrets = secrets;
            inValue.key = key;
            PrilaRo.Mes.WebServer.TibcoServiceReference.fileTransferOperationResponse retVal = ((PrilaRo.Mes.WebServer.TibcoServiceReference.portType)(this)).fileTransferOperation(inValue);
            return retVal.result;
        }
    }
}
