/*
 * Defines the SOAP message contracts for a business operation (one request, two response shapes)
 * and for a file transfer (request and response) over the message bus. Each class is a wrapped
 * contract: its WrapperName and WrapperNamespace form the one body element, and each public field
 * becomes a child element in the given namespace, sent in ascending Order. Every member is a
 * string, so structured payloads must already be text when assigned. Each class pairs an empty
 * constructor, which leaves all fields null for piecemeal filling, with a full constructor that
 * copies each argument to its same-named field.
 */
#pragma warning disable 1591

namespace PrilaRo.Mes.WebServer.TibcoServiceReference {
    
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="BizOperation_Req", WrapperNamespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", IsWrapped=true)]
    public class bizOperationRequest {
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=0)]
        public string fromUnit;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=1)]
        public string toUnit;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=2)]
        public string fromSys;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=3)]
        public string toSys;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=4)]
        public string bizOperation;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=5)]
        public string key;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=6)]
        public string bizData;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=7)]
        public string Op1;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=8)]
        public string Op2;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=9)]
        public string Op3;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=10)]
        public string Op4;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=11)]
        public string Op5;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=12)]
        public string Op6;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=13)]
        public string Op7;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=14)]
        public string Op8;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=15)]
        public string Op9;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=16)]
        public string Op10;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=17)]
        public string Op11;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=18)]
        public string Op12;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=19)]
        public string Op13;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=20)]
        public string Op14;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=21)]
        public string Op15;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=22)]
        public string Op16;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=23)]
        public string Op17;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=24)]
        public string Op18;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=25)]
        public string Op19;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=26)]
        public string Op20;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=27)]
        public string Op21;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=28)]
        public string Op22;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=29)]
        public string Op23;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=30)]
        public string Op24;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=31)]
        public string Op25;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=32)]
        public string Op26;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=33)]
        public string Op27;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=34)]
        public string Op28;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=35)]
        public string Op29;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=36)]
        public string Op30;
        
        /// <remarks/>
        public bizOperationRequest() {
        }
        
        /// <remarks/>
        public bizOperationRequest(string fromUnit, string toUnit, string fromSys, string toSys, string bizOperation, string key, string bizData, string Op1, string Op2, string Op3, string Op4, string Op5, string Op6, string Op7, string Op8, string Op9, string Op10, string Op11, string Op12, string Op13, string Op14, string Op15, string Op16, string Op17, string Op18, string Op19, string Op20, string Op21, string Op22, string Op23, string Op24, string Op25, string Op26, string Op27, string Op28, string Op29, string Op30) {
            // Assignment is purely positional and every parameter is a string. Swapping two
            // arguments, for example passing the toUnit value where fromUnit belongs, still
            // compiles and puts each value in the other element. Nothing is checked or trimmed: a
            // null or empty argument is stored exactly as given.
            this.fromUnit = fromUnit;
            // fromUnit, toUnit, fromSys and toSys hold Orders 0 to 3 both here and in
            // fileTransferOperationRequest. Code that fills these four on one request can
            // therefore fill the other the same way.
            this.toUnit = toUnit;
            // Every field stays public and settable after construction, so an instance can also be
            // built empty and filled later. This constructor adds nothing beyond these
            // assignments.
            this.fromSys = fromSys;
            this.toSys = toSys;
            // bizOperation takes Order 4, key Order 5 and bizData Order 6. In
            // fileTransferOperationRequest, key moves to Order 8, the last position, so the two
            // requests line up only for their first four members.
            this.bizOperation = bizOperation;
            this.key = key;
            // bizData is a single string element, so a structured payload has to be serialized to
            // text first. Characters such as < or & inside it are escaped by the XML writer as
            // text rather than becoming child elements.
            this.bizData = bizData;
            // The thirty Op slots follow bizData, with OpN at Order N + 6: Op1 is 7, Op10 is 16,
            // Op30 is 36. This constructor requires all thirty values, so a caller using only Op1
            // must still pass null for the other twenty-nine, or use the empty constructor and set
            // just the fields it needs.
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
            // Op30, at Order 36, is the last body member. The slot count is fixed by these fields,
            // so one more slot would need a new field with Order 37 plus a matching constructor
            // parameter and assignment here.
            this.Op30 = Op30;
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="BizOperation_Res", WrapperNamespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Res.xsd", IsWrapped=true)]
    public class bizOperationResponse {
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Res.xsd", Order=0)]
        public string result;
        
        /// <remarks/>
        public bizOperationResponse() {
        }
        
        /// <remarks/>
        public bizOperationResponse(string result) {
            // bizOperationResponse carries only this one result string under the BizOperation_Res
            // wrapper. The empty constructor leaves result null until it is set, and any status or
            // data packed inside the text is left to the caller to read.
            this.result = result;
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="Result", WrapperNamespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", IsWrapped=true)]
    public class bizOperationV1Response {
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=0)]
        public string Status;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=1)]
        public string Message;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=2)]
        public string BizData;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=3)]
        public string ReqId;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=4)]
        public string ErrorCode;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=5)]
        public string OverToUnits;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/BizOperation_Req.xsd", Order=6)]
        public string ActivityName;
        
        /// <remarks/>
        public bizOperationV1Response() {
        }
        
        /// <remarks/>
        public bizOperationV1Response(string Status, string Message, string BizData, string ReqId, string ErrorCode, string OverToUnits, string ActivityName) {
            // bizOperationV1Response wraps its body in an element named Result that sits in the
            // BizOperation_Req namespace, not the _Res namespace used by bizOperationResponse. The
            // two response classes therefore describe different XML and cannot stand in for each
            // other.
            this.Status = Status;
            // Status, Message and ErrorCode are plain strings with no enum or numeric typing. Any
            // test on them, such as comparing Status against an expected word, is a string
            // comparison that the caller defines.
            this.Message = Message;
            // BizData here differs in case from bizData on the request. XML element names are
            // case-sensitive, so these are distinct elements even though the field names look
            // alike.
            this.BizData = BizData;
            // The seven Orders run from 0 to 6 without gaps, from Status to ActivityName, and they
            // fix the sequence of elements inside the Result wrapper.
            this.ReqId = ReqId;
            this.ErrorCode = ErrorCode;
            // OverToUnits is a single string, so several values can only travel packed into that
            // one text.
            this.OverToUnits = OverToUnits;
            // ActivityName closes the wrapper at Order 6. A further member would take Order 7 or
            // higher, so the existing sequence stays intact.
            this.ActivityName = ActivityName;
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="FileTransferOperation_Req", WrapperNamespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", IsWrapped=true)]
    public class fileTransferOperationRequest {
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=0)]
        public string fromUnit;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=1)]
        public string toUnit;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=2)]
        public string fromSys;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=3)]
        public string toSys;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=4)]
        public string sourceFileName;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=5)]
        public string bizData;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=6)]
        public string fileTransferFeedbackOp;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=7)]
        public string secrets;
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Req.xsd", Order=8)]
        public string key;
        
        /// <remarks/>
        public fileTransferOperationRequest() {
        }
        
        /// <remarks/>
        public fileTransferOperationRequest(string fromUnit, string toUnit, string fromSys, string toSys, string sourceFileName, string bizData, string fileTransferFeedbackOp, string secrets, string key) {
            // fileTransferOperationRequest has nine members at Orders 0 to 8 and no Op slots. A
            // transfer therefore carries nothing beyond bizData and the named fields.
            this.fromUnit = fromUnit;
            this.toUnit = toUnit;
            this.fromSys = fromSys;
            this.toSys = toSys;
            // sourceFileName fills Order 4, the position that bizOperation holds in
            // bizOperationRequest, and bizData follows at Order 5 rather than 6.
            this.sourceFileName = sourceFileName;
            // bizData is one text element here just as in bizOperationRequest, so a payload must
            // be serialized to text in the same way before it is assigned.
            this.bizData = bizData;
            this.fileTransferFeedbackOp = fileTransferFeedbackOp;
            this.secrets = secrets;
            // key arrives as the ninth argument at Order 8, whereas bizOperationRequest takes it
            // sixth at Order 5. A helper that builds both requests cannot reuse one argument
            // position for it.
            this.key = key;
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="FileTransferOperation_Res", WrapperNamespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Res.xsd", IsWrapped=true)]
    public class fileTransferOperationResponse {
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.tibco.com/schemas/MFT_BW/Schemas/FileTransferOperation_Res.xsd", Order=0)]
        public string result;
        
        /// <remarks/>
        public fileTransferOperationResponse() {
        }
        
        /// <remarks/>
        public fileTransferOperationResponse(string result) {
            // fileTransferOperationResponse has the same shape as bizOperationResponse, one result
            // string at Order 0. Its FileTransferOperation_Res wrapper name and namespace differ,
            // so on the wire the two are distinct messages despite their matching fields.
            this.result = result;
        }
    }
}

#pragma warning restore 1591
